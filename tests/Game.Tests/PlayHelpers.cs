// Scene helpers of the JobsPlay and Fault tests: the live GameData, what is on screen, a level started through
// the debug console, frames until something happens, and a player who steers into the balls' path.
using System;
using System.Linq;
using UnityEngine;

static class PlayHelpers
{
    public static GameData Data => UnityEngine.Object.FindObjectOfType<GameData>();

    /// <summary>Whether the UI object NAME is on the screen the host prints.</summary>
    public static bool OnScreen(string name) =>
        Host.Screen().Split('\n').Select(l => l.Trim()).Any(l => l == name || l.StartsWith(name + " ", StringComparison.Ordinal));

    /// <summary>After the first frames, sets the level in the debug console (extra console taps first) and taps play.</summary>
    public static void PlayLevel(int level, params (string name, string arg)[] consoleTaps)
    {
        StandIn.Run(0.5f);
        Host.Tap("debug");
        foreach (var (name, arg) in consoleTaps) Host.Tap(name, arg);
        Host.Tap("SetLevel", level.ToString());
        Host.Tap("play");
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

    /// <summary>
    /// Swipes so that the gap between the bat's halves lines up with the nearest ball coming at the boy, until
    /// a ball strikes his body (true) or maxSeconds passed (false); the finger is lifted when he is in line.
    /// </summary>
    public static bool SteerIntoNextBall(float maxSeconds = 15)
    {
        GameData data = Data;
        int hits = data.UserHitCount;
        float x0 = Screen.width / 2f, y = Screen.height * 0.3f;
        bool down = false;
        bool hit = RunUntil(() =>
        {
            if (data.UserHitCount != hits) return true;
            Vector3 boy = data.Boy.transform.position;
            Ball ball = UnityEngine.Object.FindObjectsOfType<Ball>()
                .Where(b => !b.wasHitted && b._rigidbody.velocity.z < -0.1f && b.transform.position.z > boy.z + 1f)
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            int move = 0;
            if (ball != null)
            {
                Vector3 p = ball.transform.position, v = ball._rigidbody.velocity;
                Vector3 gap = data.Boy.GetComponentsInChildren<Collider>().First(c => c.name == "BatDeath").transform.position;
                float pathX = p.x + v.x * (gap.z - p.z) / v.z;
                move = pathX > gap.x + 0.15f ? 1 : pathX < gap.x - 0.15f ? -1 : 0;
            }
            if (move == 0 && down) StandIn.PointerUp();
            else if (move != 0 && !down) StandIn.PointerDown(x0, y);
            else if (move != 0) StandIn.PointerMove(x0 + move * 0.2f * Screen.width, y);
            down = move != 0;
            return false;
        }, maxSeconds);
        if (down)
        {
            StandIn.PointerUp();
            StandIn.Frame();
        }
        return hit;
    }
}
