/*
 * Holds a list of stop points, authored in the scene, with a direction for each stop, and both
 * getters read the same index. When the object is selected in the editor, it draws red lines
 * between the right positions of consecutive stops, starting at startTestPoint.
 */
using UnityEngine;

public class City2017BusRoute : MonoBehaviour
{

    [SerializeField]
    private int startTestPoint;

    [SerializeField]
    private City2017BusRoutePoint[] stopPoints;
    [SerializeField]
    private City2017BusRoutePointDirection[] stopPointsDirection;

    // Use this for initialization
    void Start()
    {

    }

    public City2017BusRoutePoint GetStopById(int idp)
    {
        return stopPoints[idp];
    }

    public City2017BusRoutePointDirection GetStopDirectionById(int idp)
    {
        return stopPointsDirection[idp];
    }

    public int RouteStopCount()
    {
        return stopPoints.Length;
    }

    private void OnDrawGizmosSelected()
    {

        if (stopPoints.Length < 2)
        {
            return;
        }

        // The loop stops at Length - 1 because each segment joins stop i to stop i + 1.
        for (int i = startTestPoint; i < stopPoints.Length - 1; i++)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(stopPoints[i].GetRightPosition(), stopPoints[i + 1].GetRightPosition());
        }

    }

}
