/*
 * Controls rendering cost for two cameras. Start fills in per-layer cull distances. Each quality
 * setter sets both cameras' far clip plane and shows only the scene objects listed for that level.
 * DetectQuality starts frame-rate sampling: while detection is active, Update feeds a running
 * average, and a coroutine checks it every five seconds and steps quality down one level when the
 * average is too low. Detection ends at the lowest level, or after the first check whose average
 * meets the threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 

public class City2017CameraCullDistanceManager : MonoBehaviour
{
	[SerializeField] private Camera cameraIn;
	[SerializeField] private Camera cameraOut;

	[SerializeField] private string[] uLowObjectsNames;
	[SerializeField] private string[] lowObjectsNames;
	[SerializeField] private string[] medObjectsNames;
	[SerializeField] private string[] highObjectsNames;
	[SerializeField] private string[] ultraObjectsNames;
	
	[SerializeField] private GameObject[] uLowObjects;
	[SerializeField] private GameObject[] lowObjects;
	[SerializeField] private GameObject[] medObjects;
	[SerializeField] private GameObject[] highObjects;
	[SerializeField] private GameObject[] ultraObjects;

	private bool isInit;

	// Qualities: 0 = Ultra Low, 1 = Low, 2 = Medium, 3 = High, 4 = Ultra
	private int quality = 3;
	/// <summary>
	/// Per-layer cull distances. Any entry left at zero is replaced by the camera's far clip plane
	/// in Start.
	/// </summary>
	public float[] distances = new float[32];
	
	// Framerate being measured
	private int numberOfDataPoints;
	private float currentAverageFps;
	
	// Seconds to wait before adapting quality settings
	private float TimeIntervalToAdaptQualitySettings = 5.0f;
	
	// Framerates limits for different qualities
	private float LowerFPSThreshold = 230.0f;
	private float UpperFPSThreshold = 40.0f;
	
	// Framerate stability
	private int stability;
	private bool lastMovementWasDown;
	private int flickering;

	//QDetector
	private bool qDetectorIsActive;
	private IEnumerator coroutine;

	void Start()
	{
		Camera cameraA = GetComponent<Camera>();
		float clipingFar = cameraA.farClipPlane;
		// The loop runs over the camera's layer count, so distances needs at least that many
		// entries.
		for(int i = 0; i < cameraA.layerCullDistances.Length; i++) {
			if(distances[i] == 0) {
				distances[i] = clipingFar;
			}
		}
		cameraIn.layerCullDistances = distances;
		cameraOut.layerCullDistances = distances;
	}

	/// <summary>
	/// Resolves the object lists once, on the first quality change. It runs before HideAll, which
	/// matters because GameObject.Find does not return inactive objects.
	/// </summary>
	private void Init() {
		if(isInit) {
			return;
		}
		FindObjects(uLowObjectsNames, uLowObjects);
		FindObjects(lowObjectsNames, lowObjects);
		FindObjects(medObjectsNames, medObjects);
		FindObjects(highObjectsNames, highObjects);
		FindObjects(ultraObjectsNames, ultraObjects);
		isInit = true;
	}

	public void SetNewSettings() {
		GetComponent<Camera>().layerCullDistances = distances;
	}

	public void SetUltraLowQuality() {
		Debug.Log("SetUltraLowQuality");
		Init();
		quality = 0;
		// Ultra low is the only level with the shorter 150 far clip; every other setter uses 350.
		cameraIn.farClipPlane = 150;
		cameraOut.farClipPlane = 150;
		HideAll();
		ShowObjects(uLowObjects);
	}

	public void SetLowQuality() {
		Debug.Log("SetLowQuality");
		Init();
		quality = 1;
		cameraIn.farClipPlane = 350;
		cameraOut.farClipPlane = 350;
		HideAll();
		ShowObjects(lowObjects);
	}

	public void SetMediumQuality() {
		Debug.Log("SetMediumQuality");
		Init();
		quality = 2;
		cameraIn.farClipPlane = 350;
		cameraOut.farClipPlane = 350;
		HideAll();
		ShowObjects(medObjects);
	}

	public void SetHighQuality() {
		Debug.Log("SetHighQuality");
		Init();
		quality = 3;
		cameraIn.farClipPlane = 350;
		cameraOut.farClipPlane = 350;
		HideAll();
		ShowObjects(highObjects);
	}

	public void SetUltraQuality() {
		Debug.Log("SetUltraQuality");
		Init();
		quality = 4;
		cameraIn.farClipPlane = 350;
		cameraOut.farClipPlane = 350;
		HideAll();
		ShowObjects(ultraObjects);
	}

	//=======================

	private void FindObjects(string[] objsNames, GameObject[] objs) {
		int length = objsNames.Length;
		for(int i = 0; i < length; i++) {
			// The leading slash limits the search to root-level objects. objs must be at least as
			// long as objsNames.
			objs[i] = GameObject.Find("/" + objsNames[i]);
		}
	}

	private void ShowObjects(GameObject[] objs) {
		foreach(GameObject obj in objs) {
			obj.SetActive(true);
		}
	}

	private void HideObjects(GameObject[] objs) {
		foreach(GameObject obj in objs) {
			obj.SetActive(false);
		}
	}

	private void HideAll() {
		HideObjects(uLowObjects);
		HideObjects(lowObjects);
		HideObjects(medObjects);
		HideObjects(highObjects);
		HideObjects(ultraObjects);
	}

	private void DecreaseQualityLevel()
	{
		if (quality == 0) {
			return;
		}

		quality--;

		// Each case calls the full setter, which assigns quality again and swaps the visible
		// object set.
		switch (quality) {
			case 0: SetUltraLowQuality();
				break;
			case 1: SetLowQuality();
				break;
			case 2: SetMediumQuality();
				break;
			case 3: SetHighQuality();
				break;
			case 4: SetUltraQuality();
				break;
			default:
				break;
		}
	}

	public void DetectQuality() {
		Debug.Log("DetectQuality");
		// Example: a 60 Hz display gives a threshold of 45 fps.
		LowerFPSThreshold = Screen.currentResolution.refreshRate - 15f;
		qDetectorIsActive = true;
		coroutine = AdaptQuality();
		StartCoroutine(coroutine);
	}


	private void Update() {
		if(qDetectorIsActive) {
			UpdateCumulativeAverageFPS(1 / Time.deltaTime);
		}
	}
	
	private float UpdateCumulativeAverageFPS(float newFPS) {
		numberOfDataPoints++;
		
		// Incremental mean: with an average of 50 after one sample, a second sample of 30 gives 50
		// + (30 - 50) / 2 = 40.
		currentAverageFps += (newFPS - currentAverageFps) / numberOfDataPoints;

		return currentAverageFps;
	}
	
	private IEnumerator AdaptQuality() {
		// Wait for an interval of time
		while (true) {
			yield return new WaitForSeconds(TimeIntervalToAdaptQualitySettings);
			
			Debug.Log("Current Average Framerate is: " + currentAverageFps);

			if (currentAverageFps < LowerFPSThreshold) {
				DecreaseQualityLevel();
				
				if (quality == 0) {
					StopDetection();
				}
				
				stability = 0;
				lastMovementWasDown = true; 
			}
			else {
				stability++;
			}

			// stability rises only when an interval meets the threshold, so detection stops after
			// the first such interval.
			if (stability == 1) {
				StopDetection();
			}

			// Each interval is averaged on its own, so samples taken before a quality change do
			// not weigh on the next check.
			numberOfDataPoints = 0;
			currentAverageFps = 0;
		}
	}
	
	private void StopDetection() {
		Debug.Log("Framerate is stable now, removing automatic adaptation.");

		StopCoroutine(coroutine);
		qDetectorIsActive = false;
	}

	public string GetQualityName() {
		// Any quality value outside 0 to 4 falls back to this name.
		string qName = "High Quality";
		switch(quality) {
			case 0: 
				qName = "Ultra Low Quality";
				break;
			case 1:
				qName = "Low Quality";
				break;
			case 2:
				qName = "Medium Quality";
				break;
			case 3:
				qName = "High Quality";
				break;
			case 4:
				qName = "Ultra High Quality";
				break;
			default:
				break;

		}

		return qName;
	}
}
