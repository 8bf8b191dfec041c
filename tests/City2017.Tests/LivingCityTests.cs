// The living city, through the host: 2018 traffic waiting behind a reserved road, a
// street NPC car spawned and ended, a pedestrian fine, a roadside bonus paid, litter capped at 3,
// and street lamps on after 17:00.
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LivingCityTests
{
    const string Start = "wait 5\ntap StartEngineButton\nwait 6\n";

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string[] Lines(string output, string key)
    {
        return Regex.Matches(output, "^" + key + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void ABrokenCarHoldsTheCurveAheadAndTheCarBehindWaits()
    {
        // TrafficCar1 is on the curve out of Ring1Point4 when the player hits it, so the curve's end
        // stays reserved; TrafficCar2, one segment behind, stops at Ring1Point4. TrafficCar3 waits
        // while the player stands in front of it. TrafficCar2's bumper seeing the broken car pauses it.
        string output = HostRun.Run("wait 4.3\nstate\nenter TrafficCar1Body\nenter TrafficCar3PlayerDetector\nwait 8\nstate\nexit TrafficCar3PlayerDetector\nwait 4\nstate\n"
            + "enter TrafficCar2Bumper TrafficCar1BodyCollider\nwait 1\nstate\nexit TrafficCar2Bumper TrafficCar1BodyCollider\nwait 4\nstate\n");
        string[] traffic = Lines(output, "traffic");

        Assert.Contains("TrafficCar1 moving at Ring1Point4", traffic[0]);
        Assert.Contains("TrafficCar1 broken blinking at Ring1Point4", traffic[1]);
        Assert.Contains("TrafficCar2 stopped at Ring1Point4", traffic[1]);
        Assert.Contains("TrafficCar3 paused", traffic[1]);
        Assert.Contains("TrafficCar3 moving", traffic[2]);
        Assert.Contains("TrafficCar2 stopped at Ring1Point4", traffic[2]);
        Assert.Contains("TrafficCar2 paused", traffic[3]);
        Assert.Contains("TrafficCar2 stopped at Ring1Point4", traffic[4]);
    }

    [Fact]
    public void AStreetCarSpawnsWithinTheStreetCapDrivesToTheEndAndRespawnClearsIt()
    {
        string output = HostRun.Run(Start + "enter Spawn point 3\nenter Spawn point 2\nstate\nwait 6\nstate\nenter Spawn point 1\nwait 1\nstate\ntap RespawnButton\nwait 1\nstate\n");
        string[] city = Lines(output, "city");

        Assert.Contains("street cars 1,", city[0]);
        Assert.Contains("StreetNPC end: NPCCar(Clone)", output);
        Assert.Contains("street cars 0,", city[1]);
        Assert.Contains("street cars 1,", city[2]);
        Assert.Contains("DestroyAllCars: 1", output);
        Assert.Contains("street cars 0,", city[3]);
    }

    [Fact]
    public void HittingAPedestrianFinesThePlayerWithATicket()
    {
        string output = HostRun.Run(Start + "state\nenter Pavement1\nstate\nenter Man(Clone)\nwait 1.5\nenter Man(Clone)\nstate\nenter Pavement2\nwait 1\nstate\n");
        string[] wallet = Lines(output, "wallet"), city = Lines(output, "city"), screens = Lines(output, "screens");

        Assert.Contains("walkers 0,", city[0]);
        Assert.Contains("walkers 2,", city[1]);
        Assert.Contains("City2017NPC Death: Man(Clone)", output);
        // The walker knocked down has its collider off: no second trigger, no second fine.
        Assert.Contains("error: enter Man(Clone): Man(Clone) has no enabled collider", output);
        Assert.Equal(Num(wallet[0]) - City2017Settings.NPC_PUNISHMENT, Num(wallet[2]));
        Assert.DoesNotContain("Ticket", screens[1].Split(", "));
        Assert.Contains("Ticket", screens[2].Split(", "));
        // Only one pavement is live: the first pair goes when the second comes.
        Assert.Contains("walkers 2,", city[3]);
    }

    [Fact]
    public void DrivingThroughARoadsideBonusPaysIt()
    {
        // Full tank and condition: the bonus is money, 100, 250 or 1000.
        string output = HostRun.Run(Start + "state\nenter Street1Detector1\nstate\nenter BonusMoney(Clone)\nwait 1\nstate\n");
        string[] wallet = Lines(output, "wallet"), city = Lines(output, "city");

        Assert.Contains("Bonus - Create - Money", output);
        Assert.Contains("bonuses 1,", city[1]);
        Assert.Contains("Bonus - Grab - Money", output);
        Assert.Contains(Num(wallet[2]) - Num(wallet[0]), new[] { 100f, 250f, 1000f });
        Assert.Contains("bonuses 0,", city[2]);
    }

    [Fact]
    public void LitterIsCappedAtThreePieces()
    {
        string output = HostRun.Run(Start + "enter Street1Detector1\nenter Street1Detector2\nstate\nenter Street1Detector1\nenter Street1Detector2\nstate\n");
        string[] city = Lines(output, "city");

        Assert.EndsWith("trash 2", city[0]);
        Assert.EndsWith("trash 3", city[1]);
    }

    [Fact]
    public void StreetLampsComeOnAfterFiveAndGoOffInTheMorning()
    {
        // The hour starts at 12 and moves 0.1 every 0.1 s. Lamps 5 and 6 are the bus game's
        // streetLampsOff_Taxi1, so 6 of the 8 stand.
        string output = HostRun.Run("wait 4\nstate\nwait 2\nstate\nwait 16\nstate\n");
        string[] city = Lines(output, "city");

        Assert.Matches("^hour 15\\.\\d+, lamps lit 0 of 6,", city[0]);
        Assert.Matches("^hour 17\\.\\d+, lamps lit 6 of 6,", city[1]);
        Assert.Matches("^hour 9\\.\\d+, lamps lit 0 of 6,", city[2]);
    }
}
