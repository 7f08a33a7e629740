/*
 * Draws the in-game HUD and the start, pause, failure and victory screens with Unity's
 * immediate-mode GUI, and turns keys and touches into movement axes, attacks and spell casts on
 * the PlayerController on the same object. Prepare must run first: it fetches the controller,
 * loads the skin and textures from Resources, and sets sizes for one of four screen-width tiers.
 * Each frame, Update reads input only while the game state is Game, and OnGUI draws the screen
 * that matches that state. The button rectangles are shared by drawing and touch hit-testing, so a
 * button is hit where it is drawn.
 */
using UnityEngine;

public class PlayerGUI : MonoBehaviour
{
	private PlayerController player;
	private Rect rect;
	public Texture2D StrongAttack;
	public Texture2D StrongAttackReady;
	public Texture2D NormalAttack;
	public Texture2D NormalAttackReady;
	public Texture2D ComboAttack;
	public Texture2D ComboAttackReady;

	public Texture2D Star1;
	public Texture2D Star2;
	public Texture2D Star3;
	public Texture2D Star4;
	public Texture2D Star5;	

	private Texture2D HpBar;
	private Texture2D TimeProgress;

	public Texture2D JoystickGUI;
	public Texture2D JoystickGUIVert;

	/*
	 * Touch Controlls
	 * */
	private Vector2 startTouchPosition;
	/// <summary>
	/// Set when a touch begins in the lower-left quarter of the screen; together with moveFingerId
	/// it marks which finger drives movement.
	/// </summary>
	private bool isCorrectTouch;
	/// <summary>
	/// Set to -1 when the movement finger lifts, so later Moved or Ended events from other fingers
	/// don't match it.
	/// </summary>
	private int moveFingerId;

	/// <summary>
	/// Gap between the action buttons and the screen edges. Prepare overwrites it with 10, 20 or 30
	/// depending on screen width.
	/// </summary>
	float iconIndent = 30;
	/// <summary>
	/// Drag distance in pixels that counts as one step of movement. Prepare sets it to 20, 30 or
	/// 40.
	/// </summary>
	float touchIncrement = 40;
	/// <summary>
	/// Scales the normal attack button to 1.5 times iconSize, making it the largest button.
	/// </summary>
	float sizeConstant = 1.5f;
	
	
	public GUISkin Skin;	
	float labelSize;
	float topX;		
	float labelWidth;
	float buttonWidth;
	float buttonHeight;	
	float iconSize;
	/// <summary>
	/// Movement directions held between touch frames, each -1, 0 or 1, and copied into the
	/// controller's horizontal and vertical axes.
	/// </summary>
	int xMovement;
	int yMovement;
	/// <summary>
	/// Grows every frame. While it is 4 seconds or less, IsDelayed keeps menu buttons blank and
	/// inactive unless another condition in IsDelayed applies.
	/// </summary>
	float buttonDelayTimer;
	/*
	 * End Game Rewards 
	 */
	PlayerReward reward;
	/// <summary>
	/// Makes the reward and next mission lookup happen once, although EndMissionGUI runs many
	/// times.
	/// </summary>
	bool isRewardLoaded;	
	int NextMissionID;
	
	float timer;
	float fps;	
	/// <summary>
	/// Width of one HP bar segment. The segment pitch is playerHpBar + hpIncrement, which also sets
	/// the combo panel width and the enemy counter position.
	/// </summary>
	float playerHpBar;
	float hpIncrement;	
	/// <summary>
	/// Width of each combo star. Wide screens use Star1's pixel width, and only when combo is
	/// unlocked.
	/// </summary>
	float shurikenWidth;
		
	/// <summary>
	/// The player's saved data, handed on by PlayerController
	/// </summary>
	public PlayerInformation playerData;

	//rect of left and rigth side of screen.	
	#region ControlRect
	Rect ThirdSpecialEffectRect {
		get {
			// Third spell slot, left of the second. At width 1280 the slot size is 142 * 0.75 =
			// 106.5 and x = 1280 - 106.5 - (106.5 + 30) * 2 = 900.5, at the top edge.
			return new Rect (Screen.width - iconSize * 0.75f - (iconSize * 0.75f + iconIndent) * 2, 0, iconSize * 0.75f, iconSize * 0.75f);
		}
	}


	Rect SecondSpecialEffectRect {
		get {
			
			// Second spell slot. At width 1280, x = 1280 - 213 - 30 = 1037.
			return new Rect (Screen.width - iconSize * 0.75f * 2 - iconIndent, 0, iconSize * 0.75f, iconSize * 0.75f);
		
	}
	}

	Rect FirstSpecialEffectRect {
		get {
			// First spell slot, flush with the top-right corner. At width 1280, x = 1173.5.
			return new Rect (Screen.width - iconSize * 0.75f, 0, iconSize * 0.75f, iconSize * 0.75f);
		}
	}


	Rect NormalAttackRect {
		get {
			// At 1280x720, iconSize is 142, so the button is 213 square at x = 1280 - 243 = 1037,
			// y = 720 - 243 = 477, inset by iconIndent from the bottom-right corner.
			return new Rect (Screen.width - (iconSize * sizeConstant + iconIndent), Screen.height - (iconSize * sizeConstant + iconIndent), iconSize * sizeConstant, iconSize * sizeConstant);
		}
	}

	Rect StrongAttackRect {
		get {
			// Sits left of the normal attack button, bottom-aligned with the same inset. At
			// 1280x720, x = 1280 - (213 + 60 + 142) = 865 and y = 548.
			return new Rect (Screen.width - (iconSize * sizeConstant + iconIndent * 2 + iconSize), Screen.height - (iconSize + iconIndent), iconSize, iconSize);
		}
	}

	Rect ComboAttackRect {
		get {
			// Sits above the normal attack button, right-aligned. At 1280x720, x = 1108 and y =
			// 720 - (213 + 60 + 142) = 305.
			return new Rect (Screen.width - (iconIndent + iconSize), Screen.height - (iconSize * sizeConstant + iconIndent * 2 + iconSize), iconSize, iconSize);
		}
	}
	#endregion
	#region OnPrepare
	
	/// <summary>
	/// Sets up everything else here. player, Skin, textures, topX and labelSize stay unset until
	/// this runs, so OnGUI and Update depend on it.
	/// </summary>
	public void Prepare ()
	{	
		// Must come before LoadImages, which reads player.mission to decide whether to load the
		// combo textures.
		player = GetComponent<PlayerController> ();
		// Integer division: a 1280 wide screen gives 142, not 142.2.
		iconSize = Screen.width / 9;
		LoadImages ();			
		// Four tiers by screen width: below 350, below 500, below 900, and 900 or more. A 480 wide
		// screen takes the second tier, with font 15, labelSize 20 and topX 30.
		if (Screen.width < 350) {
			buttonWidth = Screen.width / 2.5f;
			iconIndent = 10;
			hpIncrement = 1;
			playerHpBar = 4;
			shurikenWidth = 8;
			buttonHeight = Screen.height / 5;
			labelWidth = Screen.width / 3;
			touchIncrement = 20;
			PrepareGUI (5, 10, 20, 8);
		} else if (Screen.width < 500) {			
			buttonHeight = Screen.height / 5;
			hpIncrement = 2;
			playerHpBar = 5;
			shurikenWidth = 15;
			labelWidth = 105;
			buttonHeight = Screen.height / 6;
			buttonWidth = Screen.width / 2.5f;
			iconIndent = 10;
			PrepareGUI (5, 15, 30, 12);
			touchIncrement = 30;
		} else if (Screen.width < 900) {
			labelWidth = 150;
			hpIncrement = 3;
			playerHpBar = 6;
			shurikenWidth = 21;
			buttonHeight = Screen.height / 7;
			buttonWidth = Screen.width / 2.5f;
			iconIndent = 20;
			PrepareGUI (10, 24, 50, 16);
			touchIncrement = 30;
		} else {
			labelWidth = 195;
			hpIncrement = 4;
			playerHpBar = 8;
			buttonHeight = Screen.height / 7;
			buttonWidth = 300;
			iconIndent = 30;
			// Without combo unlocked, Star1 is never loaded, so its width is read only when Combo
			// is above 0.
			if (player.mission.playerData.Combo > 0) 			
				shurikenWidth = Star1.width;
						
			PrepareGUI (10, 32, 50, 24);
			touchIncrement = 40;
		}	
	}
	
	void LoadImages ()
	{
		string path = "GUI/Game/";
		Skin = Resources.Load (path + "Fantasy Buttons GUI") as GUISkin;
		NormalAttack = Resources.Load (path + "Normal") as Texture2D;
		NormalAttackReady = Resources.Load (path + "NormalReady") as Texture2D;
		StrongAttack = Resources.Load (path + "Strong") as Texture2D;
		StrongAttackReady = Resources.Load (path + "StrongReady") as Texture2D;
		JoystickGUI = Resources.Load (path + "cara") as Texture2D;
		JoystickGUIVert = Resources.Load (path + "caraKolmo") as Texture2D;
		// Combo button and star textures load only when combo is unlocked. Drawing code that uses
		// them checks the same Combo value.
		if (player.mission.playerData.Combo > 0) {			
			ComboAttack = Resources.Load (path + "Combo") as Texture2D;
			ComboAttackReady = Resources.Load (path + "ComboReady") as Texture2D;
			Star1 = Resources.Load (path + "1") as Texture2D;
			Star2 = Resources.Load (path + "2") as Texture2D;
			Star3 = Resources.Load (path + "3") as Texture2D;
			Star4 = Resources.Load (path + "4") as Texture2D;
			Star5 = Resources.Load (path + "5") as Texture2D;
		}
		HpBar = Resources.Load ("GUI/HP") as Texture2D;
		TimeProgress = Resources.Load ("GUI/Time") as Texture2D;
	}
	
	/// <summary>
	/// Writes font sizes into the shared skin asset, then derives the layout unit: for (10, 32, 50,
	/// 24), labelSize = 32 + 10 = 42 and topX = 50.
	/// </summary>
	void PrepareGUI (float increment, int fontSize, float topx, int lowerSize)
	{
		Skin.label.fontSize = fontSize;
		Skin.button.fontSize = fontSize;
		Skin.toggle.fontSize = fontSize;
		// The skin needs at least five custom styles. Index 0 styles spell slots, 1 titles, and 4
		// the smaller description text.
		Skin.customStyles [0].fontSize = fontSize;
		Skin.customStyles [4].fontSize = lowerSize;
		Skin.customStyles [1].fontSize = fontSize;
		labelSize = fontSize + increment;
		topX = topx;
	}
	#endregion
	#region OnPrepareGUI
	
	/// <summary>
	/// Unity calls this several times per frame, once per GUI event, so each screen method redraws
	/// and re-tests its buttons on every call.
	/// </summary>
	void OnGUI ()
	{
		GUI.skin = Skin;
		// StartGUI and EndMissionGUI move y down as they lay out rows, so it must start at topX on
		// every call. TouchControl also writes drag offsets into x and y, and this reset keeps
		// those values out of the layout.
		y = topX;
		switch (player.gameStatus) {
		case GameStatusEnum.Game:
			GameGUI ();
			break;
		case GameStatusEnum.StartMenu:
			StartGUI ();
			break;
		case GameStatusEnum.PauseMenu:
			PauseMissionGUI ();
			break;
		case GameStatusEnum.FailedMission:
			FailedMissionGUI ();
			break;
		case GameStatusEnum.EndMission:
			EndMissionGUI ();
			break;
		}
	}
	#endregion
	#region OnUpdate/FPS
	
	void Update ()
	{
		// Refreshes the frames-per-second value about once a second from Unity's smoothed frame
		// time. A smoothDeltaTime of 0.016 gives 62.5.
		if (timer > 1.0f) {
			timer = 0;
			fps = 1.0f / Time.smoothDeltaTime;			
		}
		
		timer += Time.deltaTime;
		buttonDelayTimer += Time.deltaTime;
		
		switch (player.gameStatus) {
		case GameStatusEnum.Game:
			KeyboardControl ();
			TouchControl ();
			break;
		case GameStatusEnum.StartMenu:
			buttonDelayTimer += Time.deltaTime;
			break;
		case GameStatusEnum.FailedMission:
			buttonDelayTimer += Time.deltaTime;
			break;
		case GameStatusEnum.EndMission:
			buttonDelayTimer += Time.deltaTime;
			break;
		}
	}
	#endregion

	#region InputControl

	void KeyboardControl ()
	{
		
		// GetKey is true on every frame the key is held, so attacks and spells are requested each
		// frame. The Can* readiness checks used for touch are not applied here.
		if (Input.GetKey (KeyCode.A)) {
			player.horizontal = -1;
		}
		if (Input.GetKey (KeyCode.D)) {
			player.horizontal = 1;			
		}
		if (Input.GetKey (KeyCode.W))
			player.vertical = 1;
		if (Input.GetKey (KeyCode.S))
			player.vertical = -1;
		
		if (Input.GetKey (KeyCode.Space)) {
			player.Attack ();
			
		}
		if (Input.GetKey (KeyCode.LeftAlt)) {
			player.StrongAttack ();
		}
		if (Input.GetKey (KeyCode.Return)) {
			player.Combo ();
		}
		
		// Switches to the pause screen and shows ads. The Resume and Start buttons hide them
		// again.
		if (Input.GetKey (KeyCode.Escape)) {
			player.DisplayAds ();
			player.gameStatus = GameStatusEnum.PauseMenu;
		}
		//Special
		if (Input.GetKey (KeyCode.T)) {			
			player.SpecialEffect (0);
		}
		if (Input.GetKey (KeyCode.G)) {
			player.SpecialEffect (1);
		}
		if (Input.GetKey (KeyCode.B)) {
			player.SpecialEffect (2);
		}
	}
	
	void FailedMissionGUI ()
	{
		buttonDelayTimer += Time.deltaTime;
		CenterBox ();
		float currentY = topX;		
		rect = new Rect (Screen.width / 2 - 60, currentY, 120, labelSize);			
		GUI.Label (rect, "You failed", Skin.customStyles [1]);	
		
		currentY = currentY + labelSize + 10;		
		rect = new Rect (Screen.width / 2 - buttonWidth / 2, currentY, buttonWidth, buttonHeight);
		// Until IsDelayed is true, the button is drawn blank and its click is ignored. The same
		// pattern repeats on the start and end screens.
		if (IsDelayed) {
			if (GUI.Button (rect, "RESTART")) {	
				Application.LoadLevel (Application.loadedLevel);			
			}
		} else {
			GUI.Button (rect, string.Empty);
		}
		currentY = currentY + buttonHeight + 10;		
		rect = new Rect (Screen.width / 2 - buttonWidth / 2, currentY, buttonWidth, buttonHeight);		
		
		if (IsDelayed) {
			if (GUI.Button (rect, "MAIN MENU")) {		
				Application.LoadLevel ("MainMenu");
			}
		} else {
            GUI.Button(rect, string.Empty);
        }
    }

    /// <summary>
    /// The rect is in GUI coordinates with the origin at the top-left, while touch positions start
    /// at the bottom-left. The y flip makes the two agree: a touch at y 100 on a 720 high screen is
    /// tested at y 620.
    /// </summary>
    bool IsInControlRect(Rect rect, Vector2 position) {
        position.y = Screen.height - position.y;
        if (rect.Contains(position))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shared between layout and touch dragging. In StartGUI and EndMissionGUI, y is the next row's
    /// top edge; in TouchControl, x and y are the drag offsets from the anchor.
    /// </summary>
    float x;
    float y;

    void StartGUI()
    {
        CenterBox();
        x = topX;		
        rect = new Rect(Screen.width / 2 - 100, y, 200, labelSize);
        // The title joins the campaign name with the mission's position in the campaign order.
        GUI.Label(rect, player.mission.campaign.Name + " - level " + (player.mission.campaign.MissionOrder(player.mission.mission.ID)), Skin.customStyles[1]);
        y = y + labelSize + 5;
        rect = new Rect(topX, y, Screen.width - topX * 2, labelSize * 2);
        GUI.Label(rect, player.mission.mission.Description, Skin.customStyles[4]);
        y = y + labelSize;
        // The pre-mission story text appears only while the mission is not yet completed.
        if (!player.mission.IsCompleted) {
            rect = new Rect(topX, y, Screen.width - topX * 2, labelSize * 2);
            GUI.Label(rect, player.mission.mission.TextBeforeMission, Skin.customStyles[4]);
            
        }
        y = y + labelSize + 20;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, y, buttonWidth, buttonHeight);        
        if (IsDelayed)
        {
            if (GUI.Button(rect, "START"))
            {
                player.gameStatus = GameStatusEnum.Game;
                // Resets the delay, so the buttons on the failure and victory screens start blank
                // again for 4 seconds.
                buttonDelayTimer = 0;
                player.HideAds();
            }
        }
        else
        {
            GUI.Button(rect, string.Empty);
        }
		y = y + buttonHeight + 5;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, y, buttonWidth, buttonHeight);
        if (IsDelayed)
        {
            if (GUI.Button(rect, "MAIN MENU"))
            {
                Application.LoadLevel("MainMenu");
                player.HideAds();
            }
        }
        else
        {
            GUI.Button(rect, string.Empty);
        }
    }

    void EndMissionGUI()
    {
        CenterBox();
        // Calculates the reward and next mission once, on the first GUI call, and reuses them on
        // every later call.
        if (!isRewardLoaded)
        {
            isRewardLoaded = true;
            reward = player.mission.CalculateMissionEnd();
			NextMissionID = player.mission.campaign.NextMission(player.mission.mission.ID);
		}

        rect = new Rect(Screen.width / 2 - 150, y, 300, labelSize);
        GUI.Label(rect, "Victory!", Skin.customStyles[1]);
        y = y + labelSize + 10;
        rect = new Rect(Screen.width / 2 - 240, y, 300, labelSize);
        GUI.Label(rect, "You gained: " + reward.Reward + " points", Skin.customStyles[1]);
        if (reward.IsFirstRun)
        {
            y = y + labelSize + 5;
            rect = new Rect(topX, y, Screen.width - topX * 2, labelSize * 2);
            GUI.Label(rect, player.mission.mission.TextAfterMission, Skin.customStyles[4]);            
        }

        y = y + 2 * labelSize + 5;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, y, buttonWidth, buttonHeight);
        if (IsDelayed)
        {
            if (GUI.Button(rect, "RESTART"))
            {			
                Application.LoadLevel(Application.loadedLevel);
            }
        } else {
            GUI.Button(rect, string.Empty);
        }
        // The next mission button appears only for a positive ID from the campaign; for any other
        // value the main menu button follows the restart button directly.
        if (NextMissionID > 0)
        {
            y = y + buttonHeight + 15;
            rect = new Rect(Screen.width / 2 - buttonWidth / 2, y, buttonWidth, buttonHeight);
            if (IsDelayed)
            {
                if (GUI.Button(rect, "NEXT MISSION"))
                {
                    // Looks up the stored mission by ID and loads its scene by build index.
                    MissionXML missionXml = Storage.LoadById<MissionXML>(NextMissionID, new MissionXML());
                    Application.LoadLevel(missionXml.BuildID);
                }
            }
            else
            {
                GUI.Button(rect, string.Empty);
            }
        }
        
        y = y + buttonHeight + 10;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, y, buttonWidth, buttonHeight);
        if (IsDelayed)
        {
            if (GUI.Button(rect, "MAIN MENU"))
            {
                Application.LoadLevel("MainMenu");
            }
        } else {
            GUI.Button(rect, string.Empty);
        }
    }

    /// <summary>
    /// Unlike the other menus, these buttons are not gated by IsDelayed and react immediately.
    /// </summary>
    void PauseMissionGUI()
    {     
        CenterBox();
        float currentY = topX + 20;        
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, currentY, buttonWidth, buttonHeight);
        if (GUI.Button(rect, "RESUME"))
        {
            player.gameStatus = GameStatusEnum.Game;
			player.HideAds();
		}
        currentY = currentY + buttonHeight + 15;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, currentY, buttonWidth, buttonHeight);
        if (GUI.Button(rect, "MAIN MENU"))
        {
            Application.LoadLevel("MainMenu");
        }
        currentY = currentY + buttonHeight + 15;
        rect = new Rect(Screen.width / 2 - buttonWidth / 2, currentY, buttonWidth, buttonHeight);
        if (GUI.Button(rect, "RESTART"))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    /// <summary>
    /// True in the editor, for paid players, or once buttonDelayTimer is past 4 seconds.
    /// </summary>
    bool IsDelayed
    {
        get
        {
            if (Application.isEditor)
            {
                return true;
            }
            if (player.mission.playerData.IsPaid || buttonDelayTimer > 4.0f)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Covers the whole screen with the skin's window style as a backdrop for the menu screens.
    /// </summary>
    void CenterBox()
    {
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        GUI.Box(rect, string.Empty, Skin.window);
    }
    /// <summary>
    /// Draws the HUD in this order: combo panel, joystick guides, spell slots, enemy counter, HP
    /// segments, then the attack buttons.
    /// </summary>
    void GameGUI()
    {
        if (player.mission.playerData.Combo > 0)
        {
			// With playerHpBar 8 and hpIncrement 4, the panel is 12 * 16 = 192 wide.
			float panelWidth = (playerHpBar + hpIncrement) * 16;
            rect = new Rect(0, (labelSize + 10), panelWidth, labelSize);
            GUI.Label(rect, string.Empty);
            
            if (player.comboCharge > 0)
            {				
				// Each star slot advances currentX by shurikenWidth + 5 whether or not its star is
				// drawn, so stars keep fixed places. With width 21 they start at 10, 36, 62, 88
				// and 114.
				float currentX = 10;
                if (player.comboCharge >= 1)
                {
                    rect = new Rect(currentX, (labelSize + 12), shurikenWidth, labelSize - 4);
                    GUI.DrawTexture(rect, Star1);
                }
				
                currentX = currentX + shurikenWidth + 5;
                if (player.comboCharge >= 2)
                {
                    rect = new Rect(currentX, (labelSize + 12), shurikenWidth, labelSize - 4);
                    GUI.DrawTexture(rect, Star2);
                }
				
                currentX = currentX + shurikenWidth + 5;
                if (player.comboCharge >= 3)
                {
                    rect = new Rect(currentX, (labelSize + 12), shurikenWidth, labelSize - 4);
                    GUI.DrawTexture(rect, Star3);
                }
				
                currentX = currentX + shurikenWidth + 5;
                if (player.comboCharge >= 4)
                {
                    rect = new Rect(currentX, (labelSize + 12), shurikenWidth, labelSize - 4);
                    GUI.DrawTexture(rect, Star4);
                }				 
				
                currentX = currentX + shurikenWidth + 5;
                if (player.comboCharge >= 5)
                {
                    rect = new Rect(currentX, (labelSize + 12), shurikenWidth, labelSize - 4);
                    GUI.DrawTexture(rect, Star5);
                    // For the first 1.5 units of combo time at full charge, a COMBO label floats
                    // near the player.
                    if (player.currentComboTimer < 1.5f)
                    {
						Vector3 worldPosition = transform.position;
						worldPosition.x -= 0.4f;
						// The label rises with the timer: 2 world units up at 0, and 2.75 at 1.
						worldPosition.y = 2 + player.currentComboTimer *0.75f;
						Vector3 screenPoint = Camera.mainCamera.WorldToScreenPoint(worldPosition);	
						// WorldToScreenPoint measures y from the bottom, and GUI measures it from
						// the top, so the value is flipped.
						screenPoint.y = Screen.height - screenPoint.y;
                        rect = new Rect(screenPoint.x, screenPoint.y, 100,  20);
                        // The style belongs to the shared skin, so its text color is switched to
                        // blue only for this label and restored right after.
                        Color tmpColor = Skin.customStyles[1].normal.textColor;
                        Skin.customStyles[1].normal.textColor = Color.blue;
                        GUI.Label(rect, "COMBO",  Skin.customStyles[1]);
                        Skin.customStyles[1].normal.textColor = tmpColor;
                    }
                }
            }			
            if (player.comboCharge > 0)
            {
				// The bar shrinks from full width as currentComboTimer goes toward comboTimer. At
				// half time and panelWidth 192 the width is 192 - 91 = 101.
				float elapsedWidth = (panelWidth - 10) *(player.currentComboTimer/ player.comboTimer);
                rect = new Rect(5, (labelSize * 2) + 8, (panelWidth-elapsedWidth), 5);
                GUI.DrawTexture(rect, TimeProgress);
			}
        }
        // Outlines the lower-left quarter of the screen, which is where a touch must begin to
        // drive movement.
        if (player.mission.playerData.IsJoystickGUI)
        {
            rect = new Rect(0, Screen.height / 2, Screen.width / 2, 5);
            GUI.DrawTexture(rect, JoystickGUI);
            rect = new Rect(Screen.width / 2, Screen.height / 2, 5, Screen.height / 2);
            GUI.DrawTexture(rect, JoystickGUIVert);
        }

		// A ready spell shows its icon under an empty button in style 0. The button's result is
		// not used, because TouchControl performs the cast. A spell that is not ready shows its
		// time left instead.
		if (playerData.FirstSpell != null) {
			if (player.CanFirstSpecialEffect) {
				GUI.DrawTexture (FirstSpecialEffectRect, playerData.FirstSpell.SpecialEffect.Icon,ScaleMode.ScaleToFit);
				GUI.Button(FirstSpecialEffectRect, string.Empty, Skin.customStyles[0]);
			} else {
				GUI.Label(FirstSpecialEffectRect, playerData.FirstSpell.SpecialEffect.TimeLeft.ToString(),Skin.customStyles[0]);			
			}
		}


        if (playerData.SecondSpell != null)
        {
            if (player.CanSecondSpecialEffect)
            {
                GUI.DrawTexture(SecondSpecialEffectRect, playerData.SecondSpell.SpecialEffect.Icon, ScaleMode.ScaleToFit);
                GUI.Button(SecondSpecialEffectRect, string.Empty, Skin.customStyles[0]);
            }
            else
            {
                GUI.Label(SecondSpecialEffectRect, playerData.SecondSpell.SpecialEffect.TimeLeft.ToString(), Skin.customStyles[0]);
            }
        }

        if (playerData.ThirdSpell != null)
        {
            if (player.CanThirdSpecialEffect)
            {
				GUI.DrawTexture(ThirdSpecialEffectRect, playerData.ThirdSpell.SpecialEffect.Icon, ScaleMode.ScaleToFit);
				GUI.Button(ThirdSpecialEffectRect, string.Empty, Skin.customStyles[0]);
            }
            else
            {
                GUI.Label(ThirdSpecialEffectRect, playerData.ThirdSpell.SpecialEffect.TimeLeft.ToString(), Skin.customStyles[0]);
            }
        }
        


        
        if (player.mission.playerData.IsEnemyCounter)
        {            
			// Placed past the HP segments: with MaximumHp 10 and a 12 pixel pitch, x = 12 * 12 =
			// 144.
			rect = new Rect((player.MaximumHp+2) * (playerHpBar + hpIncrement), 0, labelWidth, labelSize);
            GUI.Label(rect,   "Enemies: " + player.mission.CurrentEnemies.Count);
        }
        
        // One segment per current HP, at x = i times the pitch. With pitch 12 they sit at 12, 24,
        // 36, leaving a gap of hpIncrement between segments.
        for (int i = 1; i <= player.CurrentHp; i++)
        {
            rect = new Rect(i *(playerHpBar + hpIncrement), 5, playerHpBar, labelSize);
            GUI.DrawTexture(rect, HpBar);
        }
        if (player.CanNormalAttack)
        {
            GUI.DrawTexture(NormalAttackRect, NormalAttackReady);
        }
        else
        {
            GUI.DrawTexture(NormalAttackRect, NormalAttack);
        }

        if (player.mission.playerData.StrongAttack > 0)
        {
            if (player.CanStrongAttack)
            {
                GUI.DrawTexture(StrongAttackRect, StrongAttackReady);
            }
            else
            {
                GUI.DrawTexture(StrongAttackRect, StrongAttack);
            }
        }
        if (player.mission.playerData.Combo > 0)
        {
            // The combo button appears only at five charges: the plain texture while attacking,
            // the ready texture otherwise.
            if (player.comboCharge >= 5 && player.IsAttack)
            {
                GUI.DrawTexture(ComboAttackRect, ComboAttack);
            }
            else if (player.comboCharge >= 5)
            {
                GUI.DrawTexture(ComboAttackRect, ComboAttackReady);
            }
        }
    }
    #endregion
    #region TouchDevice

    /// <summary>
    /// Reads every touch once per frame. A new touch can start movement and press buttons at the
    /// same time, and only the tracked movement finger changes the axes.
    /// </summary>
    void TouchControl ()
    {
        //Touch Control
        if (Input.touchCount > 0)
        {
            foreach (Touch finger in Input.touches)
            {
                switch (finger.phase)
                {
                    case TouchPhase.Began:
                        // Touch coordinates start at the bottom-left, so this is the lower-left
                        // quarter of the screen. A later touch there replaces the tracked movement
                        // finger.
                        if (finger.position.x < Screen.width / 2)
                        {
                            if (finger.position.y < Screen.height / 2)
                            {
                                startTouchPosition = finger.position;								
                                moveFingerId = finger.fingerId;
								isCorrectTouch = true;
                            }
                        }
                        // Each button is tested on its own, so one touch can trigger every button
                        // whose rect contains it and whose action is ready.
                        if (player.CanNormalAttack && IsInControlRect(NormalAttackRect, finger.position))
                        {
                            player.Attack();
                        }
                        if (player.mission.playerData.StrongAttack > 0)
                        {
                            if (player.CanStrongAttack &&
                                IsInControlRect(StrongAttackRect, finger.position))
                            {
                                player.StrongAttack();
                            }
                        }
                        if (player.mission.playerData.Combo > 0)
                        {
                            if (player.CanComboAttack && 
								IsInControlRect(ComboAttackRect, finger.position))
                            {
                                player.Combo();
                            }
                        }

						if(playerData.FirstSpell != null) {
							if(player.CanFirstSpecialEffect && IsInControlRect(FirstSpecialEffectRect, finger.position)) {
								player.SpecialEffect(0);
							}
						}

                        if (playerData.SecondSpell != null)
                        {
                            if (player.CanSecondSpecialEffect && IsInControlRect(SecondSpecialEffectRect, finger.position))
                            {
                                player.SpecialEffect(1);
                            }
                        }

                        if (playerData.ThirdSpell != null)
                        {
                            if (player.CanThirdSpecialEffect && IsInControlRect(ThirdSpecialEffectRect, finger.position))
                            {
                                player.SpecialEffect(2);
                            }
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        // Only the tracked movement finger stops movement. Other lifted fingers
                        // change nothing.
                        if (isCorrectTouch && moveFingerId == finger.fingerId)
                        {
						player.horizontal = 0;
						player.vertical = 0;
						      xMovement = 0;
									yMovement = 0;
									moveFingerId = -1;
                        }
						
                        break;
                    case TouchPhase.Moved:
					case TouchPhase.Stationary:
                        if (isCorrectTouch && moveFingerId == finger.fingerId)
                        {                            
                            // The offset is measured from an anchor that trails the finger, not
                            // from the first touch point.
                            x = finger.position.x - startTouchPosition.x;
							y = finger.position.y - startTouchPosition.y;
							
							// A drag past one increment sets the direction and moves the anchor
							// one increment toward the finger. With increment 40, start x 100 and
							// finger at 145, x is 45, so xMovement becomes 1 and the anchor
							// becomes 140.
							if (x > touchIncrement)
							{
								xMovement = 1;
								startTouchPosition.x += touchIncrement;
							}
							else if (x < -touchIncrement)
							{
								xMovement = -1;
								startTouchPosition.x -= touchIncrement;
							}

							
							// Moving back past half an increment stops movement in that direction.
							// Continuing the example, a finger at 115 gives x = -25, below -20, so
							// xMovement becomes 0. At 95, x is -45 and xMovement turns to -1.
							if (x < (-1.0f*touchIncrement / 2.0f) && xMovement == 1)
							{
								xMovement = 0;

							}
							if (x > (touchIncrement / 2) && xMovement == -1)
							{
								xMovement = 0;							
							}
							
							
							if (y > touchIncrement)
							{
								yMovement = 1;
								startTouchPosition.y += touchIncrement;
							}
							else if (y < -touchIncrement)
							{
								yMovement = -1;
								startTouchPosition.y -= touchIncrement;
							}
							
							
							if (y < (-1.0f*touchIncrement / 2.0f)  && yMovement == 1)
							{
								yMovement = 0;
								
							}
							if (y > (touchIncrement / 2) && yMovement == -1)
							{
								yMovement = 0;                                
                        }

							// The directions are written every Moved or Stationary frame, so a
							// held finger keeps the player moving.
							player.horizontal = xMovement;
							player.vertical = yMovement;
						}
						
                        break;
                }
            }
        }
    }
    #endregion

	
}
