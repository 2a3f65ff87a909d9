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
    /// <summary>A fresh engine with the start's scenes registered and a new temporary save folder, or the given one
    /// (the game started again); nothing loaded yet.</summary>
    public static string Fresh(string dir = null)
    {
        Host.Reset();
        typeof(GameLoader).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        foreach (FieldInfo path in typeof(LocalPath).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) path.SetValue(null, null);
        dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        SceneBuilders.SetPaths(dir);
        SceneBuilders.Register();
        return dir;
    }

    /// <summary>A copy of a save folder (its files and sub-folders) in a new temporary one, for a game played once
    /// and continued by several tests.</summary>
    public static string Copy(string folder)
    {
        string copy = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(copy);
        foreach (string sub in Directory.GetDirectories(folder, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(Path.Combine(copy, Path.GetRelativePath(folder, sub)));
        foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            File.Copy(file, Path.Combine(copy, Path.GetRelativePath(folder, file)));
        return copy;
    }

    /// <summary>Fresh, then the main menu up.</summary>
    public static string MainMenu(string dir = null)
    {
        dir = Fresh(dir);
        StartGame();
        return dir;
    }

    /// <summary>Loads mainMenuScene and runs frames until the game's data is loaded and the splash screen has opened
    /// the menu.</summary>
    public static void StartGame()
    {
        UnityEngine.SceneManagement.SceneManager.Load("mainMenuScene");
        Assert.True(Host.RunUntil(() => GameLoader.Instance.resourcesLoaded && !PopupService.Instance.CheckIfHasPopup(), 600), "the main menu did not come up");
    }
}
