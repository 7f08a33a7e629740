/*
 * Runs the game's front-end menu with Unity's immediate-mode GUI. Start sizes the layout to the
 * screen width and loads the player profile, campaigns, missions and owned special effects. It
 * then grants a daily point bonus and saves. OnGUI runs on every GUI event, resets the shared
 * vertical cursor y to topX and draws the one screen chosen by menu; button handlers change menu,
 * so the switch shows on the next pass. While a purchase is pending, Update polls the payment
 * receiver, credits points and returns to the upgrades screen. Each profile edit is saved through
 * playerData.Save right away.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	public GUISkin Skin;

	/// <summary>
	/// Current screen. OnGUI switches on it and button handlers reassign it.
	/// </summary>
	private MainMenuStatus menu;
	/// <summary>
	/// Overwritten by PrepareGUI as font size plus 5, so this initial value is only a default.
	/// </summary>
	private float labelHeight = 40;
	private float buttonIndent = 50;
	private float rowHeightIndent = 30;
	/// <summary>
	/// Set per width band in Start: half the screen width minus a margin, so two buttons fit side
	/// by side.
	/// </summary>
	private float buttonSize;
	private float smallButtonSize;
	private float buttonHeight;
	private PlayerInformation playerData;
	/// <summary>
	/// Running vertical cursor shared by OnGUI and the screen methods. It is reset to topX at the
	/// start of every OnGUI call so each screen lays out from the top. Screens that declare a local
	/// y shadow it.
	/// </summary>
	private float y;
	private Texture2D NormalAttack, Health, StrongAttack, StrongAttackTimer, ComboAttack,KnockdownChance;
	public Texture2D Padlock, Completed, BronzeCoins, GoldCoins, LeftArrow, RightArrow;
	private List<UpgradeItem> upgrades;
	private UpgradeItem selectedUpgrade;
	/// <summary>
	/// upgradePage is 1-based; maximumUpgradePage holds the highest Page among upgrades and is only
	/// ever raised, in PrepareUpgrades.
	/// </summary>
	private int upgradePage = 1;
	private int maximumUpgradePage = 1;
	private List<CampaignXML> campaigns;
	private List<MissionXML> missions;
	private CampaignXML selectedCampaign;
	/// <summary>
	/// Zero-based page of the mission grid (18 missions per page), reset to 0 whenever a campaign
	/// is picked.
	/// </summary>
	private int selectedPage;
	/// <summary>
	/// Set when a purchase is launched from BuyPointsGUI; Update does its polling only while this
	/// is true.
	/// </summary>
	private bool trackingPurchase;
	private float topX;
	private UnityGameObjectReceiver paymentObject;
	/// <summary>
	/// Zero-based spell slot being edited, bounded by the arrows in SelectSpecialEffectGUI to
	/// 0..SpecialEffectSlot-1.
	/// </summary>
	private int spellSlotIndex;
	private PlayerSelectedEffect selectedSpell;
	private List<SpecialEffectXML> playerEffects;
	/// <summary>
	/// Shows the daily reward popup; cleared by its OK button or by any navigation from the main
	/// menu.
	/// </summary>
	public bool IsPoints;

	/// <summary>
	/// Four width bands (under 350, 350–499, 500–899, 900 and up) set font size, top offset,
	/// indents and button width. Example: width 480 gives font 16, labels 21 high, topX 15 and
	/// buttonSize 480/2-40 = 200. Screen.width/2 is integer division, so 481 also gives 200.
	/// </summary>
	void Start() {
		if (!Application.isEditor) {
			AdMobUnityPlugin.HideAds();
		}
		if (Screen.width < 350) {
			PrepareGUI(12, 10);
			buttonIndent = 15;
			rowHeightIndent = 10;
			buttonSize = (Screen.width / 2) - 10;
		} else if (Screen.width < 500) {
			PrepareGUI(16, 15);
			buttonIndent = 20;
			rowHeightIndent = 20;
			buttonSize = (Screen.width / 2) - 40;
		} else if (Screen.width < 900 && Screen.width >= 500) {
			PrepareGUI(24, 40);
			buttonIndent = 50;
			rowHeightIndent = 30;
			buttonSize = (Screen.width / 2) - 90;
		} else {
			PrepareGUI(32, 40);
			buttonIndent = 50;
			rowHeightIndent = 50;
			buttonSize = (Screen.width / 2) - 90;
		}
		// Missions are marked completed from the profile before LoadMissions attaches them to
		// campaigns, so the campaign lists carry that state.
		playerData = PlayerInformation.Load();
		campaigns = Storage.Load(new CampaignXML());
		missions = Storage.Load(new MissionXML());
		playerData.PrepareCampaigns();
		missions = playerData.MarkCompletedMissions(missions);
		campaigns=playerData.LoadMissions(campaigns, missions);
		menu = MainMenuStatus.MainMenu;
		// buttonHeight is a ninth of the height and smallButtonSize an eleventh of the width, both
		// by integer division. Example: at 1280x720 they are 80 and 116.
		buttonHeight = Screen.height / 9;
		smallButtonSize = Screen.width / 11;
		upgrades = new List<UpgradeItem>();
		LoadImages();
		AndroidPurchases.Load();
		// Looked up once here; Update reads its Bought list to learn purchase results.
		paymentObject = GameObject.Find("UnityGameObjectReceiver").GetComponent<UnityGameObjectReceiver>();
		// Bonus only when the last login is more than a day ago. Example: 30 hours ago adds 2000
		// points; 20 hours ago adds none. The login time is then updated and saved, so the bonus
		// is not granted again until another full day passes.
		if (playerData.LastLoginDate < DateTime.Now.AddDays(-1)) {
			IsPoints = true;
			playerData.Points += 2000;
		}
		// Built after the bonus, so the upgrade list is made from the updated point total.
		PrepareUpgrades();
		playerData.LastLoginDate = DateTime.Now;
		playerData.Save();
		playerEffects = new List<SpecialEffectXML>();
		// Each effect definition is matched by ID against owned and selected effects. Owned
		// matches go into playerEffects, and both kinds get a reference to the shared definition
		// with its icon loaded. A definition matching two owned entries is added twice.
		List<SpecialEffectXML> effects = Storage.Load(new SpecialEffectXML());
		foreach (SpecialEffectXML effect in effects) {
			foreach (PlayerSpecialEffect ownedEffect in playerData.Effects) {
				if (ownedEffect.SpecialEffectID == effect.ID) {
					effect.LoadIcon();
					playerEffects.Add(effect);
					ownedEffect.SpecialEffect = effect;
				}
			}
			foreach (PlayerSelectedEffect selectedEffect in playerData.SelectedEffects) {
				if (selectedEffect.SpecialEffectID == effect.ID) {
					effect.LoadIcon();
					selectedEffect.SpecialEffect = effect;
				}
			}
		}
		// Slot 0 is shown first. If nothing is assigned there, an empty selection with Index 0 is
		// created, which the spell screen reports as not assigned.
		selectedSpell = playerData.GetByIndex(spellSlotIndex);
		if (selectedSpell == null) {
			selectedSpell = new PlayerSelectedEffect();
			selectedSpell.Index = 0;
		}
	}
	/// <summary>
	/// Applies one font size across the shared skin: toggle and customStyles[1] get 4 less. It also
	/// sets labelHeight and the top offset used by every GUI pass.
	/// </summary>
	private void PrepareGUI(int fontSize, float topx) {
		Skin.label.fontSize = fontSize;
		Skin.button.fontSize = fontSize;
		Skin.toggle.fontSize = fontSize - 4;
		Skin.customStyles[0].fontSize = fontSize;
		Skin.customStyles[1].fontSize = fontSize - 4;
		Skin.customStyles[4].fontSize = fontSize;
		Skin.customStyles[5].fontSize = fontSize;
		labelHeight = fontSize + 5;
		topX = topx;
	}
	/// <summary>
	/// Loads the upgrade icons from Resources under GUI/Menu; PrepareUpgrades passes them to
	/// UpgradeProcess.
	/// </summary>
	private void LoadImages() {
		var imageLocation = "GUI/Menu/";
		NormalAttack=(Texture2D)Resources.Load(imageLocation + "NormalAttack");
		Health = (Texture2D)Resources.Load(imageLocation + "heart");
		StrongAttack=(Texture2D)Resources.Load(imageLocation + "Strong");
		StrongAttackTimer = (Texture2D)Resources.Load(imageLocation + "StrongTimer");
		ComboAttack = (Texture2D)Resources.Load(imageLocation + "Combo");
		KnockdownChance = (Texture2D)Resources.Load(imageLocation + "Knockdown");
	}

	/// <summary>
	/// Unity calls this several times per frame (layout, repaint, input), which is why y is reset
	/// on every call.
	/// </summary>
	void OnGUI() {
		y = topX;	
		if (Skin != null)
			GUI.skin = Skin;

		switch(menu) {
			case MainMenuStatus.MainMenu:
				MainMenuGUI();
			break;
			case MainMenuStatus.Options:
				OptionsGUI();
			break;
			case MainMenuStatus.SelectCampaign:
				SelectCampaignGUI();
			break;
			case MainMenuStatus.BuyPoints:
				BuyPointsGUI();
			break;
			case MainMenuStatus.SelectMission:
				SelectMissionGUI();
			break;
			case MainMenuStatus.Upgrades:
				UpgradesGUI();
			break;
			case MainMenuStatus.OneUpgrade:
				OneUpgradeGUI();
			break;
			case MainMenuStatus.ExitGame:
				ExitGameGUI();
			break;
			case MainMenuStatus.SelectSpecialEffect:
				SelectSpecialEffectGUI();
			break;

		}
	}
	/// <summary>
	/// Only the first entry of Bought is read. If it is not in the PURCHASED state, the whole list
	/// is discarded and tracking continues. On success, points are added for the two known product
	/// IDs, the profile is marked paid and saved, and the list is cleared. Tracking then stops and
	/// upgrades are rebuilt so affordability reflects the new total.
	/// </summary>
	void Update() {
		if (trackingPurchase) {
			if (paymentObject.Bought.Count > 0) {
				var inApp=paymentObject.Bought[0];
				if (inApp.purchaseState != "PURCHASED") {
					paymentObject.Bought = new List<PurchaseInfo>();
					return;
				}
				switch(inApp.productId) {
					case "bronzecoins":
						playerData.Points += 30000;
					break;
					case "goldcoins":
						playerData.IsGold = true;
						playerData.Points += 160000;
					break;
				}
				playerData.IsPaid = true;
				playerData.Save();
				menu = MainMenuStatus.Upgrades;
				paymentObject.Bought = new List<PurchaseInfo>();
				trackingPurchase = false;
				PrepareUpgrades();
			}
				
		}
	}
	/// <summary>
	/// Right half of the screen, used by the main menu and options.
	/// </summary>
	private Rect MainWindowRect {
		get {
			return new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height);
		}
	}
	/// <summary>
	/// Whole screen, used by every other screen.
	/// </summary>
	private Rect UpgradesRect {
		get {
			return new Rect(0, 0, Screen.width, Screen.height);
		}
	}
	/// <summary>
	/// Assigns owned effects to spell slots. The arrows appear only with more than one slot, and
	/// each move re-reads selectedSpell for the new index.
	/// </summary>
	private void SelectSpecialEffectGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);

		Rect button;
		button = new Rect(buttonIndent, buttonIndent, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.SelectCampaign;
		}
		if (playerData.SpecialEffectSlot > 1) {
			if (spellSlotIndex > 0) {
				button = new Rect(Screen.width / 2, buttonIndent, smallButtonSize, smallButtonSize);
				if (GUI.Button(button, LeftArrow, Skin.customStyles[0])) {
					spellSlotIndex--;
					selectedSpell = playerData.GetByIndex(spellSlotIndex);
				}
			}
			if (spellSlotIndex < playerData.SpecialEffectSlot - 1) {
				button = new Rect(Screen.width / 2 + 150, buttonIndent, smallButtonSize, smallButtonSize);
				if (GUI.Button(button, RightArrow, Skin.customStyles[0])) {
					spellSlotIndex++;
					selectedSpell = playerData.GetByIndex(spellSlotIndex);
				}
			}
		}
		y += buttonHeight + buttonIndent + buttonIndent;
		// A SpecialEffectID of 0 means the slot has nothing assigned.
		if (selectedSpell.SpecialEffectID == 0) {
			button = new Rect(buttonIndent * 2, y, Screen.width - 60, smallButtonSize);
			GUI.Label(button, "Not assigned yet", Skin.customStyles[1]);
		} else {
			button = new Rect(buttonIndent * 2, y, smallButtonSize, smallButtonSize);
			GUI.DrawTexture(button, selectedSpell.SpecialEffect.Icon, ScaleMode.ScaleToFit);
			// Clicking the assigned icon unassigns it: it is removed from SelectedEffects, the
			// profile is saved and the slot re-read. The return stops drawing this pass because
			// selectedSpell has just changed.
			if (GUI.Button(button, string.Empty, Skin.customStyles[0])) {
				playerData.SelectedEffects.Remove(selectedSpell);
				playerData.Save();
				selectedSpell = playerData.GetByIndex(selectedSpell.Index);
				return;
			}
			button = new Rect(buttonIndent * 3 + smallButtonSize, y, 200, labelHeight);
			GUI.Label(button, "Slot " + (selectedSpell.Index + 1) + " - " + selectedSpell.SpecialEffect.Name, Skin.customStyles[1]);
		}
		y += buttonHeight * 2;
		int column = 0;
		// Grid of owned effects not already in any slot, six per row. After the sixth icon, column
		// resets and y moves down by icon size plus 5. Example: 8 free effects give a row of 6 and
		// a row of 2.
		foreach (SpecialEffectXML effect in playerEffects) {
			bool isAssigned = false;
			foreach (PlayerSelectedEffect playerEffect in playerData.SelectedEffects) {
				if (effect.ID == playerEffect.SpecialEffectID) {
					isAssigned = true;
					break;
				}
			}
			if (isAssigned) continue;
			button = new Rect(buttonIndent * 2 + (smallButtonSize + 20) * column, y, smallButtonSize, smallButtonSize);
			if (GUI.Button(button, effect.Icon, Skin.customStyles[0])) {
				// SelectSpell puts the effect into the current slot index and returns that slot's
				// entry, which becomes the displayed selection.
				selectedSpell = playerData.SelectSpell(selectedSpell.Index, effect);
				playerData.Save();
			}
			column++;
			if (column > 5) {
				column = 0;
				y += smallButtonSize + 5;
			}

		}
	}
	/// <summary>
	/// Exit confirmation: YES quits the application, NO returns to the main menu.
	/// </summary>
	private void ExitGameGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);

		Rect button;
		button = new Rect(buttonIndent, 50, 300, buttonHeight);
		GUI.Label(button, "Do you want exit game?", Skin.customStyles[1]);
		button = new Rect(buttonIndent, 100, buttonSize, buttonHeight);
		if (GUI.Button(button, "YES")) {
			Application.Quit();
		}
		button = new Rect(Screen.width / 2, 100, buttonSize, buttonHeight);
		if (GUI.Button(button, "NO")) {
			menu = MainMenuStatus.MainMenu;
		}
	}

	/// <summary>
	/// Detail view for selectedUpgrade, which is set by clicking an icon in DisplayUpgrade.
	/// </summary>
	private void OneUpgradeGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(buttonIndent, 25, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.Upgrades;
		}
		// UPGRADE is offered only when affordable and below maximum rank. After Upgrade returns
		// the updated profile, the list is rebuilt so ranks and prices refresh.
		if (selectedUpgrade.IsEnoughPoints && selectedUpgrade.Rank < selectedUpgrade.MaximumRank) {
			button = new Rect(Screen.width / 2, 25, buttonSize, buttonHeight);
			if (GUI.Button(button, "UPGRADE")) {
				playerData=UpgradeProcess.Upgrade(selectedUpgrade, playerData);
				PrepareUpgrades();
				menu=MainMenuStatus.Upgrades;
			}
		}
		var x = buttonIndent * 2;
		button = new Rect(x, 115, smallButtonSize * 2, smallButtonSize * 2);
		GUI.DrawTexture(button, selectedUpgrade.Icon, ScaleMode.ScaleToFit);
		// The empty button only draws the style frame over the icon; its click result is ignored.
		GUI.Button(button, string.Empty, Skin.customStyles[0]);
		button = new Rect(x + (smallButtonSize * 2) + 10, 115, smallButtonSize * 2, smallButtonSize * 2);
		GUI.Label(button, selectedUpgrade.Name + " - current rank " + selectedUpgrade.Rank, Skin.customStyles[1]);
		// The style belongs to the shared skin, so its color is saved here and restored after each
		// red label; otherwise later labels would stay red.
		var color = Skin.customStyles[1].normal.textColor;
		if (!selectedUpgrade.IsEnoughPoints) Skin.customStyles[1].normal.textColor = Color.red;
		if (selectedUpgrade.Rank < selectedUpgrade.MaximumRank) {
			button = new Rect(x + (smallButtonSize * 2) + 10, 115 + labelHeight + 5, smallButtonSize * 2, smallButtonSize * 2);
			GUI.Label(button, "Price: " + selectedUpgrade.Price, Skin.customStyles[1]);
		}
		Skin.customStyles[1].normal.textColor = color;
		button = new Rect(x, 115 + (smallButtonSize * 2) + labelHeight + 5, Screen.width - 40, smallButtonSize * 2);
		GUI.Label(button, selectedUpgrade.Description, Skin.customStyles[1]);
		button = new Rect(x, 115 + (smallButtonSize * 2) + (labelHeight * 2) + 5, Screen.width - 40, smallButtonSize * 2);
		GUI.Label(button, "Maximum rank is " + selectedUpgrade.MaximumRank, Skin.customStyles[1]);
		button = new Rect(x, 115 + (smallButtonSize * 2) + (labelHeight * 3) + 5, Screen.width - 40, smallButtonSize);
		if (selectedUpgrade.Rank >= selectedUpgrade.MaximumRank) {
			Skin.customStyles[1].normal.textColor = Color.red;
			GUI.Label(button, "Maximum rank", Skin.customStyles[1]);
			Skin.customStyles[1].normal.textColor = color;
		} else if (!selectedUpgrade.IsEnoughPoints) {
			Skin.customStyles[1].normal.textColor = Color.red;
			GUI.Label(button, "Not enough points", Skin.customStyles[1]);
			Skin.customStyles[1].normal.textColor = color;
		}
			
	}

	/// <summary>
	/// Billing is stopped whenever this menu object is destroyed, for example when a mission scene
	/// is loaded.
	/// </summary>
	void OnDestroy() {
		AndroidPurchases.StopInAppBilling();
	}
	/// <summary>
	/// Two pack buttons each start a purchase and set trackingPurchase; the result arrives later
	/// through Update.
	/// </summary>
	private void BuyPointsGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(buttonIndent, buttonIndent, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.MainMenu;
		}
		// Local y shadows the field; this screen lays out from its own offsets, not topX.
		var y = buttonIndent * 2 + buttonHeight;
		button = new Rect(buttonIndent, y, buttonHeight, buttonHeight);
		if (GUI.Button(button, BronzeCoins, Skin.customStyles[0])) {
			// This product ID must match the one Update switches on to credit points.
			AndroidPurchases.PurchaseItem("bronzecoins");
			trackingPurchase = true;
		}
		button = new Rect(buttonHeight + buttonIndent * 2, y, smallButtonSize, labelHeight);
		GUI.Label(button, "Bronze points pack ", Skin.customStyles[1]);
		button = new Rect(buttonHeight + buttonIndent * 2, y + labelHeight, smallButtonSize, labelHeight);
		GUI.Label(button, "$1 = 100 000 POINTS (this pack will disable ads)", Skin.customStyles[1]);
		y += buttonHeight + buttonIndent;
		button = new Rect(buttonIndent, y, buttonHeight, buttonHeight);
		if (GUI.Button(button, GoldCoins, Skin.customStyles[0])) {
			AndroidPurchases.PurchaseItem("goldcoins");
			trackingPurchase = true;
		}
		button = new Rect(buttonHeight + buttonIndent * 2, y, smallButtonSize, labelHeight);
		GUI.Label(button, "Gold points pack", Skin.customStyles[1]);
		button = new Rect(buttonHeight + buttonIndent * 2, y + labelHeight, smallButtonSize, labelHeight);
		GUI.Label(button, "$3 = 1 000 000 POINTS (this pack will disable ads)", Skin.customStyles[1]);
		button = new Rect(buttonHeight + buttonIndent * 2, y + labelHeight + labelHeight, smallButtonSize, labelHeight);
		GUI.Label(button, "This pack will cover expenses of all upgrades in game", Skin.customStyles[1]);
	}
	/// <summary>
	/// Page arrows appear only with more than six upgrades and keep upgradePage within
	/// 1..maximumUpgradePage. Only items whose Page equals the current page are drawn.
	/// </summary>
	private void UpgradesGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(buttonIndent, buttonIndent, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.MainMenu;
		}

		if (upgrades.Count > 6) {
			if (upgradePage > 1) {
				button = new Rect(Screen.width / 2, 30, smallButtonSize, smallButtonSize);
				if (GUI.Button(button, LeftArrow, Skin.customStyles[0])) {
					upgradePage--;
				}
			}
			if (upgradePage < maximumUpgradePage) {
				button = new Rect(Screen.width / 2 + 150, 30, smallButtonSize, smallButtonSize);
				if (GUI.Button(button, RightArrow, Skin.customStyles[0])) {
					upgradePage++;
				}
			}
		}
		foreach(UpgradeItem item in upgrades) {
			if (upgradePage == item.Page) {
				DisplayUpgrade(item);
			}
		}
		button = new Rect(Screen.width / 2 - 50, Screen.height - (labelHeight + 25), 200, labelHeight);
		GUI.Label(button, "Points:  " + (playerData.Points), Skin.customStyles[1]);
		
	}
	/// <summary>
	/// maximumUpgradePage is only raised here, never lowered, so it is the highest page seen across
	/// rebuilds.
	/// </summary>
	private void PrepareUpgrades() {
		upgrades = UpgradeProcess.PrepareUpgrades(NormalAttack,Health,StrongAttack,StrongAttackTimer,ComboAttack,KnockdownChance, playerData);
		foreach (UpgradeItem item in upgrades) {
			if (item.Page > maximumUpgradePage) maximumUpgradePage = item.Page;
		}
	}

	/// <summary>
	/// item.Y picks the column (1 is the right half) and item.X the row, with a row pitch of
	/// buttonHeight+30. Example: buttonHeight 80, indent 50, rowHeightIndent 30 give a top of 160,
	/// so row 2 starts at 160+220 = 380.
	/// </summary>
	private void DisplayUpgrade(UpgradeItem item) {
		Rect button;
		float _x = buttonIndent;
		float _y = buttonIndent + buttonHeight + rowHeightIndent;
		if (item.Y == 1) _x += Screen.width / 2;
		button = new Rect(_x, _y + item.X * (buttonHeight + 30), buttonHeight, buttonHeight);
		if (item.IsUnlocked) {
			GUI.DrawTexture(button, item.Icon, ScaleMode.ScaleToFit);
			if (GUI.Button(button, string.Empty, Skin.customStyles[0])) {
				selectedUpgrade = item;
				menu = MainMenuStatus.OneUpgrade;
			}
		} else {
			// Locked items show only a padlock, with no name or price, and do nothing when
			// clicked.
			GUI.Button(button, Padlock, Skin.customStyles[0]);
			return;
		}
		// The name label drops an extra 5 pixels per row below its icon row.
		button = new Rect(_x + buttonHeight + buttonIndent, _y + item.X * (buttonHeight + 30) + (item.X*5), smallButtonSize, labelHeight);
		GUI.Label(button, item.Name, Skin.customStyles[1]);
		var color = Skin.customStyles[1].normal.textColor;
		if (!item.IsEnoughPoints || item.IsMaximumRank) Skin.customStyles[1].normal.textColor = Color.red;
		button = new Rect(_x + buttonHeight + buttonIndent, _y + labelHeight + item.X * (buttonHeight + 30), 150, labelHeight);
		if (item.IsMaximumRank) {
			GUI.Label(button, "MAXIMUM", Skin.customStyles[1]);
		} else {
			GUI.Label(button, "Price: " + item.Price, Skin.customStyles[1]);
		}
		Skin.customStyles[1].normal.textColor = color;
	}
	/// <summary>
	/// Draws from the field y set by OnGUI. Each toggle is compared with the profile and saved only
	/// when it changed, so there is no save on every GUI pass.
	/// </summary>
	private void OptionsGUI() {
		GUI.Box(MainWindowRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(Screen.width / 2 + buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.MainMenu;
		}
		y += buttonHeight + 5;
		var _sound = playerData.IsSound;
		button = new Rect(Screen.width / 2 + 20, y, buttonSize + 15, buttonHeight);
		_sound = GUI.Toggle(button, _sound, "Sounds");
		if (_sound != playerData.IsSound) {
			playerData.IsSound = _sound;
			playerData.Save();
		}
		y += buttonHeight + 5;
		var _bg = playerData.IsBackGround;
		button = new Rect(Screen.width / 2 + 20, y, buttonSize + 15, buttonHeight);
		_bg = GUI.Toggle(button, _bg, "Background");
		if (_bg != playerData.IsBackGround) {
			playerData.IsBackGround = _bg;
			playerData.Save();
		}
		y += buttonHeight + 5;
		var _joystick = playerData.IsJoystickGUI;
		button = new Rect(Screen.width / 2 + 20, y, buttonSize + 15, buttonHeight);
		_joystick = GUI.Toggle(button, _joystick, "Joystick display");
		if (_joystick != playerData.IsJoystickGUI) {
			playerData.IsJoystickGUI = _joystick;
			playerData.Save();
		}
		y += buttonHeight + 5;
		var _counter = playerData.IsEnemyCounter;
		button = new Rect(Screen.width / 2 + 20, y, buttonSize + 15, buttonHeight);
		_counter = GUI.Toggle(button, _counter, "Enemy counter");
		if (_counter != playerData.IsEnemyCounter) {
			playerData.IsEnemyCounter = _counter;
			playerData.Save();
		}
	}
	/// <summary>
	/// Shows 18 missions per page in a 6-column grid spaced by width/6.5. Unlocked missions load
	/// their scene by BuildID; completed ones get the Completed overlay.
	/// </summary>
	private void SelectMissionGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(buttonIndent, buttonIndent, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.SelectCampaign;
		}
		if (selectedPage > 0) {
			button = new Rect(Screen.width / 2, 30, smallButtonSize, smallButtonSize);
			if (GUI.Button(button, LeftArrow, Skin.customStyles[0])) {
				selectedPage--;
			}
		}
		// The right arrow appears while missions remain past this page. Example: 40 missions on
		// page 1 gives 40 > 36, so it is shown; on page 2, 40 > 54 is false.
		if (selectedCampaign.Missions.Count > (selectedPage * 18 + 18)) {
			button = new Rect(Screen.width / 2 + 100, 30, smallButtonSize, smallButtonSize);
			if (GUI.Button(button, RightArrow, Skin.customStyles[0])) {
				selectedPage++;
			}
		}
		int x=0;
		int y=0;
		// The count is clamped to what remains. Example: page 2 of 40 missions takes Math.Min(18,
		// 40-36) = 4.
		foreach (MissionCampaign mission in selectedCampaign.Missions.GetRange(selectedPage * 18, Math.Min(18, selectedCampaign.Missions.Count - selectedPage * 18))) {
			button = new Rect(40 + x*(Screen.width/6.5f),30 + smallButtonSize+23 + y*(smallButtonSize+13), smallButtonSize, smallButtonSize);
			if (mission.Mission.IsUnlocked) {
				if (GUI.Button(button, mission.Order.ToString(), Skin.customStyles[0])) {
					Application.LoadLevel(mission.Mission.BuildID);
				}
				if (mission.Mission.IsCompleted) {
					GUI.DrawTexture(button, Completed);
				}
			} else {
				GUI.Button(button, Padlock, Skin.customStyles[0]);
			}
			x++;
			if (x > 5) {
				x = 0;
				y++;
			}
		}
	}
	/// <summary>
	/// Campaign 0 is always selectable. Campaign 1 requires IsSecondCampaign; otherwise a blank
	/// inert button holds its place. Picking a campaign resets the mission page.
	/// </summary>
	private void SelectCampaignGUI() {
		GUI.Box(UpgradesRect, string.Empty, WindowStyle);
		Rect button;
		button = new Rect(buttonIndent, buttonIndent, buttonSize, buttonHeight);
		if (GUI.Button(button, "BACK")) {
			menu = MainMenuStatus.MainMenu;
		}
		// SPELLS is offered only with at least one slot and more than one owned effect.
		if (playerData.SpecialEffectSlot > 0 && playerData.Effects.Count > 1) {
			button = new Rect(Screen.width / 2, buttonIndent, buttonSize, buttonHeight);
			if (GUI.Button(button, "SPELLS")) {
				menu = MainMenuStatus.SelectSpecialEffect;
			}
		}

		float y = buttonIndent + buttonHeight + rowHeightIndent;
		button = new Rect(buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(button, campaigns[0].Name)) {
			menu = MainMenuStatus.SelectMission;
			selectedCampaign = campaigns[0];
			selectedPage = 0;
		}
		button = new Rect((Screen.width / 2) + buttonIndent, y, buttonSize, buttonHeight);
		if (playerData.IsSecondCampaign) {
			if (GUI.Button(button, campaigns[1].Name)) {
				menu = MainMenuStatus.SelectMission;
				selectedCampaign = campaigns[1];
				selectedPage = 0;
			}
		} else {
			GUI.Button(button, string.Empty, Skin.customStyles[0]);
		}
	}
	/// <summary>
	/// Narrow screens below 350 pixels use customStyles[3] instead of the skin's window style,
	/// matching the smallest layout band in Start.
	/// </summary>
	public GUIStyle WindowStyle {
		get {
			if (Screen.width < 350) {
				return Skin.customStyles[3];
			}
			return Skin.window;
		}
	}
	private void MainMenuGUI() {
		GUI.Box(MainWindowRect, string.Empty, WindowStyle);
		Rect buttonRect;
		// Holding Escape opens the exit confirmation; like every navigation here, it also
		// dismisses the reward popup.
		if (Input.GetKey(KeyCode.Escape)) {
			menu = MainMenuStatus.ExitGame;
			IsPoints = false;
		}
		buttonRect = new Rect(Screen.width / 2 + buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(buttonRect, "START")) {
			menu = MainMenuStatus.SelectCampaign;
			IsPoints = false;
		}
		// Main buttons are stacked one buttonHeight apart plus a 13-pixel gap, starting from topX.
		y += buttonHeight + 13;
		buttonRect = new Rect(Screen.width / 2 + buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(buttonRect, "UPGRADES")) {
			menu = MainMenuStatus.Upgrades;
			IsPoints = false;
		}
		y += buttonHeight + 13;
		buttonRect = new Rect(Screen.width / 2 + buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(buttonRect, "OPTIONS")) {
			menu = MainMenuStatus.Options;
			IsPoints = false;
		}
		y += buttonHeight + 13;
		buttonRect = new Rect(Screen.width / 2 + buttonIndent, y, buttonSize, buttonHeight);
		if (GUI.Button(buttonRect, "BUY POINTS")) {
			menu = MainMenuStatus.BuyPoints;
			IsPoints = false;
		}
		y += buttonHeight + 13;
		buttonRect = new Rect((Screen.width / 2) + buttonIndent + buttonSize/4, y, buttonSize/2, labelHeight + 10);
		GUI.Label(buttonRect, "Points: " + playerData.Points, Skin.customStyles[1]);
		buttonRect = new Rect(0,10, (Screen.width / 2) - 20, labelHeight + 10);
		GUI.Label(buttonRect, "Ninja runner", Skin.customStyles[5]);

		buttonRect = new Rect(Screen.width / 8, Screen.height - (labelHeight + 15), (Screen.width / 4) + 20, labelHeight + 10);
		GUI.Label(buttonRect, "Alex Marlow", Skin.customStyles[5]);
		// The reward popup is drawn last so it appears above the menu; OK only hides it, since the
		// points were already added in Start.
		if (IsPoints) {
			buttonRect = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			GUI.Box(buttonRect, string.Empty, WindowStyle);
			buttonRect = new Rect((Screen.width / 4) + buttonIndent, (Screen.height / 4) + buttonIndent, (Screen.width / 2) - (buttonIndent * 2), labelHeight);
			GUI.Label(buttonRect, "Daily reward: 2000", Skin.customStyles[5]);
			buttonRect = new Rect((Screen.width / 4) + buttonIndent, (Screen.height / 4) + (buttonIndent * 2) + labelHeight, (Screen.width / 2) - (buttonIndent * 2), buttonHeight);
			if (GUI.Button(buttonRect, "OK")) {
				IsPoints = false;
			}
		}
	}
}
