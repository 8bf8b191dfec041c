/*
 * Counts down from timeTarget seconds in FixedUpdate while active and writes the remainder as
 * MM:SS into a UI text. In the last 10 s the text takes the alert color and blinks. At zero it
 * shows 00:00 and calls the taxi gameplay's TimeOut, and also the bus gameplay's when the game is
 * Bus_1.
 */
using UnityEngine;
using UnityEngine.UI;

public class City2017Taxi1Clock : MonoBehaviour
{
    [SerializeField] private City2017TaxiV1Gameplay taxiV1Gameplay;
    [SerializeField] private City2017BusV1Gameplay busV1Gameplay;
    [SerializeField] private bool isActive;


    [SerializeField] Text timerLabel;

    [SerializeField] Color normalColor;
    [SerializeField] Color alertColor;

    private float time;
    private float timeTarget = 500; // targer time in second

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (isActive == false)
        {
            return;
        }

        time += Time.deltaTime;
        float timeLeft = timeTarget - time;

        // Nothing stops the clock here, so each later fixed step calls TimeOut again until
        // Deactive is called.
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            timerLabel.text = "00:00";
            taxiV1Gameplay.TimeOut();
            if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
            {
                busV1Gameplay.TimeOut();
            }
            return;
        } else
        {
            if(timeLeft <= 10)
            {
                timerLabel.color = alertColor;
            } else
            {
                timerLabel.color = normalColor;
            }

            // The label is blank for the first half of each elapsed second while between 1 and 10
            // s remain. At time 492.2, floor(984.4) is 984, which is even, so the label clears; at
            // 492.6 it is 985 and the digits show.
            if (Mathf.FloorToInt(time * 2) % 2 == 0 && timeLeft > 1 && timeLeft <= 10)
            {
                timerLabel.text = "";
                return;
            }

            

            // Example: timeLeft 62.7 gives min 1 and secs 2, shown as 01:02.
            float min = Mathf.FloorToInt(timeLeft / 60);  //Divide by 60 and round down to get whole minutes
            float secs = Mathf.FloorToInt(timeLeft - (min * 60));  //use remainder for seconds         

            if (min < 10)
            {
                timerLabel.text = "0" + min.ToString() + ":";
            }
            else
            {
                timerLabel.text = min.ToString() + ":";
            }
            //add a zero at the front if the seconds only have one digit.
            if (secs < 10)
            {
                timerLabel.text += "0" + secs.ToString();
            }
            else
            {
                timerLabel.text += secs.ToString();
            }
        }
    }

    public void Active()
    {
        isActive = true;
    }

    public void Deactive()
    {
        isActive = false;
    }

    /// <summary>
    /// Restarts the countdown at secound seconds. GetTime returns the same remainder, which goes
    /// negative once the time has run out.
    /// </summary>
    public void SetTime(float secound)
    {
        time = 0;
        timeTarget = secound;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public float GetTime()
    {
        return timeTarget - time;
    }
}
