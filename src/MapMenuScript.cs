/*
 * Draws an immediate-mode level selection screen on each OnGUI call, showing one level at a time
 * with its preview box, passing score, earned coins, time limit and bullet count read from
 * Properties. Start seeds the shown level from Properties.currentLevel, and the arrow buttons step
 * it between 1 and the level count. Play on an unlocked level records it as current and loads the
 * Loading scene with that level's scene name queued. Back or Escape disable this component and the
 * other menus and enable GameMode on the same object. All rects are computed once, when the
 * component is constructed.
 */
using UnityEngine;

public class MapMenuScript : MonoBehaviour {
	public GUISkin MenuSkin;
	
	private GUIStyle RelatedFontSize;
	/// <summary>
	/// The x position is unit(700) plus unit(210) minus unit(30), and the width is two unit(30), so
	/// the arrow spans arrowButtonWidth on each side of that point; the back arrow below mirrors
	/// this around unit(300) minus unit(210).
	/// </summary>
	private Rect forwardLevelButtonLocation = new Rect(
		Properties.unit(700, true) + Properties.unit(rightArrowButtonPosition, true) - Properties.unit(arrowButtonWidth, true),
		Properties.unit(680 - 250, false),
				Properties.unit(arrowButtonWidth, true) * 2, Properties.unit(arrowButtonHeight, false));
	private Rect backLevelButtonLocation = new Rect(
		Properties.unit(300, true) + Properties.unit(leftArrowButtonPosition, true) - Properties.unit(arrowButtonWidth, true),
		Properties.unit(680 - 250, false), Properties.unit(arrowButtonWidth, true) * 2, Properties.unit(arrowButtonHeight, false));
	
	/// <summary>
	/// The field initializers above use these constants; because they are const, they are available
	/// there even though they are declared later.
	/// </summary>
	private const float buttonWidth = 214.72f;
	private const float buttonHeight = 57.96f;
	private const float leftArrowButtonPosition = -210;
	private const float rightArrowButtonPosition = +210;
	private const float levelTitleWidth = 214.72f;
	private const float levelTitleHeight = 99.96f;
	private const float arrowButtonWidth = 30;
	private const float arrowButtonHeight = 100;
	
	/// <summary>
	/// The title spans levelTitleWidth on each side of 500 units; the four info rows below use the
	/// same horizontal span at y 280, 380, 480 and 580.
	/// </summary>
	private Rect levelTitleLocation = new Rect(
		Properties.unit(500, true) - Properties.unit(levelTitleWidth, true),
		Properties.unit(50, false), Properties.unit(levelTitleWidth, true) * 2, Properties.unit(levelTitleHeight, false));
	private Rect backButtonLocation = new Rect(
		Properties.unit(60, true),
		Properties.unit(800, false),
				Properties.unit(buttonWidth, true),
				Properties.unit(buttonHeight, true));
	private Rect startLevelButtonLocation = new Rect(
		Properties.unit(950, true) - Properties.unit(buttonWidth, true),
		Properties.unit(800, false),
				Properties.unit(buttonWidth, true),
				Properties.unit(buttonHeight, true));
	private Rect levelLabelPosition = new Rect (Properties.unit(250, true),
	                                            Properties.unit(200, false),
	                                            Properties.unit(500, true),
	                                            Properties.unit(500, false));
	
	/// <summary>
	/// Screen.width and Screen.height are read once when the component is created, so a later
	/// resolution change does not resize the group or the frame.
	/// </summary>
	private Rect groupBox = new Rect(0,0, Screen.width, Screen.height);

	private Rect blackFrameBoxLocation = new Rect(0,0, Screen.width, Screen.height);

	private Rect PassingScoreLocation = new Rect (	

	                                              Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                              Properties.unit(280,false), 
												  Properties.unit(levelTitleWidth,true) * 2 , 
	                                              Properties.unit(levelTitleHeight,false));
	
	private Rect CoinsLocation = new Rect (	
	                                       
	                                       Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                       Properties.unit(380,false), 
	                                       Properties.unit(levelTitleWidth,true) *2 , 
	                                       Properties.unit(levelTitleHeight,false));
	
	private Rect NumberofBulletLocation = new Rect (	
	                                                
	                                                Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                                Properties.unit(480,false),  
	                                                Properties.unit(levelTitleWidth,true) *2, 
	                                                Properties.unit(levelTitleHeight,false));	
	
	private Rect TimeLimitLocation = new Rect (	
	                                           
	                                           Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                           Properties.unit(580,false), 
	                                           Properties.unit(levelTitleWidth,true) * 2, 
	                                           Properties.unit(levelTitleHeight,false));
	
	/// <summary>
	/// Each label rect has the same coordinates as its matching value rect above, so the label box
	/// and the value box are drawn in the same area.
	/// </summary>
	private Rect PassingScoreLableLocation = new Rect (	
	                                                   
	                                                   Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                                   Properties.unit(280,false), 
	                                                   Properties.unit(levelTitleWidth,true) * 2, 
	                                                   Properties.unit(levelTitleHeight,false));
	
	private Rect CoinsLableLocation = new Rect (	
	                                            
	                                            Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                            Properties.unit(380,false),  
	                                            Properties.unit(levelTitleWidth,true) * 2, 
	                                            Properties.unit(levelTitleHeight,false));

	private Rect NumberofBulletLableLocation = new Rect (	
	                                                     
	                                                     Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                                     Properties.unit(480,false),  
	                                                     Properties.unit(levelTitleWidth,true) * 2, 
	                                                     Properties.unit(levelTitleHeight,false));	
	
	private Rect TimeLimitLableLocation = new Rect (	
	                                                
	                                                Properties.unit(500,true) - Properties.unit(levelTitleWidth,true), 
	                                                Properties.unit(580,false), 
	                                                Properties.unit(levelTitleWidth,true) * 2, 
	                                                Properties.unit(levelTitleHeight,false));

	/// <summary>
	/// The level currently shown, counted from 1: the back arrow stops at 1 and the title prints
	/// the value directly. Start sets it from Properties.currentLevel.
	/// </summary>
	private int levelNumber;
	public int totalLevels;


	/// <summary>
	/// Draws the whole screen and handles its buttons in one pass. GUI.Button returns true on the
	/// call in which it was clicked, so a level change made here is drawn on the next OnGUI call.
	/// </summary>
	private void mapMenu() {
		
		GUI.BeginGroup (groupBox);
		RelatedFontSize = GUI.skin.GetStyle("RelatedFontSize");
		RelatedFontSize.fontSize = (int)Properties.unit (40, true);
		GUI.Box (groupBox, string.Empty);
		
		//background image
		GUI.Box (groupBox, string.Empty, "mapmenubackground");
		//frame
		GUI.Box (blackFrameBoxLocation, string.Empty, "blackframe");

		// Picks a skin style by name. For example, with max unlocked level 5, level 3 uses
		// "DemoBox3" and level 7 uses "DemoBoxLocked7".
		string choose = string.Empty;
		if (levelNumber <= Properties.getMaxUnlockedLevel ()) {						
			choose = "DemoBox" + levelNumber.ToString();
		} else {
			choose = "DemoBoxLocked" + levelNumber.ToString();
		}

		GUI.Box (levelLabelPosition, string.Empty, choose);

		// Shows, for example, "Level 3/10" when levelNumber is 3 and Properties.maxLevel is 10.
		GUI.Box (levelTitleLocation, "Level " + levelNumber.ToString() + "/" + Properties.maxLevel, 
						"LevelSelectionLevelTitle");

		// labels here
		GUI.Box (PassingScoreLableLocation, "Passing Score : ", "LevelSelectionLableInfoStyle");
		GUI.Box (CoinsLableLocation, "Achieved Coins : ", "LevelSelectionLableInfoStyle");	
		GUI.Box (TimeLimitLableLocation, "Time Limit : ", "LevelSelectionLableInfoStyle");		
		GUI.Box (NumberofBulletLableLocation, "Number of Bullet :", "LevelSelectionLableInfoStyle");


		// labels related information here													
		GUI.Box (PassingScoreLocation, string.Empty+ 
		         Properties.level_to_passing_score [levelNumber].ToString(), 
		         "LevelSelectionInfoStyle");
		// Gained points are shown divided by 10, so 230 points appear as 23.
		GUI.Box (CoinsLocation, string.Empty + Properties.getLevelGainedPoints(levelNumber)/10, 
		         "LevelSelectionInfoStyle");	
		// Shows minutes and zero-padded seconds; for example, 125 seconds prints as "2:05".
		GUI.Box (TimeLimitLocation, string.Empty + 
			string.Format("{0:0}:{1:00}", 
			              Mathf.Floor(Properties.level_to_timeout_seconds[levelNumber] / 60),
			              Properties.level_to_timeout_seconds[levelNumber] % 60),
		         "LevelSelectionInfoStyle");
		GUI.Box (NumberofBulletLocation, string.Empty + Properties.level_to_bullet_numbers [levelNumber].ToString(), 
		         "LevelSelectionInfoStyle");	


		// Locked levels get no Play button, so only their preview, title and info are drawn.
		if (levelNumber <= Properties.getMaxUnlockedLevel ()) {
			
			if (GUI.Button(startLevelButtonLocation, "Play","PlayButtonFontSize"))
			{
				
				if(Properties.hasSoundFX){
					
					Sounds.ClickSound.Play();
					
				}
				
				if (levelNumber <= Properties.getMaxUnlockedLevel ()) {
					// The current level must be set first, because the scene name below is built
					// from Properties.currentLevel rather than from levelNumber. Choosing level 4
					// loads "Loading" with "Level_4" queued.
					Properties.set_current_level (levelNumber);
					LoadingGUI.levelNameToBeLoaded = "Level_" + Properties.currentLevel;
					Application.LoadLevel ("Loading");
				}
			}
		}

		// Going back disables this menu along with the credits, main menu and settings components,
		// leaving GameMode as the only one of these five that is enabled. Update repeats the same
		// switch for Escape.
		if (GUI.Button(backButtonLocation, "Back", "BackButtons"))
		{
			if(Properties.hasSoundFX){
				
				Sounds.ClickSound.Play();
				
			}
			GetComponent<CreditsScript>().enabled=false;
			GetComponent<MainMenuScript>().enabled=false;
			GetComponent<MapMenuScript>().enabled=false;
			GetComponent<GameMode>().enabled=true;
			GetComponent<Settings>().enabled=false;

		}

		// The && short-circuits, so on level 1 GUI.Button is never called and the back arrow is
		// not drawn at all.
		if (levelNumber > 1 && 
		    GUI.Button(backLevelButtonLocation, string.Empty, "prev")) {
			if (Properties.hasSoundFX) {
				Sounds.ClickSound.Play();
			}

			if (levelNumber > 1) {
				levelNumber--;
			}
		}
		// The arrow is drawn only below maxLevel, and the step is capped by totalLevels, which
		// Start sets to the same value.
		if (levelNumber < Properties.maxLevel && 
		    GUI.Button(forwardLevelButtonLocation, string.Empty, "next")) {
			if (Properties.hasSoundFX) {
				Sounds.ClickSound.Play();
			}

			if (levelNumber < totalLevels) {
				levelNumber++;
			}
		}
		
		GUI.EndGroup ();
	}	
		/// <summary>
		/// The skin must be assigned before set_fonts, which writes font sizes into GUI.skin, and
		/// before mapMenu, which looks styles up in it by name.
		/// </summary>
		void OnGUI()
		{	        
		        GUI.skin = MenuSkin;
		        set_fonts ();
				mapMenu();
		}

		/// <summary>
		/// Font sizes are rescaled through Properties.unit on every OnGUI call, so they use the
		/// same scaling as the rects.
		/// </summary>
		void set_fonts () {
				GUI.skin.button.fontSize = (int)Properties.unit (35, true);
				GUI.skin.box.fontSize = (int)Properties.unit (35, true);
	
				GUI.skin.GetStyle ("LevelSelectionLevelTitle").fontSize = (int)Properties.unit (Properties.LevelSelectionLevelTitleFontSize, true);
				GUI.skin.GetStyle ("LevelSelectionInfoStyle").fontSize = (int)Properties.unit (35, true);
				GUI.skin.GetStyle ("LevelSelectionLableInfoStyle").fontSize = (int)Properties.unit (25, true);
				GUI.skin.GetStyle ("ShopButtons").fontSize = (int)Properties.unit (Properties.ShopButtons, true);
				GUI.skin.GetStyle ("BackButtons").fontSize = (int)Properties.unit (Properties.BackButtons, true);
				GUI.skin.GetStyle ("PlayButtonFontSize").fontSize = (int)Properties.unit (Properties.PlayButtonFontSize, true);
		}
		
		void Update()
		{
		    // GetKeyDown is true only in the frame the key is pressed, so one press switches menus
		    // once.
		    if (Input.GetKeyDown(KeyCode.Escape))
			{
			
			
			 if (Properties.hasSoundFX)
			 { 
				
				Sounds.ClickSound.Play();
				
			 }
			 
				GetComponent<CreditsScript>().enabled=false;
				GetComponent<MainMenuScript>().enabled=false;
				GetComponent<MapMenuScript>().enabled=false;
				GetComponent<GameMode>().enabled=true;
				GetComponent<Settings>().enabled=false;

			
			}
		
		}

    void Start()
    {
        // totalLevels is public but is overwritten here, so any value set in the inspector is
        // replaced by Properties.maxLevel.
        totalLevels = Properties.maxLevel;
        // Opens the menu on the current level rather than on level 1.
        levelNumber = Properties.currentLevel;
    }
}
