// The garage after a car unlock, engine v1: the first route's summary unlocks the next
// car, car select offers it, its first engine start resets the route and shows the new-car ad; a
// later return home and start is a plain one. In the taxi game the fifth key part does it, and
// car select at home offers the new car in the same run.
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class GarageUnlockTests
{
    [Fact]
    public void UnlockedCarStartsOnceAsNewThenHomeAndStartArePlain()
    {
        string output = HostRun.Run(BusRouteTests.ToSummary() + "tap SummaryNextButton\nwait 10\ntap StartEngineButton\nwait 8\n" +
            "drive 1 0\nwait 2\nexit HomeSpot\ndrive -1 0\nwait 2\ndrive 0 0\nenter HomeSpot\nwait 5\nstate\ntap StartEngineButton\nwait 8\nstate\n", null, "--engine v1");

        string unlocked = output.Substring(output.IndexOf("UnlockNextCar City_Bus unlocked: 2", System.StringComparison.Ordinal));
        Assert.DoesNotContain("Error:", unlocked);
        Assert.Equal(2, Regex.Matches(unlocked, "StartEngine - City_Bus").Count);
        Assert.Single(Regex.Matches(unlocked, "ShowFullScreenAd - New Car Screen - start engine"));
        Assert.Single(Regex.Matches(unlocked, "EndOfTheRouteReset"));
        string[] states = Regex.Split(unlocked, "^> state$", RegexOptions.Multiline);
        Assert.Matches(new Regex("^engine status: Off$(.|\n)*^screens: CarSelect", RegexOptions.Multiline), states[1]);
        Assert.Matches(new Regex("^engine status: On$(.|\n)*^screens: HUD", RegexOptions.Multiline), states[2]);
    }

    [Fact]
    public void FifthKeyPartUnlocksTheNextCarThatHomeOffersAtOnce()
    {
        string data = HostRun.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "int\tKey_Part_Id\t4\n");
        string output = HostRun.Run(TaxiGameV1Test.ToDropOff + "wait 15\nenter HomeSpot\nwait 5\nstate\ntap StartEngineButton\nwait 1\n", data, "--engine v1 --game Taxi_1");

        HostRun.InOrder(output, "GetOutOfTheCar", "UnlockNextCar City_Bus unlocked: 2", "> enter HomeSpot", "Car is isLocked False manager",
            "screens: CarSelect", "car: City_Bus", "StartEngine - City_Bus");
    }
}
