// Tests for the faults mended in project issue 6; each fails on the old line. The fault in GameCore.BoyHit
// (a hit added a life) is caught by JobsPlayTests.EachHitTakesOneLife_GameOverAtNone.
using UnityEngine;
using Xunit;
using static PlayHelpers;

public class FaultTests : GameTest
{
    // Old GameCore.BombBoyHit added a life. God mode spares the life in BoyHit only.
    [Fact]
    public void BombOnTheBodyTakesOneLifeEvenInGodMode_BallInGodModeTakesNone()
    {
        GameScene.Load();
        PlayLevel(5, ("Toggle_godMode", "true"));
        Assert.True(SteerIntoNextBall());
        Assert.Equal((1, 2f), (Data.BombsSpawned, Data.BoyCurrentLifes));
        Assert.True(SteerIntoNextBall());
        Assert.Equal((1, 2, 2f), (Data.BallsSpawned, Data.UserHitCount, Data.BoyCurrentLifes));
    }

    // With a ball rate of 0.6 a level-6 zone needs one hit for three ships: the one struck ball sinks one, and
    // old PlayZone.KillTargets (empty) left the other two afloat, so the next zone never came.
    [Fact]
    public void LastBallOfAZoneLandingSinksTheShipsLeft_NextZoneComes()
    {
        GameScene.Load();
        PlayLevel(6, ("SetBallSpawnSpeed", "0.6"));
        Assert.Equal(1, Data.CurrentLevel.CurrentZoneNeedBalls);
        Assert.True(RunUntil(() => Data.CurrentLevel.GetCurrentStage() == 1, 20));
        Assert.Equal(1, Data.HitCount);
    }

    // Old ScoreUI.DeactivateTab showed the score tab instead of hiding it.
    [Fact]
    public void DebugConsoleScoreAndNoUISwitchesLeaveNoScoreOnScreen()
    {
        GameScene.Load();
        Wait(1);
        Assert.True(OnScreen("ScoreTab"));
        Host.Tap("debug");
        Host.Tap("Toggle_showScore", "false");
        Assert.False(OnScreen("ScoreTab"));

        Host.Tap("Toggle_showScore", "true");
        Host.Tap("CloseTab");
        Wait(1);
        Assert.True(OnScreen("ScoreTab"));
        Host.Tap("debug");
        Host.Tap("Toggle_noUI", "true");
        Assert.False(OnScreen("ScoreTab"));
        Wait(3);
        Assert.True(Data.HitCount > 0);
        Assert.False(OnScreen("ScoreTab"));
    }
}
