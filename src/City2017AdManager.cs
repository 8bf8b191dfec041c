/*
 * Decides when to force an interstitial during play and reports how long the player stays in the
 * game after an ad. Static state holds the time of the last ad, the time of the last tick and a
 * tick counter. TickCounter and Reset change that state, City2017ADS also calls Reset on each
 * show, and FixedUpdate reads it. Nothing runs until StartAgressive enables the checks. An ad is
 * forced soon after enough ticks or after a long enough stretch without ads, and only when the car
 * and speed guards pass.
 */
using UnityEngine;
using CnControls;

public class City2017AdManager : MonoBehaviour
{
    [SerializeField]
    private GameObject hud;
    [SerializeField]
    private DpadAxis speedAxisForward;

    [SerializeField]
    private DpadAxis speedAxisBackward;

    [SerializeField]
    private DpadAxis steerAxisLeft;

    [SerializeField]
    private DpadAxis steerAxisRight;

    [SerializeField]
    private SimpleButton nitroButton;

    [SerializeField]
    private SimpleButton breakButton;

    /// <summary>
    /// All values are seconds from Time.time. time counts from the last ad or reset, tickTime from
    /// the last TickCounter call, and counter holds the ticks since the last reset.
    /// </summary>
    private static float lastShowAdTime;
    private static float time;
    private static float lastTickTime;
    private static float tickTime;
    private static float counter;

    /// <summary>
    /// Gates all FixedUpdate work; only StartAgressive sets it.
    /// </summary>
    private static bool agressiveAdIsEnabled = false;

    private static bool adExitCheck10 = false;
    private static bool adExitCheck20 = false;
    private static bool adExitCheck30 = false;
    private static bool adShowed = false;

    void Start()
    {
        lastShowAdTime = Time.time;
        tickTime = Time.time;
        time = 0.0f;
        counter = 0.0f;
    }

    void Update()
    {
    }

    private void FixedUpdate()
    {
        if (agressiveAdIsEnabled == false) return;

        time = Time.time - lastShowAdTime;
        tickTime = Time.time - lastTickTime;

        // Each threshold reports once per ad, because its flag stays set until Reset clears it.
        // Example: an ad at t=100 sends the 10 s events near t=110, the 20 s events near t=120 and
        // the 30 s events near t=130, each once.
        if(adShowed)
        {
            if(time > 10.0f && adExitCheck10 == false)
            {
                adExitCheck10 = true;
                City2017Stats.SendNewEvent("No exit after Ad 10s");
                if(City2017ADS.adType == "FullScreenAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 10s FullScreenAd");
                    City2017Stats.SendNewEvent("No exit after Ad 10s FullScreenAd - "+ City2017ADS.adName);
                }
                if (City2017ADS.adType == "FullScreenRewardedAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 10s FullScreenRewardedAd");
                    City2017Stats.SendNewEvent("No exit after Ad 10s FullScreenRewardedAd - " + City2017ADS.adName);
                }
            }

            if (time > 20.0f && adExitCheck20 == false)
            {
                adExitCheck20 = true;
                City2017Stats.SendNewEvent("No exit after Ad 20s");
                if (City2017ADS.adType == "FullScreenAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 20s FullScreenAd");
                    City2017Stats.SendNewEvent("No exit after Ad 20s FullScreenAd - " + City2017ADS.adName);
                }
                if (City2017ADS.adType == "FullScreenRewardedAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 20s FullScreenRewardedAd");
                    City2017Stats.SendNewEvent("No exit after Ad 20s FullScreenRewardedAd - " + City2017ADS.adName);
                }
            }

            if (time > 30.0f && adExitCheck30 == false)
            {
                adExitCheck30 = true;
                City2017Stats.SendNewEvent("No exit after Ad 30s");
                if (City2017ADS.adType == "FullScreenAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 30s FullScreenAd");
                    City2017Stats.SendNewEvent("No exit after Ad 30s FullScreenAd - " + City2017ADS.adName);
                }
                if (City2017ADS.adType == "FullScreenRewardedAd")
                {
                    City2017Stats.SendNewEvent("No exit after Ad 30s FullScreenRewardedAd");
                    City2017Stats.SendNewEvent("No exit after Ad 30s FullScreenRewardedAd - " + City2017ADS.adName);
                }
            }
        }

        CheckAggressiveAd();
    }

    private void CheckAggressiveAd()
    {
        // Each guard returns without showing an ad. To pass, engine V2 must be on, the HUD active,
        // CarIsBlock false, CarIsEmpty true and the speed at most 110.
        if (City2017GameSwitch.GameIsEngineV2() == false) return;
        if (hud.activeSelf == false) return;
        if (City2017GameplayMenager.CarIsBlock() == true) return;
        if (City2017GameplayMenager.CarIsEmpty() == false) return;
        if (City2017Car.GetSpeed() > 110.0f) return;

        // Tick path: it needs the minimum time since the last ad, enough ticks and a tick within
        // the last 2 s. Example with AggressiveAdMinTime 60 and AggressiveAdTickCounter 3: three
        // ticks, 70 s since the last ad and the last tick 1 s ago show "AggressiveAd Tick". With
        // the last tick 5 s ago, it falls to the time path. If the tick path matches but no ad is
        // cached, the time path is not tried.
        if (time >= City2017RemoteSettings.AggressiveAdMinTime && counter >= City2017RemoteSettings.AggressiveAdTickCounter && tickTime <= 2.0f)
        {
            if (City2017ADS.AdsIsAvailable() == true)
            {
                ShowAd("AggressiveAd Tick");
            }
        }
        else if (time >= City2017RemoteSettings.AggressiveAdTime)
        {
            // Time path: fires once AggressiveAdTime seconds have passed since the last ad,
            // whatever the tick count.
            if (City2017ADS.AdsIsAvailable() == true)
            {
                ShowAd("AggressiveAd Time");
            }
        }
    }

    /// <summary>
    /// Releases the driving controls so their pressed state is cleared before the ad. Forward,
    /// backward, nitro and brake must be assigned, while the steer axes are optional.
    /// </summary>
    private void ShowAd(string adN)
    {
        speedAxisForward.Release();
        speedAxisBackward.Release();
        nitroButton.Release();
        breakButton.Release();

        if (steerAxisLeft)
        {
            steerAxisLeft.Release();
        }

        if (steerAxisRight)
        {
            steerAxisRight.Release();
        }

        // Resets before the show, and ShowFullScreenAd resets too, so the timers restart at the
        // moment of the show.
        Reset();
        City2017ADS.ShowFullScreenAd(adN);
    }

    /// <summary>
    /// Records a tick: counter rises by one and lastTickTime is stamped, which opens the 2 s window
    /// of the tick path. For the screens below, when their remote setting is on, counter jumps
    /// straight to the threshold. With a threshold of 3, one "Shop" tick alone qualifies once the
    /// minimum time has passed.
    /// </summary>
    public static void TickCounter(string adN)
    {
        Debug.Log("TickCounter");
        City2017Stats.SendNewEvent("TickCounter");
        City2017Stats.SendNewEvent("TickCounter - " + adN);

        lastTickTime = Time.time;
        counter++;

        if (adN == "Shop" && City2017RemoteSettings.AggressiveAdImportScreenCarBuy)
        {
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive");
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive - " + adN);
            counter = City2017RemoteSettings.AggressiveAdTickCounter;
        }

        if (adN == "Service" && City2017RemoteSettings.AggressiveAdImportScreenService)
        {
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive");
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive - " + adN);
            counter = City2017RemoteSettings.AggressiveAdTickCounter;
        }

        if (adN == "Summary" && City2017RemoteSettings.AggressiveAdImportScreenSummary)
        {
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive");
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive - " + adN);
            counter = City2017RemoteSettings.AggressiveAdTickCounter;
        }

        if (adN == "Fuel" && City2017RemoteSettings.AggressiveAdImportScreenFuel)
        {
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive");
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive - " + adN);
            counter = City2017RemoteSettings.AggressiveAdTickCounter;
        }

        if (adN == "Assistance" && City2017RemoteSettings.AggressiveAdImportScreenAssistance)
        {
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive");
            City2017Stats.SendNewEvent("TickCounter - ShowAggressive - " + adN);
            counter = City2017RemoteSettings.AggressiveAdTickCounter;
        }
    }

    /// <summary>
    /// Runs on every ad show: it restarts the time since the last ad, clears the ticks, marks an ad
    /// as shown and rearms the 10, 20 and 30 s reports.
    /// </summary>
    public static void Reset()
    {
        Debug.Log("City2017AdManager Reset");
        lastShowAdTime = Time.time;
        time = 0.0f;
        counter = 0.0f;
        adShowed = true;
        adExitCheck10 = false;
        adExitCheck20 = false;
        adExitCheck30 = false;
    }

    /// <summary>
    /// Enables forced ads and restarts the clocks and counter; it leaves adShowed and the report
    /// flags untouched.
    /// </summary>
    public static void StartAgressive()
    {
        Debug.Log("City2017AdManager StartAgressive");
        agressiveAdIsEnabled = true;
        lastShowAdTime = Time.time;
        tickTime = Time.time;
        time = 0.0f;
        counter = 0.0f;
    }
}
