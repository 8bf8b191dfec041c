// The living city's rules: City2017BonusMenager's choice by fuel and condition, its
// remote switches and 10 s spacing; City2018TrafficCrossPoint's curve geometry; and the tags the
// City2018TrafficCarBumper triggers answer to, with two inside at once; the turn signal, the end
// of a route, and the reservations a car waiting at a point frees when it goes on.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so every test gets a fresh root, settings and 10 s
/// wait, and Dispose destroys them.
/// </summary>
public class BonusChoiceTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("BonusChoiceTests");
    readonly GameObject detector;
    readonly City2017CarSettings settings;

    public BonusChoiceTests()
    {
        GameObject held = SceneKit.Obj("Held", root.transform, default(Vector3), false);
        settings = SceneKit.Add<City2017CarSettings>(held, "maxFuel", 80f, "maxCondition", 100f);
        // INSTANCE is a private static, pointed at these settings so that the fractions passed to
        // Create scale to 80 fuel and 100 condition.
        typeof(City2017CarSettings).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
        // respawnLock is static and outlives a test in the same process, so it is reset to false
        // before each one.
        typeof(City2017CarRespawn).GetField("respawnLock", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // The remote switches are statics too; all three start on, and the first test switches
        // Fuel off and back on.
        City2017RemoteSettings.ShowBonusFuel = City2017RemoteSettings.ShowBonusHealt = City2017RemoteSettings.ShowBonusMoney = true;
        // The prefabs are named Fuel, Money and Repair, so a created bonus comes back as
        // "Fuel(Clone)" and the like.
        SceneKit.Add<City2017BonusMenager>(root, "bonusObjects", new[] { SceneKit.Obj("Fuel", held.transform), SceneKit.Obj("Money", held.transform), SceneKit.Obj("Repair", held.transform) });
        GameObject street = SceneKit.Obj("Street", root.transform);
        SceneKit.Add<City2017TrafficLineGenerator>(street, "isFourLine", true);
        detector = SceneKit.Obj("Detector", street.transform);
        // 10.2 s pass before any test, so the first Create is already outside the 10 s spacing.
        PlayerLoop.Run(10.2f);
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    string Create(float fuel, float condition)
    {
        // The arguments are fractions: Create(0.3f, 1f) sets fuel to 24 of 80 and condition to 100
        // of 100.
        SceneKit.Set(settings, "fuel", 80f * fuel, "condition", 100f * condition);
        GameObject bonus = City2017BonusMenager.CreateBonus(detector);
        return bonus != null ? bonus.name : null;
    }

    [Fact]
    public void FuelBelowFortyPercentThenConditionBelowHalfElseMoneyWhereSwitchedOn()
    {
        (float fuel, float condition, string bonus)[] cases =
        {
            (0.3f, 1f, "Fuel(Clone)"), (0.1f, 0.3f, "Fuel(Clone)"), (0.05f, 0.3f, "Repair(Clone)"), (0.4f, 0.49f, "Repair(Clone)"),
            (0.4f, 0.5f, "Money(Clone)"), (0.09f, 0.05f, "Money(Clone)"),
        };
        // The table pins exact results. (0.3, 1) is under 40 % fuel and gives Fuel; (0.4, 0.49) is
        // not under 40 % but is under half condition and gives Repair; (0.4, 0.5) is under neither
        // and gives Money. The rows with very low fuel expect Repair or Money, not Fuel.
        foreach ((float fuel, float condition, string bonus) in cases)
        {
            Assert.Equal(bonus, Create(fuel, condition));
            // Waiting 10.2 s between cases keeps the spacing from blocking the next row.
            PlayerLoop.Run(10.2f);
        }

        // A switched-off type gives nothing in its place, and still uses up the 10 s.
        City2017RemoteSettings.ShowBonusFuel = false;
        // With Fuel off, a low tank gives no bonus at all; switched back on at once, it still
        // gives none, because the first call started the 10 s wait.
        Assert.Null(Create(0.3f, 1f));
        City2017RemoteSettings.ShowBonusFuel = true;
        Assert.Null(Create(0.3f, 1f));
    }

    [Fact]
    public void AtMostOneBonusEveryTenSeconds()
    {
        // Money comes at time t; at t + 9.5 s the next call is refused; at t + 10.2 s it gives
        // Fuel.
        Assert.Equal("Money(Clone)", Create(1f, 1f));
        PlayerLoop.Run(9.5f);
        Assert.Null(Create(0.3f, 0.3f));
        PlayerLoop.Run(0.7f);
        Assert.Equal("Fuel(Clone)", Create(0.3f, 0.3f));
    }
}

/// <summary>
/// Every test hangs its points and cars under a fresh root, which Dispose destroys.
/// </summary>
public class TrafficRuleTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("TrafficRuleTests");

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    Transform At(float x, float z)
    {
        return SceneKit.Obj("Point", root.transform, new Vector3(x, 0f, z)).transform;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions are compared within 0.01 units, to allow for float error on the arcs.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void AxisSegmentsAreStraightAndDiagonalOnesAreQuarterCircles()
    {
        // From (0, 190): to (0, 230) only z changes and to (-40, 190) only x changes, so both are
        // straight; to (10, 200) both change, so it is a curve.
        Transform from = At(0f, 190f);
        Assert.False(City2018TrafficCrossPoint.CheckIsCourve(from, At(0f, 230f)));
        Assert.False(City2018TrafficCrossPoint.CheckIsCourve(from, At(-40f, 190f)));
        Assert.True(City2018TrafficCrossPoint.CheckIsCourve(from, At(10f, 200f)));

        // Heading +z, a right turn to (10, 200) runs round the corner centre (10, 190) with radius
        // 10; a left turn to (-10, 200) round (-10, 190).
        Transform right = At(10f, 200f), left = At(-10f, 200f);
        // s = 10 · sin 45° ≈ 7.07, so the right turn's midpoint is (2.93, 0, 197.07), 45° round
        // the centre (10, 190).
        float s = 10f * Mathf.Sin(45f * Mathf.Deg2Rad);
        Near(from.position, City2018TrafficCrossPoint.GetCourveProgress(from, right, 0f));
        Near(new Vector3(10f - s, 0f, 190f + s), City2018TrafficCrossPoint.GetCourveProgress(from, right, 0.5f));
        Near(right.position, City2018TrafficCrossPoint.GetCourveProgress(from, right, 1f));
        // The extra true argument is passed on every left-turn call and gives the arc round (-10,
        // 190).
        Near(from.position, City2018TrafficCrossPoint.GetCourveProgress(from, left, 0f, true));
        Near(new Vector3(-10f + s, 0f, 190f + s), City2018TrafficCrossPoint.GetCourveProgress(from, left, 0.5f, true));
        Near(left.position, City2018TrafficCrossPoint.GetCourveProgress(from, left, 1f, true));
    }

    [Fact]
    public void ACarBlinksOnACurveOutOfAForkOnlyAndEndsAtAPointWithNoExit()
    {
        // A straight, a curve out of a fork (both exits the same), a straight, a curve out of a
        // single exit, and a point with no exit.
        City2018TrafficCrossPoint[] p = new[] { At(0f, 0f), At(0f, 40f), At(10f, 50f), At(50f, 50f), At(60f, 40f) }.Select(t => t.gameObject.AddComponent<City2018TrafficCrossPoint>()).ToArray();
        p[0].nextPoints = new[] { p[1] };
        // p[1] lists p[2] twice: it counts as a fork even though both exits lead to the same
        // place.
        p[1].nextPoints = new[] { p[2], p[2] };
        p[2].nextPoints = new[] { p[3] };
        p[3].nextPoints = new[] { p[4] };
        p[4].nextPoints = new City2018TrafficCrossPoint[0];
        GameObject go = SceneKit.Obj("TrafficCar", root.transform), right = SceneKit.Obj("RightLights", go.transform);
        City2018TrafficCar car = SceneKit.Add<City2018TrafficCar>(go, "startPoint", p[0], "leftLights", SceneKit.Obj("LeftLights", go.transform), "rightLights", right,
            "rigidbody", go.AddComponent<Rigidbody>(), "carBodyCollider", SceneKit.Obj("Body", go.transform), "maxSpeed", 8f);

        // Steps 0.02 s frames, at most 1000 of them (20 s), until the car's startPoint is the
        // target or the car is destroyed. A destroyed Unity object converts to false, so both
        // checks stop; an extra 0.1 s then lets the blinker settle.
        Func<City2018TrafficCrossPoint, bool> reach = point =>
        {
            for (int i = 0; i < 1000 && car && car.startPoint != point; i++)
            {
                PlayerLoop.Run(0.02f);
            }
            PlayerLoop.Run(0.1f);
            return car && car.startPoint == point;
        };
        // Leaving the fork at p[1] the car turns right toward (10, 50), so the right lights must
        // be on. On the straight from p[2] and the single-exit curve from p[3] they must be off.
        Assert.True(reach(p[1]));
        Assert.True(right.activeSelf);
        Assert.True(reach(p[2]));
        Assert.False(right.activeSelf);
        Assert.True(reach(p[3]));
        Assert.False(right.activeSelf);
        // p[4] has no exits: the car is destroyed before startPoint ever becomes p[4], so reach
        // returns false and the object is gone.
        Assert.False(reach(p[4]));
        Assert.True(go == null);
    }

    [Fact]
    public void TheFrontBumperStopsForCarsAndThePlayerDetectorForThePlayer()
    {
        GameObject go = SceneKit.Obj("TrafficCar", root.transform);
        City2018TrafficCar car = SceneKit.Add<City2018TrafficCar>(go, "maxSpeed", 8f);
        GameObject bumper = SceneKit.Obj("Bumper", go.transform), eyes = SceneKit.Obj("PlayerDetector", go.transform);
        SceneKit.Add<City2018TrafficCarBumper>(bumper);
        SceneKit.Add<City2018TrafficCarBumper>(eyes, "playerDetector", true);
        Collider player = SceneKit.Obj("Player", root.transform).AddComponent<BoxCollider>(), other = SceneKit.Obj("OtherCar", root.transform).AddComponent<BoxCollider>();
        player.gameObject.tag = "Player";
        other.gameObject.tag = "Car";

        // SendMessage calls the trigger handlers directly. The bumper ignores the player and the
        // player detector ignores cars, so neither of the first two entries pauses the car.
        bumper.SendMessage("OnTriggerEnter", player);
        eyes.SendMessage("OnTriggerEnter", other);
        Assert.False(car.isPause);
        bumper.SendMessage("OnTriggerEnter", other);
        Assert.True(car.isPause);
        bumper.SendMessage("OnTriggerExit", other);
        Assert.False(car.isPause);
        eyes.SendMessage("OnTriggerEnter", player);
        Assert.True(car.isPause);
        eyes.SendMessage("OnTriggerExit", player);
        Assert.False(car.isPause);

        // A car and the player ahead at once: the car goes on only when both have left.
        bumper.SendMessage("OnTriggerEnter", other);
        eyes.SendMessage("OnTriggerEnter", player);
        bumper.SendMessage("OnTriggerExit", other);
        Assert.True(car.isPause);
        eyes.SendMessage("OnTriggerExit", player);
        Assert.False(car.isPause);
    }

    [Fact]
    public void ACarWaitingAtAPointFreesThePointItCameFromWhenItGoesOn()
    {
        // Another car holds the curve out of p[1], so the car waits there; p[1], reserved from p[0],
        // is freed once the car goes on.
        City2018TrafficCrossPoint[] p = new[] { At(0f, 0f), At(0f, 40f), At(10f, 50f) }.Select(t => t.gameObject.AddComponent<City2018TrafficCrossPoint>()).ToArray();
        p[0].nextPoints = new[] { p[1] };
        p[1].nextPoints = new[] { p[2] };
        p[2].nextPoints = new City2018TrafficCrossPoint[0];
        // Marking p[2] as blocked plays the part of another car holding the curve out of p[1].
        p[2].isBlock = true;
        GameObject go = SceneKit.Obj("TrafficCar", root.transform);
        City2018TrafficCar car = SceneKit.Add<City2018TrafficCar>(go, "startPoint", p[0], "leftLights", SceneKit.Obj("LeftLights", go.transform), "rightLights", SceneKit.Obj("RightLights", go.transform),
            "rigidbody", go.AddComponent<Rigidbody>(), "carBodyCollider", SceneKit.Obj("Body", go.transform), "maxSpeed", 8f);

        for (int i = 0; i < 1000 && car.startPoint != p[1]; i++)
        {
            PlayerLoop.Run(0.02f);
        }
        PlayerLoop.Run(0.1f);
        // While the car waits at p[1], its reservation of p[1] stays.
        Assert.True(p[1].isBlock);
        // After p[2] is freed, 0.1 s is enough for the car to go on: p[1] is released and p[2] is
        // reserved again, this time by this car.
        p[2].isBlock = false;
        PlayerLoop.Run(0.1f);
        Assert.False(p[1].isBlock);
        Assert.True(p[2].isBlock);
    }
}
