// Pause, cameras, graphics quality, the engine switch and the debug keys, through the host.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts one host run; Start waits 5 s, taps the engine button, then waits 6 s for the
/// car to be ready.
/// </summary>
public class PauseCameraQualityTest
{
    const string Start = "wait 5\ntap StartEngineButton\nwait 6\n";

    [Fact]
    public void PauseStopsTheFareAndFuelAndResumeRestartsThem()
    {
        // The drive stops at ClientSpot so that a fare is running. The three states are taken
        // before pausing, after 3 s paused, and 1 s after resuming; the PauseBanner tap is
        // expected to print an OpenURL line.
        string output = HostRun.Run(Start + "drive 1 0\nwait 8\nenter Street1Detector1\nwait 0.5\ndrive -1 0\nwait 1\ndrive 0.1 1\nwait 1.6\ndrive 0.1 -1\nwait 4.8\n"
            + "drive 0.1 0\nwait 5\nenter ClientSpot\ndrive -1 0\nwait 0.75\ndrive 0 0\nwait 7\nexit ClientSpot\ndrive 1 0\nwait 2\n"
            + "state\ntap PauseButton\nwait 3\nstate\ntap PauseBanner\ntap ResumeButton\nwait 1\nstate\n");

        // Numbers returns one value per state line, in order, so index 0, 1 and 2 match the three
        // states.
        float[] time = Numbers(output, "^fare: price \\S+ tip \\S+ time (\\S+) of");
        float[] fuel = Numbers(output, "^fuel: (\\S+) of");
        string[] screens = Regex.Matches(output, "^screens: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        Assert.True(time[0] > 0f && fuel[0] < 80f, output);
        // After 3 s of pause the fare time and fuel must be exactly equal, not merely close.
        Assert.Equal((time[0], fuel[0]), (time[1], fuel[1]));
        Assert.True(time[2] > time[1] && fuel[2] < fuel[1], output);
        string[] paused = screens[1].Split(", ");
        Assert.Contains("Pause", paused);
        Assert.DoesNotContain("HUD", paused);
        Assert.DoesNotContain("Phone", paused);
        Assert.StartsWith("HUD, Phone", screens[2]);
        Assert.Contains("OpenURL: market://details?id=", output);
    }

    [Fact]
    public void TheCameraButtonSwitchesBetweenTheChaseAndCockpitCameras()
    {
        string output = HostRun.Run(Start + "tap CameraButton\ntap CameraButton\n");

        HostRun.InOrder(output, "> tap CameraButton", "Camera - Inside - Active", "> tap CameraButton", "Camera - Outside - Active");
    }

    [Fact]
    public void OnAScreenFasterThanTheFrameRateTheQualityStepsDownToUltraLow()
    {
        // No input for 22 s at a 144 Hz screen: each measured average of 50 fps steps the tier
        // down once, from medium to low to ultra low. Detection then ends, so exactly three
        // measurements appear.
        string output = HostRun.Run("wait 22\n", null, "--refresh 144");

        HostRun.InOrder(output, "DetectQuality", "Current Average Framerate is: 50", "SetMediumQuality", "SetLowQuality", "SetUltraLowQuality",
            "removing automatic adaptation");
        Assert.Equal(3, Regex.Matches(output, "Current Average Framerate").Count);
    }

    [Fact]
    public void EngineV1RunsWithoutTheIslandTrafficAndPhoneAndResumeKeepsThePhoneOff()
    {
        // Engine v1 shows 4 lamps, an empty traffic line and no Phone, even after a pause and
        // resume.
        string output = HostRun.Run(Start + "state\ntap PauseButton\ntap ResumeButton\nstate\n", null, "--engine v1");

        Assert.Matches(new Regex("^city: .*lamps lit 4 of 4", RegexOptions.Multiline), output);
        Assert.Matches(new Regex("^traffic: $", RegexOptions.Multiline), output);
        string[] screens = Regex.Matches(output, "^screens: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        Assert.All(screens, s => Assert.StartsWith("HUD,", s));
        Assert.All(screens, s => Assert.DoesNotContain("Phone", s));
    }

    [Fact]
    public void TheDebugKeysSetFuelAndConditionAndTheTestKeysOpenScreens()
    {
        // Key presses come in three groups with a state after each (O, K; then P, L; then I, J,
        // Keypad4), and a fourth state follows the money taps.
        string output = HostRun.Run(Start + "key O\nkey K\nstate\nkey P\nkey L\nwait 1\nstate\nkey I\nkey J\nkey Keypad4\nwait 1\nstate\n"
            + "tap MoneyPanelButton\ntap MoneyAddButton\nstate\n");

        // The four fuel values are 4, 1, 80 and 80 and the condition values are 5, 0, 100 and 100;
        // the fourth wallet value must be the third plus 1000.
        Assert.Equal(new[] { 4f, 1f, 80f, 80f }, Numbers(output, "^fuel: (\\S+) of"));
        Assert.Equal(new[] { 5f, 0f, 100f, 100f }, Numbers(output, "^condition: (\\S+) of"));
        Assert.Matches(new Regex("^screens: .*FailTicket", RegexOptions.Multiline), output);
        float[] wallet = Numbers(output, "^wallet: (\\S+)$");
        Assert.Equal(wallet[2] + 1000f, wallet[3]);
    }

    static float[] Numbers(string output, string pattern)
    {
        // The host prints numbers with a dot, so they are parsed with the invariant culture
        // whatever the machine's locale.
        return Regex.Matches(output, pattern, RegexOptions.Multiline).Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
    }
}

// The rules: each tier's far clip and scenery set, unset layers culled at the far clip, no step
// down while the frame rate holds; and the camera forced outside for a client and given back.
public class PauseCameraQualityRuleTests : IDisposable
{
    /// <summary>
    /// Tier prefixes from lowest to highest, used to build the field names, such as
    /// "uLowObjectsNames" and "uLowObjects"; index i is the tier.
    /// </summary>
    static readonly string[] Tiers = { "uLow", "low", "med", "high", "ultra" };
    readonly GameObject root = SceneKit.Obj("PauseCameraQualityRuleTests");
    /// <summary>
    /// The scenery sets sit at the scene root, outside root, and are found by name, so Dispose
    /// destroys them on their own.
    /// </summary>
    readonly GameObject[] sets = Tiers.Select(t => SceneKit.Obj("RuleScenery_" + t)).ToArray();
    readonly Camera cameraIn, cameraOut;
    readonly City2017CameraCullDistanceManager quality;
    /// <summary>
    /// carSpotStatus is static, so its value before the test is kept here and put back in Dispose.
    /// </summary>
    readonly CarStatus spotStatus = City2017CarSettings.carSpotStatus;

    public PauseCameraQualityRuleTests()
    {
        Screen.refreshRate = 60;
        City2017CarSettings.carSpotStatus = CarStatus.Run;
        cameraIn = SceneKit.Obj("RuleCameraIn", root.transform).AddComponent<Camera>();
        cameraOut = SceneKit.Obj("RuleCameraOut", root.transform).AddComponent<Camera>();
        quality = SceneKit.Add<City2017CameraCullDistanceManager>(cameraOut.gameObject, "cameraIn", cameraIn, "cameraOut", cameraOut);
        for (int i = 0; i < Tiers.Length; i++)
        {
            // Each tier gets one scenery name and an empty one-slot array for the object found by
            // that name.
            SceneKit.Set(quality, Tiers[i] + "ObjectsNames", new[] { sets[i].name }, Tiers[i] + "Objects", new GameObject[1]);
        }
        // Layer 8 gets a set distance of 120; the other layers keep no set value.
        quality.distances[8] = 120f;
        // One frame lets the manager run its frame code before any test looks at it.
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        Screen.refreshRate = 60;
        City2017CarSettings.carSpotStatus = spotStatus;
        Array.ForEach(sets, s => UnityEngine.Object.DestroyImmediate(s));
        UnityEngine.Object.DestroyImmediate(root);
    }

    [Fact]
    public void EachTierSetsTheFarClipAndShowsOnlyItsScenery()
    {
        // Both cameras share one cull-distance array: the unset layer 0 is culled at the far clip
        // of 1000, and layer 8 at its own 120.
        Assert.Same(cameraIn.layerCullDistances, cameraOut.layerCullDistances);
        Assert.Equal((1000f, 120f), (cameraOut.layerCullDistances[0], cameraOut.layerCullDistances[8]));
        Action[] set = { quality.SetUltraLowQuality, quality.SetLowQuality, quality.SetMediumQuality, quality.SetHighQuality, quality.SetUltraQuality };
        for (int i = 0; i < set.Length; i++)
        {
            set[i]();
            // Ultra low clips at 150; every other tier clips at 350. Only the set whose index
            // matches the tier stays active.
            float far = i == 0 ? 150f : 350f;
            Assert.Equal((far, far), (cameraIn.farClipPlane, cameraOut.farClipPlane));
            Assert.Equal(Enumerable.Range(0, 5).Select(j => j == i), sets.Select(s => s.activeSelf));
        }
    }

    [Fact]
    public void AFrameRateAtTheScreenRateLess15OrAboveKeepsTheTierAndEndsDetection()
    {
        // At a 60 Hz refresh, 15 s of detection keeps the tier at 3 and ends detection, and since
        // no tier was applied, every scenery set stays active.
        quality.DetectQuality();
        PlayerLoop.Run(15f);

        Assert.Equal(3, (int)SceneKit.Get(quality, "quality"));
        Assert.False((bool)SceneKit.Get(quality, "qDetectorIsActive"));
        Assert.All(sets, s => Assert.True(s.activeSelf));
    }

    [Fact]
    public void AClientAnimationForcesTheOutsideViewAndGivesTheCockpitBack()
    {
        GameObject outside = cameraOut.gameObject, inside = cameraIn.gameObject, body = SceneKit.Obj("RuleBody", root.transform), cockpit = SceneKit.Obj("RuleCockpit", root.transform);
        City2017CameraMenager cameras = SceneKit.Add<City2017CameraMenager>(SceneKit.Obj("RuleCameras", root.transform), "cameraOutside", outside, "cameraInside", inside,
            "cameraOutsideItems", new GameObject[0], "cameraInsideItems", new GameObject[0], "carBody", body, "carInside", cockpit);
        PlayerLoop.Run(0.02f);
        // NextCamera from the outside view goes to the cockpit: the outside camera and the car
        // body turn off.
        cameras.NextCamera();
        Assert.Equal((false, true, false), (outside.activeSelf, inside.activeSelf, body.activeSelf));

        // A client animation forces the outside view and shows the body, and CameraInside reports
        // false while it runs.
        City2017CameraMenager.StartClientAnimation();
        Assert.Equal((true, false, true, false), (outside.activeSelf, inside.activeSelf, body.activeSelf, City2017CameraMenager.CameraInside()));
        // With the status at Pause, NextCamera leaves the forced outside view as it is.
        City2017CarSettings.carSpotStatus = CarStatus.Pause;
        cameras.NextCamera();
        Assert.True(outside.activeSelf);
        // Ending the animation gives back the cockpit view that was active before it began.
        City2017CameraMenager.EndClientAnimation();
        Assert.Equal((false, true, true), (outside.activeSelf, inside.activeSelf, City2017CameraMenager.CameraInside()));

        // Back at Run, NextCamera switches to the outside view first, so starting and ending an
        // animation leaves the view outside.
        City2017CarSettings.carSpotStatus = CarStatus.Run;
        cameras.NextCamera();
        City2017CameraMenager.StartClientAnimation();
        City2017CameraMenager.EndClientAnimation();
        Assert.Equal((true, false), (outside.activeSelf, City2017CameraMenager.CameraInside()));
    }
}
