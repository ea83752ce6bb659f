// The host's part: builds the MainMenu scene as the game holds it, plays the keys named on the
// command line and prints the log, what Application recorded and the active scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MainMenuScene
{
    /// <summary>
    /// Makes an object tagged Untagged unless a tag is given; SetParent gets false for
    /// worldPositionStays, so a child keeps its local position under the parent.
    /// </summary>
    public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A button with blank placeholder sprites named after it.
    public static Button MakeButton(string name, string tag, GameObject parent)
    {
        GameObject go = Make(name, tag, parent);
        // The Image shows the Normal sprite and the sprite state holds the other four, so each of
        // the five button states has its own sprite, such as StartButtonHighlighted for
        // StartButton.
        go.AddComponent<Image>().sprite = new Sprite { name = name + "Normal" };
        Button button = go.AddComponent<Button>();
        button.spriteState = new SpriteState
        {
            highlightedSprite = new Sprite { name = name + "Highlighted" },
            pressedSprite = new Sprite { name = name + "Pressed" },
            selectedSprite = new Sprite { name = name + "Selected" },
            disabledSprite = new Sprite { name = name + "Disabled" },
        };
        return button;
    }

    public static void Build()
    {
        // Each language's canvas holds the whole menu; the saved language keeps its own.
        foreach (string language in new[] { "Spanish", "English" })
        {
            // Both languages build the same buttons with the same names and tags, so a tag such as
            // StartButton ends up on two objects; only the canvas tags differ by language.
            GameObject canvas = Make("Canvas" + language, "Canvas" + language);
            foreach (string item in new[] { "Start", "Options", "Credits", "Quit" })
                MakeButton(item + "Button", item + "Button", canvas);
            // The Credits and Confirmation panels hang under the canvas with their own buttons,
            // and nothing here deactivates them.
            GameObject credits = Make("Credits", "CreditsGO", canvas);
            foreach (string item in new[] { "Website", "Close", "Donate" })
                MakeButton(item + "Button", item + "Button", credits);
            GameObject confirmation = Make("Confirmation", "ConfirmationGO", canvas);
            MakeButton("YesButton", "YesButton", confirmation);
            MakeButton("NoButton", "NoButton", confirmation);
        }
        Make("Radio", "Radio");
        // MainMenu is made after every object it may look for; LoadPending runs this builder with
        // building set, so no Awake runs until the whole scene exists.
        Make("MainMenu").AddComponent<MainMenuScript>().selectTime = 0.2f;
    }
}

public static class Program
{
    /// <summary>
    /// Keys are looked up by the lower-cased argument, so UP and Up both give the up arrow.
    /// </summary>
    static readonly Dictionary<string, Key> keys = new Dictionary<string, Key>
    {
        ["up"] = Key.UpArrow, ["down"] = Key.DownArrow, ["left"] = Key.LeftArrow,
        ["right"] = Key.RightArrow, ["enter"] = Key.Enter, ["escape"] = Key.Escape,
    };

    public static int Main(string[] args)
    {
        // LevelSelect and Options are registered as empty scenes, so loading either succeeds and
        // leaves no objects; an unregistered name would only log an error and leave MainMenu
        // active.
        Host.RegisterScene("MainMenu", MainMenuScene.Build);
        Host.RegisterScene("LevelSelect", () => { });
        Host.RegisterScene("Options", () => { });
        Host.LoadScene("MainMenu");
        // One second at the default frame_time is about 60 frames, which run the menu's Awake,
        // Start and first Updates before any key.
        Host.Run(1f);
        foreach (string arg in args)
        {
            if (!keys.TryGetValue(arg.ToLowerInvariant(), out Key key))
            {
                Console.Error.WriteLine("Unknown key '" + arg + "'; the keys are " + string.Join(", ", keys.Keys));
                // An unknown word ends the run at once with code 2, after the earlier keys have
                // been played, and prints no summary.
                return 2;
            }
            Console.WriteLine("> " + arg);
            // Each key is held for one Frame and then released, and a second follows so that
            // whatever it sets off can finish, including a scene change, which Host loads only at
            // the end of a frame.
            Host.Press(key);
            Host.Frame();
            Host.Release(key);
            Host.Run(1f);
        }
        // Reports what the stubs recorded: the pages passed to Application.OpenURL and whether
        // Application.Quit was called.
        Console.WriteLine("Pages opened: " + (Application.openedURLs.Count == 0 ? "none" : string.Join(", ", Application.openedURLs)));
        Console.WriteLine("Quit: " + (Application.quitRequested ? "yes" : "no"));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        return 0;
    }
}
