/*
 * Checks the leaderboard screen and the best-score captions against the GooglePlayManager
 * singleton. Before acting, each test puts other players' scores on a board through
 * SubmitOtherPlayerScore. What the local player submits is read back from the service's boards, to
 * check what a won level and a time trial send.
 */
using UnityEngine;
using Xunit;

/// <summary>The leaderboard on the Google Play stand-in, other players put there by the test.</summary>
public class LeaderBoardTests
{
    private static GooglePlayManager Service { get { return SA_Singleton<GooglePlayManager>.instance; } }

    private static void OtherPlayer(string board, string id, string name, long score)
    {
        Service.SubmitOtherPlayerScore(board, new GooglePlayerTemplate(id, name), score);
    }

    [Fact]
    public void TheScreenShowsTheTopThreeThenTheRowsAroundThePlayer()
    {
        // The mode screen starts before the sign-in ends, so only the leaderboard asks for scores.
        Play.NewGame(menu: Menus.GameMode);
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_ANDROID, "a", "Ann Marie Lee", 900);
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_ANDROID, "b", "Bob Stone", 700);
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_ANDROID, "c", "Cy Ray", 500);
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_ANDROID, "d", "Dee", 300);
        // The local 250 ranks fifth behind the four others, and a placeholder row ends the list.
        // Names are cut to the first word plus one initial, so "Ann Marie Lee" gives "Ann M",
        // while a one-word "Dee" stays whole.
        LeaderBoard.setLeaderBoardScore(250);
        Play.Click("LeaderBoardButton");
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "--" }, Play.Texts("rankStyle"));
        Assert.Equal(new[] { "900", "700", "500", "300", "250", "--" }, Play.Texts("scoreStyle"));
        Assert.Equal(new[] { "Ann M", "Bob S", "Cy R", "Dee", "Local P", "--" }, Play.Texts("playerNameStyle"));
        // Escape closes the leaderboard and shows the mode screen again.
        Host.PressEscape();
        Assert.True(Play.HasButton("LeaderBoardButton"));
        Assert.False(Play.Menu<LeaderBoard>().enabled);
    }

    [Fact]
    public void OnNewBoardsAPlayerWhoNeverSubmittedSeesPlaceholdersAndNothingFails()
    {
        // No score has been submitted by anyone on these boards. The screen still draws three
        // placeholder rows, and nothing logged mentions an exception.
        Play.NewGame();
        Play.Click("Play");
        Play.Click("LeaderBoardButton");
        Assert.Equal(new[] { "--", "--", "--" }, Play.Texts("rankStyle"));
        Assert.DoesNotContain(Engine.Log, logged => logged.Contains("Exception"));
    }

    [Fact]
    public void CaptionsShowTheBestAndAWinRaisesTheSubmittedTotal()
    {
        Play.NewGame();
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_ANDROID, "a", "Ann Marie Lee", 200);
        OtherPlayer(LeaderBoard.LEADERBOARD_ID_TIME_TRAIL_ANDROID, "b", "Bob Stone", 100);
        Play.Click("Play");
        Engine.Frame();
        // Each caption names the top player of its board, cut the same way, with the score in
        // parentheses.
        Assert.Equal("Best Score: Ann M (200)", LeaderBoard.highestLeaderBoardScore);
        Assert.Equal("World's Record: Bob S (100)", LeaderBoard.highestTimeTrailScore);

        Play.Click("Back");
        Play.Click("Play");
        Play.Click("StoryModeButton");
        Play.Click("Play");
        Play.RunUntilScene("Level_1");
        Engine.Frame();
        // Winning level 1 with 450 submits 450 as the local all-time global score. Back on the
        // menu, the caption then names the local player.
        Properties.current_level_points = 450;
        Engine.Frame();
        Play.Click("Next");
        Engine.Run(3f);
        Play.Click("Home");
        Play.RunUntilScene("Menu");
        Engine.Run(0.1f);
        Assert.Equal(450, Service.GetLeaderBoard(LeaderBoard.LEADERBOARD_ID_ANDROID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score);
        Assert.Equal("Best Score: Local P (450)", LeaderBoard.highestLeaderBoardScore);

        Play.Click("Back");
        Play.Click("TimeTrialModeButton");
        Play.RunUntilScene("Time_Trail");
        Engine.Frame();
        // The time trial ends within the 31 s, and its 300 is submitted to the time-trail board.
        Properties.current_level_points = 300;
        Engine.Run(31f);
        Assert.Equal(300, Service.GetLeaderBoard(LeaderBoard.LEADERBOARD_ID_TIME_TRAIL_ANDROID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score);
    }
}
