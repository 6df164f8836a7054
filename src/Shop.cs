using UnityEngine;

/// <summary>
/// Gun shop on the menu object. It shows Properties.item_in_shop with its stats and status, browses
/// item_01 to item_08, and buys or selects the gun shown. Reached from the mode screen and, through
/// Properties.go_to_shop, from a won level's offer.
/// </summary>
public class Shop : MonoBehaviour {

	public GUISkin MenuSkin;
	const float buttonWidth = 214.72f;  // all the buttons in the game
	const float buttonHeight = 57.96f;  // all the buttons in the game
	const float specLineHeight = 40f;

	private static readonly string[] items = { "item_01", "item_02", "item_03", "item_04", "item_05", "item_06", "item_07", "item_08" };

	Rect groupBox = new Rect(0, 0, Screen.width, Screen.height);
	Rect blackFrameBoxLocation = new Rect(0, 0, Properties.unit(1000), Properties.unit(1000, false));
	Rect totalCoinsPosition = new Rect(Properties.unit(60), Properties.unit(40, false), Properties.unit(300), Properties.unit(80, false));
	Rect totalScorePosition = new Rect(Properties.unit(640), Properties.unit(40, false), Properties.unit(300), Properties.unit(80, false));
	Rect itemPosition = new Rect(Properties.unit(300), Properties.unit(150, false), Properties.unit(400), Properties.unit(300, false));
	Rect prevPosition = new Rect(Properties.unit(200), Properties.unit(250, false), Properties.unit(30) * 2, Properties.unit(100, false));
	Rect nextPosition = new Rect(Properties.unit(740), Properties.unit(250, false), Properties.unit(30) * 2, Properties.unit(100, false));
	Rect specBoxPosition = new Rect(Properties.unit(300), Properties.unit(470, false), Properties.unit(400), Properties.unit(300, false));
	Rect buyOrSelectPosition = new Rect(Properties.unit(500) - Properties.unit(buttonWidth) / 2, Properties.unit(800, false), Properties.unit(buttonWidth), Properties.unit(buttonHeight));
	Rect backButtonPosition = new Rect(Properties.unit(980.0f) - Properties.unit(buttonWidth), Properties.unit(800.0f, false), Properties.unit(buttonWidth), Properties.unit(buttonHeight));

	/// <summary>
	/// The n-th line of the spec box, from 0.
	/// </summary>
	Rect specLine(int line) {
		return new Rect(specBoxPosition.x + Properties.unit(20), specBoxPosition.y + Properties.unit(20 + line * specLineHeight, false), specBoxPosition.width - Properties.unit(40), Properties.unit(specLineHeight, false));
	}

	void shop() {
		ShopItem item = Properties.item_in_shop;
		int index = System.Array.IndexOf(items, item.Name);

		GUI.BeginGroup(groupBox);
		GUI.Box(groupBox, string.Empty, "mapmenubackground");
		GUI.Box(blackFrameBoxLocation, string.Empty, "blackframe");

		GUI.Box(totalCoinsPosition, "Total Coins: " + Properties.getTotalCoins().ToString(), "shopCoins");
		GUI.Box(totalScorePosition, "Total Score: " + Properties.getTotalPoints().ToString(), "shopScore");

		// The gun's picture is the style named after it.
		GUI.Box(itemPosition, string.Empty, item.Name);

		if (index > 0 && GUI.Button(prevPosition, string.Empty, "prev")) {
			if (Properties.hasSoundFX) Sounds.ClickSound.Play();
			Properties.set_item_in_shop(items[index - 1]);
		}
		if (index < items.Length - 1 && GUI.Button(nextPosition, string.Empty, "next")) {
			if (Properties.hasSoundFX) Sounds.ClickSound.Play();
			Properties.set_item_in_shop(items[index + 1]);
		}

		GUI.Box(specBoxPosition, string.Empty, "specBox");
		GUI.Box(specLine(0), "Price: " + item.Price.ToString(), "specBoxLines");
		GUI.Box(specLine(1), "Load Limit: " + item.LoadLimit.ToString(), "specBoxLines");
		GUI.Box(specLine(2), "Bullets Per Trigger: " + item.BulletsPerTrigger.ToString(), "specBoxLines");
		GUI.Box(specLine(3), "Fault: " + item.FaultPercentage.ToString() + "%", "specBoxLines");
		GUI.Box(specLine(4), "Zoom: " + item.ZoomPercentage.ToString() + "%", "specBoxLines");

		if (Properties.item_selected.Name == item.Name) {
			GUI.Box(specLine(5), "Selected", "specBoxStatus");
		} else if (Properties.has_item(item.Name)) {
			GUI.Box(specLine(5), "Owned", "specBoxStatus");
			if (GUI.Button(buyOrSelectPosition, "Select", "ShopButtons")) {
				if (Properties.hasSoundFX) Sounds.ClickSound.Play();
				Properties.set_item_selected(item.Name);
			}
		} else {
			// Red when the coins fall short; buyItem then does nothing.
			GUI.Box(specLine(5), item.Price.ToString() + " Coins", Properties.canBuyItem(item.Name) ? "specBoxStatus" : "specBoxStatusRed");
			if (GUI.Button(buyOrSelectPosition, "Buy", "ShopButtons")) {
				if (Properties.hasSoundFX) Sounds.ClickSound.Play();
				Properties.buyItem(item.Name);
			}
		}

		if (GUI.Button(backButtonPosition, "Back", "BackButtons")) {
			back();
		}

		GUI.EndGroup();
	}

	void back() {
		if (Properties.hasSoundFX) Sounds.ClickSound.Play();
		this.GetComponent<GameMode>().enabled = true;
		this.GetComponent<Shop>().enabled = false;
	}

	void set_fonts() {
		GUI.skin.button.fontSize = (int)Properties.unit(35f);
		GUI.skin.box.fontSize = (int)Properties.unit(35f);
		GUI.skin.GetStyle("ShopButtons").fontSize = (int)Properties.unit(Properties.ShopButtons);
		GUI.skin.GetStyle("BackButtons").fontSize = (int)Properties.unit(Properties.BackButtons);
		GUI.skin.GetStyle("specBoxLines").fontSize = (int)Properties.unit(Properties.specBoxLinesFontSize);
		GUI.skin.GetStyle("specBoxStatus").fontSize = (int)Properties.unit(Properties.specBoxStatusFontSize);
		GUI.skin.GetStyle("specBoxStatusRed").fontSize = (int)Properties.unit(Properties.specBoxStatusRedFontSize);
		GUI.skin.GetStyle("shopScore").fontSize = (int)Properties.unit(Properties.shopScoreFontSize);
		GUI.skin.GetStyle("shopCoins").fontSize = (int)Properties.unit(Properties.shopCoinsFontSize);
	}

	void OnGUI() {
		GUI.skin = MenuSkin;
		set_fonts();
		shop();
	}

	void Start() {
		// Cleared at once, as CreditsScript clears go_to_credits, so a later return to the menu
		// does not open the shop again.
		Properties.go_to_shop = false;
	}

	void Update() {
		// Escape (the Android back key) does what Back does.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			back();
		}
	}
}
