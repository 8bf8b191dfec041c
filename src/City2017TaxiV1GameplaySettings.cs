using UnityEngine;

public class City2017TaxiV1GameplaySettings : MonoBehaviour {

    public City2017TaxiV1GameplaySettings() {

    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public static float TAXI_TIME_DISTANCE = 0.1f;
    public static float BUS_TIME_DISTANCE = 0.15f;
    /// <summary>
    /// Copied once when the class loads; later edits to BUS_TIME_DISTANCE don't carry over.
    /// </summary>
    public static float TIME_DISTANCE = BUS_TIME_DISTANCE;
}
