/*
 * Downloads a banner image from imageURL in a coroutine and, on success, turns it into a DXT1
 * texture and a centred full-size sprite, then sets isReady. The other public fields only carry
 * banner metadata copied in by SelfAdvertisement.
 */
using UnityEngine;
using System.Collections;

public class SelfAdvertisementDownloader : MonoBehaviour {

	public Texture2D texture;
	public Sprite sprite;

	public string imageURL;

    public string gameURL;
    public string gameName;

	public string name;
    public string version;
    public string type;

	public bool isReady = false;
	
	public void Download(){
		StartCoroutine("GetConfiguration");
	}
	IEnumerator GetConfiguration() {
		string url = WWW.EscapeURL(imageURL);

		using (WWW www = new WWW(imageURL))
		{
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				Texture2D image = www.texture;
				texture = new Texture2D(image.width, image.height, TextureFormat.DXT1, false);
				www.LoadImageIntoTexture(texture);
				// The texture decoded by WWW is destroyed once its pixels are loaded into the new
				// texture.
				Destroy(image);
				sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f));
				isReady = true;
			}else{
				Debug.Log("Banner Error: " + www.error);
			}
		}
	}

	public Texture GetTexture(){
		return texture;
	}
	public Sprite GetSprite(){
		return sprite;
	}
	public bool BannerIsReady(){
		return isReady;
	}
}
