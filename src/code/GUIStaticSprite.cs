/*
 * Draws one fixed texture over the component's rect while its game object is active.
 */
using UnityEngine;
public class GUIStaticSprite : CustomGUIComponent
{	
	public Texture2D image;
	
	void Start () {
	}
	
	public override void Draw()
	{
		if(!gameObject.active)return;
		GUI.DrawTexture(rect, image);
	}
}
