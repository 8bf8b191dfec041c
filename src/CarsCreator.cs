using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Engine v1 traffic: puts a traffic car on a free straight cross point near the junction the
/// player drives toward, keeps at most maxCars of them and clears them on a respawn.
/// </summary>
public class CarsCreator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] carPrefabs;
    /// <summary>
    /// The root of the traffic graph's City2018TrafficCrossPoint objects.
    /// </summary>
    [SerializeField]
    private GameObject crossPoints;
    [SerializeField]
    private float spawnRadius = 40f;
    [SerializeField]
    private int maxCars = 5;

    private List<City2018TrafficCar> cars = new List<City2018TrafficCar>();

    public void CreateCar(GameObject nextDetector, City2017Taxi1TrafficClientManager.Direction direction)
    {
        // Cars that ended their route have destroyed themselves; the oldest one makes room.
        cars.RemoveAll(c => c == null);
        if (cars.Count >= maxCars)
        {
            KillCar(cars[0]);
            cars.RemoveAt(0);
        }

        // A traffic car starts only on a point with one straight, free exit.
        List<City2018TrafficCrossPoint> free = new List<City2018TrafficCrossPoint>();
        foreach (City2018TrafficCrossPoint point in crossPoints.GetComponentsInChildren<City2018TrafficCrossPoint>())
        {
            if (!point.isBlock && point.GetNextPointCount() == 1 && !point.nextPoints[0].isBlock
                && !City2018TrafficCrossPoint.CheckIsCourve(point.transform, point.nextPoints[0].transform)
                && Vector3.Distance(point.transform.position, nextDetector.transform.position) <= spawnRadius)
            {
                free.Add(point);
            }
        }
        Debug.Log("CreateCar next: " + nextDetector.name + " direction: " + direction + " free points: " + free.Count);
        if (free.Count == 0)
        {
            return;
        }

        GameObject go = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)]);
        go.transform.parent = transform;
        City2018TrafficCar car = go.GetComponent<City2018TrafficCar>();
        car.startPoint = free[Random.Range(0, free.Count)];
        go.SetActive(true);
        cars.Add(car);
    }

    public void KillAllCars()
    {
        Debug.Log("KillAllCars: " + cars.Count);
        foreach (City2018TrafficCar car in cars)
        {
            if (car)
            {
                KillCar(car);
            }
        }
        cars.Clear();
    }

    /// <summary>
    /// The car's reserved points are freed before it goes, so other cars can drive on.
    /// </summary>
    private void KillCar(City2018TrafficCar car)
    {
        car.UnlockStreet();
        Destroy(car.gameObject);
    }
}
