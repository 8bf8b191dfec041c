/*
 * Sets the car's rigidbody mass and engine power on start to fixed values for the game the engine
 * settings report, and other games keep the inspector values.
 */
using UnityEngine; 


public class GameChangeCarSettings : MonoBehaviour { 

	[SerializeField]
	Rigidbody carRigidbody;
	[SerializeField]
	VehicleControl vehicleControl;

	// Use this for initialization 
	void Start () { 
		SetCarMass ();

	}

	void SetCarMass()
	{ 
		if (City2017EngineSettings.GetGameName () == GameName.Taxi_1) {
			carRigidbody.mass = 4000f;
			vehicleControl.carSetting.carPower = 80f;
		}
			if (City2017EngineSettings.GetGameName () == GameName.Bus_1) {
			carRigidbody.mass = 1500f;
			vehicleControl.carSetting.carPower = 50f;
		}

	}


}
