/*
 * Plays the intro drop. The camera starts low at y -16 and, after a delay, eases up to -4.5 while
 * the UFO descends. The monster is then dropped, lands, the friends react, and control is handed
 * to the player. StartEvent yields on each StartCoroutine, so DropUFO finishes before the
 * one-second pause and DropMonster begins.
 */
using UnityEngine;
using System.Collections;

public class EventUFODrop : EventBase
{
	private const float CAM_START_Y = -16f;
	private const float CAM_END_Y = -4.5f;

	public float waitBeforeUfoDescend;
	public float ufoDescendSpeedMultiplier;
	public float waitBeforeDroppingMonster;
	public float waitBeforeMonsterGetsUp;
	public float waitBeforeFriendChangeEmoticon;
	public AudioClip monsterFall;
	
	private Vector3 MONSTER_START = new Vector3 (-7f, 0f, -1.25f);

	private float myUfoMoveProgress;
	
	public override IEnumerator StartEvent ()
	{
		// The camera is placed at the start height before the wait, so the delay is spent already
		// looking at the low position.
		SetCamPos (CAM_START_Y);
		yield return new WaitForSeconds (waitBeforeUfoDescend);
		myIsStarted = true;
		yield return StartCoroutine (DropUFO ());
		yield return new WaitForSeconds (1f);
		yield return StartCoroutine (DropMonster ());
	}
	
	private void SetCamPos (float y)
	{
		Vector3 camPos = PuzzleCamera.Instance.cameraComponent.transform.position;
		camPos.y = y;
		PuzzleCamera.Instance.cameraComponent.transform.position = camPos;
	}
	
	private IEnumerator DropUFO ()
	{
		while (myUfoMoveProgress < 1f) {
			float camY = Easing.Sinerp (CAM_START_Y, CAM_END_Y, myUfoMoveProgress);
			SetCamPos(camY);
			// With a multiplier of 0.25, the descent takes about four seconds of frames. The loop
			// ends as soon as progress reaches 1.
			myUfoMoveProgress += Time.deltaTime * ufoDescendSpeedMultiplier;
			yield return 0;
		}
	}
	
	private IEnumerator DropMonster ()
	{
		PuzzleUFO.Instance.SendMessage ("PlayDropLight");
		var monster = GameObject.FindWithTag ("Monster");
		yield return new WaitForSeconds (waitBeforeDroppingMonster);
		// The monster is sent DidDie first, and after 0.3 s it is moved to the fixed start point
		// so it can fall from there.
		monster.SendMessage ("DidDie");
		yield return new WaitForSeconds (0.3f);
		if (monster) {
			monster.transform.position = MONSTER_START;
		}
		
		yield return new WaitForSeconds (0.25f);
		var controller = monster.GetComponent<Monster> ();
		// Waits until the character controller reports grounded before the landing sound and
		// camera shake. If it never lands, this loop never ends.
		while (!controller.controller.characterController.isGrounded) {
			yield return 0;
		}
		if (monster.audio.volume > 0f) {
			monster.audio.PlayOneShot (monsterFall);
		}
		Camera.main.SendMessage("Shake");

		// All friends switch to Alert when the monster lands. The same array is set to Safe after
		// waitBeforeFriendChangeEmoticon.
		var friends = GameObject.FindGameObjectsWithTag ("Friend");
		foreach(GameObject f in friends)
		{
			var emote = f.GetComponentInChildren<FriendEmoticon> ();
			emote.state = FriendEmoticon.State.Alert;
		}
		
		yield return new WaitForSeconds (waitBeforeMonsterGetsUp);
		monster.SendMessage ("DidWake");
		monster.SendMessage ("DidAttack2");
		
		yield return new WaitForSeconds (waitBeforeFriendChangeEmoticon);
		foreach(GameObject f in friends)
		{
			var emote = f.GetComponentInChildren<FriendEmoticon> ();
			emote.state = FriendEmoticon.State.Safe;
		}

		// Player control is turned back on only after the whole drop has played out.
		ControlManager.Instance.controlCharacterEnabled = true;
		EndEvent ();
	}
}
