/*
 * Tutorial step that hides the pointing arrow. Apart from its kind, it carries only its group
 * index.
 */
using UnityEngine;

public class TutorialEventArrowHide : TutorialEvent {
	Vector3		m_Pos;
	
	public TutorialEventArrowHide(int aGroupIdx) {
		m_GroupIndex = aGroupIdx;
	}
	
	public override Event GetEvent() {
		return TutorialEvent.Event.ArrowHide;
	}
}
