// City2017Fare's rules: the price runs only while the car runs, with a minimum of 5; the
// tip falls to 0 at half the time limit and is paid only to a Happy client; the crash penalties and
// their 65% cutoff; the time bonus.
using System;
using UnityEngine;
using Xunit;

public class FareTests : IDisposable
{
    readonly GameObject root = SceneKit.Obj("FareTests");

    public FareTests()
    {
        SceneKit.Add<City2017GameSwitch>(root, "isEngineV2", true);
        SceneKit.Add<City2017Fare>(root);
        City2017Fare.StopCounter();
        PlayerLoop.Run(0.02f);
    }

    public void Dispose()
    {
        City2017Fare.StopCounter();
        UnityEngine.Object.DestroyImmediate(root);
    }

    [Fact]
    public void PriceRisesOnlyWhileTheCarRunsWithAMinimumOf5()
    {
        City2017Fare.SetDistance(1800f);
        City2017Fare.Reset();
        City2017Fare.StartCounter();
        City2017CarSettings.SetCarStatus(CarStatus.Pause);
        PlayerLoop.Run(10f);
        Assert.Equal(-2f, City2017Fare.GetCounterTime());

        City2017CarSettings.SetCarStatus(CarStatus.Run);
        PlayerLoop.Run(3f);
        Assert.Equal(5f, City2017Fare.GetPrice());
        PlayerLoop.Run(8.5f);
        Assert.Equal(11f, City2017Fare.GetPrice());
    }

    [Fact]
    public void TipFallsToZeroAtHalfTheLimitAndIsPaidOnlyToAHappyClient()
    {
        City2017Fare.SetDistance(2000f);
        City2017Fare.Reset();
        City2017Fare.StartCounter();
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        PlayerLoop.Run(1f);
        Assert.Equal(100f, City2017Fare.GetTip());
        PlayerLoop.Run(49f);
        Assert.Equal(71f, City2017Fare.GetTip());

        // Crashes while the car stands push the counter past half the limit; the tip is withheld.
        City2017CarSettings.SetCarStatus(CarStatus.Pause);
        for (int i = 0; i < 4; i++)
        {
            City2017Fare.CollisionPenelity(CollisionPenelityType.Big);
        }
        PlayerLoop.Run(0.02f);
        Assert.Equal(ClientStatus.Normal, City2017Fare.GetClientStatus());
        Assert.Equal(0f, City2017Fare.GetTip());
    }

    [Fact]
    public void PenaltiesAddTheirShareOfTheLimitUpTo65PercentAndCutTheTimeBonus()
    {
        City2017Fare.SetDistance(1800f);
        City2017Fare.Reset();
        (CollisionPenelityType type, float counter)[] steps =
        {
            (CollisionPenelityType.Big, 28f), (CollisionPenelityType.Normal, 43f), (CollisionPenelityType.Low, 50.5f),
        };
        foreach ((CollisionPenelityType type, float counter) in steps)
        {
            City2017Fare.CollisionPenelity(type);
            Assert.Equal(counter, City2017Fare.GetCounterTime(), 3);
        }
        Assert.Equal(124f, City2017Fare.GetTimeBonus());

        for (int i = 0; i < 5; i++)
        {
            City2017Fare.CollisionPenelity(CollisionPenelityType.Big);
        }
        Assert.Equal(200.5f, City2017Fare.GetCounterTime(), 3);
        City2017Fare.CollisionPenelity(CollisionPenelityType.Big);
        Assert.Equal(200.5f, City2017Fare.GetCounterTime(), 3);
    }
}
