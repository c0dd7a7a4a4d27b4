/*
 * Speech-bubble GUI component that pages through dialog lines and plays the clip at the same index
 * when one exists. While more lines remain, the Next button advances the page. On the last line it
 * shows Yes/No or Ok buttons according to type, and each of these publishes a UserEndDialogMessage
 * with this bubble and the answer. Lines must be added with AddDialog before Draw, and a clip with
 * AddAudio before Play, because both index their lists by current.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextBubble : CustomGUIComponent {

	public Texture2D bubbleBox;
	
	public DialogType type;
	
	public Rect textRect;
	public GUIStyle textStyle;
	
	public ImageButton buttonNext;
	public ImageButton buttonYes;
	public ImageButton buttonNo;
	public ImageButton buttonOk;
	
	public TextLabel contLabel;

	private bool done = false;
	
	private int current = 0;
	private List<string> dialogList = new List<string>();
	private List<AudioClip>	clipList = new List<AudioClip>();
	
	private string myText = "";
	
	public enum DialogType {
		YesNo,
		Ok
	}
	
	public bool isDone {
		get { return done; }
	}
	
	/// <summary>
	/// True while a later line exists. With 3 lines it is true for current 0 and 1 and false for
	/// current 2.
	/// </summary>
	private bool hasNext {
		get { return current + 1 < dialogList.Count; }
	}
	
	void Awake() {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void OnButtonClicked(Message message) {
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if (msg.source == buttonNext) {
			if (hasNext) {
				current++;
				audio.Stop();
				// Having fewer clips than lines leaves the later pages silent instead of failing.
				if (current < clipList.Count) {
					audio.clip = clipList[current];
					audio.Play();
				}
			}
		} else if (msg.source == buttonYes) {
			audio.Stop();
			new UserEndDialogMessage(this, true);
		} else if (msg.source == buttonNo) {
			audio.Stop();
			new UserEndDialogMessage(this, false);
		} else if (msg.source == buttonOk) {
			audio.Stop();
			new UserEndDialogMessage(this, true);
		}
	}
	
	void Start() {
	}
	
	public void AddDialog(string text) {
		dialogList.Add(text);
	}
	
	public void AddAudio(AudioClip clip) {
		clipList.Add(clip);
	}
	
	public void Play() {
		audio.clip = clipList[current];
		audio.Play();
	}
	
	public override void Draw() {
		Rect myRect = rect;
		
		GUI.DrawTexture(myRect, bubbleBox);
		
		// The text and end buttons are drawn inside the group, so their rects are relative to the
		// bubble. buttonNext is drawn after EndGroup, in absolute coordinates.
		GUI.BeginGroup(myRect);
		myText = dialogList[current];
		GUI.Label(textRect, myText, textStyle);
		
		if (!hasNext) {
			if (type == DialogType.YesNo) {
				buttonYes.Draw();
				buttonNo.Draw();
			} else if (type == DialogType.Ok) {
				buttonOk.Draw();
			}
		} else {
			contLabel.Draw();
		}
		GUI.EndGroup();
		
		if (hasNext) {
			buttonNext.Draw();
		}
	}
}
