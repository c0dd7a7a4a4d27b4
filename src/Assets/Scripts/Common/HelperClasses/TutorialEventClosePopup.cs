/*
 * Tutorial step that makes TutorialBase hide the message popup and restore player control.
 */
using UnityEngine;

public class TutorialEventClosePopup : TutorialEvent {
	public TutorialEventClosePopup(int aGroupIdx) {
		m_GroupIndex = aGroupIdx;
	}
	
	public override Event GetEvent() {
		return TutorialEvent.Event.ClosePopup;
	}
}
