using System;
using System.IO;
using UnityEngine;

/// <summary>The scenes' builders: for each scene the game loads by name, the fewest objects and references
/// that its controllers read to run. Scene files are engine assets; these stand where they would.</summary>
public static class Scenes
{
    /// <summary>Points the engine's paths at the project's Assets folder and the given save folder.</summary>
    public static void SetPaths(string persistentDataPath)
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !Directory.Exists(Path.Combine(dir, "Assets"))) dir = Path.GetDirectoryName(dir);
        Application.dataPath = Path.Combine(dir ?? Directory.GetCurrentDirectory(), "Assets");
        Application.persistentDataPath = persistentDataPath;
    }

    public static void Register()
    {
    }
}
