/*
 * Fades a button's background, caption and optional icon in and out with DOTween. Init caches the
 * Image and Text components once, hides the objects and records the background's designed alpha.
 * Show then makes everything transparent and fades the background back to that alpha, and the
 * caption and icon to full opacity, each after its own delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonIcon : MonoBehaviour {

	public GameObject icon;
	public GameObject caption;
	public GameObject background;
	
	Image iconImage;
	Image backgroundImage;
	Text captionText;

	float backgroundImageAlpha = 1f;

	public float backgroundTime;
	public float backgroundDelay;

	public float elementsTime;
	public float elementsDelay;



	void Awake(){
		Init();
	}
	
	void Init(){
		// backgroundImage doubles as the done-once flag, so Show can call Init before Awake has
		// run without repeating the lookups.
		if(backgroundImage){ return; }
		if(icon){
			iconImage = icon.GetComponent<Image>();
			icon.SetActive(false);
		}
		backgroundImage = background.GetComponent<Image>();
		background.SetActive(false);
		captionText = caption.GetComponent<Text>();
		caption.SetActive(false);

		// Read before any fade touches it, so a background authored at 0.6 alpha fades back to 0.6
		// rather than to 1.
		backgroundImageAlpha = backgroundImage.color.a;
	}

	public void Show(){

		Init();
		Reset();

		background.SetActive(true);
		backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0);
		backgroundImage.DOFade(backgroundImageAlpha, backgroundTime).SetDelay(backgroundDelay);
		
		caption.SetActive(true);
		captionText.DOFade(1, elementsTime).SetDelay(elementsDelay);
		
		if(icon){
			icon.SetActive(true);
			iconImage.DOFade(1, elementsTime).SetDelay(elementsDelay);
		}
	}

	public void Hide(){
		// Hide fades every element over backgroundTime with no delay and leaves the objects
		// active.
		backgroundImage.DOFade(0, backgroundTime);
		captionText.DOFade(0, backgroundTime);
		if(icon){
			iconImage.DOFade(0, backgroundTime);
		}
	}

	public void Reset(){
		if(backgroundImage){
			backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0);
		}
		if(captionText){
			captionText.color = new Color(captionText.color.r, captionText.color.g, captionText.color.b, 0);
		}
		
		if(icon){
			iconImage.DOFade(0, 0f);
		}
	}
}
