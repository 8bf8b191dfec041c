/*
 * Loads car prefabs by name from Resources, shows them on an animated turntable in a shop view,
 * and rebuilds the player's car from a chosen prefab. ShowShop, ShowNextCar and ShowPrevCar store
 * the car's stats and name, then start loadFromResourcesFolder. That coroutine instantiates "Car_"
 * plus the name and either animates it as shopCar or, on the home path, hands it to ChangeCar and
 * destroys it. ChangeCar moves body, door, lights, exhaust, passenger and fuel anchors, tires and
 * collider onto the player car, and records purchases in PlayerPrefs. The static accessors rely on
 * INSTANCE and visibleCarCount, which are set in Start.
 */
using DG.Tweening;
using UnityEngine;

public class City2017CarManager : MonoBehaviour
{

	/// <summary>
	/// Read only by ChangeCar, and only when the engine V2 switch is on: true places the car at the
	/// home point, false at _carTargetPosition.
	/// </summary>
	public static bool IsHome = true;

	/// <summary>
	/// Assigned in Start, so every static method here fails if called before this component has
	/// started.
	/// </summary>
	private static City2017CarManager INSTANCE;

	[SerializeField]
	private Transform homePoint;

	[SerializeField]
	private Transform homePointBus_1;

	/// <summary>
	/// Car catalogue. Array order defines the ids used by GetCarId, ShowNextCar and ShowPrevCar,
	/// and entry 0 is the car Start always marks as bought.
	/// </summary>
	[SerializeField]
	private CarShopPrefab[] carPrefabNames;

	[SerializeField]
	private City2017HomeSpot homeSpot;

	[SerializeField]
	private GameObject shopCamera;

	[SerializeField]
	private GameObject shopCar;

	[SerializeField]
	private GameObject gui3d;

	[SerializeField]
	private GameObject phoneGui;

	[SerializeField]
	private GameObject hudGui;

	[SerializeField]
	private City2017GuiCarShop guiCarShop;

	[SerializeField]
	private GameObject playerCar;
	[SerializeField]
	private GameObject playerCarBody;
	[SerializeField]
	private GameObject playerCarBodyMesh;

	[SerializeField]
	private GameObject playerCarBodyDoor;

	[SerializeField]
	private GameObject playerCarBodyLights;

	[SerializeField]
	private GameObject playerCarBodyTurbo1;

	[SerializeField]
	private GameObject playerCarBodyTurbo2;

	[SerializeField]
	private GameObject playerCarClient;

	[SerializeField]
	private GameObject playerCarClientOut;

	[SerializeField]
	private GameObject playerCarFuelPistol;

	[SerializeField]
	private GameObject playerCarBodyCollider;

	[SerializeField]
	private GameObject carPrefabGameObject;
	/// <summary>
	/// Taken from shopCar in ChangeCar. It supplies wheel positions, scales and tire vectors before
	/// shopCar is destroyed.
	/// </summary>
	private City2017CarPrefab carPrefab;

	[SerializeField]
	private City2017TireController tireController;

	[SerializeField]
	private GameObject carColliderGameObject;

	[SerializeField]
	private Transform carPositon;

	[SerializeField]
	private City2017CarLights carLights;
	/// <summary>
	/// Set by ShowShop. ChangeCar writes purchase data and the player car name only while this is
	/// non-null, then clears it so that happens once per shop visit.
	/// </summary>
	private GameObject _carCovered;
	private float _carPrice;
	private float _carSpeed;
	private float _carFuel;
	private float _carCondition;
	private string carName = string.Empty;
	/// <summary>
	/// Index into carPrefabNames of the car shown in the shop. It is -1 when the shown name is not
	/// in the catalogue.
	/// </summary>
	private static int visibleCarId;
	/// <summary>
	/// Copied from carPrefabNames.Length in Start and used as the wrap bound for next/prev
	/// browsing.
	/// </summary>
	private static int visibleCarCount;

	/// <summary>
	/// When ticked in the inspector, Start clears every bought flag before entry 0 is marked bought
	/// again.
	/// </summary>
	[SerializeField]
	private bool reset;

	[SerializeField]
	private Material darkMaterial;
	/// <summary>
	/// Must be set through SetCarTargetPosition before ChangeCar runs with engine V2 and IsHome
	/// false, because SetPosition reads it.
	/// </summary>
	private Transform _carTargetPosition;

	[SerializeField]
	private Camera carScreenShotCamera;

	/// <summary>
	/// Overwritten on every load while carScreenShotCamera is assigned, and returned by
	/// GetCarScreenshot.
	/// </summary>
	[SerializeField]
	private Texture2D carScreenShot;

	private void Start()
	{
		INSTANCE = this;
		if (reset)
		{
			for (int i = 0; i < carPrefabNames.Length; i++)
			{
				PlayerPrefsX.SetBool("Car_" + carPrefabNames[i].name + "_is_bought", value: false);
			}
		}
		// Runs after the reset loop, so the first catalogue car stays owned even after a reset and
		// can serve as the default below.
		PlayerPrefsX.SetBool("Car_" + carPrefabNames[0].name + "_is_bought", value: true);
		// PlayerPrefs.GetString returns an empty string for a missing key, so this detects a first
		// run.
		if (PlayerPrefs.GetString("Car_player_name") == string.Empty)
		{
			PlayerPrefs.SetString("Car_player_name", carPrefabNames[0].name);
		}
		shopCamera.SetActive(value: false);
		visibleCarCount = carPrefabNames.Length;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Reads the carName field when it runs, so callers set carName before starting it. isHome
	/// selects between feeding ChangeCar and showing the car in the shop. isLocked is passed
	/// through to ChangeCar.
	/// </summary>
	private System.Collections.IEnumerator loadFromResourcesFolder(bool isHome = false, bool isLocked = false)
	{
		ResourceRequest request = Resources.LoadAsync("Car_" + carName, typeof(GameObject));
		yield return request;
		// On a missing asset the coroutine stops without touching shopCar. After ShowCar this
		// leaves shopCar pointing at the car it destroyed.
		if (request.asset == null)
		{
			Debug.LogWarning("Prefab not found");
			yield break;
		}
		Debug.Log("Prefab loaded");

		var obj = Instantiate(request.asset) as GameObject;

		// A temporary copy is placed at the parent's origin at 1.1 scale, rendered once through
		// RTImage, then destroyed, so the screenshot never shows the turntable instance.
		if (carScreenShotCamera)
		{
			GameObject objScreenIhsot = Instantiate(obj);
			objScreenIhsot.transform.parent = carPositon.parent;
			objScreenIhsot.transform.localPosition = Vector3.zero;
			objScreenIhsot.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			objScreenIhsot.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			objScreenIhsot.active = true;

			carScreenShotCamera.enabled = true;
			carScreenShot = RTImage(carScreenShotCamera);
			carScreenShotCamera.enabled = false;
			Destroy(objScreenIhsot);
		}
		obj.transform.parent = carPositon.parent;
		obj.transform.localPosition = carPositon.localPosition;
		obj.transform.localScale = carPositon.localScale;
		// Kept hidden after placement. The shop branch shows it once its scale is zeroed, and the
		// home branch never shows it.
		obj.active = false;
		shopCar = obj;

		if (isHome)
		{
			// ChangeCar reads the prefab parts from shopCar, so shopCar can only be destroyed
			// after it returns.
			ChangeCar(isLocked);
			Destroy(shopCar);
		}
		else
		{
			// Stops tweens and scheduled calls left from a previous car so they do not act on the
			// new one.
			shopCar.transform.DOKill();
			CancelInvoke("ShowBack");
			CancelInvoke("StartCarAnimation");
			// The scale is captured before it is zeroed below. The tween then grows the car from
			// zero to the carPositon scale; swapping these steps would give a target of zero.
			Vector3 _scale = obj.transform.localScale;
			shopCar.transform.DOScale(new Vector3(_scale.x, _scale.y, _scale.z), 1.0f).SetDelay(0.5f).SetEase(Ease.OutBack);
			// Ends facing 35 degrees (755 − 2×360 = 35), the same heading that ShowStartPosition
			// returns to.
			shopCar.transform.DOLocalRotate(new Vector3(0f, 755f, 0f), 1.2f).SetDelay(0.5f).SetEase(Ease.OutSine);
			shopCar.transform.localScale = Vector3.zero;
			shopCar.active = true;
			// Flares stay off while the car grows in and are switched back on by ShowCarLensFlares
			// 0.6 s later.
			LensFlare[] lensflares = shopCar.GetComponentsInChildren<LensFlare>();
			foreach (LensFlare lf in lensflares)
			{
				lf.enabled = false;
			}
			Invoke("ShowCarLensFlares", 0.6f);
			guiCarShop.Invoke("StartShowAnimation", 1.0f);
			// Calls StartCarAnimation at 1 s and then every 6 s, and each call schedules
			// ShowStartPosition 4 s later: at 5 s, 11 s, 17 s and so on.
			InvokeRepeating("StartCarAnimation", 1.0f, 6.0f);
		}
	}

	private void UnlockGui()
	{
		guiCarShop.UnlockChange();
	}

	private void ShowCarLensFlares()
	{
		LensFlare[] lensflares = shopCar.GetComponentsInChildren<LensFlare>();
		foreach (LensFlare lf in lensflares)
		{
			lf.enabled = true;
		}
	}

	/// <summary>
	/// Entry point from the world. It hides the three gameplay GUIs, enables the shop camera and
	/// loads the car on the shop path.
	/// </summary>
	public void ShowShop(GameObject carCoveredGameObject, string carCodeName, float carPrice, float carSpeed, float carFuel, float carCondition)
	{
		_carCovered = carCoveredGameObject;
		_carPrice = carPrice;
		_carSpeed = carSpeed;
		_carFuel = carFuel;
		_carCondition = carCondition;
		carName = carCodeName;

		// Syncs the browse index with the car that opened the shop. An unknown name gives -1, so
		// ShowNextCar then shows entry 0.
		visibleCarId = GetCarId(carName);

		gui3d.SetActive(value: false);
		phoneGui.SetActive(value: false);
		hudGui.SetActive(value: false);
		shopCamera.SetActive(value: true);
		guiCarShop.Show(_carPrice, carCodeName, _carSpeed, _carFuel, _carCondition);
		StartCoroutine(loadFromResourcesFolder());
	}

	/// <summary>
	/// Reverses ShowShop. Scheduled rotations are cancelled before the shop car is destroyed.
	/// </summary>
	public void HideShop()
	{
		shopCar.SetActive(value: false);
		shopCamera.SetActive(value: false);
		gui3d.SetActive(value: true);
		phoneGui.SetActive(value: true);
		hudGui.SetActive(value: true);
		CancelInvoke("StartCarAnimation");
		CancelAnimation();
		Destroy(shopCar);
	}

	/// <summary>
	/// Needs shopCar to hold a freshly loaded car with a City2017CarPrefab child. Each block below
	/// destroys the player car's current part and takes the matching part from the new body
	/// instance.
	/// </summary>
	public void ChangeCar(bool isLocked = false)
	{
		if (_carCovered)
		{
			_carCovered = null;
			// Stats are stored and fuel and condition set to 1 only on the first purchase. A car
			// bought earlier keeps its saved values and only becomes the player car.
			if (!PlayerPrefsX.GetBool("Car_" + carName + "_is_bought", defaultValue: false))
			{
				PlayerPrefsX.SetBool("Car_" + carName + "_is_bought", value: true);
				PlayerPrefs.SetFloat("Car_" + carName + "_speed", _carSpeed);
				PlayerPrefs.SetFloat("Car_" + carName + "_fuel", _carFuel);
				PlayerPrefs.SetFloat("Car_" + carName + "_condition", _carCondition);
				City2017CarSettings.SetFuelPercent(1f);
				City2017CarSettings.SetConditionPercent(1f);
			}
			PlayerPrefs.SetString("Car_player_name", carName);
		}
		carPrefabGameObject = shopCar;
		carPrefab = carPrefabGameObject.GetComponentInChildren<City2017CarPrefab>();
		//body
		Destroy(playerCarBodyMesh);
		// The body is instantiated under playerCarBody and then placed with the offsets stored in
		// the prefab's Body entry.
		playerCarBodyMesh = Instantiate(carPrefab.body.body, playerCarBody.transform);

		playerCarBodyMesh.transform.localPosition = carPrefab.body.position;
		playerCarBodyMesh.transform.localScale = carPrefab.body.scale;
		playerCarBodyMesh.transform.localEulerAngles = carPrefab.body.rotation;

		//Door
		Destroy(playerCarBodyDoor);
		// The door comes from the City2017CarPrefab on the new body instance itself. It is lifted
		// one level in the hierarchy, its local Y rotation is tweened to 0, and it is handed to
		// City2017TaxiDoor.
		playerCarBodyDoor = playerCarBodyMesh.GetComponent<City2017CarPrefab>().door.body;
		playerCarBodyDoor.transform.parent = playerCarBodyDoor.transform.parent.parent;
		playerCarBodyDoor.transform.DOLocalRotate(new Vector3(playerCarBodyDoor.transform.localEulerAngles.x, 0, playerCarBodyDoor.transform.localEulerAngles.z), 0.7f);
		playerCar.GetComponent<City2017TaxiDoor>().SetDoor(playerCarBodyDoor);

		//lights
		Destroy(carLights.tailLightBrakeL_CRASH);
		Destroy(carLights.tailLightBrakeL_OFF);
		Destroy(carLights.tailLightBrakeL_ON);
		Destroy(carLights.tailLightBrakeR_CRASH);
		Destroy(carLights.tailLightBrakeR_OFF);
		Destroy(carLights.tailLightBrakeR_ON);
		// From here on carLights drives objects inside the new body, because the old light objects
		// were destroyed just above.
		carLights.tailLightBrakeL_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeL_CRASH;
		carLights.tailLightBrakeL_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeL_OFF;
		carLights.tailLightBrakeL_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeL_ON;
		carLights.tailLightBrakeR_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeR_CRASH;
		carLights.tailLightBrakeR_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeR_OFF;
		carLights.tailLightBrakeR_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().tailLights.tailLightBrakeR_ON;
		//rev L
		Destroy(carLights.trunkLightRevL_CRASH);
		Destroy(carLights.trunkLightRevL_OFF);
		Destroy(carLights.trunkLightRevL_ON);
		Destroy(carLights.trunkLightRevR_CRASH);
		Destroy(carLights.trunkLightRevR_OFF);
		Destroy(carLights.trunkLightRevR_ON);
		carLights.trunkLightRevL_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevL_CRASH;
		carLights.trunkLightRevL_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevL_OFF;
		carLights.trunkLightRevL_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevL_ON;
		carLights.trunkLightRevR_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevR_CRASH;
		carLights.trunkLightRevR_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevR_OFF;
		carLights.trunkLightRevR_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightRevR_ON;
		Destroy(carLights.trunkLightBrakeL_CRASH);
		Destroy(carLights.trunkLightBrakeL_OFF);
		Destroy(carLights.trunkLightBrakeL_ON);
		Destroy(carLights.trunkLightBrakeR_CRASH);
		Destroy(carLights.trunkLightBrakeR_OFF);
		Destroy(carLights.trunkLightBrakeR_ON);
		// Trunk brake lights are optional. The six are copied only when the new body sets the left
		// crash one.
		if (playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeL_CRASH)
		{
			carLights.trunkLightBrakeL_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeL_CRASH;
			carLights.trunkLightBrakeL_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeL_OFF;
			carLights.trunkLightBrakeL_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeL_ON;
			carLights.trunkLightBrakeR_CRASH = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeR_CRASH;
			carLights.trunkLightBrakeR_OFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeR_OFF;
			carLights.trunkLightBrakeR_ON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().trunkLights.trunkLightBrakeR_ON;
		}
		//top
		Destroy(carLights.topLightOFF);
		Destroy(carLights.topLightON);
		carLights.topLightOFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().lights.topLightOFF;
		carLights.topLightON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().lights.topLightON;
		//third
		Destroy(carLights.thirdLightOFF);
		Destroy(carLights.thirdLightON);
		carLights.thirdLightOFF = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().lights.thirdLightOFF;
		carLights.thirdLightON = playerCarBodyMesh.GetComponentInChildren<City2017CarPrefabLights>().lights.thirdLightON;

		//Turbo
		playerCarBodyTurbo1.transform.position = playerCarBodyMesh.GetComponent<City2017CarPrefab>().exhaustPipe1.position;
		// A second exhaust is optional, so the second turbo object is hidden for single-pipe
		// bodies.
		if (playerCarBodyMesh.GetComponent<City2017CarPrefab>().exhaustPipe2)
		{
			playerCarBodyTurbo2.active = true;
			playerCarBodyTurbo2.transform.position = playerCarBodyMesh.GetComponent<City2017CarPrefab>().exhaustPipe2.position;
		}
		else
		{
			playerCarBodyTurbo2.active = false;
		}
		//Client position
		playerCarClient.transform.position = playerCarBodyMesh.GetComponent<City2017CarPrefab>().clientDoorPosition.position;
		playerCarClientOut.transform.position = playerCarBodyMesh.GetComponent<City2017CarPrefab>().clientOutDoorPosition.position;

		//Fuel pistol  position
		playerCarFuelPistol.transform.position = playerCarBodyMesh.GetComponent<City2017CarPrefab>().fuelPistolPosition.position;


		//tire
		tireController.SetRootObject(playerCarBodyMesh);
		// Wheel data comes from carPrefab, the shop instance, while the wheel objects destroyed
		// below belong to the new body instance.
		tireController.SetTirePosition(carPrefab.wheels.wheelFrontLeft.transform.localPosition, carPrefab.wheels.wheelFrontRight.transform.localPosition, carPrefab.wheels.wheelBackLeft.transform.localPosition, carPrefab.wheels.wheelBackright.transform.localPosition);
		tireController.SetTireScale(carPrefab.wheels.wheelFrontLeft.transform.localScale, carPrefab.wheels.wheelFrontRight.transform.localScale, carPrefab.wheels.wheelBackLeft.transform.localScale, carPrefab.wheels.wheelBackright.transform.localScale);
		tireController.SetTireVectorSpeed(carPrefab.tireFLV, carPrefab.tireFRV, carPrefab.tireBLV, carPrefab.tireBRV);
		Destroy(playerCarBodyMesh.GetComponent<City2017CarPrefab>().wheels.wheelFrontLeft);
		Destroy(playerCarBodyMesh.GetComponent<City2017CarPrefab>().wheels.wheelFrontRight);
		Destroy(playerCarBodyMesh.GetComponent<City2017CarPrefab>().wheels.wheelBackLeft);
		Destroy(playerCarBodyMesh.GetComponent<City2017CarPrefab>().wheels.wheelBackright);

		//collider
		Destroy(carColliderGameObject);
		carColliderGameObject = playerCarBodyMesh.GetComponent<City2017CarPrefab>().bodyCollider;
		// The new collider is reparented to the great-grandparent of its current parent's chain,
		// two levels above its parent.
		carColliderGameObject.transform.parent = carColliderGameObject.transform.parent.parent.parent;

		// Without engine V2 the car always goes to the home point, and a locked car is darkened.
		if (!City2017GameSwitch.GameIsEngineV2())
		{
			SetHomePosition();
			City2017CameraMenager.FastOutCameraUpdate();
			Debug.Log("Car is isLocked " + isLocked + " manager");
			if (isLocked)
			{
				SetDarkMaterial();
			}
		}
		else
		{
			if (IsHome)
			{
				// The body is made kinematic so physics does not act on the teleport. Physics
				// returns after 0.01 s and the camera is updated after 0.2 s.
				playerCar.GetComponent<Rigidbody>().isKinematic = true;
				SetHomePosition();
				Invoke("UnlockRigidbody", 0.01f);
				Invoke("UpdateCameraPosition", 0.2f);
			}
			else
			{
				SetPosition();
			}
		}
	}

	/// <summary>
	/// Replaces every material slot on every MeshRenderer under playerCar with darkMaterial, except
	/// on objects named exactly "Shadow".
	/// </summary>
	private void SetDarkMaterial()
	{
		MeshRenderer[] allMR = playerCar.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer _mesh in allMR)
		{
			if (_mesh.gameObject.name != "Shadow")
			{
				// The materials array is a copy, so the edited array has to be assigned back for
				// the change to show.
				Material[] mats = _mesh.materials;
				for (int aa = 0; aa < mats.Length; aa++)
				{
					mats[aa] = darkMaterial;
				}
				_mesh.materials = mats;
			}
		}
	}

	/// <summary>
	/// The Bus_1 game has its own home point. Position is set in world space and rotation from the
	/// point's local angles.
	/// </summary>
	public void SetHomePosition()
	{
		Vector3 _position = Vector3.zero;
		Vector3 _rotation = Vector3.zero;
		if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
		{
			_position = homePointBus_1.position;
			_rotation = homePointBus_1.localEulerAngles;
		}
		else
		{
			_position = homePoint.position;
			_rotation = homePoint.localEulerAngles;
		}
		playerCar.transform.position = _position;
		playerCar.transform.localEulerAngles = _rotation;
	}

	public void SetPosition()
	{
		playerCar.transform.position = _carTargetPosition.position;
		playerCar.transform.eulerAngles = _carTargetPosition.eulerAngles;
		City2017CameraMenager.RespawnUpdate();
	}

	private void UnlockRigidbody()
	{
		playerCar.GetComponent<Rigidbody>().isKinematic = false;
	}

	public void UpdateCameraPosition()
	{
		City2017CameraMenager.FastOutCameraUpdate();
		// Runs after the camera update and forces a local Y rotation of 90 degrees.
		playerCar.transform.localEulerAngles = new Vector3(0, 90, 0);
	}

	/// <summary>
	/// Clears _carCovered so ChangeCar applies the car without recording a purchase or changing the
	/// saved player car name.
	/// </summary>
	public void LoadHomeCar(string carCodeName, bool locked = false)
	{
		_carCovered = null;
		carName = carCodeName;
		StartCoroutine(loadFromResourcesFolder(isHome: true, locked));
	}

	public void ShowCar()
	{
		if (shopCar)
		{
			shopCar.active = true;
		}
	}

	public void HideCar()
	{
		if (shopCar)
		{
			shopCar.active = false;
		}
	}

	private void StartCarAnimation()
	{
		Invoke("ShowStartPosition", 4);
	}

	/// <summary>
	/// Cancels pending rotations only. The repeating StartCarAnimation is cancelled separately by
	/// its callers.
	/// </summary>
	private void CancelAnimation()
	{
		this.CancelInvoke("ShowBack");
		this.CancelInvoke("ShowStartPosition");
	}

	/// <summary>
	/// Rotates the car to a fixed heading of 145 degrees over 0.5 s. ShowDoor and ShowStartPosition
	/// work the same way with -180 and 35.
	/// </summary>
	private void ShowBack()
	{
		if (shopCar)
		{
			shopCar.transform.DOLocalRotate(new Vector3(0, 145, 0), 0.5f).SetEase(Ease.InSine);
		}
	}

	private void ShowDoor()
	{
		if (shopCar)
		{
			shopCar.transform.DOLocalRotate(new Vector3(0, -180f, 0), 0.5f).SetEase(Ease.InSine);
		}
	}

	private void ShowStartPosition()
	{
		if (shopCar)
		{
			shopCar.transform.DOLocalRotate(new Vector3(0, 35f, 0), 0.5f).SetEase(Ease.InSine);
		}
	}

	private void OpenDoor()
	{
		if (shopCar)
		{
			GameObject door = shopCar.GetComponentInChildren<City2017CarPrefab>().door.body;
			shopCar.GetComponentInChildren<City2017TaxiDoor>().Open(1f);
			shopCar.GetComponentInChildren<City2017TaxiDoor>().Close(3f);
		}
	}

	/// <summary>
	/// No bounds check: id must be between 0 and the catalogue length minus 1.
	/// </summary>
	public static CarShopPrefab GetCarDataById(int id)
	{
		return INSTANCE.carPrefabNames[id];
	}

	public static int GetCarsCount()
	{
		return INSTANCE.carPrefabNames.Length;
	}

	public static void ShowNextCar()
	{
		// Wraps forward: with five cars, id 4 becomes 5, equals the count, and resets to 0.
		visibleCarId++;
		if (visibleCarId == visibleCarCount)
		{
			visibleCarId = 0;
		}
		CarShopPrefab _carData = GetCarDataById(visibleCarId);
		INSTANCE.ShowCar(_carData.name, _carData.price, _carData.speed, _carData.fuel, _carData.condition);
	}

	public static void ShowPrevCar()
	{
		// Wraps backward: with five cars, id 0 becomes -1 and is set to 4.
		visibleCarId--;
		if (visibleCarId < 0)
		{
			visibleCarId = visibleCarCount - 1;
		}
		CarShopPrefab _carData = GetCarDataById(visibleCarId);
		INSTANCE.ShowCar(_carData.name, _carData.price, _carData.speed, _carData.fuel, _carData.condition);
	}

	public static int GetCarIdp(string name)
	{
		return INSTANCE.GetCarId(name);
	}

	/// <summary>
	/// Linear search that returns the first matching index, or -1 when no entry has that name.
	/// </summary>
	public int GetCarId(string name)
	{
		for (int i = 0; i < visibleCarCount; i++)
		{
			if (carPrefabNames[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Browsing variant of ShowShop. It destroys the current shop car right away and leaves
	/// _carCovered and the GUI state as they are.
	/// </summary>
	private void ShowCar(string carCodeName, float carPrice, float carSpeed, float carFuel, float carCondition)
	{
		if (shopCar)
		{
			Destroy(shopCar);
		}

		_carPrice = carPrice;
		_carSpeed = carSpeed;
		_carFuel = carFuel;
		_carCondition = carCondition;
		carName = carCodeName;
		guiCarShop.Show(_carPrice, carCodeName, _carSpeed, _carFuel, _carCondition, showingOtherCar: true);
		StartCoroutine(loadFromResourcesFolder());
	}

	/// <summary>
	/// Needs a live shopCar, because it reads shopCar's transform through INSTANCE.
	/// </summary>
	public static void KillAnimation()
	{
		DOTween.Kill(INSTANCE.shopCar.transform);
		INSTANCE.CancelInvoke("StartCarAnimation");
	}

	public void SetCarTargetPosition(Transform carTargetPosition)
	{
		_carTargetPosition = carTargetPosition;
	}

	/// <summary>
	/// Same as LoadHomeCar with locked false.
	/// </summary>
	public void UnlockAndChange(string carCodeName)
	{
		_carCovered = null;
		carName = carCodeName;
		StartCoroutine(loadFromResourcesFolder(isHome: true));
	}

	/// <summary>
	/// The camera must have a targetTexture. The previously active RenderTexture is restored so
	/// later rendering reads from its own target.
	/// </summary>
	private Texture2D RTImage(Camera camera)
	{
		// The Render Texture in RenderTexture.active is the one
		// that will be read by ReadPixels.
		var currentRT = RenderTexture.active;
		RenderTexture.active = camera.targetTexture;

		camera.Render();

		Texture2D Image = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
		Image.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
		Image.Apply();
		RenderTexture.active = currentRT;
		return Image;
	}

	public Texture2D GetCarScreenshot()
	{
		return carScreenShot;
	}
}
