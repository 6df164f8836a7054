/*
 * Shows a Google Play leaderboard as an immediate-mode GUI screen and keeps best-score captions
 * for other screens to display. Static methods register listeners on the GooglePlayConnection and
 * GooglePlayManager singletons and request score pages. When SCORE_REQUEST_RECEIVED fires, they
 * read the boards the manager has cached to fill the static leaderBoardRows list and the
 * highest-score strings. OnGUI then draws those rows every frame. Rows, captions and the default
 * avatar are static, so they outlive the component and are shared by every instance. Every public
 * static method returns at once in the Amazon build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public class LeaderBoard : MonoBehaviour {

    private const float buttonWidth        = 214.72f;
    private const float buttonHeight       = 57.96f;
    
    public const  float smallButtonWidth   = 20f;

    GUIStyle RelatedFontSize;

	public GUISkin LeaderBoardSkin;

    /// <summary>
    /// These rects are computed once, when the component is constructed, so they keep the screen
    /// size and scale in force at that moment.
    /// </summary>
    private Rect bgBoxLocation             = new Rect(0,Properties.unit(0,false), Properties.unit(1000,true), Properties.unit(1000,false));
    private Rect groupBox                  = new Rect(0, 0, Screen.width, Screen.height);
    
    /// <summary>
    /// The left edge is placed so the button's right edge lands at unit(980) on the horizontal
    /// axis.
    /// </summary>
    private Rect backButtonPosition        = new Rect(Properties.unit(980,true) - Properties.unit(buttonWidth,true),  Properties.unit(800,false), Properties.unit(buttonWidth,true),  Properties.unit(buttonHeight,true));

    public Texture defaulttexture;

    /// <summary>
    /// Static copy of the inspector texture, so the static score callbacks can use it. It is null
    /// until Start runs, and rows built before then get no avatar.
    /// </summary>
    private static Texture _defaulttexture;

    /// <summary>
    /// Used both as the number of scores to request and as the last top rank turned into a row.
    /// </summary>
    private const int NumberOfRecords                 = 3;
    private static bool DUMMY_DATA_LOAD               = false;
    /// <summary>
    /// Rows are drawn at 100, 250, 400 and so on. The sixth row sits at 100 + 5 × 150 = 850.
    /// </summary>
    private const float START_ROW_TOP_DISTANCE        = 100;
    private const float DISTANCE_BETWEEN_ROWS         = 150;

    

    public const string SIGN_IN_MESSAGE               = "Join Now";

    /// <summary>
    /// Shared by all instances and kept across scene loads. Only OnScoreListLoaded clears it, so
    /// any dummy rows stay until a real score list arrives.
    /// </summary>
    private static List<LeaderBoardRow> leaderBoardRows = new List<LeaderBoardRow>();

    /// <summary>
    /// Both captions stay empty until one of the init methods or OnHighestScoresLoaded sets them.
    /// </summary>
    public static string highestLeaderBoardScore      = String.Empty;
    public static string highestTimeTrailScore        = String.Empty;
	/// <summary>
	/// Holds the numeric first-place time-trail score, cast to int from the library's score value.
	/// </summary>
	public static int    highestTimeTrailScoreNumber  = 0;

	public const string LEADERBOARD_ID_ANDROID              = "YOUR_LEADERBOARD_ID";
    public const string LEADERBOARD_ID_TIME_TRAIL_ANDROID   = "YOUR_TIME_TRAIL_LEADERBOARD_ID";
    private static GPLeaderBoard loadedLeaderBoardAndroid   =  null;

    public const GPCollectionType displayCollectionAndroid  = GPCollectionType.GLOBAL;
    public const GPBoardTimeSpan  displayTimeAndroid        = GPBoardTimeSpan.ALL_TIME;

    void Start () 
    {
        _defaulttexture = defaulttexture;
        if(DUMMY_DATA_LOAD)
        {
            // Appends six sample rows, ranks 1 to 6 with scores 100000 to 600000. Another Start
            // adds six more, because the list is static.
            for(int i=1 ; i<= 6 ; i++)
            {
                LeaderBoardRow lb = new LeaderBoardRow();
                lb.rank       = i.ToString();
                lb.score      = (i * 100000).ToString();
                lb.playerId   = "Player Id " + i.ToString();
                lb.playerName = "Player Name " + i.ToString();
                lb.avatar     = defaulttexture;
    
                leaderBoardRows.Add(lb);
            }
        }
    } 

    /// <summary>
    /// Shortens a name to its first word plus the first letter of the second. "Jane Doe" becomes
    /// "Jane D", and "Ann Marie Lee" becomes "Ann M". A name with no space is shown as it is.
    /// </summary>
    private static string getMaskedName(string name)
    {
        // Splitting on single spaces keeps empty parts. "Jane  Doe" gives an empty second word,
        // and the result becomes "Jane " with nothing after the space.
        string[] nameSplit = name.Split(' ');
        if (nameSplit.Length < 2) return name;
        string firstName = string.Empty;
        string lastName = string.Empty;

        if (nameSplit.Length >= 2)
        {
            firstName = nameSplit[0];
            lastName = nameSplit[1];
            if (lastName.Length >= 1)
            {
                lastName = lastName[0].ToString();
            }
        }
        return firstName + " " + lastName;
    }


    public static void initialLeaderBoard()
    {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }
        // These listeners are added on every call. The SCORE_REQUEST_RECEIVED handler rebuilds the
        // rows for any score load, including the time-trail loads.
        SA_Singleton<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.CONNECTION_RESULT_RECEIVED, OnConnectionResult);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnScoreListLoaded);

        // When already connected, the PLAYER_CONNECTED event will not come, so the load is started
        // directly. Otherwise connect() leads to OnPlayerConnected through the listener above.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }
        else
        {
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }

    }
    
    private static string getPlayerNameById(string playerId){

        // Looks only at players the manager already knows. An unknown id gives "--" instead of a
        // name.
        GooglePlayerTemplate player =  SA_Singleton<GooglePlayManager>.instance.GetPlayerById(playerId);
        if( player != null) {
            return getMaskedName(player.name);
        }
        return "--";
    }


    private static void addRanksToleaderBoardRows(int startRank, int endRank)
    {
        // Both ends are inclusive. (1, 3) adds three rows, and a start above the end adds none.
        for (int rank = startRank; rank <= endRank; rank++)
        {
            // Reads the manager's cached board. A rank with no loaded score returns null and
            // becomes a row of "--" placeholders.
            GPScore score = loadedLeaderBoardAndroid.GetScore(rank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            LeaderBoardRow row = new LeaderBoardRow();
            if(score != null)
            {
                row.rank = score.rank.ToString();
                row.score = score.score.ToString();
                row.playerId = score.playerId;
                GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(score.playerId);
                if (player != null)
                {
                    row.playerName = getMaskedName(player.name);
                    if (player.hasIconImage)
                    {
                        row.avatar = player.icon;
                    }
                    else
                    {
                        // A known player without an icon image falls back to the inspector
                        // texture.
                        row.avatar = _defaulttexture;    
                    }
                    
                }
                else
                {
                    row.playerName = "--";
                    row.avatar = _defaulttexture;
                }
            }
            else
            {
                // The avatar stays null here, so drawRow shows only the three text boxes for this
                // row.
                row.playerName = "--";    
                row.rank = "--";
                row.score = "--";
            }
            
            leaderBoardRows.Add(row);
        }
    }

    private static void OnScoreListLoaded() 
    {

        // Always reads the main board, whichever board's load raised the event.
        loadedLeaderBoardAndroid = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID_ANDROID);


        // Clearing first makes each event replace the rows rather than add to them. The top three
        // come first, then any ranks around the current player.
        leaderBoardRows.Clear();

        addRanksToleaderBoardRows(1, NumberOfRecords);

        // Reads the board cached under LEADERBOARD_ID_ANDROID by the load that raised this event.
        // A player who has never submitted has no score, and only the top three are shown.
        GPScore myscore = loadedLeaderBoardAndroid.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        if (myscore == null) return;
        int rank = myscore.rank;

        // Shows the three rows around the current player under the top three. For rank 10 this
        // adds ranks 9 to 11, six rows in all. Ranks the top three already show are not drawn
        // again, so for a rank of 1 or 2 nothing is added.
        addRanksToleaderBoardRows(Math.Max(rank-1, 4), rank+1); 

    }    

    private static  void OnPlayerConnected() 
    {
        // Asks for the top NumberOfRecords scores and NumberOfRecords scores around the current
        // player. The rows are built only when SCORE_REQUEST_RECEIVED fires.
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID_ANDROID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, NumberOfRecords);
        SA_Singleton<GooglePlayManager>.instance.LoadPlayerCenteredScores(LEADERBOARD_ID_ANDROID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, NumberOfRecords);

    }   

    /// <summary>
    /// After a submission, the centred scores are reloaded so the player's new rank comes back
    /// through SCORE_REQUEST_RECEIVED and the rows are rebuilt.
    /// </summary>
    private static void OnScoreSubmited(CEvent e) 
    {
         SA_Singleton<GooglePlayManager>.instance.LoadPlayerCenteredScores(LEADERBOARD_ID_ANDROID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, NumberOfRecords);
    } 

    private static void OnConnectionResult(CEvent e) 
    {
        // The event payload is cast with as, and the success flag and code are only written to the
        // log.
        GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;


        string msg = "Connection Failed";

        
        if(result.IsSuccess) {
            msg = "You are Connected";
        }
               
 
        Debug.Log(msg);
        Debug.Log(result.code.ToString());
    }

    private static  void OnAuthFinished(ISN_Result res) 
    {
    }

    /// <summary>
    /// Lays out one row with its top at distanceFromTop. The columns sit left to right: avatar at
    /// 110, rank at 200, score at 320 and name at 550.
    /// </summary>
    private void drawRow(LeaderBoardRow row, float distanceFromTop)
    {
        if(row == null)
        {
            return;
        }
        Rect rankRect      = new Rect(Properties.unit(200,true) , Properties.unit(distanceFromTop,false), Properties.unit(30,true),  Properties.unit(50,false));
        

        // DISTANCE_BETWEEN_ROWS (150) also serves as the width of the score and name boxes, so
        // changing the row spacing widens them too.
        Rect scoreRect     = new Rect(Properties.unit(320,true) ,Properties.unit(distanceFromTop,false), Properties.unit(DISTANCE_BETWEEN_ROWS,true),  Properties.unit(50,false));
        

        Rect playerNameRect= new Rect(Properties.unit(550,true) , Properties.unit(distanceFromTop,false), Properties.unit(DISTANCE_BETWEEN_ROWS,true),  Properties.unit(50,false));
        // The avatar starts 30 units above the text. Width and height use the same unit(60, true)
        // call, so both sides scale alike and it stays square.
        Rect playerAvatar  = new Rect(Properties.unit(110,true) , Properties.unit(distanceFromTop - 30,false), Properties.unit(60,true), Properties.unit(60,true));

        
        GUI.Box(rankRect,      row.rank      , "rankStyle");
        GUI.Box(scoreRect,     row.score     , "scoreStyle");
        GUI.Box(playerNameRect,row.playerName, "playerNameStyle");

        if (row.avatar != null)
        {
            GUI.DrawTexture(playerAvatar, row.avatar); 
        }
    }

    private void leaderBoard()
    {

        // Everything up to EndGroup is positioned relative to groupBox, which covers the whole
        // screen from the origin.
        GUI.BeginGroup (groupBox);

        GUI.Box (bgBoxLocation, string.Empty , "leaderBoardBackGround");

        // Rows are drawn in list order: the top three, then the ranks around the player, each 150
        // units below the one before.
        float distanceFromTop = START_ROW_TOP_DISTANCE;
        foreach (LeaderBoardRow row in leaderBoardRows)
        {
            drawRow(row, distanceFromTop);
            distanceFromTop = distanceFromTop + DISTANCE_BETWEEN_ROWS;
        }

        // GUI.Button returns true in the OnGUI pass that handles the click, so back() runs once
        // per press.
        if( GUI.Button(backButtonPosition,"Back","BackButtons")) 
        {
            back();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Font sizes are rescaled through Properties.unit. The named styles must exist in the current
    /// skin for GetStyle to find them.
    /// </summary>
    private void set_fonts () {
        GUI.skin.button.fontSize             = (int)Properties.unit(35, true);
        GUI.skin.box.fontSize                = (int)Properties.unit(35, true);
        GUI.skin.GetStyle("rankStyle").fontSize = (int)Properties.unit(Properties.rankStyle, true);
        GUI.skin.GetStyle("scoreStyle").fontSize = (int)Properties.unit(Properties.scoreStyle, true);
        GUI.skin.GetStyle("playerIdStyle").fontSize = (int)Properties.unit(Properties.playerIdStyle, true);
        GUI.skin.GetStyle("playerNameStyle").fontSize = (int)Properties.unit(Properties.playerNameStyle, true);
        

    }

    void OnGUI () 
    {
        // The skin is assigned on every OnGUI pass, so the sizes set below apply to
        // LeaderBoardSkin.
        GUI.skin = LeaderBoardSkin;

        // set_fonts runs next and sets the button size again to unit(35, true). Its value is the
        // one in force when leaderBoard draws.
        GUI.skin.button.fontSize             = (int)Properties.unit(Properties.generalButtonFontSize, true);
        set_fonts ();

        leaderBoard();
    }

    void Update()
    {
        // The Escape key, which is the Android back key, leaves the screen the same way as the
        // Back button.
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            back();
        }

    }
    
    /// <summary>
    /// Switches to the GameMode screen by turning GameMode on and the other menu components off,
    /// including this one. These components are expected on the same GameObject.
    /// </summary>
    private void back () {
        
        if (Properties.hasSoundFX)
        {
            Sounds.ClickSound.Play();
        }
        GetComponent<CreditsScript>().enabled     = false;
        GetComponent<MainMenuScript>().enabled    = false;
        GetComponent<GameMode>().enabled          = true;
        GetComponent<MapMenuScript>().enabled     = false;
        GetComponent<Settings>().enabled          = false;
        GetComponent<LeaderBoard>().enabled       = false; 
    }


    /// <summary>
    /// Handles every SCORE_REQUEST_RECEIVED, including the centred loads, and rebuilds each
    /// caption whose first place is loaded with the top player's masked name. It overwrites the
    /// name-less captions set by the init methods.
    /// </summary>
    public static void OnHighestScoresLoaded()
    {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

        // Either board can be missing from the cache. Each caption changes only when its first
        // place is available.
        GPLeaderBoard timeTrailLeaderBoard  =  SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID_TIME_TRAIL_ANDROID);
        GPScore timeTrailScore              =  timeTrailLeaderBoard == null ? null : timeTrailLeaderBoard.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        if (timeTrailScore != null)
        {
            highestTimeTrailScore           =  "World's Record: " + getPlayerNameById(timeTrailScore.playerId) + " (" + timeTrailScore.score.ToString() + ")";
			// Keeps a number next to the text caption so the first-place time can be compared, not
			// only displayed.
			highestTimeTrailScoreNumber     = (int)timeTrailScore.score;
        }
        GPLeaderBoard leaderBoard           =  SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID_ANDROID);
        GPScore leaderBoardScore            =  leaderBoard == null ? null : leaderBoard.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        if (leaderBoardScore != null)
            highestLeaderBoardScore         =  "Best Score: " + getPlayerNameById(leaderBoardScore.playerId) + " (" + leaderBoardScore.score.ToString () + ")";

    }

    public static void initLeaderBoardsBestScore () 
    {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

        // Removing before adding keeps OnHighestScoresLoaded registered once, however often this
        // runs.
        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnHighestScoresLoaded);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnHighestScoresLoaded);
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
        
            // The lines below read whatever board is cached now, not the result of this request.
            // That result arrives later through OnHighestScoresLoaded. With nothing cached yet the
            // caption stays as it was.
            SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID_ANDROID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, NumberOfRecords);
            
            GPLeaderBoard leaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID_ANDROID);
            GPScore leaderBoardScore  = leaderBoard == null ? null : leaderBoard.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            if (leaderBoardScore != null)
                highestLeaderBoardScore   =  "Best Score: " + leaderBoardScore.score.ToString();
        }
        else
        {
            // When offline, the caption invites the player to sign in instead of showing a score.
            highestLeaderBoardScore   =  SIGN_IN_MESSAGE;   
        }
    }

	public static void initTimeTrailBestScore () {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnHighestScoresLoaded);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnHighestScoresLoaded);
        // When not connected, nothing is requested and the time-trail caption keeps its previous
        // value. This differs from the main board, which shows SIGN_IN_MESSAGE.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            // Only the first place is needed for the world record, hence a count of 1. Until it is
            // cached the caption stays as it was.
            SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID_TIME_TRAIL_ANDROID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);

            GPLeaderBoard timeTrailLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID_TIME_TRAIL_ANDROID);
            GPScore timeTrailScore = timeTrailLeaderBoard == null ? null : timeTrailLeaderBoard.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            if (timeTrailScore != null)
            {
                highestTimeTrailScore = "World's Record: " + timeTrailScore.score.ToString ();
				highestTimeTrailScoreNumber = (int)timeTrailScore.score;
            }
        }

	}

	public static void initHighestScores () {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

    	// Both init methods add the same listener, each dropping it first, so OnHighestScoresLoaded
    	// stays registered once however often this runs.
    	initTimeTrailBestScore ();
        initLeaderBoardsBestScore ();
	}

    public static void setTimeTrailScore(int score)
    {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

        // Scores given while offline are not sent and are not stored for a later submission.
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) 
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID_TIME_TRAIL_ANDROID, score);
        }
    }

    public static void setLeaderBoardScore(int score)
    {
        //applicable only for android
        if (Properties.is_amazon_version)
        {
            return;
        }

        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) 
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID_ANDROID, score);
        }
    }

    void OnEnable()
    {
        // The platform's own leaderboard screen opens each time this component is enabled,
        // alongside the GUI drawn by OnGUI.
        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
    }


}
