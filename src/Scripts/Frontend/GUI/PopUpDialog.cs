/*
 * Shows queued dialog texts one at a time in a card box, advancing when the next button's click
 * arrives through Messenger, which OnEnable and OnDisable subscribe and unsubscribe. AddDialog
 * must run before Draw, since Draw indexes the list at current.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpDialog : CustomGUIComponent {

	public bool hasNext {
		get {
			return current + 1 < dialogList.Count;
		}
	}

	public Texture2D cardBox;
	public Rect textRect;

	public GUIStyle textStyle;

	public ImageButton buttonNext;

	private int current = 0;

	private string myText = "";

	private List<string> dialogList = new List<string>();

	private void OnEnable() {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	private void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}

	private void OnButtonClicked(Message message) {
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if(msg.source == buttonNext) {
			if(hasNext) {
				current++;

				// With three entries, clicks move current from 0 to 1 to 2, and at 2 the label
				// becomes OK.
				if(current == dialogList.Count - 1) {
					buttonNext.text = "OK";
				}

				new DialogClickedMessage(this, current);
			} else {
				new UserEndDialogMessage(this, true);
			}
		}
	}

	void Start () {
	}

	public void AddDialog(string text) {
		dialogList.Add(text);

		if(dialogList.Count > 1) {
			buttonNext.text = "Next";
		}
	}

	public override void Draw() {
		Rect _rect = rect;

		GUI.DrawTexture(_rect, cardBox);
		GUI.BeginGroup(_rect, cardBox);

		myText = dialogList[current];
		GUI.Label(textRect, myText, textStyle);

		buttonNext.Draw();

		GUI.EndGroup();
	}
}
