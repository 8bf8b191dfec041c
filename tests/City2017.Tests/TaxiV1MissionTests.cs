// Engine v1 missions. Without --game the game is the bus game, so a picked-up
// call makes a bus client at a stop; the call, route, clock, GO sign, wrong-way sign and the fail
// paths are the v1 mission's own. The taxi game (--game Taxi_1) has the client wait at a junction
// and gives a key part for each drop-off. Rule tests: the clock's time and label, and when a call
// may ring, where a client stands at a junction, and no helper cube is left on the car.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Two classes run the host with a v1 script and search its log in order. After finds each marker
/// from the last one, and Screens reads the first screens line from there. TaxiV1RuleTests wires
/// gameplay, clock, client manager, call centre, generator and timer on one root. It sets the
/// engine-settings singleton and calls private methods by reflection, then steps the player loop to
/// move timers on.
/// </summary>
public class TaxiV1MissionTests
{
    /// <summary>
    /// Shared prefix: a 5 s wait, then the engine start.
    /// </summary>
    const string Start = "wait 5\ntap StartEngineButton\n";

    /// <summary>
    /// Returns the first screens line at or after from. With none it returns an empty string,
    /// because a failed Match yields empty groups.
    /// </summary>
    static string Screens(string output, int from)
    {
        return Regex.Match(output.Substring(from), "^screens: (.*)$", RegexOptions.Multiline).Groups[1].Value;
    }

    /// <summary>
    /// Ordinal search from from. It returns the start of the match, so a chained search begins at
    /// that match rather than past it. A miss fails with the whole log in the message.
    /// </summary>
    static int After(string output, string text, int from)
    {
        int at = output.IndexOf(text, from, StringComparison.Ordinal);
        Assert.True(at >= 0, "missing after " + from + ": " + text + "\n" + output);
        return at;
    }

    [Fact]
    public void CallRingsAfterTheBreakAndPickingUpShowsRouteClockGoAndWrongWay()
    {
        // The states fall 7 s and 9 s after the engine starts, 6 s after pickup, and after a 3.5 s
        // turn.
        string output = HostRun.Run(Start + "wait 7\nstate\nwait 2\nstate\ntap CallPickUpButton\nwait 6\nstate\n"
            + "drive 1 0\nwait 2\ndrive 1 1\nwait 3.5\ndrive 1 0\nwait 1\nstate\n", null, "--engine v1");

        // 7 s in there is no call yet. Two seconds later there is one, which brackets the end of
        // the break.
        int at = After(output, "> wait 7", 0);
        Assert.DoesNotContain("Call,", Screens(output, at));
        at = After(output, "> wait 2", at);
        Assert.Contains("Call,", Screens(output, at));
        at = After(output, "> tap CallPickUpButton", at);
        at = After(output, "CreateWaitingClient", at);
        // A route of about 200 gives 30.0 s. The two spaces before "time" must match the log
        // exactly.
        Assert.Matches(new Regex(@"GetDistance\(\) 200[.\d]*  time: 30\.0"), output.Substring(at));
        // Six seconds after pickup, the call screen is gone and Clock and Go show without the
        // wrong-way sign.
        string route = Screens(output, After(output, "> wait 6", at));
        Assert.DoesNotContain("Call,", route);
        Assert.Contains("Clock, Go", route);
        Assert.DoesNotContain("WrongWay", route);
        // After the 3.5 s steer and a straight second, WrongWay is the last screen.
        Assert.EndsWith("Clock, WrongWay", Screens(output, After(output, "> drive 1 0\n> wait 1", at)));
    }

    [Fact]
    public void MissedCallTimeOutAndRunOverClientFailWithTicketAndAd()
    {
        // The 9 + 15 + 5 waits let a call ring out and the ad follow. The pickup then waits 34 s
        // and 3 s more. A later call is picked up and the client is run over.
        string output = HostRun.Run(Start + "wait 9\nwait 15\nwait 5\nwait 10\nstate\ntap CallPickUpButton\nwait 34\nstate\nwait 3\nstate\n"
            + "wait 11\ntap CallPickUpButton\nwait 6\nenter ClientV1NPC\nwait 1\nstate\n", null, "--engine v1");

        // A missed call: the ad comes 5 s after the 15 s of ringing, and the next call after the break.
        int at = After(output, "ShowFullScreenAd: Call - Time - Out", After(output, "> wait 5", 0));
        // By the end of the 10 s wait after the ad, the next call is ringing.
        Assert.Contains("Call,", Screens(output, After(output, "> wait 10", at)));
        // The clock (30 s from 5 s after the pick-up) runs out: the fail ticket and the ad.
        at = After(output, "> wait 34", at);
        // 34 s after pickup is before 5 + 30 = 35, so the clock still shows.
        Assert.Contains("Clock", Screens(output, at));
        at = After(output, "> wait 3\n", at);
        // By 37 s the ticket is logged before the time-out ad.
        Assert.True(After(output, "ShowTicket Time", at) < After(output, "ShowFullScreenAd: Client - Time out", at));
        // The first screens line after the 3 s wait shows the fail ticket and no clock.
        string failed = Screens(output, at);
        Assert.Contains("FailTicket", failed);
        Assert.DoesNotContain("Clock", failed);
        // Running the client over fails at once; the ad follows 1 s later.
        at = After(output, "ShowTicket Time", After(output, "> enter ClientV1NPC", at));
        // Both markers are searched from the ticket, so the "> wait 1" echo must come before the
        // fail ad.
        Assert.True(After(output, "> wait 1", at) < After(output, "ShowFullScreenAd: Client - Fail", at));
    }
}

/// <summary>
/// A whole v1 taxi run with --game Taxi_1, from call to drop-off and the next call.
/// </summary>
public class TaxiGameV1Test
{
    // The stand-in taxi gains 12 km/h a second up to 100: the client waits by the junction 400
    // ahead, 100 to the right; from there the ride ends at the junction 300 further on.
    internal const string ToDropOff = "wait 5\ntap StartEngineButton\nwait 15\ntap CallPickUpButton\nwait 6\nstate\n"
        + "drive 1 0\nexit HomeSpot\nwait 16.5\ndrive -1 0\nwait 3\ndrive 0 0\nwait 1\nenter ClientSpotV1(Clone)\nwait 80\n"
        + "drive 1 0\nwait 15\ndrive -1 0\nwait 3\ndrive 0 0\nwait 1\nexit ClientSpotV1(Clone)\nenter ClientSpotV1(Clone)\n";

    [Fact]
    public void ClientPickedUpAtAJunctionAndDroppedOffGivesTheFirstKeyPartThenTheNextCall()
    {
        // After the drop-off, 9 s and then 20 s more let the key part and the next call appear
        // before the last state.
        string output = HostRun.Run(ToDropOff + "wait 9\nstate\nwait 20\nstate\n", null, "--engine v1 --game Taxi_1");

        // The order runs from placing the client, through pickup and the route line to the target,
        // to drop-off, the first key part and a new call.
        HostRun.InOrder(output, "CreateClient", "SetClientOnPosition", "screens: HUD", "Clock, Go", "Passenger GoToCar", "Passenger in car", "SetSpotOnMeta",
            "SetRoadLineSettings", "GetOutOfTheCar", "key: Key to your new car, part 1 of 5", "Call, ");
        // No error lines and no ticket: the run must succeed without any fail path.
        Assert.DoesNotContain("error:", output);
        Assert.DoesNotContain("ShowTicket", output);
    }
}

public class TaxiV1RuleTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("TaxiV1RuleTests");
    readonly GameObject car, target;
    readonly City2017TaxiV1Gameplay gameplay;
    readonly City2017Taxi1Clock clock;
    readonly City2017Taxi1TrafficClientManager clients;
    readonly City2017GUICallCenter callCenter;
    readonly City2017Taxi1ClientGenerator generator;
    readonly City2017Taxi1ClientGeneratorTimer timer;

    public TaxiV1RuleTests()
    {
        City2017EngineSettings settings = SceneKit.Add<City2017EngineSettings>(SceneKit.Obj("EngineSettings", root.transform));
        // Sets the private singleton so lookups of the engine settings see this Taxi_1 object.
        typeof(City2017EngineSettings).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
        SceneKit.Set(settings, "gameName", GameName.Taxi_1);
        car = SceneKit.Obj("Car", root.transform);
        target = SceneKit.Obj("Target", root.transform);
        GameObject v1 = SceneKit.Obj("TaxiV1", root.transform);
        clock = SceneKit.Add<City2017Taxi1Clock>(SceneKit.Obj("Clock", root.transform), "timerLabel", SceneKit.Obj("Label", root.transform).AddComponent<Text>(),
            "normalColor", Color.white, "alertColor", Color.red);
        clients = SceneKit.Add<City2017Taxi1TrafficClientManager>(SceneKit.Obj("Clients", root.transform));
        callCenter = SceneKit.Add<City2017GUICallCenter>(SceneKit.Obj("CallCenter", root.transform));
        SceneKit.FillEmpty(callCenter);
        gameplay = SceneKit.Add<City2017TaxiV1Gameplay>(v1, "clock", clock, "clientManager", clients, "callCenter", callCenter,
            "roadLine", SceneKit.Add<City2017TaxiV1RoadLine>(SceneKit.Obj("RoadLine", root.transform), "car", car.transform, "target", target.transform));
        generator = SceneKit.Add<City2017Taxi1ClientGenerator>(v1, "gameplay", gameplay, "clientManager", clients, "callCenter", callCenter);
        timer = SceneKit.Add<City2017Taxi1ClientGeneratorTimer>(v1, "generator", generator, "gameplay", gameplay,
            "settings", SceneKit.Add<City2017Taxi1ClientGeneratorSettings>(v1));
        // Set after the generator and the timer exist, because both are created with gameplay
        // already linked.
        SceneKit.Set(gameplay, "clientGenerator", generator, "clientGeneratorTimer", timer);
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    /// <summary>
    /// Moves the target along z with the car at the origin, then runs the private SetClockTime and
    /// returns the clock's time.
    /// </summary>
    float ClockTimeFor(float distance)
    {
        target.transform.position = new Vector3(0f, 0f, distance);
        typeof(City2017TaxiV1Gameplay).GetMethod("SetClockTime", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gameplay, null);
        return clock.GetTime();
    }

    [Fact]
    public void ClockIsRouteLengthTimesTimeDistanceAtLeast30SecondsShownAsMinutesAndSeconds()
    {
        Text label = (Text)SceneKit.Get(clock, "timerLabel");
        // The label reads 02:29 after 0.5 s, so this route starts near 150 s and the seconds are
        // cut down.
        Assert.Equal(1000f * City2017TaxiV1GameplaySettings.TIME_DISTANCE, ClockTimeFor(1000f), 3);
        clock.Active();
        PlayerLoop.Run(0.5f);
        Assert.Equal("02:29", label.text);

        // The 30 s floor sets this time. After 0.5 s, 29.5 s remain and the label shows 00:29.
        Assert.Equal(30f, ClockTimeFor(100f));
        PlayerLoop.Run(0.5f);
        Assert.Equal("00:29", label.text);
        Assert.Equal(Color.white, label.color);
        // 20 s more leaves 9.5 s, shown as 00:09, and the colour has turned from white to red.
        PlayerLoop.Run(20f);
        Assert.Equal("00:09", label.text);
        Assert.Equal(Color.red, label.color);
        // Stops the clock so it does not keep running.
        clock.Deactive();
    }

    [Fact]
    public void AClientPlacedForwardStandsOnTheFrontOfTheJunctionAndBackOnTheBack()
    {
        City2017Taxi1TrafficDetector junction = SceneKit.Add<City2017Taxi1TrafficDetector>(SceneKit.Obj("Junction", root.transform), "carBody", car);
        GameObject client = SceneKit.Obj("Client", root.transform);
        junction.SetClient(client, City2017Taxi1TrafficClientManager.Direction.Forward);
        // Forward puts the client at local x 0.5133 and z 1.6107, facing 0. These are exact float
        // compares.
        Assert.Equal((0.5133f, 1.6107f, 0f), (client.transform.localPosition.x, client.transform.localPosition.z, client.transform.eulerAngles.y));
        junction.SetClient(client, City2017Taxi1TrafficClientManager.Direction.Back);
        // Back mirrors both offsets and turns the client 180 degrees.
        Assert.Equal((-0.5133f, -1.6107f, 180f), (client.transform.localPosition.x, client.transform.localPosition.z, client.transform.eulerAngles.y));
    }

    [Fact]
    public void FindingAJunctionLeavesNoHelperCubeOnTheCar()
    {
        GameObject junctions = SceneKit.Obj("Junctions", root.transform);
        // One junction with a box collider 300 ahead of the car.
        SceneKit.Obj("Junction", junctions.transform, new Vector3(0f, 0f, 300f)).AddComponent<BoxCollider>().gameObject.AddComponent<City2017Taxi1TrafficDetector>();
        SceneKit.Set(clients, "detectorsCoreObject", junctions, "car", car);
        typeof(City2017Taxi1TrafficClientManager).GetMethod("FindBestDetector", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clients, null);
        // One more loop step, so an object removed by a deferred Destroy is gone before the
        // children are counted.
        PlayerLoop.Run(0.02f);
        Assert.Equal(0, car.transform.childCount);
    }

    [Fact]
    public void CallIsAvailableOnlyWithNoClientAndAnIdleCallCentreAndTheBreakWaitsForIt()
    {
        // Fresh state, with no client and an idle call centre, allows a call.
        Assert.True(generator.CheckCallAvailable());
        foreach (Taxi1TrafficClientManagerAction status in new[] { Taxi1TrafficClientManagerAction.ClientWaiting, Taxi1TrafficClientManagerAction.ClientInCar, Taxi1TrafficClientManagerAction.ClientWaitingToKill })
        {
            SceneKit.Set(clients, "status", status);
            Assert.False(generator.CheckCallAvailable(), status.ToString());
        }
        SceneKit.Set(clients, "status", Taxi1TrafficClientManagerAction.NoClient);
        // Every action except Idle blocks the call, and ShowCall returns false then.
        foreach (CallCenterAction action in new[] { CallCenterAction.Call, CallCenterAction.NewClient, CallCenterAction.Greate, CallCenterAction.Fail, CallCenterAction.Hide })
        {
            SceneKit.Set(callCenter, "action", action);
            Assert.False(generator.CheckCallAvailable(), action.ToString());
            Assert.False(generator.ShowCall());
        }

        // The first call rings 8 s after the timer is on, but the break does not run while a client waits.
        SceneKit.Set(callCenter, "action", CallCenterAction.Idle);
        SceneKit.Set(clients, "status", Taxi1TrafficClientManagerAction.ClientWaiting);
        gameplay.StartGame();
        // 12 s with a client waiting leaves the centre idle.
        PlayerLoop.Run(12f);
        Assert.Equal(CallCenterAction.Idle, callCenter.GetAction());
        SceneKit.Set(clients, "status", Taxi1TrafficClientManagerAction.NoClient);
        // The break counts only from here: 7.9 s is not enough, and 0.2 s more rings the call.
        PlayerLoop.Run(7.9f);
        Assert.Equal(CallCenterAction.Idle, callCenter.GetAction());
        PlayerLoop.Run(0.2f);
        Assert.Equal(CallCenterAction.Call, callCenter.GetAction());
        // Turned off so no later call rings after the test.
        timer.TurnOff();
    }
}
