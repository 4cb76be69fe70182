// Tests of PowerUpsManager: which power-up the level's band brings (random ones from level 24 and in the
// MixPowerUp cohort), and the miss counter that forces a spawn after four failed rolls or after a death.
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpsManagerTests : GameTest
{
    [Fact]
    public void EachLevelBandBringsItsPowerUp_RandomFromLevel24_AndAtAnyLevelInMixCohort()
    {
        GameData gameData = Rules.Load();
        var bands = new (int level, string powerUp)[]
        {
            (5, null), (6, "SuperBitPowerUp"), (12, "SuperBitPowerUp"), (13, "SuperSpinPowerUp"), (17, "SuperSpinPowerUp"),
            (18, "ClonesPowerUp"), (23, "ClonesPowerUp"),
        };
        foreach (var (level, powerUp) in bands)
        {
            Rules.SetLevel(level);
            Assert.Equal(powerUp == null ? new string[0] : new[] { powerUp }, Rules.PowerUps(gameData));
        }

        var kinds = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 6; i++)
        {
            Rules.SetLevel(24);
            kinds.Add(Assert.Single(Rules.PowerUps(gameData)));
        }
        Assert.True(kinds.Count > 1, "one kind only at level 24: " + string.Join(", ", kinds));

        Rules.SelectCohort("MixPowerUp");
        Host.Tap("ResetData");
        Rules.SetLevel(2);
        Assert.Single(Rules.PowerUps(gameData));
    }

    [Fact]
    public void FifthFailedRollSpawns_StartLevelSpawnsFirstTime_LowLevelsLeaveTheCountAlone_DeathSpawnsAtOnce()
    {
        GameData gameData = Rules.Load();
        StandIn.SetField(gameData.PowerUpsManager, "spawnChance", 0f);   // every roll fails

        int Check(int level)
        {
            Rules.SetLevel(level);
            return gameData.PowerUpSpawned;
        }
        Assert.Equal(1, Check(6));                    // first check at the band's start level
        Assert.Equal(0, Check(6));                    // miss 1
        Assert.Equal(0, Check(7));                    // miss 2
        Assert.Equal(0, Check(7));                    // miss 3
        Assert.Equal(0, Check(3));                    // below the bands: no roll
        Assert.Equal(0, Check(3));
        Assert.Equal(0, Check(7));                    // miss 4
        Assert.Equal(1, Check(7));                    // fifth failure spawns
        Assert.Equal(0, Check(7));                    // miss 1 again

        Host.Tap("CloseTab");
        Host.Tap("play");
        GameCore gameCore = Object.FindObjectOfType<GameCore>();
        for (int i = 0; i < 3; i++) gameCore.BoyHit();          // three balls hit him: no lives left
        Assert.False(gameData.boyIsAlive);
        Host.Tap("restart");
        Assert.Equal(1, gameData.PowerUpSpawned);     // after a death the failed roll spawns at once
        Assert.Equal(new[] { "SuperBitPowerUp" }, Rules.PowerUps(gameData));
    }
}
