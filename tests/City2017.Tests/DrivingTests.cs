// Driving and the car's state: the job through the host, then the rules it rests on:
// when roadside assistance is offered, and where the respawn puts the car and that it lets go of
// the lock. The crash tiers and walls are in CarStateTests.
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives one whole run through HostRun until the tank is empty, then pays for roadside assistance.
/// The script idles 280 s so the aggressive ad hides the HUD, then drives again until the fuel runs
/// out. Each "state" command writes one report, and the asserts below read those reports chunk by
/// chunk.
/// </summary>
public class DrivingTest
{
    [Fact]
    public void CarRunsDryGetsAssistanceAndIsRefuelledFor1000()
    {
        // The aggressive ad (after 270 s) hides the HUD, which lets the gas go: it is pressed again.
        string output = HostRun.Run("wait 5\ntap StartEngineButton\nwait 6\ndrive 1 0\nwait 2\nhit StreetLamp1 60\nhit Invisible Wall 60\nstate\n"
            + "wait 280\ndrive 1 0\nwait 220\nstate\ndrive 1 0\nwait 20\nstate\ntap AssistancePayButton\nwait 1\nstate\ntap RespawnButton\n");
        // The split leaves the log from before the first state command in states[0]. Each later
        // chunk starts with one report and carries the log of the commands that follow it, up to
        // the next state command. So the refused drive command shows up in states[2], and the
        // payment shows up in states[4].
        string[] states = output.Split("> state");

        // The wall hit is logged by name, but it never reaches the destroy detector.
        Assert.Contains("collision.gameObject.name Invisible Wall", states[0]);
        Assert.DoesNotContain("CarDestroyDetector Collision", states[0]);
        // The first report still shows full condition after the lamp hit and the wall hit.
        Assert.Contains("condition: 100 of 100", states[1]);
        Assert.Contains("car status: NoFuel", states[2]);
        Assert.Contains("engine status: Off", states[2]);
        // Screens reads the "screens:" line of this chunk. The HUD is absent from it while the
        // assistance screen is up.
        Assert.DoesNotContain("HUD", Screens(states[2]));
        Assert.Contains("Screen - Assistance - Show - NoFuel", states[2]);
        // Outside, the dashboard clocks still read the empty tank; the hidden HUD lets the gas go.
        Assert.Matches(new Regex("camera: outside\nclocks: .*fuel lamp on"), states[2]);
        // The drive command after the second report is refused because the HUD is hidden. That is
        // why the third report reads speed 0.
        Assert.Contains("error: drive 1 0: the HUD's drive controls are not shown", states[2]);
        Assert.Contains("speed: 0\n", states[3]);
        Assert.Contains("Assistance", Screens(states[3]));
        Assert.Contains("car status: Run", states[4]);
        // The fuel value is parsed with the invariant culture, so the decimal point parses the
        // same on any machine locale.
        Assert.True(float.Parse(Regex.Match(states[4], "fuel: (\\S+)").Groups[1].Value, CultureInfo.InvariantCulture) > 79.8f, states[4]);
        // Exactly 1000 leaves the wallet between the third report and the fourth, the fourth being
        // taken after AssistancePayButton.
        Assert.Equal(Wallet(states[3]) - 1000f, Wallet(states[4]));
        Assert.DoesNotContain("Assistance", Screens(states[4]));
        // RespawnOnStart is logged after the last report, when RespawnButton is tapped.
        Assert.Contains("RespawnOnStart", states[4]);
    }

    /// <summary>
    /// A failed match returns an empty Value. The Substring calls below would then throw, so a
    /// missing line fails the test with an exception.
    /// </summary>
    static string Line(string output, string key) => Regex.Match(output, "^" + key + ": .*$", RegexOptions.Multiline).Value;

    /// <summary>
    /// Skips the 9 characters of "screens: ". For example, "screens: HUD, Assistance" gives {
    /// "HUD", "Assistance" }.
    /// </summary>
    static string[] Screens(string output) => Line(output, "screens").Substring(9).Split(", ");

    /// <summary>
    /// Skips the 8 characters of "wallet: " and parses the rest with the invariant culture.
    /// </summary>
    static float Wallet(string output) => float.Parse(Line(output, "wallet").Substring(8), CultureInfo.InvariantCulture);
}

/// <summary>
/// Builds a small scene by hand: a car, an assistance panel with its parts, GUI3D, a GUI controller
/// and a game core. The tests then check when the panel opens.
/// </summary>
public class AssistanceTriggerTests : IDisposable
{
    /// <summary>
    /// Keeps the caller's data path so that Dispose can restore it. The constructor points the
    /// variable at a fresh folder.
    /// </summary>
    readonly string dataPath = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
    readonly GameObject root = SceneKit.Obj("AssistanceTriggerTests");
    readonly VehicleControl vc;
    readonly City2017GUIAssistance assistance;
    readonly Text caption;

    public AssistanceTriggerTests()
    {
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
        // Sets the private static INSTANCE to null before the new core is added, so a value from
        // another test does not carry over.
        typeof(City2017GameCore).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        GameObject car = SceneKit.Obj("Car", root.transform);
        vc = SceneKit.Add<VehicleControl>(car);
        GameObject panel = SceneKit.Obj("Assistance", root.transform);
        // Part makes a named child of the panel and adds a component of type T to it.
        T Part<T>(string name) where T : Component => SceneKit.Obj(name, panel.transform).AddComponent<T>();
        caption = Part<Text>("Caption");
        assistance = SceneKit.Add<City2017GUIAssistance>(panel, "centerPanel", Part<GUIMove>("Center"), "rightPanel", Part<GUIMove>("Right"),
            "bottomBanner", Part<Image>("Banner"), "walletLabel", Part<Text>("Wallet"), "captionText", caption);
        SceneKit.FillEmpty(assistance);
        City2017GUI3D gui3D = SceneKit.Add<City2017GUI3D>(SceneKit.Obj("GUI3D", root.transform));
        SceneKit.FillEmpty(gui3D);
        City2017GUIController controller = SceneKit.Add<City2017GUIController>(SceneKit.Obj("GUIController", root.transform), "guiAssistance", assistance);
        SceneKit.Add<City2017GameCore>(SceneKit.Obj("GameCore", root.transform), "car", SceneKit.Add<City2017Car>(car), "hud", SceneKit.Obj("HUD", root.transform),
            "gui3D", gui3D, "guiController", controller);
        // Runs the loop for 0.02 s so the new components start before any test body runs.
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        // The car status is static and outlives the test, so it is set back to Pause before the
        // scene is destroyed.
        City2017CarSettings.SetCarStatus(CarStatus.Pause);
        UnityEngine.Object.DestroyImmediate(root);
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", dataPath);
    }

    [Fact]
    public void OfferedAfter10StillStepsAndNotWhileTheCarMoves()
    {
        // Runs with the car moving, then switches the status to NoFuel. Two seconds later the
        // panel is still hidden, because the car has not stood still.
        vc.accel = 1f;
        PlayerLoop.Run(1f);
        City2017CarSettings.SetCarStatus(CarStatus.NoFuel);
        PlayerLoop.Run(2f);
        Assert.False(assistance.gameObject.activeSelf);

        // Releases the accelerator and calls the collision check, so the standstill count can
        // begin.
        vc.accel = 0f;
        vc.ColisionDetection();
        // 0.18 s at 0.02 s a step is nine still steps, and the panel is still hidden. The next
        // step is the tenth, and the panel opens.
        PlayerLoop.Run(0.18f);
        Assert.False(assistance.gameObject.activeSelf);
        PlayerLoop.Run(0.02f);
        Assert.True(assistance.gameObject.activeSelf);
        Assert.Equal("Refuel your car", caption.text);
    }

    [Fact]
    public void InWaterOfferedWhileTheCarStillMoves()
    {
        // Unlike NoFuel, the Water status opens the panel within 0.2 s even though the accelerator
        // is still at 1.
        vc.accel = 1f;
        PlayerLoop.Run(1f);
        City2017CarSettings.SetCarStatus(CarStatus.Water);
        PlayerLoop.Run(0.2f);
        Assert.True(assistance.gameObject.activeSelf);
        Assert.Equal("Repair your car", caption.text);
    }
}

/// <summary>
/// Builds a car at (5, 0.25, 5) and a respawn with one start position, (0, 0.25, 0). The camera
/// manager sits on an inactive object and is set as INSTANCE by hand.
/// </summary>
public class RespawnTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("RespawnTests");
    readonly GameObject car;
    readonly City2017CarRespawn respawn;

    public RespawnTests()
    {
        // Clears the static last detector and sets carIsEmpty, so each test starts with no street
        // remembered.
        SetStatic(typeof(City2017CarRespawn), "detector", null);
        SetStatic(typeof(City2017GameplayMenager), "carIsEmpty", true);
        City2017CarSettings.SetCarSpotStatus(CarStatus.Run);
        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        car = SceneKit.Obj("Car", root.transform, new Vector3(5f, 0.25f, 5f));
        car.AddComponent<Rigidbody>();
        SceneKit.Add<VehicleControl>(car);
        respawn = SceneKit.Add<City2017CarRespawn>(SceneKit.Obj("Respawn", root.transform), "positions", new[] { new Vector3(0f, 0.25f, 0f) },
            "rotations", new[] { new Vector3(0f, 90f, 0f) }, "car", car, "hand", car.AddComponent<hands>());
        GameObject rig = SceneKit.Obj("Rig", root.transform);
        rig.AddComponent<DriftCamera>();
        // The object is created inactive. The camera manager on it is then set as the static
        // INSTANCE directly.
        GameObject held = SceneKit.Obj("Held", root.transform, default(Vector3), false);
        SetStatic(typeof(City2017CameraMenager), "INSTANCE", SceneKit.Add<City2017CameraMenager>(held, "cameraOutside", SceneKit.Obj("CameraOutside", rig.transform)));
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    /// <summary>
    /// Makes a street rotated by yaw, with its detector 100 ahead along the street's local z axis.
    /// For example, a street at (100, 0, 50) with yaw 90 puts the detector at (200, 0, 50).
    /// </summary>
    City2017TrafficDetector Street(bool fourLine, Vector3 position, float yaw)
    {
        GameObject street = SceneKit.Obj(fourLine ? "Street4" : "Street2", root.transform, position);
        street.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
        SceneKit.Add<City2017TrafficLineGenerator>(street, "isFourLine", fourLine);
        return SceneKit.Add<City2017TrafficDetector>(SceneKit.Obj("Detector", street.transform, new Vector3(0f, 0f, 100f)));
    }

    /// <summary>
    /// The lock is held right after Respawn and is still held at 0.9 s. It is released by 1.1 s.
    /// </summary>
    void RespawnAndSeeTheLockReleased()
    {
        respawn.Respawn();
        Assert.True(City2017CarRespawn.IsLocked());
        PlayerLoop.Run(0.9f);
        Assert.True(City2017CarRespawn.IsLocked());
        PlayerLoop.Run(0.2f);
        Assert.False(City2017CarRespawn.IsLocked());
    }

    [Fact]
    public void PutsTheCarInTheLaneOfTheLastDetectorOnTwoAndFourLaneStreets()
    {
        (City2017TrafficDetector detector, Vector3 position, float yaw)[] cases =
        {
            (Street(false, new Vector3(-150f, 0f, 500f), 0f), new Vector3(-151.15f, 0.25f, 600f), 0f),
            (Street(true, new Vector3(100f, 0f, 50f), 90f), new Vector3(200f, 0.25f, 46.25f), 90f),
        };
        // The expected spots lie beside each detector at the respawn height of 0.25. On the
        // two-lane street at yaw 0 the car goes 1.15 to -x of (-150, 0, 600). On the four-lane
        // street at yaw 90 it goes 3.75 to -z of (200, 0, 50).
        foreach ((City2017TrafficDetector detector, Vector3 position, float yaw) in cases)
        {
            City2017CarRespawn.SetLastStreetDetector(detector);
            RespawnAndSeeTheLockReleased();
            Assert.True(Vector3.Distance(position, car.transform.position) < 0.01f, "car at " + car.transform.position);
            // The yaw is compared to 2 decimal places.
            Assert.Equal(yaw, car.transform.eulerAngles.y, 2);
        }
    }

    [Fact]
    public void WithNoDetectorPutsTheCarAtTheStartAndReleasesTheLock()
    {
        RespawnAndSeeTheLockReleased();
        // With no detector set, the car lands on positions[0].
        Assert.True(Vector3.Distance(new Vector3(0f, 0.25f, 0f), car.transform.position) < 0.01f, "car at " + car.transform.position);
    }
}

// The live bonus count: a bonus that the 10 s spacing or a remote switch keeps from
// being made is not counted.
public class BonusCountTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("BonusCountTests");

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    [Fact]
    public void OnlyABonusMadeIsCounted()
    {
        // The settings are added on an inactive object, given a full tank and full condition, and
        // set as the static INSTANCE by hand.
        GameObject held = SceneKit.Obj("Held", root.transform, default(Vector3), false);
        City2017CarSettings settings = SceneKit.Add<City2017CarSettings>(held, "maxFuel", 80f, "fuel", 80f, "maxCondition", 100f, "condition", 100f);
        typeof(City2017CarSettings).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
        typeof(City2017CarRespawn).GetField("respawnLock", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        City2017RemoteSettings.ShowBonusMoney = true;
        SceneKit.Add<City2017BonusMenager>(root, "bonusObjects", new[] { SceneKit.Obj("Fuel", held.transform), SceneKit.Obj("Money", held.transform), SceneKit.Obj("Repair", held.transform) });
        GameObject street = SceneKit.Obj("Street", root.transform);
        SceneKit.Add<City2017TrafficLineGenerator>(street, "isFourLine", false);
        GameObject detector = SceneKit.Obj("Detector", street.transform);
        // Running 10.2 s passes the 10 s spacing before the baseline count is taken.
        PlayerLoop.Run(10.2f);
        int count = City2017BonusMenager.GetCount();

        // The first bonus is made. A second one at once falls inside the spacing and is refused.
        Assert.NotNull(City2017BonusMenager.CreateBonus(detector));
        Assert.Null(City2017BonusMenager.CreateBonus(detector));
        // After another 10.2 s the spacing no longer blocks, but with the remote switch off the
        // bonus is still refused.
        PlayerLoop.Run(10.2f);
        City2017RemoteSettings.ShowBonusMoney = false;
        Assert.Null(City2017BonusMenager.CreateBonus(detector));
        // ShowBonusMoney is static, so it is switched back on before the count is checked. Of the
        // three attempts, only one was counted.
        City2017RemoteSettings.ShowBonusMoney = true;
        Assert.Equal(count + 1, City2017BonusMenager.GetCount());
    }
}
