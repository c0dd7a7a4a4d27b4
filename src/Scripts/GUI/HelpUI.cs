/*
 * Runs a single full-screen help screen where entry buttons pick a topic and prev and next step
 * through its pages of images and text labels. Messages drive it: a show message saves which GUI
 * layers were on as a bitmask, turns them all off and puts this screen on the requested layer, and
 * a hide message restores the saved layers. Start fills in translated labels and opens the first
 * entry; Draw renders the current entry's current page each frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so its lists of labels and sprites can be filled in the inspector.
/// </summary>
[System.Serializable]
public class HelpTopicPage
{
	public List<TextLabel> textBox = new List<TextLabel>();
	public List<GUIStaticSprite> image = new List<GUIStaticSprite>();
}

public class HelpTopicEntry : MonoBehaviour
{
	public string entryName;
	public List<HelpTopicPage> page = new List<HelpTopicPage>();
	
	// Use this for initialization
	void Start () {
		foreach (HelpTopicPage currPage in page){
			foreach (TextLabel currText in currPage.textBox){
				// Replaces each label's text with its translation once at Start, so the inspector
				// text acts as a lookup key.
				currText.text = Localization.GetTranslation(currText.text);
			}
		}
	}
}

public class HelpUI : CustomGUIComponent {
	
	#region Instance
    private static HelpUI instance;
    
    void Awake()
    {
        // A second copy disables its whole hierarchy and skips Init, leaving the first instance in
        // charge.
        if(instance != null)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }
            
        instance = this;

        Init();
    }
    
    public static HelpUI Instance
    {
        get
        {
            if(instance == null){
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
        }
    }
	
	public void OnApplicationQuit()
	{
		// Cleared on quit so the static reference does not outlive the application.
		instance = null;
	}
	#endregion
	
	public Texture2D overlayTexture;
	
	public Texture2D topicBase;
	public TextLabel slidesBase;
	
	public Texture2D deco;
	
	public TextLabel title;
	public TextLabel topicBattlefield;
	public TextLabel topicPuzzle;
	public TextLabel topicMisc;
	
	public Rect topicBaseRect;
	public Rect pageImageRect;
	public Rect decoRect;
	
	public ImageButton prevButton;
	public ImageButton nextButton;
	public ImageButton backButton;
	
	public List<ImageButton> entryButton = new List<ImageButton>();
	
	/// <summary>
	/// The fixed widgets Draw renders each frame; Init fills it once.
	/// </summary>
	List<CustomGUIComponent> myComponents = new List<CustomGUIComponent>();
	public List<HelpTopicEntry> entry = new List<HelpTopicEntry>();
	
	/// <summary>
	/// Indexes into entry and that entry's page list; DisplayEntry resets the page to 0.
	/// </summary>
	int myCurrEntry;
	int myCurrPage;
	
	int myLayer;
	/// <summary>
	/// Bit i set means GUI layer i was enabled when the screen opened, e.g. layers 0 and 2 give
	/// 0b101 = 5.
	/// </summary>
	int myEnabledLayers;
	
	void OnEnable ()
	{
		// Subscriptions are paired with removals in OnDisable so a disabled screen stops reacting.
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Listen(typeof(HelpUIShowMessage), OnShowUI);
		Messenger.Listen(typeof(HelpUIHideMessage), OnHideUI);
	}
	void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Remove(typeof(HelpUIShowMessage), OnShowUI);
		Messenger.Remove(typeof(HelpUIHideMessage), OnHideUI);
	}
	
	void OnShowUI(Message message)
	{
		// show before pushing myself
		int nextLayer = ((HelpUIShowMessage)message).layer;
		// Cleared first so only layers enabled right now are remembered.
		myEnabledLayers = 0;
		for(int i = 0; i < GUIManager.Instance.layers.Length; i++)
		{
			if (GUIManager.Instance.IsLayerEnabled(i) == true)
			{
				// have the right layer enabled.
				myEnabledLayers |= (1 << i);                 // logic | sets this bit
			}
			// disable all layers
			GUIManager.Instance.SetLayerEnabled(i, false);	
		}	
		// Added and enabled only after every other layer has been switched off, so only the help
		// layer stays visible.
		GUIManager.Instance.Add(Instance, nextLayer);
		GUIManager.Instance.SetLayerEnabled(nextLayer, true);
		myLayer = nextLayer;
	}
	
	void OnHideUI(Message message)
	{
		// Re-enables each layer whose bit was saved by OnShowUI, then turns off and removes this
		// screen's own layer.
		for(int i = 0; i < GUIManager.Instance.layers.Length; i++)
		{
			if ((myEnabledLayers & (1 << i)) > 0)                     // logic & masks out that bit
			{
				// have the right layer enabled.
				GUIManager.Instance.SetLayerEnabled(i, true);
			}
		}
		GUIManager.Instance.SetLayerEnabled(myLayer, false);
		GUIManager.Instance.Remove(Instance, myLayer);
	}
	
	void OnButtonClicked(Message message)
	{
		ButtonClickedMessage buttonClickedMessage = (ButtonClickedMessage)message;

		if (buttonClickedMessage.source == prevButton)
		{
			PrevPage();
		}
		else if (buttonClickedMessage.source == nextButton)
		{
			NextPage();
		}
		else if (buttonClickedMessage.source == backButton)
		{
			// Constructing the message publishes it, which reaches OnHideUI through the listener
			// registered in OnEnable.
			new HelpUIHideMessage();
		}
		else
		{
			// The button's position in entryButton is used as the entry index, so entryButton and
			// entry must stay in the same order.
			int i = 0;
			foreach (ImageButton s in entryButton)
			{
				if (buttonClickedMessage.source == s)
				{
					DisplayEntry(i);
					break;
				}
				i++;
			}
		}
	}
	
	void Init()
	{
		// Kept across scene loads so the singleton survives level changes.
		DontDestroyOnLoad(this);
		myComponents.Add(title);
		myComponents.Add(topicBattlefield);
		myComponents.Add(topicPuzzle);
		myComponents.Add(topicMisc);
		myComponents.Add(prevButton);
		myComponents.Add(nextButton);
		myComponents.Add(backButton);
	}
	
	// Use this for initialization
	void Start () {
		
		for (int i = 0; i < entryButton.Count;i++)
		{
			// Reads entry[i] for every button, so entry needs at least as many items as
			// entryButton.
			entryButton[i].text = Localization.GetTranslation(entry[i].entryName);
		}
		
		title.text = Localization.GetTranslation("HELP");
		topicPuzzle.text = "( " + Localization.GetTranslation("HELP_PUZZLE_TOPIC") + " )";
		topicBattlefield.text = "( " + Localization.GetTranslation("HELP_BATTLE_TOPIC") + " )";
		topicMisc.text = "( " + Localization.GetTranslation("HELP_SPECIAL_TOPIC") + " )";
		
		backButton.text = Localization.GetTranslation("MENU_BTN_BACK");
		
		myCurrEntry = 0;
		myCurrPage = 0;

		DisplayEntry(myCurrEntry);
		
		ValidateNavButtons();
	}
	
	/// <summary>
	/// Draws the dim overlay and topic base, then inside a full-screen group the slide base, the
	/// current page, the decoration, the fixed widgets and the entry buttons, so later items appear
	/// on top.
	/// </summary>
	public override void Draw()
	{
		Rect overlay = GUIX.fullScreenRect;
		GUI.DrawTexture(overlay, overlayTexture);
		
		GUI.DrawTexture(topicBaseRect, topicBase);
		GUI.BeginGroup(overlay);
		
		slidesBase.Draw();
		
		//draw current page
		//image
		if (entry[myCurrEntry].page.Count > 0)
		{
			// Null checks skip sprites or labels left empty in a page's lists.
			foreach(GUIStaticSprite g in entry[myCurrEntry].page[myCurrPage].image)
			{
				if(g){
					g.Draw();
				}
			}
			
			//text
			foreach(TextLabel t in entry[myCurrEntry].page[myCurrPage].textBox)
			{
				if(t){
					t.Draw();
				}
			}
		}
		
		GUI.DrawTexture(decoRect, deco);
		
		for(int i = 0; i < myComponents.Count; i++)
		{
			myComponents[i].Draw();
		}
		
		for(int i = 0; i < entryButton.Count; i++)
		{
			entryButton[i].Draw();
		}
		
		GUI.EndGroup();
	}
	
	void DisplayEntry(int idx)
	{
		// Clears every button's clicked flag so only the chosen entry's button shows as selected.
		foreach (ImageButton currButton in entryButton){
			currButton.clicked = false;
		}
		
		entryButton[idx].clicked = true;
		
		myCurrEntry = idx;
		myCurrPage = 0;
		
		ValidateNavButtons();
		
		slidesBase.text = Localization.GetTranslation(entry[myCurrEntry].entryName);
		
		DisplayPage();
		
	}
	
	void DisplayPage()
	{
	}
	void PrevPage()
	{
		if (myCurrPage > 0)
		{
			myCurrPage--;
			DisplayPage();
		}
		
		ValidateNavButtons();
	}
	
	void NextPage()
	{
		// With one page Count − 1 is 0, so next does nothing; with no pages it is −1, so the page
		// also stays 0.
		if (myCurrPage < entry[myCurrEntry].page.Count - 1)
		{
			myCurrPage ++;
			DisplayPage();
		}
		
		ValidateNavButtons();
	}
	
	void ValidateNavButtons()
	{
		if (myCurrPage == 0)
			prevButton.isLocked = true;
		else
			prevButton.isLocked = false;
		
		// With a single page both buttons lock; with no pages Count − 1 is −1, so next stays
		// unlocked but has no effect.
		if (myCurrPage == entry[myCurrEntry].page.Count - 1)
			nextButton.isLocked = true;
		else
			nextButton.isLocked = false;
	}
}

public class HelpUIShowMessage : Message
{
	public int layer;
	
	public HelpUIShowMessage(int aLayer)
	{
		layer = aLayer;
		// Publishing happens in the constructor, so creating the message is enough to send it.
		Publish();
	}
}

public class HelpUIHideMessage : Message
{
	public HelpUIHideMessage()
	{
		Publish();
	}
}
