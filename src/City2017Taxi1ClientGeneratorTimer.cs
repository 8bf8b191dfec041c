/*
 * Drives taxi client calls from a clock advanced in FixedUpdate. While Enabled and the generator
 * reports a call possible, time counts up to breakeTime; then status becomes Call and gameplay
 * rings the player. In Call, time counts regardless of availability up to callTime. Then the timer
 * re-enables, gameplay hears that the player missed the call, and a full-screen ad follows 5 s
 * later.
 */
using UnityEngine;

public class City2017Taxi1ClientGeneratorTimer : MonoBehaviour {

    [SerializeField] City2017Taxi1ClientGenerator generator;
    [SerializeField] City2017TaxiV1Gameplay gameplay;
    [SerializeField] City2017Taxi1ClientGeneratorSettings settings;
    [SerializeField] Taxi1ClientGeneratorTimer status; 

    [SerializeField] float time;

    // Use this for initialization
    void Start() {
        time = settings.startTime;
        // time starts at breakeTime minus 8 (2 with the default 10), so the first call comes after
        // 8 s of counted time.
        time = settings.breakeTime - 8f;
    }

    string AdType = "Call - Time - Out";

    void FixedUpdate() {
        if (status == Taxi1ClientGeneratorTimer.Disabled || generator.CheckCallAvailable() == false) // if the timer is disabled end update.
        {
            if(status != Taxi1ClientGeneratorTimer.Call) // if the cal is active is a exception to disable code break.
                return;
        }

        time += Time.deltaTime;

        if (status == Taxi1ClientGeneratorTimer.Call) // cal is ringing.
        {
            if (time >= settings.callTime)
            {
                Reset();
                TurnOn();
                gameplay.PlayerDontPickUpThePhone();
                Invoke("ShowAds", 5f);
            }
        }
        else // Timer time is not out
        {
            if (time >= settings.breakeTime)
            {
                Call();
                Reset();
                gameplay.CallToPlayer();
            }
        }
    }

    public void Reset()
    {
        time = 0;
    }

    public void TurnOn()
    {
        status = Taxi1ClientGeneratorTimer.Enabled;
    }

    public void Call()
    {
        status = Taxi1ClientGeneratorTimer.Call;

        ShowAdsCallTimeOut();
    }

    public void TurnOffCall()
    {
        // Moving time to breakeTime makes an Enabled timer ring on its next available step.
        time = settings.breakeTime;

        ShowAdsCallOff();
    }

    public void TurnOff()
    {
        status = Taxi1ClientGeneratorTimer.Disabled;
    }

    void ShowAdsCallTimeOut()
    {
        AdType = "Call - Time - Out";
    }

    void ShowAdsCallOff()
    {
        AdType = "Call - Off";
    }

    void ShowAds()
    {
        City2017ADS.ShowFullScreenAd(AdType);
    }
}
