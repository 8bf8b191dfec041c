using UnityEngine;

public class City2017WorldSettings : MonoBehaviour {

	/// <summary>
	/// A static value, so a change is seen by every reader at once.
	/// </summary>
	public static float NPC_SPEED = 3f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
