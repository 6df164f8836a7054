/*
 * Plays the game's screens end to end through Play and Host. Time moves only when a test calls
 * Engine.Run or Engine.Frame. Assertions read the controls recorded in Engine.Drawn, the scene
 * name, PlayerPrefs and Properties. Each test begins with Play.NewGame, which resets the engine
 * and the statics Play sets. Tests write PlayerPrefs or Properties directly to reach a state, such
 * as a score or an unlocked level, without playing it out.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The game's screens as a player goes through them in the example's scenes.</summary>
public class FlowTests
{
    [Fact]
    public void MainMenuPlayOpensModeScreenAndEscapeQuits()
    {
        Play.NewGame();
        Play.Click("Play");
        Assert.True(Play.HasButton("StoryModeButton"));
        // The first Escape, on the mode screen, only goes back to the main menu, which is seen by
        // its Setting button. Only a second Escape, from the main menu, sets Engine.QuitRequested.
        Host.PressEscape();
        Assert.True(Play.HasButton("Setting"));
        Assert.False(Engine.QuitRequested);
        Host.PressEscape();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LevelSelectionBrowsesShowsALevelAndPlaysOnlyUnlockedOnes()
    {
        Play.NewGame();
        // A stored score for level 2 is set before the screen opens, so its page is drawn with it.
        // Level 1's first info value, 450, is read before any browsing.
        PlayerPrefs.SetInt("points_level_2", 900);
        Play.Click("Play");
        Play.Click("StoryModeButton");
        Assert.Equal("450", Play.Texts("LevelSelectionInfoStyle")[0]);
        Assert.False(Play.HasButton("prev"));
        Play.Click("next");
        Assert.True(Play.Shows("Level 2/60"));
        Assert.Equal(new[] { "700", "90", "0:30", "14" }, Play.Texts("LevelSelectionInfoStyle"));
        // Level 2 is still locked at this point, so its page draws no Play button.
        Assert.False(Play.HasButton("Play"));
        // Six more clicks step from level 2 to level 8. Level 8 shows its third value as 1:00,
        // against 0:30 on level 2.
        for (int level = 2; level < 8; level++) Play.Click("next");
        Assert.Equal("1:00", Play.Texts("LevelSelectionInfoStyle")[2]);

        // Level 2 is unlocked after its page was last seen, then six prev clicks return to it. Its
        // Play button now works, and the load passes through the Loading scene and sets
        // Properties.currentLevel to 2.
        PlayerPrefs.SetInt("max_unlocked_level", 2);
        for (int level = 8; level > 2; level--) Play.Click("prev");
        Play.Click("Play");
        Assert.Equal("Loading", Engine.SceneName);
        Play.RunUntilScene("Level_2");
        Assert.Equal(2, Properties.currentLevel);
    }

    [Fact]
    public void LoadingGoesOnAfterTheInterstitialFailsTwice()
    {
        Play.NewGame();
        Play.Click("Play");
        Play.Click("StoryModeButton");
        Play.Click("Play");
        // At 0.5 s the Loading scene is still up. By 1.5 s in all it has moved on to Level_1, so
        // the failed interstitial does not hold the load.
        Engine.Run(0.5f);
        Assert.Equal("Loading", Engine.SceneName);
        Engine.Run(1f);
        Assert.Equal("Level_1", Engine.SceneName);
    }

    [Fact]
    public void ALevelThatRunsOutOfTimeIsLost()
    {
        Play.IntoLevel1();
        // The lost screen is absent at 29 s and present at 30.1 s. It shows the reason and a
        // Replay button.
        Engine.Run(29f);
        Assert.False(Play.Shows("You Lost !"));
        Engine.Run(1.1f);
        Assert.True(Play.Shows("You Lost !"));
        Assert.True(Play.Shows("Out of Time !"));
        Assert.True(Play.HasButton("Replay"));
    }

    [Fact]
    public void PauseStopsTheTimerAndResumeStartsIt()
    {
        Play.IntoLevel1();
        // The clock reads 00:28 after 2.1 s and still 00:28 after five paused seconds. It reads
        // 00:26 two seconds after Resume, so paused time is not counted.
        Engine.Run(2.1f);
        Assert.True(Play.Shows("00:28"));
        Play.Click("Pause");
        Assert.True(Play.Shows("Pause!"));
        Engine.Run(5f);
        Assert.True(Play.Shows("00:28"));
        Play.Click("Resume");
        Assert.False(Play.Shows("Pause!"));
        Engine.Run(2f);
        Assert.True(Play.Shows("00:26"));
    }

    [Fact]
    public void ReachingThePassingScoreWinsCountsUpAndUnlocksTheNextLevel()
    {
        Play.IntoLevel1();
        // With 449 points no Next button is drawn, and with 450 it is. The three seconds of
        // running let the result screen's count-up finish before its values are read: 450 points,
        // 450 total and 45 coins. Level 2 is unlocked, and its first frame has shown one banner.
        Properties.current_level_points = 449;
        Engine.Frame();
        Assert.False(Play.HasButton("Next"));
        Properties.current_level_points = 450;
        Engine.Frame();
        Play.Click("Next");
        Assert.True(Play.Shows("Good Job !"));
        Engine.Run(3f);
        Assert.Equal("450", Play.After("Level Score: "));
        Assert.Equal("450", Play.After("Total Score: "));
        Assert.Equal("45", Play.After("Total Coin: "));
        Assert.Equal(2, PlayerPrefs.GetInt("max_unlocked_level"));
        Play.Click("Next");
        Play.RunUntilScene("Level_2");
        Engine.Frame();
        Assert.Equal(1, AndroidAdMobController.instance.BannersShown);
    }

    [Fact]
    public void ATimeTrialEndShowsItsBestScore()
    {
        Play.NewGame();
        Play.Click("Play");
        Play.Click("TimeTrialModeButton");
        Play.RunUntilScene("Time_Trail");
        Engine.Frame();
        // The points are set after the first frame of the Time_Trail scene. Then 32 s pass so the
        // trial ends, and both the end screen and Properties.GetTimeTrailScore give 300.
        Properties.current_level_points = 300;
        Engine.Run(32f);
        Assert.True(Play.Shows("World's Top Score"));
        Assert.Equal("300", Play.After("Your Best Score: "));
        Assert.Equal(300, Properties.GetTimeTrailScore());
    }

    [Fact]
    public void CreditsScrollGoBackToSettingsAndReturnToTheMainMenu()
    {
        Play.NewGame(toCredits: true);
        float top = Engine.Drawn.Single(c => c.Style == "CreditsContent").Rect.y;
        Engine.Run(1f);
        // The credits content moves up 100 units in one second of game time; the check is to one
        // decimal place.
        Assert.Equal(top - 100f, Engine.Drawn.Single(c => c.Style == "CreditsContent").Rect.y, 1);
        Play.Click("BackButtons");
        Assert.True(Play.Menu<Settings>().enabled);
        Assert.False(Play.Menu<CreditsScript>().enabled);
        // After Back, 25 more seconds still leave Settings up, so the credits' timer stops with
        // them. When opened again, the credits return to the main menu by themselves between 24.9
        // and 25.1 s.
        Engine.Run(25f);
        Assert.True(Play.Menu<Settings>().enabled);
        Assert.False(Play.Menu<MainMenuScript>().enabled);

        Play.Click("Credits");
        Engine.Run(24.9f);
        Assert.False(Play.Menu<MainMenuScript>().enabled);
        Engine.Run(0.2f);
        Assert.True(Play.Menu<MainMenuScript>().enabled);
        Assert.False(Play.Menu<CreditsScript>().enabled);
    }

    [Fact]
    public void TargetStandsGoDownAndUpAndTheTargetStopsWithTheLevel()
    {
        Play.IntoLevel1();
        TargetStand[] stands = Enumerable.Range(1, 3).Select(i => GameObject.Find("Target Stand " + i).GetComponent<TargetStand>()).ToArray();
        // All three stands start up. At 3.1 s exactly one is down, and by 6.05 s all are up again.
        Assert.All(stands, s => Assert.True(s.isTargetUp));
        Engine.Run(3.1f);
        Assert.Single(stands, s => !s.isTargetUp);
        Engine.Run(2.95f);
        Assert.All(stands, s => Assert.True(s.isTargetUp));

        iTweenEvent[] moves = GameObject.FindWithTag("TargetMotor").GetComponent<TargetMovement>().itweenEvents.Select(m => m.itweenEvent).ToArray();
        Assert.Contains(moves, m => m.playing);
        Engine.Run(25f);
        Assert.True(Play.Shows("You Lost !"));
        // The target's iTween moves play during the level. They are all stopped five seconds after
        // the loss.
        Engine.Run(5f);
        Assert.All(moves, m => Assert.False(m.playing));

        // This TargetsUpAndDown asks for as many stands down as exist. It runs on a worker task
        // with a ten-second limit, so a frame that never returns fails the test instead of hanging
        // the run.
        TargetsUpAndDown allDown = new GameObject("All Down").AddComponent<TargetsUpAndDown>();
        allDown.TargetStands = stands.Select(s => s.gameObject).ToArray();
        allDown.NumTargetsDown = stands.Length;
        allDown.TimeTargetsDown = new TargetDownTime { MinTime = 1, MaxTime = 1 };
        Assert.True(Task.Run(() => Engine.Run(6f)).Wait(10000), "the game froze");
    }
}
