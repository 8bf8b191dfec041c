/*
 * While the car is below this object's height, it receives an upward impulse of power every frame.
 * On first entry it plays a splash and notifies City2017CarSettings. The overlay shows once the
 * camera is also underwater.
 */
using UnityEngine;

public class City2017Water : MonoBehaviour {

	[SerializeField] private GameObject car;
	[SerializeField] private float power = 500f;
	private Rigidbody carRigidbody;
	[SerializeField] private bool carInWater;

	[SerializeField] private GameObject waterScreen;
	[SerializeField] private AudioSource splashAudio;

	private static City2017Water INSTANCE;

	void Start () {
		INSTANCE = this;
		carRigidbody = car.GetComponent<Rigidbody>();
	}

	void Update () {
		if (car.transform.position.y < this.transform.position.y) {
			// The flag limits splash and notification to once until Unlock resets it.
			if (!carInWater) {
				splashAudio.Play ();

				carInWater = true;
				City2017CarSettings.CarInWater ();
			}

			GameObject activeCamera = City2017GameCoreObjects.GetActiveCamera ().gameObject;
			if (activeCamera.transform.position.y < this.transform.position.y) {
				waterScreen.SetActive (true);
			}

			this.AddForce ();
		}
	}

	public void AddForce() {
		carRigidbody.AddForce (Vector3.up * power, ForceMode.Impulse);
	}

	public static void Unlock() {
		INSTANCE.carInWater = false;
		INSTANCE.waterScreen.SetActive (false);
	}
}
