// The engine host's part, which Unity's editor and scene files do in the real game: it registers the
// scenes that the scripts load, builds each in code from the game's components, and turns typed
// commands into taps, key presses and game time on the engine stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>The one blank skin that every screen shares.</summary>
    public static readonly GUISkin Skin = new GUISkin();

    /// <summary>Registers the scenes, loads "Menu" and runs its first frames.</summary>
    public static void Start()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Loading", () => new GameObject("Loading").AddComponent<LoadingGUI>().guiSkin = Skin);
        for (int level = 1; level <= Properties.maxLevel; level++)
            Engine.AddScene("Level_" + level, BuildLevel);
        Engine.AddScene("Time_Trail", BuildLevel);
        Engine.LoadScene("Menu");
        Engine.Frame();
        Engine.Frame();
    }

    private static void AddAudio()
    {
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>().loop = true;
        music.AddComponent<MusicController>();
        new GameObject("Sound FX");
    }

    private static void BuildMenu()
    {
        AddAudio();
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<MainMenuScript>().MenuSkin = Skin;
        menu.AddComponent<GameMode>().MenuSkin = Skin;
        menu.AddComponent<MapMenuScript>().MenuSkin = Skin;
        menu.AddComponent<Settings>().MenuSkin = Skin;
        menu.AddComponent<Shop>().MenuSkin = Skin;
        CreditsScript credits = menu.AddComponent<CreditsScript>();
        credits.guiSkin = Skin;
        credits.CreditsSource = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Credits.txt")));
        LeaderBoard leaderBoard = menu.AddComponent<LeaderBoard>();
        leaderBoard.LeaderBoardSkin = Skin;
        leaderBoard.defaulttexture = new Texture { name = "avatar" };
        foreach (Behaviour screen in new Behaviour[] { menu.GetComponent<GameMode>(), menu.GetComponent<MapMenuScript>(), menu.GetComponent<Settings>(), menu.GetComponent<Shop>(), credits, leaderBoard })
            screen.enabled = false;
    }

    /// <summary>A level and the time trial: the level screen on the camera and a small range.</summary>
    private static void BuildLevel()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<LevelGUI>().guiSkin = Skin;
        AddAudio();
        GameObject[] stands = new GameObject[3];
        for (int i = 0; i < stands.Length; i++)
        {
            stands[i] = new GameObject("Target Stand " + (i + 1));
            stands[i].AddComponent<Animation>();
            stands[i].AddComponent<TargetStand>();
        }
        TargetsUpAndDown upAndDown = new GameObject("Target Stands").AddComponent<TargetsUpAndDown>();
        upAndDown.TargetStands = stands;
        upAndDown.NumTargetsDown = 1;
        upAndDown.TimeTargetsDown = new TargetDownTime { MinTime = 2, MaxTime = 4 };
        GameObject motor = new GameObject("Moving Target") { tag = "TargetMotor" };
        TargetMovement movement = motor.AddComponent<TargetMovement>();
        movement.itweenEvents = new[]
        {
            new ItweenMove { itweenEvent = motor.AddComponent<iTweenEvent>(), duration = 2 },
            new ItweenMove { itweenEvent = motor.AddComponent<iTweenEvent>(), duration = 2 },
        };
        motor.AddComponent<Target>().Points = 100;
    }

    /// <summary>Runs one command; gives what to tell the user, or null.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty)
        {
            case "click":
                return Click(argument) ? null : "no button \"" + argument + "\" on the screen";
            case "key":
                if (!argument.Equals("escape", StringComparison.OrdinalIgnoreCase)) return "unknown key \"" + argument + "\"";
                PressEscape();
                return null;
            case "wait":
                float seconds;
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds";
                Engine.Run(seconds);
                return null;
            default:
                return "commands: click NAME, key escape, wait SECONDS";
        }
    }

    /// <summary>Taps the button drawn in the last frame whose text or style is name, and runs two frames.</summary>
    public static bool Click(string name)
    {
        DrawnControl button = Engine.Drawn.FirstOrDefault(c => c.Kind == "button"
            && (string.Equals(c.Text, name, StringComparison.OrdinalIgnoreCase) || string.Equals(c.Style, name, StringComparison.OrdinalIgnoreCase)));
        if (button == null) return false;
        Engine.Tap(new Vector2(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2));
        Engine.Frame();
        Engine.Frame();
        return true;
    }

    /// <summary>Escape, which is Android's back key, then two frames.</summary>
    public static void PressEscape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The scene, every control the last frame drew, and what the game logged since the last report.</summary>
    public static string Report()
    {
        StringBuilder report = new StringBuilder("scene " + Engine.SceneName + "\n");
        foreach (DrawnControl control in Engine.Drawn)
            report.Append("  " + control.Kind + " " + control.Style + " \"" + control.Text + "\"\n");
        foreach (string logged in Engine.Log)
            report.Append("  log: " + logged + "\n");
        Engine.Log.Clear();
        return report.ToString();
    }
}
