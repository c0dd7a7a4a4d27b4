/*
 * After WaitBeforeOpenPortal, announces that all friends are saved and points a click hint just
 * below the portal. It shows cow and cat speech bubbles and starts a reminder coroutine. It waits
 * until the monster's state becomes Teleport, then hides the hint and removes both bubbles before
 * EndEvent.
 */
using UnityEngine;
using System.Collections;

public class EventOpenPortal : EventBase
{
	private const float SPEECH_BUBBLE_DURATION = 3f;

	public PortalMonster portal;
	public GameObject cow;
	public GameObject cat;
	public float WaitBeforeOpenPortal = 1f;
	public float reminderInterval = 20f;

	private HintBox myHintBox;
	private Monster myMonster;
	private SpeechBubble myCowBubble;
	private SpeechBubble myCatBubble;

	public override IEnumerator StartEvent() {
		GameObject monsterObj = GameObject.FindWithTag ("Monster");
		myMonster = monsterObj.GetComponent<Monster>();

		yield return new WaitForSeconds(WaitBeforeOpenPortal);

		new AllFriendsSavedMessage();
		Vector3 indicatorPosition = portal.transform.position;
		// The hint points 0.495 units below the portal's position.
		indicatorPosition.y -= 0.495f;
		MouseClickHintManager.Instance.PointAt(0, indicatorPosition);

		myCowBubble = HintBoxManager.Instance.AddBubble(Localization.GetTranslation("TUT_MAIN_8"), cow, 400, 0);
		myCowBubble.SendMessage("Show", SPEECH_BUBBLE_DURATION);
		myCatBubble = HintBoxManager.Instance.AddBubble(Localization.GetTranslation("TUT_MAIN_9"), cat, 400, 0);
		myCatBubble.SendMessage("Show", SPEECH_BUBBLE_DURATION);
		
		// ReminderToExit shows both bubbles again for 3 seconds every reminderInterval seconds (20
		// by default) while the monster has not teleported.
		StartCoroutine(ReminderToExit());

		//quit if the monster come into the portal
		while (myMonster.state != Monster.State.Teleport) {
			yield return 0;
		}

		MouseClickHintManager.Instance.Hide(0);
		HintBoxManager.Instance.RemoveBubble(myCowBubble);
		HintBoxManager.Instance.RemoveBubble(myCatBubble);

		EndEvent();
	}
	
	private IEnumerator ReminderToExit() {
		while (myMonster.state != Monster.State.Teleport) {
			yield return new WaitForSeconds(reminderInterval);
			myCowBubble.SendMessage("Show", SPEECH_BUBBLE_DURATION);
			myCatBubble.SendMessage("Show", SPEECH_BUBBLE_DURATION);
		}
	}
}
