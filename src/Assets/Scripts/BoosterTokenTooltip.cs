/*
 * Draws a background, with an optional text label and icon inside a GUI group at its rect, but
 * only while visible is set.
 */
using UnityEngine;

public class BoosterTokenTooltip : CustomGUIComponent 
{
	public Texture2D background;
	public Texture2D icon;
	public TextLabel text;
	public Rect iconRect;

	private bool _visible = false;

	public bool visible
	{
		set{
			 _visible = value;
		}
		get{
			return _visible;
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	public override void Draw ()
	{
		if( visible == false)
			return;

		GUI.DrawTexture(rect, background);

		GUI.BeginGroup(rect);
		{
			if( text){
				text.Draw();
			}
			if( icon){
				// iconRect is relative to rect because of the group.
				GUI.DrawTexture(iconRect, icon);
			}
		}
		GUI.EndGroup();
	}
}
