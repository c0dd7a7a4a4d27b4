/*
 * Shows a centered help window that drops in from above the screen and leaves below it. Start runs
 * as a coroutine: it collects the assigned children, waits a frame, then centers the window and
 * saves that spot as Show's target. Movement goes through SendMessage("Move"), so a component on
 * the same object must handle it. IsAnimating asks the lazily fetched Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GUIStuffMover))]
public class UsagePopup : CustomGUIComponent
{
	public Texture2D windowBackground;
	public Texture2D overlayTexture;
	public Texture2D arrowImage;
	public Rect arrowRect;
	public GUIStaticSprite usageImage;
	public GUIStaticSprite demoUsageImage;
	public GUIStaticSprite textBackgroundBox;
	public TextLabel title;		
	public TextLabel subtitle;
	public TextLabel helpHint;
	public TextLabel description;
	public ImageButton buttonOk;
	public ImageButton buttonHelp;
	
	Rect myOriginalRect;

	Animator myAnimator;

	List<CustomGUIComponent> myComponents = new List<CustomGUIComponent>();

	protected Animator animator
	{
		get
		{
			// Looked up once and cached; while none is found, each access looks again.
			if(myAnimator == null)
			{
				myAnimator = this.GetComponent<Animator>();
			}
			return myAnimator;
		}
	}
	
	public void Show()
	{
		// Places the window just above the top edge; with a height of 300, y becomes -300.
		_rect.y = -rect.height;
		Vector2 stopPosition = new Vector2();
		
		stopPosition.x = myOriginalRect.x;
		stopPosition.y = myOriginalRect.y;
		
		SendMessage("Move", stopPosition);
	}

	public void Hide()
	{
		Vector2 stopPosition = new Vector2();
		
		stopPosition.x = rect.x;
		stopPosition.y = GUIX.DefaultScreenHeight + 25;
		
		SendMessage("Move", stopPosition);
    }

	public bool IsAnimating()
	{
		return animator.IsAnimating();
	}
	
	public override void Draw()
	{
		if (overlayTexture)
			GUI.DrawTexture(GUIX.fullScreenRect, overlayTexture);
		
		GUI.DrawTexture(rect, windowBackground);
		GUI.BeginGroup(rect);
		
		Rect r = arrowRect;
		GUI.DrawTexture(r, arrowImage);
		// Mirrors the arrow to the right side: with a window width of 600 and an arrow at x 20,
		// width 40, r.x becomes 570, and the negative width draws the flipped texture across 530
		// to 570.
		r.x = rect.width - r.x - 10;
		r.width = -r.width;
		GUI.DrawTexture(r, arrowImage);

		foreach(IDrawable comp in myComponents)
		{
			comp.Draw();
		}
		
		GUI.EndGroup();
	}
	
	public void SetText(string txt)
	{
		description.text = txt;
	}
	
    IEnumerator Start()
    {
		Add(usageImage);
		Add(textBackgroundBox);
		Add(buttonOk);
		Add(buttonHelp);
		Add(title);
		Add(subtitle);
		Add(description);
		Add(helpHint);
		
		// Resumes on the next frame; until then myOriginalRect is still zeroed, so Show would move
		// toward the origin.
		yield return "";
				
		rect = GUIManager.GetCenterRectForDimension(rect.width, rect.height);
		myOriginalRect = rect;
						
		InitLocalizedText();
	}

	void Add(CustomGUIComponent c)
	{
		if(c != null)
		{
			myComponents.Add(c);
		}
	}

	void Remove(CustomGUIComponent c)
	{
		myComponents.Remove(c);
	}
	
	void InitLocalizedText()
	{
		description.text = Localization.GetTranslation(description.text);
		title.text = Localization.GetTranslation(title.text);
		subtitle.text = Localization.GetTranslation(subtitle.text);
		// The hint gets a "< " prefix after translation, while the OK button uses a fixed key
		// instead of its own text.
		helpHint.text = "< " + Localization.GetTranslation(helpHint.text);
		buttonOk.text = Localization.GetTranslation("MENU_BTN_OK");
	}    
}
