/*
 * Runs a corner banner as a timed fill tween. Show waits displayDelay and fills the image over 0.5
 * s, then enables clicks and chains Hide, which waits displayTime and empties it. Either the end
 * of the hide tween or a click raises the static HideComplete event. The current tween pauses and
 * resumes with the component's enabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017AdsCornerBanner : MonoBehaviour
{
    public delegate void cornerBannerDelegate();
    public static event cornerBannerDelegate HideComplete;

    [SerializeField]
    private Image bannerButtonImage;

    private Tweener tw;
    public float displayTime = 35.0f;
    [SerializeField]
    private float displayDelay = 5.0f;
    private bool clickEnable = false;

    void Start()
    {
        bannerButtonImage.fillAmount = 0.0f;
    }

    void OnEnable()
    {
        if (tw != null)
        {
            tw.Play();
        }
    }

    void OnDisable()
    {
        if(tw != null)
        {
            tw.Pause();
        }
    }

    public void Show()
    {
        bannerButtonImage.sprite = City2017SelfAds.GetCornerBannerSprite();
        tw = bannerButtonImage.DOFillAmount(1.0f, 0.5f).SetDelay(displayDelay).SetEase(Ease.OutQuint).OnComplete(ShowCompleteEvent);
    }

    public void ShowCompleteEvent()
    {
        Debug.Log("ShowCompleteEvent");
        City2017Stats.SendNewEvent("CornerBanner - Show");
        
        clickEnable = true;
        Hide();
    }

    public void Hide()
    {
        // tw is replaced by the hide tween, so pausing, resuming and killing act on whichever
        // phase is running.
        tw = bannerButtonImage.DOFillAmount(0.0f, 0.5f).SetDelay(displayTime).OnComplete(HideCompleteEvent);
    }

    public void HideCompleteEvent()
    {
        clickEnable = false;
        if (tw != null)
        {
            tw.Kill();
        }
        // HideComplete is raised without a null check, so a subscriber must exist first; the same
        // holds in GoToGooglePlay.
        HideComplete();
    }

    public void GoToGooglePlay()
    {
        // Clicks count only between the end of the show tween and the end of the hide. A second
        // click is ignored because the flag is cleared first.
        if(clickEnable == true)
        {
            clickEnable = false;

            if (tw != null)
            {
                tw.Kill();
            }

            bannerButtonImage.DOFillAmount(0.0f, 0.0f);

            HideComplete();
            Debug.Log("GoToGooglePlay " + City2017SelfAds.GetCornerBannerGameURL());
            City2017Stats.SendNewEvent("CornerBanner - Press: " + City2017SelfAds.GetCornerBannerCodeName());
            Application.OpenURL(City2017SelfAds.GetCornerBannerGameURL());
        }
    }
}
