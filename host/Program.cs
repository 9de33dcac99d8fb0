// The start: does what Unity does when the game launches. It builds the first scene, StartingScreen, from the
// game's own classes, then runs the player loop until Application.Quit, a scene change, or the frame limit
// (first argument, default 600 frames), and exits 0.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 600;
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenScene.BuildStartingScreen();

        string scene = SceneManager.GetActiveScene().name;
        int frame = 0;
        while (frame < frameLimit && !Application.isQuitting && SceneManager.GetActiveScene().name == scene)
        {
            EngineLoop.Step();
            frame++;
        }
        Console.WriteLine($"Ran {frame} frames in {SceneManager.GetActiveScene().name}; {EngineLoop.Exceptions.Count} exceptions.");
        return 0;
    }
}
