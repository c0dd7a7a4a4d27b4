/*
 * Runs a scripted cutscene in which UFOs descend onto friend characters, lift them up, show their
 * cries for help, then fly them off to the right and destroy them. StartEvent resets the phase
 * flags, records start x positions, then waits for myIsFinished before a final delay and EndEvent.
 * Update runs one phase per frame through a chain of flags: abducting, friend moving up, crying,
 * moving out. Each moving phase drives myProgress from 0 to 1 and resets it to 0 before handing
 * off. ufo[i] is paired with monsterFriend[i] and friendCryForHelp[i] throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventFriendsExit : EventBase
{
	private const float UFO_START_Y = 2f;
	private const float UFO_END_Y = 1.5f;
	private const float UFO_END_X = 15f;
	private const float UFO_ABDUCTION_OFFSET = 1f;
	private const float FRIEND_START_Y = -0.5f;

	public GameObject mainUfo;
	public GameObject[] ufo;
	public GameObject[] monsterFriend;
	public AudioClip[] friendCryForHelp;
	public float ufoSpeedMultiplier;
	public float monsterFriendSpeedMultiplier;
	public float waitBeforeEnd;

	private float myProgress = 0;
	private float ufoStartPosX;
	private bool myIsUfoAbducting = false;
	private bool myIsFriendCrying = false;
	private bool myIsUfoMovingOut = false;
	private bool myIsFriendMovingUp = false;
	private List<float> friendStartPosX = new List<float>();

	public override IEnumerator StartEvent() {
		myProgress = 0f;
		myIsUfoAbducting = true;
		myIsFriendCrying = false;
		myIsUfoMovingOut = false;
		myIsFriendMovingUp = false;
		// All UFOs take one start x from the first UFO, and the main UFO's exit path later starts
		// from this same x.
		ufoStartPosX = ufo[0].transform.position.x;
		// monsterFriend is indexed by the UFO index, so it needs at least ufo.Length entries.
		for(int i=0; i<ufo.Length; i++)
			friendStartPosX.Add(monsterFriend[i].transform.position.x);

		while (!myIsFinished) {
			yield return 0;
		}

		yield return new WaitForSeconds(waitBeforeEnd);

		EndEvent();
	}

	void Update() {
		if (myIsUfoAbducting) {

			// The height is shared by all UFOs and is interpolated between 2 and 1.5 as myProgress
			// goes from 0 to 1.
			float newPosY = Easing.Hermite(UFO_START_Y, UFO_END_Y, myProgress);
			for (int i = 0; i < ufo.Length; i++) {
				Vector3 pos = ufo[i].transform.position;
				pos.y = newPosY;
				ufo[i].transform.position = pos;

				// Each UFO's x closes in on its own friend's current x, so it ends the phase
				// directly above that friend.
				float newPosX = Easing.Hermite(ufoStartPosX, monsterFriend[i].transform.position.x, myProgress);
				pos = ufo[i].transform.position;
				pos.x = newPosX;
				ufo[i].transform.position = pos;
			}

			// myProgress grows by deltaTime times the multiplier each frame, so a multiplier of
			// 0.5 needs about 2 units of Timer time.
			myProgress += Timer.deltaTime * ufoSpeedMultiplier;
			if (myProgress >= 1f) {
				myProgress = 0f;
				myIsUfoAbducting = false;
				myIsFriendMovingUp = true;
				for (int i = 0; i < ufo.Length; i++) {
					// Gravity is zeroed so the controller does not pull the friend down while the
					// next phase sets its y every frame.
					monsterFriend[i].GetComponent<Platformer3DController>().movement.gravity = 0;
					monsterFriend[i].GetComponentInChildren<FriendEmoticon>().state = FriendEmoticon.State.Alert;
					monsterFriend[i].tag = "Untagged";
					// The cry for help only plays when the friend's audio volume is above zero.
					if (monsterFriend[i].audio.volume > 0)
						monsterFriend[i].audio.PlayOneShot(friendCryForHelp[i]);
				}

			}
		}
		else if (myIsFriendMovingUp) {

			// Friends rise from -0.5 to one offset below the UFO height, which is 1.5 - 1 = 0.5.
			float newPosY = Easing.Hermite(FRIEND_START_Y, UFO_END_Y - UFO_ABDUCTION_OFFSET, myProgress);
			for (int i = 0; i < ufo.Length; i++) {
				Vector3 pos = monsterFriend[i].transform.position;
				pos.y = newPosY;
				monsterFriend[i].transform.position = pos;
			}

			myProgress += Timer.deltaTime * monsterFriendSpeedMultiplier;
			if (myProgress >= 1f) {
				myProgress = 0f;
				myIsFriendMovingUp = false;
				myIsFriendCrying = true;
			}
		}
		else if (myIsFriendCrying) {
			// FriendCry clears myIsFriendCrying before its first yield, so it is started only
			// once, and Update idles until it sets myIsUfoMovingOut.
			StartCoroutine(FriendCry());
		}
		else if (myIsUfoMovingOut) {

			for (int i = 0; i < ufo.Length; i++) {
				// The friend's recorded start x is where abduction left its UFO, so each UFO flies
				// from there to x = 15.
				float newPosX = Easing.Hermite(friendStartPosX[i], UFO_END_X, myProgress);
				Vector3 pos = ufo[i].transform.position;
				pos.x = newPosX;
				ufo[i].transform.position = pos;

				// Each friend is placed 1 unit below its UFO, so it is carried along.
				pos.y -= UFO_ABDUCTION_OFFSET;
				monsterFriend[i].transform.position = pos;
			}

			float mainUfoPosX = Easing.Hermite(ufoStartPosX, UFO_END_X, myProgress);
			Vector3 mainUfoPos = mainUfo.transform.position;
			mainUfoPos.x = mainUfoPosX;
			mainUfo.transform.position = mainUfoPos;

			myProgress += Timer.deltaTime * ufoSpeedMultiplier;
			if (myProgress >= 1f) {
				myProgress = 0f;
				myIsUfoMovingOut = false;
				// This lets StartEvent's wait loop exit. The main UFO is moved but not destroyed.
				myIsFinished = true;
				for (int i = 0; i < ufo.Length; i++) {
					Destroy(ufo[i]);
					Destroy(monsterFriend[i]);
				}
			}
		}
	}

	private IEnumerator FriendCry() {
		myIsFriendCrying = false;

		FriendEmoticon monsterEmoticon = GameObject.FindWithTag("Monster").GetComponentInChildren<FriendEmoticon>();
		monsterEmoticon.state = FriendEmoticon.State.Alert;

		// The bubbles are tied to the first two friends, so monsterFriend needs at least two
		// entries.
		SpeechBubble bubble1 = HintBoxManager.Instance.AddBubble(Localization.GetTranslation("TUT_MAIN_12"), monsterFriend[0], 400, 0);
		SpeechBubble bubble2 = HintBoxManager.Instance.AddBubble(Localization.GetTranslation("TUT_MAIN_13"), monsterFriend[1], 400, 0);

		yield return new WaitForSeconds(3f);

		monsterEmoticon.state = FriendEmoticon.State.None;
		monsterEmoticon.show = false;
		GameObject.FindWithTag("Monster").GetComponentInChildren<ParticleEmitter>().minSize = 1;
		GameObject.FindWithTag("Monster").GetComponentInChildren<ParticleEmitter>().maxSize = 1;

		bubble1.SendMessage("FadeOut", 1f);
		bubble2.SendMessage("FadeOut", 1f);

		// The 1.5 s wait outlasts the 1 s fade before the UFOs start leaving.
		yield return new WaitForSeconds(1.5f);

		myIsUfoMovingOut = true;
	}
}
