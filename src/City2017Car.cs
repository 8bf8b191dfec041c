/*
 * Publishes the car's speed, fuel and condition through static fields, so every reader sees the
 * values of the most recently started instance. Start resets fuel and condition to 1, and Update
 * copies the vehicle's speed each frame.
 */
using UnityEngine;

public class City2017Car : MonoBehaviour {

	static float speed;
	static float fuel;
	static float condition;

	static float maxSpeed;
	static float maxFuel;
	static float maxCondition;

	static float minSpeed;
	static float minFuel;
	static float minCondition;

	static VehicleControl vehicle;

	// Use this for initialization
	void Start () {
		vehicle = GetComponent<VehicleControl>();
		fuel = 1f;
		condition = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		speed = vehicle.GetSpeed();
		
	}

	static public float GetSpeed() {
		return speed;
	}

	static public float GetFuel() {
		return fuel;
	}

	static public float GetCondition() {
		return condition;
	}


}
