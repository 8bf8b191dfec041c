/*
 * Shows a timed corner bonus offer while an ad can be played. ShowBonus chooses fuel, health or
 * cash from the car's state, grows the panel after displayDelay seconds and starts a fill
 * countdown whose completion calls HideBonus. HideBonus shrinks the parts in reverse order and
 * ends in HideBonusComplete, which kills the countdown and raises the static HideComplete event
 * for its listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class City2017GUIBonus : MonoBehaviour {
	[SerializeField] private City2017AdsCornerBonus cornerBonus;

	[SerializeField] private Image bonusBackImage;

	[SerializeField] private Image bonusButtonImage;

	[SerializeField] private Image bonusExtraImage;
	[SerializeField] private Image bonusPercentImage;
	[SerializeField] private Image bonusExtraBackImage;

	[SerializeField] private Sprite[] icons;

	[SerializeField] private float bonusTime = 10.0f;
	private float extraTime = 4.0f;

	[SerializeField] private float displayDelay = 5.0f;

	private float time;
	private Boolean countdownIsActive;
	BonusType bonusType;
	Tweener tw;

	private bool bonusIsAvaliable = true;

	public static event cornerBonusDelegate HideComplete;

	void Start() {
		bonusBackImage.enabled = false;
		bonusButtonImage.transform.localScale = Vector3.zero;
		bonusBackImage.rectTransform.localPosition = new Vector3(62.5f, 0, 0);
		bonusBackImage.rectTransform.sizeDelta = new Vector2(0, 0);
		bonusExtraBackImage.rectTransform.sizeDelta = new Vector2(0, 0);
		bonusExtraImage.rectTransform.sizeDelta = new Vector2(0, 0);
	}

	/// <summary>
	/// Pausing and resuming the stored countdown tween keeps the offer's remaining time frozen
	/// while the object is disabled.
	/// </summary>
	void OnEnable() {
		if (tw != null) {
			tw.Play();
		}
	}

	void OnDisable() {
		if (tw != null) {
			tw.Pause();
		}
	}

	/// <summary>
	/// Returns false when neither ad kind is available. HideComplete is still raised two seconds
	/// later through HideBonusComplete, so listeners learn that the offer ended.
	/// </summary>
	public bool ShowBonus(BonusType type) {
		if (City2017ADS.AdsRewardedIsAvailable() || City2017ADS.AdsIsAvailable()) {
			City2017Stats.SendNewEvent("CornerBonus - Ad - NotAvailable");
			bonusIsAvaliable = true;
		} else {
			bonusIsAvaliable = false;
			Invoke("HideBonusComplete", 2.0f);
		}

		if (bonusIsAvaliable == false) { return false; }

		// Fuel is checked before condition, so when both are under 0.3 the fuel bonus is offered;
		// cash is the fallback.
		if (City2017CarSettings.FuelPercent() < 0.3f) {
			bonusExtraImage.sprite = icons[1];
			bonusType = BonusType.Fuel;

			City2017Stats.SendNewEvent("CornerBonus - Show - Fuel");
		} else if (City2017CarSettings.ConditionPercent() < 0.3f) {
			bonusExtraImage.sprite = icons[0];
			bonusType = BonusType.Health;

			City2017Stats.SendNewEvent("CornerBonus - Show - Health");
		} else {
			bonusExtraImage.sprite = icons[2];
			bonusType = BonusType.Cash;

			City2017Stats.SendNewEvent("CornerBonus - Show - Cash");
		}

		bonusPercentImage.fillAmount = 1.0f;

		bonusIsAvaliable = true;
		time = bonusTime + extraTime;

		countdownIsActive = true;

		bonusButtonImage.transform.localScale = Vector3.zero;
		bonusButtonImage.transform.DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.OutQuint).SetDelay(displayDelay);

		bonusBackImage.rectTransform.localPosition = new Vector3(62.5f, 0, 0);
		bonusBackImage.rectTransform.sizeDelta = new Vector2(0, 0);

		// OnStart turns the back image on only when this tween begins, so it stays hidden through
		// displayDelay.
		bonusBackImage.rectTransform.DOSizeDelta(new Vector2(400, 400), 1.0f).SetDelay(displayDelay).SetEase(Ease.OutQuint).OnStart(StartAnimation);
		bonusBackImage.transform.DOLocalMove(new Vector3(0, 0, 0), 1.0f).SetDelay(0.5f).SetEase(Ease.OutQuint).SetDelay(displayDelay);
		bonusBackImage.rectTransform.DOSizeDelta(new Vector2(900, 400), 1.0f).SetDelay(0.5f).SetEase(Ease.OutQuint).SetDelay(displayDelay);

		bonusExtraBackImage.rectTransform.sizeDelta = new Vector2(0, 0);
		// The icon and its backing grow one second after the panel starts to expand.
		bonusExtraBackImage.rectTransform.DOSizeDelta(new Vector2(110, 110), 0.8f).SetEase(Ease.OutQuint).SetDelay(displayDelay + 1.0f);

		bonusExtraImage.rectTransform.sizeDelta = new Vector2(0, 0);
		bonusExtraImage.rectTransform.DOSizeDelta(new Vector2(110, 110), 0.8f).SetEase(Ease.OutQuint).SetDelay(displayDelay + 1.0f);

		// The fill drains from full to empty over bonusTime, ten seconds by default, and running
		// out hides the offer.
		tw = bonusPercentImage.DOFillAmount(0.0f, bonusTime).SetDelay(2.0f).OnComplete(HideBonus).SetDelay(displayDelay);

		return true;
	}

	void StartAnimation() {
		bonusBackImage.enabled = true;
	}

	/// <summary>
	/// Timeline: the icon parts shrink over 0 to 0.4 s, the back slides to x 62.5 and shrinks to
	/// 400 by 400 over 0.4 to 0.9 s, then the button and back vanish by 1.3 s and HideBonusComplete
	/// runs.
	/// </summary>
	public void HideBonus() {
		if (bonusIsAvaliable == false) { return; }

		countdownIsActive = false;

		bonusExtraBackImage.rectTransform.DOSizeDelta(new Vector2(0, 0), 0.4f).SetEase(Ease.OutQuint);
		bonusExtraImage.rectTransform.DOSizeDelta(new Vector2(0, 0), 0.4f).SetEase(Ease.OutQuint);

		bonusBackImage.transform.DOLocalMove(new Vector3(62.5f, 0, 0), 0.5f).SetEase(Ease.OutQuint).SetDelay(0.4f);
		bonusBackImage.rectTransform.DOSizeDelta(new Vector2(400, 400), 0.5f).SetEase(Ease.OutQuint).SetDelay(0.4f);

		bonusButtonImage.transform.DOScale(new Vector3(0, 0, 1), 0.4f).SetEase(Ease.OutQuint).SetDelay(0.9f);
		bonusBackImage.rectTransform.DOSizeDelta(new Vector2(0, 0), 0.4f).SetEase(Ease.OutQuint).SetDelay(0.9f).OnComplete(HideBonusComplete);

		bonusIsAvaliable = true;
	}

	public void HideBonusComplete() {
		bonusBackImage.enabled = false;

		if (tw != null) {
			tw.Kill();
		}

		HideComplete();
	}

	public BonusType GetBonusType() {
		return bonusType;
	}

	public delegate void cornerBonusDelegate();
}
