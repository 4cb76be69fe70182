// Tests of the SDK's Mixpanel events (MixpanelWrapper through CyveBex): consent opt-out, the launch
// events after the stored consent, super properties kept from the first launch, custom event
// properties (an event tracked before the SDK starts is queued) and the Game Played event.
using System.Collections.Generic;
using System.Linq;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.GDPR;
using UnityEngine;
using Xunit;

public class MixpanelWrapperTests : GameTest
{
    /// <summary>
    /// Each test sets the stored consent first and then calls this, because the SDK reads that
    /// consent when it starts.
    /// </summary>
    static void StartSdk() => new GameObject("sdk").AddComponent<CyveBexBehaviour>();

    [Fact]
    public void EventsDroppedWithoutAnalyticsConsent_TrackedOnceGiven_DroppedAgainAfterOptOut()
    {
        StartSdk(); // GDPR applies (country unknown) and nothing is answered yet
        CyveBex.TrackCustomEvent("before_consent", null);
        // Going by these assertions, the second argument decides Mixpanel tracking: true lets
        // events through and false drops them.
        DalmevanGDPR.SetConsent(true, true);
        CyveBex.TrackCustomEvent("after_consent", null);
        DalmevanGDPR.SetConsent(true, false);
        CyveBex.TrackCustomEvent("after_opt_out", null);
        // No consent was stored when the SDK started, so the launch event must not be tracked at
        // all.
        Assert.False(Logged("[Mixpanel] Track \"App Launched"));
        Assert.True(Logged("[Mixpanel] Dropped \"before_consent\""));
        Assert.True(Logged("[Mixpanel] Track \"after_consent\""));
        Assert.True(Logged("[Mixpanel] Dropped \"after_opt_out\""));
    }

    [Fact]
    public void StoredOptOutAppliedBeforeTheLaunchEvents()
    {
        DalmevanGDPR.SetConsent(true, false);
        StartSdk();
        // FindIndex returns -1 when nothing matches. InRange is inclusive, so it needs the opt-out
        // logged at an index from 0 up to the launch line's index. For example, 2 and 5 pass,
        // while a missing opt-out (-1) or a missing launch line fails.
        int optOut = StandIn.Logs.FindIndex(l => l == "[Mixpanel] OptOutTracking");
        int launched = StandIn.Logs.FindIndex(l => l.Contains("\"App Launched"));
        Assert.InRange(optOut, 0, launched);
        Assert.True(Logged("[Mixpanel] Dropped \"App Launched\""));
    }

    [Fact]
    public void SuperPropertiesRegisteredAtTheFirstLaunchOnly_LaterLaunchesStillCarryThem()
    {
        DalmevanGDPR.SetConsent(true, true);
        StartSdk();
        // Single throws on zero or several matches. The test therefore relies on the log holding
        // exactly one App Launched line both before and after Relaunch.
        string first = StandIn.Logs.Single(l => l.StartsWith("[Mixpanel] Track \"App Launched\""));
        Relaunch();
        string second = StandIn.Logs.Single(l => l.StartsWith("[Mixpanel] Track \"App Launched\""));
        // The later launch must not register super properties again, yet its event still has to
        // carry the same ones.
        Assert.False(Logged("[Mixpanel] Register"));
        // Everything from "AB Test" onward must match between the two launches. If either line
        // lacked that text, IndexOf would return -1 and Substring would throw.
        Assert.Equal(first.Substring(first.IndexOf("AB Test")), second.Substring(second.IndexOf("AB Test")));
        Assert.Contains("Creation Date: \"", second);
    }

    [Fact]
    public void CustomEventKeepsIntStringFloatBoolProperties_SkipsOthers_OneTrackedBeforeTheSdkStartsIsSentOnce()
    {
        DalmevanGDPR.SetConsent(true, true);
        // This event is tracked before the SDK exists. The Single check below proves it is sent
        // exactly once after the start.
        CyveBex.TrackCustomEvent("before_start", null);
        StartSdk();
        Assert.Single(StandIn.Logs, l => l.StartsWith("[Mixpanel] Track \"before_start\""));
        CyveBex.TrackCustomEvent("round_end", new Dictionary<string, object>
        {
            { "level", 3 }, { "reason", "bomb" }, { "time_played", 1.5f }, { "win", true }, { "ratio", 0.5d }
        });
        string line = StandIn.Logs.Single(l => l.StartsWith("[Mixpanel] Track \"round_end\""));
        // The float prints as 1.5, and the custom properties come before the SDK's own
        // InternetReachability. The double "ratio" is not one of the kept types, so it is left
        // out.
        Assert.Contains("{level: 3, reason: \"bomb\", time_played: 1.5, win: true, InternetReachability:", line);
        Assert.DoesNotContain("ratio", line);
    }

    [Fact]
    public void GamePlayedCarriesResultScoreCountedGameNumberAndDuration()
    {
        DalmevanGDPR.SetConsent(true, true);
        StartSdk();
        CyveBex.OnGameStarted();
        // The second finish has no OnGameStarted before it, so only the first Game Played event
        // gets a $duration. Game Number counts 1 and then 2.
        Wait(2);
        CyveBex.OnGameFinished(true, 12);
        CyveBex.OnGameFinished(false, 3);
        string[] played = StandIn.Logs.Where(l => l.StartsWith("[Mixpanel] Track \"Game Played\"")).ToArray();
        Assert.Equal(2, played.Length);
        Assert.Contains("{Win: true, Score: 12, Game Number: 1,", played[0]);
        Assert.Contains("$duration: 2", played[0]);
        Assert.Contains("{Win: false, Score: 3, Game Number: 2,", played[1]);
        Assert.DoesNotContain("$duration", played[1]);
    }
}
