/*
 * Wraps the Fyber ad SDK, plus a StartApp init, behind static calls that report whether an
 * interstitial or rewarded video is cached and show it. Requests go out through the requesters.
 * The SDK answers through FyberCallback events wired in OnEnable, and OnAdAvailable stores each
 * ready ad in a static slot that a show call uses once and clears. A finished ad triggers a new
 * request of the same format, and an unavailable answer schedules a retry through Invoke. Rewarded
 * listeners subscribe to the static events before a show and are cleared once a rewarded result
 * resolves them.
 */
using UnityEngine;
using FyberPlugin;

public class City2017ADS : MonoBehaviour
{
    [SerializeField]
    private GameObject hud;

    /// <summary>
    /// Set only in the editor; it makes both availability checks return true and lets the show
    /// calls skip the SDK entirely.
    /// </summary>
    private static bool isTest = false;

    private string appId = "YOUR_FYBER_APP_ID";
    private string securityToken = "YOUR_FYBER_SECURITY_TOKEN";

    private static float InterstitialRequestTime = -1;
    private static float RewardedRequestTime = -1;

    public delegate void adsDelegate();
    public static event adsDelegate RewardedAdsStartShow;
    public static event adsDelegate RewardedAdComplete;
    public static event adsDelegate RewardedAdInComplete;

    /// <summary>
    /// Assigned in Start; the static show methods call through it, so this component's Start must
    /// run before any non-editor show call.
    /// </summary>
    private static City2017ADS INSTANCE;

    /// <summary>
    /// adName and adType hold the last show request's name and kind; City2017AdManager reads them
    /// to label its post-ad stats events.
    /// </summary>
    public static string adName = string.Empty;
    public static string adType = string.Empty;

    /// <summary>
    /// Ready ads from OnAdAvailable; null means nothing is cached, and a show sets the slot back to
    /// null so each ad is used once.
    /// </summary>
    private static Ad fyberRewardedVideoAd;
    private static Ad fyberInterstitialAd;

    void Start()
    {
        INSTANCE = this;

        if (Application.isEditor == true)
        {
            isTest = true;
        }
        else
        {
            StartFyber();
        }
    }

    private void StartFyber()
    {
        FyberLogger.EnableLogging(true);

        Fyber.With(appId)
            .WithSecurityToken(securityToken)
            .Start();

        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();

        // Invoke finds its target by method name, so renaming a target breaks the call without a
        // compile error. The first ad requests go out only here, 15 s and 30 s after start, and
        // only if nothing was cached in the meantime.
        Invoke("CheckInterstitialAdsIsAvailable", 15.0f);
        Invoke("CheckRewardedAdsIsAvailable", 30.0f);
    }

    private void CheckInterstitialAdsIsAvailable()
    {
        if (fyberInterstitialAd == null)
        {
            FyberInterstitialRequester();
        }
    }

    private void CheckRewardedAdsIsAvailable()
    {
        if (fyberRewardedVideoAd == null)
        {
            FyberRewardedVideoRequester();
        }
    }

    /// <summary>
    /// True when an interstitial is cached or in the editor; it sends no request.
    /// </summary>
    public static bool AdsIsAvailable()
    {
        if (isTest == true || fyberInterstitialAd != null)
        {
            return true;
        }

        return false;
    }

    public static bool AdsRewardedIsAvailable()
    {
        if(isTest == true || fyberRewardedVideoAd != null)
        {   
            return true;
        }

        return false;
    }

    public static void ShowFullScreenAd(string adCodeName)
    {
        // adName and adType are set before the editor early return, so the ad manager's labels
        // change in test runs too.
        adName = adCodeName;
        adType = "FullScreenAd";
       
        
        Debug.LogWarning("ShowFullScreenAd: " + adCodeName);

        // In the editor the only effect is resetting the ad manager's timers.
        if (isTest == true)
        {
            City2017AdManager.Reset();
            return;
        }
        
        City2017Stats.SendNewEvent("ShowFullScreenAd");
        City2017Stats.SendNewEvent("ShowFullScreenAd - " + adName);

        INSTANCE.FyberShowInterstitial();

        // Resets whether or not an ad was shown, so the forced-ad timers restart even when only a
        // new request was sent.
        City2017AdManager.Reset();
    }

    /// <summary>
    /// Target of the 0.01 s Invoke in FyberShowInterstitial; it turns the HUD back on shortly after
    /// it is hidden for the ad.
    /// </summary>
    private void ShowHud()
    {
        INSTANCE.hud.SetActive(true);
    }

    public static void ShowFullScreenRewardedAd(string adCodeName)
    {
        adName = adCodeName;
        adType = "FullScreenRewardedAd";

        // Editor shortcut: completion fires at once and all three listener sets are cleared, but
        // only when a completion listener exists; otherwise start-show or incomplete listeners
        // stay subscribed.
        if (isTest == true)
        {
            if(RewardedAdComplete != null)
            {
                RewardedAdComplete();
                RewardedAdsStartShow = null;
                RewardedAdComplete = null;
                RewardedAdInComplete = null;
            }

            City2017AdManager.Reset();
            return;
        }

        City2017Stats.SendNewEvent("ShowFullScreenRewardedAd");
        City2017Stats.SendNewEvent("ShowFullScreenRewardedAd - " + adName);
        
        // Only the start-show listeners fire and are cleared here. Complete and incomplete
        // listeners wait for OnAdFinished to resolve a rewarded result. If no ad is cached, the
        // show only sends a new request, so those listeners wait for a later rewarded finish.
        if (RewardedAdsStartShow != null)
        {
            RewardedAdsStartShow();
            RewardedAdsStartShow = null;
        }

        City2017AdManager.Reset();

        INSTANCE.FyberShowRewardedVideoAd();
    }

    public void FyberShowInterstitial()
    {
        Debug.Log("FyberCore: interstitialAd: " + fyberInterstitialAd);

        if (fyberInterstitialAd != null)
        {
            // The HUD is turned off and ShowHud turns it back on 0.01 s later, around the start of
            // the SDK ad.
            INSTANCE.hud.SetActive(false);
            INSTANCE.Invoke("ShowHud", 0.01f);
            City2017AdManager.Reset();
            fyberInterstitialAd.Start();
           fyberInterstitialAd = null;
        }
        else
        {
            // With nothing cached, a new request is sent instead of a show, and the caller gets no
            // signal that no ad appeared.
            CheckFyberInterstitialRequester();
        }
    }

    public void FyberShowRewardedVideoAd()
    {
        Debug.Log("FyberCore: FyberShowRewardedVideoAd: " + fyberRewardedVideoAd);

        if (fyberRewardedVideoAd != null)
        {
            fyberRewardedVideoAd.Start();
           fyberRewardedVideoAd = null;
        }
        else
        {
            CheckFyberRewardedVideoRequester();
        }
    }

    public static void FyberInterstitialRequester()
    {
        Debug.Log("FyberCore: FyberInterstitialRequester");

        InterstitialRequester.Create()
        .Request();
    }

    public static void FyberRewardedVideoRequester()
    {
        Debug.Log("FyberCore: FyberRewardedVideoRequester");

        // NotifyUserOnCompletion(false) asks the SDK not to show its own completion notice; the
        // result arrives through OnAdFinished.
        RewardedVideoRequester.Create()
            .NotifyUserOnCompletion(false)
            .Request();
    }

    /// <summary>
    /// Stores a ready ad in the slot for its format; a newer ad of the same format replaces the
    /// cached one.
    /// </summary>
    void OnAdAvailable(Ad ad)
    {
        Debug.Log("FyberCore: OnAdAvailable: " + ad.AdFormat.ToString());

        if (ad.AdFormat == AdFormat.INTERSTITIAL)
        {
            fyberInterstitialAd = ad;
        }

        if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            fyberRewardedVideoAd = ad;
        }
    }

    /// <summary>
    /// Clears the slot and schedules a retry through the Check methods, which request again only if
    /// no ad arrived during the wait. The wait is 20 s for interstitials and 40 s for rewarded
    /// videos.
    /// </summary>
    void OnAdNotAvailable(AdFormat adFormat)
    {
        Debug.Log("FyberCore: OnAdNotAvailable: " + adFormat.ToString());

        if (adFormat == AdFormat.INTERSTITIAL)
        {
            fyberInterstitialAd = null;
            Invoke("CheckFyberInterstitialRequester", 20.0f);
        }

        if (adFormat == AdFormat.REWARDED_VIDEO)
        {
            fyberRewardedVideoAd = null;
            Invoke("CheckFyberRewardedVideoRequester", 40.0f);
        }
    }

    private void CheckFyberInterstitialRequester()
    {
        if (fyberInterstitialAd == null)
        {
            FyberInterstitialRequester();
        }
    }

    private void CheckFyberRewardedVideoRequester()
    {
        if (fyberRewardedVideoAd == null)
        {
            FyberRewardedVideoRequester();
        }
    }

    /// <summary>
    /// Only logs; no retry is scheduled here, so the next request comes from a show attempt on an
    /// empty slot or from a pending scheduled check.
    /// </summary>
    void OnRequestFail(RequestError error)
    {
        Debug.Log("FyberCore: OnRequestFail: " + error.Description.ToString());
    }

    /// <summary>
    /// Clears the slot for the started format, matching the clearing already done in the show
    /// methods.
    /// </summary>
    void OnAdStarted(Ad ad)
    {
        City2017Stats.SendNewEvent("Ad - Started");
        if (ad.AdFormat == AdFormat.INTERSTITIAL)
        {
            City2017Stats.SendNewEvent("Ad - Started - INTERSTITIAL");
            Debug.Log("FyberCore: OnAdStarted: " + "INTERSTITIAL");
            fyberInterstitialAd = null;
        }

        if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            City2017Stats.SendNewEvent("Ad - Started - REWARDED_VIDEO");
            Debug.Log("FyberCore: OnAdStarted: " + "REWARDED_VIDEO");
            fyberRewardedVideoAd = null;
        }
    }

    /// <summary>
    /// Every finished ad at once requests a replacement of the same format, so the slot refills
    /// without waiting for the retry timers.
    /// </summary>
    void OnAdFinished(AdResult result)
    {
        City2017Stats.SendNewEvent("Ad - Finished");

        if (result.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            Debug.Log("FyberCore: REWARDED_VIDEO closed with result:  + result.Status: " + result.Status + " and message: " + result.Message);
            City2017Stats.SendNewEvent("Ad - Finished - REWARDED_VIDEO - " + result.Status);
            FyberRewardedVideoRequester();
        }

        if (result.AdFormat == AdFormat.INTERSTITIAL)
        {
            Debug.Log("FyberCore Interstitial closed with result: " + result.Status + " and message: " + result.Message);
            City2017Stats.SendNewEvent("Ad - Finished - INTERSTITIAL - " + result.Status);
            FyberInterstitialRequester();
        }
        
        // Only a rewarded result resolves a pending rewarded listener set; an interstitial that
        // finishes meanwhile leaves it. Only the exact message "CLOSE_FINISHED" counts as complete.
        // RewardedAdInComplete is called without a null check, so it must be subscribed together
        // with RewardedAdComplete.
        if(result.AdFormat == AdFormat.REWARDED_VIDEO && RewardedAdComplete != null)
        {
            if(result.Message == "CLOSE_FINISHED")
            {
                RewardedAdComplete();
            }
            else
            {
                RewardedAdInComplete();
            }

            RewardedAdsStartShow = null;
            RewardedAdComplete = null;
            RewardedAdInComplete = null;
        }
    }

    /// <summary>
    /// Callbacks are attached only while the component is enabled; ads that become available while
    /// it is disabled are never stored in the slots.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("FyberCore: OnEnable");

        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;

        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
        FyberCallback.AnalysisSucceeded += OnAnalysisSucceeded;
        FyberCallback.AnalysisFailed += OnAnalysisFailed;

        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
    }

    void OnDisable()
    {
        Debug.Log("FyberCore: OnDisable");

        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
        FyberCallback.AnalysisSucceeded -= OnAnalysisSucceeded;
        FyberCallback.AnalysisFailed -= OnAnalysisFailed;

        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;

        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
    }

    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("FyberCore: OnNativeExceptionReceivedFromSDK: " + message);
    }

    void OnAnalysisSucceeded(IntegrationReport integrationReport)
    {
        Debug.Log("FyberCore: OnAnalysisSucceeded: " + integrationReport.ToString());
        Debug.Log("FyberCore: OnAnalysisSucceeded SdkVersion: " + integrationReport.SdkVersion.ToString());
        Debug.Log("FyberCore: OnAnalysisSucceeded StartedBundles: " + integrationReport.StartedBundles.ToString());

        foreach (MediationBundleInfo item in integrationReport.StartedBundles)
        {
            Debug.Log("FyberCore: OnAnalysisSucceeded StartedBundles: " + item.Name.ToString() + "  version: " + item.Version.ToString());
        }

        foreach (MediationBundleInfo item in integrationReport.UnstartedBundles)
        {
            Debug.Log("FyberCore: OnAnalysisSucceeded UnstartedBundles: " + item.Name.ToString() + "  version: " + item.Version.ToString() + " error: " + item.BundleError.ToString());
        }
    }

    void OnAnalysisFailed(AnalysisError? analysisError)
    {
        Debug.Log("FyberCore: OnAnalysisFailed: " + analysisError.ToString());
    }

    /// <summary>
    /// Instance wrappers that forward to the static show methods with the given ad name.
    /// </summary>
    public void DebugShowFullScreenAd(string adCodeName)
    {
        ShowFullScreenAd(adCodeName);
    }

    public void DebugShowFullScreenRewardedAd(string adCodeName)
    {
        ShowFullScreenRewardedAd(adCodeName);
    }
}
