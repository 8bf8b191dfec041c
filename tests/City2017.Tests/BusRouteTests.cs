// The bus route, engine v1: the call centre's phone starts a route of 4 to 7 stops; at
// each stop the doors let one client in and one passenger out, the close button follows and then
// the next stop; the last one shows the summary, whose Next saves the points, and the next call
// starts a new route. The stop's clock running out fails the route.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BusRouteTests
{
    const string Start = "wait 5\ntap StartEngineButton\nwait 15\ntap CallPickUpButton\n";

    // The route's stops and the first one's clock hang on the frames before the pick-up (the
    // game's random draws), so a first run up to it reads them; the same input gives the same.
    static readonly Lazy<string> Picked = new Lazy<string>(() => HostRun.Run(Start + "wait 1\n", Save(), "--engine v1"));

    [Fact]
    public void RouteDrivenStopByStopEndsInTheSummaryThatAddsThePoints()
    {
        string data = Save();
        string output = HostRun.Run(ToSummary() + "state\ntap SummaryNextButton\nwait 15\ntap CallPickUpButton\nwait 1\n", data, "--engine v1");

        int summary = output.IndexOf("Analytics: Screen - Summary - Show", StringComparison.Ordinal);
        Assert.True(summary > 0, output);
        string route = output.Substring(0, summary);
        int stops = Regex.Matches(route, "Passenger GoToCar").Count;
        Assert.InRange(stops, 4, 7);
        Assert.Equal(stops, Regex.Matches(route, "SetRoadLineSettings").Count);
        Assert.DoesNotContain("error:", route);
        Assert.DoesNotContain("ShowTicket", output);
        Assert.Matches(new Regex("^screens: .*SummaryV2", RegexOptions.Multiline), output.Substring(summary));
        string next = output.Substring(output.IndexOf("OnNextPress", summary, StringComparison.Ordinal));
        Assert.Contains("ShowFullScreenAd - Summary Screen - Complete", next);
        Assert.Contains("Start New Route", next.Substring(next.IndexOf("EndOfTheRouteReset", StringComparison.Ordinal)));
        // Stops, clients and the crash row give 700 a stop, the speed rows up to 300 more (the 4th car
        // needs 10000, out of reach).
        Assert.InRange(Number(File.ReadAllText(Path.Combine(data, "playerprefs.txt")), "_Progress_Points\t(\\S+)"), 750f * stops, 1000f * stops);
    }

    [Fact]
    public void ClockRunningOutAtAStopFailsTheRoute()
    {
        float time = Number(Picked.Value, "GetDistance\\(\\) \\S+  time: (\\S+)");
        string output = HostRun.Run(Start + "wait " + (time + 7f).ToString(CultureInfo.InvariantCulture) + "\nstate\nenter ClientSpotV1(Clone)\nwait 10\ntap CallPickUpButton\nwait 1\n", Save(), "--engine v1");

        Assert.DoesNotContain("Passenger GoToCar", output);
        Assert.Contains("ShowTicket Time", output);
        Assert.Contains("ShowFullScreenAd - Client - Time out", output);
        Assert.Matches(new Regex("^screens: .*FailTicket", RegexOptions.Multiline), output);
        Assert.Contains("error: enter ClientSpotV1(Clone): no object named", output);
        Assert.Equal(2, Regex.Matches(output, "Start New Route").Count);
    }

    // From the boot, the route driven stop by stop until its summary is up.
    internal static string ToSummary()
    {
        // The stand-in bus gains 7.5 km/h a second (up to 100) and brakes 40: 12.6 s + 2.4 s cover
        // 196 units, 9 s + 1.7 s cover 100. It stops 4 short of each stop (200, 300 ... 1300).
        StringBuilder s = new StringBuilder(Start + Drive(12.6f, 2.4f));
        for (int x = 200; x < Number(Picked.Value, "SetRoadLineSettings \\((\\d+)"); x += 100)
        {
            s.Append(Drive(9f, 1.7f));
        }
        for (int i = 0; i < 7; i++)
        {
            s.Append("enter ClientSpotV1(Clone)\nwait 1.5\ntap BusOpenDoorButton\nwait 6\ntap BusCloseDoorButton\nwait 3.5\n" + Drive(9f, 1.7f));
        }
        return s + "wait 8\n";
    }

    static string Drive(float gas, float brake) => FormattableString.Invariant($"drive 1 0\nwait {gas}\ndrive -1 0\nwait {brake}\ndrive 0 0\nwait 0.1\n");

    // A new save in which 3 cars are open, so the next one needs 10000 points.
    static string Save()
    {
        string data = HostRun.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "int\tKey_Unlocked_Cars\t3\n");
        return data;
    }

    static float Number(string text, string pattern)
    {
        Match match = Regex.Match(text, pattern);
        Assert.True(match.Success, "no " + pattern + " in:\n" + text);
        return float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
    }
}

// The rules under the route: City2017BusRouteManager's choice of stops and City2017GUISummaryV2's
// rows, points bar and Next.
public class BusRouteRuleTests : IDisposable
{
    readonly string dataPath = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
    readonly GameObject root = SceneKit.Obj("BusRouteRuleTests");
    readonly GameObject car;
    readonly City2017BusRouteManager manager;

    public BusRouteRuleTests()
    {
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
        PlayerPrefs.SetInt("Key_Unlocked_Cars", 3);
        typeof(City2017BusRouteManager).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Twelve stops 100 apart along +x, on the right of a bus heading +x.
        List<City2017BusRoutePoint> stops = new List<City2017BusRoutePoint>();
        for (int i = 1; i <= 12; i++)
        {
            GameObject stop = SceneKit.Obj("Stop" + i, root.transform, new Vector3(100f + 100f * i, 0f, -7f));
            stop.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            stops.Add(SceneKit.Add<City2017BusRoutePoint>(stop));
        }
        City2017BusRoute route = SceneKit.Add<City2017BusRoute>(root, "stopPoints", stops, "stopPointsDirection", stops.Select(p => City2017BusRoutePointDirection.Right).ToArray());
        car = SceneKit.Obj("Bus", root.transform, new Vector3(250f, 0f, 0f));
        manager = SceneKit.Add<City2017BusRouteManager>(SceneKit.Obj("Route", root.transform), "car", car, "activeRoute", route);
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", dataPath);
    }

    [Fact]
    public void RouteIs4To7StopsInARowFromOneAheadAtLeast150Away()
    {
        // Heading just right of +x: the stop at 200 is behind, the one at 300 only 50 away.
        car.transform.eulerAngles = new Vector3(0f, 100f, 0f);
        for (int r = 0; r < 20; r++)
        {
            List<float> xs = Route();
            Assert.InRange(xs.Count, 4, 7);
            Assert.True(xs[0] >= 400f, "start " + xs[0]);
            Assert.Equal(Enumerable.Range(0, xs.Count).Select(i => xs[0] + 100f * i), xs);
        }

        // Facing away, no stop passes the direction check: after 30 tries one far enough is taken.
        car.transform.eulerAngles = new Vector3(0f, 280f, 0f);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        List<float> back = Route();
        Console.SetOut(console);
        Assert.True(back[0] >= 400f, "start " + back[0]);
        Assert.True(Regex.Matches(log.ToString(), "Point is wrong").Count >= 30, log.ToString());
        Assert.DoesNotContain("Point is ok", log.ToString());
    }

    [Fact]
    public async Task CarNearEveryStartStopStillGetsARoute()
    {
        // The stops drawn in round the bus (245 to 355): none is 150 away, so after 60 tries any
        // start is taken.
        foreach (City2017BusRoutePoint stop in root.GetComponentsInChildren<City2017BusRoutePoint>())
        {
            stop.transform.position = new Vector3(stop.transform.position.x / 10f + 225f, 0f, -7f);
        }
        Task<List<float>> route = Task.Run(Route);
        Assert.True(await Task.WhenAny(route, Task.Delay(TimeSpan.FromSeconds(20))) == route, "no route found");
        Assert.InRange((await route).Count, 4, 7);
    }

    [Fact]
    public void FrontDoorPart2TurnsThePassengerBeforeTheStepUp()
    {
        GameObject passenger = SceneKit.Obj("Passenger", root.transform);
        Animator animator = SceneKit.Obj("Model", passenger.transform).AddComponent<Animator>();
        SceneKit.Add<StartAnimation>(passenger, "animationObject", animator.gameObject);
        City2017CarBusPassangerAnimator walk = SceneKit.Add<City2017CarBusPassangerAnimator>(passenger,
            "frontDoorRoutePoints", Enumerable.Range(0, 4).Select(i => SceneKit.Obj("FrontDoor" + i, root.transform).transform).ToArray());
        City2017CarBusAnimator bus = SceneKit.Add<City2017CarBusAnimator>(SceneKit.Obj("BusAnimator", root.transform, default(Vector3), false), "frontPassanger", walk);

        bus.GoToFrontDoorPart2();

        Assert.Equal("idle", animator.lastState);
    }

    [Fact]
    public void SummaryRowsScoreTheRouteAndNextSavesThePointsOrGivesTheNextCar()
    {
        GameObject p = SceneKit.Obj("Progress", root.transform);
        City2017ProgressManager progress = SceneKit.Add<City2017ProgressManager>(p, "settings", SceneKit.Add<City2017ProgressManagerSettings>(p),
            "key", SceneKit.Add<City2017Key>(p, "carNames", CityScene.CarNames), "busRouteManager", manager);
        GameObject screen = SceneKit.Obj("Summary", root.transform, default(Vector3), false);
        City2017GUISummaryV2 summary = screen.AddComponent<City2017GUISummaryV2>();
        summary.item = Enumerable.Range(0, 5).Select(i => Filled<City2017GUISummaryV2Part>("Row" + i)).ToArray();
        summary.topBarPanel = Filled<City2017GUISummaryV2TopBar>("TopBarPanel");
        ButtonIcon next = SceneKit.Obj("Next", root.transform).AddComponent<ButtonIcon>();
        next.background = SceneKit.Obj("NextBack", next.transform).AddComponent<Image>().gameObject;
        next.caption = SceneKit.Obj("NextCaption", next.transform).AddComponent<Text>().gameObject;
        summary.nextButtonObject = next.gameObject;
        summary.nameLabel = Ui("Name");
        summary.topBar = Ui("TopBar");
        summary.bottomBanner = Ui("Banner");
        summary.itemValue = new float[5];
        summary.itemMaxValue = new float[5];
        summary.progressManager = progress;
        SceneKit.FillEmpty(summary);
        int hidden = 0, newCar = 0;
        summary.ScreenHideComplete += () => hidden++;
        summary.ScreenHideCompleteAndShowNewCar += () => newCar++;
        screen.SetActive(true);
        PlayerLoop.Run(0.02f);

        // 4 stops, 3 clients, 1 crash, half the clock left: speed 0.8, rounded to 50s.
        Stats(4, 3, 1, 50f);
        GetStats(summary);
        Assert.Equal(new float[] { 400, 300, 650, 300, 2000 }, summary.itemValue);
        Assert.Equal(new float[] { 400, 400, 800, 300, 2000 }, summary.itemMaxValue);
        // Ten crashes and a clock past zero: the crash row's floor (half) and speed's (0.25).
        manager.ResetRoute();
        Stats(4, 3, 10, -10f);
        GetStats(summary);
        Assert.Equal(new float[] { 400, 100, 200, 300, 1000 }, summary.itemValue);

        // 200 saved + 2000 stay under the 10000 of the 4th car: Next saves them.
        progress.SetProgressPoints(200f);
        Next(summary);
        Assert.Equal(2200f, progress.GetUserPoints());
        Assert.Equal((1, 0), (hidden, newCar));
        // From 9000 the bar stops at 10000: Next saves 0 and the new car follows.
        progress.SetProgressPoints(9000f);
        Next(summary);
        Assert.Equal(0f, progress.GetUserPoints());
        Assert.Equal((1, 1), (hidden, newCar));
    }

    [Fact]
    public void ARowOfNoStopsFillsToZeroAndCountsZero()
    {
        City2017GUISummaryV2Part row = Filled<City2017GUISummaryV2Part>("EmptyRow");
        row.SetMultiplier(100);
        row.SetProgressValue(0f, 0f);
        row.ShowProgress();
        PlayerLoop.Run(2f);
        Assert.Equal((0f, "0 x 100"), (row.barImage.fillAmount, row.barLabelText.text));
    }

    List<float> Route()
    {
        manager.FindNewRoute();
        manager.ResetRoute();
        List<float> xs = new List<float> { Mathf.Round(manager.GetActiveStopPoint().transform.position.x) };
        while (!manager.IsLastStop())
        {
            manager.SetNextActiveStopPoint();
            xs.Add(Mathf.Round(manager.GetActiveStopPoint().transform.position.x));
        }
        return xs;
    }

    void Stats(int stops, int clients, int collisions, float realTime)
    {
        for (int i = 0; i < stops; i++)
        {
            manager.AddStopStat();
        }
        for (int i = 0; i < clients; i++)
        {
            City2017BusRouteManager.AddClientStat();
        }
        for (int i = 0; i < collisions; i++)
        {
            City2017BusRouteManager.AddCollisionStat();
        }
        City2017BusRouteManager.AddTotalTime(100f);
        City2017BusRouteManager.AddRealTime(realTime);
    }

    // Show's steps past its banner: the rows' stats, the bar from the saved points, the rows added.
    static void GetStats(City2017GUISummaryV2 summary) => typeof(City2017GUISummaryV2).GetMethod("GetStats", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(summary, null);

    static void Next(City2017GUISummaryV2 summary)
    {
        summary.ShowTopBar();
        summary.ShowItemsProgress();
        SceneKit.Set(summary, "nextIsAvaliable", true);
        summary.OnNextPress();
        PlayerLoop.Run(5f);
    }

    T Filled<T>(string name) where T : Component
    {
        GameObject go = SceneKit.Obj(name, root.transform, default(Vector3), false);
        T part = go.AddComponent<T>();
        SceneKit.FillEmpty(part);
        go.SetActive(true);
        return part;
    }

    GameObject Ui(string name)
    {
        GameObject go = SceneKit.Obj(name, root.transform);
        go.AddComponent<RectTransform>();
        return go;
    }
}
