/*
 * Shows a modal yes/no dialog that slides in from above. Show places the window at startY and has
 * the required GUIStuffMover carry it to stopY, and Hide sends it on to endY. IsAnimating and
 * AnimateDuration pass through the mover's state. Start must run before Show or Hide, because it
 * fetches the mover and fills the list Draw walks.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GUIStuffMover))]
public class ChoicePopup : CustomGUIComponent
{
	public Texture2D windowBackground;
	public Texture2D overlayTexture;
	public Texture2D warningIcon;
	public Rect warningIconRect;
	public ImageButton buttonYes;
	public ImageButton buttonNo;
	public TextLabel message;
	
	GUIStuffMover myGUIMover;

	List<CustomGUIComponent> myComponents = new List<CustomGUIComponent>();

	float startY = -850;
	float stopY = 460;
	float endY = 1400;

	public void Show()
	{
		// Snaps the window above the screen first, so each Show starts from the same spot even
		// after Hide has left it at endY.
		rect = new Rect(rect.x, startY, rect.width, rect.height);
		Vector2 stopPosition = new Vector2(rect.x, stopY);
		myGUIMover.Move(stopPosition);
	}

	public void Hide()
	{
		Vector2 stopPosition = new Vector2(rect.x, endY);
		myGUIMover.Move(stopPosition);
    }

	public bool IsAnimating()
	{
		return myGUIMover.IsAnimating();
	}

	public float AnimateDuration()
	{
		return myGUIMover.duration;
	}
	
	public override void Draw()
	{
		Rect windowRect = rect;
		GUI.DrawTexture(GUIX.fullScreenRect, overlayTexture);
		GUI.DrawTexture(windowRect, windowBackground);
		// Inside the group, the icon rect and the child components are placed relative to the
		// window's top-left corner.
		GUI.BeginGroup(windowRect);
		if(warningIcon)
		{
			GUI.DrawTexture(warningIconRect, warningIcon);	
		}
		foreach(IDrawable comp in myComponents)
		{
			comp.Draw();
		}
		
		
		GUI.EndGroup();
	}
	
	public void SetText(string aText)
	{
		message.text = aText;
	}
	
    void Start()
    {
		myComponents.Add(buttonYes);
		myComponents.Add(buttonNo);
		myComponents.Add(message);
		
		myGUIMover = GetComponent<GUIStuffMover>();
		
		InitLocalizedText();
	}
	
	void InitLocalizedText()
	{
		// The button's inspector text serves as the translation key and is replaced by the result.
		buttonYes.text = Localization.GetTranslation(buttonYes.text);
		buttonNo.text = Localization.GetTranslation(buttonNo.text);
	}    
}
