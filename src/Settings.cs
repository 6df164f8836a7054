using UnityEngine;

/// <summary>
/// Settings screen on the menu object: music and sound effects on or off, the credits, and Back to
/// the main menu. Reached from the main menu and from the credits.
/// </summary>
public class Settings : MonoBehaviour {

	public GUISkin MenuSkin;
	const float buttonWidth = 214.72f;  // all the buttons in the game
	const float buttonHeight = 57.96f;  // all the buttons in the game

	Rect groupBox = new Rect(0, 0, Screen.width, Screen.height);
	Rect blackFrameBoxLocation = new Rect(0, 0, Properties.unit(1000), Properties.unit(1000, false));
	Rect musicPosition = new Rect(Properties.unit(300), Properties.unit(200, false), Properties.unit(400), Properties.unit(120, false));
	Rect soundFXPosition = new Rect(Properties.unit(300), Properties.unit(400, false), Properties.unit(400), Properties.unit(120, false));
	Rect creditsButtonPosition = new Rect(Properties.unit(60), Properties.unit(800, false), Properties.unit(buttonWidth), Properties.unit(buttonHeight));
	Rect backButtonPosition = new Rect(Properties.unit(980.0f) - Properties.unit(buttonWidth), Properties.unit(800.0f, false), Properties.unit(buttonWidth), Properties.unit(buttonHeight));

	void settings() {
		GUI.BeginGroup(groupBox);
		GUI.Box(groupBox, string.Empty, "mapmenubackground");
		GUI.Box(blackFrameBoxLocation, string.Empty, "blackframe");

		if (GUI.Button(musicPosition, Properties.hasSound ? "Music On" : "Music Off", "SettingCheckboxes")) {
			if (Properties.hasSound)
				Sounds.MuteMusic();
			else
				Sounds.UnMuteMusic();
			if (Properties.hasSoundFX) Sounds.ClickSound.Play();
		}

		if (GUI.Button(soundFXPosition, Properties.hasSoundFX ? "Sound FX On" : "Sound FX Off", "SettingCheckboxes")) {
			// MainMenuInit reads the saved value back into hasSoundFX and loads the click.
			PlayerPrefs.SetInt("SoundFX", Properties.hasSoundFX ? 0 : 1);
			PlayerPrefs.Save();
			Sounds.MainMenuInit();
			if (Properties.hasSoundFX) Sounds.ClickSound.Play();
		}

		if (GUI.Button(creditsButtonPosition, "Credits", "SettingButtons")) {
			if (Properties.hasSoundFX) Sounds.ClickSound.Play();
			this.GetComponent<CreditsScript>().enabled = true;
			this.GetComponent<Settings>().enabled = false;
		}

		if (GUI.Button(backButtonPosition, "Back", "BackButtons")) {
			back();
		}

		GUI.EndGroup();
	}

	void back() {
		if (Properties.hasSoundFX) Sounds.ClickSound.Play();
		this.GetComponent<MainMenuScript>().enabled = true;
		this.GetComponent<Settings>().enabled = false;
	}

	void set_fonts() {
		GUI.skin.button.fontSize = (int)Properties.unit(35f);
		GUI.skin.box.fontSize = (int)Properties.unit(35f);
		GUI.skin.GetStyle("SettingCheckboxes").fontSize = (int)Properties.unit(Properties.SettingCheckboxesFontSize);
		GUI.skin.GetStyle("SettingButtons").fontSize = (int)Properties.unit(Properties.SettingSmallButtonsFontSize);
		GUI.skin.GetStyle("BackButtons").fontSize = (int)Properties.unit(Properties.BackButtons);
	}

	void OnGUI() {
		GUI.skin = MenuSkin;
		set_fonts();
		settings();
	}

	void Update() {
		// Escape (the Android back key) does what Back does.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			back();
		}
	}
}
