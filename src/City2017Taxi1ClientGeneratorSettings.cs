/*
 * Timer states used by City2017Taxi1ClientGeneratorTimer, plus the seconds it reads: breakeTime
 * between calls and callTime for how long a call may ring.
 */
using UnityEngine;

public enum Taxi1ClientGeneratorTimer
{
    Disabled,
    Enabled,
    Call
}

public class City2017Taxi1ClientGeneratorSettings : MonoBehaviour {

    [SerializeField] public float startTime;
    [SerializeField] public float breakeTime = 10f;
    [SerializeField] public float callTime = 15f;

	// Use this for initialization
	void Start () {
		
	}
}
