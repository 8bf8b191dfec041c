/*
 * Keeps track of one client that the player must pick up and deliver, and chooses where that
 * client appears among the trigger detectors under detectorsCoreObject. CreateClient, or
 * CreateBusClient in the Bus_1 game, places the client and returns a spot object attached to it.
 * SetSpotOnMeta later moves the same client to another detector, which becomes the destination.
 * The status field records the current phase, and Update and the kill methods read it to decide
 * what to destroy and when. Detectors report the car entering them through SetDetectorEnter, which
 * passes the neighbouring detector in that direction to carsCreator.CreateCar.
 */
using UnityEngine;

public class City2017Taxi1TrafficClientManager : MonoBehaviour {
	[SerializeField]
	private GameObject clientPrefab;
	[SerializeField]
	private GameObject activeDetector;
	[SerializeField]
	private GameObject clientSpotPrefab;
	[SerializeField]
	private GameObject client;
	[SerializeField]
	private GameObject clientNPC;
	[SerializeField]
	private bool carInClientArea;
	[SerializeField]
	private GameObject detectorsCoreObject;
	[SerializeField]
	private City2017TaxiV1Gameplay taxiV1Gameplay;
	[SerializeField]
	private GameObject car;
	[SerializeField]
	private GameObject startDetector;
	[SerializeField]
	private GameObject metaDetector;
	[SerializeField]
	private Taxi1TrafficClientManagerAction status;

	[SerializeField]
	private CarsCreator carsCreator;

	[SerializeField]
	private City2017BusRouteManager busRouteManager;

	private void Start()
	{
		status = Taxi1TrafficClientManagerAction.NoClient;
	}

	private void Update()
	{
		// The detached NPC lingers until the car is at least 100 units away on the XZ plane.
		if (status == Taxi1TrafficClientManagerAction.ClientWaitingToKill)
		{
			TryKillNPCClient();
		}
	}

	/// <summary>
	/// In Bus_1 this hands off to CreateBusClient. Otherwise it sets ClientWaiting, picks a start
	/// detector, lets that detector place the client, and returns a spot object at the client's
	/// origin with zero local rotation. Callers find the client again through the returned spot's
	/// parent.
	/// </summary>
	public GameObject CreateClient()
	{
		if(City2017EngineSettings.GetGameName() == GameName.Bus_1)
		{
			return CreateBusClient();
		} 
		Debug.Log("CreateClient");
		status = Taxi1TrafficClientManagerAction.ClientWaiting;
		startDetector = FindBestDetector();
		client = Instantiate(clientPrefab);
		// SetClient reparents the client under the detector and tries the Right slot first. It
		// falls back to Left if the client would not face the car.
		startDetector.GetComponent<City2017Taxi1TrafficDetector>().SetClient(client, Direction.Right);
		client.SetActive(true);
		GameObject clientSpot = Instantiate(clientSpotPrefab);
		clientSpot.transform.parent = client.transform;
		clientSpot.transform.localPosition = Vector3.zero;
		clientSpot.transform.localEulerAngles = Vector3.zero;
		clientSpot.SetActive(true);
		return clientSpot;
	}

	/// <summary>
	/// Uses the bus route's active stop point in place of a traffic detector. The client is set to
	/// the stop's local origin before the stop point's own SetClient receives the route direction.
	/// </summary>
	public GameObject CreateBusClient()
	{
		status = Taxi1TrafficClientManagerAction.ClientWaiting;
		startDetector = busRouteManager.GetActiveStopPoint();
		City2017BusRoutePointDirection direction = busRouteManager.GetActiveStopPointDirection();
		client = Instantiate(clientPrefab);
		client.transform.parent = startDetector.transform;
		client.transform.localPosition = Vector3.zero;
		client.transform.localEulerAngles = Vector3.zero;
		startDetector.GetComponent<City2017BusRoutePoint>().SetClient(client, direction);
		client.SetActive(true);
		GameObject clientSpot = Instantiate(clientSpotPrefab);
		clientSpot.transform.parent = client.transform;
		clientSpot.transform.localPosition = Vector3.zero;
		clientSpot.transform.localEulerAngles = Vector3.zero;
		clientSpot.SetActive(true);
		return clientSpot;
	}

	/// <summary>
	/// Runs up to two passes over all detectors, measuring distances on the XZ plane only. Pass one
	/// keeps detectors that are at least 250 units away, have all four exits open, are on the game
	/// area, and lie in the car's front half. Pass two runs only if pass one finds nothing: it
	/// drops the facing test and raises the minimum to 450. If both passes fail, the first detector
	/// is returned, and with no detectors at all that index access throws.
	/// </summary>
	private GameObject FindBestDetector()
	{
		City2017Taxi1TrafficDetector[] detectors = detectorsCoreObject.GetComponentsInChildren<City2017Taxi1TrafficDetector>();
		int goodCount = 0;
		// The cube is parented to the car with a zero local pose, so after LookAt its local yaw is
		// the bearing relative to the car's heading. Destroy removes it after the search.
		GameObject helperObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		helperObject.transform.parent = car.transform;
		helperObject.transform.localPosition = Vector3.zero;
		helperObject.transform.localEulerAngles = Vector3.zero;
		// The array is sized to the detector count, so neither pass can overflow it. Pass two
		// starts writing at index 0 because it only runs when goodCount is 0.
		GameObject[] goodDetectors = new GameObject[detectors.Length];
		foreach (City2017Taxi1TrafficDetector detector in detectors)
		{
			float distanceToCar = Vector2.Distance(new Vector2(car.transform.position.x, car.transform.position.z), new Vector2(detector.gameObject.transform.position.x, detector.gameObject.transform.position.z));
			if (distanceToCar >= 250f && detector.CheckAllDetectors() && detector.IsOnGameArea())
			{
				helperObject.transform.LookAt(new Vector3(detector.transform.position.x, car.transform.position.y, detector.transform.position.z), Vector3.up);
				float angle = helperObject.transform.localEulerAngles.y;
				// localEulerAngles.y lies in [0, 360), so this keeps bearings of at most 90 or at
				// least 270. A detector 30 degrees to one side gives 330 and is kept; one directly
				// behind gives 180 and is rejected.
				if (Mathf.Abs(angle) <= 90 || Mathf.Abs(angle) >= 270)
				{
					goodDetectors[goodCount] = detector.gameObject;
					goodCount++;
				}
			}
		}
		Destroy(helperObject);

		if (goodCount > 0)
		{
			// The integer Range excludes its upper bound, so the index falls in 0..goodCount-1.
			int random = UnityEngine.Random.Range(0, goodCount);
			return goodDetectors[random];
		}
		else if (goodCount == 0)
		{
			Debug.LogWarning("FindBestDetector error goodCount:" + 0 + "phase 2");
			foreach (City2017Taxi1TrafficDetector detector in detectors)
			{
				float distanceToCar = Vector2.Distance(new Vector2(car.transform.position.x, car.transform.position.z), new Vector2(detector.gameObject.transform.position.x, detector.gameObject.transform.position.z));
				if (distanceToCar >= 450f && detector.CheckAllDetectors() && detector.IsOnGameArea())
				{
					goodDetectors[goodCount] = detector.gameObject;
					goodCount++;
				}
			}
		}
		if (goodCount > 0)
		{
			int random = UnityEngine.Random.Range(0, goodCount);
			return goodDetectors[random];
		}

		Debug.LogWarning("FindBestDetector error goodCount:" + 0 + " detector: " + detectors[0].gameObject);

		return detectors[0].gameObject;
	}

	/// <summary>
	/// Returns early when the same detector fires again or the car is in the client area. Otherwise
	/// the detector becomes active and its neighbour in the reported direction goes to carsCreator.
	/// If that exit has no neighbour, activeDetector is cleared so the same detector can fire
	/// again.
	/// </summary>
	public void SetDetectorEnter(GameObject detector, Direction direction)
	{
		Debug.Log("SetDetectorEnter name: " + detector.name + " direction: " + direction);
		if (activeDetector == detector || carInClientArea)
		{
			return;
		}
		if (!carInClientArea)
		{
			activeDetector = null;
		}
		activeDetector = detector;
		GameObject next = detector.GetComponent<City2017Taxi1TrafficDetector>().GetNextDetector(direction);
		if (next)
		{
			carsCreator.CreateCar(next, direction);
		}
		else
		{
			activeDetector = null;
		}
	}

	/// <summary>
	/// The detector argument is used only for logging. The call ends the client-area block and
	/// destroys the current client.
	/// </summary>
	public void SetDetectorExit(GameObject detector)
	{
		Debug.Log("SetDetectorExit name: " + detector.name);
		carInClientArea = false;
		Destroy(client);
		activeDetector = null;
	}

	public void CarInClientArea()
	{
		carInClientArea = true;
	}

	public void FindBestNewClientSpot()
	{
		City2017Taxi1TrafficDetector[] detectors = detectorsCoreObject.GetComponentsInChildren<City2017Taxi1TrafficDetector>();
		foreach (City2017Taxi1TrafficDetector detector in detectors)
		{
		}
	}

	/// <summary>
	/// Reuses FindBestDetector, so the destination must meet the same distance and facing rules as
	/// the pickup, and the client object is moved rather than recreated.
	/// </summary>
	public void SetSpotOnMeta()
	{
		Debug.Log("SetSpotOnMeta");
		status = Taxi1TrafficClientManagerAction.ClientInCar;
		metaDetector = FindBestDetector();
		metaDetector.GetComponent<City2017Taxi1TrafficDetector>().SetClient(client, Direction.Right);
	}

	/// <summary>
	/// For a waiting client, the NPC child, found even if inactive, is moved up to the client's
	/// parent so it survives destroying the wrapper. It then becomes the tracked client under
	/// ClientWaitingToKill, and Update removes it later. In any other state, a non-null client is
	/// removed only when status is ClientInCar or the car is at least 100 units away. In that case
	/// the passenger animator object inside the car is destroyed as well.
	/// </summary>
	public void KillClientSpot()
	{
		if (status == Taxi1TrafficClientManagerAction.ClientWaiting)
		{
			client.GetComponentInChildren<City2017Passenger>().StopWave();
			GameObject npc = client.GetComponentInChildren<NPC>(true).gameObject;
			npc.transform.parent = client.transform.parent;
			KillClient();
			status = Taxi1TrafficClientManagerAction.ClientWaitingToKill;
			client = npc;
			// In Bus_1 an inactive NPC is destroyed at once and the manager returns to NoClient.
			if(City2017EngineSettings.GetGameName() == GameName.Bus_1 && !npc.activeSelf)
			{
				Destroy(npc);
				client = null;
				status = Taxi1TrafficClientManagerAction.NoClient;
				
			}
		}
		else
		{
			if (client != null)
			{
				float distanceToCar = Vector2.Distance(new Vector2(car.transform.position.x, car.transform.position.z), new Vector2(client.transform.position.x, client.transform.position.z));
				if (distanceToCar >= 100 || status == Taxi1TrafficClientManagerAction.ClientInCar)
				{
					if (car.GetComponentInChildren<City2017PassengerAnimator>(true))
					{
						clientNPC = car.GetComponentInChildren<City2017PassengerAnimator>(true).gameObject;
						Destroy(clientNPC);
					}
					KillClient();
					status = Taxi1TrafficClientManagerAction.NoClient;
				}
			}
		}
	}

	public void KillEmptySpot()
	{
		status = Taxi1TrafficClientManagerAction.NoClient;
		KillClient();
	}

	public void KillClient()
	{
		// Destroy is deferred to the end of the frame. Clearing the field makes the null checks in
		// KillClientSpot and TryKillNPCClient pass straight away.
		Destroy(client);
		client = null;
	}

	private void TryKillNPCClient()
	{
		if (client == null)
		{
			return;
		}
		float distanceToCar = Vector2.Distance(new Vector2(car.transform.position.x, car.transform.position.z), new Vector2(client.transform.position.x, client.transform.position.z));
		if (distanceToCar >= 100f)
		{
			KillClient();
			status = Taxi1TrafficClientManagerAction.NoClient;
		}
	}

	public Taxi1TrafficClientManagerAction GetStatus()
	{
		return status;
	}

	/// <summary>
	/// Does a linear scan for the smallest XZ distance, starting from 1,000,000. Because the
	/// comparison is &lt;=, ties go to the later detector in hierarchy order. If nothing is within
	/// that distance, it falls back to the first detector.
	/// </summary>
	public City2017Taxi1TrafficDetector FindNearestDetector()
	{
		City2017Taxi1TrafficDetector result = null;
		City2017Taxi1TrafficDetector[] detectors = detectorsCoreObject.GetComponentsInChildren<City2017Taxi1TrafficDetector>();
		float minDistance = 1000000f;
		foreach (City2017Taxi1TrafficDetector detector in detectors)
		{
			float distanceToCar = Vector2.Distance(new Vector2(car.transform.position.x, car.transform.position.z), new Vector2(detector.gameObject.transform.position.x, detector.gameObject.transform.position.z));
			if (distanceToCar <= minDistance)
			{
				minDistance = distanceToCar;
				result = detector;
			}
		}
		if (result == null)
		{
			result = detectors[0];
		}
		return result;
	}

	/// <summary>
	/// Unlike KillClientSpot, this always removes the in-car passenger, if there is one, and the
	/// client, whatever the status or distance.
	/// </summary>
	public void DestroyClient()
	{
		if (car.GetComponentInChildren<City2017PassengerAnimator>(true))
		{
			clientNPC = car.GetComponentInChildren<City2017PassengerAnimator>(true).gameObject;
			Destroy(clientNPC);
		}
		KillClient();
		status = Taxi1TrafficClientManagerAction.NoClient;
	}



	/// <summary>
	/// Detectors map Forward to their up exit and Back to their down exit.
	/// </summary>
	public enum Direction
	{
		None,
		Left,
		Right,
		Forward,
		Back
	}

	
}
