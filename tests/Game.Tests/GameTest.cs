// Base of every test: a reset engine stand-in, a temporary PlayerPrefs file and the static state of the
// game, its SDK and the SDK stand-ins as a new process would have it (tests run one at a time).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        StandIn.Echo = false;
        StandIn.InternetReachable = true;
        StandIn.Reset();
        StandIn.PrefsPath = prefs;
        StandIn.Seed(7);
        FreshStatics(typeof(GameCore).Assembly, typeof(mixpanel.Mixpanel).Assembly);
    }

    static void FreshStatics(params Assembly[] assemblies)
    {
        foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null) RunAgain(type.TypeInitializer);
        }
    }

    // ConstructorInfo.Invoke on a type initializer runs it only once per process on .NET (Core); a call
    // from a dynamic method runs its body again, so field initializers are restored.
    static void RunAgain(ConstructorInfo typeInitializer)
    {
        var method = new DynamicMethod("RunAgain", null, Type.EmptyTypes, typeInitializer.DeclaringType.Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Call, typeInitializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    /// <summary>Quits and starts the game again as a new process would, with the same PlayerPrefs file and URL rewrites.</summary>
    protected void Relaunch()
    {
        var rewrites = StandIn.UrlRewrites.ToList();
        StandIn.Reset();
        StandIn.PrefsPath = prefs;
        foreach (var rewrite in rewrites) StandIn.UrlRewrites[rewrite.Key] = rewrite.Value;
        FreshStatics(typeof(GameCore).Assembly, typeof(mixpanel.Mixpanel).Assembly);
        GameScene.Load();
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    protected static void Wait(float seconds) => StandIn.Run(seconds);

    protected static bool Logged(string part) => StandIn.Logs.Any(l => l.Contains(part));

    public void Dispose()
    {
        StandIn.Reset();
        File.Delete(prefs);
    }
}
