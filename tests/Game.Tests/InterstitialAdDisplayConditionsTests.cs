// Tests of the interstitial pacing (InterstitialAdDisplayConditions): first and later delay in real
// time, the games count, and which displays restart the counts.
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.Ads;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds InterstitialAdDisplayConditions directly and checks AreConditionsMet after waits and
/// calls; the first two constructor arguments act as the first and later delays in seconds, the
/// third as the games needed, and either the delay or the games alone meets the conditions.
/// </summary>
public class InterstitialAdDisplayConditionsTests : GameTest
{
    [Fact]
    public void FirstDelayCountsFromSdkStart_LaterDelayFromLastInterstitial_InRealTime()
    {
        var conditions = new InterstitialAdDisplayConditions(10, 20, 0);
        Time.timeScale = 0.2f; // the game's slow motion must not stretch the pacing
        Wait(5);
        new GameObject("sdk").AddComponent<CyveBexBehaviour>(); // the SDK starts at 5 s
        // The first delay of 10 s counts from the SDK start at 5 s: 14.5 s is short of it, 15.5 s
        // is past it.
        Wait(9.5f);
        Assert.False(conditions.AreConditionsMet());
        Wait(1);
        Assert.True(conditions.AreConditionsMet());

        conditions.InterstitialDisplayed();
        // The display at 15.5 s restarts the clock with the later delay of 20 s: 19 s is short of
        // it, 20.5 s is past it.
        Wait(19);
        Assert.False(conditions.AreConditionsMet());
        Wait(1.5f);
        Assert.True(conditions.AreConditionsMet());
    }

    [Fact]
    public void EnoughGamesMeetConditions_InterstitialRestartsGameCount_ZeroDisablesIt()
    {
        var conditions = new InterstitialAdDisplayConditions(100, 100, 2);
        conditions.GamePlayed();
        Assert.False(conditions.AreConditionsMet());
        conditions.GamePlayed();
        Assert.True(conditions.AreConditionsMet());
        // Both delays are 100 s, so the two games alone met the conditions; after the display, one
        // game is not enough.
        conditions.InterstitialDisplayed();
        conditions.GamePlayed();
        Assert.False(conditions.AreConditionsMet());

        var noGameLimit = new InterstitialAdDisplayConditions(100, 100, 0);
        noGameLimit.GamePlayed();
        Assert.False(noGameLimit.AreConditionsMet());
    }

    [Fact]
    public void OnlyWatchedRewardedVideoRestartsTimeCount_NotTheGames()
    {
        var conditions = new InterstitialAdDisplayConditions(10, 10, 2);
        conditions.GamePlayed();
        Wait(10.5f);
        conditions.RewardedVideoDisplayed(false);
        Assert.True(conditions.AreConditionsMet());
        // Only a watched video resets the 10 s clock; the game from 458 still counts, so the one
        // at 464 makes two.
        conditions.RewardedVideoDisplayed(true);
        Assert.False(conditions.AreConditionsMet());
        conditions.GamePlayed();
        Assert.True(conditions.AreConditionsMet());
    }
}
