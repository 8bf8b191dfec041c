using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notice that the client was lost: out of time, or hurt in a crash. It shows for a few seconds.
/// </summary>
public class City2017GUIFailTicket : MonoBehaviour
{
    [SerializeField]
    private Text captionText;

    [SerializeField]
    private float showTime = 3f;

    public void ShowTicket(City2017FailType type)
    {
        Debug.Log("ShowTicket " + type);
        City2017Stats.SendNewEvent("Screen - FailTicket - " + type);
        if (type == City2017FailType.Time)
        {
            captionText.text = "Time is up! The client left";
        }
        else
        {
            captionText.text = "The client was hurt! The fare is lost";
        }
        gameObject.SetActive(true);
        // A second ticket restarts the display time.
        CancelInvoke("Hide");
        Invoke("Hide", showTime);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
