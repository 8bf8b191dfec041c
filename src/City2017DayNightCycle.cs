/*
 * Runs a day clock and lights the scene from it. When isActive, UpdateTime runs every 0.1 seconds
 * and adds 0.1 hour, so a full day passes in 24 seconds. It sets the skybox exposure and ambient
 * colour from the time and switches the street lamps. Start also deactivates a separate lamp list
 * for the Bus_1 game.
 */
using UnityEngine;

public class City2017DayNightCycle : MonoBehaviour
{

    [SerializeField]
    Color dayColor;

    [SerializeField]
    Color nightColor;

    bool isNight = false;

    private Material skyBoxMaterial;
    
    private float exposure;

    [SerializeField]
    City2017StreetLamp[] streetLamps;

    [SerializeField, Range(0.0f, 24.0f)]
    private float hour = 12.0f;

    /// <summary>
    /// The number of minutes in a day; actualTime is the clock in minutes.
    /// </summary>
    private float dayTime = 1440f; // magic number

    private float actualTime = 720f; // magic number

    [SerializeField]
    GameObject[] streetLampsOff_Taxi1;

    [SerializeField]
    bool isActive;

    //Use this for initialization
    void Start()
    {
        //let's start with a value, just set it
        skyBoxMaterial = RenderSettings.skybox;
        skyBoxMaterial.SetFloat("_Exposure", 0.5f);
        RenderSettings.ambientSkyColor = Color.Lerp(nightColor, dayColor, 1f);
        DisableStreetLamps();

        if (isActive)
        {
            InvokeRepeating("UpdateTime", 0f, 0.1f);
        }
    }

    void UpdateTime()
    {
        hour += 0.1f;
        if (hour > 24.0f)
        {
            hour = 0.0f;
        }
        actualTime = hour * 60.0f;

        // Lamps go on once the hour passes 17 and off only between 8.5 and 17, so night carries
        // across midnight.
        if (!isNight)
        {
            if (hour > 17f)
            {
                isNight = true;
                TurnOnTheLamps();
            }
        }
        else
        {
            if (hour > 8.5f && hour < 17f)
            {
                isNight = false;
                TurnOffTheLamps();
            }
        }

        // The cosine peaks at noon; it is doubled, clamped to 0..1 and halved. Noon gives 0.5,
        // hours 6 and 18 give 0, and hours 8 to 16 stay at the full 0.5.
        exposure = 2.0f * Mathf.Cos(-Mathf.PI + 2 * Mathf.PI * actualTime / dayTime);
        exposure = Mathf.Clamp(exposure, 0.0f, 1.0f) * 0.5f;
        
        skyBoxMaterial.SetFloat("_Exposure", exposure);
        // Doubling the exposure maps it back to 0..1 for the colour blend.
        RenderSettings.ambientSkyColor = Color.Lerp(nightColor, dayColor, exposure * 2f);
    }

    public void TurnOnTheLamps()
    {
        foreach(City2017StreetLamp lamp in streetLamps)
        {
            lamp.TurnOn();
        }
    }

    public void TurnOffTheLamps()
    {
        foreach (City2017StreetLamp lamp in streetLamps)
        {
            lamp.TurnOff();
        }
    }

    /// <summary>
    /// Replaces the inspector list with every lamp found in the scene.
    /// </summary>
    public void FindAllStreetLamp()
    {
        streetLamps = FindObjectsOfType<City2017StreetLamp>();
    }

    private void DisableStreetLamps()
    {
        if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
        {
            foreach (GameObject lamp in streetLampsOff_Taxi1)
            {
                if (lamp)
                {
                    lamp.SetActive(false);
                }
            }
        }
    }
}
