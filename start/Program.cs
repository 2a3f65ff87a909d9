using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The Unity player's part: sets the engine stand-in's paths, registers the scenes by the names the game
/// loads them by, loads the first scene, mainMenuScene, and runs frames until Application.Quit or the given
/// frame count.
/// Usage: dotnet run --project start [--frames N] [--persistent DIR]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 600;
        string persistent = Path.Combine(Path.GetTempPath(), "game-persistent");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[++i]);
            else if (args[i] == "--persistent") persistent = args[++i];
        }

        SceneBuilders.SetPaths(persistent);
        SceneBuilders.Register();
        UnityEngine.SceneManagement.SceneManager.Load("mainMenuScene");
        Host.RunFrames(frames);
        return 0;
    }
}
