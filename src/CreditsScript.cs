/*
 * Shows a credits screen whose text, read from an assigned text asset, scrolls upward inside a
 * framed panel and then hands control elsewhere. It switches screens by toggling sibling menu
 * components on the same GameObject. A 25-second coroutine started in OnEnable turns the main menu
 * on and this component off, while the Back button or Escape turns Settings on instead. The scroll
 * position grows in FixedUpdate and is read in OnGUI, so scroll speed follows the physics step
 * rather than the frame rate.
 */
using UnityEngine;
using System.Collections;
using System.IO;


public class CreditsScript : MonoBehaviour {

	public GUISkin guiSkin;
	public TextAsset CreditsSource;
    private float offset;
    private TextReader tr;
    private string path;
	const float buttonWidth = 214.72f;
	const float buttonHeight = 57.96f;

    const float credits_duration_in_seconds = 25.0f;


    Rect backButtonPosition = new Rect(Properties.unit(1000.0f) - Properties.unit(buttonWidth),
                                       Properties.unit(800.0f, false), 
                                       Properties.unit(buttonWidth), 
                                       Properties.unit(buttonHeight));

    /// <summary>
    /// Field initializers run once when the component is created, so this rectangle keeps the
    /// screen size of that moment and does not follow later resolution changes.
    /// </summary>
    Rect groupBox = new Rect(0,0,Screen.width,Screen.height);

    Rect groupText = new Rect(Properties.unit(0), 
                              Properties.unit(200.0f, false),
                              Properties.unit(1000), 
                              Properties.unit(600.0f, false));

    Rect TextBackgroundLocation = new Rect(Properties.unit(200f), 
                                            Properties.unit(260f, false), 
                                            Properties.unit(600f), 
                                            Properties.unit(550f, false));


	private string credits = string.Empty;

	void Start () {
        Properties.go_to_credits = false;
        // The timer starts in OnEnable, before this, so it still runs if the throw below stops
        // Start.
        offset = 0f;
        if (!CreditsSource)
            throw new MissingReferenceException("A Credits Source must be assigned to the CreditsScript component in the inspector");
        credits = CreditsSource.text;
    }

    /// <summary>
    /// Each opening scrolls from the top and starts the timer again.
    /// </summary>
    void OnEnable() {
        offset = 0f;
        StartCoroutine(DurationController());
    }

    /// <summary>
    /// Disabling this component does not stop a coroutine by itself, so leaving early with Back or
    /// Escape stops the timer here and does not switch to the main menu later.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Every component it toggles is looked up on this same GameObject, so all of them must be
    /// attached alongside this script.
    /// </summary>
    public IEnumerator DurationController() {
        yield return new WaitForSeconds(credits_duration_in_seconds);
        this.GetComponent<MainMenuScript>().enabled = true;
        this.GetComponent<MapMenuScript>().enabled = false;
        this.GetComponent<Settings>().enabled = false;
        this.GetComponent<Shop>().enabled = false;
        this.GetComponent<GameMode>().enabled = false;
        this.GetComponent<CreditsScript>().enabled = false;
    }

	void creaditsMenu () {

        GUI.BeginGroup(groupBox);
        GUI.Box(groupBox, string.Empty, "Credits");
        GUI.Box(TextBackgroundLocation, string.Empty, "CreditsTransparentbox1");

	    GUI.BeginGroup(groupText);

        // Coordinates here are relative to groupText, and drawing is clipped to it. The label
        // starts 500 scaled units down and rises by the unscaled offset, so at a 0.02 s fixed step
        // it climbs 100 pixels per second and is 2500 up when the 25-second switch fires.
        GUI.Label(new Rect(Properties.unit(0),Properties.unit(500.0f, false)-offset,Properties.unit(1000),Properties.unit(2000f, false)), credits, "CreditsContent");

        GUI.EndGroup();
		
        // Back returns to Settings rather than the main menu, and disabling this component runs
        // OnDisable, which cancels the pending 25-second switch.
        if (GUI.Button(backButtonPosition, string.Empty, "backButtons")) {
            offset = 0.0f;
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            this.GetComponent<MainMenuScript>().enabled = false;
            this.GetComponent<MapMenuScript>().enabled = false;
            this.GetComponent<Settings>().enabled = true;
            this.GetComponent<CreditsScript>().enabled = false;
        }

		GUI.EndGroup();
	}

	void OnGUI () {
		GUI.skin = guiSkin;
		creaditsMenu();
	}
		

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Properties.hasSoundFX) Sounds.ClickSound.Play();
            this.GetComponent<MainMenuScript>().enabled = false;
            this.GetComponent<MapMenuScript>().enabled = false;
            this.GetComponent<Settings>().enabled = true;
            this.GetComponent<CreditsScript>().enabled = false;
        }
	}

    void FixedUpdate() { 
        offset += 2.0f;  
    } 

}
