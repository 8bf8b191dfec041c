/*
 * Service screen that charges for restoring the car and offers a free fix through ads. Show logs
 * stats, resets panels to a hidden, zero-scale state, then ShowSummary computes the bill and
 * animates the panels in with staggered DOTween delays. It also schedules the close button and,
 * when any ad is available, slides in the bonus panel after one second. PayClick, or a completed
 * ad through ShowBonusAds, ends in Pay, which sets the car condition, charges unless free, and
 * covers the screen with backImage. The repair starts while the screen is covered and the screen
 * hides when it uncovers. price is the state shared between ShowSummary and the paying methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017GUIService : MonoBehaviour
{
    [SerializeField]
    private GameObject leftPanel;
    [SerializeField]
    private GameObject centerPanel;
    [SerializeField]
    private GameObject rightPanel;
    [SerializeField]
    private GameObject bottomBanner;

    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject iconBack;
    [SerializeField]
    private GameObject payButton;
    [SerializeField]
    private GameObject payButtonLine;
    [SerializeField]
    private GameObject playAdButton;
    [SerializeField]
    private GameObject playAdButtonLine;
    [SerializeField]
    private GameObject walletLabel;
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Image backImage;
    [SerializeField]
    private Text priceText;

    /// <summary>
    /// Set only by ShowSummary through GetBill; Pay and ClickPay charge this value, so ShowSummary
    /// must run first.
    /// </summary>
    private float price;
    /// <summary>
    /// Read in Reset from the center panel's layout height before anything moves, then used as the
    /// target height for the sliding panels.
    /// </summary>
    private float yPosition;

    [SerializeField]
    private GameObject panelPayButton;
    [SerializeField]
    private GameObject panelExitButton;

    [SerializeField]
    private GameObject closeButton;

    [SerializeField]
    private City2017HUDDigitDisplay moneyDisplay;

    [SerializeField]
    private City2017HUDDigitDisplay fuelDisplay;
    [SerializeField]
    private City2017HUDDigitDisplay fuelPriceDisplay;

    /// <summary>
    /// Hide switches to the next camera only when this is true.
    /// </summary>
    private bool cameraInside;

    // Use this for initialization
    void Start()
    {
        // The screen stays inactive until Show.
        gameObject.SetActive(false);
    }

    
    // Update is called once per frame
    void Update()
    {
    }

    private void Reset()
    {
        yPosition = centerPanel.transform.position.y;
        closeButton.SetActive(false);
        // A zero-duration DOFade sets the image alpha at once, while CrossFadeAlpha below zeroes
        // the separate canvas renderer alpha. The image therefore stays invisible until
        // ShowSummary cross-fades it to 1.
        backImage.DOFade(0.69803923f, 0);
        walletLabel.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        // Pushed down by 135 times height over 540 (270 px at 1080), and ShowSummary tweens it
        // back up by the same amount.
        bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y - 135f * Screen.currentResolution.height / 540f, 0);

        backImage.CrossFadeAlpha(0, 0, false);
        // Zero scale lets the DOScale tweens in ShowSummary grow these from nothing, and the lines
        // below zero only Y, so they grow vertically.
        leftPanel.transform.localScale = new Vector3(0, 0, 1);
        payButton.transform.localScale = new Vector3(0, 0, 1);
        playAdButton.transform.localScale = new Vector3(0, 0, 1);
        
        payButtonLine.transform.localScale = new Vector3(1, 0, 1);
        playAdButtonLine.transform.localScale = new Vector3(1, 0, 1);

        bottomBanner.SetActive(true);
        walletLabel.SetActive(false);
        leftPanel.SetActive(false);
        centerPanel.SetActive(false);
        rightPanel.SetActive(false);

    }

    public void Show()
    {
        City2017Stats.SendNewEvent("Screen - Service - Show");
        City2017Stats.SendNewCustomEvent("Screen - Service - Show - Wallet", "Wallet", City2017DataStore.GetWallet());

        Reset();
        ShowSummary();        
    }

    #region SHOW_HIDE_PANEL

    public void ShowPanel()
    {
        // This path shows only the exit button on the panel.
        panelPayButton.SetActive(false);
        panelExitButton.SetActive(true);

        panel.SetActive(true);
    }

    public void HidePanel()
    {
        panel.SetActive(false);
    }

    #endregion


    public void PayClick()
    {
        City2017SoundManager.PlayButtonSound1();
        City2017AdManager.TickCounter("Service");
        Pay(false);
    }

    /// <summary>
    /// free is true on the ad paths, which skips SpendMoney; every path still sets the condition
    /// and plays the repair sound.
    /// </summary>
    private void Pay(bool free)
    {
        walletLabel.SetActive(false);
        leftPanel.SetActive(false);
        centerPanel.SetActive(false);
        rightPanel.SetActive(false);
        bottomBanner.SetActive(false);
        closeButton.SetActive(false);
        // Stops the close button scheduled in ShowSummary at 2.2 s from appearing after the screen
        // has been left.
        CancelInvoke("ShowCloseButton");

        City2017CarSettings.SetConditionPercent(1f);

        if (!free)
        {
            City2017DataStore.SpendMoney(price);
        }

        backImage.DOFade(1, 0.5f);

        City2017SoundManager.PlayGarageRepair();

        // The first fade covers the screen in 0.5 s. This tween waits 1.5 s, then OnStart runs
        // ShowCar behind full cover, and it fades out over 0.5 s and calls Hide at 2.0 s.
        backImage.DOFade(0, 0.5f).SetDelay(1.5f).OnStart(ShowCar).OnComplete(Hide);
    }

    private void ShowCar()
    {
        HideAfterRepair();
        City2017GameCore.StartRepairCar();
    }

    public void ExitClick()
    {
        City2017Stats.SendNewEvent("Screen - Service - ExitClick");

        City2017AdManager.TickCounter("Service");

        walletLabel.SetActive(false);
        leftPanel.SetActive(false);
        centerPanel.SetActive(false);
        rightPanel.SetActive(false);
        bottomBanner.SetActive(false);
        closeButton.SetActive(false);
        CancelInvoke("ShowCloseButton");

        backImage.DOFade(1, 0.5f);

        // Same cover sequence with a 0.5 s wait, so Hide runs at 1.0 s, with no charge and no
        // condition change.
        backImage.DOFade(0, 0.5f).SetDelay(0.5f).OnStart(ShowCar).OnComplete(Hide);
    }

    private void HideAfterRepair()
    {
        City2017GameCore.EndCarService();
        City2017GameplayMenager.UnblockCar();
    }

    /// <summary>
    /// The bill is the missing condition times 5, with a floor of 50. With max 100 and condition 80
    /// it is 100, while condition 95 gives 25, raised to 50, so even a full car is billed 50.
    /// </summary>
    private float GetBill()
    {
        float bill;
        bill = City2017CarSettings.GetMaxCondition() - City2017CarSettings.GetCondition();
        bill *= 5;

        if (bill < 50)
        {
            bill = 50;
        }

        return bill;
    }

    #region BANNER_ANIMATION
    public void ShowSummary()
    {

        City2017GameCore.Hide3dPhone();
        walletLabel.SetActive(true);
        leftPanel.SetActive(true);
        centerPanel.SetActive(true);

        price = GetBill();
        // N0 groups thousands with no decimals, so 1234 becomes "-$1,234".
        priceText.text = "-$" + string.Format("{0:N0}", price);

        // The target is computed from the banner's current position, which Reset has just pushed
        // down, so the banner returns to its layout height over 1 s.
        bottomBanner.transform.DOMove(new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y + 135f * Screen.currentResolution.height / 540f, 0), 1).SetEase(Ease.OutQuint);
        backImage.CrossFadeAlpha(1, 0.5f, false);

        leftPanel.transform.DOScale(new Vector3(0.25f, 0.25f, 1), 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);
        // The panel moves from 20 px above the screen top down to yPosition.
        centerPanel.GetComponent<GUIMove>().SetData(new Vector2(centerPanel.transform.position.x, Screen.currentResolution.height + 20f), new Vector2(centerPanel.transform.position.x, yPosition), 0.5f, 0.5f, true);

        // Staggered timing: the lines grow at 1.0 s and 1.5 s, the buttons at 1.2 s and 1.7 s, and
        // the close button appears at 2.2 s.
        payButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1f).SetEase(Ease.OutBack);
        playAdButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);

        payButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.2f).SetEase(Ease.OutBack);
        playAdButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.7f).SetEase(Ease.OutBack);

        Invoke("ShowCloseButton", 2.2f);

        // Either ad type is enough to offer the bonus panel.
        if (City2017ADS.AdsRewardedIsAvailable() || City2017ADS.AdsIsAvailable())
        {
            City2017Stats.SendNewEvent("Screen - Service - AdsIsAvailable");
            ShowBonus();
        }
    }

    private IEnumerator StartShowBonusAnimation(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rightPanel.SetActive(true);
        rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20f), new Vector2(rightPanel.transform.position.x, yPosition), 0.5f, 0f, true);
    }

    private void ShowBonus()
    {
        // Starts the coroutine by name with 1f as waitTime, so the bonus panel slides in one
        // second later.
        StartCoroutine("StartShowBonusAnimation", 1f);
    }

    private void HideBonus()
    {
        // Slides the bonus panel from where it is now back above the screen top.
        rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, rightPanel.transform.position.y), new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20f), 0.5f, 0f, true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        if (cameraInside)
        {
            City2017CameraMenager.SetNextCamera();
        }
    }

    #endregion

    /// <summary>
    /// Charges the same price from GetBill, starts the refuel pump, and saves fuel; it doesn't go
    /// through Pay or the cover fade.
    /// </summary>
    public void ClickPay()
    {
        Debug.Log("ClickPay");

        City2017DataStore.SpendMoney(price);
        City2017GameCore.StartRefuelingPump();
        Hide();
        City2017SoundManager.PlayButtonSound1();

        City2017DataStore.SaveFuel();
        City2017Stats.SendNewEvent("Screen - Service - ClickPay");
        City2017Stats.SendNewCustomEvent("Screen - Service - ClickPay", "Bill", price);
        // Logged after SpendMoney, so it reports the wallet already reduced by price.
        City2017Stats.SendNewCustomEvent("Screen - Service - ClickPay - Wallet", "Wallet", City2017DataStore.GetWallet());
    }

    public void ExtraClick()
    {
        Debug.Log("ExtraClick");

        HideBonus();
        ShowBonusAds();
        City2017SoundManager.PlayButtonSound1();

        City2017Stats.SendNewEvent("Screen - Service - ExtraClick");
        City2017Stats.SendNewCustomEvent("Screen - Service - ExtraClick", "Bill", price);
        City2017Stats.SendNewCustomEvent("Screen - Service - ClickPay - Wallet", "Wallet", City2017DataStore.GetWallet());
    }

    public void ShowBonusAds()
    {

        Debug.Log("ShowBonusAds");

        if (City2017ADS.AdsRewardedIsAvailable())
        {
            // Subscribed just before the ad is shown. Both the complete and incomplete handlers
            // remove all three, so repeated visits don't stack handlers.
            City2017ADS.RewardedAdsStartShow += RewardedAdsStartShow;
            City2017ADS.RewardedAdComplete += RewardedAdComplete;
            City2017ADS.RewardedAdInComplete += RewardedAdInComplete;

            City2017ADS.ShowFullScreenRewardedAd("Screen - Service");
            City2017Stats.SendNewEvent("Screen - Service - ShowBonusAds - AdsRewardedIsAvailable ");
        }
        else if (City2017ADS.AdsIsAvailable())
        {
            City2017ADS.ShowFullScreenAd("Screen - Service");
            City2017Stats.SendNewEvent("Screen - Service - ShowBonusAds - AdsIsAvailable ");
            // With a full-screen ad, the free fix is granted right after ShowFullScreenAd is
            // called, without waiting for any ad callback.
            Pay(true);
        }
        else
        {
            City2017Stats.SendNewEvent("Screen - Service - ShowBonusAds - NoAdsIsAvailable ");
        }

    }       // ShowBonusAds()

    private void RewardedAdsStartShow()
    {
        Debug.Log("RewardedAdsStartShow");
        City2017Stats.SendNewEvent("Screen - Service - RewardedAdsStartShow");
    }

    private void RewardedAdComplete()
    {
        Debug.Log("RewardedAdComplete");
        City2017Stats.SendNewEvent("Screen - Service - RewardedAdComplete");

        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;

        // A finished rewarded ad grants the fix without charging.
        Pay(true);
    }       // RewardedAdComplete()

    private void RewardedAdInComplete()
    {
        Debug.Log("RewardedAdInComplete");
        City2017Stats.SendNewEvent("Screen - Service - RewardedAdInComplete");

        City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
        City2017ADS.RewardedAdComplete -= RewardedAdComplete;
        City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
    }     // RewardedAdInComplete()

    /// <summary>
    /// Called by name through Invoke from ShowSummary, and cancelled by Pay and ExitClick.
    /// </summary>
    private void ShowCloseButton()
    {
        closeButton.SetActive(true);
    }

}
