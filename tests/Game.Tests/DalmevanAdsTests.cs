// Tests of the SDK's ad rules (DalmevanAds with the MoPub adapter) driven as the game does: the SDK
// started by a live CyveBexBehaviour, then the static CyveBex calls; results seen through the
// callbacks and the MoPub stand-in's log lines (an ad's expiry, which the stand-in never sends, is
// raised on its event).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyveBexSdk.Internal;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class DalmevanAdsTests : GameTest
{
    const string Regular = "[MoPub] ShowInterstitialAd \"YOUR_INTERSTITIAL_AD_UNIT_ID\"";

    static void StartSdk() => new GameObject("sdk").AddComponent<CyveBexBehaviour>();

    static int Count(string part) => StandIn.Logs.Count(l => l.Contains(part));

    [Fact]
    public void NothingShowsBeforeAdsLoad_RewardedVideoAvailableOnceLoaded()
    {
        StartSdk();
        bool interstitialDone = false;
        bool? watched = null;
        Assert.False(CyveBex.IsRewardedVideoAvailable());
        CyveBex.ShowInterstitial(() => interstitialDone = true, true);
        CyveBex.ShowRewardedVideo(w => watched = w);
        Assert.True(interstitialDone);
        Assert.False(watched);

        Wait(1);
        Assert.True(CyveBex.IsRewardedVideoAvailable());
        Assert.Equal(0, Count("[MoPub] ShowInterstitialAd") + Count("[MoPub] ShowRewardedVideo"));
    }

    [Fact]
    public void BannerAskedBeforeAdsInitShowsOnceReady_AfterAnUpdateFromABuildWithTwoAdapters()
    {
        PlayerPrefs.SetInt("DalmevanAds_MediationType", 1); // the second of two adapters; this build has one
        StartSdk();
        CyveBex.ShowBanner();
        Assert.Equal(0, Count("[MoPub] CreateBanner"));
        Wait(1);
        Assert.True(Logged("[MoPub] ShowBanner \"YOUR_BANNER_AD_UNIT_ID\" true"));
    }

    [Fact]
    public void LaunchInterstitialShowsAfterItsDelay_ThenRegularUnitTakesOver()
    {
        StartSdk();
        Wait(5);
        Assert.Equal(0, Count("[MoPub] ShowInterstitialAd"));
        Wait(2);
        Assert.Equal(1, Count("[MoPub] ShowInterstitialAd \"YOUR_INTERSTITIAL_AT_LAUNCH_AD_UNIT_ID\""));
        Assert.True(Logged("[MoPub] RequestInterstitialAd \"YOUR_INTERSTITIAL_AD_UNIT_ID\""));
    }

    [Fact]
    public void ExpiredInterstitialIsNotShown_TheNextOneIsOnceLoaded()
    {
        StartSdk();
        Wait(7); // past the launch interstitial; the regular one has loaded
        var expired = (System.Action<string>)typeof(MoPubManager)
            .GetField("OnInterstitialExpiredEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        expired("YOUR_INTERSTITIAL_AD_UNIT_ID");
        bool done = false;
        CyveBex.ShowInterstitial(() => done = true, true);
        Assert.True(done);
        Assert.Equal(0, Count(Regular));

        Wait(1);
        CyveBex.ShowInterstitial(null, true);
        Assert.Equal(1, Count(Regular));
    }

    [Fact]
    public void InterstitialSkippedUntilConditionsMet_ShownOnceEnoughGamesPlayed()
    {
        StartSdk();
        CyveBex.SetInterstitialAdsDisplayConditions(30, 30, 3);
        Wait(7); // past the launch interstitial; the regular one has loaded
        int done = 0;
        CyveBex.ShowInterstitial(() => done++, false);
        Assert.Equal(1, done); // skipped: the game goes on at once
        Assert.Equal(0, Count(Regular));

        for (int i = 0; i < 3; i++) CyveBex.OnGameFinished(false, 0);
        CyveBex.ShowInterstitial(() => done++, false);
        Assert.Equal(1, Count(Regular));
        Assert.Equal(1, done); // shown: the game goes on once the ad is dismissed
        Wait(1); // dismissed, and the next one has loaded
        Assert.Equal(2, done);
        CyveBex.ShowInterstitial(() => done++, false);
        Assert.Equal(3, done); // the display restarted the count
        Assert.Equal(1, Count(Regular));
    }

    [Fact]
    public void RewardedVideoReportsWatched_OnlyWatchedOneRestartsInterstitialPacing()
    {
        StartSdk();
        CyveBex.SetInterstitialAdsDisplayConditions(10, 10, 0);
        Wait(7); // the launch interstitial, dismissed at about 5.7 s, started the count
        var results = new List<bool>();
        StandInMoPub.CloseRewardedVideoEarly = true;
        CyveBex.ShowRewardedVideo(results.Add);
        Wait(9); // 16 s: 10 s since the launch ad, 9 s since the video closed early
        CyveBex.ShowInterstitial(null, false);
        Assert.Equal(1, Count(Regular));

        Wait(4); // 20 s
        StandInMoPub.CloseRewardedVideoEarly = false;
        CyveBex.ShowRewardedVideo(results.Add);
        Wait(7); // 27 s: 11 s since the interstitial, 7 s since the watched video
        CyveBex.ShowInterstitial(null, false);
        Assert.Equal(1, Count(Regular));
        Assert.Equal(new[] { false, true }, results);
    }

    [Fact]
    public void RestoredNoAdsMakesPremium_InterstitialsSkippedBannerRemoved_RewardedVideoKept()
    {
        StartSdk();
        CyveBex.ShowBanner();
        Wait(7);
        StandInStore.MarkOwned("consumable_id_1", 0.99m, "USD");
        CyveBex.RestorePurchases();
        Wait(0.1f);
        Assert.False(CyveBex.IsPremium()); // only a no-ads product makes premium

        CyveBex.ShowInterstitial(null, true);
        Wait(0.1f); // dismissed: the next one would be asked for in 0.5 s
        int asked = Count("[MoPub] RequestInterstitialAd \"YOUR_INTERSTITIAL_AD_UNIT_ID\"");
        StandInStore.MarkOwned("no_ads_1", 2.99m, "USD");
        CyveBex.RestorePurchases();
        Wait(0.1f);
        Assert.True(CyveBex.IsPremium());
        Assert.True(Logged("[MoPub] DestroyBanner \"YOUR_BANNER_AD_UNIT_ID\""));
        bool done = false;
        CyveBex.ShowInterstitial(() => done = true, true);
        Assert.True(done);
        Assert.Equal(1, Count(Regular)); // the one shown before
        Assert.True(CyveBex.IsRewardedVideoAvailable());
        Wait(1);
        Assert.Equal(asked, Count("[MoPub] RequestInterstitialAd \"YOUR_INTERSTITIAL_AD_UNIT_ID\"")); // the removed ad asks for none
        Assert.False(Logged("\"Purchased\"")); // a restore is not a new purchase
    }

    [Fact]
    public void OwnedNoAdsAtLaunch_NoBannerNoLaunchInterstitial_PremiumEndsWhenTheStoreNoLongerHasIt()
    {
        StandInStore.MarkOwned("no_ads_1", 2.99m, "USD");
        StartSdk();
        CyveBex.ShowBanner();
        Wait(9);
        Assert.True(CyveBex.IsPremium());
        Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("[MoPub]") && (l.Contains("Banner") || l.Contains("Interstitial")));
        Assert.True(CyveBex.IsRewardedVideoAvailable());

        Relaunch(); // refunded: the new run's store owns nothing
        Wait(9);
        Assert.False(CyveBex.IsPremium());
        Assert.True(Logged("[MoPub] ShowInterstitialAd"));
    }
}
