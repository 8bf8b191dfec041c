/*
 * Chooses between two game modes. Start registers the instance that GameIsEngineV2 reads, so that
 * query fails before Start has run. Change turns the island, traffic, stations, GPS and phone GUI
 * on for V2 or off for V1, and sets the fuel and damage flags to match. ResetSettings deletes
 * every saved PlayerPrefs key.
 */
using UnityEngine;

/// <summary>
/// GameName lists the game variants; Not_Defined is the "not read yet" default.
/// </summary>
public enum GameName { Not_Defined, Taxi_1, Taxi_2, Bus_1, Bus_2 }

public class City2017GameSwitch : MonoBehaviour {

    private static bool fuelConsumptionActive;
    private static bool damageActive;

    [SerializeField]
    private GameObject island;

    [SerializeField]
    private GameObject traffic;

    [SerializeField]
    private GameObject stations;

    [SerializeField]
    private GameObject gps;

    [SerializeField]
    private GameObject phoneGUI;

    private static City2017GameSwitch INSTANCE;

    [SerializeField]
    private bool isEngineV2 = true;

    // Use this for initialization
    void Start() {
        INSTANCE = this;
    }

    public void Change() {
        if (isEngineV2) {
            EnableEngine2();
        } else {
            EnableEngine1();
        }
    }

    void EnableEngine1() {
        island.SetActive(false);
        traffic.SetActive(false);
        stations.SetActive(false);
        gps.SetActive(false);
        phoneGUI.SetActive(false);
        fuelConsumptionActive = false;
        damageActive = false;
    }

    void EnableEngine2() {
        island.SetActive(true);
        traffic.SetActive(true);
        stations.SetActive(true);
        gps.SetActive(true);
        phoneGUI.SetActive(true);
        fuelConsumptionActive = true;
        damageActive = true;
    }

    public static bool GameIsEngineV2() {
        // Reports the serialized flag, whether or not Change has been called.
        return INSTANCE.isEngineV2;
    }

    public void ResetSettings() {
        PlayerPrefs.DeleteAll();
    }
}
