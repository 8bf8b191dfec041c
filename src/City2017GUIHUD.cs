/*
 * Drives the driving HUD. Show records the resting positions of the left and right button groups,
 * parks them off-screen, picks wheel or arrow controls, activates the HUD and slides the groups in
 * after half a second. ShowButtons and HideButtons tween between the positions recorded by Show,
 * so Show must have run first. The speed-limit button toggles the car's limit and swaps its
 * sprite, and ShowTicket passes straight to the ticket widget.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017GUIHUD : MonoBehaviour
{
    [SerializeField]
    City2017GUITicket ticket = null;

    [SerializeField]
    Sprite speedLimitOn = null;
    [SerializeField]
    Sprite speedLimitOff = null;
    [SerializeField]
    Image speedLimit = null;

    [SerializeField]
    GameObject leftButtons = null;
    [SerializeField]
    GameObject rightButtons = null;
    [SerializeField]
    GameObject leftButton = null;
    [SerializeField]
    GameObject rightButton = null;
    [SerializeField]
    GameObject wheel = null;
    [SerializeField]
    GameObject bonus = null;

    Vector3 leftPosition;
    Vector3 leftPositionHide;
    Vector3 rightPosition;
    Vector3 rightPositionHide;

    
    
    /// <summary>
    /// Toggles the limit once and shows the off sprite before hiding the HUD. Every click toggles
    /// again and then reads IsSpeedLimit to choose the sprite, so the sprite follows the car
    /// setting.
    /// </summary>
    void Start()
    {
        City2017CarSettings.ChangeSpeedLimit();
        speedLimit.sprite = speedLimitOff;
        gameObject.SetActive(false);
    }
    


    /// <summary>
    /// The resting positions are taken from the groups' current local positions, so Show expects
    /// them to be at rest. For example, a left group at x 100 hides at -215, and a right group at x
    /// 800 hides at 1056.
    /// </summary>
    public void Show(City2017UserSteeringType sterringType)
    {
        leftPosition = new Vector3(leftButtons.GetComponent<RectTransform>().localPosition.x, leftButtons.GetComponent<RectTransform>().localPosition.y, leftButtons.GetComponent<RectTransform>().localPosition.z);
        rightPosition = new Vector3(rightButtons.GetComponent<RectTransform>().localPosition.x, rightButtons.GetComponent<RectTransform>().localPosition.y, rightButtons.GetComponent<RectTransform>().localPosition.z);
        leftPositionHide = new Vector3(leftPosition.x - 315, leftPosition.y, leftPosition.z);
        rightPositionHide = new Vector3(rightPosition.x + 256, rightPosition.y, rightPosition.z);

        leftButtons.GetComponent<RectTransform>().localPosition = leftPositionHide; 
        rightButtons.GetComponent<RectTransform>().localPosition = rightPositionHide;

        // Wheel steering shows only the wheel; any other steering type shows the two arrow buttons
        // instead.
        if (sterringType == City2017UserSteeringType.Wheel)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            wheel.SetActive(true);
        }
        else
        {
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            wheel.SetActive(false);
        }

        gameObject.SetActive(true);
        
        leftButtons.GetComponent<RectTransform>().DOLocalMove(leftPosition, 0.5f, false).SetDelay(0.5f).SetEase(Ease.OutQuint);
        rightButtons.GetComponent<RectTransform>().DOLocalMove(rightPosition, 0.5f, false).SetDelay(0.5f).SetEase(Ease.OutQuint);
    }

    public void ShowButtons()
    {
        leftButtons.GetComponent<RectTransform>().DOLocalMove(leftPosition, 0.5f, false).SetEase(Ease.OutQuint);
        rightButtons.GetComponent<RectTransform>().DOLocalMove(rightPosition, 0.5f, false).SetEase(Ease.OutQuint);
    }

    public void HideButtons()
    {
        // The hide tweens are linear, while every show tween eases out.
        leftButtons.GetComponent<RectTransform>().DOLocalMove(leftPositionHide, 0.5f, false).SetEase(Ease.Linear);
        rightButtons.GetComponent<RectTransform>().DOLocalMove(rightPositionHide, 0.5f, false).SetEase(Ease.Linear);
    }

    public void SpeedLimitClick()
    {
        City2017CarSettings.ChangeSpeedLimit();
        City2017Stats.SendNewEvent("HUD - SpeedLimit - Press");


        if (City2017CarSettings.IsSpeedLimit())
        {
            speedLimit.sprite = speedLimitOn;
            City2017Stats.SendNewEvent("HUD - SpeedLimit - On");
        }
        else
        {
            City2017Stats.SendNewEvent("HUD - SpeedLimit - Off");
            speedLimit.sprite = speedLimitOff;
        }
    }

    public void ShowTicket(float price, string text)
    {
        ticket.ShowTicket(price, text);

    }


}
