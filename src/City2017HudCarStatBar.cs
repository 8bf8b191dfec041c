/*
 * Controls one car stat bar in the HUD: SetProgress tweens the fill amount, and Show and Hide fade
 * the icon, fill and background together using the same duration and delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017HudCarStatBar : MonoBehaviour
{
    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Image progressImage;
    [SerializeField]
    private Image backImage;

    // Use this for initialization
    private void Start()
    {
    }

    public void SetProgress(float progress, float time = 0.5f, float delay = 0f)
    {
        // With the defaults, the fill reaches its new value over 0.5 s and starts at once.
        progressImage.DOFillAmount(progress, time).SetDelay(delay);
    }

    public void Hide(float duration, float delay)
    {
        iconImage.DOFade(0, duration).SetDelay(delay);
        progressImage.DOFade(0, duration).SetDelay(delay);
        backImage.DOFade(0, duration).SetDelay(delay);
    }

    public void Show(float duration, float delay)
    {
        iconImage.DOFade(1, duration).SetDelay(delay);
        progressImage.DOFade(1, duration).SetDelay(delay);
        backImage.DOFade(1, duration).SetDelay(delay);
    }
}
