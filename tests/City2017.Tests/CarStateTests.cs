// The car's state rules: City2017DataStore's load defaults, floors and money kept
// across a reload; City2017CarSettings' fuel drain, empty tank and breakdown, condition clamp; the
// three crash tiers of City2017CarDestroyDetector and the walls City2017CarCollider lets off.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CarStateTests : IDisposable
{
    /// <summary>
    /// The earlier value is kept so that Dispose can put the variable back.
    /// </summary>
    readonly string dataPath = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
    readonly GameObject root = SceneKit.Obj("CarStateTests");
    readonly GameObject car, hud;

    public CarStateTests()
    {
        // Each test gets an empty data folder, so the load starts from defaults.
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
        // Clearing the loaded flag and the instance makes the data store and the car settings
        // start again for this test.
        SetStatic(typeof(City2017DataStore), "dataIsLoaded", false);
        SetStatic(typeof(City2017CarSettings), "INSTANCE", null);
        // The fuel drain and the three crash tiers below depend on these values.
        City2017RemoteSettings.FuelConsumption = 160f;
        City2017RemoteSettings.CarDestroyMin = 0.02f;
        City2017RemoteSettings.CarDestroyMid = 0.05f;
        City2017RemoteSettings.CarDestroyMax = 0.1f;
        SetStatic(typeof(City2017GameplayMenager), "carIsEmpty", true);

        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        car = SceneKit.Obj("Car", root.transform);
        VehicleControl vc = SceneKit.Add<VehicleControl>(car);
        SceneKit.Add<City2017CarSettings>(root, "car", car, "carControl", vc);
        SceneKit.Add<City2017CarCollider>(car, "audioSource", car.AddComponent<AudioSource>(), "cameraOut", car.AddComponent<ObjectShake>(), "vc", vc,
            "emoticon2d", SceneKit.Obj("AngryFace", car.transform));
        // The holder is never activated. The game core and route manager instances are set by
        // reflection instead.
        GameObject held = SceneKit.Obj("Held", root.transform, default(Vector3), false);
        hud = SceneKit.Obj("HUD", root.transform);
        SetStatic(typeof(City2017GameCore), "INSTANCE", SceneKit.Add<City2017GameCore>(held, "hud", hud));
        SetStatic(typeof(City2017BusRouteManager), "INSTANCE", SceneKit.Add<City2017BusRouteManager>(held));
        // One short frame lets the newly added components run their first update.
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        // The engine is switched off and the car paused before the objects go.
        City2017CarSettings.OffEngine();
        City2017CarSettings.SetCarStatus(CarStatus.Pause);
        UnityEngine.Object.DestroyImmediate(root);
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", dataPath);
    }

    /// <summary>
    /// Only non-public static fields are found. For a public or missing field, GetField returns
    /// null and SetValue throws.
    /// </summary>
    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    /// <summary>
    /// The flag is cleared so that LoadData reads the prefs again instead of skipping.
    /// </summary>
    static void Reload()
    {
        SetStatic(typeof(City2017DataStore), "dataIsLoaded", false);
        City2017DataStore.LoadData();
    }

    [Fact]
    public void LoadGivesDefaultsRaisesLowFuelAndConditionAndKeepsMoney()
    {
        Assert.Equal((1000f, 80f, 100f), (City2017DataStore.GetWallet(), City2017DataStore.GetFuel(), City2017DataStore.GetCondition()));

        PlayerPrefs.SetFloat("FUEL_", 10f);
        PlayerPrefs.SetFloat("CONDITION_", 5f);
        City2017DataStore.AddMoney(250f);
        Reload();
        // 1000 plus 250 is kept. Fuel 10 is raised to 40 and condition 5 to 33.1.
        Assert.Equal((1250f, 40f, 33.1f), (City2017DataStore.GetWallet(), City2017DataStore.GetFuel(), City2017DataStore.GetCondition()));
    }

    [Fact]
    public void FuelDrainsWhileTheEngineRunsAndAnEmptyTankOrAWreckStopsTheCar()
    {
        City2017CarSettings.OffEngine();
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        PlayerLoop.Run(10f);
        // With the engine off, nothing drains over 10 seconds.
        Assert.Equal(80f, City2017CarSettings.GetFuel());
        City2017CarSettings.OnEngine();
        PlayerLoop.Run(10f);
        // Ten seconds with the engine on take 1.6, so 80 becomes 78.4, checked to 2 decimals.
        Assert.Equal(78.4f, City2017CarSettings.GetFuel(), 2);

        // The value is a fraction: 0.01 reads back as fuel 1. That is enough to stop the car and
        // hide the HUD.
        City2017CarSettings.SetFuelPercent(0.01f);
        PlayerLoop.Run(0.02f);
        Assert.Equal((CarStatus.NoFuel, CarEngineStatus.Off, 1f, false),
            (City2017CarSettings.GetCarStatus(), City2017CarSettings.GetEngineStatus(), City2017CarSettings.GetFuel(), hud.activeSelf));

        // The HUD is shown again so the next check can see the breakdown hide it.
        hud.SetActive(true);
        City2017CarSettings.SetFuelPercent(1f);
        // A full tank with condition 0 still gives Broken.
        City2017CarSettings.SetCondition(0f);
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        City2017CarSettings.OnEngine();
        PlayerLoop.Run(0.02f);
        Assert.Equal((CarStatus.Broken, CarEngineStatus.Off, false), (City2017CarSettings.GetCarStatus(), City2017CarSettings.GetEngineStatus(), hud.activeSelf));
    }

    [Fact]
    public void AddConditionPercentClampsToZeroAndMax()
    {
        City2017CarSettings.SetCondition(50f);
        City2017CarSettings.AddConditionPercent(0.8f);
        // 50 plus 80 caps at 100, minus 150 floors at 0, and plus 25 gives 25.
        Assert.Equal(100f, City2017CarSettings.GetCondition());
        City2017CarSettings.AddConditionPercent(-1.5f);
        Assert.Equal(0f, City2017CarSettings.GetCondition());
        City2017CarSettings.AddConditionPercent(0.25f);
        Assert.Equal(25f, City2017CarSettings.GetCondition());
    }

    [Fact]
    public void CrashTiersCostConditionAndFareTime()
    {
        City2017Fare.SetDistance(1800f);
        // After Reset with distance 1800, the fare counter reads -2. The hits add 7.5, 15, 15 and
        // 30 to it.
        City2017Fare.Reset();
        (float power, float condition, float counter)[] hits = { (25f, 98f, 5.5f), (26f, 93f, 20.5f), (55f, 88f, 35.5f), (56f, 78f, 65.5f) };
        // The tier bounds lie between 25 and 26 and between 55 and 56. Condition drops 2, 5, 5 and
        // 10.
        foreach ((float power, float condition, float counter) in hits)
        {
            City2017CarDestroyDetector.Collision(power);
            Assert.Equal(condition, City2017CarSettings.GetCondition(), 3);
            Assert.Equal(counter, City2017Fare.GetCounterTime(), 3);
        }
    }

    [Fact]
    public void FirstContactAndWallsCostNothing()
    {
        City2017Fare.SetDistance(1800f);
        City2017Fare.Reset();
        foreach (string name in new[] { "TrafficCar", "Invisible Wall", "Block Wall", "Lamp" })
        {
            // The counter stays at -2 for the first three names. The lamp then takes 10 condition
            // and adds 30 to the counter.
            car.SendMessage("OnCollisionEnter", new Collision(SceneKit.Obj(name, root.transform), Vector3.forward * 60f));
            bool costs = name == "Lamp";
            Assert.Equal(costs ? 90f : 100f, City2017CarSettings.GetCondition(), 3);
            Assert.Equal(costs ? 28f : -2f, City2017Fare.GetCounterTime(), 3);
        }
    }
}
