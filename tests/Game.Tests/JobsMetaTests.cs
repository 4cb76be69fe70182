// Scene tests of the game's side jobs: power-ups, bridge coins, settings kept, consent, purchases, cross
// promotion, the debug console, the rate prompt, Tenjin instances and the A/B cohorts. Driven through the
// scene's buttons, the SDK views and touches; observed on screen, in GameData and in the log lines.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static MetaHelpers;
using static PlayHelpers;

public class JobsMetaTests : GameTest
{
    // A first launch in the given A/B cohort, as the SDK keeps it ("" is the control group).
    static void LoadAs(string cohort)
    {
        PlayerPrefs.SetString("CyveBex_PlayerCohort", cohort);
        GameScene.Load();
    }

    static Transform Bat(GameData data) => data.Boy.transform.Cast<Transform>().Single(t => t.name == "Stick");

    [Fact]
    public void PowerUpIsPickedUpAndEnds()
    {
        LoadAs("");
        GameData data = Data;
        StandIn.SetField(data, "powerUpTimer", 3f);  // the Inspector's duration, shortened
        MenuAt(6);                                    // the first level with power-ups
        GameObject powerUp = Live("SuperBitPowerUp(Clone)").Single();
        Host.Tap("play");

        // Swipe towards it and hold: the boy keeps moving until he or his bat touches it.
        float side = powerUp.transform.position.x > data.Boy.transform.position.x ? 1 : -1;
        StandIn.PointerDown(540, 600);
        StandIn.Frame();
        StandIn.PointerMove(540 + side * 160, 600);
        Assert.True(RunUntil(() => data.PowerUpPicked == 1, 5));
        StandIn.PointerUp();
        Assert.Equal("bigbat", data.PowerUpName);
        Assert.Equal(2f, Bat(data).localScale.x);
        Assert.True(Logged("PlayClipAtPoint powerUp volume"));

        Assert.True(RunUntil(() => data.PowerUpName == "null", 4));
        Assert.Equal(1f, Bat(data).localScale.x);
        Assert.True(Logged("PlayClipAtPoint powerUpOver"));
    }

    [Fact]
    public void CoinsSpawnOnTheBridgeAndArePickedUp()
    {
        LoadAs("");
        MenuAt(2);
        Host.Tap("play");

        // Sinking the first zone's ships brings the bridge; its first part lands with coins on it.
        Assert.True(RunUntil(() => Live("Coin(Clone)").Length > 0, 20));
        Assert.Equal(1f, Live("Bridge").Single().transform.localScale.x);
        GameObject[] coins = Live("Coin(Clone)");
        Assert.All(coins, c => Assert.Equal("Coins", c.transform.parent.name));

        // The boy walks over the bridge through the middle lane.
        Assert.True(RunUntil(() => Live("Coin(Clone)").Length < coins.Length, 3));
        Assert.True(Logged("PlayClipAtPoint coinCollect"));
    }

    [Fact]
    public void SoundAndVibrationSwitchedOffStayOffAfterARelaunch()
    {
        LoadAs("");
        Host.Tap("settings");
        Host.Tap("sound");
        Host.Tap("vibration");

        Relaunch();
        Wait(1);  // the onboarding plays at once: a tap, the ship firing, strikes
        Host.Tap("settings");
        string screen = Host.Screen();
        Assert.Contains("SoundButton [sound_off", screen);
        Assert.Contains("VibrationButton [vibration_off", screen);
        Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("PlayClipAtPoint") || l.StartsWith("[Haptics]"));
    }

    [Fact]
    public void ConsentFromTheBannerReachesAdsAndAnalytics()
    {
        LoadAs("");
        MenuAt(2);  // the main menu asks for consent
        Assert.Contains("[ConsentBannerView] buttons: Accept, Settings", Host.Screen());
        Host.Tap("Settings");
        Host.Tap("SetAdsConsent", "true");
        Host.Tap("SetAnalyticsConsent", "true");
        StandIn.Logs.Clear();
        Host.Tap("Close");
        Assert.True(Logged("[MoPub] PartnerApi.GrantConsent"));
        Assert.True(Logged("[Mixpanel] OptInTracking"));

        Wait(6);  // the launch interstitial is shown: its event now reaches Mixpanel
        Assert.True(Logged("[Mixpanel] Track \"FS Shown\""));
        Assert.False(Logged("[Mixpanel] Dropped"));
        Assert.DoesNotContain("Consent", Host.Screen());

        Relaunch();  // the answer is kept: applied at launch, no banner again
        Wait(0.5f);
        Assert.True(Logged("[MoPub] PartnerApi.GrantConsent"));
        Assert.False(Logged("[Mixpanel] OptOutTracking"));
        Assert.DoesNotContain("[ConsentBannerView]", Host.Screen());
    }

    [Fact]
    public void RestoreFindsNothingAndAnOwnedNoAdsProductMakesThePlayerPremium()
    {
        LoadAs("");
        MenuAt(2);
        Host.Tap("settings");
        Host.Tap("restore purchases");
        Wait(0.1f);
        Assert.True(Logged("Restore finished - success: True - premium: False"));
        Assert.False(CyveBex.IsPremium());
        Assert.Contains("NoAdsButton", Host.Screen());

        StandInStore.MarkOwned(TalritixAppConfig.IAP_NON_CONSUMABLES[0], 2.99m, "USD");
        Host.Tap("restore purchases");
        Wait(0.1f);
        Assert.True(CyveBex.IsPremium());
        Assert.False(Logged("[Mixpanel] Track \"Purchased\""));  // restored, not bought again
        Host.Tap("no ads");
        Host.Tap("close no ads");  // the no-ads screen closes on a premium player: its button goes too
        Assert.DoesNotContain("NoAdsButton", Host.Screen());

        Relaunch();
        StandInStore.MarkOwned(TalritixAppConfig.IAP_NON_CONSUMABLES[0], 2.99m, "USD");  // the store still has it
        Wait(6);  // past the moment the launch interstitial shows
        Assert.True(CyveBex.IsPremium());
        Assert.False(Logged("[MoPub] ShowInterstitialAd"));
        Assert.False(Logged("[MoPub] ShowBanner"));
    }

    [Fact]
    public void CrossPromotionShowsOnTheMenuOnly()
    {
        string promo() => StandIn.Logs.Last(l => l.StartsWith("[CrossPromo]"));
        LoadAs("");
        MenuAt(2);
        Assert.Equal("[CrossPromo] shown", promo());
        Host.Tap("no ads");
        Assert.Equal("[CrossPromo] hidden", promo());
        Host.Tap("close no ads");
        Assert.Equal("[CrossPromo] shown", promo());
        Host.Tap("play");
        Assert.Equal("[CrossPromo] hidden", promo());
    }

    [Fact]
    public void DebugConsoleSetsTheLevelAndResetsTheData()
    {
        LoadAs("");  // a first launch: the onboarding plays
        MenuAt(7);
        Assert.Equal(7, Data.Level);
        string screen = Host.Screen();
        Assert.Contains("PlayButton", screen);
        Assert.Contains("CurrentLevel \"7\"", screen);
        Host.Tap("SetLevel", "seven");  // not a number: the level stays
        Assert.Equal(7, Data.Level);

        Relaunch();
        Assert.Equal(7, Data.Level);
        StandIn.Frame();
        Host.Tap("debug");
        Host.Tap("ResetData");
        Assert.Equal(1, Data.Level);
        Assert.False(Data.OnBoardingPassed);
        Assert.True(Data.isOnBoardingLevel);  // due again, and started at once
        Assert.True(Logged("[Facebook] LogAppEvent \"onboarding_started\""));
    }

    [Fact]
    public void RatePromptAfterAWin_LaterAsksAgain_RateOpensTheStoreAndNeverAsksAgain()
    {
        LoadAs("");
        bool WinShowsPrompt()  // the onboarding again, with one strike to pass: the quickest won game
        {
            StandIn.SetField(Data, "needBallsToPass", 1f);
            StandIn.Frame();
            Host.Tap("debug");
            Host.Tap("ResetData");
            Assert.True(RunUntil(() => Data.OnBoardingPassed, 15));
            return Live("RatePrompt").Length == 1;
        }
        Assert.True(WinShowsPrompt());
        Host.Tap("Later");
        Assert.True(WinShowsPrompt());
        Assert.False(Logged("OpenURL"));
        Host.Tap("Rate");
        Assert.True(Logged("OpenURL market://details?id=" + Application.identifier));

        Relaunch();
        Assert.False(WinShowsPrompt());
    }

    [Fact]
    public void TenjinKeepsOneInstancePerKey()
    {
        BaseTenjin plain = Tenjin.getInstance("key-a");
        BaseTenjin other = Tenjin.getInstance("key-b");
        BaseTenjin withSecret = Tenjin.getInstance("key-a", "secret");
        Assert.Same(plain, Tenjin.getInstance("key-a"));
        Assert.Same(withSecret, Tenjin.getInstance("key-a", "secret"));
        Assert.Equal(3, new[] { plain, other, withSecret }.Distinct().Count());
        Assert.Equal(("key-b", null), (other.ApiKey, other.SharedSecret));
        Assert.Equal(("key-a", "secret"), (withSecret.ApiKey, withSecret.SharedSecret));
        Assert.Equal(3, StandIn.Logs.Count(l => l.StartsWith("[Tenjin] Init")));
    }

    // Each cohort changes its own part of the game and nothing else: the bridge (no runner: narrow, no coins),
    // the difficulty curve, the characters' models, the power-ups (at every level, of any kind).
    [Theory]
    [InlineData("", false, 1.35f, 1.35f, 0, false)]
    [InlineData("NoRunner", false, 1.35f, 1.35f, 0, true)]
    [InlineData("HardnessExperiment", false, 1.2f, 1.1f, 0, false)]
    [InlineData("Voxel", true, 1.35f, 1.35f, 0, false)]
    [InlineData("MixPowerUp", false, 1.35f, 1.35f, 1, false)]
    public void EachCohortChangesItsOwnPart(string cohort, bool rounded, float rate, float speed, int powerUpsAtLevel2, bool narrowBridge)
    {
        GameScene.Load();
        StandIn.Frame();
        Host.Tap("debug");
        Host.Tap("ShowDebugABConsole");
        Host.Tap("SelectCohort", cohort);
        Host.Tap("ResetData");  // the game reads the cohort again

        Host.Tap("SetLevel", "12");
        GameData data = Data;
        Assert.Equal(rate, data.RateModifierCalculated, 3);
        Assert.Equal(speed, data.SpeedModifierCalculated, 3);
        Assert.Equal(rounded, data.Boy.transform.parent.name.Contains("(rounded)"));

        Host.Tap("SetLevel", "2");
        Assert.Equal(powerUpsAtLevel2, data.PowerUpSpawned);
        if (narrowBridge)
        {
            Host.Tap("play");
            Assert.True(RunUntil(() => Live("Bridge").Length == 1, 20));
            Assert.Equal(0.65f, Live("Bridge")[0].transform.localScale.x, 3);
            Wait(4.5f);  // both parts landed
            Assert.DoesNotContain(StandIn.LiveObjects(), g => g.name == "Coin(Clone)");
        }
    }
}
