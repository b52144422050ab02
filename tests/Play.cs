using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity scripts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the splash through the host's own scene builders, with empty prefs.</summary>
public abstract class Play
{
    /// <summary>The game's statics as a fresh start has them, put back before each test (each start is a new process).</summary>
    static readonly List<(FieldInfo, object)> s_statics = Statics();

    static List<(FieldInfo, object)> Statics()
    {
        List<(FieldInfo, object)> l = new List<(FieldInfo, object)>();
        foreach (Type t in typeof(GameData).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) l.Add((f, f.GetValue(null)));
        }
        return l;
    }

    protected Play()
    {
        foreach ((FieldInfo f, object v) in s_statics) f.SetValue(null, v);
        Driver.Boot();
    }

    /// <summary>Runs the boot: splash skipped by a tap, the data loaded, the main menu up.</summary>
    protected static void ToMainMenu()
    {
        Driver.Tap(480, 320);
        Driver.Wait(3);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
    }

    protected static bool Drew(string texture) { return StandIn.Draws.Any(d => d.texture == texture); }
    protected static bool Loaded(string scene) { return StandIn.Events.Contains("load " + scene); }
}
