/*
 * Shows the fare countdown every frame, as whole seconds and as a radial fill, from City2017Fare's
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class City2017PhoneClock : MonoBehaviour
{
    public Text timerLabel;
    public Image clockImage;

	// Use this for initialization
	void Start ()
    {
    }
	
	void Update ()
    {
        // The label's remaining time is clamped to 0..max. For example, with a max of 60, elapsed
        // 15 shows "45s" and elapsed 70 shows "0s".
        float time = City2017Fare.GetCounterMaxTime() - City2017Fare.GetCounterTime();
        if (time < 0)
        {
            time = 0;
        }
        if(time > City2017Fare.GetCounterMaxTime())
        {
            time = City2017Fare.GetCounterMaxTime();
        }
        timerLabel.text = time.ToString("F0") + "s";
        // The fill uses the raw ratio, without the label's clamp; elapsed 15 of 60 gives 0.75.
        clockImage.fillAmount = 1 - City2017Fare.GetCounterTime()/ City2017Fare.GetCounterMaxTime();
    }
}
