/*
 * Singleton that drives the self-advertisement flow: the first instance to Init fetches the remote
 * settings, copies the banner fields into the banner downloader and starts the image download.
 * Static getters serve the real banner once its image is ready and fall back to fakeBanner until
 * then.
 */
using UnityEngine;
using DG.Tweening;

public class SelfAdvertisement : MonoBehaviour {

	public SelfAdvertisementDownloader banner;
	public SelfAdvertisementDownloader fakeBanner;

	public SelfAdvertisementSettings settings;
    
	static SelfAdvertisement INSTANCE;

	public string projectName = string.Empty;

	void Awake(){
		Init();
	}

	public void Init(){
		// Later instances leave INSTANCE as it is and register no handler, so the settings are
		// fetched only once.
		if(INSTANCE == null){
			INSTANCE = this;
			INSTANCE.projectName = GetGameName();
			settings.DownloadComplete += new SelfAdvertisementSettings.adsSettingsDelegate (SettingsDownloadComplete);
			settings.Download();	
		}
	}

	string GetGameName(){
		string result = "Error";
		// Any identifier not listed yields "Error".
		switch(Application.identifier){
		    case "com.dordavik.bus.simulator": result = "Bus1"; break;
		    case "com.dordavik.taxi.simulator": result = "Taxi1"; break;
		    case "com.dordavik.taxi.two": result = "Taxi2"; break;
		}
		return result;
	}

	public static bool BannerIsReady(){
		if(!INSTANCE){
			return false;
		}
		return INSTANCE.banner.BannerIsReady();
	}
	public static Texture GetBannerTexture(){
		if(!INSTANCE){
			return null;
		}
		return INSTANCE.banner.GetTexture();
	}

	public static Sprite GetBannerSprite(){
		if(!INSTANCE){			
			return null;
		}
		if(!BannerIsReady()){
			return INSTANCE.fakeBanner.GetSprite();
		}
		return INSTANCE.banner.GetSprite();
	}
	
	/// <summary>
	/// Runs only after the settings parsed with the expected header; banner.Download is
	/// asynchronous, so BannerIsReady stays false until that coroutine succeeds.
	/// </summary>
	void SettingsDownloadComplete(){
		Debug.Log("SettingsDownloadComplete");
		SelfAdvertisementBannerSettings bannerSettings = settings.GetBannerSettings();

		banner.imageURL = bannerSettings.image_url;
		banner.gameURL = bannerSettings.game_url;
		banner.gameName = bannerSettings.game_name;
		banner.name = bannerSettings.name;
		banner.version = bannerSettings.version;
		banner.type = bannerSettings.type;
		banner.Download();
	}

	public static SelfAdvertisementDownloader GetBannerSettings(){
		if(!BannerIsReady()){
			return INSTANCE.fakeBanner;
		}else{
			return INSTANCE.banner;
		}		
	}

}
