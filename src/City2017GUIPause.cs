/*
 * Pause screen, inactive from Start until Show is called, with the wallet label kept only for
 * engine V2. Show initializes the self-ad banner, activates the screen, writes the wallet, and
 * logs a stats event. Reset moves the label up and the banner down, and Show then moves them back
 * by the same amounts at once, so both end where they started. The rewarded-ad handlers fix the
 * car according to its status, then hide the screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class City2017GUIPause : MonoBehaviour
{
    [SerializeField]
    private GameObject bottomBanner;
    [SerializeField]
    private GameObject walletLabel;
    [SerializeField]
    private Image backImage;

    private float price;
    private float yPosition;

    [SerializeField]
    private City2017CameraCullDistanceManager cullDistanceManager;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            walletLabel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Reset()
    {
        // Offsets scale with screen height over 540: a 1080-high display gives 120 px for the
        // label and 270 px for the banner.
        walletLabel.transform.position = new Vector3(walletLabel.transform.position.x, walletLabel.transform.position.y + 60f * Screen.currentResolution.height / 540f, 0);
        // The format groups thousands, so 12345 becomes "$ 12,345".
        walletLabel.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y - 135f * Screen.currentResolution.height / 540f, 0);
    }

    public void Show()
    {
        // The banner is initialized before the screen is activated.
        bottomBanner.GetComponent<SelfAdvertisementBanner>().Init();
        gameObject.SetActive(true);
        Reset();

        City2017Stats.SendNewEvent("Screen - Pause - Show");

        walletLabel.transform.position = new Vector3(walletLabel.transform.position.x, walletLabel.transform.position.y - 60f * Screen.currentResolution.height / 540f, 0);
        bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y + 135f * Screen.currentResolution.height / 540f, 0);

    }

    public void Hide()
    {
        City2017Stats.SendNewEvent("Screen - Pause - Hide");

        gameObject.SetActive(false);

    }

    private void RewardedAdsStartShow()
    {
        Debug.Log("RewardedAdsStartShow");
    }

    private void RewardedAdComplete()
    {
        Debug.Log("RewardedAdComplete");

        // Each check re-reads the car status after the previous action, so the branches are tested
        // in order, not as exclusive cases.
        if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel)
        {
            City2017GameCore.RefuelCar(true);
        }

        if (City2017CarSettings.GetCarStatus() == CarStatus.Broken)
        {
            City2017GameCore.RepairCar(true);
        }

        if (City2017CarSettings.GetCarStatus() == CarStatus.Water)
        {
            City2017GameCore.RepairCar(true);
            // In the water case the car is repaired, moved back to its start position, and
            // City2017Water.Unlock is called.
            City2017CarRespawn.RespawnOnStartPosition();
            City2017Water.Unlock();
        }


        Hide();
    }

    private void RewardedAdInComplete()
    {
        Debug.Log("RewardedAdInComplete");

        if (City2017ADS.AdsRewardedIsAvailable() || City2017ADS.AdsIsAvailable())
        {
        }
    }

    public void GoToGooglePlay()
    {
        Debug.Log("GoToGooglePlay " + City2017SelfAds.GetBottomBannerGameURL());
        City2017Stats.SendNewEvent("Screen - Pause - Banner - Press: " + City2017SelfAds.GetBottomBannerCodeName());
        // Opens the URL from City2017SelfAds after logging the banner's code name.
        Application.OpenURL(City2017SelfAds.GetBottomBannerGameURL());

    }

}
