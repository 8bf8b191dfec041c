/*
 * Spawns and tracks the passenger waiting at the roadside. A detector calls CreateWaitingClient;
 * unless one client is already waiting, the client prefab is spawned under that detector on a
 * random side of the road. UpdatePosition then moves it to the target side when the car is ahead.
 * The static waitingClientCount rises on each spawn, drops when a client is destroyed or fails,
 * and is zeroed by DestroyAllClients. SetClientOnMeta starts the fare to the passenger's spot.
 */
using UnityEngine;

public class City2017ClientMenager : MonoBehaviour
{
    [SerializeField]
    private GameObject activeClient;
    [SerializeField]
    GameObject car;
    [SerializeField]
    Transform carHandTarget;
    [SerializeField]
    GameObject traffic;
    
    private GameObject activeDetector;
    private static City2017ClientMenager INSTANCE;

    /// <summary>
    /// Only the value 1 blocks CreateWaitingClient.
    /// </summary>
    private static int waitingClientCount = 0;

    // Start is called before the first frame update
    void Start()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// A true result means the request was passed on, not that a client exists, because
    /// CreateClientObject can still return early.
    /// </summary>
    public static bool CreateWaitingClient(GameObject detector)
    {
        if (waitingClientCount == 1)
        {
            return false;
        }
        Debug.Log("CreateWaitingClient 2");
        INSTANCE.CreateClientObject(detector);
        return true;
    }

    public static void DestroyWaitingClient(GameObject detector)
    {
        Debug.Log("DestroyWaitingClient");
        waitingClientCount--;
        Destroy(detector);
        detector = null;
    }

    private void CreateClientObject(GameObject detector)
    {
        // No client spawns while a respawn holds its lock or while the gameplay manager reports a
        // false car status.
        if (City2017CarRespawn.IsLocked())
        {
            return;
        }

        if (!City2017GameplayMenager.GetCarStatus())
        {
            return;
        }

        waitingClientCount++;
        activeDetector = detector;
        bool is4Line = activeDetector.GetComponentInParent<City2017TrafficLineGenerator>().isFourLine;

        GameObject go = Instantiate(City2017TrafficManager.GetClientPrefab());
        go.transform.parent = detector.transform;

        // The sign of a random value in -100..100 picks the side about half the time. A positive
        // value places the client at local x -5.67, turned 180 degrees. Otherwise the client goes
        // to 5.67 on four-lane roads or 0.75 on two-lane ones, facing forward.
        float rand = Random.Range(-100f, 100f);
        if (rand > 0f)
        {
            go.transform.localPosition = new Vector3(-5.67f, 0.11f, 0f);
            go.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
        else
        {
            if (is4Line)
                go.transform.localPosition = new Vector3(5.67f, 0.11f, 0f);
            else
                go.transform.localPosition = new Vector3(0.75f, 0.11f, 0f);
            go.transform.localEulerAngles = Vector3.zero;
        }

        // UpdatePosition reads both activeClient and activeDetector, so they must be set before it
        // runs.
        activeClient = go;
        
        go.SetActive(true);
        
        UpdatePosition();
    }

    public void SetClientOnMeta(GameObject client)
    {
        Debug.Log("SetClientOnMeta: " + client.name);
        activeClient = client;

        // Under V2 the client-meta detector receives the client and the fare starts from the
        // passenger's spot; only then is the meta moved along the current GPS route.
        if (City2017GameSwitch.GameIsEngineV2())
        {
            City2017TrafficDetector meta = City2017TrafficManager.GetClientMeta();
            meta.SetClientMeta(activeClient);
            City2017GameCore.StartFare(activeClient.GetComponent<City2017Passenger>().spot.transform.position);
            meta.UpdateMetaPosition(City2017GPSRoute.GetRoute());
        }
        else
        {
            City2017GameCore.StartFare(activeClient.GetComponent<City2017Passenger>().spot.transform.position);
        }
    }

    public void DestroyClient()
    {
        if (activeClient)
        {
            waitingClientCount--;
            Destroy(activeClient);
            activeClient = null;
        }
    }

    public void ClientFail()
    {
        if (activeClient)
        {
            waitingClientCount--;
            Destroy(activeClient);
            activeClient = null;
        }
    }

    /// <summary>
    /// Converts the car's world position into the shoulder's local space by placing a cube at the
    /// car, parenting it and reading its local position.
    /// </summary>
    private Vector3 GetEnterPoint(GameObject shoulder)
    {
        GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
        temp.transform.position = car.transform.position;
        temp.transform.parent = shoulder.transform;
        Vector3 result = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y, temp.transform.localPosition.z);
        Destroy(temp);
        return result;
    }

    public static int GetWaitingClientCount()
    {
        return waitingClientCount;
    }

    /// <summary>
    /// A cube at the client's origin looks toward the car at its own height, so its local yaw is
    /// the car's bearing from the client's facing. A yaw up to 90 or from 270 degrees means the car
    /// is ahead: the client moves to the left target for the lane layout and turns 180 degrees. A
    /// car straight behind (yaw 180) leaves it in place.
    /// </summary>
    private void UpdatePosition()
    {
        Vector2 carPos = new Vector2(car.transform.position.x, car.transform.position.z);
        GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
        temp.transform.parent = activeClient.transform;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localEulerAngles = Vector3.zero;
        temp.transform.LookAt(new Vector3(carPos.x, temp.transform.position.y, carPos.y), Vector3.up);
        Vector2 clientPos = new Vector2(activeClient.transform.position.x, activeClient.transform.position.z);
        Vector2 directionVector = carPos - clientPos;
        float tempAngle = temp.transform.localEulerAngles.y;
        bool is4Line = activeDetector.GetComponentInParent<City2017TrafficLineGenerator>().isFourLine;

        Debug.Log("UpdateMetaPosition " + is4Line + " angle: " + tempAngle + " angle floor: " + Mathf.Abs(tempAngle));
        if ((Mathf.Abs(tempAngle) <= 90) || (Mathf.Abs(tempAngle) >= 270))
        {
            if (is4Line)
            {
                activeClient.transform.localPosition = City2017TrafficSettings.TARGET_LEFT_POSITION_4;
            }
            else
            {
                activeClient.transform.localPosition = City2017TrafficSettings.TARGET_LEFT_POSITION_2;
            }
            activeClient.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
        Destroy(temp);
    }

    /// <summary>
    /// Returns early when the count is zero; otherwise every passenger under the traffic object is
    /// destroyed and the count is reset.
    /// </summary>
    public static void DestroyAllClients()
    {
        if (waitingClientCount == 0) return;
        waitingClientCount = 0;
        City2017Passenger[] passengers = INSTANCE.traffic.GetComponentsInChildren<City2017Passenger>();
        Debug.Log("DestroyAllClients: " + passengers.Length);
        foreach (City2017Passenger passenger in passengers)
        {
            Destroy(passenger.gameObject);
        }
    }
}
