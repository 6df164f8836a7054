using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's host as a player would, from a new install.</summary>
static class Play
{
    public static void NewGame(bool toCredits = false, Menus menu = Menus.MainMenu)
    {
        Engine.Reset();
        LoadingGUI.levelNameToBeLoaded = "Menu";
        LoadingGUI.MenuToDisplay = menu;
        Properties.go_to_shop = false;
        Properties.go_to_credits = toCredits;
        Properties.is_time_trail = false;
        Properties.isReplaying = false;
        LeaderBoard.highestTimeTrailScoreNumber = 0;
        Host.Start();
    }

    public static void Click(string name) { Assert.True(Host.Click(name), "no button " + name); }

    public static bool Shows(string text) { return Engine.Drawn.Any(c => c.Text == text); }

    public static bool HasButton(string name) { return Engine.Drawn.Any(c => c.Kind == "button" && (c.Text == name || c.Style == name)); }

    public static string[] Texts(string style) { return Engine.Drawn.Where(c => c.Style == style).Select(c => c.Text).ToArray(); }

    /// <summary>The text drawn in the box that comes right after the one showing label.</summary>
    public static string After(string label)
    {
        int at = Engine.Drawn.FindIndex(c => c.Text == label);
        return Engine.Drawn[at + 1].Text;
    }

    public static void RunUntilScene(string scene)
    {
        for (int frames = 0; Engine.SceneName != scene; frames++)
        {
            Assert.True(frames < 1000, "never reached " + scene);
            Engine.Frame();
        }
    }

    /// <summary>From the main menu through level selection into level 1, to its first frame.</summary>
    public static void IntoLevel1()
    {
        NewGame();
        Click("Play");
        Click("StoryModeButton");
        Click("Play");
        RunUntilScene("Level_1");
        Engine.Frame();
    }

    public static T Menu<T>() where T : class { return GameObject.Find("Menu").GetComponent<T>(); }
}
