using UnityEngine;

public class City2017StreetPoint : MonoBehaviour {

    /// <summary>
    /// Set only in the Inspector.
    /// </summary>
    [SerializeField] Transform[] nextPoints;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
