/*
 * Runs the end-of-route summary screen. Show resets the panel, reads bus-route figures from
 * progressManager into the itemValue and itemMaxValue arrays, and slides the top bar and bottom
 * banner in. Timed Invoke calls then reveal the item rows one after another, fill their bars and
 * add each value to the top bar, and finally show the Next button. OnNextPress stores the new
 * point total and calls Hide. Hide animates everything out and then raises one of two events,
 * chosen by whether the points reached the step goal.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUISummaryV2 : MonoBehaviour
{
    /// <summary>
    /// Signature for both completion events; handlers take no arguments.
    /// </summary>
    public delegate void summaryScreenV1Delegate();

    [Header("Delays")]
    public float topBarDelay;

    /// <summary>
    /// Shared tween length for the top bar, the name label and the bottom banner, in both
    /// directions.
    /// </summary>
    public float topBarTime;
    public float itemsDelay;
    public float itemsHideDelay;
    /// <summary>
    /// Gap between the reveal of one item row and the next; Show also multiplies it by item.Length
    /// to time the progress phase.
    /// </summary>
    public float itemStepDelay;
    /// <summary>
    /// Gap between the bar animations of successive rows, and between their additions to the top
    /// bar.
    /// </summary>
    public float itemProgressStepDelay;
    public float startProgressAnimationDelay;
    public float showNextButtonDelay;
    public float hideNextButtonDelay;

    [Header("Ease")]
    public Ease topBarEase;

    [Header("Links")]
    public Image backImage;

    public GameObject nameLabel;
    public GameObject topBar;
    public GameObject bottomBanner;
    public City2017GUISummaryV2TopBar topBarPanel;

    [Header("Items")]
    public City2017GUISummaryV2Part[] item;

    public float[] itemValue;
    public float[] itemMaxValue;

    /// <summary>
    /// Captured once in Awake from the editor layout and used as the on-screen targets of
    /// ShowTopBar.
    /// </summary>
    public Vector3 topLabePosition;
    public Vector3 topBarPosition;

    public Vector2 topLabelSize;
    public Vector2 topBarSize;

    /// <summary>
    /// Vertical gap between the label's lower edge and the bar's position, kept so the label stays
    /// the same distance above the bar when moved off screen. Example: label y 1000, bar y 900,
    /// label height 40 gives 60.
    /// </summary>
    public float positionDifference;
    public float screenHeight;
    private Vector3 normalBannerPosition;

    /// <summary>
    /// Same x and z as the normal position, but y is minus the banner height, which puts it just
    /// below the screen.
    /// </summary>
    private Vector3 hideBannerPosition;

    [Header("Next Button")]
    public GameObject nextButtonObject;

    private ButtonIcon nextButton;

    /// <summary>
    /// Set by Show and cleared on the first OnNextPress, so repeated presses during the hide do
    /// nothing.
    /// </summary>
    private bool nextIsAvaliable;
    public event summaryScreenV1Delegate ScreenHideComplete;
    public event summaryScreenV1Delegate ScreenHideCompleteAndShowNewCar;

    private void Awake()
    {
        // A zero-length fade sets the background fully transparent at once.
        backImage.DOFade(0, 0);

        nextButton = nextButtonObject.GetComponent<ButtonIcon>();
        nextButtonObject.SetActive(false);
        nextButton.Reset();

        //top bar
        topLabePosition = nameLabel.GetComponent<RectTransform>().position;
        topLabelSize = nameLabel.GetComponent<RectTransform>().rect.size;

        topBarPosition = topBar.GetComponent<RectTransform>().position;
        topBarSize = topBar.GetComponent<RectTransform>().rect.size;

        positionDifference = topLabePosition.y - topBarPosition.y - topLabelSize.y;

        screenHeight = City2017Resoultion.GetScreenHeight();

        //bottom banner
        normalBannerPosition = bottomBanner.GetComponent<RectTransform>().position;
        var height = bottomBanner.GetComponent<RectTransform>().sizeDelta.y;
        // Parking the banner at its own height below zero hides it until Show tweens it back.
        hideBannerPosition = new Vector3(normalBannerPosition.x, -height, normalBannerPosition.z);

        bottomBanner.GetComponent<RectTransform>().position = hideBannerPosition;

        // Must follow the position captures above, because ResetTopBar moves the label and bar off
        // screen using those values.
        ResetTopBar();

        //calculate multipliers
        item[0].SetMultiplier(100);
        item[3].SetMultiplier(100);

        // The screen stays inactive until Show; Awake has already run, so the captured positions
        // remain set.
        gameObject.SetActive(false);
    }

    public void Show()
    {
        Reset();
        // Must run before the Invoke calls below, because ShowItemsProgress reads the arrays this
        // fills.
        GetStats();
        nextIsAvaliable = true;
        gameObject.SetActive(true);
        backImage.DOFade(1, 1);
        City2017Stats.SendNewEvent("Screen - Summary - Show");
        bottomBanner.GetComponent<SelfAdvertisementBanner>().Init();
        ShowTopBar();
        bottomBanner.GetComponent<RectTransform>().DOMove(normalBannerPosition, topBarTime).SetDelay(topBarDelay).SetEase(topBarEase);

        // Timeline example with itemsDelay 0.5, itemStepDelay 0.1, five items and
        // startProgressAnimationDelay 0.5: the rows appear from 0.5 s, the bars start at 1.5 s,
        // and the button waits a further itemProgressStepDelay * 5 plus showNextButtonDelay.
        Invoke("ShowAllItem", itemsDelay);
        Invoke("ShowItemsProgress", itemsDelay + itemStepDelay * item.Length + startProgressAnimationDelay);
        float showButtonTime = itemsDelay + itemStepDelay * item.Length + startProgressAnimationDelay + itemProgressStepDelay * item.Length;
        Invoke("ShowNextButton", showNextButtonDelay + showButtonTime);
    }

    public void ShowNextButton()
    {
        nextButtonObject.SetActive(true);
        nextButton.Reset();
        nextButton.Show();
    }

    public void Hide()
    {
        Invoke("HideTopBar", itemsHideDelay);
        Invoke("HideAllItem", itemsHideDelay);

        // Invoke on the button's own component, so its Hide runs after hideNextButtonDelay.
        nextButton.Invoke("Hide", hideNextButtonDelay);
        bottomBanner.GetComponent<RectTransform>().DOMove(hideBannerPosition, topBarTime).SetDelay(topBarDelay + topBarDelay).SetEase(topBarEase);
        // For a new car the background is not faded out, and HideComplete runs on a plain timer;
        // otherwise the fade's completion triggers it.
        if (isNewCar)
        {
            Invoke("HideComplete", hideNextButtonDelay + 1);
        }
        else
        {
            backImage.DOFade(0, 1).SetDelay(hideNextButtonDelay + 1).OnComplete(HideComplete);
        }
    }

    public void HideComplete()
    {
        gameObject.SetActive(false);
        if (isNewCar)
        {
            // The events are raised without a null check, so a listener should be subscribed
            // before the screen is hidden.
            ScreenHideCompleteAndShowNewCar();
        }
        else
        {
            ScreenHideComplete();
        }
        // Cleared after the event so the next Show starts on the ordinary path.
        isNewCar = false;
    }

    public void Reset()
    {
        isNewCar = false;
        if (backImage)
        {
            // Sets alpha to 0 directly, without a tween, so a fade that is still running does not
            // decide the starting state.
            backImage.color = new Color(backImage.color.r, backImage.color.g, backImage.color.b, 0);
        }
        //top bar
        ResetTopBar();
        ResetAllItem();
        nextButtonObject.SetActive(false);
        nextButton.Reset();
        bottomBanner.GetComponent<RectTransform>().position = hideBannerPosition;
    }

    public void ShowTopBar()
    {
        // Passes the current points and the step goal so the top bar starts from the existing
        // total before this route's values are added.
        float userPoints = progressManager.GetUserPoints();
        float requiredStepPoints = progressManager.GetStepPoints();
        topBarPanel.Show(userPoints, requiredStepPoints);
        nameLabel.GetComponent<RectTransform>().DOMove(topLabePosition, topBarTime).SetDelay(topBarDelay).SetEase(topBarEase);
        topBar.GetComponent<RectTransform>().DOMove(topBarPosition, topBarTime).SetDelay(topBarDelay).SetEase(topBarEase);
    }

    public void HideTopBar()
    {
        // These targets match ResetTopBar: the bar's y is moved above the screen height by its own
        // height, and the label above it by its height plus positionDifference.
        nameLabel.GetComponent<RectTransform>().DOMove(new Vector3(topLabePosition.x, screenHeight + topBarSize.y + topLabelSize.y + positionDifference, topLabePosition.z), topBarTime).SetDelay(topBarDelay + topBarDelay).SetEase(topBarEase);
        topBar.GetComponent<RectTransform>().DOMove(new Vector3(topBarPosition.x, screenHeight + topBarSize.y, topBarPosition.z), topBarTime).SetDelay(topBarDelay + topBarDelay).SetEase(topBarEase);
    }

    public void ResetTopBar()
    {
        nameLabel.GetComponent<RectTransform>().position = new Vector3(topLabePosition.x, screenHeight + topBarSize.y + topLabelSize.y + positionDifference, topLabePosition.z);
        topBar.GetComponent<RectTransform>().position = new Vector3(topBarPosition.x, screenHeight + topBarSize.y, topBarPosition.z);
    }

    public void ShowAllItem()
    {
        var itemCount = item.Length;
        for (var i = 0; i < itemCount; i++)
        {
            // Each row reveals itself through its own Invoke, so row i appears itemStepDelay * i
            // after this call.
            item[i].Invoke("Show", itemStepDelay * i);
        }
    }

    public void HideAllItem()
    {
        var itemCount = item.Length;
        for (var i = 0; i < itemCount; i++)
        {
            item[i].Hide();
        }
    }

    public void ResetAllItem()
    {
        var itemCount = item.Length;
        for (var i = 0; i < itemCount; i++)
        {
            item[i].Reset();
        }
    }

    public void ShowItemsProgress()
    {
        var itemCount = item.Length;
        for (var i = 0; i < itemCount; i++)
        {
            item[i].SetProgressValue(itemValue[i], itemMaxValue[i]);
            item[i].Invoke("ShowProgress", itemProgressStepDelay * i);
            // Each row's value is added to the top bar with the same stagger as its bar animation;
            // the top bar clamps the total at its maximum.
            topBarPanel.AddValue(itemValue[i], 1, itemProgressStepDelay * i);
        }
    }

    private void GetStats()
    {
        //1 item bus stops
        float busStopCount = progressManager.GetBusStopCount();
        float newCustomerCount = progressManager.GetBusClientCount();
        float newCollisionCount = progressManager.GetBusCollisionCount();
        if (newCollisionCount < 0)
        {
            newCollisionCount = 0;
        }

        // Value and maximum are equal, so this row always fills completely.
        itemValue[0] = busStopCount * 100;
        itemMaxValue[0] = busStopCount * 100;

        //2 item speed
        float busRealTime = progressManager.GetBusRealTime();
        float busTotalTime = progressManager.GetBusTotalTime();

        // The time ratio plus 0.3 is clamped to 0.25–1. Example: real time 60 and total time 100
        // give 0.9; with 5 stops the speed value is 0.9 * 1000 = 900, which is already a multiple
        // of 50, and the stop value is 0.9 * 500 = 450.
        var speed = busRealTime / busTotalTime;
        speed += 0.3f;
        if (speed < 0.25f)
        {
            speed = 0.25f;
        }
        if (speed > 1f)
        {
            speed = 1f;
        }

        var speedValue = speed * (busStopCount * 200);
        // Rounds to the nearest multiple of 50.
        speedValue = Mathf.Round(speedValue / 50) * 50;

        var speedMaxValue = busStopCount * 200;
        speedMaxValue = Mathf.Round(speedMaxValue / 50) * 50;

        //3 item bus stops
        var stopValue = speed * (busStopCount * 100);
        stopValue = Mathf.Round(stopValue / 50) * 50;

        var stopMaxValue = busStopCount * 100;
        stopMaxValue = Mathf.Round(stopMaxValue / 50) * 50;

        // Row 1 gets the stop values scaled by speed, and row 2 gets the speed values.
        itemValue[1] = stopValue;
        itemMaxValue[1] = stopMaxValue;

        itemValue[2] = speedValue;
        itemMaxValue[2] = speedMaxValue;

        //4 item clients
        itemValue[3] = newCustomerCount * 100;
        itemMaxValue[3] = newCustomerCount * 100;

        //5 item collisions
        var damageValue = (busStopCount * 3 - newCollisionCount) * 200;
        var damageMaxValue = busStopCount * 500;
        if (damageValue < damageMaxValue / 2)
        {
            damageValue = damageMaxValue / 2;
        }
        if (damageValue > damageMaxValue)
        {
            damageValue = damageMaxValue;
        }

        itemValue[4] = damageValue;
        itemMaxValue[4] = damageMaxValue;
    }

    /// <summary>
    /// Source of every route statistic, of the point total and of the step goal.
    /// </summary>
    public City2017ProgressManager progressManager;
    /// <summary>
    /// Chosen in OnNextPress and read by Hide and HideComplete to choose the closing path and the
    /// event.
    /// </summary>
    private bool isNewCar = false;

    public void OnNextPress()
    {
        if (!nextIsAvaliable)
        {
            return;
        }
        Debug.Log("OnNextPress");
        nextIsAvaliable = false;
        // Reads the top bar's target total rather than its animated fill, so the result is the
        // same even if the bars have not finished.
        float points = topBarPanel.GetValue();
        float maxPoints = progressManager.GetStepPoints();

        // Reaching the step goal resets the saved points to 0 and marks the hide as the new-car
        // path.
        if (points >= maxPoints)
        {
            points = 0;
            isNewCar = true;
        }

        progressManager.SetProgressPoints(points);
        Hide();
    }
}
