/*
 * Controls the bus door buttons and a top banner. InitBanner, run from Start, records the banner's
 * resting position and a hidden one above the screen, then parks it hidden. ShowOpenButton slides
 * the banner in and HideCloseButton slides it out, using the times and delays set in the
 * inspector. Visibility and clickability of each button are set separately.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUIHUDBus : MonoBehaviour
{
    [SerializeField]
    GameObject openButton = null;
    [SerializeField]
    GameObject closeButton = null;
    [SerializeField]
    GameObject topBanner = null; 

    Vector3 normalBannerPosition;
    Vector3 hideBannerPosition;

    
    [SerializeField]
    float bannerShowTime;
    [SerializeField]
    float bannerShowDelay;

    [SerializeField]
    float bannerHideTime;
    [SerializeField]
    float bannerHideDelay;
    
    void Start()
    {
        InitBanner();
        HideAllButton();
    }

    /// <summary>
    /// Runs HideCloseButton, so at Start a hide tween also begins toward the hidden spot where
    /// ResetBanner has just put the banner.
    /// </summary>
    public void HideAllButton()
    {
        HideOpenButton();
        HideCloseButton();
    }

    public void ShowOpenButton()
    {
        // The banner's Init runs again on every show, before the move begins.
        ShowBanner();
        ActiveOpenButton();
        openButton.SetActive(true);
    }

    public void HideOpenButton()
    {
        openButton.SetActive(false);
    }

    public void ActiveOpenButton()
    {
        openButton.GetComponent<Button>().interactable = true;
    }

    public void DeactiveOpenButton()
    {
        openButton.GetComponent<Button>().interactable = false;
    }

    public void ShowCloseButton()
    {
        ActiveCloseButton();
        closeButton.SetActive(true);
    }

    public void HideCloseButton()
    {
        HideBanner();
        closeButton.SetActive(false);
    }

    public void ActiveCloseButton()
    {
        closeButton.GetComponent<Button>().interactable = true;
    }

    public void DeactiveCloseButton()
    {
        closeButton.GetComponent<Button>().interactable = false;
    }

    public void InitBanner()
    {
        normalBannerPosition = topBanner.GetComponent<RectTransform>().position;
        float yHeight = topBanner.GetComponent<RectTransform>().sizeDelta.y;
        // The hidden y is the screen height plus the banner height, so 1080 plus 120 gives 1200.
        hideBannerPosition = new Vector3(normalBannerPosition.x, City2017Resoultion.GetScreenHeight() + yHeight, normalBannerPosition.z);
        ResetBanner();
    }

    public void ShowBanner()
    {
        topBanner.GetComponent<SelfAdvertisementBanner>().Init();
        topBanner.GetComponent<RectTransform>().DOMove(normalBannerPosition, bannerShowTime).SetDelay(bannerShowDelay);
    }

    public void HideBanner()
    {
        topBanner.GetComponent<RectTransform>().DOMove(hideBannerPosition, bannerHideTime).SetDelay(bannerHideDelay);
    }

    public void ResetBanner()
    {
        topBanner.GetComponent<RectTransform>().position = hideBannerPosition;
    }
}
