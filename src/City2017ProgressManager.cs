/*
 * Gathers progress data in one place. Saved points are read and written through the settings
 * component. Points for the next step are looked up by how many cars the key reports as unlocked.
 * Bus statistics are read straight from the route manager.
 */
using UnityEngine;

public class City2017ProgressManager : MonoBehaviour
{
    public float[] carProgressStepPoints;

    public City2017ProgressManagerSettings settings;
    public City2017Key key;
    public City2017BusRouteManager busRouteManager;

	// Use this for initialization
	void Start ()
    {
        // Cached in Start, so GetStepPoints needs Start to have run first.
        carProgressStepPoints = settings.GetProgressStepPoints();
    }

    public float GetUserPoints() {
        return settings.GetProgressPoints();
    }


    public float GetStepPoints() {
        int ucCount = key.GetUnlockedCarCount();
        // With 2 unlocked cars this reads index 2, which is 5000 in the settings table.
        return carProgressStepPoints[ucCount];
    }

    public void SetProgressPoints(float points) {
        settings.SetProgressPoints(points);
    }

    public int GetBusStopCount() {
        return busRouteManager.GetStopCount();
    }

    public int GetBusClientCount() {
        return busRouteManager.GetClientCount();
    }

    public int GetBusCollisionCount() {
        return busRouteManager.GetCollisionCount();
    }

    public float GetBusTotalTime() {
        return busRouteManager.GetTotalTime();
    }

    public float GetBusRealTime() {
        return busRouteManager.GetRealTime();
    }


}
