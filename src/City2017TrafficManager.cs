using UnityEngine;

/// <summary>
/// The v2 street traffic hub: holds the player car and the client prefab, picks the street
/// detector where a client's ride ends and clears the street cars on a respawn.
/// </summary>
public class City2017TrafficManager : MonoBehaviour
{
    public static GameObject player;

    [SerializeField]
    private GameObject car;
    [SerializeField]
    private GameObject clientPrefab;
    /// <summary>
    /// A ride ends at least this far from the car, in a straight line.
    /// </summary>
    [SerializeField]
    private float minMetaDistance = 250f;

    private static City2017TrafficManager INSTANCE;

    void Awake()
    {
        INSTANCE = this;
        player = car;
    }

    public static GameObject GetClientPrefab()
    {
        return INSTANCE.clientPrefab;
    }

    /// <summary>
    /// A random free detector under this object at least minMetaDistance from the car; when none is
    /// that far, the farthest free one.
    /// </summary>
    public static City2017TrafficDetector GetClientMeta()
    {
        City2017TrafficDetector[] detectors = INSTANCE.GetComponentsInChildren<City2017TrafficDetector>();
        City2017TrafficDetector[] good = new City2017TrafficDetector[detectors.Length];
        int goodCount = 0;
        City2017TrafficDetector farthest = null;
        float maxDistance = -1f;
        foreach (City2017TrafficDetector detector in detectors)
        {
            if (detector.activeClient)
            {
                continue;
            }
            float distance = Vector3.Distance(detector.transform.position, player.transform.position);
            if (distance >= INSTANCE.minMetaDistance)
            {
                good[goodCount] = detector;
                goodCount++;
            }
            if (distance > maxDistance)
            {
                maxDistance = distance;
                farthest = detector;
            }
        }
        City2017TrafficDetector result = goodCount > 0 ? good[Random.Range(0, goodCount)] : farthest;
        Debug.Log("GetClientMeta: " + result.name + " good: " + goodCount);
        return result;
    }

    /// <summary>
    /// Every street car gives its slot back through its spawn point.
    /// </summary>
    public static void DestroyAllCars()
    {
        StreetNPC[] cars = FindObjectsOfType<StreetNPC>();
        Debug.Log("DestroyAllCars: " + cars.Length);
        foreach (StreetNPC npc in cars)
        {
            npc.Kill();
        }
    }
}
