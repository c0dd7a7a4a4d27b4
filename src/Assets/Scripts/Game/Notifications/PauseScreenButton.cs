/*
 * Draws an image button and a rotated label, both offset horizontally by GUIX.ScreenStartX. The
 * button is brightened on hover, plays hover and click sounds, and publishes a
 * ButtonClickedMessage when clicked.
 */
using UnityEngine;

public class PauseScreenButton : MonoBehaviour {

	public Texture2D buttonImage;
	public Rect buttonRect;

	public string labelText;
	public Rect labelRect;
	public GUIStyle labelStyle;

	public float angle;

	public AudioClip sfxMouseOver;
	public AudioClip sfxMouseDown;

	private bool myButtonHovered = false;

	void Start() {

	}

	protected bool OnHover {
		get {
			// This is read inside BeginGroup, where the mouse position is relative to the group,
			// so buttonRect uses group coordinates.
			return buttonRect.Contains(Event.current.mousePosition);
		}
	}

	void OnGUI () {

		GUIX.Init();
		
		float screenStartX = GUIX.ScreenStartX;
		float scale = GUIX.ScaleFactor;
		Rect untransformedScreen = new Rect(screenStartX, 0, GUIX.DefaultScreenWidth, GUIX.DefaultScreenHeight);
		
		// A lower depth draws on top of GUI elements with a higher depth.
		GUI.depth = -11;
		GUI.BeginGroup(untransformedScreen);

		Color currentColor = GUI.color;

		if (OnHover) {
			currentColor.a = 1;
			// The flag makes the hover sound play once per entry instead of on every OnGUI call.
			if (!myButtonHovered) {
				if (sfxMouseOver && audio.volume > 0) {
					audio.PlayOneShot(sfxMouseOver);
				}
				myButtonHovered = true;
			}
		} else {
			currentColor.a = 0.5f;
			myButtonHovered = false;
		}

		GUI.color = currentColor;

		GUI.DrawTexture(buttonRect, buttonImage);
		// An empty label and style make the button invisible, so it only catches clicks over the
		// drawn texture.
		if (GUI.Button(buttonRect, "", "")) {
			if (sfxMouseDown && audio.volume > 0) {
				audio.PlayOneShot(sfxMouseDown);
			}
			new ButtonClickedMessage(this);
		}
		GUI.EndGroup();


		Rect levelNameRect = labelRect;

		// The label is drawn outside the group, so the screen offset is added here by hand.
		levelNameRect.x += screenStartX;

		// rotate
		float levelNameX = levelNameRect.x;
		float levelNameY = levelNameRect.y;
		// The pivot is multiplied by scale but the label rect is not.
		GUIUtility.RotateAroundPivot(angle, new Vector2(levelNameX, levelNameY) * scale);
		GUI.Label(levelNameRect, labelText, labelStyle);
	}
	
}
