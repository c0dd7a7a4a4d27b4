/*
 * GUI component that draws its texture in its rect. Reset moves it back to the x position it had
 * at Start, keeping the current y.
 */
using UnityEngine;

public class MonsterTalking : CustomGUIComponent {

	public Texture2D monsterImage;
	
	private float originalX;
	
	// Use this for initialization
	void Start () {
		originalX = rect.x;
	}
	
	public void Reset() {
		SetPosition(originalX, rect.y);
	}
	
	public override void Draw() {
		GUI.DrawTexture(rect, monsterImage);
	}
}
