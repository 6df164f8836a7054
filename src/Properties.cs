/*
 * Holds the game's global configuration and session state as static members, and persists progress
 * in PlayerPrefs. prepareResources must run first: it builds the eight shop items, fills in
 * missing preferences with defaults, loads progress into the static fields, then registers scores
 * with the leaderboard and starts the music. The per-level tables are indexed directly by level
 * number. end_level takes a finished level's points and either records a time-trail best or, on a
 * pass, credits points and coins through addPoints and unlocks the next level. Shop methods read
 * and change coin totals and item ownership in the same preferences.
 */
using UnityEngine;

public static class Properties
{
    #region Constants
    public const float generalButtonFontSize=40f;
	public const float availableBulletFontSize=20f;
	public const float bulletsInLoadFontSize=20f;
	public const float levelNumberFontSize=15f;
	public const float pauseButtonFontSize=30f;
	public const float totalCoinsFontSize=17f;
	public const float totalScoreFontSize=17f; 
	public const float scoreFontSize=17f;
	public const float score_passedFontSize=17f;
	public const float passingScoreFontSize=17f;
	public const float LostMSGFontSize=35f;
	public const float WonMSGFontSize=50f;
	public const float PauseMSGFontSize=50f;
	public const float LevelButtonsFontSize=50f;
	public const float TimerFontSize=20f;
	public const float TimerRedFontSize=20f;
	public const float ScoreCount=20f;
	public const float Next=23f;
	public const float LevelSelectionLevelTitleFontSize=40f;
	public const float LevelSelectionInfoFontSize=25f;
	public const float BackButtons=40f;
	public const float ShopButtons=40f;
	public const float GamemodeTextFontSize=24f;
	public const float SettingSmallButtonsFontSize=20f;
	public const float SettingCheckboxesFontSize=50f;
	public const float SliderLableFontSize=45f;
	public const float PlayButtonFontSize=40f;
	public const float SettingButtonFontSize=20f;
	public const float QuitButtonFontSize=40f;

    public const float rankStyle=30f;
	public const float scoreStyle=30f;
	public const float playerIdStyle=30f;
	public const float playerNameStyle=30f;

    public const float specBoxLinesFontSize=12f;
	public const float specBoxStatusFontSize=14f;
	public const float specBoxStatusRedFontSize=12f;

    public const float shopScoreFontSize=30f;
	public const float shopCoinsFontSize=30f;

    public const string  PrivacyPolicyLink="http://studio.example/legal/privacy-policy.html";
	public const string  TermsOfUseLink="http://studio.example/legal/terms-of-use.html";
	public const string  FacebookLink="https://www.facebook.com/ExampleStudio";
	public const string  TwitterLink="https://twitter.com/ExampleStudio";
	public const string GooglePlusLink="https://plus.google.com/000000000000000000000/posts";
	public const string YoutubeLink="https://www.youtube.com/channel/YOUR_CHANNEL_ID";

    public const string Android7thBulletUrl="market://details?id=com.ExampleStudio.Bullet7th";
	public const string AndroidCompanyStoreLink="market://details?id=com.ExampleStudio.Bullet7th";	
	public const string WP8CompanyStoreLink="http://windowsphone.com/s?appId=00000000-0000-0000-0000-000000000000";
	public const string iPhoneCompanyStoreLink="https://itunes.apple.com/us/app/7th-bullet/id000000000?ls=1&mt=8";
	public const string BB10CompanyStoreLink="";
	public const string AmazonCompanyStoreLink="amzn://apps/android?p=com.ExampleStudio.Bullet7th";
	
	public const string AndroidRateUrl="market://details?id=com.ExampleStudio.Bullet7th";

    public const string MY_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	public const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	public const string MY_AMAZON_BANNERS_AD_UNIT_ID = "YOUR_AMAZON_BANNER_AD_UNIT_ID";
	public const string MY_AMAZON_INTERSTISIALS_AD_UNIT_ID = "YOUR_AMAZON_INTERSTITIAL_AD_UNIT_ID";
	public const string BANNERS_AD_UNIT_ID_WP8="YOUR_WP8_BANNER_AD_UNIT_ID";
	public const string INTERSTISIALS_AD_UNIT_ID_WP8="YOUR_WP8_INTERSTITIAL_AD_UNIT_ID";
    public const float AdWaitTime=2f;
    
	public const int FrequencyOfAdsInLevels=1; 

    /// <summary>
    /// The three per-level tables below each hold 61 entries: a 0 placeholder at index 0, then
    /// levels 1 through this value.
    /// </summary>
    public const int maxLevel=60;
    /// <summary>
    /// Applied in addPoints to newly gained points, with the result truncated to an int: 205 new
    /// points give (int)(205 * 0.1f) = 20 coins.
    /// </summary>
    public const float points_to_coins=0.1f;

    public const int timeLimitEasyMode=90;
	public const int timeLimitNormal=60;
	public const int timeLimitHard=30;
	
	public const int movesToWinEasyMode=5;
	public const int movesToWinNormal=12;
	public const int movesToWinHard=20;

    public const string RateText="Please let us know!";

    public const int LevelNumberToShowAndroidRateUs=10;

    public const float min_aiming_speed=5f;
	public const float max_aiming_speed=25f;
    #endregion

    #region Static_Variables
    /// <summary>
    /// When set, AndroidRateUs links to the Amazon store and prepareResources turns
    /// enableLeaderboard off.
    /// </summary>
    public static bool is_amazon_version=false;
    public static bool enableLeaderboard;
    /// <summary>
    /// While either flag is set, prepareResources keeps the current item_in_shop and refreshes only
    /// item_selected.
    /// </summary>
    public static bool go_to_shop=false;
	public static bool go_to_credits=false;
    /// <summary>
    /// Indexes the per-level tables. set_current_level keeps it in step with the "current_level"
    /// preference.
    /// </summary>
    public static int currentLevel=1;
    /// <summary>
    /// Stays 0 until prepareResources loads it; the stored default is 1.
    /// </summary>
    public static int maxUnlockedLevel=0;
    public static float DefaultTimeScale=1f;
    public static bool is_zoom=false;
    public static bool is_time_trail=false;

    /// <summary>
    /// Used by determineTimeout in place of the per-level timeout while is_time_trail is set.
    /// </summary>
    private static int time_trail_timout=30;
    public static bool AdsEnabled=true;
	
	public static bool doWeHaveBanner=true;
	public static bool IS_TEST_AD=false;

    /// <summary>
    /// Minimum points end_level needs for a pass. For example, level 3 needs 800 out of a possible
    /// 2800.
    /// </summary>
    public static int [] level_to_passing_score={   0,
                                                    450,
                                                    700,
                                                    800,
                                                    1000,
                                                    1200,
                                                    1500 ,
                                                    1000,
                                                    1700 ,
                                                    1000 ,
                                                    2100 ,
                                                    1800 ,
                                                    800 ,
                                                    2200 ,
                                                    2200 ,
                                                    1100 ,
                                                    1400 ,
                                                    1100 ,
                                                    1100 ,
                                                    1250 ,
                                                    2000 ,
                                                    1200 ,
                                                    2300 ,
                                                    2600 ,
                                                    1700 ,
                                                    2500 ,
                                                    2500 ,
                                                    1900 ,
                                                    2400 ,
                                                    1100 ,
                                                    2200 ,
                                                    2600 ,
                                                    1600 ,
                                                    3000 ,
                                                    2000 ,
                                                    4700 ,
                                                    3000 ,
                                                    3000 ,
                                                    3000 ,
                                                    3000 ,
                                                    3000 ,
                                                    6500 ,
                                                    2000 ,
                                                    7000 ,
                                                    5000 ,
                                                    2000 ,
                                                    7000 ,
                                                    6000 ,
                                                    14000 ,
                                                    13000 ,
                                                    14000 ,
                                                    15000 ,
                                                    14000 ,
                                                    18000,
                                                    26000 ,
                                                    10000 ,
                                                    23000 ,
                                                    10000 ,
                                                    12000 ,
                                                    25000 ,
                                                    14000 
												};
    /// <summary>
    /// Bullets per level. getLevelMaxScore multiplies this by 100, so level 3's 28 bullets give a
    /// maximum of 2800.
    /// </summary>
    public static int [] level_to_bullet_numbers={  0 ,
                                                    14 ,
                                                    14 ,
                                                    28 ,
                                                    28 ,
                                                    28 ,
                                                    35 ,
                                                    35 ,
                                                    35 ,
                                                    35 ,
                                                    35 ,
                                                    35 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    42 ,
                                                    49 ,
                                                    49 ,
                                                    49 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    56 ,
                                                    120 ,
                                                    120 ,
                                                    120 ,
                                                    120 ,
                                                    120 ,
                                                    120 ,
                                                    240 ,
                                                    240 ,
                                                    240 ,
                                                    240 ,
                                                    240 ,
                                                    240 ,
                                                    500,
                                                    500,
                                                    500,
                                                    500,
                                                    500,
                                                    500,
                                                    500,
                                                    500
												   };
    /// <summary>
    /// Seconds allowed per level, read by determineTimeout; level 3 gets 40.
    /// </summary>
    public static int [] level_to_timeout_seconds={ 0 ,
                                                    30 ,
                                                    30 ,
                                                    40 ,
                                                    50 ,
                                                    50 ,
                                                    50 ,
                                                    50 ,
                                                    60 ,
                                                    60 ,
                                                    40 ,
                                                    30 ,
                                                    30 ,
                                                    40 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    20 ,
                                                    30 ,
                                                    20 ,
                                                    30 ,
                                                    25 ,
                                                    15 ,
                                                    30 ,
                                                    30 ,
                                                    30 ,
                                                    35 ,
                                                    30 ,
                                                    25 ,
                                                    30 ,
                                                    25 ,
                                                    25 ,
                                                    35 ,
                                                    30 ,
                                                    20 ,
                                                    25 ,
                                                    45 ,
                                                    65 ,
                                                    45 ,
                                                    35 ,
                                                    60 ,
                                                    40 ,
                                                    60 ,
                                                    60 ,
                                                    60 ,
                                                    80 ,
                                                    90 ,
                                                    80 ,
                                                    120 ,
                                                    180 ,
                                                    180 ,
                                                    160 ,
                                                    180 ,
                                                    180 ,
                                                    180 ,
                                                    180 
												  };

    /// <summary>
    /// end_level compares this against the passing score, or stores it as the time-trail score in
    /// that mode.
    /// </summary>
    public static int current_level_points=0;
    
    public static bool isPaused=false;
    public static bool has_it_ended=false;
    public static bool won=false;
    
    /// <summary>
    /// addPoints credits only the amount by which a new score beats this stored score, and saves
    /// the new best under current_level_points_key.
    /// </summary>
    public static int current_level_last_play_points=0;
    public static string current_level_points_key=string.Empty;
    public static bool gameOver=false;

    public static bool hasSoundFX=false;
    public static bool hasSound=false;
    
    /// <summary>
    /// Filled by addPoints: remainingPoints and remainingCoins hold what that call added, while
    /// lastTotalPoints and lastTotalCoins hold the stored totals from before the addition.
    /// </summary>
    public static int remainingPoints=0;
    public static int remainingCoins=0;
    public static int lastTotalPoints=0;
    public static int lastTotalCoins=0;
    public static bool isReplaying=false;
    
    public static int zoom_timer=0;
    public static bool is_reloading=false;

    /// <summary>
    /// Created in prepareResources. Before that they are null, so get_shop_item_by_name returns
    /// null even for a valid name.
    /// </summary>
    public static ShopItem item_01;
    public static ShopItem item_02;
    public static ShopItem item_03;
    public static ShopItem item_04;
    public static ShopItem item_05;
    public static ShopItem item_06;
    public static ShopItem item_07;
    public static ShopItem item_08;

    /// <summary>
    /// item_selected is the equipped item, persisted as "gun_selected"; item_in_shop is the one the
    /// shop is currently showing.
    /// </summary>
    public static ShopItem item_selected;
    public static ShopItem item_in_shop;

    /// <summary>
    /// In-memory copy of the "total_points" preference. addPoints updates both.
    /// </summary>
    public static int total_points;
    public static int current_time_out;
    public static int load_bullets;
    public static int total_bullets;

    public static GameObject joystick_gui;
    public static float default_field_of_view;

    public static int lastTotalTimeTrailPoints=0;
    #endregion

    private static System.Collections.Generic.Dictionary<string,int> pe;

    public static  GameObject CurrentGun;

    public static Transform LevelCamera;

    #region HELPER FUNCTIONS AND GLOBAL FUNCTIONS

	/// <summary>
	/// Every bullet is worth at most 100 points; for level 1, 14 × 100 = 1400.
	/// </summary>
	public static int getLevelMaxScore(int levelNumber)
	{
		return level_to_bullet_numbers[levelNumber]*100;
	}

    public static void AndroidRateUs()
	{
	
			if (is_amazon_version) {
			AndroidRateUsPopUp.Create("Rate Us",RateText, AmazonCompanyStoreLink);
				}else{
			AndroidRateUsPopUp.Create("Rate Us",RateText, AndroidRateUrl); 
				}
	}
	public static void IOSRateUs()
    {
        IOSRateUsPopUp.Create();
    }

    /// <summary>
    /// Initializes the leaderboard, loads its high scores, then submits the stored total points and
    /// the best time-trail score. Both values are read from preferences, so the submissions reflect
    /// saved progress.
    /// </summary>
    public static void setUpLeaderBoards()
    {
        LeaderBoard.initialLeaderBoard();
        LeaderBoard.initHighestScores();
        LeaderBoard.setLeaderBoardScore(getTotalPoints());
        LeaderBoard.setTimeTrailScore(GetTimeTrailScore());
    }
    #endregion


    #region MONOBEHAVIOUR FUNCTIONS

    #endregion

    #region PREPARE RESOURCES FUNCTIONS
    /// <summary>
    /// The order of steps matters: the shop items must exist before get_shop_item_by_name resolves
    /// the saved gun. Every preference read afterwards is first given a default if missing, so a
    /// new install starts at level 1 with item_01 equipped, zero points and sound effects on.
    /// </summary>
    public static void prepareResources()
    {
        // On the first run, or on any run without this marker, every stored preference is wiped,
        // then the marker is set so the wipe happens only once.
        if (!PlayerPrefs.HasKey("reset_all_local_data"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("reset_all_local_data", 1);
        }
        #region is amazon version
        Properties.enableLeaderboard=true;
        if (Properties.is_amazon_version) {
			Properties.enableLeaderboard=false;
		}
        #endregion
		#region Gun Availabel and there stats
		// Item stats. Price is compared against coins, and LoadLimit is paired with
		// MinBulletToReloadDisplay one below or a few below it. Items are looked up by the same
		// string that serves as their ownership key.
		item_01=new ShopItem();
		item_01.Name="item_01";
		item_01.Price=0;
		item_01.LoadLimit=7;
		item_01.MinBulletToReloadDisplay=6;
		item_01.FaultPercentage=1.5f;
		item_01.ZoomPercentage=3f;
		item_01.BulletsPerTrigger=1;
		
		item_02=new ShopItem();
		item_02.Name="item_02";
		item_02.Price=60;
		item_02.LoadLimit=7;
		item_02.MinBulletToReloadDisplay=6;
		item_02.FaultPercentage=1.2f;
		item_02.ZoomPercentage=5.4f;
		item_02.BulletsPerTrigger=1;
		
		item_03=new ShopItem();
		item_03.Name="item_03";
		item_03.Price=100;
		item_03.LoadLimit=10;
		item_03.MinBulletToReloadDisplay=9;
		item_03.FaultPercentage=1.2f;
		item_03.ZoomPercentage=7.7f;
		item_03.BulletsPerTrigger=1;
		
		item_04=new ShopItem();
		item_04.Name="item_04";
		item_04.Price=200;
		item_04.LoadLimit=10;
		item_04.MinBulletToReloadDisplay=9;
		item_04.FaultPercentage=1.0f;
		item_04.ZoomPercentage=10.1f;
		item_04.BulletsPerTrigger=2;
		
		item_05=new ShopItem();
		item_05.Name="item_05";
		item_05.Price=1000;
		item_05.LoadLimit=30;
		item_05.MinBulletToReloadDisplay=25;
		item_05.FaultPercentage=1.0f;
		item_05.ZoomPercentage=12.0f;
		item_05.BulletsPerTrigger=4;
		
		item_06=new ShopItem();
		item_06.Name="item_06";
		item_06.Price=1500;
		item_06.LoadLimit=30;
		item_06.MinBulletToReloadDisplay=25;
		item_06.FaultPercentage=0.5f;
		item_06.ZoomPercentage=14.9f;
		item_06.BulletsPerTrigger=6;
		
		item_07=new ShopItem();
		item_07.Name="item_07";
		item_07.Price=2500;
		item_07.LoadLimit=20;
		item_07.MinBulletToReloadDisplay=15;
		item_07.FaultPercentage=0.1f;
		item_07.ZoomPercentage=17.3f;
		item_07.BulletsPerTrigger=8;
		
		item_08=new ShopItem();
		item_08.Name="item_08";
		item_08.Price=3000;
		item_08.LoadLimit=50;
		item_08.MinBulletToReloadDisplay=45;
		item_08.FaultPercentage=0.3f;
		item_08.ZoomPercentage=19.7f;
		item_08.BulletsPerTrigger=10;
        #endregion
        #region new game selecting Gun and all
        // A missing selection falls back to item_01, which the next block also marks as owned, so
        // the equipped item is always one the player owns.
        if (!PlayerPrefs.HasKey("gun_selected")) {
			PlayerPrefs.SetString("gun_selected","item_01");
			PlayerPrefs.Save();
		}
		string gun_selected=PlayerPrefs.GetString("gun_selected");
		
		// Ownership is the existence of a preference named after the item; has_item does not read
		// the stored "True" value.
		if (!PlayerPrefs.HasKey("item_01")) {
			PlayerPrefs.SetString("item_01","True");
			PlayerPrefs.Save();
		}
        #endregion
        #region new game selcting Sound
		// A missing music setting goes through UnMuteMusic, which stores 1 and starts the music
		// track.
		if (!PlayerPrefs.HasKey("SoundPool")) {
			Sounds.UnMuteMusic();
		}
		
		// Only the missing-key case sets hasSoundFX here; otherwise LevelInit or MainMenuInit sets
		// it from the stored value.
		if (!PlayerPrefs.HasKey("SoundFX")) {
			PlayerPrefs.SetInt("SoundFX",1);
			hasSoundFX=true;
			PlayerPrefs.Save ();
		}
		// Snapshot of the best time-trail score. UpdateTimeTrailScore refreshes it before
		// comparing.
		lastTotalTimeTrailPoints=GetTimeTrailScore();
		#endregion
		if(!go_to_shop && !go_to_credits)
        {
            item_in_shop = item_selected = get_shop_item_by_name(gun_selected);
        }
        else
        {
            item_selected = get_shop_item_by_name(gun_selected);
        }
		
		if (!PlayerPrefs.HasKey("total_points")) {
			PlayerPrefs.SetInt("total_points",0);
			PlayerPrefs.Save();
		}
		total_points=PlayerPrefs.GetInt("total_points");
		
		if (!PlayerPrefs.HasKey("current_level")) {
			PlayerPrefs.SetInt("current_level",1);
			PlayerPrefs.Save();
		}
		currentLevel=PlayerPrefs.GetInt("current_level");
		
		// Level 1 is unlocked by default, so maxUnlockedLevel is at least 1 after this runs.
		if (!PlayerPrefs.HasKey("max_unlocked_level")) {
			PlayerPrefs.SetInt("max_unlocked_level",1);
			PlayerPrefs.Save();
		}
		maxUnlockedLevel=PlayerPrefs.GetInt("max_unlocked_level");
		
		#region set up native attributes and leaderboard settings
		// Runs after the totals are in place, because the leaderboard setup reads points and
		// time-trail score from preferences.
		setUpNativeAttributes();
        #endregion
		
		Sounds.initSoundPool();
    }

    private static void setUpNativeAttributes()
    {
        setUpLeaderBoards();
    }

    #endregion

    #region RESOURCE UPDATING SETUPS

    /// <summary>
    /// Updates the field and the preference together, so the next prepareResources resumes on this
    /// level.
    /// </summary>
    public static void set_current_level(int newCurrentLevel){
		currentLevel=newCurrentLevel;
		PlayerPrefs.SetInt("current_level",newCurrentLevel);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Unlocks a new level only when the frontier level is the one played: with current 5 and max 5
    /// the max becomes 6, while replaying level 3 leaves it at 5.
    /// </summary>
    public static void unlock_next_level()
    {
        if (currentLevel == maxUnlockedLevel)
        {
            maxUnlockedLevel++;
            PlayerPrefs.SetInt("max_unlocked_level", maxUnlockedLevel);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stops every tagged mover. Objects tagged "TargetMotor" that have no TargetMovement are
    /// skipped.
    /// </summary>
    public static void stopTargetMotors()
    {
        foreach (GameObject target_motor in GameObject.FindGameObjectsWithTag("TargetMotor"))
        {
            if (target_motor.GetComponent<TargetMovement>() != null) 
            {
                target_motor.GetComponent<TargetMovement>().StopAll();
            }
        }
    }

    /// <summary>
    /// Called once a level finishes. It freezes the targets first, then sets has_it_ended, then
    /// scores the result.
    /// </summary>
    public static void end_level()
    {
        stopTargetMotors();
        has_it_ended=true;
        #region time trail version
        // The #endregion directive sits between else and if, so the code reads as an else-if
        // chain. In time-trail mode only the best time-trail score is updated; won and the level
        // unlock are not touched.
        if (is_time_trail) {
            UpdateTimeTrailScore(current_level_points);
        }else 
        #endregion
        if(current_level_points >= level_to_passing_score[currentLevel])
        {
            // Only a pass credits points and coins. For example, 900 points on level 3 (passing
            // 800) adds points, unlocks the next level and sets won.
            addPoints(current_level_points);
            unlock_next_level();
            won=true;
        }else
            won=false;
    }    

    /// <summary>
    /// Maps a name to one of the static items. Any other name returns a freshly constructed
    /// ShopItem instead of null.
    /// </summary>
    public static ShopItem get_shop_item_by_name(string item_name)
    {
        ShopItem item=new ShopItem();
        switch (item_name)
        {
        case "item_01":
            item=item_01;
            break;
        case "item_02":
            item=item_02;
            break;
        case "item_03":
            item=item_03;	
            break;
        case "item_04":
            item=item_04;
            break;
        case "item_05":
            item=item_05;
            break;
        case "item_06":
            item=item_06;
            break;
        case "item_07":
            item=item_07;
            break;
        case "item_08":
            item=item_08;
            break;
        }
        return item;
    }


    /// <summary>
    /// Changes only what the shop displays, without equipping or saving anything.
    /// </summary>
    public static void set_item_in_shop(string item_name)
    {
        item_in_shop= get_shop_item_by_name(item_name);
    }

    /// <summary>
    /// Equips the item and points the shop at it as well, then persists the choice as
    /// "gun_selected" so prepareResources restores it.
    /// </summary>
    public static void set_item_selected(string item_name)
    {
        item_selected=item_in_shop= get_shop_item_by_name(item_name);
        PlayerPrefs.SetString("gun_selected",item_name);
        PlayerPrefs.Save();
    }

    public static bool has_item(string item_name)
    {
        if (PlayerPrefs.HasKey(item_name))
        {
            return true;
        }
        else
        {
            return false;                
        }

    }

    /// <summary>
    /// Affordable means price ≤ stored coins. With exactly 60 coins, item_02 (price 60) qualifies.
    /// </summary>
    public static bool canBuyItem(string item)
    {
        if (get_shop_item_by_name(item).Price <= getTotalCoins())
        {
            return true;
        }else
            return false;
    }

   
    /// <summary>
    /// Scans from most to least expensive and returns the first item the player lacks but can
    /// afford, or the string "FALSE" when there is none. With 1200 coins and only item_01 owned:
    /// items 08, 07 and 06 cost too much, so "item_05" (1000) is returned. item_01 is never
    /// offered.
    /// </summary>
    public static string getNewlyCanBuyItem()
    {
        string [] guns=new string [] {"item_08","item_07","item_06","item_05","item_04","item_03","item_02"};
        foreach (string gun in guns)
        {
            if(!has_item(gun) && canBuyItem(gun))
                return gun;
        }
        return "FALSE";
    }

    /// <summary>
    /// Also clears has_it_ended, so call it before a level starts. The time-trail timeout is fixed
    /// at 30 seconds; otherwise it comes from the table, e.g. 40 seconds on level 3.
    /// </summary>
    public static void determineTimeout()
    {
        has_it_ended=false;
        if (is_time_trail) {
			current_time_out=time_trail_timout;
        }else
            current_time_out=level_to_timeout_seconds[Properties.currentLevel];
    }

    /// <summary>
    /// Takes the price off the stored coins and records ownership, in one save. Does nothing when
    /// the player can't afford the item.
    /// </summary>
    public static void buyItem(string item)
    {
        if (canBuyItem(item))
        {
            PlayerPrefs.SetInt("total_coins",getTotalCoins()-get_shop_item_by_name(item).Price);
            PlayerPrefs.SetString(item,"True");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Credits only the improvement over this level's previous best. The totals in preferences are
    /// updated even when the improvement is zero.
    /// </summary>
    public static void addPoints(int points)
    {
        int addedPoints=0;
        // The rate prompt shows only when level 10 is passed with no earlier stored score for it.
        if(current_level_last_play_points==0 && currentLevel==LevelNumberToShowAndroidRateUs)
            AndroidRateUs();
        // For example, a previous best of 300 and a new score of 500 add 200 points and (int)(200
        // * 0.1) = 20 coins. A score at or below 300 adds nothing.
        if(current_level_last_play_points<points)
        {
            addedPoints=points-current_level_last_play_points;
            PlayerPrefs.SetInt(current_level_points_key,points);
            PlayerPrefs.Save();
        }
        remainingPoints=addedPoints;
        remainingCoins=(int)(addedPoints*points_to_coins);
        // These snapshots are taken before the totals are written below, so they hold the values
        // from before this call.
        lastTotalPoints=getTotalPoints();
        lastTotalCoins=getTotalCoins();
        total_points+=addedPoints;
        PlayerPrefs.SetInt("total_points",total_points);
        PlayerPrefs.SetInt("total_coins",remainingCoins+getTotalCoins());
        PlayerPrefs.Save();
    }

    #region Time Trail Score Actions
    /// <summary>
    /// Keeps the higher of the stored and the new score. The leaderboard gets the resulting best,
    /// not necessarily this score. lastTotalTimeTrailPoints keeps the previous best.
    /// </summary>
    public static void UpdateTimeTrailScore(int score)
	{
			lastTotalTimeTrailPoints=GetTimeTrailScore();
			if (!PlayerPrefs.HasKey("time_trail_points")) {
				PlayerPrefs.SetInt("time_trail_points",0);
				PlayerPrefs.Save();
			}
			int time_trail_saved_score=PlayerPrefs.GetInt("time_trail_points");
			if (score>time_trail_saved_score) {
				PlayerPrefs.SetInt("time_trail_points",score);
				PlayerPrefs.Save();
			}
			LeaderBoard.setTimeTrailScore(GetTimeTrailScore());
	}
	
	/// <summary>
	/// Creates the key with 0 when it is missing, so later reads and comparisons always find a
	/// value.
	/// </summary>
	public static int GetTimeTrailScore()
	{
		if (!PlayerPrefs.HasKey("time_trail_points")) {
			PlayerPrefs.SetInt("time_trail_points",0);
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetInt("time_trail_points");
	}
    #endregion
    
    /// <summary>
    /// Reads the preference, not the in-memory total_points field; a missing key gives PlayerPrefs'
    /// default of 0.
    /// </summary>
    public static int getTotalPoints()
    {
        return PlayerPrefs.GetInt("total_points");
    }

    public static int getTotalCoins()
    {
        return PlayerPrefs.GetInt("total_coins");
    }

    /// <summary>
    /// Per-level best scores are keyed "points_level_" plus the level number. An unplayed level
    /// returns 0.
    /// </summary>
    public static int getLevelGainedPoints(int levelNumber)
    {
        string key="points_level_"+levelNumber.ToString();
        if(!PlayerPrefs.HasKey(key))
            return 0;
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>
    /// Points still available on a level: level 3 with 900 stored gives 2800 - 900 = 1900.
    /// </summary>
    public static int getLevelRemainingPoints(int levelNumber)
    {
        return getLevelMaxScore(levelNumber)-getLevelGainedPoints(levelNumber);
    }

    public static int getMaxUnlockedLevel()
    {
        return PlayerPrefs.GetInt("max_unlocked_level");
    }
    #endregion

    #region New Helper Functions
    /// <summary>
    /// Converts a value on a 1000-unit scale into pixels of screen width, or of height when
    /// isHorizontal is false: 50 on a 1920-pixel-wide screen gives 1920 / 1000 × 50 = 96.
    /// </summary>
    public static float unit(float number,bool isHorizontal=true)
    {
        if (isHorizontal)
        {
            return Screen.width/1000f*number;
        }
        else
        {
            return Screen.height/1000f*number;
        }
    }
    
    /// <summary>
    /// Unity's object-to-bool test makes this a no-op when the joystick was never assigned or has
    /// been destroyed.
    /// </summary>
    public static void joystics_set_active(bool active=true)
    {
        if (joystick_gui)
        {
            joystick_gui.SetActive(active);
        }
    }

    public static void start_alert()
    {
        Debug.Log("Start Alert");
    }

    /// <summary>
    /// Aiming speed is the stored joystick sensitivity, 600 by default, returned as-is.
    /// </summary>
    public static float get_aiming_speed()
    {
        return getSensitivityJoystick();
    }

    public static float get_aiming_smoothness()
    {
        return 12f;
    }

    /// <summary>
    /// Writes without calling PlayerPrefs.Save, unlike the other setters in this class.
    /// </summary>
    public static void setSensitivityJoystick(float sensitivity)
    {
        PlayerPrefs.SetFloat("SensitivityJoystick",sensitivity);
    }
    public static float get_default_sensetivity()
    {
        return 600f;
    }
    /// <summary>
    /// Falls back to get_default_sensetivity (600) when the player has never set a value.
    /// </summary>
    public static float getSensitivityJoystick()
    {
        if (PlayerPrefs.HasKey("SensitivityJoystick"))
        {
            return PlayerPrefs.GetFloat("SensitivityJoystick");
        }
        return get_default_sensetivity();
    }
    #endregion

}
