/*
 * Animates one row of the summary screen. Show fades in the background, icon, name and bar;
 * ShowProgress tweens the bar fill to progressValue / progressMaxValue. While the fill tween runs,
 * ProgressUpdate rewrites the label with a counted-up value, divided by the multiplier when one is
 * set, and plays a coin sound. Reset and Hide fade everything back to transparent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUISummaryV2Part : MonoBehaviour
{
    [Header("Delays")]
    public float backgroundTime;

    public float backgroundDelay;
    public float elementsTime;
    public float elementsDelay;

    public float barTime;
    public float barDelay;

    [Header("Links")]
    public Image iconImage;

    public Image backgroundImage;
    public Image barBackground;
    public Image barImage;

    public GameObject icon;
    public GameObject background;
    public GameObject nameLabel;
    public GameObject barLabel;
    public GameObject bar;

    public Text nameLabelText;
    public Text barLabelText;

    public float progressValue;
    public float progressMaxValue;

    /// <summary>
    /// Remembers the background alpha set in the editor, so Show fades back to it rather than to
    /// full opacity.
    /// </summary>
    private float backgroundImageAlpha = 1;

    private void Awake()
    {
        icon.SetActive(false);
        background.SetActive(false);
        nameLabel.SetActive(false);
        bar.SetActive(false);
        // Must be read before Reset, which fades the background to 0.
        backgroundImageAlpha = backgroundImage.color.a;
        Reset();
    }

    public void Show()
    {
        background.SetActive(true);
        backgroundImage.DOFade(backgroundImageAlpha, backgroundTime).SetDelay(backgroundDelay);
        icon.SetActive(true);
        iconImage.DOFade(1, elementsTime).SetDelay(elementsDelay);
        nameLabel.SetActive(true);
        nameLabelText.DOFade(1, elementsTime).SetDelay(elementsDelay);
        bar.SetActive(true);
        barBackground.DOFade(1, elementsTime).SetDelay(elementsDelay);
        barImage.DOFade(1, elementsTime).SetDelay(elementsDelay);
        barLabelText.DOFade(1, elementsTime).SetDelay(elementsDelay);
    }

    public void Hide()
    {
        // Hide fades every element but leaves the objects active; only Awake deactivates them.
        backgroundImage.DOFade(0, backgroundTime);
        iconImage.DOFade(0, backgroundTime);
        nameLabelText.DOFade(0, backgroundTime);
        barBackground.DOFade(0, backgroundTime);
        barLabelText.DOFade(0, backgroundTime);
        barImage.DOFade(0, backgroundTime);
    }

    public void Reset()
    {
        backgroundImage.DOFade(0, 0);
        iconImage.DOFade(0, 0);
        nameLabelText.DOFade(0, 0);
        barBackground.DOFade(0, 0);
        barLabelText.DOFade(0, 0);
        // The fill tween lasts zero seconds, so the bar empties at once.
        barImage.DOFillAmount(0, 0);
        if (multiplier == 0)
        {
            barLabelText.text = "0";
        }
        else
        {
            // With a multiplier the label starts as 0 x 100.
            barLabelText.text = "0" + " x " + (int)multiplier;
        }
    }

    public void SetProgressValue(float progress, float maxProgress)
    {
        this.progressValue = progress;
        this.progressMaxValue = maxProgress;
    }

    public void ShowProgress()
    {
        // A zero value gives 0 directly, so a row with value and maximum both at 0 is not divided.
        var progress = progressValue == 0 ? 0 : progressValue / progressMaxValue;
        barImage.DOFillAmount(progress, barTime).SetDelay(barDelay).OnUpdate(ProgressUpdate).OnComplete(ProgressComplete);
    }

    public void ProgressComplete()
    {
        City2017SoundManager.PlaySummaryComponentComplete();
    }

    public void ProgressUpdate()
    {
        var fill = barImage.fillAmount;
        var targetFill = progressValue / progressMaxValue;
        // The label value is scaled by how far the fill has come toward its target, so it reaches
        // progressValue when the tween ends. Example: value 500, maximum 1000, target 0.5 and fill
        // 0.25 give 250, shown as 2 x 100 with a multiplier of 100.
        var value = progressValue == 0 ? 0 : progressValue * fill / targetFill;
        if (multiplier == 0)
        {
            barLabelText.text = ((int)value) + "";
        }
        else
        {
            barLabelText.text = (int)(value / multiplier) + " x " + multiplier;
        }
        // Runs on every tween update, so a coin sound plays each frame while the bar fills.
        City2017SoundManager.PlayCoinSingle();
    }

    /// <summary>
    /// Zero means the plain-number label; SetMultiplier sets it from the summary screen.
    /// </summary>
    private float multiplier = 0;

    public void SetMultiplier(float m)
    {
        multiplier = m;
    }
}
