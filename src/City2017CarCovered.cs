/*
 * Acts as a shop spot for a car. Something entering the trigger marks the spot occupied and
 * shrinks the pin marker with a tween. While occupied, each physics step checks the car's speed,
 * and below 60 it freezes the rigidbody as kinematic. It then hands this spot's transform and the
 * stored player car's shop data to the car manager to open the shop. Leaving the trigger clears
 * both flags and grows the pin back.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class City2017CarCovered : MonoBehaviour
{
	[SerializeField]
	private string carCodeName = string.Empty;

	[SerializeField]
	public bool isOld;

	[SerializeField]
	private bool reset;

	[SerializeField]
	private float price;

	[SerializeField]
	private float carSpeed;

	[SerializeField]
	private float carFuel;

	[SerializeField]
	private float carCondition;

	[SerializeField]
	private Transform carTransform;

	private bool carInSpot;

	private bool screenIsVisible;

	[SerializeField]
	private GameObject pin;

	private int delay;

	[SerializeField]
	private VehicleControl car;

	private Rigidbody carRigidbody;

	[SerializeField]
	private City2017CarManager carManager;

	private void Start()
	{
		// Without a code name the bought key cannot be built, so the object destroys itself and
		// skips the setup below.
		if (this.carCodeName.Length == 0)
		{
			Debug.LogError("Car Name Error!!");
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// With reset ticked, the stored bought flag is cleared to false before it is read.
		if (this.reset)
		{
			PlayerPrefsX.SetBool("Car_" + this.carCodeName + "_is_bought", false);
		}
		bool isBought = PlayerPrefsX.GetBool("Car_" + this.carCodeName + "_is_bought", false);
		this.carRigidbody = this.car.GetComponent<Rigidbody>();
	}

	private void FixedUpdate()
	{
		// screenIsVisible stops the shop from reopening every step until the trigger is left.
		if (this.carInSpot && !this.screenIsVisible)
		{
			float speed = this.car.GetSpeed();
			if (speed < 60f)
			{
				this.carRigidbody.isKinematic = true;
				this.screenIsVisible = true;
				string playerCarName = PlayerPrefs.GetString("Car_player_name");
				// Looks up shop data by the name saved under "Car_player_name", not by this spot's
				// own car.
				CarShopPrefab carDataById = City2017CarManager.GetCarDataById(City2017CarManager.GetCarIdp(playerCarName));
				this.carManager.SetCarTargetPosition(this.carTransform);
				this.carManager.ShowShop(base.gameObject, carDataById.name, carDataById.price, carDataById.speed, carDataById.fuel, carDataById.condition);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (this.carInSpot)
		{
			return;
		}
		this.carInSpot = true;
		this.pin.transform.DOScale(new Vector3(0f, 0f, 0f), 0.15f).SetEase(Ease.Linear);
	}

	private void OnTriggerExit(Collider other)
	{
		if (this.carInSpot)
		{
			this.screenIsVisible = false;
			this.carInSpot = false;
			this.pin.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f).SetEase(Ease.Linear);
		}
		this.delay = 0;
	}
}
