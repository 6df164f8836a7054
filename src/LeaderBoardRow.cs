using UnityEngine;

/// <summary>
/// One row of the leaderboard screen, as LeaderBoard draws it.
/// </summary>
public class LeaderBoardRow
{
    public string rank;
    public string score;
    public string playerId;
    public string playerName;
    public Texture avatar;
}
