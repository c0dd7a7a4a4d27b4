/*
 * Draws the sprite tinted by _tint, whose alpha the alpha property reads and writes. Afterwards it
 * puts back the GUI.color it found, so later components draw with that colour.
 */
using UnityEngine;
public class GUIStaticSpriteWithAlpha : GUIStaticSprite
{	
	public Color _tint;
	
	public float alpha
	{
		get { return _tint.a; }
		set { _tint.a = value; }
	}
	
	void Start () {
	}
	
	public override void Draw()
	{
		if(!gameObject.active)return;
		Color prevColor = GUI.color;
		GUI.color = _tint;
		GUI.DrawTexture(rect, image);
		GUI.color = prevColor;
	}
}
