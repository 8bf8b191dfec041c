/*
 * Puts the player's car back on the road. Respawn does nothing while the car spot status is Pause.
 * Otherwise it records a stats event, sets a static lock and branches by engine. Under V1 it moves
 * the car to the nearest pre-filtered Taxi1 detector. Under V2 it clears clients, bonuses and
 * traffic, then places the car beside the last detector given to SetLastStreetDetector, or at the
 * first stored start pose when none was recorded. Both branches end in the Unlock coroutine, which
 * frees the lock a second later. Start stores the instance for the static entry points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class City2017CarRespawn : MonoBehaviour
{
    [SerializeField]
    Vector3[] positions;
    [SerializeField]
    Vector3[] rotations;
    [SerializeField]
    GameObject car;
    [SerializeField]
    hands hand;
    [SerializeField]
    CarsCreator carsCreator;

    /// <summary>
    /// Static, so one lock spans every instance; while it is set, IsLocked returns true and
    /// City2017ClientMenager refuses to spawn clients.
    /// </summary>
    static bool respawnLock = false;

    private static City2017CarRespawn INSTANCE;
    private static City2017TrafficDetector detector = null;

    [SerializeField]
    public GameObject detectorsV1;
    [SerializeField]
    public City2017Taxi1TrafficDetector[] respawnPointsV1;

    // Start is called before the first frame update
    void Start()
    {
        INSTANCE = this;
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            GetPointsV1();
        }
    }

    public void Respawn()
    {
        if (City2017CarSettings.carSpotStatus == CarStatus.Pause)
        {
            return;
        }

        City2017Stats.SendNewEvent("HUD - Respawn - Press");
        
        // Set before the engine branch, so both paths hold the lock until their Unlock coroutine
        // runs.
        respawnLock = true;

        if (!City2017GameSwitch.GameIsEngineV2())
        {
            RespawnV1();
            return;
        }

        if (City2017GameplayMenager.GetCarStatus())
        {
            City2017ClientMenager.DestroyAllClients();
        }

        City2017BonusMenager.DestroyAllBonus();
        City2017TrafficManager.DestroyAllCars();
        Debug.Log("Respawn");

        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<VehicleControl>().ColisionDetection();
        hand.ResetValue();

        // With no street detector recorded yet, fall back to the fixed start position.
        if (!detector)
        {
            RespawnOnStart();
            StartCoroutine(Unlock());
            return;
        }

        // The lane layout picks the sideways offset in the detector's local space: 3.75 on
        // four-lane roads, -1.15 otherwise, both 0.25 above it.
        bool is4Line = detector.GetComponentInParent<City2017TrafficLineGenerator>().isFourLine;
        // A throwaway cube parented to the detector turns that local offset and a zero local
        // rotation into a world pose for the car. Its collider is removed, and the cube is
        // destroyed once the pose is read.
        GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Destroy(temp.GetComponent<BoxCollider>());
        temp.transform.parent = detector.transform;
        
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        float rand = Random.Range(-100f, 100f);
        if (is4Line)
        {
            temp.transform.localPosition = new Vector3(3.75f, 0.25f, 0f);
        }
        else
        {
            temp.transform.localPosition = new Vector3(-1.15f, 0.25f, 0f);
        }
        temp.transform.localEulerAngles = Vector3.zero;
        car.transform.position = temp.transform.position;
        car.transform.eulerAngles = temp.transform.eulerAngles;
        Destroy(temp);
        City2017CameraMenager.RespawnUpdate();

        StartCoroutine(Unlock());
    }

    IEnumerator Unlock()
    {
        // The lock stays set for one second after a respawn; the rigidbody is then woken so
        // physics resumes on the car.
        yield return new WaitForSeconds(1f);
        respawnLock = false;
        car.GetComponent<Rigidbody>().WakeUp();
    }

    /// <summary>
    /// Reads index 0 of the serialized positions and rotations, so both arrays need at least one
    /// entry. It leaves the lock alone; only Respawn follows it with Unlock.
    /// </summary>
    public void RespawnOnStart()
    {
        Debug.Log("RespawnOnStart");
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        car.GetComponent<VehicleControl>().ColisionDetection();
        car.transform.position = positions[0];
        car.transform.eulerAngles = rotations[0];
        City2017CameraMenager.RespawnUpdate();
        hand.ResetValue();
    }

    public void AddNewPoint()
    {
    }

    public void TestNewPoint()
    {
        Respawn();
    }

    /// <summary>
    /// Records the detector only when it has no active client; otherwise the earlier one stays. The
    /// argument is dereferenced in the log, so it cannot be null.
    /// </summary>
    public static void SetLastStreetDetector(City2017TrafficDetector detec)
    {
        Debug.Log("SetLastStreetDetector: " + detec.activeClient);
        if (detec.activeClient == null)
        {
            detector = detec;
        }
    }

    public static void RespawnOnStartPosition()
    {
        Debug.Log("RespawnOnStartPosition");
        INSTANCE.RespawnOnStart();
    }

    public static bool IsLocked()
    {
        return respawnLock;
    }

    /// <summary>
    /// Finds the V1 point with the smallest straight-line distance to the car, starting from the
    /// first point and a 1,000,000 sentinel, so the array must not be empty. The car lands 30
    /// further along x and 7 back along z at height 0.5, yawed 90 degrees: a point at (100, 0, 50)
    /// gives (130, 0.5, 43).
    /// </summary>
    private void RespawnV1()
    {
        carsCreator.KillAllCars();

        City2017Taxi1TrafficDetector temp = respawnPointsV1[0];

        Vector3 pos = car.transform.position;
        float distanceMin = 1000000f;

        foreach (City2017Taxi1TrafficDetector tl in respawnPointsV1)
        {
            float dist = Vector3.Distance(pos, tl.transform.position);
            if (dist < distanceMin)
            {
                distanceMin = dist;
                temp = tl;
            }
        }

        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<VehicleControl>().ColisionDetection();
        hand.ResetValue();

        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        car.transform.position = new Vector3(temp.transform.position.x + 30f, 0.5f, temp.transform.position.z - 7f);
        car.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        City2017CameraMenager.RespawnUpdate();

        StartCoroutine(Unlock());
    }

    /// <summary>
    /// Makes two passes over every child detector, inactive ones included. The first counts those
    /// on the game area that pass CheckAllDetectors; the second fills an array of exactly that
    /// size. Both checks must answer alike in both passes.
    /// </summary>
    private void GetPointsV1()
    {
        City2017Taxi1TrafficDetector[] points = detectorsV1.GetComponentsInChildren<City2017Taxi1TrafficDetector>(true);
        int i = 0;
        foreach (City2017Taxi1TrafficDetector d in points)
        {
            if (d.IsOnGameArea() && d.CheckAllDetectors())
            {
                i++;
            }
        }
        respawnPointsV1 = new City2017Taxi1TrafficDetector[i];
        i = 0;
        foreach (City2017Taxi1TrafficDetector d in points)
        {
            if (d.IsOnGameArea() && d.CheckAllDetectors())
            {
                respawnPointsV1[i] = d;
                i++;
            }
        }
    }
}
