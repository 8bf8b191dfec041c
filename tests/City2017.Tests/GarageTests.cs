// The garage job: car select at home, the car shop, key parts and car unlocks.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTest
{
    [Fact]
    public void ShopBuysACarAndHomeOffersIt()
    {
        // A fresh data folder is passed to the run, so its playerprefs file can be read
        // afterwards.
        string data = HostRun.NewDataFolder();
        string output = HostRun.Run("wait 5\ntap StartEngineButton\nwait 6\ndrive 1 0\nwait 2\nexit HomeSpot\nwait 8\n" +
            "enter ShopCar1Spot\nwait 0.5\nexit ShopCar1Spot\nstate\ndrive -1 0\nwait 3\ndrive 0 0\nenter ShopCar1Spot\nwait 3\nstate\n" +
            "tap ShopNextButton\nwait 2\ntap ShopBuyButton\ntap MoneyPanelButton\ntap MoneyAddButton\ntap MoneyAddButton\ntap MoneyAddButton\ntap MoneyAddButton\n" +
            "tap ShopBuyButton\nwait 2\ndrive 1 0\nwait 1\nstate\nexit ShopCar1Spot\ndrive 0 0\nenter HomeSpot\nwait 3\ntap NextCarButton\nwait 3\ntap StartEngineButton\nwait 6\nstate\n", data);

        // States are split only on whole "> state" lines, so states[0] holds everything before the
        // first report.
        string[] states = Regex.Split(output, "^> state$", RegexOptions.Multiline);
        Assert.DoesNotContain("CarShop Show", states[0]);
        // The regex accepts 60 to 99 or any three-digit speed. The car was passing the shop spot
        // at speed, and states[0] shows the shop did not open then.
        Assert.Matches(new Regex("^speed: ([6-9]\\d|\\d{3})", RegexOptions.Multiline), states[1]);
        Assert.Contains("CarShop Show NYC_Taxi price: 0 bought: True", states[1]);
        Assert.Matches(new Regex("^speed: 0$(.|\n)*^screens: CarShop", RegexOptions.Multiline), states[2]);
        Assert.Contains("CarShop Show City_Bus price: 5000 bought: False", states[2]);
        Assert.Contains("CarShop not enough money for City_Bus", states[2]);
        // The bus costs 5000. The money panel was tapped four times before the purchase went
        // through, and the wallet reads 500 after it.
        Assert.Matches(new Regex("^wallet: 500$(.|\n)*^speed: [1-9]", RegexOptions.Multiline), states[3]);
        Assert.Contains("UpdateAvaliableCars name:City_Bus carId: 1", states[3]);
        Assert.Matches(new Regex("^car status: Run$(.|\n)*^screens: HUD", RegexOptions.Multiline), states[4]);
        string prefs = File.ReadAllText(Path.Combine(data, "playerprefs.txt"));
        // The prefs file stores each key and value separated by a tab.
        Assert.Contains("Car_City_Bus_is_bought\t1", prefs);
        Assert.Contains("Car_player_name\tNYC_Taxi", prefs);
    }
}

public class GarageRuleTests : IDisposable
{
    readonly string dataPath = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
    readonly GameObject root = SceneKit.Obj("GarageRuleTests");
    readonly City2017Key key;

    public GarageRuleTests()
    {
        // Points the data path at a fresh folder. Dispose restores the saved value.
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", HostRun.NewDataFolder());
        key = SceneKit.Add<City2017Key>(SceneKit.Obj("Key", root.transform), "carNames", new[] { "A", "B", "C" });
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
        Environment.SetEnvironmentVariable("CITY2017_DATA_PATH", dataPath);
    }

    [Fact]
    public void EveryFifthKeyPartUnlocksTheNextCarAndBothAreKept()
    {
        Transform t = root.transform;
        City2017GUIKey gui = SceneKit.Add<City2017GUIKey>(SceneKit.Obj("KeyGui", t), "key", key,
            "caption", SceneKit.Add<City2017GUIKeyCaption>(SceneKit.Obj("Caption", t), "back", SceneKit.Add<RectTransform>(SceneKit.Obj("CaptionBack", t)), "caption1Text", SceneKit.Obj("C1", t).AddComponent<UnityEngine.UI.Text>(),
                "caption2Text", SceneKit.Obj("C2", t).AddComponent<UnityEngine.UI.Text>()),
            "icon", SceneKit.Obj("Icon", t).AddComponent<City2017GUIKeyIcon>(),
            "back", SceneKit.Add<City2017GUIKeyBackground>(SceneKit.Obj("Back", t), "backImage", SceneKit.Obj("BackImage", t).AddComponent<UnityEngine.UI.Image>()));

        // Each Show adds one key part, so the part id cycles 1, 2, 3, 4, 0. Only the fifth Show
        // schedules UnlockNextCar.
        for (int part = 1; part <= 5; part++)
        {
            gui.Show();
            Assert.Equal(part % 5, key.GetKeyPartId());
            Assert.Equal(part == 5, gui.IsInvoking("UnlockNextCar"));
        }

        key.UnlockNextCar(false);
        // The private static data field of PlayerPrefs is set to null before the reads. Two
        // unlocked cars and part 0 still come back, which is what "kept" means here.
        typeof(PlayerPrefs).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.Equal(2, key.GetUnlockedCarCount());
        Assert.Equal(0, key.GetKeyPartId());
        Assert.False(key.IsAllCarUnlocked());

        // The third unlock reaches the last of the three names. The extra call leaves the count at
        // 3.
        key.UnlockNextCar(false);
        key.UnlockNextCar(false);
        Assert.True(key.IsAllCarUnlocked());
        Assert.Equal(3, key.GetUnlockedCarCount());
        // Cancels the pending invokes first. A Show with every car unlocked adds no part and
        // schedules ClientComplete instead of the caption.
        gui.CancelInvoke();
        gui.Show();
        Assert.Equal(0, key.GetKeyPartId());
        Assert.True(gui.IsInvoking("ClientComplete"));
        Assert.False(gui.IsInvoking("ShowcaptionDelay"));
    }

    [Fact]
    public void StepPointsFollowTheUnlockedCarsAndPointsAreKeptPerGame()
    {
        GameObject go = SceneKit.Obj("Progress", root.transform);
        City2017ProgressManagerSettings settings = SceneKit.Add<City2017ProgressManagerSettings>(go);
        City2017ProgressManager progress = SceneKit.Add<City2017ProgressManager>(go, "settings", settings, "key", key);
        PlayerLoop.Run(0.02f);

        // Step points are 1000 with one car unlocked and 5000 with two. The user points are stored
        // under the application identifier plus "_Progress_Points".
        Assert.Equal(1000f, progress.GetStepPoints());
        key.UnlockNextCar(false);
        Assert.Equal(5000f, progress.GetStepPoints());
        progress.SetProgressPoints(1234f);
        Assert.Equal(1234f, progress.GetUserPoints());
        Assert.Equal(1234f, PlayerPrefs.GetFloat(Application.identifier + "_Progress_Points"));
    }

    [Fact]
    public void PreviousFromAShopCarNotInTheListShowsTheLastCar()
    {
        City2017GuiCarShop shop = SceneKit.Add<City2017GuiCarShop>(SceneKit.Obj("CarShop", root.transform));
        SceneKit.FillEmpty(shop);
        City2017CarManager manager = SceneKit.Add<City2017CarManager>(SceneKit.Obj("CarManager", root.transform),
            "carPrefabNames", new[] { "A", "B", "C" }.Select(n => new CarShopPrefab { name = n }).ToArray(), "guiCarShop", shop, "carScreenShot", new Texture2D(512, 512));
        SceneKit.FillEmpty(manager);
        PlayerLoop.Run(0.02f);

        // "X" is not among the prefab names. Going back from it wraps to the last car, "C".
        manager.ShowShop(null, "X", 0f, 0f, 0f, 0f);
        City2017CarManager.ShowPrevCar();

        Assert.Equal("C", ((Text)SceneKit.Get(shop, "nameText")).text);
    }
}
