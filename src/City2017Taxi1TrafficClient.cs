/*
 * Client marker whose two query methods return the current world positions of its GPS target and
 * line target transforms, read again on each call.
 */
using UnityEngine;

public class City2017Taxi1TrafficClient : MonoBehaviour {

    [SerializeField] private City2017Taxi1TrafficClientManager clientManager;
    [SerializeField] private Transform gpsTarget;
    [SerializeField] private Transform lineTarget;

    // Use this for initialization
    void Start () {
        
	}

    void OnTriggerEnter(Collider other)
    {
    }

    void OnTriggerExit(Collider other)
    {
    }

    public Vector3 GetGPSTargetPosition()
    {
        return gpsTarget.position;
    }

    public Vector3 GetLineTargetPosition()
    {
        return lineTarget.position;
    }
}
