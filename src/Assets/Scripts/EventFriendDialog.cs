/*
 * Clears a friend's emoticon, waits delayBeforeTalk seconds, then shows a localized, self-removing
 * speech bubble above the friend. If no friend is assigned, the event ends at once.
 */
using UnityEngine;
using System.Collections;

public class EventFriendDialog : EventBase {
	public GameObject friend;
	public string textKey;
	public float delayBeforeTalk;
	public bool waitUntilFinish = true;
	public float duration = 1f;
	
	private SpeechBubble myBubble;
	
	public override IEnumerator StartEvent() {
		if (friend) {
			FriendEmoticon emoticon = friend.GetComponentInChildren<FriendEmoticon>();
			if (emoticon) {
				emoticon.state = FriendEmoticon.State.None;
			}
			
			yield return new WaitForSeconds(delayBeforeTalk);
			string text = Localization.instance.Get(textKey);
			myBubble = HintBoxManager.Instance.AddBubble(text, friend, 400, 0);
			myBubble.tail = SpeechBubble.BubbleTail.BottomRight;
			myBubble.autoRemove = true;
			myBubble.SendMessage("Show", duration);
			
			// Wait for bubble to finish
			if (waitUntilFinish) {
				// The wait covers display time plus fade, for example 1 + 0.5 = 1.5 s; without
				// waitUntilFinish the event ends while the bubble is still shown.
				yield return new WaitForSeconds(duration + myBubble.fadeDuration);
			}
		}
		EndEvent();
	}
}
