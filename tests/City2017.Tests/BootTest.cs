// The boot job: the boot scene loads Real_City_V6, the loader loads its sub-scenes,
// then the daily bonus and the quality step run, and car select is up. The bonus is paid once a day.
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class BootTest
{
    [Fact]
    public void BootReachesCarSelectAndPaysTheDailyBonusOnce()
    {
        // Both runs share this data folder, so the second run starts from the save that the first
        // run left behind.
        string data = HostRun.NewDataFolder();
        string first = HostRun.Run("wait 5\nstate\n", data);

        Assert.Contains("> wait 5", first);
        string[] chain = { "HWS - Display - Resolution", "GameStats_Run Count: 1", "OnSceneLoaded: " + CityScene.SubScenes[0],
            "OnSceneLoaded: " + CityScene.SubScenes[CityScene.SubScenes.Length - 1], "DailyBonus ", "DetectQuality", "> state" };
        // Each search starts where the previous step was found, so the steps must show up in this
        // order in the output.
        int at = 0;
        foreach (string step in chain)
        {
            int found = first.IndexOf(step, at, System.StringComparison.Ordinal);
            Assert.True(found >= 0, "missing or out of order: " + step + "\n" + first);
            at = found;
        }
        Assert.Contains("GOT NEW REMOTE SETTINGS", first);
        Assert.Contains("HWS Pro - Processor - Cores", first);
        Assert.Contains("GamePlayStats - App - Start", first);
        Assert.Matches(new Regex("^screens: .*CarSelect", RegexOptions.Multiline), first);
        // The wallet starts at 1000, so a higher value means the daily bonus was added on this
        // run.
        float wallet = Wallet(first);
        Assert.True(wallet > 1000f, "the daily bonus was not paid: " + wallet);

        string second = HostRun.Run("wait 5\nstate\n", data);
        Assert.Contains("GameStats_Run Count: 2", second);
        Assert.Contains("DetectQuality", second);
        Assert.DoesNotContain("DailyBonus ", second);
        // The wallet is the same on the second run, so no second bonus was paid.
        Assert.Equal(wallet, Wallet(second));
    }

    static float Wallet(string output)
    {
        // Multiline lets ^ and $ match at each line, and only the first wallet line is read.
        Match match = Regex.Match(output, "^wallet: (\\S+)$", RegexOptions.Multiline);
        Assert.True(match.Success, "no wallet line:\n" + output);
        return float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
    }
}
