/*
 * Drives the dashboard gauges and warning LEDs each physics step. It maps speed, condition and
 * fuel to needle angles, and it blinks the fuel and condition LEDs while either value is below 33
 * percent. The LED colour is a texture offset on a shared material, and a counter per LED toggles
 * it every 14 fixed steps. A sound plays once when fuel first drops below the 33 percent
 * threshold.
 */
using UnityEngine;

public class City2017CarClocks : MonoBehaviour
{
    [SerializeField]
    private float speed;
    [SerializeField]
    private float condition;
    [SerializeField]
    private float fuel;
    [SerializeField]
    private GameObject speedHand;
    [SerializeField]
    private GameObject conditionHand;
    [SerializeField]
    private GameObject fuelHand;
    [SerializeField]
    private GameObject conditionClock;
    [SerializeField]
    private GameObject fuelClock;
    [SerializeField]
    private Material conditionLed;
    [SerializeField]
    private Material fuelLed;
    [SerializeField]
    private GameObject conditionIndicator;
    [SerializeField]
    private GameObject fuelLedIndicator;
    private bool fuelLedOn;
    private bool conditionLedOn;
    private int fuelColorChange;
    private int conditionColorChange;
    private float lastFuelPercent;
    [SerializeField]
    private AudioSource infoSound;
    /// <summary>
    /// Texture offsets into the LED atlas: (0, 0) is red, (0.5, 0) is yellow and (0.5, 0.5) is off.
    /// </summary>
    private Vector2 redLight = Vector2.zero;
    private Vector2 yelowLight = new Vector2(0.5f, 0f);
    private Vector2 offLight = new Vector2(0.5f, 0.5f);



    // Start is called before the first frame update
    void Start()
    {
        // Outside the V2 engine, only the speed gauge stays visible; the condition and fuel
        // needles still rotate each step while hidden.
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            HideClocks();
        }
        // Starting from 1 means that if fuel is already low on the first step, the warning sound
        // still plays once.
        lastFuelPercent = 1f;
        if (conditionIndicator)
        {
            conditionIndicator.SetActive(false);
            fuelLedIndicator.SetActive(false);
        }
        fuelLed.mainTextureOffset = offLight;
        conditionLed.mainTextureOffset = offLight;
    }

    private void HideClocks()
    {
        if (conditionClock && fuelClock)
        {
            conditionClock.SetActive(false);
            fuelClock.SetActive(false);
            conditionHand.SetActive(false);
            fuelHand.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Lerp clamps its input, so 0 gives -113 degrees, 80 gives 0 and 160 or more stays at 113.
        speed = Mathf.Lerp(-113f, 113f, City2017Car.GetSpeed() / 160);
        condition = Mathf.Lerp(-100f, 15f, City2017CarSettings.ConditionPercent());
        // The fuel needle is inverted: a full tank gives 1 - 1 = 0, so -15 degrees, and an empty
        // tank gives 100 degrees.
        fuel = Mathf.Lerp(-15f, 100f, 1 - City2017CarSettings.FuelPercent());

        speedHand.transform.localEulerAngles = (new Vector3(0f, speed, 0f));
        conditionHand.transform.localEulerAngles = (new Vector3(0f, condition, 0f));
        fuelHand.transform.localEulerAngles = (new Vector3(0f, fuel, 0f));

        if (City2017CarSettings.FuelPercent() < 0.33f)
        {
            ChangeFuelLight();
        }
        else
        {
            // When fuel recovers above the threshold, the LED is switched off and its counter is
            // reset, so the next warning starts a full 14-step cycle.
            if (fuelLedOn)
            {
                fuelColorChange = 0;
                fuelLedOn = false;
                if (fuelLedIndicator)
                {
                    fuelLedIndicator.SetActive(false);
                }
                fuelLed.mainTextureOffset = offLight;
            }
            
        }

        if (City2017CarSettings.ConditionPercent() < 0.33f)
        {
            ChangeConditionLight();
        }
        else
        {
            if (conditionLedOn == true)
            {
                conditionColorChange = 0;
                conditionLedOn = false;
                if (conditionIndicator)
                {
                    conditionIndicator.SetActive(false);
                }
                conditionLed.mainTextureOffset = offLight;
            }
            
        }

        // The sound plays only on the step where fuel crosses from 0.33 or above to below it, not
        // on every low step.
        if (lastFuelPercent >= 0.33f && City2017CarSettings.FuelPercent() < 0.33f)
        {
            PlayInfoSound();
        }
        lastFuelPercent = City2017CarSettings.FuelPercent();
    }

    private void PlayInfoSound()
    {
        infoSound.Play();
    }

    private void ChangeFuelLight()
    {
        fuelColorChange += 1;
        // At Unity's default 0.02 s fixed step, 14 steps is 0.28 s, so the LED spends 0.28 s on
        // and 0.28 s off.
        if (fuelColorChange == 14)
        {
            fuelColorChange = 0;
            if (fuelLedOn == true)
            {
                fuelLedOn = false;
                if (fuelLedIndicator)
                {
                    fuelLedIndicator.SetActive(false);
                }
                fuelLed.mainTextureOffset = offLight;
            }
            else
            {
                fuelLedOn = true;
                if (fuelLedIndicator)
                {
                    fuelLedIndicator.SetActive(true);
                }
                // The colour is chosen each time the LED turns on: red below 15 percent fuel,
                // yellow from 15 to below 33 percent.
                if (City2017CarSettings.FuelPercent() < 0.15f)
                {
                    fuelLed.mainTextureOffset = redLight;
                }
                else if (City2017CarSettings.FuelPercent() < 0.33f)
                {
                    fuelLed.mainTextureOffset = yelowLight;
                }
            }
        }
    }

    private void ChangeConditionLight()
    {
        conditionColorChange += 1;
        if (conditionColorChange == 14)
        {
            conditionColorChange = 0;
            if (conditionLedOn == true)
            {
                conditionLedOn = false;
                if (conditionIndicator)
                {
                    conditionIndicator.SetActive(false);
                }
                conditionLed.mainTextureOffset = offLight;
            }
            else
            {
                conditionLedOn = true;
                if (conditionIndicator)
                {
                    conditionIndicator.SetActive(true);
                }
                // The colour test uses GetCondition against 15 and 33, while the blinking depends
                // on ConditionPercent below 0.33.
                if (City2017CarSettings.GetCondition() < 15f)
                {
                    conditionLed.mainTextureOffset = redLight;
                }
                else if (City2017CarSettings.GetCondition() < 33f)
                {
                    conditionLed.mainTextureOffset = yelowLight;
                }
            }
        }
    }
}
