// Stand-in for the Android native plug-in: its event dispatch, AdMob ads, Google Play games services
// (connection, leaderboards, players) and rate-us pop-ups. There is no ad network or Google Play here.
// Every service answers on a later engine frame, never inside the call, as the real ones do over the
// network. Ads always fail to load; Google Play signs in one local player and keeps the leaderboards
// in memory; the pop-ups only log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
    public class CEvent
    {
        public readonly object data;

        public CEvent(object data) { this.data = data; }
    }

    public class EventDispatcher
    {
        private readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

        public void addEventListener(string eventName, Action listener) { addEventListener(eventName, e => listener()); }

        public void addEventListener(string eventName, Action<CEvent> listener)
        {
            if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
            listeners[eventName].Add(listener);
        }

        /// <summary>Tells every listener of the event on the next frame.</summary>
        protected void dispatchLater(string eventName, object data = null)
        {
            Engine.Later(() =>
            {
                if (!listeners.TryGetValue(eventName, out List<Action<CEvent>> called)) return;
                foreach (Action<CEvent> listener in called.ToArray())
                    Engine.Safe(() => listener(new CEvent(data)));
            });
        }
    }
}

/// <summary>One instance a type, made on first use and dropped by Engine.Reset.</summary>
public abstract class SA_Singleton<T> : EventDispatcher where T : SA_Singleton<T>, new()
{
    private static T _instance;

    static SA_Singleton() { Engine.Resetting += () => _instance = null; }

    public static T instance { get { return _instance ?? (_instance = new T()); } }
}

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
    public readonly int id;

    public GoogleMobileAdBanner(int id) { this.id = id; }

    public void Show() { }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    private int bannersMade;

    public void Init(string bannersUnitId) { }

    public void SetInterstisialsUnitID(string interstisialsUnitId) { }

    public void AddTestDevice(string deviceId) { }

    /// <summary>No ad network: every request fails to load.</summary>
    public void StartInterstitialAd() { dispatchLater("on_interstitial_ad_failed_loading"); }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner(++bannersMade); }

    public void DestroyBanner(int id) { }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public enum GPCollectionType { GLOBAL }

public enum GPBoardTimeSpan { ALL_TIME }

public class ISN_Result { }

public class GooglePlayConnectionResult
{
    public int code;

    public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public const string CONNECTION_RESULT_RECEIVED = "connection_result_received";
    public const string PLAYER_CONNECTED = "player_connected";

    public static GPConnectionState state { get; private set; }

    static GooglePlayConnection() { Engine.Resetting += () => state = GPConnectionState.STATE_DISCONNECTED; }

    /// <summary>Signs in the local player on the next frame.</summary>
    public void connect()
    {
        state = GPConnectionState.STATE_CONNECTING;
        Engine.Later(() =>
        {
            state = GPConnectionState.STATE_CONNECTED;
            GooglePlayManager.instance.SignIn();
        });
        dispatchLater(CONNECTION_RESULT_RECEIVED, new GooglePlayConnectionResult());
        dispatchLater(PLAYER_CONNECTED);
    }
}

public class GooglePlayerTemplate
{
    public readonly string playerId, name;
    public bool hasIconImage;
    public Texture icon;

    public GooglePlayerTemplate(string playerId, string name)
    {
        this.playerId = playerId;
        this.name = name;
    }
}

public class GPScore
{
    public int rank;
    public long score;
    public string playerId;
}

/// <summary>Each player's best score on one board, ranked highest first, ties by arrival.</summary>
public class GPLeaderBoard
{
    private readonly List<string> players = new List<string>();
    private readonly Dictionary<string, long> best = new Dictionary<string, long>();
    internal string currentPlayerId;

    internal void Keep(string playerId, long score)
    {
        if (!best.ContainsKey(playerId)) players.Add(playerId);
        else if (best[playerId] >= score) return;
        best[playerId] = score;
    }

    /// <summary>The score at a 1-based rank, or null.</summary>
    public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection)
    {
        List<string> ranked = Ranked();
        if (rank < 1 || rank > ranked.Count) return null;
        return new GPScore { rank = rank, score = best[ranked[rank - 1]], playerId = ranked[rank - 1] };
    }

    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
    {
        return GetScore(Ranked().IndexOf(currentPlayerId) + 1, span, collection);
    }

    private List<string> Ranked() { return players.OrderByDescending(p => best[p]).ToList(); }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public const string SCORE_SUBMITED = "score_submited";
    public const string SCORE_REQUEST_RECEIVED = "score_request_received";

    private readonly Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    private readonly Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();
    private GooglePlayerTemplate player;

    internal void SignIn()
    {
        player = new GooglePlayerTemplate("local_player", "Local Player");
        players[player.playerId] = player;
    }

    /// <summary>The board of that id; the signed-in player has a place on it, with 0 until a submission.</summary>
    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        if (!boards.TryGetValue(leaderboardId, out GPLeaderBoard board)) boards[leaderboardId] = board = new GPLeaderBoard();
        if (player != null)
        {
            board.currentPlayerId = player.playerId;
            board.Keep(player.playerId, 0);
        }
        return board;
    }

    /// <summary>Keeps the signed-in player's best.</summary>
    public void SubmitScoreById(string leaderboardId, long score)
    {
        GetLeaderBoard(leaderboardId).Keep(player.playerId, score);
        dispatchLater(SCORE_SUBMITED, leaderboardId);
    }

    /// <summary>For a test: another player's score on a board.</summary>
    public void SubmitOtherPlayerScore(string leaderboardId, GooglePlayerTemplate other, long score)
    {
        players[other.playerId] = other;
        GetLeaderBoard(leaderboardId).Keep(other.playerId, score);
    }

    public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        dispatchLater(SCORE_REQUEST_RECEIVED, leaderboardId);
    }

    public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        dispatchLater(SCORE_REQUEST_RECEIVED, leaderboardId);
    }

    public GooglePlayerTemplate GetPlayerById(string playerId)
    {
        GooglePlayerTemplate found;
        return players.TryGetValue(playerId, out found) ? found : null;
    }

    public void ShowLeaderBoardsUI() { Debug.Log("Google Play leaderboards UI is not available here"); }
}

public static class AndroidRateUsPopUp
{
    public static void Create(string title, string message, string url) { Debug.Log(title + ": " + message + " (" + url + ")"); }
}

public static class IOSRateUsPopUp
{
    public static void Create() { Debug.Log("Rate Us"); }
}
