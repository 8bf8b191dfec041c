/*
 * Shows the player's total points against the step goal as a fill bar and an "x/y" label. Show
 * sets both at once. AddValue raises the stored total, clamped at the maximum, and tweens the
 * fill. The label is rebuilt on each tween update from the fill fraction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUISummaryV2TopBar : MonoBehaviour
{
    [Header("Delays")]
    public float barTime;

    public float barDelay;

    [Header("Links")]
    public Image barBackground;

    public Image barImage;
    public Image barExtraImage;

    public GameObject barLabel;
    public GameObject bar;
    public GameObject barExtra;

    public Text barLabelText;
    public float progressValue;
    public float progressMaxValue;

    private void Awake()
    {
    }

    public void Show(float value, float maxValue)
    {
        progressValue = value;
        progressMaxValue = maxValue;

        // The fill is set directly, without a tween, so the bar starts at the existing total.
        barImage.fillAmount = progressValue / progressMaxValue;
        barLabelText.text = ((int)progressValue) + "/" + ((int)progressMaxValue);
    }

    public void AddValue(float value, float duration, float delay = 0)
    {
        var tempProgress = progressValue + value;
        // The total never exceeds progressMaxValue, so GetValue equals the maximum when the goal
        // is reached.
        if (tempProgress > progressMaxValue)
        {
            tempProgress = progressMaxValue;
        }
        progressValue = tempProgress;
        barImage.DOFillAmount(progressValue / progressMaxValue, duration).SetDelay(delay).OnUpdate(UpdateLabel);
        barImage.DOFillAmount(progressValue / progressMaxValue, duration).SetDelay(delay).OnUpdate(UpdateLabel);
    }

    public void UpdateLabel()
    {
        // Example: a maximum of 2000 and a fill of 0.4 show 800/2000.
        var value = progressMaxValue * barImage.fillAmount;
        barLabelText.text = ((int)value) + "/" + ((int)progressMaxValue);
    }

    public float GetValue()
    {
        return progressValue;
    }
}
