/*
 * Tracks a bus run: which stop is active, plus per-run counters for stops, clients and collisions
 * and two accumulated times. The first instance to run Awake registers itself as the static
 * INSTANCE, and the static Add methods write through it, so they need that Awake to have run.
 * FindNewRoute copies a random-length slice of consecutive stops out of activeRoute.
 * FindStartPoint chooses where the slice starts, testing candidates against the car's position and
 * heading. The active index then walks forward through the slice, and IsFirstStop and IsLastStop
 * report its ends.
 */
using UnityEngine;

public class City2017BusRouteManager : MonoBehaviour
{

    /// <summary>
    /// Index into both stop arrays. ResetRoute sets it to 0, and SetNextActiveStopPoint adds one
    /// without a bound check; IsLastStop tells when it has reached the final index.
    /// </summary>
    [SerializeField]
    private int activeStopId;

    [SerializeField]
    private City2017BusRoute activeRoute;
    [SerializeField]
    private GameObject car;
    /// <summary>
    /// Entry k of this array and of the direction array below describe the same stop, and
    /// FindNewRoute replaces both with new arrays of equal length.
    /// </summary>
    [SerializeField]
    private City2017BusRoutePoint[] stopPoints;
    [SerializeField]
    private City2017BusRoutePointDirection[] stopPointsDirection;

    /// <summary>
    /// Per-run statistics that ResetRoute zeroes; the static methods raise the last four through
    /// INSTANCE.
    /// </summary>
    private int stopCount;
    private int clientsCount;
    private int collisionsCount;
    private float routeTotalTime;
    private float routeRealTime;

    /// <summary>
    /// A second manager only logs an error, and the static methods never touch its counters.
    /// </summary>
    private static City2017BusRouteManager INSTANCE;
    // Use this for initialization
    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
            // Only the instance that becomes INSTANCE resets itself here.
            ResetRoute();
            Debug.Log("City2017BusRouteManager Singleton is ready");
        }
        else if (INSTANCE != this)
        {
            Debug.LogError("City2017BusRouteManager Singleton alredy exists !");
        }
    }

    public GameObject GetActiveStopPoint()
    {
        return stopPoints[activeStopId].gameObject;
    }

    public City2017BusRoutePointDirection GetActiveStopPointDirection()
    {
        return stopPointsDirection[activeStopId];
    }

    public void SetNextActiveStopPoint()
    {
        activeStopId++;
    }

    public bool IsFirstStop()
    {
        if (activeStopId == 0)
        {
            return true;
        }
        return false;
    }

    public bool IsLastStop()
    {

        // With 5 stops this is true at id 4.
        if (activeStopId + 1 == stopPoints.Length)
        {
            return true;
        }
        return false;
    }

    public void ResetRoute()
    {
        activeStopId = 0;
        stopCount = 0;
        clientsCount = 0;
        collisionsCount = 0;
        routeTotalTime = 0;
        routeRealTime = 0;
    }

    public void AddStopStat()
    {
        stopCount++;
    }

    public static void AddClientStat()
    {
        INSTANCE.clientsCount++;
    }

    public static void AddCollisionStat()
    {
        INSTANCE.collisionsCount++;
    }

    public static void AddTotalTime(float t)
    {
        INSTANCE.routeTotalTime += t;
    }

    public static void AddRealTime(float t)
    {
        INSTANCE.routeRealTime += t;
    }

    public int GetStopCount()
    {
        return stopCount;
    }

    public int GetClientCount()
    {
        return clientsCount;
    }

    public int GetCollisionCount()
    {
        return collisionsCount;
    }

    public float GetTotalTime()
    {
        return routeTotalTime;
    }

    public float GetRealTime()
    {
        return routeRealTime;
    }

    public void FindNewRoute()
    {
        Debug.Log("===================== FindNewRoute ============================");
        // Random.Range with int arguments excludes its upper bound, so a route has 4 to 7 stops.
        int routePointCount = Random.Range(4, 8);

        int rightStartPointId = FindStartPoint(routePointCount);


        stopPoints = new City2017BusRoutePoint[routePointCount];
        stopPointsDirection = new City2017BusRoutePointDirection[routePointCount];

        // Copies route stops start..start+count-1 into slots 0..count-1; for example, start 10 and
        // count 5 fill k 0..4 with route stops 10..14.
        for (int i = rightStartPointId; i < rightStartPointId + routePointCount; i++)
        {
            int k = i - rightStartPointId;
            stopPoints[k] = activeRoute.GetStopById(i);
            stopPointsDirection[k] = activeRoute.GetStopDirectionById(i);
        }

    }

    /// <summary>
    /// Draws random start indices until one passes both the direction check and the distance check.
    /// After 30 tries the distance check alone is enough, and after 60 any start is taken.
    /// </summary>
    private int FindStartPoint(int count)
    {
        
        int rightStartPointId = 0;

        bool checkStartPoint = false;
        int checkStartPointCount = 0;
        do
        {
            // With 20 route stops and count 5, a start from 0 to 14 is drawn, so the last stop
            // copied is at most index 18.
            int startPointId = Random.Range(0, activeRoute.RouteStopCount() - count);
            checkStartPoint = CheckPointDirection(activeRoute.GetStopById(startPointId).gameObject, activeRoute.GetStopDirectionById(startPointId));
            bool distanceCheck = CheckDistance( activeRoute.GetStopById(startPointId).gameObject.transform.position);
            if (!distanceCheck)
            {
                // A point closer than 150 units fails even when its direction fits.
                checkStartPoint = false;
            }
            // The id drawn last is kept, so whichever candidate is current when the loop exits is
            // the one returned.
            rightStartPointId = startPointId;
            checkStartPointCount++;


            if(checkStartPointCount >= 30 && distanceCheck)
            {
                checkStartPoint = true;
            }
            // From the 60th try on, any point is accepted, so a car near every start stop still gets
            // a route.
            if(checkStartPointCount >= 60)
            {
                checkStartPoint = true;
            }

        } while (!checkStartPoint);

        Debug.Log("FindStartPoint " + rightStartPointId);

        return rightStartPointId;
    }

    /// <summary>
    /// Measures distance on the ground plane only, dropping Y from both points, and accepts 150
    /// units or more; a stop 100 across and 120 along from the car is about 156 away and passes.
    /// </summary>
    public bool CheckDistance(Vector3 targetPoint) {
        float cDistance = Vector3.Distance(new Vector3 (targetPoint.x,0,targetPoint.z), new Vector3 (car.transform.position.x,0,car.transform.position.z));
        if (cDistance < 150f)
            return false;
        else
            return true;
    }

    [SerializeField]
    private GameObject testPoint;
    [SerializeField]
    private City2017BusRoutePointDirection testPointDirection;

    /// <summary>
    /// Runs both checks on the serialized test point and discards their results, so the only
    /// visible effect is CheckPointDirection's log output.
    /// </summary>
    public void CheckTestPoint()
    {
        CheckPointDirection(testPoint, testPointDirection);
        CheckDistance(testPoint.gameObject.transform.position);
    }

    /// <summary>
    /// Accepts a stop only when its rounded Y rotation is exactly 0 or 90, it lies in the required
    /// quadrant relative to the car on the X/Z plane, and the car's heading falls in the matching
    /// 90-degree band. Every other combination, including equal x or z coordinates, returns false.
    /// </summary>
    private bool CheckPointDirection(GameObject point, City2017BusRoutePointDirection direction)
    {
        Debug.Log("===================== CheckFirstPointDirection ============================");

        Vector3 candidatePointPosition = point.transform.position;
        Vector3 carPosition = car.transform.position;
        // Rounding lets a stop authored at 89.7 degrees count as 90; stops at 180 or 270 match
        // neither branch and fail.
        float candidateRotationY = Mathf.Round(point.transform.eulerAngles.y);
        float carRotationY = car.transform.eulerAngles.y;

        Debug.Log("carRotationY " + carRotationY);

        if (direction == City2017BusRoutePointDirection.Right)
        {
            // For example, with the car at the origin heading 300 and a stop at (-20, 0, 50) with
            // rotation 0, z is greater, x is smaller and 300 lies in 270..360, so the result is
            // true.
            if (candidateRotationY == 0)
            {
                if (candidatePointPosition.z > carPosition.z)
                {
                    if (candidatePointPosition.x < carPosition.x)
                    {
                        if (carRotationY >= 270 && carRotationY <= 360)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                    else if  (candidatePointPosition.x > carPosition.x)
                    {
                        if (carRotationY >= 0 && carRotationY <= 90)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                }
            }
            else if (candidateRotationY == 90)
            {
                
                if (candidatePointPosition.x > carPosition.x)
                {
                    if (candidatePointPosition.z < carPosition.z)
                    {
                        if (carRotationY >= 90 && carRotationY <= 180)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                    else if(candidatePointPosition.z > carPosition.z)
                    {
                        if (carRotationY >= 0 && carRotationY <= 90)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            // Any direction other than Right takes this branch.
            if (candidateRotationY == 0)
            {
                if (candidatePointPosition.z < carPosition.z)
                {
                    if (candidatePointPosition.x < carPosition.x)
                    {
                        if (carRotationY >= 180 && carRotationY <= 270)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                    else if(candidatePointPosition.x > carPosition.x)
                    {
                        if (carRotationY >= 90 && carRotationY <= 180)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }

                }
            }
            else if (candidateRotationY == 90)
            {

                if (candidatePointPosition.x < carPosition.x)
                {
                    if (candidatePointPosition.z < carPosition.z)
                    {
                        if (carRotationY >= 180 && carRotationY <= 270)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                    else if (candidatePointPosition.z > carPosition.z)
                    {
                        if (carRotationY >= 270 && carRotationY <= 360)
                        {
                            Debug.Log("Point is ok");
                            return true;
                        }
                    }
                }
            }
        }
        Debug.Log("Point is wrong");
        return false;
    }

}
