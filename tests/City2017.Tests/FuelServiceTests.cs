// The fuel station and service garage jobs: the car stops on a spot, the screen opens,
// the player pays (or exits, or watches an ad) and gets the car back. Then the bill rules.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FuelServiceJobTests
{
    /// <summary>
    /// Waits, starts the engine and waits while it runs up.
    /// </summary>
    const string Start = "wait 5\ntap StartEngineButton\nwait 6\n";
    /// <summary>
    /// Drives at -1 for 2.4 s, then gives no input for 1 s so the car comes to rest on the spot.
    /// </summary>
    const string Stop = "drive -1 0\nwait 2.4\ndrive 0 0\nwait 1\n";

    [Fact]
    public void PumpStartsOnlyWhenStoppedInLineAndPayBuysTheLitres()
    {
        // The car enters the first pump spot still rolling, stops, and holds the pump for 0.5 s
        // before paying. It then drives off, stops, and enters the second pump spot. The five
        // state commands give reports 0 to 4, in that order.
        string output = HostRun.Run(Start + "drive 1 0\nwait 20\nenter FuelPump1Spot\nwait 1\n" + Stop + "state\n"
            + "press FuelPumpButton\nwait 0.5\nrelease FuelPumpButton\nwait 1\nstate\ntap FuelPumpPayButton\nwait 3\ntap FuelPayButton\nwait 1\nstate\n"
            + "exit FuelPump1Spot\ndrive 1 1\nwait 2\ndrive -1 0\nwait 1\ndrive 0 0\nwait 1\nstate\nenter FuelPump2Spot\nwait 1\nstate\n");

        // StartPomp must be logged after the car was told to stop, and exactly once.
        int stop = output.IndexOf("> drive 0 0");
        Assert.True(output.IndexOf("StartPomp") > stop, "the pump started while the car was rolling:\n" + output);
        Assert.Single(Regex.Matches(output, "^StartPomp$", RegexOptions.Multiline));
        // Index i in these arrays is the i-th report, since Lines keeps the output order.
        float[] wallet = Values(output, "wallet"), fuel = Values(output, "fuel");
        string[] engine = Lines(output, "engine status"), screens = Lines(output, "screens");
        Assert.Equal("Off", engine[0]);
        Assert.Contains("Fuel", screens[0]);
        Assert.DoesNotContain("HUD", screens[0].Split(", "));
        // Holding the pump for half a second adds 2.8 to 2.95 litres.
        Assert.InRange(fuel[1] - fuel[0], 2.8f, 2.95f);
        // Only whole litres are billed at 5 each. For example, 2.9 litres becomes 2, so 10 is
        // taken.
        Assert.Equal(wallet[0] - 5 * (int)(fuel[1] - fuel[0]), wallet[2]);
        Assert.Equal("On", engine[2]);
        Assert.StartsWith("HUD", screens[2]);
        Assert.DoesNotContain("Fuel", screens[2].Split(", "));
        // The fourth report shows the car at rest after driving away. In the fifth, the engine is
        // still on and nothing more was charged.
        Assert.Equal("0", Lines(output, "speed")[3]);
        Assert.Equal("On", engine[4]);
        Assert.Equal(wallet[2], wallet[4]);
    }

    [Fact]
    public void GarageRepairsToFullForFivePerMissingPoint()
    {
        // Three lamp hits leave condition 85. Fifteen missing points at 5 each cost 75.
        string output = HostRun.Run(Start + "hit StreetLamp1 60\nhit StreetLamp1 60\nhit StreetLamp1 30\nwait 1\n"
            + "enter ServiceSpot\nwait 4\nstate\ntap ServicePayButton\nwait 3\nstate\nexit ServiceSpot\n");

        Assert.Contains("StartService", output);
        Assert.DoesNotContain("error:", output);
        float[] wallet = Values(output, "wallet"), condition = Values(output, "condition");
        Assert.Equal(85f, condition[0]);
        Assert.Equal("Off", Lines(output, "engine status")[0]);
        Assert.Contains("Service", Lines(output, "screens")[0]);
        Assert.Equal(100f, condition[1]);
        Assert.Equal(wallet[0] - 75, wallet[1]);
        Assert.Equal("On", Lines(output, "engine status")[1]);
        Assert.StartsWith("HUD", Lines(output, "screens")[1]);
    }

    [Fact]
    public void ExitCostsNothingAndTheAdPaysTheBill()
    {
        // Exit and pay by ad, at the pump and at the garage. The two lamp hits set the condition
        // that the service later restores.
        string output = HostRun.Run(Start + "drive 1 0\nwait 20\n" + Stop + "hit StreetLamp1 60\nhit StreetLamp1 60\nstate\n"
            + "enter FuelPump1Spot\nwait 1\ntap FuelExitButton\nwait 1\nstate\nexit FuelPump1Spot\nenter FuelPump1Spot\nwait 1\n"
            + "press FuelPumpButton\nwait 0.5\nrelease FuelPumpButton\ntap FuelPumpPayButton\nwait 3\ntap FuelAdButton\nwait 1\nstate\nexit FuelPump1Spot\n"
            + "enter ServiceSpot\nwait 4\ntap ServiceExitButton\nwait 2\nstate\nexit ServiceSpot\nenter ServiceSpot\nwait 4\ntap ServiceAdButton\nwait 3\nstate\n");

        float[] wallet = Values(output, "wallet"), fuel = Values(output, "fuel"), condition = Values(output, "condition");
        // The wallet is the same in all five reports, so neither exiting nor the ads took money.
        Assert.All(wallet, w => Assert.Equal(wallet[0], w));
        // Exiting the pump added no fuel. The ad-paid pumping added more than 2.5 litres.
        Assert.True(fuel[1] <= fuel[0] && fuel[2] > fuel[1] + 2.5f, "fuel: " + string.Join(", ", fuel));
        // Condition stays 90 through the service exit and reaches 100 only after the ad.
        Assert.Equal(new[] { 90f, 90f, 90f, 90f, 100f }, condition);
        Assert.All(Lines(output, "engine status"), e => Assert.Equal("On", e));
        // Leaving the pump unpaid and coming back leaves the banner where it was.
        Assert.Single(Lines(output, "banners").Distinct());
    }

    /// <summary>
    /// Returns the text after "key: " from every matching line, in output order.
    /// </summary>
    static string[] Lines(string output, string key)
    {
        return Regex.Matches(output, "^" + key + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>
    /// Parses only the first word. For example, "condition: 100 of 100" gives 100.
    /// </summary>
    static float[] Values(string output, string key)
    {
        return Lines(output, key).Select(v => float.Parse(v.Split(' ')[0], CultureInfo.InvariantCulture)).ToArray();
    }
}

/// <summary>
/// Tests the bill rules on the pump and service components directly, without HostRun.
/// </summary>
public class FuelServiceBillTests
{
    /// <summary>
    /// The root is created inactive, and the tests call FixedUpdate themselves to step the pump.
    /// </summary>
    readonly GameObject root = SceneKit.Obj("FuelServiceRoot", null, default(Vector3), false);

    public FuelServiceBillTests()
    {
        // The price is 5 per litre, and the tank starts at 70 of 80 with full condition.
        City2017RemoteSettings.FuelPrice = 5f;
        City2017SoundManager sound = root.AddComponent<City2017SoundManager>();
        SceneKit.FillEmpty(sound);
        SetStatic(typeof(City2017SoundManager), sound);
        SetStatic(typeof(City2017CarSettings), SceneKit.Add<City2017CarSettings>(root, "fuel", 70f, "maxFuel", 80f, "condition", 100f, "maxCondition", 100f));
        PlayerLoop.Run(Time.fixedDeltaTime);
    }

    [Fact]
    public void FuelBillIsWholeLitresTimesThePriceFromTheFirstStep()
    {
        City2017GUIFuel fuel = Pump();
        // The first step adds 1 litre, so the bill is 5 at once.
        fuel.FixedUpdate();
        Assert.Equal(5f, (float)SceneKit.Get(fuel, "bill"));
        Assert.Equal(71f, City2017CarSettings.GetFuel(), 3);

        // The 19 later steps add 1.425 litres, reaching 72.425 litres. That is 2 whole litres, so
        // the bill is 10.
        for (int i = 0; i < 19; i++)
        {
            fuel.FixedUpdate();
        }
        Assert.Equal(10f, (float)SceneKit.Get(fuel, "bill"));
        Assert.Equal(72.425f, City2017CarSettings.GetFuel(), 3);
    }

    [Fact]
    public void PumpStopsAtAFullTank()
    {
        City2017GUIFuel fuel = Pump();
        for (int i = 0; i < 200; i++)
        {
            fuel.FixedUpdate();
        }
        // After 200 steps the tank is full. Pressing the pump again adds nothing. The bill stays
        // at 10 litres times 5, which is 50, and pumping stays off.
        fuel.StartFuel();
        fuel.FixedUpdate();

        Assert.Equal(80f, City2017CarSettings.GetFuel());
        Assert.Equal(50f, (float)SceneKit.Get(fuel, "bill"));
        Assert.False((bool)SceneKit.Get(fuel, "fuelIsActive"));
    }

    [Theory]
    [InlineData(80f, 100f)]
    [InlineData(95f, 50f)]
    public void ServiceBillIsFivePerMissingPointAtLeast50(float condition, float bill)
    {
        City2017CarSettings.SetCondition(condition);
        City2017GUIService service = root.AddComponent<City2017GUIService>();
        Assert.Equal(bill, (float)typeof(City2017GUIService).GetMethod("GetBill", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null));
    }

    // The pump screen as Show leaves it (InitFuel), with the pump held down.
    City2017GUIFuel Pump()
    {
        City2017GUIFuel fuel = SceneKit.Add<City2017GUIFuel>(root, "fuelDisplay", Display(), "moneyDisplay", Display(),
            "panelPayButton", SceneKit.Obj("Pay", root.transform), "panelExitButton", SceneKit.Obj("Exit", root.transform));
        // InitFuel is private, so it is called through reflection before StartFuel.
        typeof(City2017GUIFuel).GetMethod("InitFuel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fuel, null);
        fuel.StartFuel();
        return fuel;
    }

    City2017HUDDigitDisplay Display()
    {
        GameObject display = SceneKit.Obj("Display", root.transform);
        // Builds three digits, each holding ten child objects named "0" to "9".
        City2017HUDDigit[] digits = Enumerable.Range(0, 3).Select(d => SceneKit.Add<City2017HUDDigit>(SceneKit.Obj("Digit", display.transform),
            "digits", Enumerable.Range(0, 10).Select(i => SceneKit.Obj(i.ToString(), display.transform)).ToArray())).ToArray();
        return SceneKit.Add<City2017HUDDigitDisplay>(display, "digits", digits, "count", 3);
    }

    static void SetStatic(System.Type type, object value)
    {
        // Sets the private static INSTANCE of the given type.
        type.GetField("INSTANCE", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
}
