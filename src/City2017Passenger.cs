using DG.Tweening;
using UnityEngine;

/// <summary>
/// The waiting client. It waves until the car stops at its spot, walks to the car and rides
/// hidden inside it while its spot moves to the ride's end; there it gets out and walks off.
/// Engine v2 goes through City2017ClientMenager, engine v1 through City2017TaxiV1Gameplay, and
/// in the v1 bus game the client is handed to the bus doors.
/// </summary>
public class City2017Passenger : MonoBehaviour
{
    /// <summary>
    /// The spot where the car stops for this client; it holds the City2017PassengerCarDetectior.
    /// </summary>
    public GameObject spot;
    [SerializeField]
    private GameObject car;
    [SerializeField]
    private City2017ClientMenager clientMenager;
    [SerializeField]
    private City2017TaxiV1Gameplay taxiV1Gameplay;
    [SerializeField]
    private float walkSpeed = 1.5f;

    private GameObject npc;
    private Animator animator;
    private bool inCar;
    /// <summary>
    /// Set once the client stops waiting: picked up, or dropped for being left behind.
    /// </summary>
    private bool done;

    void Start()
    {
        // In v1 the spot is added as a child after the client is made, so it is found here.
        if (!spot)
        {
            spot = GetComponentInChildren<City2017PassengerCarDetectior>(true).gameObject;
        }
        npc = GetComponentInChildren<NPC>(true).gameObject;
        animator = npc.GetComponent<Animator>();
        PassengerType look = City2017PassengerManager.GetPassenger();
        npc.GetComponentInChildren<SkinnedMeshRenderer>(true).materials[0].SetTextureOffset("_MainTex", look.textureOffset);
        Debug.Log("Passenger look: " + look.gender + " type: " + look.type + " outfit: " + look.outfit);
        animator.Play("wave");
    }

    void FixedUpdate()
    {
        // A v2 client still waiting is dropped 160 units behind the car, as bonuses and trash are,
        // so that a new one can come. Engine v1 clears its clients itself, and a bus client waits
        // at its stop (150 or more away) until the route clears it.
        if (!done && City2017GameSwitch.GameIsEngineV2() && Vector3.Distance(transform.position, car.transform.position) > 160f && !GetComponentInParent<City2017BusRoutePoint>())
        {
            done = true;
            City2017ClientMenager.DestroyWaitingClient(gameObject);
        }
    }

    public void StopWave()
    {
        animator.Play("idle");
    }

    /// <summary>
    /// The car has stopped at the client's spot.
    /// </summary>
    public void GoToCar()
    {
        Debug.Log("Passenger GoToCar: " + gameObject.name);
        done = true;
        StopWave();
        bool v2 = City2017GameSwitch.GameIsEngineV2();
        if (!v2 && City2017EngineSettings.GetGameName() == GameName.Bus_1)
        {
            // The bus doors walk the client in and a passenger out to the stop's back target; the
            // clock, road line and buttons hide till the next stop. The car stays unlocked.
            City2017CarBusAnimator busAnimator = car.GetComponentInChildren<City2017CarBusAnimator>(true);
            busAnimator.SetFrontClientObject(npc, false);
            busAnimator.SetBackClientTargetPosition(GetComponentInParent<City2017ClientSpotBus>().GetBackClientTargetPosition());
            City2017BusRouteManager.AddClientStat();
            taxiV1Gameplay.ClientGoToCar();
            City2017BusV1Gameplay.INSTANCE.BusOnSpot();
            return;
        }
        City2017GameplayMenager.LockCar();
        if (!v2)
        {
            taxiV1Gameplay.ClientGoToCar();
        }
        Invoke("EnterCar", Walk(car.transform.position));
    }

    /// <summary>
    /// The client sits in the car (v1 removes it from there); its spot goes to the ride's end and
    /// becomes the target.
    /// </summary>
    private void EnterCar()
    {
        Debug.Log("Passenger in car");
        npc.transform.parent = car.transform;
        npc.SetActive(false);
        inCar = true;
        if (City2017GameSwitch.GameIsEngineV2())
        {
            clientMenager.SetClientOnMeta(gameObject);
        }
        else
        {
            taxiV1Gameplay.MoveClientToMeta();
        }
        City2017GameCore.ClientInCar();
        spot.GetComponentInChildren<City2017PassengerCarDetectior>(true).SetTargetSpot(true);
        City2017CarSettings.SetCarSpotStatus(CarStatus.Run);
    }

    /// <summary>
    /// The car has stopped at the target spot.
    /// </summary>
    public void GetOutOfTheCar()
    {
        Debug.Log("Passenger GetOutOfTheCar: " + gameObject.name);
        inCar = false;
        npc.transform.parent = transform;
        npc.transform.position = car.transform.position;
        npc.SetActive(true);
        City2017GameCore.CarOnTarget();
        Invoke("LeaveSpot", Walk(transform.position));
    }

    /// <summary>
    /// The car may go on. A v2 client is removed here; v1 removes it when the fare completes.
    /// </summary>
    private void LeaveSpot()
    {
        animator.Play("idle");
        City2017CarSettings.SetCarSpotStatus(CarStatus.Run);
        if (City2017GameSwitch.GameIsEngineV2())
        {
            clientMenager.DestroyClient();
        }
    }

    /// <summary>
    /// Walks the figure to the target on its own level and returns the walk time.
    /// </summary>
    private float Walk(Vector3 target)
    {
        target = new Vector3(target.x, npc.transform.position.y, target.z);
        npc.transform.LookAt(target);
        animator.Play("walk");
        float time = Vector3.Distance(npc.transform.position, target) / walkSpeed;
        npc.transform.DOMove(target, time).SetEase(Ease.Linear);
        return time;
    }

    /// <summary>
    /// A client removed during the ride (fail, respawn) takes its hidden figure out of the car.
    /// </summary>
    void OnDestroy()
    {
        if (inCar && npc)
        {
            Destroy(npc);
        }
    }
}
