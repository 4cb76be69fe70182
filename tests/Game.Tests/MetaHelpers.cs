// Scene helpers of the JobsMeta tests: the live GameData, the main menu at a level through the debug console,
// frames until something happens, and live objects by name.
using System;
using System.Linq;
using UnityEngine;

static class MetaHelpers
{
    public static GameData Data => UnityEngine.Object.FindObjectOfType<GameData>();

    /// <summary>
    /// After the first frame (the scene started), opens the debug console and sets the level: the scene is
    /// rebuilt and the main menu shown.
    /// </summary>
    public static void MenuAt(int level)
    {
        StandIn.Frame();
        Host.Tap("debug");
        Host.Tap("SetLevel", level.ToString());
    }

    /// <summary>Runs frames until done() holds (true) or maxSeconds of game time passed (false).</summary>
    public static bool RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += 1f / 60f)
        {
            if (done()) return true;
            StandIn.Frame();
        }
        return done();
    }

    public static GameObject[] Live(string name) => StandIn.LiveObjects().Where(g => g.name == name && g.activeInHierarchy).ToArray();
}
