// Stand-in for the Android native plug-in: its event dispatch, AdMob ads, Google Play games services
// (connection, leaderboards, players) and rate-us pop-ups. There is no ad network or Google Play here.
// Every service answers on a later engine frame, never inside the call, as the real ones do over the
// network. Ads always fail to load; banners only keep whether they show. Google Play signs in one
// local player and keeps the leaderboards in memory, each board knowing only the ranks that a load
// brought; the pop-ups only log.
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
        private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, Action listener) { Add(eventName, listener); }

        public void addEventListener(string eventName, Action<CEvent> listener) { Add(eventName, listener); }

        private void Add(string eventName, Delegate listener)
        {
            if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Delegate>();
            listeners[eventName].Add(listener);
        }

        /// <summary>Drops one registration of the listener, if it has one.</summary>
        public void removeEventListener(string eventName, Action listener)
        {
            if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(listener);
        }

        /// <summary>Tells every listener of the event on the next frame.</summary>
        protected void dispatchLater(string eventName, object data = null)
        {
            Engine.Later(() =>
            {
                if (!listeners.TryGetValue(eventName, out List<Delegate> called)) return;
                foreach (Delegate listener in called.ToArray())
                    Engine.Safe(() =>
                    {
                        if (listener is Action plain) plain();
                        else ((Action<CEvent>)listener)(new CEvent(data));
                    });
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
    internal bool shown;

    public GoogleMobileAdBanner(int id) { this.id = id; }

    public void Show() { shown = true; }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    private int bannersMade;
    private readonly List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();

    /// <summary>For a test: the banners shown and not destroyed.</summary>
    public int BannersShown { get { return banners.Count(b => b.shown); } }

    public void Init(string bannersUnitId) { }

    public void SetInterstisialsUnitID(string interstisialsUnitId) { }

    public void AddTestDevice(string deviceId) { }

    /// <summary>No ad network: every request fails to load.</summary>
    public void StartInterstitialAd() { dispatchLater("on_interstitial_ad_failed_loading"); }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        banners.Add(new GoogleMobileAdBanner(++bannersMade));
        return banners[banners.Count - 1];
    }

    public void DestroyBanner(int id) { banners.RemoveAll(b => b.id == id); }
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

/// <summary>
/// Each player's best score on one board, ranked highest first, ties by arrival. Only the ranks that
/// a load has brought are known here.
/// </summary>
public class GPLeaderBoard
{
    private readonly List<string> players = new List<string>();
    private readonly Dictionary<string, long> best = new Dictionary<string, long>();
    private readonly HashSet<int> loaded = new HashSet<int>();
    internal string currentPlayerId;

    internal int CurrentRank { get { return Ranked().IndexOf(currentPlayerId) + 1; } }

    internal void Load(int firstRank, int count)
    {
        for (int rank = Math.Max(1, firstRank); rank < firstRank + count; rank++) loaded.Add(rank);
    }

    internal void Keep(string playerId, long score)
    {
        if (!best.ContainsKey(playerId)) players.Add(playerId);
        else if (best[playerId] >= score) return;
        best[playerId] = score;
    }

    /// <summary>The score at a 1-based rank, or null when no load brought that rank or nobody holds it.</summary>
    public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection)
    {
        List<string> ranked = Ranked();
        if (!loaded.Contains(rank) || rank > ranked.Count) return null;
        return new GPScore { rank = rank, score = best[ranked[rank - 1]], playerId = ranked[rank - 1] };
    }

    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
    {
        return GetScore(CurrentRank, span, collection);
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

    /// <summary>The board of that id; the signed-in player has a place on it only once he has submitted.</summary>
    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        if (!boards.TryGetValue(leaderboardId, out GPLeaderBoard board)) boards[leaderboardId] = board = new GPLeaderBoard();
        if (player != null) board.currentPlayerId = player.playerId;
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

    /// <summary>Brings ranks 1 to maxResults.</summary>
    public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        Engine.Later(() => GetLeaderBoard(leaderboardId).Load(1, maxResults));
        dispatchLater(SCORE_REQUEST_RECEIVED, leaderboardId);
    }

    /// <summary>Brings maxResults ranks centred on the signed-in player's, none when he has no place.</summary>
    public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        Engine.Later(() =>
        {
            GPLeaderBoard board = GetLeaderBoard(leaderboardId);
            int rank = board.CurrentRank;
            if (rank > 0) board.Load(rank - maxResults / 2, maxResults);
        });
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
