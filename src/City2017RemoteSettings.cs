/*
 * Keeps game balance values in static fields that other code reads directly, and refreshes them
 * from Unity Remote Settings. Start subscribes to the Updated event and applies the service's
 * current values straight away. Each refresh logs what the service returns and reads every key
 * with the current field as fallback. It then resets ad timing values that fall outside their
 * allowed ranges.
 */
using UnityEngine;

/// <summary>
/// Holds balance values from Unity Remote Settings. The field initializers are the defaults; a key
/// the service has not served keeps the value it had.
/// </summary>
public class City2017RemoteSettings : MonoBehaviour
{
    public static bool ShowBonusFuel = true;
    public static bool ShowBonusHealt = true;
    public static bool ShowBonusMoney = true;

    /// <summary>
    /// After each refresh, AggressiveAdTime is at least 10 and AggressiveAdMinTime lies from 0 up
    /// to below it; otherwise both are reset.
    /// </summary>
    public static float AggressiveAdTime = 270;
    public static float AggressiveAdMinTime = 150;
    public static float AggressiveAdTickCounter = 2;
    /// <summary>
    /// These flags have no initializer, so they stay false until a served value arrives.
    /// </summary>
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
        // The direct call applies whatever the service returns now, without waiting for the event.
        RemoteSettingsUpdated();
    }

    void RemoteSettingsUpdated()
    {
        Debug.Log("***** GOT NEW REMOTE SETTINGS ******");
        // These log reads pass no fallback, so a key the service has not served logs false or 0
        // rather than the value in use.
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

        // Each read falls back to the field itself, so a missing key keeps the previous or initial
        // value.
        ShowBonusFuel = RemoteSettings.GetBool("ShowBonusFuel", ShowBonusFuel);
        ShowBonusHealt = RemoteSettings.GetBool("ShowBonusHealt", ShowBonusHealt);
        ShowBonusMoney = RemoteSettings.GetBool("ShowBonusMoney", ShowBonusMoney);
        AggressiveAdTime = RemoteSettings.GetFloat("AggressiveAdTime", AggressiveAdTime);
        AggressiveAdMinTime = RemoteSettings.GetFloat("AggressiveAdMinTime", AggressiveAdMinTime);
        AggressiveAdTickCounter = RemoteSettings.GetFloat("AggressiveAdTickCounter", AggressiveAdTickCounter);
        // A time under 10 resets both ad times; for example, a served 5 becomes 90 with a minimum
        // of 0.
        if (AggressiveAdTime < 10)
        {
            AggressiveAdTime = 90;
            AggressiveAdMinTime = 0;
        }
        // Also resets both when the minimum is negative or not below the time; for example, a time
        // of 120 with a minimum of 150 becomes 90 and 0.
        if (AggressiveAdMinTime < 0 || AggressiveAdMinTime >= AggressiveAdTime)
        {
            AggressiveAdTime = 90;
            AggressiveAdMinTime = 0;
        }
        // A negative tick counter becomes 1; zero is kept.
        if (AggressiveAdTickCounter < 0)
        {
            AggressiveAdTickCounter = 1;
        }
        AggressiveAdImportScreenCarBuy = RemoteSettings.GetBool("AggressiveAdImportScreenCarBuy", AggressiveAdImportScreenCarBuy);
        AggressiveAdImportScreenFuel = RemoteSettings.GetBool("AggressiveAdImportScreenFuel", AggressiveAdImportScreenFuel);
        AggressiveAdImportScreenService = RemoteSettings.GetBool("AggressiveAdImportScreenService", AggressiveAdImportScreenService);
        AggressiveAdImportScreenAssistance = RemoteSettings.GetBool("AggressiveAdImportScreenAssistance", AggressiveAdImportScreenAssistance);
        AggressiveAdImportScreenSummary = RemoteSettings.GetBool("AggressiveAdImportScreenSummary", AggressiveAdImportScreenSummary);

        // The car damage, fuel and price values have no range check.
        CarDestroyMin = RemoteSettings.GetFloat("CarDestroyMin", CarDestroyMin);
        CarDestroyMid = RemoteSettings.GetFloat("CarDestroyMid", CarDestroyMid);
        CarDestroyMax = RemoteSettings.GetFloat("CarDestroyMax", CarDestroyMax);

        FuelConsumption = RemoteSettings.GetFloat("FuelConsumption", FuelConsumption);
        NitroFuelConsumption = RemoteSettings.GetFloat("NitroFuelConsumption", NitroFuelConsumption);
        FuelPrice = RemoteSettings.GetFloat("FuelPrice", FuelPrice);
        // PriceDiscount and PriceBonus are read here but are not among the logged values above.
        PriceDiscount = RemoteSettings.GetFloat("PriceDiscount", PriceDiscount);
        PriceBonus = RemoteSettings.GetFloat("PriceBonus", PriceBonus);
    }
}
