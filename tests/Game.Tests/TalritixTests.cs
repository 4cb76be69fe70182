// Tests of the game's service object (TalritixImp through Talritix.CREATOR): user data storage,
// the round and game timers, the reward cooldown and the missing-stamp path.
using System.Threading;
using Xunit;

public class TalritixTests : GameTest
{
    /// <summary>
    /// The service is fetched again through CREATOR on each use rather than being held in a field.
    /// </summary>
    static Talritix.Talritix Service => Talritix.CREATOR.GetTalritix();

    [Fact]
    public void UserDataIsSavedAndLoaded_NothingSavedLoadsNull()
    {
        // Nothing has been saved under the key yet, so loading must give null.
        Assert.Null(Service.GetUserData<UserData>(UserData.USER_DATA_KEY));
        Service.SaveUserData(UserData.USER_DATA_KEY, new UserData
        {
            level = 7, session = 3, bestScore = 120, sound = false, vibration = false, onBoardingPassed = true, dataVersion = 3
        });
        UserData d = Service.GetUserData<UserData>(UserData.USER_DATA_KEY);
        // Comparing the seven fields as one tuple reports every mismatch in a single assertion.
        Assert.Equal((7, 3, 120, false, false, true, 3),
                     (d.level, d.session, d.bestScore, d.sound, d.vibration, d.onBoardingPassed, d.dataVersion));
    }

    [Fact]
    public void RoundAndGameTimersCountFromTheirOwnStart()
    {
        // The game timer starts 300 ms before the round stamp, so the game time should exceed the
        // round time by about that gap.
        Service.StartGameTimer();
        Thread.Sleep(300);
        Service.StartRoundTimeStamp();
        Thread.Sleep(300);
        float round = Service.GetRoundSeconds();
        float game = Service.GetGamePlayInSeconds();
        // The 0.29 lower bound allows for timer granularity below the 300 ms slept, and the 5 s
        // upper bound allows for slow machines.
        Assert.InRange(round, 0.29f, 5f);
        Assert.InRange(game - round, 0.29f, 5f);
    }

    [Fact]
    public void RewardCooldownIs7200SecondsFromTheLastReward()
    {
        Service.NotifyRewardReceived();
        // Right after a reward, at most two whole seconds may pass off the 7200 s cooldown.
        Assert.InRange(Service.GetSecondsToReward(), 7198, 7200);
    }

    [Fact]
    public void MissingStampsReadAsZero()
    {
        // No stamp was set in this test, so each reading must fall back to zero.
        Assert.Equal(0, Service.GetSecondsToReward());
        Assert.Equal(0f, Service.GetRoundSeconds());
        Assert.Equal(0f, Service.GetGamePlayInSeconds());
    }
}
