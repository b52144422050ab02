using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity scripts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the splash through the host's own scene builders, with empty prefs.</summary>
public abstract class Play
{
    protected Play() { Driver.Boot(); }

    /// <summary>Runs the boot: splash skipped by a tap, the data loaded, the main menu up.</summary>
    protected static void ToMainMenu()
    {
        Driver.Tap(480, 320);
        Driver.Wait(3);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
    }

    protected static Transform Hero { get { return GameObject.FindGameObjectWithTag("tag_Player").transform; } }
    protected static Player.ePlayerState State { get { return Hero.GetComponent<Player>().PlayerState; } }
    protected static GameObject Get(string name) { return StandIn.Objects.First(go => go.name == name); }

    protected static bool Drew(string texture) { return StandIn.Draws.Any(d => d.texture == texture); }
    protected static bool Loaded(string scene) { return StandIn.Events.Contains("load " + scene); }
}
