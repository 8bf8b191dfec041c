/*
 * Turns a lamp's spark object on or off on request.
 */
using UnityEngine;

public class City2017StreetLamp : MonoBehaviour {

    [SerializeField] GameObject spark;

    // Use this for initialization
    void Start () {
		
	}
	
	public void TurnOn()
    {
        spark.SetActive(true);
    }

    public void TurnOff()
    {
        spark.SetActive(false);
    }
}
