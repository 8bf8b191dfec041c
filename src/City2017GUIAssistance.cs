/*
 * Runs the assistance screen for a car that has run out of fuel, broken down or gone into water.
 * Show first calls Reset to put every animated part at its hidden start, fills in the price,
 * caption, wallet and banner, then staggers DOTween and GUIMove animations so the parts arrive one
 * by one. Paying goes through ClickPay, while the ad button goes through ExtraClick to
 * ShowBonusAds, and a rewarded ad reports back through three event handlers. Every branch reads
 * the car status at the moment it runs, and each path that restores the car ends in Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class City2017GUIAssistance : MonoBehaviour {
	[SerializeField] private GameObject leftPanel;
	[SerializeField] private GameObject centerPanel;
	[SerializeField] private GameObject rightPanel;
	[SerializeField] private GameObject bottomBanner;

	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject iconBack;
	[SerializeField] private GameObject payButton;
	[SerializeField] private GameObject payButtonLine;
	[SerializeField] private GameObject playAdButton;
	[SerializeField] private GameObject playAdButtonLine;
	[SerializeField] private GameObject walletLabel;

	[SerializeField] private Image backImage;

	[SerializeField] private Text priceText;
	[SerializeField] private Text captionText;

	private float price;

	/// <summary>
	/// Resting height of the center panel, read in Reset; both the center panel and the bonus panel
	/// slide down to this height.
	/// </summary>
	private float yPosition;

	void Start() {
		gameObject.SetActive(false);
	}

	void Update() {

	}

	/// <summary>
	/// Must run before the tweens in Show. The wallet and banner are moved relative to where they
	/// stand, so Reset pushes them away by the same amounts that Show brings them back. yPosition
	/// is also read here, before the center panel leaves its place.
	/// </summary>
	void Reset() {
		yPosition = centerPanel.transform.position.y;

		backImage.CrossFadeAlpha(0.0f, 0.0f, false);

		leftPanel.transform.localScale = new Vector3(0, 0, 1);
		payButton.transform.localScale = new Vector3(0, 0, 1);
		playAdButton.transform.localScale = new Vector3(0, 0, 1);

		payButtonLine.transform.localScale = new Vector3(1, 0, 1);
		playAdButtonLine.transform.localScale = new Vector3(1, 0, 1);

		// Offsets scale with screen height against a 540-pixel base: at 1080 pixels the wallet
		// rises 60 * 1080 / 540 = 120 units, and the banner below drops 135 * 1080 / 540 = 270.
		walletLabel.transform.position = new Vector3(walletLabel.transform.position.x, walletLabel.transform.position.y + 60.0f * Screen.currentResolution.height / 540.0f);
		walletLabel.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
		bottomBanner.transform.position = new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y - 135.0f * Screen.currentResolution.height / 540.0f);
	}

	/// <summary>
	/// Timeline after the call: the back fades in over 0 to 0.5 s, and the left panel and wallet
	/// move over 0.5 to 1 s. The pay line, pay button, ad line and ad button start at 1.0, 1.2, 1.5
	/// and 1.7 s for 0.5 s each, and the banner rises over the first second.
	/// </summary>
	public void Show(float price) {

		Reset();

		bottomBanner.GetComponent<Image>().sprite = City2017SelfAds.GetBottomBannerSprite();

		priceText.text = "-$" + string.Format("{0:N0}", price);

		// The three checks are separate ifs; with any other status the caption keeps whatever text
		// it had before.
		if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel) {
			captionText.text = "Refuel your car";

			City2017Stats.SendNewEvent("Screen - Assistance - Show - NoFuel");
		}
		if (City2017CarSettings.GetCarStatus() == CarStatus.Broken) {
			captionText.text = "Repair your car";

			City2017Stats.SendNewEvent("Screen - Assistance - Show - Broken");
		}
		if (City2017CarSettings.GetCarStatus() == CarStatus.Water) {
			captionText.text = "Repair your car";

			City2017Stats.SendNewEvent("Screen - Assistance - Show - Water");
		}

		backImage.CrossFadeAlpha(1.0f, 0.5f, false);

		leftPanel.transform.DOScale(new Vector3(0.25f, 0.25f, 1), 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);
		centerPanel.GetComponent<GUIMove>().SetData(new Vector2(centerPanel.transform.position.x, Screen.currentResolution.height + 20.0f), new Vector2(centerPanel.transform.position.x, yPosition), 0.5f, 0.5f, true);

		// The bonus panel is parked just above the top edge, so it stays out of view unless
		// ShowBonus brings it down.
		rightPanel.transform.position = new Vector3(rightPanel.transform.position.x, Screen.currentResolution.height + 20.0f, 0.0f);

		walletLabel.transform.DOMove(new Vector3(walletLabel.transform.position.x, walletLabel.transform.position.y - 60.0f * Screen.currentResolution.height / 540.0f, 0.0f), 0.5f).SetDelay(0.5f).SetEase(Ease.OutQuint);

		payButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1.0f).SetEase(Ease.OutBack);
		playAdButtonLine.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);
		payButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.2f).SetEase(Ease.OutBack);
		playAdButton.transform.DOScale(new Vector3(5, 5, 1), 0.5f).SetDelay(1.7f).SetEase(Ease.OutBack);
		bottomBanner.transform.DOMove(new Vector3(bottomBanner.transform.position.x, bottomBanner.transform.position.y + 135.0f * Screen.currentResolution.height / 540.0f, 0.0f), 1.0f).SetEase(Ease.OutQuint);

		if (City2017ADS.AdsRewardedIsAvailable() || City2017ADS.AdsIsAvailable()) {
			ShowBonus();
		}
	}

	IEnumerator StartShowBonusAnimation(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20.0f), new Vector2(rightPanel.transform.position.x, yPosition), 0.5f, 0.0f, true);
	}

	void ShowBonus() {
		// Starting the coroutine by name passes 1.0f as its waitTime, so the bonus panel arrives
		// one second after Show.
		StartCoroutine("StartShowBonusAnimation", 1.0f);
		City2017Stats.SendNewEvent("Screen - Assistance - ShowBonus");
	}

	void HideBonus() {
		rightPanel.GetComponent<GUIMove>().SetData(new Vector2(rightPanel.transform.position.x, rightPanel.transform.position.y), new Vector2(rightPanel.transform.position.x, Screen.currentResolution.height + 20.0f), 0.5f, 0.0f, true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void ClickPay() {
		Debug.Log("ClickPay");

		City2017AdManager.TickCounter("Assistance");

		City2017Stats.SendNewEvent("Screen - Assistance - Pay");

		// Each check reads the status again after the previous branch has run. A car in water is
		// also repaired, moved back to its start position, and City2017Water.Unlock is called.
		if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel) {
			City2017GameCore.RefuelCar(false);

			City2017Stats.SendNewEvent("Screen - Assistance - Pay - NoFuel");
		}
		if (City2017CarSettings.GetCarStatus() == CarStatus.Broken) {
			City2017GameCore.RepairCar(false);

			City2017Stats.SendNewEvent("Screen - Assistance - Pay - Broken");
		}
		if (City2017CarSettings.GetCarStatus() == CarStatus.Water) {
			City2017GameCore.RepairCar(false);

			City2017CarRespawn.RespawnOnStartPosition();

			City2017Water.Unlock();

			City2017Stats.SendNewEvent("Screen - Assistance - Pay - Water");
		}

		Hide();
	}

	public void ExtraClick() {
		Debug.Log("ExtraClick");

		City2017Stats.SendNewEvent("Screen - Assistance - AdButton - Press");

		HideBonus();
		ShowBonusAds();
	}

	public void ShowBonusAds() {
		Debug.Log("ShowBonusAds");

		// These handlers are added only for this showing. RewardedAdComplete and
		// RewardedAdInComplete both remove all three, so repeated showings do not stack duplicate
		// handlers.
		if (City2017ADS.AdsRewardedIsAvailable()) {
			City2017ADS.RewardedAdsStartShow += RewardedAdsStartShow;
			City2017ADS.RewardedAdComplete += RewardedAdComplete;
			City2017ADS.RewardedAdInComplete += RewardedAdInComplete;

			City2017ADS.ShowFullScreenRewardedAd("Assistance");
		} else if (City2017ADS.AdsIsAvailable()) {
			City2017Stats.SendNewEvent("Screen - Assistance - NormalAd - Start");

			// A plain ad grants the refuel or repair right after it is started, without waiting
			// for it to end, and then the screen closes.
			City2017ADS.ShowFullScreenAd("Assistance");

			if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel) {
				City2017GameCore.RefuelCar(true);

				City2017Stats.SendNewEvent("Screen - Assistance - NormalAd - Start - NoFuel");
			}
			if (City2017CarSettings.GetCarStatus() == CarStatus.Broken) {
				City2017GameCore.RepairCar(true);

				City2017Stats.SendNewEvent("Screen - Assistance - NormalAd - Start - Broken");
			}
			if (City2017CarSettings.GetCarStatus() == CarStatus.Water) {
				City2017GameCore.RepairCar(true);

				City2017CarRespawn.RespawnOnStartPosition();

				City2017Water.Unlock();

				City2017Stats.SendNewEvent("Screen - Assistance - NormalAd - Start - Water");
			}

			Hide();
		}
	}

	private void RewardedAdsStartShow() {
		Debug.Log("RewardedAdsStartShow");

		City2017Stats.SendNewEvent("Screen - Assistance - RewardedAd - Start");
	}

	private void RewardedAdComplete() {
		Debug.Log("RewardedAdComplete");

		City2017Stats.SendNewEvent("Screen - Assistance - RewardedAd - Complete");

		if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel) {
			City2017GameCore.RefuelCar(true);
		}

		if (City2017CarSettings.GetCarStatus() == CarStatus.Broken) {
			City2017GameCore.RepairCar(true);
		}

		if (City2017CarSettings.GetCarStatus() == CarStatus.Water) {
			City2017GameCore.RepairCar(true);

			City2017CarRespawn.RespawnOnStartPosition();

			City2017Water.Unlock();
		}

		City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
		City2017ADS.RewardedAdComplete -= RewardedAdComplete;
		City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
		Hide();
	}

	/// <summary>
	/// An unfinished rewarded ad grants nothing and leaves the screen open with the pay button
	/// still shown; only the handlers are removed.
	/// </summary>
	private void RewardedAdInComplete() {
		Debug.Log("RewardedAdInComplete");

		City2017Stats.SendNewEvent("Screen - Assistance - RewardedAd - InComplete");

		City2017ADS.RewardedAdsStartShow -= RewardedAdsStartShow;
		City2017ADS.RewardedAdComplete -= RewardedAdComplete;
		City2017ADS.RewardedAdInComplete -= RewardedAdInComplete;
	}

	public void GoToGooglePlay() {
		Debug.Log("GoToGooglePlay " + City2017SelfAds.GetBottomBannerGameURL());

		City2017Stats.SendNewEvent("Screen - Assistance - Banner - Press: " + City2017SelfAds.GetBottomBannerCodeName());

		Application.OpenURL(City2017SelfAds.GetBottomBannerGameURL());
	}
}
