/*
 * Keeps the player car's fuel, condition and speed-limit state on one instance and exposes it
 * through static methods. Start loads the stored fuel and condition through City2017DataStore,
 * fixes the maxima at 80 and 100, and pushes the speed limit into VehicleControl. Under engine V2,
 * Update burns fuel while the engine is On and the car status is Run, switching to NoFuel or
 * Broken and notifying City2017GameCore. FixedUpdate writes fuel, money and condition to storage
 * every 250 steps. Engine, car, spot and nitro state are static.
 */
using UnityEngine;

public class City2017CarSettings : MonoBehaviour
{
    [SerializeField]
    GameObject car;
    [SerializeField]
    float fuel;
    [SerializeField]
    float condition;
    [SerializeField]
    float maxFuel;
    [SerializeField]
    float maxCondition;
    [SerializeField]
    float maxSpeed;
    [SerializeField]
    float speedLimit;
    [SerializeField]
    bool speedLimitIsActive;
    [SerializeField]
    VehicleControl carControl;
    [SerializeField]
    float fuelConsumption;
    [SerializeField]
    float nitroFuelConsumption;

    [SerializeField]
    public static CarEngineStatus engineStatus;
    /// <summary>
    /// Starts at Pause, so no fuel burns until SetCarStatus sets Run.
    /// </summary>
    private static CarStatus carStatus = CarStatus.Pause;
    public static CarStatus carSpotStatus;
    private static bool nitroIsOn = false;

    private static City2017CarSettings INSTANCE;

    private int saveStepCount;

    // Start is called before the first frame update
    void Start()
    {
        // The first instance to start wins; later ones only log an error, and the statics keep
        // using the first.
        if (INSTANCE == null)
            INSTANCE = this;
        else
            Debug.LogError("City2017CarSettings INSTANCE ERROR!");

        City2017DataStore.LoadData();

        fuel = City2017DataStore.GetFuel();
        maxFuel = 80f;

        condition = City2017DataStore.GetCondition();
        maxCondition = 100f;
        maxSpeed = City2017Settings.SPEED_MAX;
        speedLimit = City2017Settings.SPEED_LIMIT;
        speedLimitIsActive = true;
        // Both limits start at speedLimit; ChangeSpeedLimit later changes only the target limit.
        carControl.carSetting.LimitTargetForwardSpeed = speedLimit;
        carControl.carSetting.LimitForwardSpeed = speedLimit;
    }

    void FixedUpdate()
    {
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            return;
        }
        saveStepCount++;
        // At Unity's default 0.02 s fixed step, 250 steps means one save every 5 seconds.
        if (saveStepCount == 250)
        {
            saveStepCount = 0;
            City2017DataStore.SaveFuel();
            City2017DataStore.SaveMoney();
            City2017DataStore.SaveCondition();
        }
    }

    void Update()
    {
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            return;
        }
        if ((engineStatus == CarEngineStatus.On) && (carStatus == CarStatus.Run))
        {
            if (nitroIsOn)
            {
                // Consumption settings are per 1000 seconds: a setting of 100 burns 0.1 fuel per
                // second, so a full 80 lasts 800 seconds.
                fuel -= City2017RemoteSettings.NitroFuelConsumption / 1000f * Time.deltaTime;
            }
            else
            {
                fuel -= City2017RemoteSettings.FuelConsumption / 1000f * Time.deltaTime;
            }
            // Fuel is held at 1 rather than 0, and leaving Run stops further burning. Condition is
            // checked only when this fuel test fails and the engine is on with the car running.
            if (fuel < 1f && carStatus != CarStatus.NoFuel)
            {
                fuel = 1f;
                carStatus = CarStatus.NoFuel;
                City2017GameCore.NoFuel();
            }
            else if (condition <= 0f && carStatus != CarStatus.Broken)
            {
                condition = 0f;
                carStatus = CarStatus.Broken;
                City2017GameCore.CarDestroyed();
            }
        }
    }

    /// <summary>
    /// The status guard makes repeated calls report destruction only once.
    /// </summary>
    public static void CarInWater()
    {
        if (carStatus != CarStatus.Water)
        {
            INSTANCE.condition = 0f;
            carStatus = CarStatus.Water;
            City2017GameCore.CarDestroyed();
        }
    }

    /// <summary>
    /// Returns a fraction, not a percentage: 40 of 80 gives 0.5.
    /// </summary>
    public static float FuelPercent()
    {
        return (INSTANCE.fuel / INSTANCE.maxFuel);
    }

    /// <summary>
    /// Only the top is clamped, so a percent above 1 fills the tank and a negative one sets
    /// negative fuel.
    /// </summary>
    public static void SetFuelPercent(float percent)
    {
        INSTANCE.fuel = INSTANCE.maxFuel * percent;
        if (INSTANCE.fuel > INSTANCE.maxFuel)
        {
            INSTANCE.fuel = INSTANCE.maxFuel;
        }
    }

    public static float GetFuel()
    {
        return INSTANCE.fuel;
    }

    public static float GetMaxFuel()
    {
        return INSTANCE.maxFuel;
    }

    /// <summary>
    /// Unlike AddConditionPercent and SetCondition, this does no clamping.
    /// </summary>
    public static void SetConditionPercent(float percent)
    {
        INSTANCE.condition = INSTANCE.maxCondition * percent;
    }

    /// <summary>
    /// Adds a fraction of the maximum and clamps the result to 0..max: condition 90 plus 0.2 gives
    /// 110, stored as 100.
    /// </summary>
    public static void AddConditionPercent(float percent)
    {
        float temp = GetCondition() + INSTANCE.maxCondition * percent;
        if (temp > INSTANCE.maxCondition)
        {
            temp = INSTANCE.maxCondition;
        }
        if (temp < 0f)
        {
            temp = 0f;
        }
        INSTANCE.condition = temp;
    }

    public static void SetCondition(float value)
    {
        INSTANCE.condition = value;
        if (INSTANCE.condition < 0f) INSTANCE.condition = 0f;
        if (INSTANCE.condition > INSTANCE.maxCondition) INSTANCE.condition = INSTANCE.maxCondition;
    }

    public static float GetCondition()
    {
        return INSTANCE.condition;
    }

    public static float GetMaxCondition()
    {
        return INSTANCE.maxCondition;
    }

    public static float ConditionPercent()
    {
        return (INSTANCE.condition / INSTANCE.maxCondition);
    }

    public static bool IsSpeedLimit()
    {
        return INSTANCE.speedLimitIsActive;
    }

    /// <summary>
    /// Toggles the flag and sets only the target speed: speedLimit when on, maxSpeed when off.
    /// </summary>
    public static void ChangeSpeedLimit()
    {
        INSTANCE.speedLimitIsActive = !INSTANCE.speedLimitIsActive;
        if (IsSpeedLimit())
        {
            INSTANCE.carControl.carSetting.LimitTargetForwardSpeed = INSTANCE.speedLimit;
        }
        else
        {
            INSTANCE.carControl.carSetting.LimitTargetForwardSpeed = INSTANCE.maxSpeed;
        }
    }

    public static void OnEngine()
    {
        engineStatus = CarEngineStatus.On;
    }

    public static void OffEngine()
    {
        engineStatus = CarEngineStatus.Off;
    }

    public static void BrokenEngine()
    {
        engineStatus = CarEngineStatus.Broken;
    }

    public static CarEngineStatus GetEngineStatus()
    {
        return engineStatus;
    }

    public static void SetCarStatus(CarStatus stat)
    {
        carStatus = stat;
    }

    public static CarStatus GetCarStatus()
    {
        return carStatus;
    }

    /// <summary>
    /// Nitro only changes which consumption rate Update applies.
    /// </summary>
    public static void TurnOnNitro()
    {
        nitroIsOn = true;
    }

    public static void TurnOffNitro()
    {
        nitroIsOn = false;
    }

    public static void SetCarSpotStatus(CarStatus status)
    {
        carSpotStatus = status;
    }
}
