/*
 * After one frame, gives character control back, marks the tutorial battle as no longer playing
 * and done, and ends the event.
 */
using UnityEngine;
using System.Collections;

public class EventEndBattlefield : EventBase {
	public override IEnumerator StartEvent() {
		// Give control back!
		yield return 0;
		ControlManager.Instance.controlCharacterEnabled = true;
		ScriptedEventManager.Instance.IsPlayingTutorialBattle = false;
		ScriptedEventManager.Instance.doneTutorialBattle = true;
		EndEvent();
	}
}
