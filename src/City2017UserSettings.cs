/*
 * Keeps the steering type in one static field, defaulting to Accelerator, which is read and
 * written through static accessors.
 */
using UnityEngine;

public class City2017UserSettings : MonoBehaviour {

	private static City2017UserSteeringType STEERING_TYPE = City2017UserSteeringType.Accelerator;

	void Start () {
		
	}

	public static void SetSterringType(City2017UserSteeringType type) {
		City2017UserSettings.STEERING_TYPE = type;
	}

	public static City2017UserSteeringType GetSterringType() {
		return City2017UserSettings.STEERING_TYPE;
	}
}
