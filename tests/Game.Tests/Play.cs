// Test helper: a fresh run of the game through the host, with its own save folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Starts the game as a new player and runs the given host commands.</summary>
    public static GameHost Start(params string[] commands)
    {
        return StartIn(NewDir(), commands);
    }

    /// <summary>A new folder for a player's saves.</summary>
    public static string NewDir()
    {
        return Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));
    }

    public static GameHost StartIn(string dir, params string[] commands)
    {
        GameHost host = new GameHost(dir);
        foreach (string c in commands) host.Run(c);
        return host;
    }

    public static T Active<T>() where T : Component
    {
        return EngineHost.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).LastOrDefault();
    }
}
