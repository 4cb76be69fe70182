// The player's jobs through the scene, as the example host drives it (buttons, the debug console, touches):
// launch, onboarding, a level won, hits and game over, continue by video, restart, next level with the unlock
// screen, a bomb.
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayHelpers;

/// <summary>
/// Drives the scene end to end through helpers that load it, pick a level and steer the boy. It
/// checks what the player sees through OnScreen and Host.Screen, the game's state through Data, and
/// the SDK calls through the log lines. Relaunch keeps the PlayerPrefs file, so the steps after it
/// see only what the game saved. GameOver and RoundStarts are shared by the continue and restart
/// tests.
/// </summary>
public class JobsPlayTests : GameTest
{
    [Fact]
    public void FirstRunStartsOnboarding_ReturningPlayerGetsMainMenuAndBanner()
    {
        GameScene.Load();
        Wait(1);
        // No touch is given: on a first run with an empty PlayerPrefs file, the onboarding level
        // starts by itself within the first second, before any menu.
        Assert.True(Data.isOnBoardingLevel);
        Assert.True(OnScreen("OnBoardingBarTab"));
        Assert.False(OnScreen("MainTab"));

        Assert.True(RunUntil(() => OnScreen("LevelPassedTab"), 15));
        // The onboarding was passed at 737 and Relaunch keeps the prefs, so the player lands on
        // the main menu, where the banner is shown.
        Relaunch();
        Wait(1);
        Assert.False(OnScreen("OnBoardingBarTab"));
        Assert.True(OnScreen("PlayButton"));
        Assert.True(OnScreen("BannerBackground"));
        Assert.True(Logged("[MoPub] ShowBanner"));
    }

    [Fact]
    public void HoldingStillPassesOnboarding_SavedSoItIsNotShownAgain()
    {
        GameScene.Load();
        Assert.True(RunUntil(() => OnScreen("LevelPassedTab"), 15));
        // With no touches at all, the onboarding's own strikes reach the needed hit count and fill
        // the bar to 1.00.
        Assert.Equal(Data.NeedBallsToPassOnBoarding, Data.HitCount);
        Assert.Contains("Progress [fill 1.00]", Host.Screen());
        Assert.True(Logged("LogAppEvent \"onboarding_finished\""));

        Relaunch();
        Wait(0.5f);
        Assert.True(Data.OnBoardingPassed);
        Host.Tap("play");
        Assert.False(Data.isOnBoardingLevel);
        Assert.False(OnScreen("OnBoardingBarTab"));
        Assert.True(Logged("LogAppEvent \"round_start\" {level: 1,"));
        Assert.False(Logged("onboarding_started"));
    }

    [Fact]
    public void LevelPlayedToTheLevelPassedScreen_ScoreIsTheBestScoreAndShown()
    {
        GameScene.Load();
        PlayLevel(2);
        Assert.True(RunUntil(() => OnScreen("LevelPassedTab"), 40));
        int score = Data.Score;
        Assert.True(score > 0);
        Assert.Equal(score, Data.BestScore);
        Assert.True(OnScreen("NewRecordScore \"" + score + "\""));
        Assert.True(OnScreen("NewRecord \"NEW RECORD!\""));
        Assert.True(Logged("LogAppEvent \"round_end\" {level: 2, attempt: 2, score: " + score + ","));

        // The best score survives only through the PlayerPrefs file that Relaunch keeps.
        Relaunch();
        Assert.Equal(score, Data.BestScore);
    }

    [Fact]
    public void EachHitTakesOneLife_GameOverAtNone()
    {
        GameScene.Load();
        PlayLevel(2);
        Assert.Equal(3f, Data.BoyCurrentLifes);
        // A steer that misses records -1, so a failed steer and a wrong life count both break the
        // expected 2, 1, 0.
        var lives = Enumerable.Range(0, 3).Select(_ => SteerIntoNextBall() ? Data.BoyCurrentLifes : -1f).ToArray();
        Assert.Equal(new[] { 2f, 1f, 0f }, lives);
        Assert.False(Data.boyIsAlive);
        Wait(0.5f);
        Assert.True(OnScreen("GameOverTab"));
        Assert.True(OnScreen("RestartButton \"RESTART\""));
        Assert.True(Logged("LogAppEvent \"round_fail\""));
    }

    [Fact]
    public void ContinueOffered_UnwatchedVideoRestarts_WatchedVideoRevives_OfferedOncePerRun()
    {
        GameScene.Load();
        PlayLevel(2);
        StandIn.SetField(Data, "rewardedTimer", 0f);

        GameOver();
        Assert.True(OnScreen("ContinueButton \"CONTINUE (watch video)\""));
        // Closing the video early counts as not watched. The level starts over with one more
        // round_start, the score goes to 0 and ContinueUsed stays false, so the offer comes again
        // at 816.
        StandInMoPub.CloseRewardedVideoEarly = true;
        int starts = RoundStarts();
        Host.Tap("continue");
        Wait(0.5f);
        Assert.Equal(starts + 1, RoundStarts());
        Assert.Equal(0, Data.Score);
        Assert.True(Data.boyIsAlive);
        Assert.False(Data.ContinueUsed);

        GameOver();
        Assert.True(OnScreen("ContinueButton \"CONTINUE (watch video)\""));
        StandInMoPub.CloseRewardedVideoEarly = false;
        int score = Data.Score;
        Host.Tap("continue");
        Wait(0.5f);
        // A watched video revives the boy in the same round: no round_start is added, the score is
        // kept and the lives go back to three.
        Assert.Equal(starts + 1, RoundStarts());
        Assert.Equal(score, Data.Score);
        Assert.True(Data.boyIsAlive);
        Assert.Equal(3f, Data.BoyCurrentLifes);
        Assert.True(Data.ContinueUsed);
        Assert.False(OnScreen("ContinueTab"));
        Assert.True(OnScreen("ScoreTab"));

        // ContinueUsed is now true, so the third game over goes straight to the game-over screen.
        GameOver();
        Assert.False(OnScreen("ContinueTab"));
        Assert.True(OnScreen("GameOverTab"));
    }

    [Fact]
    public void SkipThenRestartAfterGameOverStartsTheLevelAgain()
    {
        GameScene.Load();
        PlayLevel(2);
        StandIn.SetField(Data, "rewardedTimer", 0f);
        GameOver();
        Assert.True(RunUntil(() => OnScreen("SkipButton \"NO, THANKS\""), 3));
        Host.Tap("skip");
        Assert.False(OnScreen("ContinueTab"));
        int starts = RoundStarts();
        Host.Tap("restart");
        Wait(0.5f);
        Assert.Equal(starts + 1, RoundStarts());
        Assert.Equal(2, Data.Level);
        Assert.Equal((0, 3f, true), (Data.Score, Data.BoyCurrentLifes, Data.boyIsAlive));
        Assert.False(OnScreen("GameOverTab"));
        Assert.True(SteerIntoNextBall());
    }

    [Fact]
    public void Level1PassedShowsTheUnlockScreen_ClaimSendsTheEventShowsAnInterstitialAndStartsLevel2()
    {
        GameScene.Load();
        Assert.True(RunUntil(() => OnScreen("LevelPassedTab"), 15));
        Host.Tap("next level");
        Assert.True(RunUntil(() => OnScreen("ClaimButton"), 45));
        Assert.True(OnScreen("Sailor(Clone)"));
        // Only the logs written after the claim tap are checked, so events from earlier screens
        // cannot meet the asserts.
        int before = StandIn.Logs.Count;
        Host.Tap("unlock character");
        Wait(0.5f);
        string[] after = StandIn.Logs.Skip(before).ToArray();
        Assert.Contains(after, l => l.StartsWith("[Facebook] LogAppEvent \"character_unlocked\" {id: 1, name: \"Sailor\""));
        Assert.Contains(after, l => l.StartsWith("[MoPub] ShowInterstitialAd"));
        Assert.Contains(after, l => l.StartsWith("[Facebook] LogAppEvent \"round_start\" {level: 2,"));
        Assert.Equal(2, Data.Level);
        Assert.False(OnScreen("UnlockedScreen"));
    }

    [Fact]
    public void Level5FirstShotIsABomb_StruckItSinksAShip()
    {
        GameScene.Load();
        PlayLevel(5);
        // The wait ends when one ship is gone; with one bomb and no ball spawned so far, the bomb
        // sank it.
        Assert.True(RunUntil(() => Data.CurrentLevel.CurrentPlayZone.AliveTargets.Count < 3, 20));
        Assert.Equal((1, 0), (Data.BombsSpawned, Data.BallsSpawned));
        Assert.Equal(2, Data.CurrentLevel.CurrentPlayZone.AliveTargets.Count);
        Assert.True(Logged("bombExplosion"));
    }

    static void GameOver()
    {
        // Takes up to six steers and stops as soon as the boy dies; with three lives, three hits
        // suffice and the rest allow for misses. The half-second wait lets the game-over screen
        // show, as at 791.
        for (int i = 0; i < 6 && Data.boyIsAlive; i++) SteerIntoNextBall();
        Assert.False(Data.boyIsAlive);
        Wait(0.5f);
    }

    /// <summary>
    /// Counts the Facebook round_start events logged so far: a restart adds one, a revive adds
    /// none.
    /// </summary>
    static int RoundStarts() => StandIn.Logs.Count(l => l.StartsWith("[Facebook] LogAppEvent \"round_start\""));
}
