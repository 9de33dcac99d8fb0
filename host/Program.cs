// The start: does what Unity does when the game launches. It builds the first scene, StartingScreen, from the
// game's own classes, then runs the player loop until Application.Quit, a scene change, or the frame limit
// (first argument, default 600 frames), and exits 0.
// Each line of standard input is one input action as the scene's PlayerInput sends it ("Navigate right",
// "Submit", "Cancel", "GoToWishlist"...); after each, and at the end, it prints what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>Frames between two inputs, and the length of a fade clip (its event ends the transition).</summary>
    const int FramesPerInput = 10, FadeFrames = 30;

    static StartingScreenManager manager;
    static string scene;
    static int frame, frameLimit, fadingFrames;

    public static int Main(string[] args)
    {
        frameLimit = args.Length > 0 ? int.Parse(args[0]) : 600;
        StartingScreenScene.BuildPersistentManagers();
        manager = StartingScreenScene.BuildStartingScreen();
        scene = SceneManager.GetActiveScene().name;
        // The start builds no other scene: a scene that loads gets only the camera and canvas every scene has.
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };

        Run(2);
        Show();
        string line;
        while (Running() && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Send(line.Trim())) Console.WriteLine("  (the screen has no such action)");
            Run(FramesPerInput);
            if (Running()) Show();
        }
        Run(frameLimit - frame);
        Show();
        Console.WriteLine($"Ran {frame} frames in {SceneManager.GetActiveScene().name}; {EngineLoop.Exceptions.Count} exceptions.");
        return 0;
    }

    static bool Running() => frame < frameLimit && !Application.isQuitting && SceneManager.GetActiveScene().name == scene;

    /// <summary>Advances the player loop; a fade clip that has played its length fires its FinishedTransition event.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames && Running(); i++)
        {
            EngineLoop.Step();
            frame++;
            SceneTransitionManager transition = manager != null ? manager.sceneTransitionManager : null;
            if (transition != null && transition.isTransitioning)
            {
                if (++fadingFrames >= FadeFrames)
                {
                    fadingFrames = 0;
                    transition.FinishedTransition();
                }
            }
            else fadingFrames = 0;
        }
    }

    /// <summary>
    /// As PlayerInput's Send Messages does: the action's On&lt;Action&gt; message to the components of its object,
    /// with a performed context; a direction ("right", "left", "up", "down") is the value, and is let go after.
    /// </summary>
    static bool Send(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        object value = null;
        if (words.Length > 1)
        {
            switch (words[1].Trim().ToLowerInvariant())
            {
                case "right": value = new Vector2(1f, 0f); break;
                case "left": value = new Vector2(-1f, 0f); break;
                case "up": value = new Vector2(0f, 1f); break;
                case "down": value = new Vector2(0f, -1f); break;
                default: return false;
            }
        }
        bool sent = false;
        foreach (MonoBehaviour behaviour in manager.GetComponents<MonoBehaviour>())
        {
            MethodInfo message = behaviour.GetType().GetMethod("On" + words[0], new[] { typeof(InputAction.CallbackContext) });
            if (message == null) continue;
            message.Invoke(behaviour, new object[] { new InputAction.CallbackContext(InputActionPhase.Performed, value) });
            if (value != null) message.Invoke(behaviour, new object[] { new InputAction.CallbackContext(InputActionPhase.Canceled, new Vector2(0f, 0f)) });
            sent = true;
        }
        return sent;
    }

    /// <summary>Prints the menu that is up with its highlighted option, or the scene that loads, or the quit (an opened URL is logged as it opens).</summary>
    static void Show()
    {
        string language = StartingScreenScene.Languages.FirstOrDefault(l => LocalizationSettings.SelectedLocale != null
            && l.code == LocalizationSettings.SelectedLocale.Identifier.Code).name ?? StartingScreenScene.Languages[0].name;
        if (Application.isQuitting) Console.WriteLine("  the game quits");
        else if (SceneManager.GetActiveScene().name != scene) Console.WriteLine("  scene " + SceneManager.GetActiveScene().name + " loads");
        else if (manager.languageMenu.activeInHierarchy) Console.WriteLine("  language picker: " + manager.languageOptionText.text);
        else if (manager.startMenu.activeInHierarchy)
        {
            UIOption highlighted = manager.options.FirstOrDefault(o => o.transform.position.y == manager.selector.transform.position.y);
            Console.WriteLine("  start menu (" + language + "): " + string.Join(" ", manager.options.Select(o =>
                o == highlighted ? "[" + o.optionText.text + "]" : o.optionText.text)));
        }
    }
}
