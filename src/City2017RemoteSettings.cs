using UnityEngine;

/// <summary>
/// Holds balance values from Unity Remote Settings. The field initializers are the defaults used
/// until the first update.
/// </summary>
public class City2017RemoteSettings : MonoBehaviour
{
    public static bool ShowBonusFuel = true;
    public static bool ShowBonusHealt = true;
    public static bool ShowBonusMoney = true;

    public static float AggressiveAdTime = 270;
    public static float AggressiveAdMinTime = 150;
    public static float AggressiveAdTickCounter = 2;
    public static bool AggressiveAdImportScreenCarBuy;
    public static bool AggressiveAdImportScreenFuel;
    public static bool AggressiveAdImportScreenService;
    public static bool AggressiveAdImportScreenAssistance;
    public static bool AggressiveAdImportScreenSummary;

    public static float CarDestroyMin = 0.02f;
    public static float CarDestroyMid = 0.05f;
    public static float CarDestroyMax = 0.1f;
    public static float FuelConsumption = 160f;
    public static float NitroFuelConsumption = 900;
    public static float FuelPrice = 5f;
    public static float PriceDiscount = 0.5f;
    public static float PriceBonus = 2000;

    // Use this for initialization
    void Start ()
    {
        RemoteSettings.Updated += RemoteSettingsUpdated;
        // This is called once right away, so cached remote values apply without waiting for the
        // event.
        RemoteSettingsUpdated();
    }

    void RemoteSettingsUpdated()
    {
        Debug.Log("***** GOT NEW REMOTE SETTINGS ******");
        Debug.Log("ShowBonusFuel: " + RemoteSettings.GetBool("ShowBonusFuel"));
        Debug.Log("ShowBonusHealt: " + RemoteSettings.GetBool("ShowBonusHealt"));
        Debug.Log("ShowBonusMoney: " + RemoteSettings.GetBool("ShowBonusMoney"));

        Debug.Log("AggressiveAdTime: " + RemoteSettings.GetFloat("AggressiveAdTime"));
        Debug.Log("AggressiveAdMinTime: " + RemoteSettings.GetFloat("AggressiveAdMinTime"));
        Debug.Log("AggressiveAdTickCounter: " + RemoteSettings.GetFloat("AggressiveAdTickCounter"));
        Debug.Log("AggressiveAdImportScreenCarBuy: " + RemoteSettings.GetBool("AggressiveAdImportScreenCarBuy"));
        Debug.Log("AggressiveAdImportScreenFuel: " + RemoteSettings.GetBool("AggressiveAdImportScreenFuel"));
        Debug.Log("AggressiveAdImportScreenService: " + RemoteSettings.GetBool("AggressiveAdImportScreenService"));
        Debug.Log("AggressiveAdImportScreenAssistance: " + RemoteSettings.GetBool("AggressiveAdImportScreenAssistance"));
        Debug.Log("AggressiveAdImportScreenSummary: " + RemoteSettings.GetBool("AggressiveAdImportScreenSummary"));

        Debug.Log("CarDestroyMin: " + RemoteSettings.GetFloat("CarDestroyMin"));
        Debug.Log("CarDestroyMid: " + RemoteSettings.GetFloat("CarDestroyMid"));
        Debug.Log("CarDestroyMax: " + RemoteSettings.GetFloat("CarDestroyMax"));
        Debug.Log("FuelConsumption: " + RemoteSettings.GetFloat("FuelConsumption"));
        Debug.Log("NitroFuelConsumption: " + RemoteSettings.GetFloat("NitroFuelConsumption"));
        Debug.Log("FuelPrice: " + RemoteSettings.GetFloat("FuelPrice"));

        ShowBonusFuel = RemoteSettings.GetBool("ShowBonusFuel");
        ShowBonusHealt = RemoteSettings.GetBool("ShowBonusHealt");
        ShowBonusMoney = RemoteSettings.GetBool("ShowBonusMoney");
        AggressiveAdTime = RemoteSettings.GetFloat("AggressiveAdTime");
        AggressiveAdMinTime = RemoteSettings.GetFloat("AggressiveAdMinTime");
        AggressiveAdTickCounter = RemoteSettings.GetFloat("AggressiveAdTickCounter");
        // An ad time under 10, or a min time that is negative or not below the ad time, resets
        // both values to 90 and 0.
        if (AggressiveAdTime < 10)
        {
            AggressiveAdTime = 90;
            AggressiveAdMinTime = 0;
        }
        if (AggressiveAdMinTime < 0 || AggressiveAdMinTime >= AggressiveAdTime)
        {
            AggressiveAdTime = 90;
            AggressiveAdMinTime = 0;
        }
        // A negative tick counter becomes 1. A value of 0 is kept.
        if (AggressiveAdTickCounter < 0)
        {
            AggressiveAdTickCounter = 1;
        }
        AggressiveAdImportScreenCarBuy = RemoteSettings.GetBool("AggressiveAdImportScreenCarBuy");
        AggressiveAdImportScreenFuel = RemoteSettings.GetBool("AggressiveAdImportScreenFuel");
        AggressiveAdImportScreenService = RemoteSettings.GetBool("AggressiveAdImportScreenService");
        AggressiveAdImportScreenAssistance = RemoteSettings.GetBool("AggressiveAdImportScreenAssistance");
        AggressiveAdImportScreenSummary = RemoteSettings.GetBool("AggressiveAdImportScreenSummary");

        // The car damage, fuel and price values have no range check. FuelPrice is logged but never
        // assigned.
        CarDestroyMin = RemoteSettings.GetFloat("CarDestroyMin");
        CarDestroyMid = RemoteSettings.GetFloat("CarDestroyMid");
        CarDestroyMax = RemoteSettings.GetFloat("CarDestroyMax");

        FuelConsumption = RemoteSettings.GetFloat("FuelConsumption");
        NitroFuelConsumption = RemoteSettings.GetFloat("NitroFuelConsumption");
        PriceDiscount = RemoteSettings.GetFloat("PriceDiscount");
        PriceBonus = RemoteSettings.GetFloat("PriceBonus");
    }
}
