// Tests of GameData's level rules: lives, easy/normal level and environment choice, the ball rate and speed
// ramps per cohort (the stored one when offline), the player skin and unlock-screen levels, and the debug
// console's index wrap-around.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataRulesTests : GameTest
{
    [Fact]
    public void LevelOneHasMoreLives_EasyLevelsUpToFive_EnvironmentChangesEveryFiveThenEveryThreeLevels()
    {
        GameData gameData = Rules.Load();
        Assert.Equal(5f, gameData.BoyCurrentLifes);                         // level 1 (onboarding)

        // level -> level built (the 2 easy ones cycle by level, the 2 normal ones by environment), 2-stage progress bar
        var cases = new (int level, string built, bool twoStageBar)[]
        {
            (2, "Easy Bay", true), (3, "Easy Lagoon", true), (4, "Easy Bay", false), (5, "Easy Lagoon", false),
            (6, "Reef", false), (9, "Reef", false), (10, "Harbor", false), (15, "Reef", false),
            (42, "Harbor", false), (43, "Reef", false), (46, "Harbor", false),
        };
        foreach (var c in cases)
        {
            Rules.SetLevel(c.level);
            Assert.Equal(c.built + "(Clone)", gameData.CurrentLevel.name);
            Assert.Equal(3f, gameData.BoyCurrentLifes);
            Assert.Equal(c.twoStageBar, Rules.Shown("LevelProgressEasyTab"));
            Assert.Equal(!c.twoStageBar, Rules.Shown("LevelProgressTab"));
        }
    }

    [Fact]
    public void BallRateAndSpeed_RampWithLevelInControlGroup_StepInHardnessCohort_DebugValueOverrides()
    {
        GameData gameData = Rules.Load();
        // level, spawn rate, flight speed
        foreach (var (level, rate, speed) in new[] { (5, 1f, 1f), (10, 1.25f, 1.25f), (15, 1.5f, 1.5f), (25, 2f, 1.5f), (30, 2.1f, 1.5f), (50, 2.5f, 1.5f), (70, 2.5f, 1.5f) })
        {
            gameData.Level = level;
            Assert.Equal(rate, gameData.RateModifierCalculated, 3);
            Assert.Equal(speed, gameData.SpeedModifierCalculated, 3);
        }

        Rules.SelectCohort("HardnessExperiment");
        Host.Tap("ResetData");
        foreach (var (level, rate, speed) in new[] { (9, 1f, 1f), (10, 1.2f, 1.1f), (25, 1.4f, 1.2f), (49, 1.8f, 1.4f), (50, 2f, 1.5f), (70, 2f, 1.5f) })
        {
            gameData.Level = level;
            Assert.Equal(rate, gameData.RateModifierCalculated, 3);
            Assert.Equal(speed, gameData.SpeedModifierCalculated, 3);
        }

        Host.Tap("SetBallSpawnSpeed", "3");
        Host.Tap("SetBallMoveSpeed", "0.5");
        Assert.Equal(3f, gameData.RateModifierCalculated, 3);
        Assert.Equal(0.5f, gameData.SpeedModifierCalculated, 3);

        // Launched offline, the game keeps the cohort the online run stored.
        StandIn.InternetReachable = false;
        Relaunch();
        gameData = Object.FindObjectOfType<GameData>();
        gameData.Level = 10;
        Assert.Equal(1.2f, gameData.RateModifierCalculated, 3);
    }

    [Fact]
    public void PlayerSkin_FollowsUnlockLevels_ThenEachPlaysFiveLevelsInTurn_RoundedWhenVoxel()
    {
        GameData gameData = Rules.Load();
        var cases = new (int level, string player)[]
        {
            (1, "Rookie"), (2, "Sailor"), (3, "Sailor"), (4, "Pirate"), (7, "Captain"), (26, "Kraken"), (30, "Kraken"),
            (31, "Rookie"), (35, "Rookie"), (36, "Sailor"), (41, "Pirate"), (66, "Kraken"), (71, "Rookie"),
        };
        foreach (var (level, player) in cases)
        {
            gameData.Level = level;
            Assert.Equal("Player " + player, gameData.CurrentPlayer.name);
        }

        // The level built plays that skin; with the voxel option, its rounded twin.
        Rules.SetLevel(4);
        Assert.Equal("Player Pirate(Clone)", gameData.Boy.transform.parent.name);
        Host.Tap("Toggle_voxelCharacters", "true");
        Rules.SetLevel(7);
        Assert.Equal("Player Captain (rounded)(Clone)", gameData.Boy.transform.parent.name);
    }

    [Fact]
    public void UnlockScreensComeOnTheirLevels_BarRunsFromPreviousToNextSkin_BallsFollowSkinsUpToLevel29()
    {
        GameData gameData = Rules.Load();
        // level, unlock screen shown, its skin index, previous and next unlock levels, all skins unlocked
        var cases = new (int level, bool unlock, int index, int previous, int next, bool all)[]
        {
            (1, true, 1, 1, 3, false), (2, false, 0, 1, 3, false), (6, true, 3, 6, 10, false), (7, false, 0, 6, 10, false),
            (24, false, 0, 20, 25, false), (25, true, 7, 0, 0, false), (26, false, 0, 0, 0, true),
        };
        foreach (var c in cases)
        {
            gameData.Level = c.level;
            Assert.Equal(c.unlock, gameData.PassThisLevelUnlockScreen);
            Assert.Equal(c.index, gameData.CurrentUnlockedCharacterIndex);
            Assert.Equal(c.previous, gameData.PreviousSkinWasAt);
            Assert.Equal(c.next, gameData.NextSkinOn);
            Assert.Equal(c.all, gameData.isAllSkinsUnlocked);
        }
        gameData.Level = 6;
        Assert.Equal("Captain", gameData.CurrentUnlockedCharacter.name);

        // Kraken throws fire balls while balls follow the skins; from level 30 the level's own ball.
        Rules.SetLevel(29);
        Assert.Equal("FireBall", gameData.BallPrefab.name);
        Rules.SetLevel(30);
        Assert.Equal("Player Kraken(Clone)", gameData.Boy.transform.parent.name);
        Assert.Equal("Ball", gameData.BallPrefab.name);
    }

    [Fact]
    public void DebugSkinAndEnvironmentIndexes_WrapAroundBothEnds_FrozenSkinIsPlayed()
    {
        GameData gameData = Rules.Load();
        Rules.SetLevel(6);                          // Reef, Pirate, who throws the plain ball
        Text boyName = Label("BoyName"), ballName = Label("BallName"), envName = Label("EnvName");
        Assert.Equal(("Pirate", "Ball", "Reef"), (boyName.text, ballName.text, envName.text));

        Host.Tap("NextEnvSkin");                    // 2 environments
        Assert.Equal("Harbor", envName.text);
        Host.Tap("PrevEnvSkin");
        Assert.Equal("Reef", envName.text);

        Host.Tap("PrevBallSkin");                   // 3 balls
        Assert.Equal("OnBoardingBall", ballName.text);
        Host.Tap("NextBallSkin");
        Assert.Equal("Ball", ballName.text);

        for (int i = 0; i < 5; i++) Host.Tap("NextBoySkin");   // 8 players
        Assert.Equal("Kraken", boyName.text);
        Host.Tap("NextBoySkin");
        Assert.Equal("Rookie", boyName.text);
        Host.Tap("PrevBoySkin");
        Assert.Equal("Kraken", boyName.text);

        Host.Tap("NextBallSkin");
        Assert.Equal("FireBall", ballName.text);

        Host.Tap("CloseTab");                       // the level is built again with the frozen choices
        Assert.Equal("Player Kraken(Clone)", gameData.Boy.transform.parent.name);
        Assert.Equal("FireBall", gameData.BallPrefab.name);
        Assert.Equal("Reef(Clone)", gameData.CurrentLevel.name);
    }

    static Text Label(string name)
    {
        foreach (GameObject g in StandIn.LiveObjects())
            if (g.name == name) return g.GetComponent<Text>();
        return null;
    }
}
