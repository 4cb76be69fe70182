// Scene steps shared by the rules tests: load the game with the player in the control group (through the SDK's
// cohort debug menu, also used to switch cohorts), jump to a level through the debug console, whether an object
// is on screen, and the power-ups lying in the level.
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Rules
{
    /// <summary>
    /// Loads the scene and puts the player in the control group ("" cohort) before the game's first frame, where
    /// GameCore.Start takes it up. The debug console is left open. Returns the scene's GameData.
    /// </summary>
    public static GameData Load()
    {
        GameScene.Load();
        Host.Tap("debug");
        SelectCohort("");
        StandIn.Frame();
        return Object.FindObjectOfType<GameData>();
    }

    /// <summary>Puts the player in the cohort; the game takes it up at its next UpdateCohort (Start, ResetData).</summary>
    public static void SelectCohort(string cohort)
    {
        Host.Tap("ShowDebugABConsole");
        Host.Tap("SelectCohort", cohort);
    }

    public static void SetLevel(int level) => Host.Tap("SetLevel", level.ToString(CultureInfo.InvariantCulture));

    public static bool Shown(string name) => StandIn.LiveObjects().Any(g => g.name == name && g.activeInHierarchy);

    /// <summary>Names of the power-ups lying in the current level.</summary>
    public static string[] PowerUps(GameData gameData) =>
        gameData.CurrentLevel.GetComponentsInChildren<PowerUpBehavior>().Select(p => p.name.Replace("(Clone)", "")).ToArray();
}
