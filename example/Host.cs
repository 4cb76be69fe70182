// The example host's input and output, Unity's part: the button table (which game methods each on-screen
// button's onClick calls), the screen printed as text, and the script runner that steps frames, feeds the
// pointer and prints the stand-ins' log lines as they happen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const float FrameTime = 1f / 60f;

    // Each button: the on-screen object that must be visible, and its onClick, as wired in the Unity scene.
    static readonly Dictionary<string, (string button, Action click)> Buttons = new Dictionary<string, (string, Action)>(StringComparer.OrdinalIgnoreCase)
    {
        ["play"] = ("PlayButton", () => Find<GameInput>().PlayButtonPressed()),
        ["restart"] = ("RestartButton", () => Find<GameInput>().RestartButtonPressed()),
        ["next level"] = ("NextLevelButton", () => Find<GameInput>().NextLevelButtonPressed()),
        ["unlock character"] = ("ClaimButton", () => Find<GameInput>().UnlockCharacterButtonPressed()),
        ["sound"] = ("SoundButton", () => Find<GameInput>().SoundButtonPressed()),
        ["vibration"] = ("VibrationButton", () => Find<GameInput>().VibrationButtonPressed()),
        ["settings"] = ("SettingsButton", () => Find<GameInput>().SettingsButtonPressed()),
        ["no ads"] = ("NoAdsButton", () => { Find<GameInput>().NoAdsButtonPressed(); Find<GameUI>().ShowNoAdsScreen(); }),
        // The purchase itself would be Unity IAP's codeless button, which has no counterpart here.
        ["buy no ads"] = ("BuyButton", () => Find<GameInput>().NoAdsButtonPressed()),
        ["close no ads"] = ("CloseButton", () => Find<GameUI>().HideNoAdsScreen()),
        ["restore purchases"] = ("RestorePurchasesButton", () => Find<GameInput>().RestorePurchasesButtonPressed()),
        ["gdpr"] = ("GDPRButton", () => Find<GameInput>().GDPRButtonPressed()),
        ["continue"] = ("ContinueButton", () => Find<GameInput>().RewardedVideoButton()),
        ["skip"] = ("SkipButton", () => Find<GameInput>().SkipButton()),
        ["debug"] = ("DebugButton", () => Find<DebugConsole>().OpenTab()),
    };

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    #region Buttons
    /// <summary>
    /// Taps a button: the public method NAME of an open SDK view (they are on top), else a button of the scene's
    /// table, else the debug console's button or field NAME (a public method of DebugConsole, while it is open)
    /// with its argument. Throws InvalidOperationException when there is no such button on screen.
    /// </summary>
    public static void Tap(string name, string arg = null)
    {
        foreach (MonoBehaviour view in SdkViews())
            if (Call(view, name, arg, StringComparison.Ordinal)) return;

        if (Buttons.TryGetValue(name, out var entry))
        {
            if (!Visible(entry.button)) throw new InvalidOperationException("'" + name + "' is not on screen");
            entry.click();
            return;
        }

        DebugConsole console = Find<DebugConsole>();
        if (console != null && PublicMethods(console.GetType()).Any(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
        {
            if (!Visible("DebugControlScreen")) throw new InvalidOperationException("the debug console is closed (tap debug)");
            Call(console, name, arg, StringComparison.OrdinalIgnoreCase);
            return;
        }
        throw new InvalidOperationException("no button '" + name + "'");
    }

    static bool Visible(string objectName) =>
        StandIn.LiveObjects().Any(g => g.name == objectName && g.activeInHierarchy && g.transform.localScale.x > 0);

    // The SDK's views: its live MonoBehaviours that have buttons (public instance methods of their own).
    static IEnumerable<MonoBehaviour> SdkViews() =>
        StandIn.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
            .Where(b => (b.GetType().Namespace ?? "").StartsWith("CyveBexSdk", StringComparison.Ordinal) && PublicMethods(b.GetType()).Any());

    static IEnumerable<MethodInfo> PublicMethods(Type type) =>
        type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(m => !m.IsSpecialName && m.GetParameters().Length <= 1);

    static bool Call(object target, string name, string arg, StringComparison comparison)
    {
        MethodInfo method = PublicMethods(target.GetType()).FirstOrDefault(m => m.Name.Equals(name, comparison));
        if (method == null) return false;
        ParameterInfo[] ps = method.GetParameters();
        if (ps.Length == 1 && arg == null) throw new InvalidOperationException("'" + name + "' needs a value (" + ps[0].ParameterType.Name + ")");
        object[] args = ps.Length == 0 ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }
    #endregion

    #region Screen
    /// <summary>
    /// The screen as text: the UI objects active in hierarchy (and not scaled to nothing), indented by depth, each
    /// with its Text or its Image (sprite and fill); then the open SDK views with their buttons.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in StandIn.LiveObjects())
            if (root.transform.parent == null && root.transform is RectTransform) Print(sb, root, 1);
        foreach (MonoBehaviour view in SdkViews())
            sb.Append("  [").Append(view.GetType().Name).Append("] buttons: ")
              .AppendLine(string.Join(", ", PublicMethods(view.GetType()).Select(m => m.Name + (m.GetParameters().Length == 1 ? "(" + m.GetParameters()[0].ParameterType.Name.ToLowerInvariant() + ")" : ""))));
        return sb.ToString();
    }

    static void Print(StringBuilder sb, GameObject g, int depth)
    {
        if (!g.activeInHierarchy || g.transform.localScale.x == 0) return;
        sb.Append(' ', depth * 2).Append(g.name);
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        if (image != null)
            sb.Append(" [").Append(image.sprite != null ? image.sprite.name + " " : "")
              .Append("fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
        sb.AppendLine();
        foreach (Transform child in g.transform) Print(sb, child.gameObject, depth + 1);
    }
    #endregion

    #region Script
    static int printed;

    /// <summary>
    /// Runs a script, one command a line (# comments): wait SECONDS; press X Y, move X Y, release (screen
    /// fractions, each one frame); tap NAME [ARG]; show. Frames are paced to real time when paced.
    /// </summary>
    public static void RunScript(TextReader script, bool paced)
    {
        StandIn.Echo = false;
        var clock = Stopwatch.StartNew();
        float start = Time.realtimeSinceStartup;
        void Step()
        {
            StandIn.Frame(FrameTime);
            Flush();
            double ahead = (Time.realtimeSinceStartup - start) * 1000.0 - clock.Elapsed.TotalMilliseconds;
            if (paced && ahead > 1) System.Threading.Thread.Sleep((int)ahead);
        }

        Flush();
        string line;
        while ((line = script.ReadLine()) != null)
        {
            line = StripComment(line).Trim();
            if (line.Length == 0) continue;
            Console.WriteLine(Stamp() + "> " + line);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "wait":
                        int frames = (int)Math.Round(Number(words, 1) / FrameTime);
                        for (int i = 0; i < frames; i++) Step();
                        break;
                    case "press":
                        StandIn.PointerDown(Number(words, 1) * UnityEngine.Screen.width, Number(words, 2) * UnityEngine.Screen.height);
                        Step();
                        break;
                    case "move":
                        StandIn.PointerMove(Number(words, 1) * UnityEngine.Screen.width, Number(words, 2) * UnityEngine.Screen.height);
                        Step();
                        break;
                    case "release":
                        StandIn.PointerUp();
                        Step();
                        break;
                    case "tap":
                        int space = rest.IndexOf(' ');
                        if (Buttons.ContainsKey(rest) || space < 0) Tap(rest);
                        else Tap(rest.Substring(0, space), rest.Substring(space + 1).Trim());
                        Flush();
                        break;
                    case "show":
                        Console.Write(Screen());
                        break;
                    default:
                        throw new InvalidOperationException("unknown command '" + words[0] + "'");
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is InvalidCastException)
            {
                Console.WriteLine(Stamp() + "! " + e.Message);
            }
            catch (Exception e)
            {
                // What a button's handler throws: Unity would log it and carry on.
                Flush();
                Console.WriteLine(Stamp() + "! " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }
        Flush();
    }

    // A line starting with # is a comment, and so is the rest of a line from a lone " #"; "#FF0000" is an argument.
    static string StripComment(string line)
    {
        if (line.TrimStart().StartsWith("#", StringComparison.Ordinal)) return "";
        for (int i = 1; i < line.Length; i++)
            if (line[i] == '#' && char.IsWhiteSpace(line[i - 1]) && (i + 1 == line.Length || char.IsWhiteSpace(line[i + 1])))
                return line.Substring(0, i);
        return line;
    }

    static float Number(string[] words, int index)
    {
        if (words.Length <= index) throw new FormatException("'" + words[0] + "' needs " + index + " number(s)");
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    static string Stamp() => "[" + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "] ";

    /// <summary>Prints the log lines written since the last call.</summary>
    public static void Flush()
    {
        List<string> logs = StandIn.Logs;
        if (printed > logs.Count) printed = 0;
        for (; printed < logs.Count; printed++)
            Console.WriteLine(Stamp() + logs[printed]);
    }
    #endregion
}
