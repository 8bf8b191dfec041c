/*
 * Switches the player's view between two cameras, each with its own set of extra objects, and
 * registers the active camera with the core objects. The outside camera shows the car body; the
 * inside camera shows the interior. Client animations force the outside view and later restore the
 * inside view if it was active before. Static methods reach the scene through the instance stored
 * in Start. They also expose the outside camera's target and position transforms for others to
 * read or move.
 */
using UnityEngine;

public class City2017CameraMenager : MonoBehaviour {

	[SerializeField]
	private GameObject cameraOutside;

	[SerializeField]
	private GameObject cameraInside;

	[SerializeField]
	private GameObject cameraGUI;

	[SerializeField]
	private GameObject[] cameraOutsideItems;

	[SerializeField]
	private GameObject[] cameraInsideItems;

	[SerializeField]
	private GameObject[] cameraGUIItems;

	[SerializeField]
	private GameObject carBody;

	[SerializeField]
	private GameObject carInside;

	[SerializeField]
	private Transform cameraOutTarget;

	[SerializeField]
	private Transform cameraOutPosition;

	[SerializeField]
	private Transform cameraOutTargetStart;
	
	[SerializeField]
	private Transform cameraOutPositionStart;

	public static Vector3 cameraOutTargetLocalPosition;

	public static Vector3 cameraOutPositionLocalPosition;

	[SerializeField]
	private DriftCamera driftCamera;

	 
	private static City2017CameraMenager INSTANCE;

	private static bool previousIsInside;

 
	// Use this for initialization
	void Start () {
		// Every static method depends on this assignment; calling one before Start runs
		// dereferences a null instance.
		INSTANCE = this;
		City2017Stats.SendNewEvent("Camera - Outside - Active");
		carBody.SetActive(true);
		carInside.SetActive(false);
		City2017GameCoreObjects.SetActiveCamera(cameraOutside.GetComponent<Camera>());
		cameraOutside.SetActive(true);
	}
	 
	// Update is called once per frame
	void Update () {
		
	}

	public void NextCamera() {
		// Switching is ignored while the car status is Pause. The current side is read from
		// whether the outside camera is active.
		if(City2017CarSettings.carSpotStatus == CarStatus.Pause) {
			return;
		}

		City2017Stats.SendNewEvent("HUD - Camera - Press");
		if(cameraOutside.activeSelf) {
			City2017Stats.SendNewEvent("Camera - Inside - Active");
			cameraOutside.SetActive(false);
			HideItems(cameraOutsideItems);
			cameraInside.SetActive(true);
			ShowItems(cameraInsideItems);
			carBody.SetActive(false);
			carInside.SetActive(true);
			City2017GameCoreObjects.SetActiveCamera(cameraInside.GetComponent<Camera>());
		} else {
			City2017Stats.SendNewEvent("Camera - Outside - Active");
			cameraOutside.SetActive(true);
			ShowItems(cameraOutsideItems);
			cameraInside.SetActive(false);
			HideItems(cameraInsideItems);
			carBody.SetActive(true);
			carInside.SetActive(false);
			City2017GameCoreObjects.SetActiveCamera(cameraOutside.GetComponent<Camera>());

		}
	}


	private void ShowItems(GameObject[] items) {
		foreach(GameObject item in items) {
			item.SetActive(true);
		}
	}

	static public void StartClientAnimation() {
		// Records the inside/outside state before forcing the outside view. EndClientAnimation
		// relies on this value, so the calls must come in start-then-end order.
		previousIsInside = INSTANCE.cameraInside.activeSelf;

		INSTANCE.cameraOutside.SetActive(true);
		INSTANCE.ShowItems(INSTANCE.cameraOutsideItems);
		INSTANCE.cameraInside.SetActive(false);
		INSTANCE.HideItems(INSTANCE.cameraInsideItems);
		INSTANCE.carBody.SetActive(true);
		INSTANCE.carInside.SetActive(false);
		City2017GameCoreObjects.SetActiveCamera(INSTANCE.cameraOutside.GetComponent<Camera>());
	}

	static public void EndClientAnimation() {
		// If the view was already outside nothing changes; previousIsInside is static and keeps its
		// value until the next animation starts.
		if(previousIsInside) {
			INSTANCE.cameraOutside.SetActive(false);
			INSTANCE.HideItems(INSTANCE.cameraOutsideItems);
			INSTANCE.cameraInside.SetActive(true);
			INSTANCE.ShowItems(INSTANCE.cameraInsideItems);
			INSTANCE.carBody.SetActive(false);
			INSTANCE.carInside.SetActive(true);
			City2017GameCoreObjects.SetActiveCamera(INSTANCE.cameraInside.GetComponent<Camera>());

		}
	}

	static public void RespawnUpdate() {
		// Finds the drift camera among the outside camera's parents, while FastOutCameraUpdate
		// uses the serialized reference.
		INSTANCE.cameraOutside.GetComponentInParent<DriftCamera>().FastUpdateCamera();
	}

	private void HideItems(GameObject[] items) {
		foreach(GameObject item in items) {
			item.SetActive(false);
		}
	}

	/// <summary>
	/// Reports the inside view by the interior model's active state rather than by the inside
	/// camera's.
	/// </summary>
	static public bool CameraInside() {
		return INSTANCE.carInside.activeSelf;
	}

	static public void SetNextCamera() {
		INSTANCE.NextCamera();
	}

	/// <summary>
	/// With local true, the vector is applied relative to the transform's parent; otherwise it is a
	/// world position. The getters below make the same choice.
	/// </summary>
	static public void SetCameraOutTarget(Vector3 targetPosition, bool local) {
		if(local) {
			INSTANCE.cameraOutTarget.localPosition = targetPosition;
		} else {
			INSTANCE.cameraOutTarget.position = targetPosition;
		}
	}

	static public void SetCameraOutPosition(Vector3 targetPosition, bool local) {
		if(local) {
			INSTANCE.cameraOutPosition.localPosition = targetPosition;
		} else {
			INSTANCE.cameraOutPosition.position = targetPosition;	
		}

	}

	static public Vector3 GetCameraOutTarget(bool local) {
		if(local) {
			return INSTANCE.cameraOutTarget.localPosition;
		}
		return INSTANCE.cameraOutTarget.position;
	}

	static public Vector3 GetCameraOutPosition(bool local) {
		if(local) {
			return INSTANCE.cameraOutPosition.localPosition;
		}
		return INSTANCE.cameraOutPosition.position;
	}

	static public Vector3 GetCameraOutTargetStart(bool local) {
		if(local) {
			return INSTANCE.cameraOutTargetStart.localPosition;
		}
		return INSTANCE.cameraOutTargetStart.position;
	}

	static public Vector3 GetCameraOutPositionStart(bool local) {
		if(local) {
			return INSTANCE.cameraOutPositionStart.localPosition;
		}
		return INSTANCE.cameraOutPositionStart.position;
	}

	static public void FastOutCameraUpdate() {
		#pragma warning disable 618
		INSTANCE.driftCamera.FastUpdateCamera();
		#pragma warning restore 618
	}
}
