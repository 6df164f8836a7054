/*
 * Draws the in-level HUD (timer, ammo, coins, scores, pause button and aiming crosshair) and the
 * pause, win, loss and time-trial end screens with Unity's immediate-mode GUI, and runs the level
 * countdown. Each OnGUI call applies the skin and font sizes, then levelMenu draws the header and
 * crosshair. When paused or ended, it also draws an overlay whose buttons call resetTheLevel, set
 * LoadingGUI.levelNameToBeLoaded and load the "Loading" scene. State is shared through static
 * Properties fields such as has_it_ended, won and is_time_trail. Coroutines animate the counters
 * that OnGUI reads, and Update widens or narrows the crosshair through MoveRatio as the
 * transform's rotation changes.
 */
using UnityEngine;
using System.Collections;

public class LevelGUI : MonoBehaviour
{
	public GUISkin guiSkin;

	/// <summary>
	/// Rects are given in the design units passed to Properties.unit, with true for horizontal
	/// values and false for vertical ones. Everything else is drawn inside GUI.BeginGroup on this
	/// full 1000 by 1000 rect, so the other positions are relative to it.
	/// </summary>
	private Rect groupBoxLocation = new Rect(Properties.unit(  0, true), Properties.unit(  0, false), Properties.unit(1000, true), Properties.unit(1000, false));
	private Rect headerBoxLocation = new Rect(Properties.unit(  0, true), Properties.unit(  0, false), Properties.unit(1000, true), Properties.unit(1000, false));

	/// <summary>
	/// Icon size in design units. The icon boxes below pass it with the horizontal flag for both
	/// width and height, so their height scales like their width and they stay square.
	/// </summary>
	public static float iconWidth = 40.31f;
	public static float pointerWidth = 60f;

	private Rect timerBoxLocation = new Rect(Properties.unit( 20, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect timerLocation = new Rect(Properties.unit( 66, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));
	private Rect zoomTimerLocation = new Rect(Properties.unit( 857, true), Properties.unit( 160, false), Properties.unit( 50, true), Properties.unit( 70, false));
	private Rect availableBulletBox = new Rect(Properties.unit(160, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect availableBullet = new Rect(Properties.unit(196, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));
	/// <summary>
	/// Same spot as availableBullet: in time trail this infinity sign is drawn there instead of a
	/// bullet count.
	/// </summary>
	private Rect availableBulletInfinity = new Rect(Properties.unit(196, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect bulletsInLoadBox = new Rect(Properties.unit(250, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect bulletsInLoad = new Rect(Properties.unit(296, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));
	private Rect pauseButton = new Rect(Properties.unit( 450, true), Properties.unit(  20, false), Properties.unit( 100, true), Properties.unit( 70, false));
	private Rect levelNumber = new Rect(Properties.unit( 450, true), Properties.unit(  70, false), Properties.unit( 100, true), Properties.unit( 70, false));
	private Rect totalCoinBox = new Rect(Properties.unit(660, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect totalCoin = new Rect(Properties.unit(705, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));
	private Rect totalScoreBox = new Rect(Properties.unit(765, true), Properties.unit( 20, false), Properties.unit(iconWidth, true), Properties.unit(iconWidth, true));
	private Rect totalScore = new Rect(Properties.unit(806, true), Properties.unit( 20, false), Properties.unit(100, true), Properties.unit( 70, false));
	private Rect score = new Rect(Properties.unit(870, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));
	private Rect passingScore = new Rect(Properties.unit(930, true), Properties.unit( 20, false), Properties.unit( 50, true), Properties.unit( 70, false));

	
	/// <summary>
	/// Rects for the overlay screens. Several screens share positions because only one of them is
	/// drawn in a given frame, e.g. lostMessageLocation holds the win, loss or time-trail title.
	/// </summary>
	private Rect homeMenuLocation = new Rect(Properties.unit(400, true), Properties.unit(755, false), Properties.unit(200, true), Properties.unit(70, false));
	private Rect winMenuNextLocation = new Rect(Properties.unit(660, true), Properties.unit(750, false), Properties.unit(100, true), Properties.unit(70, false));
	private Rect winMenuCountLvlScoreLblLocation = new Rect(Properties.unit(320, true), Properties.unit(350, false), Properties.unit(100, true), Properties.unit(70, false));
	private Rect levelPointsCountLocation = new Rect(Properties.unit(600, true), Properties.unit(350, false), Properties.unit(150, true), Properties.unit(70, false));
	private Rect winMenuCountTotalScoreLblLocation = new Rect(Properties.unit(320, true), Properties.unit(400, false), Properties.unit(100, true), Properties.unit(70, false));
	private Rect totalPointsCountLocation = new Rect(Properties.unit(600, true), Properties.unit(400, false), Properties.unit(150, true), Properties.unit(70, false));
	private Rect winMenuCountCoinLblLocation = new Rect(Properties.unit(320, true), Properties.unit(450, false), Properties.unit(100, true), Properties.unit(70, false));
	private Rect totalCoinsCountLocation = new Rect(Properties.unit(600, true), Properties.unit(450, false), Properties.unit(150, true), Properties.unit(70, false));
	private Rect pauseMenuBGLocation = new Rect(Properties.unit(0, true), Properties.unit(0, false), Properties.unit(1000, true), Properties.unit(1025, false));
	private Rect lostMessageLocation = new Rect(Properties.unit(400, true), Properties.unit(260, false), Properties.unit(200, true), Properties.unit(100, false));
	private Rect pauseMessageLocation = new Rect(Properties.unit(400, true), Properties.unit(270, false), Properties.unit(200, true), Properties.unit(100, false));
	private Rect lostReasonMessageLocation = new Rect(Properties.unit(400, true), Properties.unit(400, false), Properties.unit(200, true), Properties.unit(100, false));
	private Rect pauseMenuReplayLocation = new Rect(Properties.unit(400, true), Properties.unit(550, false), Properties.unit(200, true), Properties.unit(70, false));
	private Rect pauseMenuTimeTrailReplayLocation = new Rect(Properties.unit(400, true), Properties.unit(550, false), Properties.unit(200, true), Properties.unit(70, false));
	private Rect canBuyItemLocation = new Rect(Properties.unit(270, true), Properties.unit(726, false), Properties.unit(80, true), Properties.unit(122, false));
	
	/// <summary>
	/// The height also uses the horizontal flag, so the in-level Next button is square.
	/// </summary>
	private Rect nextLevelInLevelButtonLocation = new Rect(Properties.unit(420, true), Properties.unit(140, false), Properties.unit(160, true), Properties.unit(160, true));
	
	private Rect closePauseMenuLocation = new Rect(Properties.unit(400, true), Properties.unit(420, false), Properties.unit(200, true), Properties.unit(70, false));

	/// <summary>
	/// Seconds left in the level. Start and resetTheLevel set it from Properties.current_time_out,
	/// and TheTimer counts it down.
	/// </summary>
	public int timer = 0;
	public int counter = 0;
	/// <summary>
	/// Switched to "TimerRed" by TheTimer once ten or fewer seconds remain, and set back to "Timer"
	/// in Start.
	/// </summary>
	private string timerGUIStyle = "Timer";
	private string zoomGUIStyle = "Timer";
	public bool level_ended = false;
	public bool wonMenuShowing = false;
	/// <summary>
	/// Set true only when WonEndOfLevel has finished counting. It gates the win screen's Next and
	/// shop buttons and the jump to credits.
	/// </summary>
	private bool showNextLevelButton = false;
	/// <summary>
	/// True while WonEndOfLevel animates the counters. While it is set, the overlay's Home and
	/// Replay buttons are not drawn.
	/// </summary>
	private bool WaitForCount = false;
	/// <summary>
	/// TheTimer decrements only while this is true. levelMenu turns it off under the overlay and
	/// back on otherwise, on every frame.
	/// </summary>
	private bool isTimerOn = true;
	
	private bool displayPauseMenu = false;
	
	/// <summary>
	/// Keeps the lose sound to a single play, because _end_of_level_gui runs on every GUI pass
	/// while the level is over.
	/// </summary>
	private bool haveLoser = false;
	
	private GUIStyle timerGUIStyleStyle, scoreGUIStyle, lostMSGGUIStyle;
	
	public int loserPlayer = 1;
	
	/// <summary>
	/// GUIStyle name for the shop button, filled from Properties.getNewlyCanBuyItem. The value
	/// "FALSE" means no button is shown.
	/// </summary>
	private string canBuyItem;
	
	/// <summary>
	/// Extra crosshair spread in design units, added to the fault-based spread in displayPointer.
	/// Update tweens it toward 15 or 0, minus ZOOM_FOCUS_POINTER_AMOUNT when zoomed.
	/// </summary>
	public float MoveRatio = 0;
	/// <summary>
	/// Read from Screen once, when the component is created, so the crosshair centre keeps that
	/// frame's screen size.
	/// </summary>
	private Vector2 center = new Vector2(Screen.width/2f, Screen.height/2f);
	private const float ZOOM_FOCUS_POINTER_AMOUNT = 9f;
	
	/// <summary>
	/// Values shown on the win screen. WonEndOfLevel raises them step by step so the numbers appear
	/// to count up.
	/// </summary>
	public int currentLevelPointsCount = 0;
	public int totalPointsCount = 0;
	public int totalCoinsCount = 0;
	public const float buttonWidth = 70;
	/// <summary>
	/// totalCount is the number of steps for each point count-up and coinDivision the number for
	/// the coin count-up.
	/// </summary>
	public const int totalCount = 50;
	public const int coinDivision = 20;
	
	/// <summary>
	/// Both are filled by TimeTrailEndOfLevel and only shown on the time-trial end screen.
	/// </summary>
	private int lastTotalScore = 0;
	private int highestWorldScore = 0;
	
	public string timeTrailEndOfLevelText = string.Empty;
	private int currentTimetrailScoreCount = 0;
	
	private GoogleMobileAdBanner Banner;
	
	void displayPointer()
	{
		// Spread grows with the selected item's FaultPercentage and with MoveRatio. Example:
		// FaultPercentage 0.5 and MoveRatio 15 give ratio 24. The right arm then starts unit(26)
		// right of centre, and the left arm unit(24) plus unit(9) left of it.
		float ratio = Properties.item_selected.FaultPercentage * 18 + MoveRatio;
		Rect pointerLeftLocation = new Rect(center.x - Properties.unit(ratio, true) - Properties.unit(ZOOM_FOCUS_POINTER_AMOUNT, true), center.y						   , Properties.unit(10, true), Properties.unit(4, true));
		Rect pointerRightLocation = new Rect(center.x + Properties.unit(ratio + 2, true)							 , center.y						   , Properties.unit(10, true), Properties.unit(4, true));
		Rect pointerTopLocation = new Rect(center.x													 , center.y - Properties.unit(ratio, true) - Properties.unit(8, true), Properties.unit(3, true), Properties.unit(10, true));
		Rect pointerBottomLocation = new Rect(center.x												 , center.y + Properties.unit(ratio+2, true)				  , Properties.unit(3, true), Properties.unit(10, true));
		GUI.Box(pointerLeftLocation, string.Empty, "pointerStyle");
		GUI.Box(pointerRightLocation, string.Empty, "pointerStyle");
		GUI.Box(pointerTopLocation, string.Empty, "pointerStyle");
		GUI.Box(pointerBottomLocation, string.Empty, "pointerStyle");
	}
	
	void displayLevelHeader()
	{
		// Redrawn on every GUI pass, like all IMGUI content. Nothing here is retained between
		// frames.
		GUI.Box(headerBoxLocation, string.Empty, "LevelHeader");
		GUI.Box(timerBoxLocation, string.Empty, "TimerBoxStyle");
		GUI.Box(timerLocation, getTime(), timerGUIStyle);
		if(Properties.is_zoom)
			zoomGUIStyle = "TimerRed";
		else
			zoomGUIStyle = "Timer";
		// The zoom countdown is shown only while it is positive and no overlay or reload is
		// active. It turns red while zoomed.
		if(Properties.zoom_timer > 0 && !displayPauseMenu && !Properties.has_it_ended && !Properties.is_reloading)
			GUI.Box(zoomTimerLocation, format_to_time(Properties.zoom_timer), zoomGUIStyle);

		GUI.Box(availableBulletBox, string.Empty, "availableBulletBoxStyle");
		
		string score_style = "score";
		
		// Time trial shows only the running points. A normal level shows the level number, bullet
		// count, coin and point totals, and the current score against the passing score.
		if(Properties.is_time_trail)
		{
			GUI.Box(availableBulletInfinity, string.Empty, "InfinitySign");
			GUI.Box(totalScore, Properties.current_level_points.ToString(), "totalScore");
		}
		else
		{
			GUI.Box(levelNumber, "LVL " + Properties.currentLevel.ToString(), "levelNumber");
			GUI.Box(availableBullet, Properties.total_bullets.ToString(), "availableBullet");
			GUI.Box(totalCoinBox, string.Empty, "totalCoinBoxStyle");
			GUI.Box(totalCoin, Properties.getTotalCoins().ToString(), "totalCoins");
			GUI.Box(totalScore, Properties.getTotalPoints().ToString(), "totalScore");
			
			// The passing score is looked up by currentLevel. Once it is reached, the score turns
			// to the "score_passed" style and, if a later level exists and the level is still
			// running, a Next button is offered.
			if(Properties.level_to_passing_score[Properties.currentLevel] <= Properties.current_level_points)
			{
				if(!Properties.has_it_ended && !displayPauseMenu && Properties.currentLevel + 1 <= Properties.maxLevel)
				{
					if(GUI.Button(nextLevelInLevelButtonLocation, "Next", "Next"))
					{
						if(Properties.hasSoundFX)
							Sounds.ClickSound.Play();
						// Ends the level through the same Properties.end_level call TheTimer uses,
						// so the end-of-level overlay follows.
						Properties.end_level();
					}
				}
				score_style = "score_passed";
			}
			GUI.Box(score, Properties.current_level_points.ToString(), score_style);
			GUI.Box(passingScore, "/ " + Properties.level_to_passing_score[Properties.currentLevel].ToString(), "passingScore");
		}
		GUI.Box(totalScoreBox, string.Empty, "totalScoreBoxStyle");
		GUI.Box(availableBullet, _level_total_bullets, "bulletsInLoad");
		GUI.Box(bulletsInLoadBox, string.Empty, "bulletsInLoadBoxStyle");
		GUI.Box(bulletsInLoad, Properties.load_bullets.ToString(), "bulletsInLoad");
		if(GUI.Button(pauseButton, "Pause", "PauseButton"))
		{
			_pauseTheGame();
		}
	}
	
	/// <summary>
	/// Time.timeScale 0 also stops TheTimer, because WaitForSeconds runs on scaled time. isTimerOn
	/// is cleared as well, and the joysticks are disabled until Resume restores them.
	/// </summary>
	private void _pauseTheGame()
	{
		Time.timeScale = 0;
		isTimerOn = false;
		if(Properties.hasSoundFX)
			Sounds.ClickSound.Play();
		displayPauseMenu = true;
		Properties.joystics_set_active(false);
	}
	
	string _level_total_bullets = string.Empty;

	/// <summary>
	/// IMGUI draws in call order, so the header and crosshair come first and the overlay background
	/// is painted over them.
	/// </summary>
	void levelMenu()
	{
			GUI.BeginGroup(groupBoxLocation);
			
			displayLevelHeader();
			
			displayPointer();
			
			// The overlay appears either for a pause or once the level has ended.
			// Properties.isPaused follows it on every frame.
			if(displayPauseMenu || Properties.has_it_ended)
			{
				isTimerOn = false; // just to make sure
				Properties.isPaused = true;
				GUI.Box(pauseMenuBGLocation, string.Empty, "PauseMenuBG");
				// Home resets the level first so the menu scene does not load with a paused time
				// scale. It returns to the game-mode menu from time trial and to level selection
				// otherwise, and clears is_time_trail before loading.
				if(!WaitForCount && GUI.Button(homeMenuLocation, "Home", "LevelButton"))
				{	
					if(Properties.hasSoundFX)
						Sounds.ClickSound.Play();
					
					resetTheLevel();

					if(Properties.AdsEnabled && Properties.doWeHaveBanner)
					{
						AndroidAdMobController.instance.DestroyBanner(Banner.id);
					}
					LoadingGUI.levelNameToBeLoaded = "Menu";
					if(Properties.is_time_trail)
						LoadingGUI.MenuToDisplay = Menus.GameMode;
					else
						LoadingGUI.MenuToDisplay = Menus.LevelSelection;
					
					Properties.is_time_trail = false;
					Application.LoadLevel("Loading");
				}

				// Skipped only at the end of a time trial, which has its own Replay button at the
				// same position in _display_time_trail_end.
				if(!Properties.is_time_trail || !Properties.has_it_ended)
				{
					if(!WaitForCount && GUI.Button(pauseMenuReplayLocation, "Replay", "LevelButton"))
					{
						if(Properties.hasSoundFX)
							Sounds.ClickSound.Play();
						
						resetTheLevel();
						Properties.isReplaying = true;
						// Properties.isReplaying is set before loading, and the scene name is
						// built from the level number, e.g. level 3 gives "Level_3".
						if(Properties.is_time_trail)
							LoadingGUI.levelNameToBeLoaded = "Time_Trail";
						else
							LoadingGUI.levelNameToBeLoaded = "Level_" + Properties.currentLevel.ToString();
						
						Application.LoadLevel("Loading");
					}
				}
				
				// A running level shows the pause message and Resume. An ended level shows the end
				// screen instead.
				if(!Properties.has_it_ended)
				{
					GUI.Box(pauseMessageLocation, "Pause!", "PauseMSG");
					if(GUI.Button(closePauseMenuLocation, "Resume", "LevelButton"))
					{
						if(Properties.hasSoundFX)
							Sounds.ClickSound.Play();

						// Resume undoes _pauseTheGame: time scale back to the default, overlay
						// hidden, joysticks active, countdown on.
						Time.timeScale = Properties.DefaultTimeScale;
						displayPauseMenu = false;
						Properties.joystics_set_active(true);
						isTimerOn = true;
					}
				}
				else
				{
					_end_of_level_gui();
				}
			}
			else
			{
				isTimerOn = true;
				Properties.isPaused = false;
			}
			// youLost sets displayPauseMenu, so the overlay condition above holds from the next
			// GUI pass on.
			if(Properties.gameOver)
			{
				level_ended = true;
				youLost();
			}
			GUI.EndGroup();
	}
	
	
	/// <summary>
	/// Waits two seconds of scaled time, then sets the credits flag and loads the menu through the
	/// loading scene.
	/// </summary>
	IEnumerator _waitAndGoToCredits()
	{
		yield return new WaitForSeconds(2);
		Properties.go_to_credits = true;
		LoadingGUI.levelNameToBeLoaded = "Menu";
		Application.LoadLevel("Loading");
	}
	/// <summary>
	/// Runs on every GUI pass while the level is over. Any one-time work is guarded by haveLoser or
	/// wonMenuShowing so it starts only once.
	/// </summary>
	void _end_of_level_gui()
	{
		Properties.joystics_set_active(false);
		// This check reads the "SoundFX" preference directly, while the other sounds check
		// Properties.hasSoundFX.
		if(PlayerPrefs.GetInt("SoundFX") == 1)
		{
			if(!haveLoser && !Properties.won)
			{
				Sounds.LoseSound.Play();
				haveLoser = true;
			}
		}
		
		if(Properties.won)
		{
			GUI.Box(lostMessageLocation, "Good Job !", "WonMSG");
			
			if(!wonMenuShowing)
			{
				// Started by name, so the coroutine must keep the name "WonEndOfLevel".
				StartCoroutine("WonEndOfLevel");
				wonMenuShowing = true;
			}
			// On the last level, the credits coroutine is started once counting finishes. Clearing
			// showNextLevelButton stops it from being started again on later frames.
			if(Properties.currentLevel == Properties.maxLevel && showNextLevelButton)
			{
				StartCoroutine(_waitAndGoToCredits());
				showNextLevelButton = false;
			}
			else
			{
				if(Properties.currentLevel <= Properties.maxLevel && showNextLevelButton && GUI.Button(winMenuNextLocation, "Next", "LevelButton"))
				{
					if(Properties.hasSoundFX)
						Sounds.ClickSound.Play();
					
					resetTheLevel();
					
					// The level number is advanced before the scene name is built, so finishing
					// level 3 loads "Level_4".
					Properties.set_current_level(Properties.currentLevel + 1);
					if(Properties.AdsEnabled && Properties.doWeHaveBanner)
					{
						AndroidAdMobController.instance.DestroyBanner(Banner.id);
					}
					LoadingGUI.levelNameToBeLoaded = "Level_" + Properties.currentLevel.ToString();
					Application.LoadLevel("Loading");
				}
				// canBuyItem doubles as the button's style name, so the button's look comes from
				// the skin entry with that name.
				if(showNextLevelButton && canBuyItem != "FALSE" && GUI.Button(canBuyItemLocation, string.Empty, canBuyItem))
				{
					Properties.set_item_in_shop(canBuyItem);
					// The shop path also advances the level, so play resumes at the next level
					// after the shop.
					Properties.set_current_level(Properties.currentLevel + 1);
					Properties.go_to_shop = true;
					
					if(Properties.AdsEnabled && Properties.doWeHaveBanner)
					{
						AndroidAdMobController.instance.DestroyBanner(Banner.id);
					}
					LoadingGUI.levelNameToBeLoaded = "Menu";
					Application.LoadLevel("Loading");
				}
			}
			GUI.Box(winMenuCountLvlScoreLblLocation, "Level Score: ", "ScoreCount");
			GUI.Box(levelPointsCountLocation, currentLevelPointsCount.ToString(), "ScoreCount");
			GUI.Box(winMenuCountTotalScoreLblLocation, "Total Score: ", "ScoreCount");
			GUI.Box(totalPointsCountLocation, totalPointsCount.ToString(), "ScoreCount");
			GUI.Box(winMenuCountCoinLblLocation, "Total Coin: ", "ScoreCount");
			GUI.Box(totalCoinsCountLocation, totalCoinsCount.ToString(), "ScoreCount");
		}
		else
		{
			if(!Properties.is_time_trail)
			{
				GUI.Box(lostMessageLocation, "You Lost !", "LostMSG");
				
				// The loss reason is picked in order: time first (timer at or below 0), then ammo
				// (both loaded and spare bullets at or below 0). Otherwise no reason line is
				// drawn.
				if(timer <= 0)
					GUI.Box(lostReasonMessageLocation, "Out of Time !", "LostMSGReason");
				else if(Properties.load_bullets <= 0 && Properties.total_bullets <= 0)
					GUI.Box(lostReasonMessageLocation, "Out of Ammo !", "LostMSGReason");
			}
			else
			{
				if(!wonMenuShowing)
				{
					// Started by name once. The counters it raises are drawn below on every pass.
					StartCoroutine("TimeTrailEndOfLevel");
					wonMenuShowing = true;
				}
				_display_time_trail_end();
			}
		}
	}
	
	/// <summary>
	/// Draws the time-trial result. The text comes from TimeTrailEndOfLevel, and the score animates
	/// upward as that coroutine runs.
	/// </summary>
	private void _display_time_trail_end()
	{
		GUI.Box(lostMessageLocation, timeTrailEndOfLevelText, "LostMSG");
		
		// The best score shown is the larger of the stored best and the running count. Example:
		// stored best 120 and the count reaching 150 shows 150 once the count passes 120.
		int displayingLast = lastTotalScore;
		
		if(currentTimetrailScoreCount > displayingLast)
			displayingLast = currentTimetrailScoreCount;
		
		GUI.Box(winMenuCountLvlScoreLblLocation, "Score: ", "ScoreCount");
		GUI.Box(levelPointsCountLocation, currentTimetrailScoreCount.ToString(), "ScoreCount");
		GUI.Box(winMenuCountTotalScoreLblLocation, "Your Best Score: ", "ScoreCount");
		GUI.Box(totalPointsCountLocation, displayingLast.ToString(), "ScoreCount");

		// The world-score row is left out when this version flag is set.
		if(!Properties.is_amazon_version)
		{
			GUI.Box(winMenuCountCoinLblLocation, "World's Highest Score: ", "ScoreCount");
			GUI.Box(totalCoinsCountLocation, highestWorldScore.ToString(), "ScoreCount");
		}
		
		if(GUI.Button(pauseMenuTimeTrailReplayLocation, "Replay", "LevelButton"))
		{
			if(Properties.hasSoundFX)
				Sounds.ClickSound.Play();
			
			resetTheLevel();
			Properties.isReplaying = true;
			
			LoadingGUI.levelNameToBeLoaded = "Time_Trail";
			
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Font sizes are recomputed through Properties.unit on every pass and truncated to whole
	/// points. They are written into GUI.skin, so this must run after the skin is assigned in
	/// OnGUI.
	/// </summary>
	private void set_fonts()
	{
		GUI.skin.button.fontSize = (int)Properties.unit(35, true);
		GUI.skin.box.fontSize = (int)Properties.unit(35, true);
		
		GUI.skin.GetStyle("availableBullet").fontSize = (int)Properties.unit(Properties.availableBulletFontSize, true);
		GUI.skin.GetStyle("bulletsInLoad").fontSize = (int)Properties.unit(Properties.bulletsInLoadFontSize, true);
		GUI.skin.GetStyle("PauseButton").fontSize = (int)Properties.unit(Properties.pauseButtonFontSize, true);
		GUI.skin.GetStyle("levelNumber").fontSize = (int)Properties.unit(Properties.levelNumberFontSize, true);
		GUI.skin.GetStyle("totalCoins").fontSize = (int)Properties.unit(Properties.totalCoinsFontSize, true);
		GUI.skin.GetStyle("totalScore").fontSize = (int)Properties.unit(Properties.totalScoreFontSize, true);
		GUI.skin.GetStyle("score").fontSize = (int)Properties.unit(Properties.scoreFontSize, true);
		GUI.skin.GetStyle("score_passed").fontSize = (int)Properties.unit(Properties.score_passedFontSize, true);
		GUI.skin.GetStyle("passingScore").fontSize = (int)Properties.unit(Properties.passingScoreFontSize, true);
		
		GUI.skin.GetStyle("LevelButton").fontSize = (int)Properties.unit(Properties.LevelButtonsFontSize, true);
		
		GUI.skin.GetStyle("WonMSG").fontSize = (int)Properties.unit(Properties.WonMSGFontSize, true);
		GUI.skin.GetStyle("LostMSG").fontSize = (int)Properties.unit(Properties.LostMSGFontSize, true);
		GUI.skin.GetStyle("LostMSGReason").fontSize = (int)Properties.unit(35, true);
		GUI.skin.GetStyle("PauseMSG").fontSize = (int)Properties.unit(Properties.PauseMSGFontSize, true);

		GUI.skin.GetStyle("Timer").fontSize = (int)Properties.unit(Properties.TimerFontSize, true);
		GUI.skin.GetStyle("TimerRed").fontSize = (int)Properties.unit(Properties.TimerRedFontSize, true);
		GUI.skin.GetStyle("ScoreCount").fontSize = (int)Properties.unit(Properties.ScoreCount, true);
		GUI.skin.GetStyle("canBuyItemPanel").fontSize = (int)Properties.unit(20, true);
		GUI.skin.GetStyle("Next").fontSize = (int)Properties.unit(Properties.Next, true);
		
		GUI.skin.GetStyle("facebook").fontSize = (int)Properties.unit(15, true);
	}
	
	void OnGUI()
	{
		// The skin is assigned first because set_fonts and every style name used in levelMenu are
		// looked up in it.
		GUI.skin = guiSkin;
		
		set_fonts();

		levelMenu();
	}

	void Start()
	{
		// Sounds.LevelInit runs before resetTheLevel, which then resets the time scale, the
		// countdown and the level flags.
		Sounds.LevelInit();
		resetTheLevel();
		
		Properties.LevelCamera = GameObject.FindWithTag("MainCamera").transform;
		Properties.determineTimeout();
		
		// Saved points are keyed per level, e.g. level 5 uses "points_level_5". When no key is
		// stored, the last-play points stay 0.
		Properties.current_level_points_key = "points_level_" + Properties.currentLevel.ToString();
		Properties.current_level_last_play_points = 0;
		
		if(PlayerPrefs.HasKey(Properties.current_level_points_key))
		{
			Properties.current_level_last_play_points = PlayerPrefs.GetInt(Properties.current_level_points_key);
		}
		
		timerGUIStyle = "Timer";
		timer = Properties.current_time_out;
		// Started by name and never stopped here. It keeps ticking for the component's lifetime.
		StartCoroutine("TheTimer");
	}
	
	/// <summary>
	/// Used both at Start and before every scene change. It replaces the banner when ads are on,
	/// destroying the one shown before, and sets the time scale back so a paused game does not
	/// carry a time scale of 0 into the loaded scene.
	/// </summary>
	private void resetTheLevel()
	{
		if(Properties.AdsEnabled && Properties.doWeHaveBanner)
		{
			if(Banner != null)
				AndroidAdMobController.instance.DestroyBanner(Banner.id);
			Banner = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			Banner.Show();
		}
		Time.timeScale = Properties.DefaultTimeScale;
		// The timeout is recomputed and the countdown restarts from it, so a replay starts with
		// the full time.
		Properties.determineTimeout();
		timer = Properties.current_time_out;
		
		level_ended = false;
		displayPauseMenu = false;
		Properties.isPaused = false;
		Properties.gameOver = false;
		Properties.won = false;
		Properties.current_level_points = 0;
		Properties.joystics_set_active(true);
		Properties.remainingPoints = 0;
		Properties.remainingCoins = 0;
		Properties.lastTotalPoints = 0;
		Properties.lastTotalCoins = 0;
		// Clearing these lets the end-of-level coroutines start again and hides the Next button
		// until the next count-up finishes.
		wonMenuShowing = false;
		showNextLevelButton = false;
		WaitForCount = false;
		isTimerOn = true;
		loserPlayer = 1;
	}
	
	/// <summary>
	/// Ticks once per second of scaled time. The end check runs even when the countdown is off.
	/// Example: a 60-second timeout reaches 1 after 59 ticks, and the 60th tick ends the level and
	/// drops the timer to 0. The alert fires once, at exactly 10.
	/// </summary>
	IEnumerator TheTimer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);

			if(timer == 1 && !Properties.has_it_ended)
			{
				Properties.end_level();
				Properties.joystics_set_active(false);
			}
			
			if(isTimerOn)
			{
				if(timer == 10)
				{
					Properties.start_alert();
				}
				
				if(timer <= 10)
				{
					timerGUIStyle = "TimerRed";
				}
				
				timer--;
			}
		}

	}
	
	/// <summary>
	/// Counts the win screen up from the stored last totals. Example: 1234 level points gives 50
	/// steps of 24 (1200), then the remainder 34 is added for 1234. 45 coins gives 20 steps of 2
	/// (40), plus 5.
	/// </summary>
	IEnumerator WonEndOfLevel()
	{
		WaitForCount = true;
		if(Properties.hasSoundFX)
		{
			Sounds.WinSound.Play();
		}
		
		Properties.stopTargetMotors();
		
		int currentLevelPoints = Properties.current_level_points;
		
		totalPointsCount = Properties.lastTotalPoints;
		totalCoinsCount = Properties.lastTotalCoins;
		
		if(Properties.hasSoundFX)
			Sounds.ScoreCountSound.Play();
		int currentLevelPointDivid =  currentLevelPoints / totalCount;
		int currentLevelPointRemainder = currentLevelPoints % totalCount;
		
		for(int i = 0; i < totalCount; i++)
		{
			currentLevelPointsCount = currentLevelPointsCount + currentLevelPointDivid;
			// The tiny wait just yields; WaitForSeconds resumes on a later frame, so each step
			// takes at least one frame.
			yield return new WaitForSeconds(.000001f);
		}
		currentLevelPointsCount = currentLevelPointsCount + currentLevelPointRemainder;
		
		int totalRemainingPointDivid = Properties.remainingPoints /totalCount;
		int totalRemainingPointRemainder = Properties.remainingPoints % totalCount;
		
		for(int i = 0; i < totalCount; i++)
		{
			yield return new WaitForSeconds(.000001f);
			totalPointsCount = totalPointsCount + totalRemainingPointDivid;
		}
		totalPointsCount = totalPointsCount + totalRemainingPointRemainder;
		
		int reminingCoinsDivision =  Properties.remainingCoins / coinDivision;
		int reminingCoinsRemainder = Properties.remainingCoins % coinDivision;
		
		for(int i = 0; i < coinDivision; i++)
		{	
			yield return new WaitForSeconds(.000001f);
			totalCoinsCount = totalCoinsCount + reminingCoinsDivision;
		}
		totalCoinsCount  = totalCoinsCount  + reminingCoinsRemainder;
		
		if(Properties.hasSoundFX)
			Sounds.ScoreCountSound.Stop();
		
		// canBuyItem is filled before showNextLevelButton is set, so the shop button never reads
		// it unset.
		canBuyItem = Properties.getNewlyCanBuyItem();
		showNextLevelButton = true;
		WaitForCount = false;
	}
	
	/// <summary>
	/// Chooses the time-trial title and counts the score up. Beating the world score wins.
	/// Otherwise a lower score than the stored best is "Not Your Best", and a tie counts as a new
	/// best. Example: world 500, best 300, score 300 gives "New Best Score !".
	/// </summary>
	IEnumerator TimeTrailEndOfLevel()
	{
		highestWorldScore = LeaderBoard.highestTimeTrailScoreNumber;
		lastTotalScore = Properties.lastTotalTimeTrailPoints;
		int currentLevelPoints = Properties.current_level_points;
		
		bool passed_highest_score;
		
		if(currentLevelPoints > highestWorldScore)
		{
			passed_highest_score = true;
			timeTrailEndOfLevelText = "World's Top Score";
		}
		else
		{
			if(lastTotalScore > currentLevelPoints)
				timeTrailEndOfLevelText = "Not Your Best !";
			else
				timeTrailEndOfLevelText = "New Best Score !";
			
			passed_highest_score = false;
		}
		
		if(Properties.hasSoundFX)
		{
			if(passed_highest_score)
				Sounds.WinSound.Play();
			else
				Sounds.LoseSound.Play();
		}
		
		Properties.stopTargetMotors();
		
		if(Properties.hasSoundFX)
			Sounds.ScoreCountSound.Play();
		// Same stepping as WonEndOfLevel: 50 equal steps, then the remainder. Example: 173 points
		// gives 50 steps of 3 (150), plus 23.
		int currentLevelPointDivid =  currentLevelPoints / totalCount;
		int currentLevelPointRemainder = currentLevelPoints % totalCount;
		
		for(int i = 0; i < totalCount; i++)
		{
			currentTimetrailScoreCount = currentTimetrailScoreCount + currentLevelPointDivid;
			yield return new WaitForSeconds(.000001f);
		}
		currentTimetrailScoreCount = currentTimetrailScoreCount + currentLevelPointRemainder;
		
		if(Properties.hasSoundFX)
			Sounds.ScoreCountSound.Stop();
	}
	
	//==========DISPLAY MENUS==========//
	
	void youLost()
	{
		level_ended = true;
		displayPauseMenu = true;
	}
	

	string getTime()
	{
		return format_to_time(timer);
	}
	
	/// <summary>
	/// Formats seconds as mm:ss with zero padding. Example: 125 gives "02:05" and 600 gives
	/// "10:00". Minutes are not capped, so 6000 gives "100:00".
	/// </summary>
	string format_to_time(int time_in_seconds)
	{
		string min = string.Empty, sec = string.Empty;
		
		if(time_in_seconds/60 < 10)
		{
			min = "0" + (time_in_seconds/60).ToString();
		}
		else
		{
			min = (time_in_seconds/60).ToString();
		}
		
		if(time_in_seconds%60 < 10)
		{
			sec = "0" + (time_in_seconds%60).ToString();
		}
		else
		{
			sec = (time_in_seconds%60).ToString();
		}
		
		return min + ":" + sec;
	}
	
	public bool IsPlayerMoving = false;
	private bool lastIsMoving = false;
	
	private Quaternion lastRot;
	private bool isCompleted = true;
	/// <summary>
	/// Detects movement by comparing the rotation with last frame's. On each change between moving
	/// and still, it starts a 0.4 s tween of MoveRatio, and isCompleted stays false during the
	/// widening tween so no new change is handled until it ends.
	/// </summary>
	private void Update()
	{
		if(isCompleted)
		{
			// Unity's Quaternion equality is approximate, so very small rotations count as
			// standing still.
			if(this.transform.rotation == lastRot)
			{
				IsPlayerMoving = false;
				if(lastIsMoving)
				{
					float nextToMove = 0f;
					if(Properties.is_zoom)
						nextToMove -= ZOOM_FOCUS_POINTER_AMOUNT;
					LeanTween.value(this.gameObject, MoveRatio, nextToMove, .4f).setOnUpdate(
						(float tmpFault) =>
						{
							MoveRatio = tmpFault;
						});
				}
			}
			else
			{
				IsPlayerMoving = true;
				if(!lastIsMoving)
				{
					float nextToMove = 15f;
					if(Properties.is_zoom)
						nextToMove -= ZOOM_FOCUS_POINTER_AMOUNT;
					LeanTween.value(this.gameObject, MoveRatio, nextToMove, .4f).setOnUpdate(
						(float tmpFault) =>
					{
						isCompleted = false;
						MoveRatio = tmpFault;
					}).setOnComplete(() => { isCompleted = true; });
				}
			}
		}
		
		// Escape returns to the menu from any state, resetting the level first. It does not set
		// LoadingGUI.MenuToDisplay.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(PlayerPrefs.GetInt("SoundFX") == 1)
				Sounds.ClickSound.Play();
			
			resetTheLevel();
			LoadingGUI.levelNameToBeLoaded = "Menu";
			Application.LoadLevel("Loading");
		}
		
		// Stored last so that the next frame compares against this frame's rotation and movement
		// state.
		lastRot = this.transform.rotation;
		lastIsMoving = IsPlayerMoving;
	}
}
