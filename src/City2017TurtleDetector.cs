/*
 * Each frame builds a ray starting at this object and pointing along its forward axis.
 */
using UnityEngine;

public class City2017TurtleDetector : MonoBehaviour {
	void Start () {
		
	}

	void Update () {
		float distance = 100f;

		Vector3 forward = Vector3.up;
		Ray ray = new Ray(transform.position, forward);

		ray = new Ray(transform.position, transform.forward);

		RaycastHit raycastHit;
	}
}
