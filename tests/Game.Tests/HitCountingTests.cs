// Tests of the hit counting of Level, PlayZone and Target: the needed hits scaled by the rate on normal levels and
// split among the ships (remainder on the last), the zone passed at its needed hits, a ship sunk after its share,
// and the last ship drowned opening the next zone, or ending the level in the final zone.
using System.Linq;
using UnityEngine;
using Xunit;

public class HitCountingTests : GameTest
{
    static void WaitShipsInPlace(GameData gameData)
    {
        for (int i = 0; i < 15 * 60 && !gameData.TargetsReadyToShot; i++) StandIn.Frame();
        Assert.True(gameData.TargetsReadyToShot);
    }

    static int[] Shares(GameData gameData) => gameData.CurrentLevel.CurrentPlayZone.Targets.Select(t => t.NeedHitsToDie).ToArray();

    [Fact]
    public void NeededHitsScaleWithRateAndTruncate_SplitAmongShipsWithRemainderOnTheLast()
    {
        GameData gameData = Rules.Load();
        Rules.SetLevel(15);                           // rate 1.5: 3 * 1.5 * 1.1 = 4.95 -> 4
        Wait(1.6f);
        Assert.Equal(4, gameData.CurrentLevel.CurrentZoneNeedBalls);
        Assert.Equal(new[] { 1, 1, 2 }, Shares(gameData));

        Rules.SetLevel(50);                           // rate 2.5: 8.25 -> 8
        Wait(1.6f);
        Assert.Equal(8, gameData.CurrentLevel.CurrentZoneNeedBalls);
        Assert.Equal(new[] { 2, 2, 4 }, Shares(gameData));
    }

    [Fact]
    public void ZonePassedAtItsHits_ShipSinksAfterItsShare_DrownedZoneOpensTheNext_FinalZoneEndsTheLevel()
    {
        GameData gameData = Rules.Load();
        GameCore gameCore = Object.FindObjectOfType<GameCore>();
        Rules.SetLevel(14);                           // 3 zones of 4 hits (3 * 1.45 * 1.1), shares 1, 1, 2; no bursts yet
        Level level = gameData.CurrentLevel;
        for (int zone = 0; zone < 3; zone++)
        {
            WaitShipsInPlace(gameData);
            Assert.Equal(zone, level.GetCurrentStage());
            Assert.Equal(4, level.CurrentZoneNeedBalls);
            for (int i = 0; i < 3; i++) gameCore.NotPerfectHit(Vector3.zero);
            Assert.Equal(1, level.CurrentZoneNeedBalls);
            Assert.True(gameData.TargetsReadyToShot);              // the ships fire on
            gameCore.NotPerfectHit(Vector3.zero);
            Assert.False(gameData.TargetsReadyToShot);             // zone passed

            PlayZone playZone = level.CurrentPlayZone;
            Assert.Equal(new[] { 1, 1, 2 }, Shares(gameData));
            Target[] ships = playZone.Targets.ToArray();
            ships[2].ProcessHit();
            Assert.Contains(ships[2], playZone.Targets);          // one hit of two: still afloat
            ships[2].ProcessHit();
            ships[0].ProcessHit();
            Assert.Equal(new[] { ships[1] }, playZone.Targets.ToArray());
            Wait(1.2f);                                           // two ships drowned, one afloat
            Assert.Equal(new[] { ships[1] }, playZone.AliveTargets.ToArray());
            Assert.Equal(zone, level.GetCurrentStage());
            ships[1].ProcessHit();
            Assert.Equal(zone, level.GetCurrentStage());          // sinking
            Wait(1.2f);
            Assert.Equal(zone == 2, Rules.Shown("LevelPassedTab"));
            if (zone < 2)
            {
                Assert.Equal(zone + 1, level.GetCurrentStage());
                Assert.True(level.CurrentPlayZone.gameObject.activeInHierarchy);
            }
        }
        Assert.True(Rules.Shown("LevelPassedTab"));
    }
}
