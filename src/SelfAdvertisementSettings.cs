/*
 * Fetches the banner settings as one star-separated text record and raises DownloadComplete once
 * they parse. Only a response whose first field is "Banner_Settings" is accepted; any other
 * response, or a network error, leaves settingsIsOk false and raises no event.
 */
using UnityEngine;
using System.Collections;

public class SelfAdvertisementSettings : MonoBehaviour {


	public delegate void adsSettingsDelegate();
	public event adsSettingsDelegate DownloadComplete;


	bool settingsIsOk = false;

	string settingsUrl = "http://seltelio.com/sa/banner";
	string imageUrl = "http://seltelio.com/_selfb/smart/images/";

	SelfAdvertisementBannerSettings bannerSettings;

	public void Download(){
		StartCoroutine("GetConfiguration");
	}
	IEnumerator GetConfiguration() {
		string url = WWW.EscapeURL(settingsUrl);

		using (WWW www = new WWW(settingsUrl))
		{
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				string data = www.text;
				// Expected layout is header*game_url*game_name*name*version*type*image_url, seven
				// fields in all.
				string[] args = data.Split('*');
				Debug.Log("Banner Settings param: " + data);
				if(args[0]=="Banner_Settings"){
					settingsIsOk = true;
					// Parsing comes before the event so that handlers calling GetBannerSettings
					// get the filled record.
					ParseSettingsData(data);
					if(DownloadComplete!=null){
						DownloadComplete();
					}					
				}
			}else{
				Debug.Log("Banner Settings Error: " + www.error);
			}
		}
	}

	void ParseSettingsData(string data){
		string[] args = data.Split('*');
		string game_url 	= args[1];
		string game_name 	= args[2];
		string name 		= args[3];
		string ver			= args[4];
		string type 		= args[5];
		string img_url 		= args[6];

		bannerSettings = new SelfAdvertisementBannerSettings();

		bannerSettings.game_url = game_url;
		bannerSettings.game_name = game_name;
		bannerSettings.name = name;
		bannerSettings.version = ver;
		bannerSettings.type = type;
		bannerSettings.image_url = img_url;
	}

	public SelfAdvertisementBannerSettings GetBannerSettings(){
		return bannerSettings;
	}

	public bool IsOk(){
		return settingsIsOk;
	}
	
}
