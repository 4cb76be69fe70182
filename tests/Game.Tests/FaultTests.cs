// Tests for faults the game had; each fails on the faulty lines it guards against. The fault in
// GameCore.BoyHit (a hit added a life) is caught by JobsPlayTests.EachHitTakesOneLife_GameOverAtNone.
using System;
using System.Linq;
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

    // Old Boy.DestroyClones destroyed only the clones' Boy objects: their roots stayed when the level went.
    [Fact]
    public void ClonesPickedUpGoWithTheLevel_WhenTheDebugConsoleSetsAnother()
    {
        GameScene.Load();
        PlayLevel(18); // the clones power-up lies in the level
        GameData data = Data;
        GameObject powerUp = UnityEngine.Object.FindObjectsOfType<PowerUpBehavior>().Single().gameObject;
        StandIn.PointerDown(540, 600);
        StandIn.Frame();
        StandIn.PointerMove(540 + Math.Sign(powerUp.transform.position.x - data.Boy.transform.position.x) * 160, 600);
        Assert.True(RunUntil(() => data.PowerUpPicked == 1, 5));
        StandIn.PointerUp();
        string player = data.Boy.transform.parent.name;
        Assert.Equal(2, StandIn.LiveObjects().Count(g => g.transform.parent == null && g.name == player));

        Host.Tap("debug");
        Host.Tap("SetLevel", "2"); // a level with no power-up
        StandIn.Frame();
        Assert.DoesNotContain(StandIn.LiveObjects(), g => g.transform.parent == null && g.name == player);
    }

    // Old GameCamera.MoveAfterBoyCoroutine read its last shake offset back as position, so the 0.12 shake of a
    // hit built up to about half a unit.
    [Fact]
    public void HitShakeWhileFollowingTheBoyStaysWithinItsStrength()
    {
        GameScene.Load();
        PlayLevel(2, ("Toggle_godMode", "true")); // a hit does not push the boy back
        Transform camera = Camera.main.transform;
        Assert.True(SteerIntoNextBall());
        Vector3 boy = Data.Boy.transform.position;
        for (float t = 0; t < 1; t += 1f / 60f)
        {
            Assert.InRange(camera.position.x - boy.x, -0.15f, 0.15f);
            Assert.InRange(camera.position.y - boy.y, 7 - 0.15f, 7 + 0.15f);
            StandIn.Frame();
        }
    }
}
