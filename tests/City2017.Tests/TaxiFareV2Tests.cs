// The engine v2 taxi fare: a client waits at a street detector, is picked up, rides to a
// target the GPS routes to, and the summary pays price, tip and time bonus; or the time runs out.
// The client is made with the car past the detector, so it stands on the far side facing back:
// the car turns round to it, and turns round again for the target (Street1Detector6, 493 away).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Two test classes check the v2 fare from both ends. TaxiFareV2Test feeds HostRun a script of
/// waits, taps, drive inputs and trigger enters, then reads the printed log. TaxiFareV2RuleTests
/// builds a small scene and calls the client, GPS, fare and GUI members directly. Both scripts
/// share the Pickup prefix and then either finish the fare or outwait its limit. The log readers
/// take "wallet: " and "screens: " lines by position, one for each state command in the script, so
/// adding or removing a state shifts every index used below.
/// </summary>
public class TaxiFareV2Test
{
    /// <summary>
    /// Starts the engine, takes the first state (wallet[0]), drives to Street1Detector1 and turns
    /// round with a steer one way and then the other. It then creeps to ClientSpot and stops. The
    /// closing 7 s wait and state (wallet[1]) come after the stop.
    /// </summary>
    const string Pickup = "wait 5\ntap StartEngineButton\nwait 6\nstate\ndrive 1 0\nwait 8\nenter Street1Detector1\nwait 0.5\n"
        + "drive -1 0\nwait 1\ndrive 0.1 1\nwait 1.6\ndrive 0.1 -1\nwait 4.8\ndrive 0.1 0\nwait 5\n"
        + "enter ClientSpot\ndrive -1 0\nwait 0.75\ndrive 0 0\nwait 7\nstate\n";

    [Fact]
    public void AWholeFarePaysPriceTipAndTimeBonusIntoTheWallet()
    {
        // Leaves ClientSpot, turns round again and drives to the target. It stops and waits 3 s,
        // then takes the state with the summary up (index 2). It taps Continue and takes the state
        // after it (index 3), then enters Street1Detector7 to let a new client spawn.
        string output = HostRun.Run(Pickup + "exit ClientSpot\ndrive 1 0\nwait 2\ndrive 0.1 1\nwait 2\ndrive 0.1 -1\nwait 6.42\ndrive 1 0\nwait 21.2\n"
            + "enter ClientSpot\ndrive -1 0\nwait 2.45\ndrive 0 0\nwait 3\nstate\ntap SummaryContinueButton\nwait 1\nstate\nenter Street1Detector7\n", null, "--engine v2");

        // Entering another detector after Continue creates a new waiting client, which shows that
        // the street is free again.
        HostRun.InOrder(output, "CreateWaitingClient 2", "Passenger GoToCar", "Passenger in car", "GetClientMeta: Street1Detector6", "StartFare targetPosition",
            "SetJourney", "SetDistance 493", "Phone(0.0, 540.0, 0.0)", "GetOutOfTheCar", "ShowSummary price: ", "> tap SummaryContinueButton", "> enter Street1Detector7", "CreateWaitingClient 2");
        // The groups match digits only, so a decimal price or a missing summary line leaves a
        // group empty and float.Parse throws.
        Match summary = Regex.Match(output, "ShowSummary price: (\\d+) tip: (\\d+) time bonus: (\\d+) total: (\\d+)");
        float[] paid = new float[4];
        for (int i = 0; i < 4; i++)
        {
            paid[i] = float.Parse(summary.Groups[i + 1].Value, CultureInfo.InvariantCulture);
        }
        Assert.True(paid[0] >= 5f && paid[1] > 0f && paid[2] > 0f, summary.Value);
        // The summary prints whole numbers, so this float sum is exact.
        Assert.Equal(paid[0] + paid[1] + paid[2], paid[3]);
        float[] wallet = Lines(output, "wallet: ");
        // wallet[2] is read while the summary shows. Payment is already in by then, and wallet[3]
        // staying equal shows that Continue pays nothing more.
        Assert.Equal(wallet[0] + paid[3], wallet[2]);
        Assert.Equal(wallet[2], wallet[3]);
        // screens[2] has the summary open and HUD no longer first. screens[3] is back to HUD-first
        // with the summary gone.
        string[] screens = Regex.Matches(output, "^screens: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        Assert.Contains("Summary", screens[2]);
        Assert.False(screens[2].StartsWith("HUD,"), screens[2]);
        Assert.DoesNotContain("Summary", screens[3]);
        Assert.StartsWith("HUD,", screens[3]);
    }

    [Fact]
    public void RunningPastTheTimeLimitFailsTheClientAndFreesTheStreet()
    {
        // 84 s after the pickup state is past the time limit for this 493 route. The state and the
        // detector enter follow the failure.
        string output = HostRun.Run(Pickup + "wait 84\nstate\nenter Street1Detector2\n", null, "--engine v2");

        HostRun.InOrder(output, "Passenger in car", "SetDistance 493", "ClientFail", "ShowTicket Time", "> state", "> enter Street1Detector2", "CreateWaitingClient 2", "Passenger look");
        Assert.DoesNotContain("ShowSummary", output);
        float[] wallet = Lines(output, "wallet: ");
        // wallet[2] is the state after the 84 s wait: the failed fare left the wallet as it was at
        // the start.
        Assert.Equal(wallet[0], wallet[2]);
        Assert.Matches(new Regex("^screens: .*FailTicket", RegexOptions.Multiline), output);
    }

    static float[] Lines(string output, string label)
    {
        // Anchored per line, so a label token must be followed by one non-space token to the end
        // of the line. No match gives an empty array. A non-numeric token makes float.Parse throw.
        return Regex.Matches(output, "^" + label + "(\\S+)$", RegexOptions.Multiline).Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
    }
}

// The rules the fare rests on: one waiting client at a time and none while the respawn lock holds
// or a client rides; the GPS route length sets the time limit; the summary pays its sum once.
public class TaxiFareV2RuleTests : IDisposable
{
    /// <summary>
    /// Saved so Dispose can restore the variable for other tests.
    /// </summary>
    readonly string dataPath = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
    /// <summary>
    /// Every object hangs under root, so one DestroyImmediate in Dispose clears the scene.
    /// </summary>
    readonly GameObject root = SceneKit.Obj("TaxiFareV2RuleTests");
    readonly GameObject car, detector;
    readonly City2017GUIController gui;

    public TaxiFareV2RuleTests()
    {
        // A fresh data folder per test, so the wallet starts from new storage each time.
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
        // These private statics outlive a test instance, so each test starts with no waiting
        // client, no respawn lock and an empty car.
        ResetStatics();
        car = SceneKit.Obj("Car", root.transform);
        GameObject street = SceneKit.Obj("Street", root.transform, new Vector3(0f, 0f, 50f));
        SceneKit.Add<City2017TrafficLineGenerator>(street, "isFourLine", true);
        detector = SceneKit.Obj("Detector", street.transform);
        // The client prefab is created inactive.
        SceneKit.Add<City2017TrafficManager>(SceneKit.Obj("Traffic", root.transform), "car", car, "clientPrefab", SceneKit.Obj("Client", root.transform, default(Vector3), false));
        SceneKit.Add<City2017ClientMenager>(SceneKit.Obj("Clients", root.transform), "car", car, "traffic", street);

        GameObject gps = SceneKit.Obj("GPS", root.transform);
        gps.AddComponent<City2017GPS>();
        GameObject route = SceneKit.Obj("GPSRoute", gps.transform);
        SceneKit.Obj("GPSLine", route.transform).AddComponent<LineRenderer>();
        SceneKit.Add<City2017GPSRoute>(route, "car", car.transform, "target", SceneKit.Obj("GPSTarget", route.transform).transform, "noSignal", SceneKit.Obj("NoSignal", route.transform));

        GameObject summary = SceneKit.Obj("Summary", root.transform, default(Vector3), false);
        gui = SceneKit.Add<City2017GUIController>(SceneKit.Obj("GUI", root.transform), "summary", summary,
            "phone", SceneKit.Obj("Phone", root.transform, default(Vector3), false).AddComponent<City2017Phone>());
        foreach (string label in new[] { "summaryPrice", "summaryTip", "summaryTimeBonus", "summaryTotal" })
        {
            SceneKit.Set(gui, label, SceneKit.Obj(label, summary.transform).AddComponent<Text>());
        }
        // One 0.02 s loop step before any test body runs.
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        ResetStatics();
        // Distance is cleared before Reset, the same order that StartFare uses.
        City2017Fare.SetDistance(0f);
        City2017Fare.Reset();
        UnityEngine.Object.DestroyImmediate(root);
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", dataPath);
    }

    static void ResetStatics()
    {
        SetStatic(typeof(City2017ClientMenager), "waitingClientCount", 0);
        SetStatic(typeof(City2017CarRespawn), "respawnLock", false);
        SetStatic(typeof(City2017GameplayMenager), "carIsEmpty", true);
    }

    static void SetStatic(Type type, string name, object value)
    {
        // GetField returns null for a wrong name or binding, and SetValue on it then throws
        // NullReferenceException.
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    [Fact]
    public void OneClientWaitsAtATimeAndNoneWhileTheRespawnLockHoldsOrAClientRides()
    {
        // Neither blocked call may create a client. The count and the detector's child count are
        // both checked.
        SetStatic(typeof(City2017CarRespawn), "respawnLock", true);
        City2017ClientMenager.CreateWaitingClient(detector);
        SetStatic(typeof(City2017CarRespawn), "respawnLock", false);
        SetStatic(typeof(City2017GameplayMenager), "carIsEmpty", false);
        City2017ClientMenager.CreateWaitingClient(detector);
        Assert.Equal((0, 0), (City2017ClientMenager.GetWaitingClientCount(), detector.transform.childCount));

        SetStatic(typeof(City2017GameplayMenager), "carIsEmpty", true);
        // Only the first call with both blocks lifted succeeds. The second returns false and adds
        // no child.
        Assert.True(City2017ClientMenager.CreateWaitingClient(detector));
        Assert.False(City2017ClientMenager.CreateWaitingClient(detector));
        Assert.Equal((1, 1), (City2017ClientMenager.GetWaitingClientCount(), detector.transform.childCount));
        Assert.Equal("Client(Clone)", detector.transform.GetChild(0).name);
    }

    [Fact]
    public void TheRouteLengthSetsTheTimeLimitAndARouteOfLength0GivesNone()
    {
        // The car sits at the origin, so a journey to z 540 gives a route of 540, and 540 gives a
        // 90 s limit.
        City2017GPS.SetJourney(new Vector3(0f, 0f, 540f));
        City2017Fare.SetDistance(City2017GPSRoute.GetDistance());
        Assert.Equal(90f, City2017Fare.GetMaxTime(), 3);

        // A journey to the car's own spot has length 0, and a time limit of 0.
        City2017GPS.SetJourney(car.transform.position);
        City2017Fare.SetDistance(City2017GPSRoute.GetDistance());
        Assert.Equal(0f, City2017Fare.GetMaxTime());
    }

    [Fact]
    public void TheSummaryPaysPriceTipAndTimeBonusOnceAndNoTimeBonusWithoutALimit()
    {
        float wallet = City2017DataStore.GetWallet();
        // Distance 1800 and 60 s on the counter give 90 + 120 beside the price. The price of 40.7
        // is expected as 40, so it is cut down rather than rounded.
        StartFare(1800f, 40.7f, 60f);
        gui.ShowSummary(false);
        // The second call must not pay again.
        gui.ShowSummary(false);
        Assert.Equal(wallet + 40f + 90f + 120f, City2017DataStore.GetWallet());
        Assert.Equal("$ 250", ((Text)SceneKit.Get(gui, "summaryTotal")).text);

        // Hidden first, so the next ShowSummary pays for the new fare.
        gui.HideSummary();
        StartFare(0f, 12.2f, 60f);
        gui.ShowSummary(false);
        // Distance 0 gives no tip or bonus on top, and 12.2 pays 12.
        Assert.Equal(wallet + 250f + 12f, City2017DataStore.GetWallet());
        Assert.Equal("$ 0", ((Text)SceneKit.Get(gui, "summaryTimeBonus")).text);
    }

    /// <summary>
    /// Sets distance and resets, then overwrites the private price and counter time.
    /// </summary>
    static void StartFare(float distance, float price, float time)
    {
        City2017Fare.SetDistance(distance);
        City2017Fare.Reset();
        SetStatic(typeof(City2017Fare), "price", price);
        SetStatic(typeof(City2017Fare), "counterTime", time);
    }
}
