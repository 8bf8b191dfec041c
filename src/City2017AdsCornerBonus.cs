/*
 * Alternates a corner banner and a bonus offer in an endless loop on engine V2. The banner's
 * HideComplete shows the bonus, and the bonus's HideComplete shows the banner again. The first
 * banner appears after a 4 s coroutine delay. ShowBonusAds prefers a rewarded video, whose
 * completion event grants the reward, and falls back to an interstitial that grants it at once.
 * The rewarded handlers unsubscribe themselves after a result, and City2017ADS clears those events
 * as well.
 */
using UnityEngine;
using System.Collections;

public class City2017AdsCornerBonus : MonoBehaviour
{
    private float startDelay = 4.0f;
    private float bannerDelay = 5.0f;
    private float bonusDelay = 20.0f;
    private float bonusErrorDelay = 1.0f;
    private float pauseDelay = 1.0f;
    private float errorDelay = 1.0f;

    [SerializeField]
    private float delay;

    [SerializeField]
    private City2017GUIBonus bonus;

    [SerializeField]
    private City2017AdsCornerBanner banner;

    private float timerStart;

    [SerializeField]
    private DelayType delayType;

    [SerializeField]
    private DelayType lastDelayType;

    private Coroutine timerCoroutine;

    private bool firstRun = true;

    void Start()
    {
        // Both start hidden; on other engines they stay hidden and no events are subscribed.
        banner.gameObject.SetActive(false);
        bonus.gameObject.SetActive(false);

        if (City2017GameSwitch.GameIsEngineV2() == false)
        {
            return;
        }

        Debug.Log("City2017AdsCornerBonus Start");
        // With bannerDelay 5, the banner stays filled for 4 s before its hide tween starts.
        banner.displayTime = bannerDelay - 1;
        StartCoroutine("DelayStart");
        // Static events are subscribed only on engine V2 and removed in OnDestroy.
        City2017AdsCornerBanner.HideComplete += BannerHideComplete;
        City2017GUIBonus.HideComplete += BonusHideComplete;
    }

    void OnEnable()
    {

    }

    void OnDestroy()
    {
        City2017AdsCornerBanner.HideComplete -= BannerHideComplete;
        City2017GUIBonus.HideComplete -= BonusHideComplete;
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(startDelay);

        ShowBanner();
    }

    private void ShowNext()
    {

    }

    private void ShowBanner()
    {
        banner.gameObject.SetActive(true);
        banner.Show();
    }

    public void BannerHideComplete()
    {
        Debug.Log("BannerHideComplete");
        banner.gameObject.SetActive(false);
        ShowBonus();
    }

    private void ShowBonus()
    {
        bonus.gameObject.SetActive(true);
        // This loop offers only cash, but the reward code also handles the fuel and health types.
        bonus.ShowBonus(BonusType.Cash);
    }

    public void BonusHideComplete()
    {
        Debug.Log("BonusHideComplete");
        bonus.gameObject.SetActive(false);
        ShowBanner();
    }

    public void ShowBonusAds()
    {
        if (City2017GameSwitch.GameIsEngineV2() == false) return;

        Debug.Log("ShowBonusAds");
        // A rewarded video wins when both kinds are cached. With neither, nothing happens and the
        // offer is not hidden.
        if (City2017ADS.AdsRewardedIsAvailable())
        {
            // Handlers are added before the show because ShowFullScreenRewardedAd fires start-show
            // during the call, and in the editor fires completion during the call too.
            City2017ADS.RewardedAdsStartShow += RewardedAdsStartShow;
            City2017ADS.RewardedAdComplete += RewardedAdComplete;
            City2017ADS.RewardedAdInComplete += RewardedAdInComplete;
            City2017ADS.ShowFullScreenRewardedAd("CornerBonus");
            bonus.HideBonus();
        }
        else if (City2017ADS.AdsIsAvailable())
        {
            City2017Stats.SendNewEvent("CornerBonus - NormalAd - Start");
            City2017ADS.ShowFullScreenAd("CornerBonus");

            // The interstitial path grants the same rewards as the rewarded path (500 cash, a
            // refuel or a repair) right after the show call, without waiting for any ad result.
            if (bonus.GetBonusType() == BonusType.Cash)
            {
                City2017DataStore.AddMoney(500.0f);
                City2017Stats.SendNewEvent("CornerBonus - NormalAd - Start - Cash");
            }
            else if (bonus.GetBonusType() == BonusType.Fuel)
            {
                City2017GameCore.RefuelCar(true);
                City2017Stats.SendNewEvent("CornerBonus - NormalAd - Start - Fuel");
            }
            else if (bonus.GetBonusType() == BonusType.Health)
            {
                City2017GameCore.RepairCar(true);
                City2017Stats.SendNewEvent("CornerBonus - NormalAd - Start - Health");
            }

            bonus.HideBonus();
        }
    }

    private void RewardedAdsStartShow()
    {
        Debug.Log("RewardedAdsStartShow");

        City2017Stats.SendNewEvent("CornerBonus - RewardedAd - Start");
    }

    private void RewardedAdComplete()
    {
        City2017Stats.SendNewEvent("CornerBonus - RewardedAd - Complete");

        Debug.Log("RewardedAdComplete");

        // The reward follows the bonus type read at completion time, after HideBonus has already
        // been called in ShowBonusAds.
        if (bonus.GetBonusType() == BonusType.Cash)
        {
            City2017DataStore.AddMoney(500.0f);
            City2017Stats.SendNewEvent("CornerBonus - RewardedAd - Complete - Cash");
        }
        else if (bonus.GetBonusType() == BonusType.Fuel)
        {
            City2017GameCore.RefuelCar(true);
            City2017Stats.SendNewEvent("CornerBonus - RewardedAd - Complete - Fuel");
        }
        else if (bonus.GetBonusType() == BonusType.Health)
        {
            City2017GameCore.RepairCar(true);
            City2017Stats.SendNewEvent("CornerBonus - RewardedAd - Complete - Health");
        }

        // City2017ADS also nulls these events after firing them, so removing handlers that are
        // already gone does nothing.
        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
    }

    private void RewardedAdInComplete()
    {
        Debug.Log("RewardedAdInComplete");
        // Logs the incomplete result under an Assistance-screen label and grants no reward.
        City2017Stats.SendNewEvent("Screen - Assistance - RewardedAd - InComplete");

        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
    }
}
