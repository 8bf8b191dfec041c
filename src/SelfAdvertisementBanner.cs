/*
 * Shows a banner image on a Button and records show and click events through City2017Stats. While
 * the real banner isn't ready, Init sets up the fake banner once. When SelfAdvertisement reports
 * it ready, Init switches to the real sprite and data, and later calls only log another show. A
 * click opens the store page named by the banner's gameURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelfAdvertisementBanner : MonoBehaviour {

    public SelfAdvertisementBannerType type;
    public SelfAdvertisementBannerPosition position;
    public SelfAdvertisementBannerScreen screen;

    public Image imageSptrite;

    SelfAdvertisementDownloader bannerData;

    /// <summary>
    /// initComplete marks the real banner as installed; fakeInitComplete marks the fallback as
    /// installed, which still lets a later Init upgrade to the real one.
    /// </summary>
    bool initComplete = false;
    bool fakeInitComplete = false;

    public void Init(){
        if(initComplete){
            if(bannerData){
                Debug.Log("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
                City2017Stats.SendNewEvent("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
            }else{
                Debug.Log("Banner - Show - " + screen.ToString());
                City2017Stats.SendNewEvent("Banner - Show - " + screen.ToString());
            }
            return;
        }
        // On repeat calls after the fake setup, a show event is sent here; if the real banner has
        // since become ready, the block below sends a second one for it.
        if(fakeInitComplete){
            City2017Stats.SendNewEvent("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
        }
        if(SelfAdvertisement.BannerIsReady()){
            initComplete = true;
            imageSptrite = GetComponent<Image>();
            // Listeners are cleared first so that repeated setup leaves only one click handler.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(BannerOnClick);
            imageSptrite.sprite = SelfAdvertisement.GetBannerSprite();
            bannerData = SelfAdvertisement.GetBannerSettings();

            Debug.Log("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
            City2017Stats.SendNewEvent("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
        }else{
            if(!fakeInitComplete){
                fakeInitComplete = true;
                imageSptrite = GetComponent<Image>();
                imageSptrite.sprite = SelfAdvertisement.GetBannerSprite();
                bannerData = SelfAdvertisement.GetBannerSettings();
                GetComponent<Button>().onClick.RemoveAllListeners();
                GetComponent<Button>().onClick.AddListener(BannerOnClick);

                City2017Stats.SendNewEvent("Banner - Show - " + screen.ToString() + " - " + bannerData.name + " - " + bannerData.version);
            }
        }
    }		
	void BannerOnClick() {
		Debug.Log("Banner - Click - " + screen.ToString() + " - " + bannerData.gameName + " - " + bannerData.name + " - " + bannerData.version);
		City2017Stats.SendNewEvent("Banner - Click - " + screen.ToString() + " - " + bannerData.gameName + " - " + bannerData.name + " - " + bannerData.version);
	
        // gameURL serves as the store package id in the details link.
        string url = "market://details?id=" +  bannerData.gameURL;
        Application.OpenURL(url);
    }
}
