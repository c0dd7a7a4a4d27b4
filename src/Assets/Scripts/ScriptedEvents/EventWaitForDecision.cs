/*
 * StartEvent clears both friend emoticons and creates hidden cow and cat bubbles. After that,
 * Update drives everything each frame. ScriptedEventManager is the shared state: while a tutorial
 * is flagged as playing, Update does nothing. The done flags decide which bubbles and pointers
 * appear, what a click on a friend does, and when the event ends. Clicks are raycast against the
 * Friend layer only. A cow click starts the spaceship tutorial, a cat click starts the battle
 * tutorial, and once a tutorial is done, clicking that friend repeats a line instead. After both
 * are done, the event ends in that same frame.
 */
using UnityEngine;
using System.Collections;

// active when player is dropped to dungeon, waits for them to walk to tutorial
// note: the reason we need this is because when the player walks to friend
// the game would normally change speech bubble, and during tutorial spaceship
// and tutorial battle we don't want that, so we use this to lock it first, and
// after we're done the bubble will then go back to normal like a friend
public class EventWaitForDecision : EventBase
{
	private const int COW_HINT_PTR_IDX = 0;
	private const int CAT_HINT_PTR_IDX = 1;
	private const float SPEECH_BUBBLE_DURATION = 3f;
	
	public GameObject cow;
	public GameObject cat;
	public Vector3 startPosForPuzzle;
	
	private LayerMask myLayerMask;
	private ControllableCharacter myMonster;
	private HintBox myHintbox;
	private SpeechBubble myCowBubble;
	private SpeechBubble myCatBubble;
	private bool myIsShowingHints;
	
	/// <summary>
	/// The timer starts at the bubble duration, so the first bubble toggle comes about three
	/// seconds after Update becomes active.
	/// </summary>
	private TimedAction mySpeechBubbleTimer = new TimedAction (SPEECH_BUBBLE_DURATION);
	
	public override IEnumerator StartEvent ()
	{
		// Builds a bitmask containing only the Friend layer, so clicks on anything else are
		// ignored by the raycast.
		myLayerMask = 1 << LayerMask.NameToLayer ("Friend");
		myMonster = GameObject.FindWithTag ("Monster").GetComponent<ControllableCharacter> ();
		cat.GetComponentInChildren<FriendEmoticon> ().state = FriendEmoticon.State.None;
		cow.GetComponentInChildren<FriendEmoticon> ().state = FriendEmoticon.State.None;
		myIsStarted = true;

		myCowBubble = HintBoxManager.Instance.AddBubble ("", cow, 400f, 0);
		myCowBubble.Hide ();
		myCatBubble = HintBoxManager.Instance.AddBubble ("", cat, 400f, 0);
		myCatBubble.Hide ();
		yield return 0;
	}

	void Update ()
	{
		// Returning here also pauses the finish check, so the event cannot end while a tutorial is
		// running.
		if (!myIsStarted || ScriptedEventManager.Instance.IsPlayingTutorialSpaceship || ScriptedEventManager.Instance.IsPlayingTutorialBattle) {
			return;
		}
		// Every three seconds, each pending tutorial's bubble flips state: an alpha of 0 is set
		// straight to 1, otherwise it fades out over one second. This makes the bubbles blink on
		// and off.
		if (!myIsFinished && mySpeechBubbleTimer.Ready (Timer.deltaTime)) {
			if (!ScriptedEventManager.Instance.doneTutorialSpaceship) {
				if (myCowBubble.alpha == 0f)
					myCowBubble.alpha = 1f;
				else
					myCowBubble.SendMessage ("FadeOut", 1.0f);
			}
			if (!ScriptedEventManager.Instance.doneTutorialBattle) {	
				if (myCatBubble.alpha == 0f)
					myCatBubble.alpha = 1f;
				else
					myCatBubble.SendMessage ("FadeOut", 1.0f);
			}
			
			mySpeechBubbleTimer.Reset (SPEECH_BUBBLE_DURATION);
		}
		
		// quit this event if both are finished
		if (ScriptedEventManager.Instance.doneTutorialSpaceship && ScriptedEventManager.Instance.doneTutorialBattle) {
			// Setting the flag here means the else branch at the end of this method runs in the
			// same frame, ending the event and removing the bubbles.
			myIsFinished = true;
			HideHintboxAndPointers ();
		} else if (!myIsShowingHints) {
			// myIsShowingHints stops hints being added again every frame. HideHintboxAndPointers
			// clears it, so hints come back once a tutorial stops being flagged as playing.
			ShowHintboxAndPointers ();
		}
		
		if (!myIsFinished && Input.GetMouseButtonDown (0)) {
			var pos = (Vector2)Input.mousePosition;
			var ray = Camera.main.ScreenPointToRay (pos);
			RaycastHit hit;
			// The return value is ignored. A miss leaves hit.collider null, which the next check
			// relies on.
			Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity, myLayerMask);
			if (hit.collider != null) {
				myMonster.StopMove ();
				// Assumes every collider on the Friend layer carries a Friend component.
				var friend = (Friend) hit.collider.GetComponent (typeof(Friend));
				switch (friend.type) {
				case Friend.Type.Cow:
					if (!ScriptedEventManager.Instance.doneTutorialSpaceship) { // do tutorial spaceship
						ScriptedEventManager.Instance.IsPlayingTutorialSpaceship = true;
						ControlManager.Instance.controlCharacterEnabled = false;
						// Only the cow path disables control and walks the monster to the puzzle
						// start. The cat path just flags the battle tutorial.
						myMonster.MoveTo (startPosForPuzzle);
						HideHintboxAndPointers ();
					} else {
						myCowBubble.text = Localization.GetTranslation ("TUT_MAIN_6");
						myCowBubble.Refresh ();
						myCowBubble.SendMessage ("Show", SPEECH_BUBBLE_DURATION);
					}
					break;
				case Friend.Type.Cat:
					if (!ScriptedEventManager.Instance.doneTutorialBattle) { // do tutorial battle	
						ScriptedEventManager.Instance.IsPlayingTutorialBattle = true;
						HideHintboxAndPointers ();
					} else {
						myCatBubble.text = Localization.GetTranslation ("TUT_MAIN_7");
						myCatBubble.Refresh ();
						myCatBubble.SendMessage ("Show", SPEECH_BUBBLE_DURATION);
					}
					break;
				}
			}
		}  else if (myIsFinished) {
			// if we're done, kill thiz 
			EndEvent ();
			// Clearing myIsStarted makes Update return early from now on, so EndEvent and the
			// bubble removal run only once.
			myIsStarted = false;
			HintBoxManager.Instance.RemoveBubble (myCowBubble);
			HintBoxManager.Instance.RemoveBubble (myCatBubble);
		}
	}

	private void ShowHintboxAndPointers ()
	{
		myIsShowingHints = true;
		// A new hint box is created each time hints are shown. HideHintboxAndPointers removes it
		// from both the GUI and hint managers.
		myHintbox = HintBoxManager.Instance.AddHint (Localization.GetTranslation("TUT_MAIN_5.1"),
		                                             new Vector2 (747f, 600f), new Vector2 (0f, 0f), COW_HINT_PTR_IDX);
		myHintbox.showArrow = false;
		if (!ScriptedEventManager.Instance.doneTutorialSpaceship) {
			var cowHint = cow.transform.position;
			var cowChar = cow.GetComponent<CharacterController> ();
			// The pointer is offset 0.25 to the right and up by a quarter of the controller
			// height. A height of 2 gives 0.5 up.
			cowHint.x += 0.25f;	
			cowHint.y += cowChar.height * 0.25f;
			MouseClickHintManager.Instance.PointAt (COW_HINT_PTR_IDX, cowHint);
			myCowBubble.text = Localization.GetTranslation ("TUT_MAIN_4");
			myCowBubble.Refresh ();
			myCowBubble.SendMessage ("Show", SPEECH_BUBBLE_DURATION);
		}
		if (!ScriptedEventManager.Instance.doneTutorialBattle) {
			var catHint = cat.transform.position;
			var catChar = cat.GetComponent<CharacterController> ();
			catHint.x += 0.25f;	
			catHint.y += catChar.height * 0.25f;
			MouseClickHintManager.Instance.PointAt (CAT_HINT_PTR_IDX, catHint);
			myCatBubble.text = Localization.GetTranslation ("TUT_MAIN_5");
			myCatBubble.Refresh ();
			myCatBubble.SendMessage ("Show", SPEECH_BUBBLE_DURATION);
		}
	}
	
	private void HideHintboxAndPointers ()
	{
		myIsShowingHints = false;
		GUIManager.Instance.Remove (myHintbox, 1);
		HintBoxManager.Instance.RemoveHint (myHintbox);
		MouseClickHintManager.Instance.Hide (COW_HINT_PTR_IDX);
		MouseClickHintManager.Instance.Hide (CAT_HINT_PTR_IDX);

		myCowBubble.Hide();
		myCatBubble.Hide();
	}
}
