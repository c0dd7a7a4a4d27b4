/*
 * Modal profile box drawn over a full-screen overlay texture. Start translates its button and
 * title texts, then waits one frame before collecting its child GUI components. Draw renders those
 * children inside the box's rectangle, so their rects are relative to the box. Animation state and
 * duration are read from the GUIStuffMover on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileBox : CustomGUIComponent {
	public TextLabel title;
	public ImageButton buttonLoad;
	public ImageButton buttonDelete;
	public ImageButton buttonCancel;
	public Texture2D image;
	public Texture2D overlayTexture;
	
	private GUIStuffMover myGUIMover;
	private List<CustomGUIComponent> myComponents = new List<CustomGUIComponent>();
	
	private IEnumerator Start()
	{
		InitLocalizedText();
		myGUIMover = GetComponent<GUIStuffMover>();
		yield return 0;
		
		// collect all widgets
		CustomGUIComponent[] myWidgets = GetComponentsInChildren<CustomGUIComponent>();
		
		foreach (CustomGUIComponent c in myWidgets)
		{
			// The box itself is excluded, since drawing it as its own child would call Draw
			// recursively.
			if (c != this)
			{
				AddComponent(c);
			}
		}
	}
	
	private void Update() {
		
	}
	
	public bool IsAnimating() {
		return myGUIMover.IsAnimating();
	}
	
	/// <summary>How long the box takes to move in or out.</summary>
	public float AnimateDuration() {
		return myGUIMover.duration;
	}
	
	public override void Draw() {
		// Nothing is drawn, overlay included, while the game object is inactive.
		if (!this.gameObject.active)
			return;
		
		// overlay texture
		GUI.DrawTexture(GUIX.fullScreenRect, overlayTexture);
		
		// background image
		GUI.DrawTexture(rect, image);
			
		GUI.BeginGroup(rect);
		
		foreach (IDrawable component in myComponents)
		{
			component.Draw();
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Null components are skipped so that Draw never meets a null entry.
	/// </summary>
	public void AddComponent(CustomGUIComponent component)
	{
		if (component != null)
		{
			myComponents.Add(component);
		}
	}
	
	private void InitLocalizedText()
	{
		buttonLoad.text = Localization.GetTranslation(buttonLoad.text);
		buttonDelete.text = Localization.GetTranslation(buttonDelete.text);
		buttonCancel.text = Localization.GetTranslation(buttonCancel.text);
		title.text = Localization.GetTranslation(title.text);
	}
}
