/*
 * Each physics step, turns the steering-wheel model about its local Y axis to follow the HUD
 * steering input.
 */
using UnityEngine;


public class CarSteeringWheel : MonoBehaviour {

    public float extraAngle;

	void Start () {

	}
	
	void Update () {
	
	}

    void FixedUpdate() {
        // Yaw is GetAngle() * 180 plus extraAngle, with X and Z kept. For example, GetAngle() of
        // 0.5 and extraAngle of 10 give 100 degrees.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, HUD_SteerWheel.GetAngle() * 180 + extraAngle, transform.localEulerAngles.z);

    }
}
