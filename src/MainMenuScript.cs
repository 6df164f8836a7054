/*
 * Drives the title screen. It draws the background, title, Play and Setting buttons, and changes
 * screens by enabling and disabling sibling menu components on the same GameObject. Start chooses
 * the first screen to show. A pending shop or credits request comes first; otherwise the menu
 * saved in LoadingGUI is used. Start then asks LeaderBoard to load the best-score captions. Escape
 * quits the application.
 */
using UnityEngine; 

public class MainMenuScript : MonoBehaviour {
    private const float buttonWidth        = 214.72f;
    private const float buttonHeight       = 57.96f;

    GUIStyle fontStyle;
    public GameObject facebookSharing;

    public GUISkin MenuSkin;

    /// <summary>
    /// The buttons are right-aligned so their right edge sits at unit(950). Settings sits 120 units
    /// below Play.
    /// </summary>
    private Rect playButtonLocation      = new Rect(Properties.unit(950,true) - Properties.unit(buttonWidth,true), Properties.unit(600,false), Properties.unit(buttonWidth,true), Properties.unit(buttonHeight,true));
    private Rect settingsButtonLocation  = new Rect(Properties.unit(950,true) - Properties.unit(buttonWidth,true), Properties.unit(720,false), Properties.unit(buttonWidth,true), Properties.unit(buttonHeight,true));

    private Rect groupBoxLocation      = new Rect(0, 0, Properties.unit(1000, true), Properties.unit(1000,false));
    private Rect bgBoxLocation         = new Rect(0, Properties.unit(30,true), Properties.unit(1000,true), Properties.unit(550,true));
    private Rect blackFrameBoxLocation = new Rect(0, 0, Properties.unit(1000,true), Properties.unit(1000,false));
    private Rect titleBoxLocation      = new Rect(Properties.unit(100,true),Properties.unit(50,false), Properties.unit(390.4f,true), Properties.unit(333.2f,false));

    /// <summary>
    /// All rects are relative to groupBoxLocation. Boxes are drawn in order, so the black frame and
    /// title appear over the background.
    /// </summary>
    void mainMenu()
    {
        GUI.BeginGroup(groupBoxLocation);
        
        GUI.Box(bgBoxLocation,string.Empty,"mainmenubackground");
        
        GUI.Box(blackFrameBoxLocation,string.Empty,"blackframe");
        GUI.Box(titleBoxLocation,string.Empty,"taitle");
        
        // Play opens the GameMode screen. It does not change CreditsScript or Shop, so those keep
        // their current enabled state.
        if(GUI.Button(playButtonLocation, "Play", "PlayButtonFontSize")) {
            if (Properties.hasSoundFX)
            {
                Sounds.ClickSound.Play();
            }
            GetComponent<MainMenuScript>().enabled  = false;
            GetComponent<GameMode>().enabled        = true;
            GetComponent<MapMenuScript>().enabled   = false;
            GetComponent<Settings>().enabled        = false;
        }
        
        // Setting enables only the Settings component. GameMode, CreditsScript and Shop are left
        // as they are.
        if(GUI.Button(settingsButtonLocation, "Setting", "SettingButtonFontSize")) {
            if (Properties.hasSoundFX)
            {
                Sounds.ClickSound.Play();
            }
            GetComponent<MainMenuScript>().enabled = false;
            GetComponent<MapMenuScript>().enabled  = false;
            GetComponent<Settings>().enabled       = true;

        }
        GUI.EndGroup();
    }

    void set_fonts () {
        GUI.skin.button.fontSize              = (int)Properties.unit(35, true);
        GUI.skin.box.fontSize                 = (int)Properties.unit(35, true);
        GUI.skin.GetStyle("PlayButtonFontSize").fontSize = (int)Properties.unit(Properties.PlayButtonFontSize, true);
        GUI.skin.GetStyle("SettingButtonFontSize").fontSize = (int)Properties.unit(Properties.SettingButtonFontSize, true);
        GUI.skin.GetStyle("QuitButtonFontSize").fontSize = (int)Properties.unit(Properties.QuitButtonFontSize, true);

    }

    /// <summary>
    /// set_fonts runs first, so the general button size set on the next line replaces the unit(35,
    /// true) button size. The named styles keep their own sizes.
    /// </summary>
    void OnGUI () {

        GUI.skin     = MenuSkin;
        set_fonts();
        GUI.skin.button.fontSize              = (int)Properties.unit(Properties.generalButtonFontSize, true);

        mainMenu();
    }

    /// <summary>
    /// Resources and menu sounds are prepared before any screen is enabled, because enabling one
    /// can start its own drawing on the next frame.
    /// </summary>
    void Start()
    {
		Properties.prepareResources();
		Sounds.MainMenuInit();

        // go_to_shop is checked before go_to_credits, so when both are set the shop wins.
        if(Properties.go_to_shop)
        {
            GetComponent<MainMenuScript>().enabled    = false;
            GetComponent<MapMenuScript>().enabled     = false;
            GetComponent<Settings>().enabled          = false;
            GetComponent<CreditsScript>().enabled     = false;
            GetComponent<GameMode>().enabled          = false;
            GetComponent<Shop>().enabled              = true;
        }
        else if(Properties.go_to_credits)
        {
            GetComponent<MainMenuScript>().enabled    = false;
            GetComponent<MapMenuScript>().enabled     = false;
            GetComponent<Settings>().enabled          = false;
            GetComponent<Shop>().enabled              = false;
            GetComponent<GameMode>().enabled          = false;
            GetComponent<CreditsScript>().enabled     = true;
        }
        else
        {
            // When the loaded level is not "Menu", or MenuToDisplay matches none of the three
            // cases, no component is switched and the scene keeps its editor settings.
            if (LoadingGUI.levelNameToBeLoaded == "Menu")
            {
                switch (LoadingGUI.MenuToDisplay)
                {
                    case Menus.MainMenu:
                        GetComponent<MainMenuScript>().enabled = true;
                        GetComponent<MapMenuScript>().enabled = false;
                        GetComponent<Settings>().enabled = false;
                        GetComponent<CreditsScript>().enabled = false;
                        GetComponent<GameMode>().enabled = false;
                        GetComponent<Shop>().enabled = false;
                        break;

                    case Menus.GameMode:
                        GetComponent<MainMenuScript>().enabled = false;
                        GetComponent<MapMenuScript>().enabled = false;
                        GetComponent<Settings>().enabled = false;
                        GetComponent<CreditsScript>().enabled = false;
                        GetComponent<GameMode>().enabled = true;
                        GetComponent<Shop>().enabled = false;
                        break;

                    case Menus.LevelSelection:
                        GetComponent<MainMenuScript>().enabled = false;
                        GetComponent<MapMenuScript>().enabled = true;
                        GetComponent<Settings>().enabled = false;
                        GetComponent<CreditsScript>().enabled = false;
                        GetComponent<GameMode>().enabled = false;
                        GetComponent<Shop>().enabled = false;
                        break;
                }

            }
        }

        // Runs after every branch. On Amazon builds it returns at once; otherwise it sets the
        // captions or sends requests whose results come back through OnHighestScoresLoaded.
        LeaderBoard.initHighestScores();
    }

    void Update()
    {
        // On this screen, Escape plays the click sound if sound effects are on, then quits the
        // application, instead of going back to another menu.
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            if (Properties.hasSoundFX)
            {
                Sounds.ClickSound.Play();
            }
            Application.Quit();
        }
    }


}
