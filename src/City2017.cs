using UnityEngine;


/// <summary>
/// Holds no state, and Start and Update have empty bodies.
/// </summary>
public class City2017 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
