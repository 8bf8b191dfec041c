/*
 * Places the camera's position and look-target transforms at fixed local offsets on start, chosen
 * by which game the engine settings report.
 */
using UnityEngine; 


public class GameChangeCameraSettings : MonoBehaviour { 
	[SerializeField]
	Transform cameraPositionTransform;
	[SerializeField]
	Transform cameraTargetTransform;
	[SerializeField]
	Vector3 cameraPositionTaxi_1=new Vector3 ( 0f, 5.53f, -10f);
	[SerializeField]
	Vector3 cameraTargetTaxi_1=new Vector3 ( 0f, 2.25f, 5f);

	[SerializeField]
	Vector3 cameraPositionBus_1=new Vector3 ( 0f, 9.2f, -18.2f);
	[SerializeField]
	Vector3 cameraTargetBus_1=new Vector3 ( 0f, 2.25f, 0f);






	// Use this for initialization 
	void Start () { 
		SetCameraPosition ();

	}

	/// <summary>
	/// The two checks are independent, so a game that is neither Taxi_1 nor Bus_1 leaves both
	/// transforms where the scene put them. The values are local, so they are offsets from each
	/// transform's parent.
	/// </summary>
	void SetCameraPosition()
	{ 
		if (City2017EngineSettings.GetGameName () == GameName.Taxi_1) {
			cameraPositionTransform.transform.localPosition = cameraPositionTaxi_1;
			cameraTargetTransform.transform.localPosition = cameraTargetTaxi_1; 
		}
		if (City2017EngineSettings.GetGameName () == GameName.Bus_1) {
			cameraPositionTransform.transform.localPosition = cameraPositionBus_1;
			cameraTargetTransform.transform.localPosition = cameraTargetBus_1; 
		}
	}


}
