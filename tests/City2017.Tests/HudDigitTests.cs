/*
 * Builds small scene trees with SceneKit and drives three HUD pieces directly: a three-digit
 * display, the steering controls of City2017GUIHUD, and the low-fuel sound of City2017CarClocks.
 * Each test sets component fields by name, calls a method or runs PlayerLoop, and then reads back
 * active flags or component state. Shown turns a digit back into text by reading which of its
 * faces is on.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudDigitTests
{
    [Fact]
    public void DisplayShowsTheLastThreeDigitsOnesFirst()
    {
        GameObject root = SceneKit.Obj("Display");
        City2017HUDDigit[] digits = new City2017HUDDigit[3];
        for (int d = 0; d < 3; d++)
        {
            GameObject digit = SceneKit.Obj("Digit" + d, root.transform);
            // Each digit gets ten child faces named "0" to "9", so the name of the one active face
            // is the digit shown.
            GameObject[] faces = Enumerable.Range(0, 10).Select(i => SceneKit.Obj(i.ToString(), digit.transform)).ToArray();
            digits[d] = SceneKit.Add<City2017HUDDigit>(digit, "digits", faces);
        }
        City2017HUDDigitDisplay display = SceneKit.Add<City2017HUDDigitDisplay>(root, "digits", digits, "count", 3);

        // 1472 has four digits, and only three fit: the expected faces are 2, 7 and 4 in
        // digits[0..2], so the thousands digit is dropped.
        display.SetValue(1472);

        Assert.Equal(new[] { "2", "7", "4" }, digits.Select(Shown).ToArray());
    }

    [Fact]
    public void HudShownForTheAcceleratorAfterTheWheelShowsTheArrowsAgain()
    {
        GameObject root = SceneKit.Obj("Hud", null, default(Vector3), false);
        GameObject[] groups = { SceneKit.Obj("LeftButtons", root.transform), SceneKit.Obj("RightButtons", root.transform) };
        System.Array.ForEach(groups, g => g.AddComponent<RectTransform>());
        GameObject left = SceneKit.Obj("Left", root.transform), right = SceneKit.Obj("Right", root.transform), wheel = SceneKit.Obj("Wheel", root.transform, default(Vector3), false);
        City2017GUIHUD hud = SceneKit.Add<City2017GUIHUD>(root, "leftButtons", groups[0], "rightButtons", groups[1], "leftButton", left, "rightButton", right, "wheel", wheel);

        // Wheel first, then Accelerator: the assertion needs the arrows back on and the wheel off,
        // so each Show must undo what the previous steering type changed.
        hud.Show(City2017UserSteeringType.Wheel);
        hud.Show(City2017UserSteeringType.Accelerator);

        Assert.Equal((true, true, false), (left.activeSelf, right.activeSelf, wheel.activeSelf));
        Object.DestroyImmediate(root);
    }

    [Fact]
    public void ClocksWithoutWarningLightsStillSoundTheLowFuel()
    {
        GameObject root = SceneKit.Obj("ClocksTest");
        City2017CarSettings settings = SceneKit.Add<City2017CarSettings>(SceneKit.Obj("Held", root.transform, default(Vector3), false),
            "maxFuel", 80f, "fuel", 40f, "maxCondition", 100f, "condition", 100f);
        // INSTANCE is a private static, set by reflection so that the clocks read this 80-litre
        // tank.
        typeof(City2017CarSettings).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        City2017CarClocks clocks = SceneKit.Add<City2017CarClocks>(SceneKit.Obj("Clocks", root.transform));
        SceneKit.FillEmpty(clocks);
        // FillEmpty gives every field something, so both warning lights are nulled afterwards to
        // test the clocks without them.
        SceneKit.Set(clocks, "conditionIndicator", null, "fuelLedIndicator", null);
        // A looping source stays playing, so the stand-in shows that the sound was started.
        AudioSource sound = (AudioSource)SceneKit.Get(clocks, "infoSound");
        sound.loop = true;
        // The first frame runs at 40 of 80 (half a tank); the second runs after the drop to 20 (a
        // quarter), and the sound must be playing after it.
        PlayerLoop.Run(0.1f);
        SceneKit.Set(settings, "fuel", 20f);
        PlayerLoop.Run(0.1f);

        Assert.True(sound.isPlaying);
        UnityEngine.Object.DestroyImmediate(root);
    }

    static string Shown(City2017HUDDigit digit)
    {
        // Single throws on zero or several matches, so the check also fails if a digit leaves more
        // than one face on, or none.
        return digit.GetComponentsInChildren<Transform>(true).Single(t => t.parent == digit.transform && t.gameObject.activeSelf).name;
    }
}
