// Scene helpers of the JobsMeta tests: the main menu at a level through the debug console, and live objects by
// name (PlayHelpers has the rest).
using System.Linq;
using UnityEngine;

static class MetaHelpers
{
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

    public static GameObject[] Live(string name) => StandIn.LiveObjects().Where(g => g.name == name && g.activeInHierarchy).ToArray();
}
