/*
 * Tutorial step that makes TutorialBase.TriggerEvent construct an AllFriendsSavedMessage.
 */
using UnityEngine;

public class TutorialEventOpenPortal : TutorialEvent {
	public TutorialEventOpenPortal(int aGroupIdx) {
		m_GroupIndex = aGroupIdx;
	}
	
	public override Event GetEvent() {
		return TutorialEvent.Event.OpenPortal;
	}
}
