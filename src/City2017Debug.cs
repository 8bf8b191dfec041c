/*
 * Debug hotkeys: I, O and P set fuel to 100, 5 and 0 percent, and J, K and L do the same for
 * condition. F11 adds 1000 money and F7 erases all PlayerPrefs. Each frame it also copies the
 * fare's satisfaction values into inspector fields.
 */
using UnityEngine;

public class City2017Debug : MonoBehaviour
{
    [SerializeField]
    float distance, maxPrice, maxTip, price, minPrice, counterTime, counterMaxTime, satisfaction;

    [SerializeField]
    ClientStatus satisfactionLevel;

    [SerializeField]
    bool counterIsActive;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        satisfaction = City2017Fare.satisfaction;

        satisfactionLevel = City2017Fare.GetClientStatus();
        
        if (Input.GetKeyDown(KeyCode.I))
        {
            City2017CarSettings.SetFuelPercent(1f);
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            City2017CarSettings.SetFuelPercent(0.05f);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Zero fuel becomes NoFuel, with fuel raised to 1, only on the next frame the engine
            // is on and the car is running.
            City2017CarSettings.SetFuelPercent(0f);
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            City2017CarSettings.SetConditionPercent(1f);
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            City2017CarSettings.SetConditionPercent(0.05f);
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            City2017CarSettings.SetConditionPercent(0f);
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            City2017DataStore.AddMoney(1000f);
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            // The cached statics in City2017DataStore keep their values and are written back on
            // the next save.
            PlayerPrefs.DeleteAll();
        }
    }
}
