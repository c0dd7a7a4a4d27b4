/*
 * A sliding GUI window that announces a newly unlocked friend, ability, power-up or stage. A
 * SetPopup overload or SetPopupStage fills in the title, the description and the icon with its
 * placement. Draw then paints the window, its child widgets, that icon and two lock graphics.
 * SlideIn and SlideOut send a Move message to the object's components, which include a required
 * GUIStuffMover, and IsAnimating reports that mover's state. Start sets the window texture, the
 * widget list and the mover reference, so Draw and IsAnimating depend on it having run.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(GUIStuffMover))]
public class UnlockPopup : CustomGUIComponent
{
	private const string FRIEND_PREFIX 		= "FRIEND";
	private const string ABILITY_PREFIX 	= "ABILITY";
	private const string POWERUP_PREFIX 	= "POWERUP";
	private const string NAME_PREFIX 		= "NAME";
	private const string DESC_PREFIX 		= "DESC";
		
	
	private readonly string[] ABILITY_NAME = new string[] {
		"SPEED",
		"ATTACK",
		"SHIELD",
		"HEALFRIENDS"
	};
	
	private readonly string[] POWERUP_NAME = new string[] {
		"FIREBLAST",
		"WILDCARD",
		"INFINITE",
		"SLOW",
	};
	
	private readonly string[] FRIEND_NAME = new string[] {
		"COW",
		"CAT",
		"MONKEY",
		"BEAR"
	};
	
	
	
	
	
	 
	public Texture2D window;
	public Texture2D lockGraphic;
	
	public List<Texture2D> friendIcon = new List<Texture2D>();
	public List<Texture2D> boosterIcon = new List<Texture2D>();
	public List<Texture2D> skillIcon = new List<Texture2D>();
	public List<Texture2D> stageIcon = new List<Texture2D>();
	
	public ImageButton buttonPopupOk;
	public ImageButton buttonHelp;

	public TextLabel textDescription;
	public TextLabel textTitle;
	public TextLabel textHelpHint;
	
	public Texture2D overlayTexture;
	
	// common rects
	public Rect inventoryRect;
	public Rect stageRect;
	public Rect lockRectLeft;
	public Rect lockRectRight;
	
	private Texture2D myWindowToDraw;
	private Texture2D myIconToDraw;
	private Rect myIconRect;
	private Rect myOriginalRect;
	private List<CustomGUIComponent> myComponents = new List<CustomGUIComponent>();
	private GUIStuffMover myGUIMover;
	
	
	
	private void OnEnable()
	{
		// Listening on enable and removing the same handler on disable keeps a disabled popup from
		// reacting to clicks.
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	
	private void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	
	private void OnButtonClicked(Message message)
	{
		ButtonClickedMessage msg = (ButtonClickedMessage)message;

		if(msg.source == buttonHelp)
		{
			// Only the help button is acted on here; clicks from the OK button or any other source
			// fall through.
			new HelpUIShowMessage(HelpDialog.ENCYCLOPEDIA);
		}
	}

	
	void Start ()
	{
		// The order of this list is the order used in Draw, so later widgets paint over earlier
		// ones.
		myComponents.Add(textDescription);
		myComponents.Add(textTitle);
		myComponents.Add(textHelpHint);
		myComponents.Add(buttonPopupOk);
		myComponents.Add(buttonHelp);

		myWindowToDraw = window;
		myOriginalRect = rect;
		myGUIMover = GetComponent<GUIStuffMover>();

		textHelpHint.text = "< " + Localization.GetTranslation("COMMON_USE_HELP_HINT");
		buttonPopupOk.text = Localization.GetTranslation("MENU_BTN_OK");
	}
	
	public override void Draw()
	{
		GUI.DrawTexture(rect, myWindowToDraw);
		
		
		// Everything drawn inside the group uses coordinates relative to the window, including the
		// icon and lock rects.
		GUI.BeginGroup(rect);
				
		foreach(IDrawable drawable in myComponents)
		{
			drawable.Draw();
		}
		
		if(myIconToDraw != null)
		{
			GUI.DrawTexture(myIconRect, myIconToDraw);
		}

		GUI.DrawTexture(lockRectLeft, lockGraphic);
		GUI.DrawTexture(lockRectRight, lockGraphic);

		GUI.EndGroup();
	}
	
	private void SlideIn()
	{
		Rect originalRect = myOriginalRect;
		// The window is placed one full height above the top edge, so the move toward the stored
		// home position starts off screen.
		_rect.y = -rect.height;
		SendMessage("Move", new Vector2(originalRect.x, originalRect.y));
	}
	
	private void SlideOut()
	{
		Rect targetRect = rect;
		targetRect.y = GUIX.DefaultScreenHeight + 50;
		SendMessage("Move", new Vector2(targetRect.x, targetRect.y));
	}
	
	public void SetDescription(string text)
	{
		textDescription._text = text;
	}
	
	public void SetTitle(string text)
	{
		textTitle._text = text;
	}

	public void SetPopup(SpecialEventsList.FriendIdx aFriend) {
		if(aFriend == SpecialEventsList.FriendIdx.None) {
			return;
		}
		// The enum value indexes both friendIcon and FRIEND_NAME, so their orders must match: Cat
		// is 1, which gives friendIcon[1] and the key FRIEND_NAME_CAT. None returns earlier
		// because -1 would be out of range.
		int index = (int)aFriend;
		
		SetTitle(Localization.GetTranslation("FRIEND_NEW") + "!");
		SetToInventoryGUI(friendIcon[index]);
		textDescription._text = Localization.GetTranslation("FRIEND_NAME_" + FRIEND_NAME[index]) + "!";
		textDescription._text += "\n\n";
		textDescription._text += Localization.GetTranslation("FRIEND_DESC_" + FRIEND_NAME[index]);
	}
	
	public void SetPopup(SpecialEventsList.BoosterIdx aBooster) {
		if(aBooster == SpecialEventsList.BoosterIdx.None) {
			return;
		}
		int index = (int)aBooster;
		
		SetTitle(Localization.GetTranslation("ABILITY_NEW") + "!");
		// Boosters are worded through ABILITY keys, so HealFriend (3) gives
		// ABILITY_NAME_HEALFRIENDS.
		SetToInventoryGUI(boosterIcon[index]);
		textDescription._text = Localization.GetTranslation("ABILITY_NAME_" + ABILITY_NAME[index]) + "!";
		textDescription._text += "\n\n";
		textDescription._text += Localization.GetTranslation("ABILITY_DESC_" + ABILITY_NAME[index]) + ".";
	}
	
	public void SetPopup(SpecialEventsList.SkillIdx aSkill) {
		if(aSkill == SpecialEventsList.SkillIdx.None) {
			return;
		}
		int index = (int)aSkill;
		
		SetTitle(Localization.GetTranslation("POWERUP_NEW") + "!");
		SetToInventoryGUI(skillIcon[index]);
		textDescription._text = Localization.GetTranslation("POWERUP_NAME_" + POWERUP_NAME[index]) + "!";
		textDescription._text += "\n\n";
		textDescription._text += Localization.GetTranslation("POWERUP_DESC_" + POWERUP_NAME[index]) + ".";
	}

	/// <summary>
	/// Is this popup currently animating
	/// </summary>
	/// <returns></returns>
	public bool IsAnimating()
	{
		return myGUIMover.IsAnimating();
	}

	public void SetPopupStage(int aEnv) {
		// aEnv is zero-based for the icon list but the text key is one-based, so 0 shows
		// stageIcon[0] with ENV_NAME_1.
		SetToStageGUI(stageIcon[aEnv]);
		
		SetTitle(Localization.GetTranslation("ENV_NEW"));
		SetDescription(Localization.GetTranslation("ENV_NAME_" + (aEnv+1).ToString()) + "!");
	}
	
	private void SetToInventoryGUI(Texture2D aIcon) {
		myIconRect = inventoryRect;
		myIconToDraw = aIcon;
	}
	
	private void SetToStageGUI(Texture2D aIcon) {
		myIconRect = stageRect;
		myIconToDraw = aIcon;
	}
}
