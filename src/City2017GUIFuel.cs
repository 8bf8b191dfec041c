/*
 * Runs the fuel-station screen. Show logs stats, switches the camera if it was inside, clears the
 * fill counters and hides the summary widgets, then opens the pump panel. While StartFuel has
 * pumping on, FixedUpdate raises the pumped amount, the bill and the car's fuel level until
 * StopFuel runs or the tank's free space is filled. PayClick closes the panel and animates in a
 * bill summary, where ClickPay charges the frozen bill; the ad paths refuel without charging. The
 * cameraInside flag recorded by Show decides whether Hide and ExitClick switch the camera again.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUIFuel : MonoBehaviour
{
    [SerializeField]
    GameObject leftPanel = null;
    [SerializeField]
    GameObject centerPanel = null;
    [SerializeField]
    GameObject rightPanel = null;
    [SerializeField]
    GameObject bottomBanner = null;
    [SerializeField]
    GameObject icon = null;
    [SerializeField]
    GameObject iconBack = null;
    [SerializeField]
    GameObject payButton = null;
    [SerializeField]
    GameObject payButtonLine = null;
    [SerializeField]
    GameObject playAdButton = null;
    [SerializeField]
    GameObject playAdButtonLine = null;
    [SerializeField]
    GameObject walletLabel = null;
    [SerializeField]
    GameObject panel = null;
    [SerializeField]
    Image backImage = null;
    [SerializeField]
    Text priceText = null;
    /// <summary>
    /// Bill frozen when the summary opens; ClickPay spends this value, not the live bill.
    /// </summary>
    float price;
    /// <summary>
    /// Resting y of centerPanel, read in Reset and used as the end point of the slide-in for both
    /// the centre and right panels.
    /// </summary>
    float yPosition;

    [SerializeField]
    GameObject panelPayButton = null;
    [SerializeField]
    GameObject panelExitButton = null;

    [SerializeField]
    City2017HUDDigitDisplay moneyDisplay = null;
    [SerializeField]
    City2017HUDDigitDisplay fuelDisplay = null;
    [SerializeField]
    City2017HUDDigitDisplay fuelPriceDisplay = null;

    /// <summary>
    /// Whether the camera was inside when Show ran; Hide and ExitClick call SetNextCamera again
    /// only in that case, so the switch is undone on leaving.
    /// </summary>
    bool cameraInside;
    /// <summary>
    /// True only between StartFuel and StopFuel; FixedUpdate pumps only while it is set.
    /// </summary>
    bool fuelIsActive;
    /// <summary>
    /// Set once the free space is filled; after that StartFuel only plays the end sound until
    /// InitFuel clears it on the next Show.
    /// </summary>
    bool fuelIsMax;
    /// <summary>
    /// Amount pumped in this visit: starts at 0, reaches at least 1 on the first pumping step, and
    /// never exceeds maxFuel.
    /// </summary>
    [SerializeField]
    float fuelFuled;
    /// <summary>
    /// Free tank space when the screen opened, never below 1.
    /// </summary>
    [SerializeField]
    float maxFuel;
    [SerializeField]
    float startFuel;
    /// <summary>
    /// Whole pumped units times the remote fuel price, capped at 999.
    /// </summary>
    [SerializeField]
    float bill;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void  Update()
    {
    }

    /// <summary>
    /// Puts the summary in its start state so ShowSummary can tween it in: the left panel and
    /// buttons are at zero scale, the lines are flattened, the back image is transparent, and the
    /// summary panels are hidden. The wallet is formatted with "#,###0", so 12345 shows as "$
    /// 12,345".
    /// </summary>
    void Reset()
    {
        
        yPosition = centerPanel.transform.position.y;
        walletLabel.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        // Drops the banner below its resting place by 135 units per 540 screen pixels, e.g. 270 on
        // a 1080-pixel screen; ShowSummary, or ExitClick when the bill is never shown, moves it back
        // up by the same amount, so they must change together.
        bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, (bottomBanner.transform.position.y) - (135f * Screen.currentResolution.height / 540f), 0);
        // Zero duration applies alpha 0 at once, so ShowSummary's fade always starts from
        // transparent.
        backImage.CrossFadeAlpha(0f, 0f, false);
        leftPanel.transform.localScale = new Vector3(0, 0, 1);
        payButton.transform.localScale = new Vector3(0, 0, 1);
        playAdButton.transform.localScale = new Vector3(0, 0, 1);
        // Only the y scale is zeroed, keeping the lines' width, so the DOScale to 1 grows them
        // vertically.
        payButtonLine.transform.localScale = new Vector3(1, 0, 1);
        playAdButtonLine.transform.localScale = new Vector3(1, 0, 1);
        
        bottomBanner.SetActive(true);
        walletLabel.SetActive(false);
        leftPanel.SetActive(false);
        centerPanel.SetActive(false);
        rightPanel.SetActive(false);
    }



    /// <summary>
    /// InitFuel must run first so that the counters and digit displays are back at zero before
    /// Reset and ShowPanel make the screen visible.
    /// </summary>
    public void Show()
    {
        City2017Stats.SendNewEvent("Screen - Fuel - Show");
        City2017Stats.SendNewCustomEvent("Screen - Fuel - Show", "Fuel", City2017CarSettings.GetFuel());
        City2017Stats.SendNewCustomEvent("Screen - Fuel - Show - Wallet", "Wallet", City2017DataStore.GetWallet());

        cameraInside = City2017CameraMenager.CameraInside();
        if (cameraInside)
        {
            City2017CameraMenager.SetNextCamera();
        }
        InitFuel();
        Reset();
        ShowPanel();
    }

    /// <summary>
    /// Exit is offered and Pay is hidden until StartFuel begins pumping, which swaps them.
    /// </summary>
    public void ShowPanel()
    {
        panelPayButton.SetActive(false);
        panelExitButton.SetActive(true);
        panel.SetActive(true);
    }

    public void HidePanel()
    {
        panel.SetActive(false);
    }

    public void PayClick()
    {
        City2017Stats.SendNewEvent("Screen - Fuel - PayClick");

        City2017SoundManager.PlayButtonSound1();
        HidePanel();
        ShowSummary();
    }

    /// <summary>
    /// Leaving without the summary never runs ShowSummary's upward tween, so this line moves the
    /// banner back up at once by the amount Reset lowered it.
    /// </summary>
    public void ExitClick()
    {
        City2017Stats.SendNewEvent("Screen - Fuel - ExitClick");

        City2017SoundManager.PlayButtonSound1();
        HidePanel();
        bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, (bottomBanner.transform.position.y) + (135f * Screen.currentResolution.height / 540f), 0);
        City2017GameCore.StartRefuelingPump();
        if (cameraInside)
        {
            City2017CameraMenager.SetNextCamera();
        }
    }

    #region Summary

    /// <summary>
    /// Summary timeline: banner slide 1 s, back fade 0.5 s, left panel from 0.5 s, centre panel
    /// dropping from 20 px above the screen top to yPosition, lines at 1.0 and 1.5 s, buttons at
    /// 1.2 and 1.7 s. The bonus panel joins only when either ad type is available.
    /// </summary>
    public void ShowSummary()
    {
        City2017GameCore.Hide3dPhone();
        walletLabel.SetActive(true);
        leftPanel.SetActive(true);
        centerPanel.SetActive(true);
        price = bill;
        // N0 adds group separators and no decimals, so a bill of 1250 shows as "-$1,250".
        priceText.text = "-$" + string.Format("{0:N0}", price);

        bottomBanner.transform.DOMove(new Vector3(bottomBanner.transform.position.x, (bottomBanner.transform.position.y) + (135f * Screen.currentResolution.height / 540f), 0), 1).SetEase(Ease.OutQuint);
        backImage.CrossFadeAlpha(1f, 0.5f, false);
        leftPanel.transform.DOScale(new Vector3(0.25f, 0.25f, 1), 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);

        centerPanel.GetComponent<GUIMove>().SetData(new Vector2(centerPanel.transform.position.x, Screen.currentResolution.height + 20), new Vector2(centerPanel.transform.position.x, yPosition), 0.5f, 0.5f);

        payButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1f).SetEase(Ease.OutBack);
        playAdButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);
        payButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.2f).SetEase(Ease.OutBack);
        playAdButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.7f).SetEase(Ease.OutBack);
        
        if (City2017ADS.AdsRewardedIsAvailable() || City2017ADS.AdsIsAvailable())
        {
            City2017Stats.SendNewEvent("Screen - Fuel - AdsIsAvailable");
            ShowBonus();
        }
    }

   /// <summary>
   /// After the wait, shows the right panel and slides it from 20 px above the screen top to
   /// yPosition with no extra delay.
   /// </summary>
   IEnumerator StartShowBonusAnimation(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rightPanel.SetActive(true);
        rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20), new Vector2(rightPanel.transform.position.x, yPosition), 0.5f, 0f);
    }

    void ShowBonus()
    {
        // The bonus panel arrives 1 second after ShowSummary starts, together with the first
        // button line.
        StartCoroutine("StartShowBonusAnimation", 1.0f);
    }

    void HideBonus()
    {
        // Slides the panel from where it is to 20 px above the screen top; the panel stays active.
        rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, rightPanel.transform.position.y), new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20), 0.5f, 0f);
    }

    #endregion Summary

    public void Hide()
    {
        gameObject.SetActive(false);
        if (cameraInside)
        {
            City2017CameraMenager.SetNextCamera();
        }
    }

    #region Event

    /// <summary>
    /// Charges the price frozen by ShowSummary, starts the pump, closes the screen and saves the
    /// fuel level.
    /// </summary>
    public void ClickPay()
    {
        Debug.Log("ClickPay");


        City2017Stats.SendNewEvent("Screen - Fuel - ClickPay");
        City2017Stats.SendNewCustomEvent("Screen - Fuel - ClickPay", "Bill", price);
        City2017Stats.SendNewCustomEvent("Screen - Fuel - ClickPay - Wallet", "Wallet", City2017DataStore.GetWallet());

        City2017AdManager.TickCounter("Fuel");
        City2017DataStore.SpendMoney(price);
        City2017GameCore.StartRefuelingPump();
        Hide();
        City2017SoundManager.PlayButtonSound1();
        City2017DataStore.SaveFuel();
    }

    /// <summary>
    /// The bonus route sends the right panel away and tries an ad instead of charging the bill.
    /// </summary>
    public void ExtraClick()
    {
        City2017Stats.SendNewEvent("Screen - Fuel - ExtraClick");
        City2017Stats.SendNewCustomEvent("Screen - Fuel - ExtraClick", "Bill", price);
        City2017Stats.SendNewCustomEvent("Screen - Fuel - ExtraClick - Wallet", "Wallet", City2017DataStore.GetWallet());

        Debug.Log("ExtraClick");
        HideBonus();
        ShowBonusAds();
        City2017SoundManager.PlayButtonSound1();
    }

    #endregion Event

    #region Ads

    /// <summary>
    /// Rewarded ads come first, and the refuel waits for RewardedAdComplete. A plain ad refuels and
    /// closes at once. In neither case is money spent. If no ad is ready, the event is only logged
    /// and the summary stays open.
    /// </summary>
    public void ShowBonusAds()
    {   
        Debug.Log("ShowBonusAds");
        if (City2017ADS.AdsRewardedIsAvailable())
        {
            City2017ADS.RewardedAdsStartShow += RewardedAdsStartShow;
            City2017ADS.RewardedAdComplete += RewardedAdComplete;
            City2017ADS.RewardedAdInComplete += RewardedAdInComplete;
            City2017ADS.ShowFullScreenRewardedAd("Screen - Fuel");
            City2017Stats.SendNewEvent("Screen - Fuel - ShowBonusAds - AdsRewardedIsAvailable");
        }
        else if (City2017ADS.AdsIsAvailable())
        {
            City2017ADS.ShowFullScreenAd("Screen - Fuel");
            City2017GameCore.StartRefuelingPump();
            Hide();
            City2017DataStore.SaveFuel();
            City2017Stats.SendNewEvent("Screen - Fuel - ShowBonusAds - AdsIsAvailable");
        }
        else
        {
            City2017Stats.SendNewEvent("Screen - Fuel - ShowBonusAds - NoAdsIsAvailable");
        }
    }

    void RewardedAdsStartShow()
    {
        Debug.Log("RewardedAdsStartShow");
        City2017Stats.SendNewEvent("Screen - Fuel - RewardedAdsStartShow");
    }

    /// <summary>
    /// Both handlers remove all three subscriptions, so showing another rewarded ad later does not
    /// call them twice. A completed view refuels and closes without SpendMoney.
    /// </summary>
    void RewardedAdComplete()
    {
        Debug.Log("RewardedAdComplete");
        City2017Stats.SendNewEvent("Screen - Fuel - RewardedAdComplete");
        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;

        City2017GameCore.StartRefuelingPump();
        Hide();
        City2017DataStore.SaveFuel();

    }

    /// <summary>
    /// An unfinished view only unsubscribes, so no refuel happens and the screen stays open.
    /// </summary>
    void RewardedAdInComplete()
    {
        Debug.Log("RewardedAdInComplete");
        City2017Stats.SendNewEvent("Screen - Fuel - RewardedAdInComplete");
        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
    }
    #endregion Ads

    #region Fuel

    /// <summary>
    /// The free space is max minus current: a max of 50 and current 30 gives 20. A full tank gives
    /// 0, which is raised to 1 so that FixedUpdate always has a reachable limit.
    /// </summary>
    void InitFuel()
    {
        fuelFuled = 0;
        maxFuel = 0;
        startFuel = 0;
        bill = 0;
        fuelDisplay.SetValue(0);
        moneyDisplay.SetValue(0);
        startFuel = City2017CarSettings.GetFuel();
        maxFuel = City2017CarSettings.GetMaxFuel() - City2017CarSettings.GetFuel();
        if (maxFuel < 1) maxFuel = 1;
        fuelIsMax = false;
    }


    public void StartFuel()
    {
        

        // Pressing again while pumping, or after the tank is full, only plays the end sound.
        if (!fuelIsMax && !fuelIsActive)
        {  
            fuelIsActive = true;
            City2017SoundManager.PlayFuelPompSound();
            panelPayButton.SetActive(true);
            panelExitButton.SetActive(false);
        }
        else City2017SoundManager.PlayFuelEndSound();
    }


    public void StopFuel()
    {
        fuelIsActive = false;
        City2017SoundManager.StopFuelPompSound();
    }


    /// <summary>
    /// Runs on the physics step. Time.deltaTime there is the fixed step, so the pumping rate does
    /// not depend on frame rate.
    /// </summary>
    public void FixedUpdate()
    {
        if (fuelIsActive && !fuelIsMax)
        {
            // Adds 0.0015 divided by the step: with a 0.02 s step that is 0.075 per step, or 3.75
            // units per second.
            fuelFuled += (0.0015f / Time.deltaTime);

            // The first pumping step jumps straight to 1, so at least one whole unit is billed.
            if (fuelFuled < 1) fuelFuled = 1;
            if (fuelFuled >= maxFuel)
            {
                City2017SoundManager.PlayFuelEndSound();
                fuelFuled = maxFuel;
                fuelIsMax = true;
                StopFuel();
            }

            // Units are truncated before pricing: 7.9 units at price 2 bills 14.
            bill = ((int)fuelFuled) * City2017RemoteSettings.FuelPrice;

            if (bill > 999) bill = 999;

            fuelDisplay.SetValue((int)fuelFuled);
            moneyDisplay.SetValue((int)bill);

            // Sets the tank fraction from the start level plus the pumped amount: a start of 30,
            // 20 pumped and a max of 50 gives 1.0.
            City2017CarSettings.SetFuelPercent((startFuel + fuelFuled) / (City2017CarSettings.GetMaxFuel()));
        }
    }

    #endregion Fuel
}
