/*
 * Tracks two static car flags that other scripts query: carIsEmpty, whether the car has no client,
 * and carIsBlock, whether driving is held. LockCar marks the car occupied and hides the pickup
 * spots. UnlockCar frees it, clears the GPS route in V2 and shows the spots again. GivePunishment
 * shows a HUD ticket and charges the same amount.
 */
using UnityEngine;

public class City2017GameplayMenager : MonoBehaviour {

    [SerializeField]
    private GameObject startShoulder;

    private City2017ClientMenager clientMenager;
    private City2017ShoulderNPCManager shoulderManager;
    [SerializeField]
    private City2017GUIHUD hud;

    private static City2017GameplayMenager INSTANCE;
    /// <summary>
    /// This flag is public as well as reached through BlockCar, UnblockCar and CarIsBlock, so other
    /// code can also change it directly.
    /// </summary>
    public static bool carIsBlock;

    private static bool carIsEmpty = true;

    [SerializeField]
    private City2017Spots spots;



    // Use this for initialization
    void Start() {
        if (!INSTANCE) {
            INSTANCE = this;
        } else {
            Debug.LogError("City2017GameplayMenager INSTANCE ERROR!");
        }

        clientMenager = GetComponent<City2017ClientMenager>();
        shoulderManager = GetComponent<City2017ShoulderNPCManager>();
        CreateTutorialClient();

    }

    // Update is called once per frame
    void Update() {

    }

    void InitGame() {

    }

    void CreateTutorialClient() {

    }

    /// <summary>
    /// Returns carIsEmpty, the same value as CarIsEmpty.
    /// </summary>
    public static bool GetCarStatus() {
        return carIsEmpty;
    }

    public static void LockCar() {
        carIsEmpty = false;
        INSTANCE.spots.HideSpots();
    }

    public static void UnlockCar() {
        carIsEmpty = true;
        if (City2017GameSwitch.GameIsEngineV2()) {
            City2017GPS.DeactiveJourney();
        }
        INSTANCE.spots.ShowSpots();
    }

    public static void BlockCar() {
        carIsBlock = true;
    }

    public static void UnblockCar() {
        carIsBlock = false;
    }

    public static bool CarIsBlock() {
        return carIsBlock;
    }

    public static bool CarIsEmpty() {
        return carIsEmpty;
    }

    public static void GivePunishment(float value, string text) {
        INSTANCE.hud.ShowTicket(value, text);
        City2017DataStore.SpendMoney(value);
    }


}
