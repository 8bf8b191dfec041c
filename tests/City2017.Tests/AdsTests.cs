// Ads, banners, analytics and remote settings, through the host: a rewarded repair at
// the assistance screen, the aggressive ad, the corner bonus, the fake and the served banner, the
// run count and version check, the remote values. Then the rules they rest on, in process.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FyberPlugin;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact runs the game through HostRun.Run with a script of host commands and checks the text
/// it prints. The output echoes each command as "&gt; command", and After uses that echo to look
/// only at what a command caused.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// Puts one command per line and ends with a newline, so Script("wait 5", "state") gives "wait
    /// 5\nstate\n", the same shape as the scripts written out by hand.
    /// </summary>
    static string Script(params string[] lines) => string.Join("\n", lines) + "\n";

    /// <summary>
    /// Cuts the output at the first match of the marker, using ordinal comparison so culture plays
    /// no part. A marker that never appears makes IndexOf give -1 and Substring throw, which fails
    /// the test.
    /// </summary>
    static string After(string output, string marker) => output.Substring(output.IndexOf(marker, StringComparison.Ordinal));

    [Fact]
    public void RewardedAdRepairsTheBrokenCarAtTheAssistanceScreenForFree()
    {
        // Eleven hits of strength 100 on a street lamp after 30 s of running. The checks below
        // expect them to leave the car Broken, with condition 0 of 100 and the Assistance screen
        // open.
        string hits = string.Concat(System.Linq.Enumerable.Repeat("hit StreetLamp1 100\n", 11));
        // The first tap starts the rewarded ad and the Escape key closes it early. The second tap,
        // after the state check, is the one whose ad the checks expect to be shown.
        string output = HostRun.Run("wait 5\ntap StartEngineButton\nwait 30\n" + hits + "wait 2\nstate\nwait 2\ntap AssistanceAdButton\nkey Escape\nwait 2\nstate\n"
            + "tap AssistanceAdButton\nwait 2\nstate\n");

        Assert.Contains("Fyber: started for app", output);
        Assert.Contains("FyberCore: OnAdAvailable: INTERSTITIAL", output);
        Assert.Contains("FyberCore: OnAdAvailable: REWARDED_VIDEO", output);
        // (.|\n)* lets the match run across lines, since . stops at a newline. Broken and Off must
        // come before a screens line that lists Assistance.
        Assert.Matches(new Regex("car status: Broken\\s+engine status: Off(.|\\n)*screens: .*Assistance"), output);
        // The ad closed early with the back key gives nothing, and the screen stays.
        string closed = After(output, "> key Escape");
        Assert.Contains("Fyber: rewarded video finished CLOSE_ABORTED", closed);
        Assert.Matches(new Regex("Assistance - RewardedAd - InComplete(.|\n)*condition: 0 of 100(.|\n)*car status: Broken(.|\n)*screens: .*Assistance"), closed);
        // closed already starts past the first tap, so this finds the second tap of
        // AssistanceAdButton.
        string afterAd = After(closed, "> tap AssistanceAdButton");
        Assert.Contains("Fyber: rewarded video shown", afterAd);
        Assert.Contains("Analytics: Screen - Assistance - RewardedAd - Complete", afterAd);
        // The trailing newline keeps a longer figure such as 15000 from matching.
        Assert.Contains("wallet: 1500\n", afterAd);
        Assert.Contains("condition: 100 of 100", afterAd);
        Assert.Contains("car status: Run", afterAd);
    }

    [Fact]
    public void AggressiveAdShowsOnceTheAdTimeHasBeenDrivenWithNoClient()
    {
        // Drives for 265 s and then 10 s more, with a state after each, so the ad is expected
        // inside the second wait.
        string output = HostRun.Run(Script("wait 5", "tap StartEngineButton", "drive 1 0", "wait 265", "state", "wait 10", "state"));

        Assert.Contains("City2017AdManager StartAgressive", output);
        // Takes the text from the drive command up to the first state, which covers the 265 s
        // wait, and checks that no aggressive ad appeared there.
        Assert.DoesNotContain("AggressiveAd", After(output, "> drive").Substring(0, After(output, "> drive").IndexOf("> state")));
        // The ad must appear within the following 10 s, and the car must still be running after
        // it.
        string late = After(output, "> wait 10");
        Assert.Contains("ShowFullScreenAd: AggressiveAd Time", late);
        Assert.Contains("Fyber: interstitial shown", late);
        Assert.Contains("car status: Run", late);
    }

    [Fact]
    public void CornerBannerOpensTheStoreAndTheCornerBonusPaysCashForARewardedAd()
    {
        // Taps the corner banner 16 s after the engine starts and the corner bonus 11 s after
        // that. The bonus must be offered as Cash once the banner has been tapped.
        string output = HostRun.Run(Script("wait 5", "tap StartEngineButton", "wait 16", "tap CornerBannerButton", "wait 11", "tap CornerBonusButton", "wait 3", "state"));

        string banner = After(output, "> tap CornerBannerButton");
        Assert.Contains("CornerBanner - Show", output);
        Assert.Contains("OpenURL: market://details?id=org.example.city.taxi", banner);
        Assert.Contains("CornerBonus - Show - Cash", banner);
        string bonus = After(output, "> tap CornerBonusButton");
        Assert.Contains("Fyber: rewarded video shown", bonus);
        Assert.Contains("CornerBonus - RewardedAd - Complete - Cash", bonus);
        // The rewarded cash bonus must leave the wallet at exactly 2000; the newline keeps a
        // longer figure from matching.
        Assert.Contains("wallet: 2000\n", bonus);
    }

    [Fact]
    public void PauseShowsTheFakeBannerOfflineAndTheServedOneThroughTheLoopbackServer()
    {
        string script = Script("wait 5", "tap StartEngineButton", "wait 6", "tap PauseButton", "tap PauseBanner");

        // With both proxy variables cleared, WWW fetches only loopback hosts. The banner settings
        // therefore fail with an error, and the fake banner (1) is shown and opens the taxi page.
        string offline = HostRun.Run(script, null, "", 180, ("http_proxy", null), ("HTTP_PROXY", null));
        Assert.Contains("Banner Settings Error:", offline);
        Assert.Contains("Banner - Show - Pause - fake - 1", offline);
        Assert.Contains("OpenURL: market://details?id=org.example.city.taxi", offline);

        // BannerServer listens on a loopback port. Pointing http_proxy at it lets WWW send every
        // request there, so the served settings are used, along with banner 2, which links to the
        // bus page.
        int port = BannerServer.Start();
        string served = HostRun.Run(script, null, "", 180, ("http_proxy", "http://127.0.0.1:" + port), ("HTTP_PROXY", null));
        Assert.Contains("Banner Settings param: " + BannerServer.SettingsLine, served);
        Assert.DoesNotContain("Banner Error:", served);
        Assert.Contains("Banner - Show - Pause - served - 2", served);
        Assert.Contains("Banner - Click - Pause - City Bus - served - 2", served);
        Assert.Contains("OpenURL: market://details?id=org.example.city.bus", served);
    }

    [Fact]
    public void RunCountRisesAcrossRunsAndAVersionChangeIsReported()
    {
        // A fresh data folder gives a first run with count 1. The second run uses the same folder,
        // so the count rises to 2.
        string data = HostRun.NewDataFolder();
        string first = HostRun.Run("wait 1\n", data);
        Assert.Contains("GameStats_FirstRun", first);
        // The trailing space keeps counts such as 10 or 11 from matching.
        Assert.Contains("GameStats_Run Count: 1 ", first);
        Assert.Matches("HWS Pro - Memory - Size: \\d+", first);
        Assert.Contains("GamePlayStats - App - Start: " + Application.version, first);

        string prefs = Path.Combine(data, "playerprefs.txt");
        // Rewrites the stored version in playerprefs.txt, whose lines hold type, key and value
        // split by tabs. The second run then finds 0.9 and reports the update from it.
        File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("ApplicationVersion\t" + Application.version, "ApplicationVersion\t0.9"));
        string second = HostRun.Run("wait 1\n", data);
        Assert.DoesNotContain("GameStats_FirstRun", second);
        Assert.Contains("GameStats_AppIsUpdated: 0.9", second);
        Assert.Contains("GameStats_Run Count: 2 ", second);
    }

    [Fact]
    public void ServedRemoteValuesAreAppliedWithTheRangeRulesAndMissingKeysKeepTheDefaults()
    {
        string file = Path.Combine(HostRun.NewDataFolder(), "remote.txt");
        // Serves an ad time of 5, a minimum of 3 and a tick counter of -4 through
        // CITY2017_REMOTE_SETTINGS; no other key is in the file.
        File.WriteAllText(file, "AggressiveAdTime=5\nAggressiveAdMinTime=3\nAggressiveAdTickCounter=-4\n");
        string output = HostRun.Run(Script("wait 5", "tap StartEngineButton", "drive 1 0", "wait 84", "state", "wait 10", "state"),
            null, "", 180, ("CITY2017_REMOTE_SETTINGS", file));

        // The served 5 appears in the log. The rule tests show such a time replaced by 90 with a
        // minimum of 0, which fits no ad during the 84 s wait and one in the next 10 s.
        Assert.Contains("AggressiveAdTime: 5", output);
        string early = After(output, "> drive");
        // early runs from the drive command to the last wait, so it covers the first state.
        early = early.Substring(0, early.IndexOf("> wait 10"));
        Assert.DoesNotContain("AggressiveAd", early);
        // FuelConsumption is not served, so its default of 160 still burns fuel.
        Assert.Matches("fuel: 6\\d\\.\\d+ of 80", early);
        Assert.Contains("ShowFullScreenAd: AggressiveAd Time", After(output, "> wait 10"));
    }
}

// City2017RemoteSettings' range rules on the served values; a key not served keeps its value.
public class RemoteSettingsRuleTests
{
    /// <summary>
    /// Each row gives the served time, minimum and tick, then the expected values. 270, 150, 2 are
    /// kept. A time of 5, a minimum equal to or above the time, or a negative minimum each give 90
    /// and 0. A tick of -3 becomes 1, while 0 is kept. The null row serves nothing and keeps 270,
    /// 150, 2.
    /// </summary>
    [Theory]
    [InlineData(270f, 150f, 2f, 270f, 150f, 2f)]
    [InlineData(5f, 3f, 2f, 90f, 0f, 2f)]
    [InlineData(100f, 100f, 2f, 90f, 0f, 2f)]
    [InlineData(100f, 120f, 2f, 90f, 0f, 2f)]
    [InlineData(100f, -1f, 2f, 90f, 0f, 2f)]
    [InlineData(100f, 50f, -3f, 100f, 50f, 1f)]
    [InlineData(100f, 50f, 0f, 100f, 50f, 0f)]
    [InlineData(null, null, null, 270f, 150f, 2f)]
    public void AdTimesAndTickCounterKeepTheirRanges(float? time, float? min, float? tick, float expTime, float expMin, float expTick)
    {
        var values = (System.Collections.Generic.Dictionary<string, string>)typeof(RemoteSettings).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var saved = new System.Collections.Generic.Dictionary<string, string>(values);
        try
        {
            // Emptying it first makes the null row a case with no served keys at all.
            values.Clear();
            if (time != null)
            {
                values["AggressiveAdTime"] = time.Value.ToString(CultureInfo.InvariantCulture);
                values["AggressiveAdMinTime"] = min.Value.ToString(CultureInfo.InvariantCulture);
                values["AggressiveAdTickCounter"] = tick.Value.ToString(CultureInfo.InvariantCulture);
                // ShowBonusFuel is served as false in every non-null row, so it may stay true only
                // in the null row, as the second assert checks.
                values["ShowBonusFuel"] = "false";
            }
            (City2017RemoteSettings.AggressiveAdTime, City2017RemoteSettings.AggressiveAdMinTime, City2017RemoteSettings.AggressiveAdTickCounter) = (270f, 150f, 2f);
            (City2017RemoteSettings.ShowBonusFuel, City2017RemoteSettings.FuelConsumption) = (true, 160f);
            Update();

            Assert.Equal((expTime, expMin, expTick), (City2017RemoteSettings.AggressiveAdTime, City2017RemoteSettings.AggressiveAdMinTime, City2017RemoteSettings.AggressiveAdTickCounter));
            Assert.Equal(time == null, City2017RemoteSettings.ShowBonusFuel);
            // FuelConsumption is never served here, so it must keep the 160 set above.
            Assert.Equal(160f, City2017RemoteSettings.FuelConsumption);
        }
        finally
        {
            values.Clear();
            foreach (var pair in saved)
            {
                values[pair.Key] = pair.Value;
            }
            Update();
        }
    }

    // Runs City2017RemoteSettings' handler of the Updated event, as the service's fetch does.
    static void Update()
    {
        GameObject go = SceneKit.Obj("RemoteSettingsRuleTests", null, default(Vector3), false);
        typeof(City2017RemoteSettings).GetMethod("RemoteSettingsUpdated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(go.AddComponent<City2017RemoteSettings>(), null);
        UnityEngine.Object.DestroyImmediate(go);
    }
}

// City2017AdManager's timing: the time path, the tick path with its minimum time and 2 s window,
// the important screens that count as enough ticks, and what holds an ad back. City2017ADS runs its
// editor path (every ad available, shown at once), so the ad's name tells what fired.
public class AdManagerTimingTests : IDisposable
{
    const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
    readonly GameObject root = SceneKit.Obj("AdManagerTimingTests");
    readonly GameObject hud;

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test starts
    /// from this setup. It uses engine V2, a hud, an ad manager with its controls and the editor ad
    /// path. The car is empty, not blocked and at speed 50. The ad time is 20, the minimum 10 and
    /// the tick count 2, with important screens off.
    /// </summary>
    public AdManagerTimingTests()
    {
        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        hud = SceneKit.Obj("Hud", root.transform);
        SceneKit.Add<City2017AdManager>(root, "hud", hud, "speedAxisForward", SceneKit.Obj("F", root.transform).AddComponent<CnControls.DpadAxis>(),
            "speedAxisBackward", SceneKit.Obj("B", root.transform).AddComponent<CnControls.DpadAxis>(),
            "nitroButton", SceneKit.Obj("N", root.transform).AddComponent<CnControls.SimpleButton>(),
            "breakButton", SceneKit.Obj("K", root.transform).AddComponent<CnControls.SimpleButton>());
        typeof(City2017ADS).GetField("isTest", Static).SetValue(null, true);
        typeof(City2017GameplayMenager).GetField("carIsEmpty", Static).SetValue(null, true);
        City2017GameplayMenager.carIsBlock = false;
        SetSpeed(50f);
        City2017RemoteSettings.AggressiveAdTime = 20f;
        City2017RemoteSettings.AggressiveAdMinTime = 10f;
        City2017RemoteSettings.AggressiveAdTickCounter = 2f;
        City2017RemoteSettings.AggressiveAdImportScreenService = false;
        // One 0.02 s frame runs before the aggressive ads start. Clearing adName afterwards means
        // any name seen later comes from the test's own frames.
        PlayerLoop.Run(0.02f);
        City2017AdManager.StartAgressive();
        City2017ADS.adName = string.Empty;
    }

    /// <summary>
    /// Puts back the statics the setup changed and turns the aggressive ad off, so tests run later
    /// in the process get no ads from this one.
    /// </summary>
    public void Dispose()
    {
        typeof(City2017ADS).GetField("isTest", Static).SetValue(null, false);
        typeof(City2017AdManager).GetField("agressiveAdIsEnabled", Static).SetValue(null, false);
        SetSpeed(0f);
        UnityEngine.Object.DestroyImmediate(root);
    }

    /// <summary>
    /// Writes the private static speed field of City2017Car.
    /// </summary>
    static void SetSpeed(float speed) => typeof(City2017Car).GetField("speed", Static).SetValue(null, speed);

    [Fact]
    public void TimePathShowsTheAdOnlyAfterTheAdTime()
    {
        // 0.02 s of setup plus 19.5 s here stays under the 20 s ad time. One more second passes
        // it, and the time path names the ad.
        PlayerLoop.Run(19.5f);
        Assert.Equal(string.Empty, City2017ADS.adName);
        PlayerLoop.Run(1f);
        Assert.Equal("AggressiveAd Time", City2017ADS.adName);

        // After a show the clock starts again, so 19 s later no second ad has come.
        City2017ADS.adName = string.Empty;
        PlayerLoop.Run(19f);
        Assert.Equal(string.Empty, City2017ADS.adName);
    }

    [Fact]
    public void TickPathNeedsTheMinTimeEnoughTicksAndARecentTick()
    {
        // Two ticks reach the counter of 2, but only about 5 s have passed, under the 10 s
        // minimum, so no ad shows.
        PlayerLoop.Run(5f);
        City2017AdManager.TickCounter("Fuel");
        City2017AdManager.TickCounter("Fuel");
        PlayerLoop.Run(0.5f);
        Assert.Equal(string.Empty, City2017ADS.adName);

        // The minimum has now passed, yet the two ticks are 5.5 s old and nothing fires. A fresh
        // third tick then brings the ad within 0.1 s.
        PlayerLoop.Run(5f);
        Assert.Equal(string.Empty, City2017ADS.adName);
        City2017AdManager.TickCounter("Fuel");
        PlayerLoop.Run(0.1f);
        Assert.Equal("AggressiveAd Tick", City2017ADS.adName);

        City2017ADS.adName = string.Empty;
        // With important screens on, a single Service tick 10.5 s after that show is enough for
        // the tick path.
        City2017RemoteSettings.AggressiveAdImportScreenService = true;
        PlayerLoop.Run(10.5f);
        City2017AdManager.TickCounter("Service");
        PlayerLoop.Run(0.1f);
        Assert.Equal("AggressiveAd Tick", City2017ADS.adName);
    }

    [Theory]
    [InlineData("hud")]
    [InlineData("client")]
    [InlineData("blocked")]
    [InlineData("speed")]
    public void NoAdWhileTheHudIsHiddenAClientRidesTheCarIsBlockedOrItGoesOver110(string hold)
    {
        // Each row turns on one hold: the hud hidden, a client in the car, the car blocked, or a
        // speed of 111. The other rows run at exactly 110. 25 s passes the 20 s ad time, yet no ad
        // may show.
        hud.SetActive(hold != "hud");
        typeof(City2017GameplayMenager).GetField("carIsEmpty", Static).SetValue(null, hold != "client");
        City2017GameplayMenager.carIsBlock = hold == "blocked";
        SetSpeed(hold == "speed" ? 111f : 110f);

        PlayerLoop.Run(25f);
        Assert.Equal(string.Empty, City2017ADS.adName);
        // Puts the car flags back at once; Dispose resets the speed and destroys the hud with the
        // root.
        typeof(City2017GameplayMenager).GetField("carIsEmpty", Static).SetValue(null, true);
        City2017GameplayMenager.carIsBlock = false;
    }
}

// City2017ADS' rewarded result: only a rewarded ad closed as finished pays; any other close gives
// nothing, and either way the listeners are dropped so a later ad cannot pay this screen again. An
// interstitial that finishes meanwhile leaves them to the rewarded result.
public class RewardedAdResultTests
{
    [Theory]
    [InlineData("CLOSE_FINISHED", 1, 0)]
    [InlineData("CLOSE_ABORTED", 0, 1)]
    public void OnlyAFinishedRewardedAdCompletes(string message, int complete, int incomplete)
    {
        // The counters record which of the two static events fired; the test itself never removes
        // its handlers.
        int completed = 0, aborted = 0;
        City2017ADS.adsDelegate onComplete = () => completed++, onAbort = () => aborted++;
        City2017ADS.RewardedAdComplete += onComplete;
        City2017ADS.RewardedAdInComplete += onAbort;
        GameObject go = SceneKit.Obj("RewardedAdResultTests", null, default(Vector3), false);
        City2017ADS ads = go.AddComponent<City2017ADS>();
        AdResult interstitial = new AdResult(), result = new AdResult();
        // AdResult's AdFormat and Message are set by reflection, and the interstitial is marked
        // finished as well.
        typeof(AdResult).GetProperty("AdFormat").SetValue(interstitial, AdFormat.INTERSTITIAL);
        typeof(AdResult).GetProperty("Message").SetValue(interstitial, "CLOSE_FINISHED");
        typeof(AdResult).GetProperty("AdFormat").SetValue(result, AdFormat.REWARDED_VIDEO);
        typeof(AdResult).GetProperty("Message").SetValue(result, message);
        MethodInfo finished = typeof(City2017ADS).GetMethod("OnAdFinished", BindingFlags.NonPublic | BindingFlags.Instance);

        // An interstitial finishing first must leave the listeners in place. The rewarded result
        // then fires one event. The same result a second time must fire nothing, because the first
        // one dropped the listeners, so the totals come to 1 and 0 or 0 and 1.
        finished.Invoke(ads, new object[] { interstitial });
        finished.Invoke(ads, new object[] { result });
        finished.Invoke(ads, new object[] { result });
        UnityEngine.Object.DestroyImmediate(go);

        Assert.Equal((complete, incomplete), (completed, aborted));
    }
}

// Self-promotion and the corner bonus on their own: a banner shown before SelfAdvertisement has
// started, and a destroyed corner bonus that must leave the static events it joined.
public class SelfPromotionTests
{
    [Fact]
    public void ABannerShownBeforeSelfAdvertisementStartsTakesTheFakeBanner()
    {
        GameObject go = SceneKit.Obj("SelfPromotionTests", null, default(Vector3), false);
        // The fake downloader is named fake, with version 1, and goes to SelfAdvertisement beside
        // a separate downloader for the served banner.
        SelfAdvertisementDownloader fake = SceneKit.Add<SelfAdvertisementDownloader>(go, "name", "fake", "version", "1");
        SceneKit.Add<SelfAdvertisement>(go, "banner", go.AddComponent<SelfAdvertisementDownloader>(), "fakeBanner", fake,
            "settings", go.AddComponent<SelfAdvertisementSettings>());
        GameObject view = SceneKit.Obj("SelfPromotionBanner");
        view.AddComponent<UnityEngine.UI.Image>();
        view.AddComponent<UnityEngine.UI.Button>();
        SelfAdvertisementBanner banner = view.AddComponent<SelfAdvertisementBanner>();

        // No frame runs between activating the object and Init. The banner must still end up
        // holding the fake data, read back from its private bannerData.
        go.SetActive(true);
        banner.Init();
        Assert.Same(fake, SceneKit.Get(banner, "bannerData"));
        UnityEngine.Object.DestroyImmediate(go);
        UnityEngine.Object.DestroyImmediate(view);
    }

    [Fact]
    public void ADestroyedCornerBonusLeavesTheBannerAndBonusEvents()
    {
        GameObject root = SceneKit.Obj("SelfPromotionTests");
        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        City2017AdsCornerBonus corner = SceneKit.Add<City2017AdsCornerBonus>(root,
            "banner", SceneKit.Obj("Banner", root.transform, default(Vector3), false).AddComponent<City2017AdsCornerBanner>(),
            "bonus", SceneKit.Obj("Bonus", root.transform, default(Vector3), false).AddComponent<City2017GUIBonus>());
        // One frame runs before the root and all its children are destroyed.
        PlayerLoop.Run(0.02f);
        UnityEngine.Object.DestroyImmediate(root);

        foreach (Type type in new[] { typeof(City2017AdsCornerBanner), typeof(City2017GUIBonus) })
        {
            // Reads each class's private static HideComplete event. Null means it has no handler,
            // and the corner must not be the target of any handler left.
            Delegate handlers = (Delegate)type.GetField("HideComplete", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.DoesNotContain(corner, handlers?.GetInvocationList().Select(h => h.Target) ?? new object[0]);
        }
    }
}
