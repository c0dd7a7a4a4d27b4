/*
 * Tutorial step whose text TutorialBase shows in the message popup, replacing any message already
 * shown.
 */
using UnityEngine;

public class TutorialEventPopup : TutorialEvent {
	string m_Text;
	
	public TutorialEventPopup(int aGroupIdx,  string aText) {
		m_GroupIndex = aGroupIdx;
		m_Text = aText;
	}
	
	public override Event GetEvent() {
		return TutorialEvent.Event.Popup;
	}
	
	public string GetText() {
		return m_Text;
	}
}
