/*
 * Reports an app-start event, and a second one carrying the application version, when the
 * component starts.
 */
using UnityEngine;

public class City2017UserGamePlayStats : MonoBehaviour {

	int lastTimeSend;

	// Use this for initialization
	void Start () {
		City2017Stats.SendNewEvent ("GamePlayStats - App - Start");
		City2017Stats.SendNewEvent ("GamePlayStats - App - Start: " + Application.version);
	}

	void OnApplicationQuit()
	{
	}

	void FixedUpdate()
	{
	}
}
