/*
 * Tutorial step of kind Custom, which TutorialBase.TriggerEvent leaves unhandled.
 */
using UnityEngine;

public class TutorialEventCustom : TutorialEvent {
	public TutorialEventCustom(int aGroupIdx) {
		m_GroupIndex = aGroupIdx;
	}
	
	public override Event GetEvent() {
		return TutorialEvent.Event.Custom;
	}
}
