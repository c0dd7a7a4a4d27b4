/*
 * Runs a level-selection screen. Start reads the saved unlock bitmask and progress from
 * PlayerPrefsManager, registers widgets on GUIManager layer 0, and places a UFO over the current
 * level's portal. Each frame, Update moves the UFO and runs one step of a priority chain: a start
 * delay, the conversion animation, the portal-unlock effect, unlock popups, then music and the go
 * icon. Popups and the skill window sit on layer 1 while layer 0 is disabled, and myControlEnabled
 * blocks clicks during animations. Every exit path calls ExitScreen, which disables all layers and
 * fades the camera, then loads another scene two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelection : CustomGUIComponent {

	public GUIAnimatedSprite iconGo;
	public ImageButton toolTip;
	public List<ImageButton> buttonEnv;
	public List<ImageButton> buttonLevel;
	public List<ImageButton> bottomLabel;
	public ImageButton buttonMainMenu;
	public GUIAnimatedSprite newHintMain;
	public GameObject ufo;
	public WorldRestorationBar worldBar;
	public GUIStaticSprite topUI;
	public TextLabel nameText;
	public ImageButton buttonHelp;
	/// <summary>
	/// Indexed like buttonLevel. Each portal's x position is the UFO's destination for that level,
	/// and SetPortal toggles its child renderers.
	/// </summary>
	public List<GameObject> portal = new List<GameObject>();
	/// <summary>
	/// Start fills this with one saved completion percentage per level of the current env, and the
	/// tooltip reads it by level index.
	/// </summary>
	public List<int> conversionAmt = new List<int>();
	public List<GameObject> flyByObject2D = new List<GameObject>();
	public List<GameObject> flyByObject3D = new List<GameObject>();
	
	private float myStartDelayTime = 0.5f;
	private float myConversionDelayTime = 1f;
	private float myPortalFxTime = 0.8f;
	private float myPortalOpenDelayTime = 1f;
	/// <summary>
	/// Counts down in Update; while it is positive, input is disabled. When it reaches zero,
	/// UnlockNewPortal is called. It is reused for the start delay, the portal effect and the
	/// portal open delay.
	/// </summary>
	private float myDelayTimer;
	private float myConversionTime = 1f;
	/// <summary>
	/// These are the x positions for level index 0, and each later level adds mySeparation; for
	/// example, level index 2 puts the icon at 290 + 2 * 400 = 1090.
	/// </summary>
	private float myLeftOffsetIcon = 290f;
	private float myLeftOffsetTooltip = 265f;
	private float myLeftOffsetNewHint = 300f;

	private float mySeparation = 400f;
	
	private float myUfoHeight;
	/// <summary>
	/// x and y are separate 0..1 progress values for the horizontal and vertical parts of a flight.
	/// Both advance by myUfoProgressSpeed per second, so one flight takes about 1 / 0.6 ≈ 1.67 s.
	/// </summary>
	private Vector2 myUfoProgress;
	private Vector2 myUfoStart;
	private Vector2 myUfoDest;
	private float myUfoProgressSpeed = 0.6f;
	private bool myUfoMoving = false;
	
	/// <summary>
	/// Bitmasks built by LoadSaveData. Bit i set means level i of the current env, or env i, is
	/// unlocked.
	/// </summary>
	private int myUnlockedLevel = 0;
	private int myUnlockedEnv = 0;
	
	private bool myShowingSkillSelect = false;
	private bool myShowingMsgPopup = false;
	
	private bool myControlEnabled = true;

	public ErrorPopup errorPopup;
	public UnlockPopup windowPopup;
	public Texture2D overlayTexture;
	public BoosterTokenSelectionWindow btsWindow;
	
	private bool myGoIconAdded = false;

	// in-game popups
	private SpecialEventsList.FriendIdx myUnlockFriend = SpecialEventsList.FriendIdx.None;
	private SpecialEventsList.BoosterIdx myUnlockBooster = SpecialEventsList.BoosterIdx.None;
	private SpecialEventsList.SkillIdx myUnlockSkill = SpecialEventsList.SkillIdx.None;
	/// <summary>
	/// Set by StartUnlockPopups to the unlocked env minus one. Update shows a stage popup only
	/// while the value is above zero, then resets it to -1.
	/// </summary>
	private int myNewEnv = -1;

	// explosion fx for new level
	public GameObject portalUnlockFx;
	public GameObject portalUnlockParticles;
	/// <summary>
	/// Set by PlayUnlockPortalFX so the effect starts only once; UnlockNewPortal clears it when the
	/// delay runs out.
	/// </summary>
	private bool myNewPortalUnlockFlag = false;
	
	private bool myIsPlayingConversion = false;
	public GameObject conversionParticles;
	public GameObject worldConversionParticles;
	
	public AudioClip sfxLevelUnlocked;
	public AudioClip sfxLevelConvert;
	public AudioClip sfxNewUnlocked;
	public List<AudioClip> sfxConvert;
	
	/// <summary>
	/// myPopupCounter is how many popups StartUnlockPopups queued, and myShowPopupCounter is how
	/// many have been shown. HidePopups removes the overlay only when the two are equal.
	/// </summary>
	private int myPopupCounter = 0;
	private int myShowPopupCounter = 0;
	
	/// <summary>
	/// Zero current level or env values are treated as unset and replaced with 1; StartTutorial
	/// sets both to 0 before leaving this screen.
	/// </summary>
	private void Awake() {
		ProgressManager.DisableAllScripts();
		
		PlayerPrefsManager.Init();
		
		if (PlayerPrefsManager.CurrentLevel == 0) {
			PlayerPrefsManager.CurrentLevel = 1;
		}
		
		if (PlayerPrefsManager.CurrentEnv == 0) {
			PlayerPrefsManager.CurrentEnv = 1;
			PlayerPrefsManager.CurrentLevel = 1;
		}
	}
	
	/// <summary>
	/// Listening is tied to enable and removed on disable, so clicks are only handled while this
	/// component is active.
	/// </summary>
	private void OnEnable() {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	private void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	/// <summary>
	/// Clicks are ignored while input is locked or the unlock popup is animating. Popup buttons
	/// only count while their window is showing. A click on an unlocked level that is not the
	/// current one sets CurrentLevel and starts a UFO flight with input locked; Update then opens
	/// skill select when the UFO arrives. A click on the current level opens skill select at once.
	/// </summary>
	private void OnButtonClicked(Message message)
	{
		if(!myControlEnabled || windowPopup.IsAnimating())
			return;
		
		ButtonClickedMessage buttonClickedMessage = (ButtonClickedMessage)message;

		if ((buttonClickedMessage.source == windowPopup.buttonPopupOk) && myShowingMsgPopup)
		{
			StartCoroutine(HidePopups());
		}
		else if ((buttonClickedMessage.source == btsWindow.buttonCancel) && myShowingSkillSelect)
		{
			StartCoroutine(HideSkillSelect());
		}
		else if ((buttonClickedMessage.source == btsWindow.buttonStart) && myShowingSkillSelect)
		{
			StartCoroutine(StartLevel());
		}
		else if (buttonClickedMessage.source == buttonMainMenu) {
			StartCoroutine(ExitToMain());
		}
		else if (buttonClickedMessage.source == buttonHelp)
		{
			new HelpUIShowMessage(2);
		} else if (buttonClickedMessage.source == errorPopup.buttonOk)
        {
            HideMessagePopup();
        }
		else
		{
			for (int i = 0; i < PlayerPrefsManager.LEVELS_PER_ENV; i++) {
				if (!IsSetLocked(i, myUnlockedLevel) && (buttonClickedMessage.source == buttonLevel[i])) {
					if (PlayerPrefsManager.CurrentLevel != i+1) {
						PlayerPrefsManager.CurrentLevel = i+1;
						
            			// Only the x values are set; myUfoProgress.y is left as it is, so after a
            			// finished flight the UFO stays at its stored hover height.
            			myUfoStart.x = ufo.transform.position.x;
            			myUfoDest.x = portal[i].transform.position.x;
            			myUfoProgress.x = 0f;
						myUfoMoving = true;
						
						myControlEnabled = false;
					}
					else {
						ShowSkillSelect();
					}

					return;
				}
			}
		}
		// Any click that did not match a level button and return above reaches this env check,
		// including clicks already handled by the branches above.
		for (int i = 0; i < PlayerPrefsManager.MAX_ENV; i++) {
			if (!IsSetLocked(i, myUnlockedEnv) && (buttonClickedMessage.source == buttonEnv[i])) {
				if (PlayerPrefsManager.CurrentEnv != i+1)
					StartCoroutine(LoadOtherEnv(i));
				return;
			}
		}
	}

	/// <summary>
	/// The order matters: LoadSaveData must run before the buttons are locked from the masks, and
	/// conversionAmt must be filled before the tooltip reads it.
	/// </summary>
	private IEnumerator Start() {
		ProgressManager.Show2DOnly();
		portalUnlockFx.renderer.enabled = false;
		
		myUnlockFriend = SpecialEventsList.FriendIdx.None;
		myUnlockBooster = SpecialEventsList.BoosterIdx.None;
		myUnlockSkill = SpecialEventsList.SkillIdx.None;
		
		HidePopupsInstant();
		
		LoadSaveData();
		
		GUIManager.Instance.Add(topUI, 0);
		GUIManager.Instance.Add(nameText, 0);
		GUIManager.Instance.Add(buttonHelp, 0);
		GUIManager.Instance.Add(worldBar, 0);
        
		nameText.text = PlayerPrefsManager.Name;
		
        // bottomLabel holds MAX_ENV + 1 entries; the extra last entry is the main-menu label.
        bottomLabel[PlayerPrefsManager.MAX_ENV].text = Localization.GetTranslation("COMMON_MAIN_MENU");
        for (int i = 0; i < PlayerPrefsManager.MAX_ENV; i++) {
            GUIManager.Instance.Add(buttonEnv[i], 0);
			buttonEnv[i].isLocked = IsSetLocked(i, myUnlockedEnv);
			
			if (buttonEnv[i].isLocked)
				bottomLabel[i].text = "???";
			else
				bottomLabel[i].text = Localization.GetTranslation("ENV_NAME_" + (i+1));
			
			if (i == PlayerPrefsManager.CurrentEnv - 1) {
				buttonEnv[i].clicked = true;
			}
			else {
				buttonEnv[i].clicked = false;
			}
        }
		
		// When completion is at least 100 and the boss is defeated, the 2D fly-bys are hidden. If
		// no conversion is pending, the full 3D world and its fly-bys are shown now; otherwise
		// PlayWorldConversionFX reveals them after the conversion animation.
		if (PlayerPrefsManager.GetTotalCompletion() >= 100 && PlayerPrefsManager.IsBossDefeated()) {
			foreach (GameObject flyBy in flyByObject2D)
				flyBy.active = false;
			
			if (PlayerPrefsManager.DoConvert <= 0) {
				ProgressManager.Enable3D(ProgressManager.Level.All, 100);
				
				foreach (GameObject flyBy in flyByObject3D)
					flyBy.active = true;
			}
		}

        for (int i = 0; i < PlayerPrefsManager.LEVELS_PER_ENV; i++) {
			GUIManager.Instance.Add(buttonLevel[i], 0);
			
			// For the portal with a pending conversion, the old amount is shown so the later
			// animation can reveal the increase. Every other level shows its saved completion.
			int convLvl = -1;
			if (PlayerPrefsManager.DoConvert > 0)
			{
				int convertedLvl = PlayerPrefsManager.GetConversionLvl();
				int convertedEnv = PlayerPrefsManager.GetConversionEnv();
				int convertedAmt = PlayerPrefsManager.GetConversionOldAmount();
				
				if (convertedEnv == PlayerPrefsManager.CurrentEnv && convertedLvl == i+1)
				{
					convLvl = convertedAmt;
				}
			}
			if (convLvl < 0)
				convLvl = PlayerPrefsManager.GetLevelCompletion(PlayerPrefsManager.CurrentEnv-1, i);
			
			ProgressManager.Enable3DCumulative((ProgressManager.Level)i, convLvl);
			
			// HasNewLevel is 1-based. A newly unlocked level other than the first stays locked but
			// becomes the current level until UnlockNewPortal opens it after the effect.
			if (i == PlayerPrefsManager.HasNewLevel-1 && PlayerPrefsManager.HasNewLevel != 1) {
				buttonLevel[i].isLocked = true;
				PlayerPrefsManager.CurrentLevel = i+1;
			}
			else {
				buttonLevel[i].isLocked = IsSetLocked(i, myUnlockedLevel);
			}
			
			SetPortal(i, !buttonLevel[i].isLocked);
			// This stores the saved amount, not the old one, so the tooltip shows the value after
			// conversion.
			conversionAmt.Add(PlayerPrefsManager.GetLevelCompletion(PlayerPrefsManager.CurrentEnv-1, i));
        }
		GUIManager.Instance.Add(buttonMainMenu, 0);
		
		for (int i = 0; i < bottomLabel.Count; i++) {
			GUIManager.Instance.Add(bottomLabel[i], 0);
		}
		
		GUIManager.Instance.Add(newHintMain, 0);
		// No new level hides the hint. A HasNewLevel of 1 places the hint at a fixed spot
		// depending on which env bits are set. Any other positive value, including 1 when neither
		// env bit 1 nor bit 2 is set, locks input, moves the unlock effect over that portal and
		// keeps the hint hidden until UnlockNewPortal.
		if (PlayerPrefsManager.HasNewLevel <= 0) {
			newHintMain.gameObject.active = false;
		}
		else if (PlayerPrefsManager.HasNewLevel == 1 && !IsSetLocked(2, myUnlockedEnv))
        {
            newHintMain._rect.x = 1180f;
            newHintMain._rect.y = 867f;
        }
        else if (PlayerPrefsManager.HasNewLevel == 1 && !IsSetLocked(1, myUnlockedEnv))
        {
            newHintMain._rect.x = 778f;
            newHintMain._rect.y = 867f;
        }
		else {
			myControlEnabled = false;
			
			Vector3 pos = portalUnlockFx.transform.position;
			pos.x = portal[PlayerPrefsManager.HasNewLevel-1].transform.position.x;
			portalUnlockFx.transform.position = pos;
			
			newHintMain._rect.x = myLeftOffsetNewHint + (PlayerPrefsManager.HasNewLevel-1) * mySeparation;
			
			newHintMain.gameObject.active = false;
		}
		
		toolTip.text = Localization.GetTranslation("LVL_SEL_CONVERSION") + " " + conversionAmt[PlayerPrefsManager.CurrentLevel - 1] + "%";
		toolTip._rect.x = myLeftOffsetTooltip + (PlayerPrefsManager.CurrentLevel-1) * mySeparation;
		iconGo._rect.x = myLeftOffsetIcon + (PlayerPrefsManager.CurrentLevel-1) * mySeparation;

		// we need to store the previous height (it changes while ufo bobbing)
		myUfoHeight = ufo.transform.position.y;
		
		myUfoDest.x = portal[PlayerPrefsManager.CurrentLevel - 1].transform.position.x;
		myUfoDest.y = ufo.transform.position.y;
		
		// On a new game the UFO starts at x 0, five units above its destination, and flies in on
		// both axes; its arrival starts the tutorial. Otherwise it starts parked at its
		// destination and the start delay runs before any unlock logic.
		if (PlayerPrefsManager.justStartedNew) {
			myUfoProgress.x = 0f;
			myUfoProgress.y = 0f;
			
			myUfoStart.x = 0f;
			myUfoStart.y = myUfoDest.y + 5f;
			
			myUfoMoving = true;
			
			myControlEnabled = false;
			
			myDelayTimer = 0.0f;
		}
		else {
			myUfoProgress.x = 1f;
			myUfoProgress.y = 1f;
			
			myUfoStart.x = myUfoDest.x;
			myUfoStart.y = myUfoDest.y;

			myDelayTimer = myStartDelayTime;
		}

		// The coroutine ends only after unused assets have finished unloading.
		AsyncOperation unloadOperation = Resources.UnloadUnusedAssets();
		while (!unloadOperation.isDone) {
			yield return 0;
		}
		
		yield return 0;
	}

	/// <summary>
	/// Sound starts only on the frame where progress.x is exactly 0, which is the first frame of a
	/// flight.
	/// </summary>
	private void Update() {
		Vector3 newPos = ufo.transform.position;
		bool isArrived = false;
		
		// start sfx
		if (myUfoProgress.x == 0f)
			ufo.audio.Play();
		
		// horizontal movement
		if (myUfoProgress.x < 1f)
		{
			myUfoProgress.x += myUfoProgressSpeed * Timer.deltaTime;
		}

		if (myUfoProgress.y < 1f)
		{
			myUfoProgress.y += myUfoProgressSpeed * Timer.deltaTime;
		}
		
		newPos.x = Easing.Hermite(myUfoStart.x, myUfoDest.x, myUfoProgress.x);
		
		// vertical movement
		if (myUfoProgress.y < 1f)
		{
			newPos.y = Easing.Sinerp(myUfoStart.y, myUfoDest.y, myUfoProgress.y);
		}
		else
		{
			// After the vertical part finishes, the stored height is used instead of the current
			// y, which already includes the bob; without this the bob offset would build up every
			// frame.
			newPos.y = myUfoHeight;
		}
		
		// The bob has an amplitude of 0.1 and a period of 4 s, because sin(t * π / 2) repeats
		// every 4 seconds.
		newPos.y += 0.1f * Mathf.Sin(Time.time * Mathf.PI * 0.5f);
		
		// Arrival is reported once per flight, because myUfoMoving is cleared here.
		if (myUfoMoving && myUfoProgress.x >= 1f && myUfoProgress.y >= 1f) {
			myUfoMoving = false;
			isArrived = true;
		}
		
		if (isArrived && PlayerPrefsManager.justStartedNew) {
			StartCoroutine(StartTutorial());
		}
		else if (isArrived && !myShowingSkillSelect) {
			myControlEnabled = true;
			ShowSkillSelect();
		}
		
		// Only one branch of this chain runs per frame. PlayConversionFX sets
		// myIsPlayingConversion before its first yield, so it is started only once. With a pending
		// portal, the frames go: delay, PlayUnlockPortalFX (0.8 s), UnlockNewPortal, a 1 s delay,
		// then the popups.
		if (myIsPlayingConversion) {
			// do nothing
		}
		else if (myDelayTimer > 0f) {
			myControlEnabled = false;
			myDelayTimer -= Timer.deltaTime;
			if (myDelayTimer <= 0f) {
				myControlEnabled = true;
				UnlockNewPortal();
			}
		}
		else if (PlayerPrefsManager.DoConvert > 0) {
			StartCoroutine(PlayConversionFX(PlayerPrefsManager.GetConversionLvl()));
		}
		else if (PlayerPrefsManager.HasNewLevel > 1 && !myNewPortalUnlockFlag) {
			PlayUnlockPortalFX();
		}
		else if (PlayerPrefsManager.HasNew) {
			StartUnlockPopups();
		}
		else if (!BGM.Instance.isPlaying && BGM.Instance.audio.loop && PlayerPrefsManager.DoConvert <= 0 
			&& myControlEnabled && !myShowingMsgPopup && myUnlockFriend == SpecialEventsList.FriendIdx.None
			&& myUnlockBooster == SpecialEventsList.BoosterIdx.None && myUnlockSkill == SpecialEventsList.SkillIdx.None && myNewEnv <= 0)
			BGM.Instance.Play();
		else if (!myGoIconAdded) {
			AddGoIcon();
		}
		
		// Hovering over an unlocked level moves the icon and tooltip to that portal, using the
		// same offset rule as Start.
		if (myControlEnabled && !myShowingSkillSelect && !myShowingMsgPopup) {
			for (int i = 0; i < PlayerPrefsManager.LEVELS_PER_ENV; i++) {
				if (!IsSetLocked(i, myUnlockedLevel) && (buttonLevel[i].hovered)) {
					iconGo._rect.x = myLeftOffsetIcon + i * mySeparation;
					toolTip._rect.x = myLeftOffsetTooltip + i * mySeparation;
					toolTip.text = Localization.GetTranslation("LVL_SEL_CONVERSION") + " " + conversionAmt[i] + "%";
				}
			}
		}
		
		ufo.transform.position = newPos;

		// At most one popup opens per frame and only when none is showing, in the order friend,
		// booster, skill, stage. Each field is cleared once it is shown, so the next one waits
		// until HidePopups clears myShowingMsgPopup.
		if(myUnlockFriend != SpecialEventsList.FriendIdx.None && !myShowingMsgPopup)
		{
			windowPopup.SetPopup(myUnlockFriend);
			ShowPopupWindow();
			
			myUnlockFriend = SpecialEventsList.FriendIdx.None;
		}
		else if (myUnlockBooster != SpecialEventsList.BoosterIdx.None && !myShowingMsgPopup)
		{
			windowPopup.SetPopup(myUnlockBooster);
			ShowPopupWindow();
			
			myUnlockBooster = SpecialEventsList.BoosterIdx.None;
		}
		else if (myUnlockSkill != SpecialEventsList.SkillIdx.None && !myShowingMsgPopup)
		{
			windowPopup.SetPopup(myUnlockSkill);
			ShowPopupWindow();

			myUnlockSkill = SpecialEventsList.SkillIdx.None;
		}
		else if (myNewEnv > 0 && !myShowingMsgPopup)
		{
			windowPopup.SetPopupStage(myNewEnv);
			ShowPopupWindow();

			myNewEnv = -1;
		}
	}

	/// <summary>
	/// Only the friend, booster and skill fields are checked; a pending stage popup in myNewEnv is
	/// not counted.
	/// </summary>
	public bool HasPopups() {
		return (myUnlockFriend != SpecialEventsList.FriendIdx.None) || (myUnlockBooster != SpecialEventsList.BoosterIdx.None) || (myUnlockSkill != SpecialEventsList.SkillIdx.None);
	}
	
	/// <summary>
	/// Draws the blur overlay while this component is registered on layer 1 by a popup or the skill
	/// window.
	/// </summary>
	public override void Draw ()
	{
		// draw blur overlay
		GUI.DrawTexture(rect, overlayTexture);
	}
	
	/// <summary>
	/// The overlay is added only for the first popup of a batch; HidePopups compares the counters
	/// to remove it after the last one.
	/// </summary>
	private void ShowPopupWindow() {
		if (audio.volume > 0) 
			audio.PlayOneShot(sfxNewUnlocked);
		
		GUIManager.Instance.SetLayerEnabled(0, false);
		GUIManager.Instance.SetLayerEnabled(1, true);
		
		windowPopup.SendMessage("SlideIn");

		if (myShowPopupCounter == 0)
			GUIManager.Instance.Add(this, 1);
		GUIManager.Instance.Add(windowPopup, 1);

		myShowPopupCounter++;
		myShowingMsgPopup = true;
	}
	
	private void HidePopupsInstant() {
		GUIManager.Instance.SetLayerEnabled(0, true);
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.SetLayerEnabled(2, false);
		GUIManager.Instance.SetLayerEnabled(3, false);
		GUIManager.Instance.SetLayerEnabled(4, false);
		GUIManager.Instance.Remove(btsWindow, 1);
		GUIManager.Instance.Remove(windowPopup, 1);
		
		myShowingMsgPopup = false;
		myShowingSkillSelect = false;
	}
	
	/// <summary>
	/// Layer 1 is disabled during the 0.9 s slide-out. After the last queued popup, the overlay is
	/// removed and layer 0 is enabled again. The window is removed 0.5 s later.
	/// </summary>
	private IEnumerator HidePopups () {
		GUIManager.Instance.SetLayerEnabled(1, false);
		
		windowPopup.SendMessage("SlideOut");
		yield return new WaitForSeconds(0.9f);
		
		myShowingMsgPopup = false;
		
		if (myShowPopupCounter == myPopupCounter)
		{
			GUIManager.Instance.Remove(this, 1);

			GUIManager.Instance.SetLayerEnabled(0, true);
		}

		yield return new WaitForSeconds(0.5f);
		GUIManager.Instance.Remove(windowPopup, 1);
	}

	/// <summary>
	/// With no boosters and no skills there is nothing to choose, so the level starts directly.
	/// </summary>
	private void ShowSkillSelect() {
		// safety check
		if (PlayerPrefsManager.boosters == 0 && PlayerPrefsManager.skills == 0)
		{
			StartCoroutine(StartLevel());
			return;
		}
		
		GUIManager.Instance.SetLayerEnabled(0, false);
		GUIManager.Instance.SetLayerEnabled(1, true);
		
		btsWindow.SendMessage("SlideIn");
		
		GUIManager.Instance.Add(this, 1);
		GUIManager.Instance.Add(btsWindow, 1);
		
		myShowingSkillSelect = true;
	}
	
	private IEnumerator HideSkillSelect () {
		GUIManager.Instance.SetLayerEnabled(1, false);
		
		btsWindow.SendMessage("SlideOut");
		yield return new WaitForSeconds(1f);
		
		myShowingSkillSelect = false;
	
		GUIManager.Instance.Remove(this, 1);
		GUIManager.Instance.Remove(btsWindow, 1);

		GUIManager.Instance.SetLayerEnabled(0, true);
	}

	private void ShowMessagePopup() {
		GUIManager.Instance.SetLayerEnabled(0, false);
		GUIManager.Instance.SetLayerEnabled(1, true);
		
		GUIManager.Instance.Add(errorPopup, 1);
	}
	
	private void HideMessagePopup () {
		GUIManager.Instance.SetLayerEnabled(0, true);
		GUIManager.Instance.SetLayerEnabled(1, false);

		GUIManager.Instance.Remove(errorPopup, 1);
	}
	
	/// <summary>
	/// A set bit means unlocked. For example, index 2 with set 0b0101 gives 4 &amp; 5 = 4, so it is
	/// unlocked; index 1 gives 2 &amp; 5 = 0, so it is locked.
	/// </summary>
	private bool IsSetLocked(int index, int set) {
		int tempPos = 1 << index;
		
		if ((tempPos & set) > 0)
			return false;
		else
			return true;
	}
	
	/// <summary>
	/// Each env's group starts at bit LEVELS_PER_ENV * i and is masked with 0xF. For example, with
	/// a stride of 4 and Levels = 0x31, env bits 0 and 1 are set, and CurrentEnv 2 gives (0x31
	/// &gt;&gt; 4) &amp; 0xF = 3, so levels 1 and 2 are unlocked.
	/// </summary>
	private void LoadSaveData() {
		int UnlockBitmask = PlayerPrefsManager.Levels;
		
		// get env lock
		myUnlockedEnv = 0;
		for (int i = 0; i < PlayerPrefsManager.MAX_ENV; i++) {
			int envMask = 0xF << (PlayerPrefsManager.LEVELS_PER_ENV * i);
			
			if ((envMask & UnlockBitmask) > 0)
				myUnlockedEnv |= 1 << i;
		}
		
		// get level lock
		myUnlockedLevel = (UnlockBitmask >> (PlayerPrefsManager.CurrentEnv - 1) * PlayerPrefsManager.LEVELS_PER_ENV) & 0xF;
	}
	
	/// <summary>
	/// Only renderers are toggled; the portal objects themselves stay active.
	/// </summary>
	private void SetPortal(int aIdx, bool aIsEnabled) {
		Renderer[] myRenderers = portal[aIdx].GetComponentsInChildren<Renderer>();
		foreach(Renderer r in myRenderers) {
			r.enabled = aIsEnabled;
		}
	}
	
	private void PlayUnlockPortalFX() {
		portalUnlockFx.renderer.enabled = true;
		portalUnlockFx.GetComponent<PlaneSpriteAnimator>().Play();
		
		myDelayTimer = myPortalFxTime;

		if (audio.volume > 0) 
			audio.PlayOneShot(sfxLevelUnlocked);
		
		myNewPortalUnlockFlag = true;
	}
	
	/// <summary>
	/// Waits for the world bar animation, then steps convAmount through 0, 25, 50 and so on up to
	/// the new amount. The loop is skipped when the old and new amounts are equal. For example, a
	/// new amount of 75 runs four steps, with sound from 25 on. Earlier steps are redone, but
	/// ConvertPortion leaves renderers that already match alone.
	/// </summary>
	private IEnumerator PlayConversionFX(int aLevel) {
		myIsPlayingConversion = true;

		GUIManager.Instance.SetLayerEnabled(0, false);
		myControlEnabled = false;
		
		BGM.Instance.Stop();
		
		worldBar.StartAnimation();
		
		while (worldBar.IsAnimating()) {
			yield return 0;
		}

		for (int convAmount = 0; convAmount <= PlayerPrefsManager.GetConversionNewAmount()
			&& PlayerPrefsManager.GetConversionOldAmount() != PlayerPrefsManager.GetConversionNewAmount(); convAmount += 25) {
			// play sfx
			if (convAmount > 0 && sfxConvert.Count > 0) {
				int idx = Random.Range(0, sfxConvert.Count);
				if (audio.volume > 0) 
					audio.PlayOneShot(sfxConvert[idx]);
			}
		
			yield return StartCoroutine(ConvertPortion(aLevel, convAmount, "2D", false));
			
			yield return StartCoroutine(ConvertPortion(aLevel, convAmount, "3D", true));
	
			yield return new WaitForSeconds(myConversionTime);
		}
		
		yield return new WaitForSeconds(myConversionDelayTime);
		
		// Completion is compared with exactly 100 here, while Start uses at least 100.
		if (PlayerPrefsManager.GetTotalCompletion() == 100 && PlayerPrefsManager.IsBossDefeated()) {
			yield return StartCoroutine(PlayWorldConversionFX());
		}
		
		// Clearing DoConvert and saving stops the animation from replaying on the next visit.
		PlayerPrefsManager.DoConvert = 0;
		PlayerPrefsManager.SaveToPlayerPrefs();
		
		// When all three envs are complete and the boss is defeated, the game goes to the ending
		// scene and input stays locked. Otherwise input and layer 0 come back.
		if (PlayerPrefsManager.GetTotalCompletion(0) == 100 && PlayerPrefsManager.GetTotalCompletion(1) == 100
			&& PlayerPrefsManager.GetTotalCompletion(2) == 100 && PlayerPrefsManager.IsBossDefeated()) {
				ExitScreen();
				yield return new WaitForSeconds(2f);
				Application.LoadLevel("Ending2");
		}
		else {
			myControlEnabled = true;
			GUIManager.Instance.SetLayerEnabled(0, true);
			myIsPlayingConversion = false;
		}
	}
	
	/// <summary>
	/// Finds the object named by the progress path plus "2D" or "3D". It yields one frame per
	/// renderer it changes, so pieces switch one after another, each with its own particles.
	/// </summary>
	private IEnumerator ConvertPortion(int level, int convAmount, string dimension, bool isEnable) {
		string pathName = ProgressManager.GetPath((ProgressManager.Level)(level-1), convAmount);
		GameObject go = GameObject.Find(pathName + dimension);
		
		if (go == null) {
			print("Cannot find anything to convert.");
			yield break;
		}
		
		Renderer[] rs = go.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rs) {
			if (r.enabled != isEnable) {
				Instantiate(conversionParticles, r.transform.position, Quaternion.identity);
				r.enabled = isEnable;
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// The full 3D world is swapped in during the 2 s white-out. Emission stops 3 s after the
	/// white-in, and the particle object is destroyed 3 s after that.
	/// </summary>
	private IEnumerator PlayWorldConversionFX() {
		if (audio.volume > 0) 
			audio.PlayOneShot(sfxLevelConvert);
		
		GameObject go = (GameObject)Instantiate(worldConversionParticles, Vector3.zero, Quaternion.identity);
		
		Camera.main.SendMessage("WhiteOut", 1f);
		yield return new WaitForSeconds(2f);
		
		ProgressManager.Enable3D(ProgressManager.Level.All, 100);
		
		foreach (GameObject flyBy in flyByObject3D)
			flyBy.active = true;
		
		Camera.main.SendMessage("WhiteIn", 1f);
		
		yield return new WaitForSeconds(3f);
		
		go.GetComponent<ParticleEmitter>().emit = false;
		yield return new WaitForSeconds(3f);
		
		Destroy(go);
	}
	
	/// <summary>
	/// Queues the popups for the saved unlock, then clears HasNew and the unlock indices so this
	/// runs only once. The stage popup is queued only when the unlock belongs to a different env
	/// than the current one.
	/// </summary>
	private void StartUnlockPopups() {
		if (!PlayerPrefsManager.HasNew) return;
		
		int env = PlayerPrefsManager.UnlockEnv;
		int lvl = PlayerPrefsManager.UnlockLvl;
		
		myPopupCounter = 0;
		myShowPopupCounter = 0;
		
		if (PlayerPrefsManager.CurrentEnv != env)
		{
			myNewEnv = env - 1;
			myPopupCounter++;
		}
		
		myUnlockFriend = SpecialEventsList.FriendUnlockedFor(env, lvl);
		myUnlockBooster = SpecialEventsList.BoosterUnlockedFor(env, lvl);
		myUnlockSkill = SpecialEventsList.SkillUnlockedFor(env, lvl);
		
		if (myUnlockFriend != SpecialEventsList.FriendIdx.None)
			myPopupCounter++;
		if (myUnlockBooster != SpecialEventsList.BoosterIdx.None)
			myPopupCounter++;
		if (myUnlockSkill != SpecialEventsList.SkillIdx.None)
			myPopupCounter++;
		
		PlayerPrefsManager.HasNew = false;
		PlayerPrefsManager.UnlockEnv = -1;
		PlayerPrefsManager.UnlockLvl = -1;
		
		myControlEnabled = true;

		AddGoIcon();
	}
	
	/// <summary>
	/// The flag stops the icon and tooltip from being added twice, since both Update and
	/// StartUnlockPopups call this.
	/// </summary>
	private void AddGoIcon() {
		if (!myGoIconAdded) {
			GUIManager.Instance.Add(iconGo, 0);
			GUIManager.Instance.Add(toolTip, 0);
	
			myGoIconAdded = true;
		}
	}
	
	/// <summary>
	/// Does nothing unless PlayUnlockPortalFX ran first. The 1 s open delay then goes through
	/// Update again, and that second call is a no-op.
	/// </summary>
	private void UnlockNewPortal() {
		if (myNewPortalUnlockFlag) {
			buttonLevel[PlayerPrefsManager.HasNewLevel - 1].isLocked = false;
			
			SetPortal(PlayerPrefsManager.HasNewLevel - 1, true);
			Instantiate(portalUnlockParticles, portal[PlayerPrefsManager.HasNewLevel - 1].transform.position, Quaternion.identity);
			
			myDelayTimer = myPortalOpenDelayTime;
			
			newHintMain.gameObject.active = true;
			
			myNewPortalUnlockFlag = false;
			
			PlayerPrefsManager.HasNewLevel = -1;
		}
	}
	
	/// <summary>
	/// Saves the window's selections before leaving. A level whose number is a multiple of
	/// LEVELS_PER_ENV is the boss level and goes to the cutscene while the boss is undefeated.
	/// </summary>
	private IEnumerator StartLevel() {
		PlayerPrefsManager.tokenLastUsed = btsWindow.tokenSelectedIndex;
		PlayerPrefsManager.boosterLastUsed = btsWindow.boosterSelectedIndex;
		PlayerPrefsManager.SaveToPlayerPrefs();
		
		ExitScreen();
		yield return new WaitForSeconds(2f);
		
		if (PlayerPrefsManager.CurrentLevel % PlayerPrefsManager.LEVELS_PER_ENV == 0 && !PlayerPrefsManager.IsBossDefeated()) { // boss level
			BGM.Instance.StopAndDestroy();
			Application.LoadLevel("Cutscene");
		}
		else { // normal level
			Application.LoadLevel("LevelTransition");
		}
	}
	
	/// <summary>
	/// The zero env and level set here are read by Awake on the next visit to this screen and
	/// replaced with 1.
	/// </summary>
	private IEnumerator StartTutorial() {
		yield return StartCoroutine(HideSkillSelect());

		PlayerPrefsManager.tokenLastUsed = -1;
		PlayerPrefsManager.boosterLastUsed = -1;
		PlayerPrefsManager.CurrentEnv = 0;
		PlayerPrefsManager.CurrentLevel = 0;
		PlayerPrefsManager.justStartedNew = false;
		
		ExitScreen();
		yield return new WaitForSeconds(2f);
		
		Application.LoadLevel("LevelTransition");
	}
	
	/// <summary>
	/// CurrentEnv must be updated before GetCurrLvlSelectionName is called, because the scene to
	/// load comes from it.
	/// </summary>
	private IEnumerator LoadOtherEnv(int idx) {
		buttonEnv[PlayerPrefsManager.CurrentEnv-1].clicked = false;
		
		PlayerPrefsManager.CurrentEnv = idx+1;
		PlayerPrefsManager.CurrentLevel = 1;
		buttonEnv[idx].clicked = true;

		PlayerPrefsManager.HasNewLevel = -1;
		
		ExitScreen();
		yield return new WaitForSeconds(2f);
		
		Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
	}
	
	private IEnumerator ExitToMain() {
		ExitScreen();
		yield return new WaitForSeconds(2f);
		
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Resetting HasNewLevel drops any pending portal unlock when leaving; the fade lasts 1.5 s of
	/// the callers' 2 s wait.
	/// </summary>
	private void ExitScreen() {
		PlayerPrefsManager.HasNewLevel = -1;
		
		myControlEnabled = false;
		GUIManager.Instance.SetLayerEnabled(0, false);
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.SetLayerEnabled(2, false);
		GUIManager.Instance.SetLayerEnabled(3, false);
		GUIManager.Instance.SetLayerEnabled(4, false);

		Camera.main.SendMessage("FadeOut", 1.5f);
	}
}
