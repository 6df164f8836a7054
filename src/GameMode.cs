/*
 * Draws the game-mode menu, with columns for story mode, time trial, shop and an optional
 * leaderboard, and routes each choice. Start computes every rectangle once, and OnGUI then resizes
 * fonts on the shared skin and draws the menu each GUI pass. Most choices hand over by enabling a
 * sibling menu component on the same GameObject and disabling this one. Time trial instead sets a
 * static scene name for LoadingGUI and loads the Loading scene. Back and Escape both return to the
 * main menu, but only Back saves player prefs and resets sounds first.
 */
using UnityEngine;


public class GameMode : MonoBehaviour {

	public GUISkin MenuSkin;
	const float buttonWidth = 214.72f;  // all the buttons in the game
	const float buttonHeight = 57.96f;  // all the buttons in the game
    const float boxnWidth = 214.72f;
    const float boxHeight = 99.96f;
    public const float smallButtonWidth = 20.0f;
    /// <summary>
    /// This is static, so the scaled size is computed once for the class and shared as both the
    /// width and the height of every button, info box and text line below.
    /// </summary>
    private static float _buttonsLength = Properties.unit(180.392f);

    /// <summary>
    /// Every drawing call sits inside a group anchored at 0,0 and sized from Screen, so the other
    /// rectangles act as screen coordinates.
    /// </summary>
    Rect groupBox = new Rect(0,0,Screen.width,Screen.height);
    Rect blackFrameBoxLocation = new Rect(0, 0, Properties.unit(1000), Properties.unit(1000, false));

	private Rect storyModePosition;
    private Rect storyModeInfoBoxPosition;
    private Rect storyModeInfoLine1Position;
    private Rect storyModeInfoLine2Position;

    private Rect timeTrialPosition;
    private Rect timeTrialInfoPosition;
    private Rect timeTrialInfoLine1Position;
    private Rect timeTrialInfoLine2Position;

    private Rect ShopButtonPosition;
    private Rect ShopButtonInfoPosition;
    private Rect ShopButtonInfoLine1Position;

    private Rect leaderBoardPosition;
    private Rect leaderBoardInfoPosition;
    private Rect leaderBoardInfoLine1Position;

    Rect backButtonPosition = new Rect(Properties.unit(980.0f) - Properties.unit(buttonWidth), Properties.unit(800.0f, false), Properties.unit(buttonWidth), Properties.unit(buttonHeight));
	/// <summary>
	/// Lays out four columns at 100, 304.202, 508.404 and 712.606, each 204.202 apart, which is the
	/// 180.392 button length plus a 23.81 gap. With four columns they span 100 to 892.998. Without
	/// the leaderboard, the three remaining columns shift 100 right and span 200 to 788.796,
	/// leaving about 200 on each side.
	/// </summary>
	void setLocations () {
        float left_adjustment = 0;
        if (!Properties.enableLeaderboard) left_adjustment = 100f;  // make it so that the menu items will be centered.

		storyModePosition = new Rect(Properties.unit(100f + left_adjustment),
                                                Properties.unit(200.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

        // Each column stacks, below its button at 200, a text line at 450 and an info box at 500,
        // and for two columns a second text line at 500 or 530.
        storyModeInfoBoxPosition = new Rect(Properties.unit(100f + left_adjustment),
                                                Properties.unit(500.0f, false),
                                                _buttonsLength, 
                                                _buttonsLength);

        storyModeInfoLine1Position = new Rect(Properties.unit(100f + left_adjustment),
                                                Properties.unit(450.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

        storyModeInfoLine2Position = new Rect(Properties.unit(100f + left_adjustment),
                                                Properties.unit(500.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

		timeTrialPosition = new Rect(Properties.unit(304.202f + left_adjustment),
                                                    Properties.unit(200.0f, false), 
                                                    _buttonsLength, 
                                                    _buttonsLength);

        timeTrialInfoPosition = new Rect(Properties.unit(304.202f + left_adjustment),
                                                    Properties.unit(500.0f, false), 
                                                    _buttonsLength, 
                                                    _buttonsLength);

        timeTrialInfoLine1Position = new Rect(Properties.unit(304.202f + left_adjustment),
                                                    Properties.unit(450.0f, false), 
                                                    _buttonsLength, 
                                                    _buttonsLength);

        timeTrialInfoLine2Position = new Rect(Properties.unit(304.202f + left_adjustment),
                                                    Properties.unit(530.0f, false), 
                                                    _buttonsLength, 
                                                    _buttonsLength);

		ShopButtonPosition = new Rect(Properties.unit(508.404f + left_adjustment),
                                                Properties.unit(200.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

        ShopButtonInfoPosition = new Rect(Properties.unit(508.404f + left_adjustment), 
                                                Properties.unit(500.0f, false),
                                                _buttonsLength, 
                                                _buttonsLength);

        ShopButtonInfoLine1Position = new Rect(Properties.unit(508.404f + left_adjustment), 
                                                Properties.unit(450.0f, false),
                                                _buttonsLength, 
                                                _buttonsLength);

        leaderBoardPosition = new Rect(Properties.unit(712.606f + left_adjustment),
                                                Properties.unit(200.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

        leaderBoardInfoPosition = new Rect(Properties.unit(712.606f + left_adjustment),
                                                Properties.unit(500.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

        leaderBoardInfoLine1Position = new Rect(Properties.unit(712.606f + left_adjustment),
                                                Properties.unit(460.0f, false), 
                                                _buttonsLength, 
                                                _buttonsLength);

	}

    private GUIStyle RelatedFontSize;
    void gameModeMenu() {
        GUI.BeginGroup(groupBox);
        // GetStyle hands back the style held by the skin, so this sets the size on the skin itself
        // on every GUI pass, for every later draw that uses it.
        RelatedFontSize = GUI.skin.GetStyle("RelatedFontSize");  RelatedFontSize.fontSize = (int)Properties.unit(40f);
        GUI.Box(groupBox, string.Empty, "mapmenubackground");
        GUI.Box(blackFrameBoxLocation, string.Empty, "blackframe");
		
        // Story mode stays in this scene. It clears the time-trial flag and hands over to the map
        // menu by enabling that sibling and disabling the others, including this one.
        if (GUI.Button(storyModePosition, string.Empty, "StoryModeButton")) {
            Properties.is_time_trail = false;
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            this.GetComponent<CreditsScript>().enabled = false;
            this.GetComponent<MainMenuScript>().enabled = false;
            this.GetComponent<MapMenuScript>().enabled = true;
            this.GetComponent<GameMode>().enabled = false;
            this.GetComponent<Settings>().enabled = false;
		}

        GUI.Box(storyModeInfoBoxPosition, string.Empty, "GameModeInfoBox");
        GUI.Box(storyModeInfoLine1Position, "Level: " + Properties.getMaxUnlockedLevel(), "GamemodeText");
        GUI.Box(storyModeInfoLine2Position, "Score: " + Properties.getTotalPoints(), "GamemodeText");

        // Time trial leaves the scene. It stores the target scene name in LoadingGUI's static
        // field, which the Loading scene reads once it starts, then loads that scene.
        if (GUI.Button(timeTrialPosition, string.Empty, "TimeTrialModeButton")) {
            Properties.is_time_trail = true;
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            LoadingGUI.levelNameToBeLoaded = "Time_Trail";
            Application.LoadLevel("Loading");
        }

        GUI.Box(timeTrialInfoPosition, string.Empty, "GameModeInfoBox");
        GUI.Box(timeTrialInfoLine1Position, "Your Score: " + Properties.GetTimeTrailScore().ToString(), "GamemodeText");
        GUI.Box(timeTrialInfoLine2Position, LeaderBoard.highestTimeTrailScore, "GamemodeText");

        // The leaderboard column is drawn only while the flag is set, matching the 100-unit shift
        // that setLocations chose. Its score line is itself a button that calls
        // LeaderBoard.initialLeaderBoard.
        if (Properties.enableLeaderboard) {
            if (GUI.Button(leaderBoardPosition, string.Empty, "LeaderBoardButton")) {
                if (Properties.hasSoundFX) Sounds.ClickSound.Play();
                this.GetComponent<LeaderBoard>().enabled = true;
                this.GetComponent<GameMode>().enabled = false;
            }


            GUI.Box(leaderBoardInfoPosition, string.Empty, "GameModeInfoBox");

            if (GUI.Button(leaderBoardInfoLine1Position, LeaderBoard.highestLeaderBoardScore, "GamemodeText")) {
                LeaderBoard.initialLeaderBoard();
            }
        }

        if (GUI.Button(ShopButtonPosition, string.Empty, "ShopButton")) {
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            this.GetComponent<Shop>().enabled = true;
            this.GetComponent<GameMode>().enabled = false;
        }

        GUI.Box(ShopButtonInfoPosition, string.Empty, "GameModeInfoBox");
        GUI.Box(ShopButtonInfoLine1Position, "Total Coins: " + Properties.getTotalCoins().ToString(), "GamemodeText");
		
        // Back saves player prefs before leaving and calls the two Sounds setup methods ahead of
        // the click sound, then returns to the main menu.
        if (GUI.Button(backButtonPosition, "Back", "BackButtons")) {
            PlayerPrefs.Save();
            Sounds.MainMenuInit();
            Sounds.initSoundPool();
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            this.GetComponent<MainMenuScript>().enabled = true;
            this.GetComponent<GameMode>().enabled = false;
        }

        GUI.EndGroup();
		
	}

    /// <summary>
    /// Sizes are scaled through Properties.unit on every GUI pass and written onto the styles of
    /// the current skin, so every draw with MenuSkin picks them up.
    /// </summary>
    void set_fonts()
    {
        GUI.skin.button.fontSize = (int)Properties.unit(35f);
        GUI.skin.box.fontSize = (int)Properties.unit(35f);
        GUI.skin.GetStyle("BackButtons").fontSize = (int)Properties.unit(Properties.BackButtons);
        GUI.skin.GetStyle("SettingButtons").fontSize = (int)Properties.unit(Properties.SettingSmallButtonsFontSize);
        GUI.skin.GetStyle("SettingCheckboxes").fontSize = (int)Properties.unit(Properties.SettingCheckboxesFontSize);
        GUI.skin.GetStyle("GamemodeText").fontSize = (int)Properties.unit(Properties.GamemodeTextFontSize);
    }

	/// <summary>
	/// The skin is assigned before any size change so that set_fonts and gameModeMenu act on
	/// MenuSkin. set_fonts runs after the general button size is set and sets the button size again
	/// to 35 scaled units, and that later value is the one drawing uses.
	/// </summary>
	void OnGUI ()
	{
		GUI.skin = MenuSkin;
        GUI.skin.button.fontSize = (int)Properties.unit(Properties.generalButtonFontSize);
        set_fonts();
		gameModeMenu();
	}


	/// <summary>
	/// Layout is computed once here, so a later change to Properties.enableLeaderboard does not
	/// move any columns. The leaderboard column's visibility in gameModeMenu still follows the flag
	/// at once.
	/// </summary>
	void Start () {
		setLocations();
        LeaderBoard.initHighestScores();
	}


	/// <summary>
	/// Escape goes straight to the main menu without the prefs save and sound setup that the Back
	/// button performs.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(Properties.hasSoundFX) Sounds.ClickSound.Play();
			this.GetComponent<CreditsScript>().enabled = false;
			this.GetComponent<MainMenuScript>().enabled = true;
			this.GetComponent<MapMenuScript>().enabled = false;
			this.GetComponent<GameMode>().enabled = false;
			this.GetComponent<Settings>().enabled = false;
		}
	}
}
