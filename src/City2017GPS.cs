/*
 * Static entry point to the route display. The instance registered in Start forwards a target or a
 * deactivation to the City2017GPSRoute in its children, so neither call works before Start has
 * run.
 */
using UnityEngine;
using UnityEngine.AI;
public class City2017GPS : MonoBehaviour {

    private static City2017GPS INSTANCE;

    // Use this for initialization
    void Start() {
        INSTANCE = this;

    }

    // Update is called once per frame
    void Update() {

    }

    public static void SetJourney(Vector3 targetPosition) {
        Debug.Log("SetJourney: " + targetPosition);
        INSTANCE.GetComponentInChildren<City2017GPSRoute>().SetTarget(targetPosition);
    }

    public static void DeactiveJourney() {
        INSTANCE.GetComponentInChildren<City2017GPSRoute>().Deactive();
    }
}
