/*
 * Animates a car's wheel models from vehicle state each frame. The inner tire objects spin in
 * proportion to car speed, and the front outer tires turn with the steering input. Speed comes
 * from City2017Car.GetSpeed divided by 160, is negated when the VehicleControl reports negative
 * rpm, and is scaled by speed and by each wheel's rotation vector. The setters let other code
 * reparent, place and size the tires and assign their spin vectors.
 */
using UnityEngine;

public class City2017TireController : MonoBehaviour {

	[SerializeField] private GameObject tireFL;
	[SerializeField] private GameObject tireFR;
	[SerializeField] private GameObject tireBL;
	[SerializeField] private GameObject tireBR;

	[SerializeField] private GameObject tireFL_IN;
	[SerializeField] private GameObject tireFR_IN;
	[SerializeField] private GameObject tireBL_IN;
	[SerializeField] private GameObject tireBR_IN;

	[SerializeField] private float speed;
	[SerializeField] private float wheelAngle;

	[SerializeField] private Vector3 tireFLV;
	[SerializeField] private Vector3 tireFRV;
	[SerializeField] private Vector3 tireBLV;
	[SerializeField] private Vector3 tireBRV;

	[SerializeField] private VehicleControl vc;

	void Start () {
		
	}

	void Update () {
		// Example: a speed of 80 gives 0.5, so each inner tire turns half of its vector times
		// speed this frame.
		float carSpeed = City2017Car.GetSpeed() / 160.0f;

		if (vc.rpm < 0) {
			carSpeed *= -1;
		}

		tireFL_IN.transform.Rotate (tireFLV * speed * carSpeed, Space.Self);
		tireFR_IN.transform.Rotate (tireFRV * speed * carSpeed, Space.Self);
		tireBL_IN.transform.Rotate (tireBLV * speed * carSpeed, Space.Self);
		tireBR_IN.transform.Rotate (tireBRV * speed * carSpeed, Space.Self);

		// Steering writes only the local z angle of the two front tires and keeps their x and y.
		float steerAngle = vc.GetSteerValue () * wheelAngle;

		tireFL.transform.localEulerAngles = new Vector3 (tireFL.transform.localEulerAngles.x, tireFL.transform.localEulerAngles.y, steerAngle);
		tireFR.transform.localEulerAngles = new Vector3 (tireFR.transform.localEulerAngles.x, tireFR.transform.localEulerAngles.y, steerAngle);
	}

	public void SetRootObject(GameObject rootObject) {
		this.tireFL.transform.parent = rootObject.transform;
		this.tireFR.transform.parent = rootObject.transform;
		this.tireBL.transform.parent = rootObject.transform;
		this.tireBR.transform.parent = rootObject.transform;
	}

	public void SetTirePosition(Vector3 fl, Vector3 fr, Vector3 bl, Vector3 br) {
		tireFL.transform.localPosition = fl;
		tireFR.transform.localPosition = fr;
		tireBL.transform.localPosition = bl;
		tireBR.transform.localPosition = br;
	}

	public void SetTireScale(Vector3 fl, Vector3 fr, Vector3 bl, Vector3 br) {
		tireFL.transform.localScale = fl;
		tireFR.transform.localScale = fr;
		tireBL.transform.localScale = bl;
		tireBR.transform.localScale = br;
	}

	public void SetTireVectorSpeed(Vector3 fl, Vector3 fr, Vector3 bl, Vector3 br) {
		tireFLV = fl;
		tireFRV = fr;
		tireBLV = bl;
		tireBRV = br;
	}
}
