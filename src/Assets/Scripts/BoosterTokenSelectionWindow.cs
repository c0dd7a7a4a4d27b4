/*
 * Shows an equip window where the player picks one of four boosters and one of four tokens. Start
 * centers the window and fills in the localized texts, description lists, lock states and "new"
 * hints. While the window is enabled, ButtonClickedMessage clicks arrive through Messenger and
 * keep a single selection in each group. Draw shows the tooltip of a hovered unlocked button, then
 * draws every registered component inside the window rect.
 */
using UnityEngine;
using System.Collections.Generic;


public class BoosterTokenSelectionWindow : CustomGUIComponent 
{
	public ToggleImageButton[] boosters = new ToggleImageButton[4];
	public ToggleImageButton[] tokens = new ToggleImageButton[4];
	public Texture2D windowBackground;
	public GUIAnimatedSprite[] newHints = new GUIAnimatedSprite[2];

	public ImageButton buttonCancel;
	public ImageButton buttonStart;
	public TextLabel windowTitle;
	public TextLabel boosterLabel;
	public TextLabel tokenLabel;
	public TextLabel boosterDescription;
	public TextLabel tokenDescription;
	public Texture2D overlayTexture;

	public BoosterTokenTooltip[] tooltips;

	/// <summary>
	/// The centered rect captured in Start, which SlideIn moves the window back to.
	/// </summary>
	private Rect myOriginalRect;
	/// <summary>
	/// Draw walks this list in insertion order, so components added later (the tooltips come last)
	/// are drawn on top.
	/// </summary>
	private List<CustomGUIComponent> myComponents = new List<CustomGUIComponent> ();

	/// <summary>
	/// -1 means nothing is selected; the prev copies let OnButtonClicked tell a new selection from
	/// a repeat click on the selected button.
	/// </summary>
	private int myTokenIndex = -1;
	private int myPrevTokenIndex = -1;
	private int myBoosterIndex = -1;
	private int myPrevBoosterIndex = -1;
	/// <summary>
	/// Indexed by button index, so the order of the Add calls in InitComponents must match the
	/// order of the boosters and tokens arrays.
	/// </summary>
	private List<string> myBoosterDescriptions = new List<string>();
	private List<string> myTokenDescriptions = new List<string>();
	private List<string> myTooltipDescriptions = new List<string>();

	/// <summary>
	/// Stays -1 until a booster has been chosen.
	/// </summary>
	public int boosterSelectedIndex{
		get{
			return myBoosterIndex;
		}
	}

	public int tokenSelectedIndex{
		get{
			return myTokenIndex;
		}
	}


	void OnEnable()
	{
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnDisable()
	{
		Messenger.Remove (typeof(ButtonClickedMessage), OnButtonClicked);
	}

	void OnButtonClicked(Message message)
	{
		// Every click runs both the booster and the token section; if the source is in neither
		// group, the indices stay the same and the else branches only reassert the current
		// selection.
		ButtonClickedMessage bm = (ButtonClickedMessage) message;

		for( int i=0; i<boosters.Length; i++)
		{
			if( bm.source == boosters[i])
			{
				myBoosterIndex = i;
				boosterDescription.text = myBoosterDescriptions[myBoosterIndex];
				break;
			}
		}

		// Example: booster 2 is selected and the player clicks booster 0, so index 0 differs from
		// prev 2, buttons 1, 2 and 3 are cleared, and prev becomes 0.
		if( myBoosterIndex != myPrevBoosterIndex)
		{
			for( int i=0;i<boosters.Length; i++)
			{
				// deselect all others if the new selected is different from the previous one
				if( i != myBoosterIndex)
				{
					boosters[i].clicked = false;
				}
			}
			myPrevBoosterIndex = myBoosterIndex;
		}
		else
		{
			// If the clicked button is the one already selected, keep it selected
			if( myBoosterIndex >= 0 && !boosters[myBoosterIndex].clicked)
			{
				boosters[myBoosterIndex].clicked = true;
			}
		}


		for( int i=0; i<tokens.Length; i++)
		{
			if( bm.source == tokens[i])
			{
				myTokenIndex = i;
				tokenDescription.text = myTokenDescriptions[myTokenIndex];
				break;
			}
		}

		if( myTokenIndex != myPrevTokenIndex)
		{
			for( int i=0;i<tokens.Length; i++)
			{
				// deselect all others
				if( i != myTokenIndex)
				{
					tokens[i].clicked = false;
				}
			}
			myPrevTokenIndex = myTokenIndex;
		}
		else
		{
			// If the clicked button is the one already selected, keep it selected
			if( myTokenIndex >= 0 && !tokens[myTokenIndex].clicked)
			{
				tokens[myTokenIndex].clicked = true;
			}
		}


	}

	// Use this for initialization
	void Start () 
	{	
		// Recenters using the current width and height, replacing the position set in the
		// inspector.
		rect = GUIManager.GetCenterRectForDimension(rect.width, rect.height);
		myOriginalRect = rect;

		// setup text for buttons
		buttonCancel.text = Localization.GetTranslation("MENU_BTN_CANCEL");
		buttonStart.text = Localization.GetTranslation("MENU_BTN_START_MISSION");

		InitComponents ();
	}

	void InitComponents()
	{
		// The order of these calls sets the draw order in Draw.
		AddComponent (buttonCancel);
		AddComponent (buttonStart);
		AddComponent (windowTitle);
		AddComponent (boosterLabel);
		AddComponent (tokenLabel);
		AddComponent (boosterDescription);
		AddComponent (tokenDescription);

		myBoosterDescriptions.Add( Localization.GetTranslation("ABILITY_NAME_SPEED"));
		myBoosterDescriptions.Add( Localization.GetTranslation("ABILITY_NAME_ATTACK"));
		myBoosterDescriptions.Add( Localization.GetTranslation("ABILITY_NAME_SHIELD"));
		myBoosterDescriptions.Add( Localization.GetTranslation("ABILITY_NAME_HEALFRIENDS"));

		myTokenDescriptions.Add( Localization.GetTranslation("POWERUP_NAME_FIREBLAST"));
		myTokenDescriptions.Add( Localization.GetTranslation("POWERUP_NAME_WILDCARD"));
		myTokenDescriptions.Add( Localization.GetTranslation("POWERUP_NAME_INFINITE"));
		myTokenDescriptions.Add( Localization.GetTranslation("POWERUP_NAME_SLOW"));

		// The first four tooltip texts belong to tokens and the next four to boosters, matching
		// tooltips[i] and tooltips[i+4] in Draw.
		myTooltipDescriptions.Add( Localization.GetTranslation("POWERUP_DESC_FIREBLAST"));
		myTooltipDescriptions.Add( Localization.GetTranslation("POWERUP_DESC_WILDCARD"));
		myTooltipDescriptions.Add( Localization.GetTranslation("POWERUP_DESC_INFINITE"));
		myTooltipDescriptions.Add( Localization.GetTranslation("POWERUP_DESC_SLOW"));

		myTooltipDescriptions.Add( Localization.GetTranslation("ABILITY_DESC_SPEED"));
		myTooltipDescriptions.Add( Localization.GetTranslation("ABILITY_DESC_ATTACK"));
		myTooltipDescriptions.Add( Localization.GetTranslation("ABILITY_DESC_SHIELD"));
		myTooltipDescriptions.Add( Localization.GetTranslation("ABILITY_DESC_HEALFRIENDS"));

		windowTitle.text = Localization.GetTranslation("LVL_SEL_EQUIP");
		boosterLabel.text = Localization.GetTranslation("COMMON_ABILITY");
		tokenLabel.text = Localization.GetTranslation ("COMMON_POWERUP");

		for( int i=0; i<boosters.Length; i++)
		{
			AddComponent(boosters[i]);
		}

		for( int i=0; i<tokens.Length; i++)
		{
			AddComponent(tokens[i]);
		}

		for( int i=0; i<newHints.Length; i++)
		{
			AddComponent(newHints[i]);
			// The hints stay hidden unless a new unlocked item is found below.
			newHints[i].gameObject.active = false;
		}

		for( int i=0; i<boosters.Length; i++)
		{
			boosters[i].isLocked = PlayerPrefsManager.IsBoosterLockedAtIndex(i);
			// only display new icon if the booster is unlocked
			if( boosters[i].isLocked == false)
			{
				bool isNew = PlayerPrefsManager.IsBoosterNewAtIndex(i);
				if( isNew == true)
				{
					// Places the hint 80 right of and 50 above the button's corner. Each group has
					// only one hint, so if several items are new, the last one in loop order gets
					// it, while every one of them has its new flag cleared.
					float offsetX = boosters[i].rect.x + 80;
					float offsetY = boosters[i].rect.y - 50;
					newHints[1].SetPosition( offsetX, offsetY);
					newHints[1].gameObject.active = true;

					// Clearing the flag means the hint appears only the first time Start runs
					// after the item became new.
					PlayerPrefsManager.SetBoosterNewAtIndex(i, false);
				}
			}
		}

		for( int i=0; i<tokens.Length; i++)
		{
			tokens[i].isLocked = PlayerPrefsManager.IsTokenLockedAtIndex(i);
			// only display new icon if the token is unlocked
			if( tokens[i].isLocked == false)
			{
				bool isNew = PlayerPrefsManager.IsTokenNewAtIndex(i);
				if( isNew == true)
				{
					float offsetX = tokens[i].rect.x + 80;
					float offsetY = tokens[i].rect.y - 50;
					newHints[0].SetPosition(offsetX, offsetY);
					newHints[0].gameObject.active = true;

					PlayerPrefsManager.SetTokenNewAtIndex(i, false);
				}
			}
		}

		// In default selected the top most selection
		for( int i=0; i<boosters.Length; i++)
		{
			// Only index 0 is acted on; a locked first button leaves the selection at -1.
			if( i == 0)
			{
				if( boosters[i].isLocked == false)
				{
					new ButtonClickedMessage(boosters[i]);
				}
			}
		}
		
		for( int i=0; i<tokens.Length; i++)
		{
			if( i == 0)
			{
				if( tokens[i].isLocked == false)
				{
					new ButtonClickedMessage(tokens[i]);
				}
			}
		}

		// init tooltips
		for( int i=0; i<tooltips.Length; i++)
		{
			AddComponent(tooltips[i]);
			// Tooltip i gets description i, so the tooltips array must use the same
			// token-then-booster order.
			tooltips[i].text.text = myTooltipDescriptions[i];
		}
	}

	public void AddComponent( CustomGUIComponent component)
	{
		if( component != null)
		{
			myComponents.Add(component);
		}
	}

	void SlideIn()
	{
		Rect start = myOriginalRect;
		// Puts the window just above the top edge (y = -height). SendMessage then invokes Move on
		// this GameObject's scripts, with the original position as the target.
		start.y = -rect.height;
		rect = start;
		SendMessage("Move", new Vector2(myOriginalRect.x,  myOriginalRect.y));
	}
	
	void SlideOut()
	{
		Rect end = rect;
		// The target is 50 past the default screen height, which is fully off the bottom.
		end.y = GUIX.DefaultScreenHeight + 50;
		SendMessage("Move", new Vector2(end.x,  end.y));
	}

	public override void Draw ()
	{
		GUI.DrawTexture(rect, windowBackground);

		for (int i=0; i<tokens.Length; i++)
		{
			// Visibility is recomputed on every Draw, so a tooltip hides as soon as the hover
			// ends, and locked buttons never show one.
			tooltips[i].visible = false;

			if( tokens[i].isLocked == false && tokens[i].hovered)
			{
				tooltips[i].visible = true;
			}
		}

		for (int i=0; i<boosters.Length; i++)
		{
			tooltips[i+4].visible = false;

			if( boosters[i].isLocked == false && boosters[i].hovered)
			{
				tooltips[i+4].visible = true;
			}
		}

		// The group makes each component's rect relative to the window's top-left corner.
		GUI.BeginGroup (rect);
		{
			foreach( IDrawable drawable in myComponents)
			{
				drawable.Draw();
			}
		}
		GUI.EndGroup ();	
	}
}
