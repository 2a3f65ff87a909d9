using System;
using System.IO;
using System.Reflection;
using ObriTro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as start/ does (its scene registrations, the shipped data), in a fresh engine with
/// its own temporary persistentDataPath. The game's singletons are static, so the tests run one at a time.</summary>
public static class Boot
{
    /// <summary>A fresh engine and save folder, the start's scenes registered; nothing loaded yet.</summary>
    public static string Fresh()
    {
        Host.Reset();
        typeof(GameLoader).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        foreach (FieldInfo path in typeof(LocalPath).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) path.SetValue(null, null);
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        SceneBuilders.SetPaths(dir);
        SceneBuilders.Register();
        return dir;
    }

    /// <summary>Loads mainMenuScene in a fresh engine and runs frames until the game's data is loaded.</summary>
    public static string MainMenu()
    {
        string dir = Fresh();
        UnityEngine.SceneManagement.SceneManager.Load("mainMenuScene");
        Assert.True(Host.RunUntil(() => GameLoader.Instance.resourcesLoaded, 100), "the game's data did not load");
        return dir;
    }
}
