/*
 * Plays a cutscene that takes control from the player and spins the monster for
 * WaitBeforeInterrupt. It then switches to looping boss music and walks the monster to each point
 * in moveToPosition, waiting WaitBeforeMove before each move and WaitBeforeEnd at the end. Update
 * does the spinning while myIsRotating is set.
 */
using UnityEngine;
using System.Collections;

public class EventInterrupted : EventBase
{
	public float WaitBeforeInterrupt;
	public float WaitBeforeMove;
	public float WaitBeforeEnd;
	public PortalMonster portal;
	public Vector3[] moveToPosition;
	public AudioClip bossMusic;

	private HintBox myHintBox;
	private Monster myMonster;
	private bool myIsRotating = false;

	public override IEnumerator StartEvent() {
		ControlManager.Instance.attackIndicator.renderer.enabled = false;

		GameObject monsterObj = GameObject.FindWithTag ("Monster");
		myMonster = monsterObj.GetComponent<Monster>();
		myIsRotating = true;
		
		// In the "DemoInsaneLevel" level the monster does not spin, and the current music stops at
		// once.
		if(Application.loadedLevelName == "DemoInsaneLevel")
			myIsRotating = false;
		
		if(portal)
			PortalMonster.Instance.GetComponentInChildren<BoxCollider>().size = Vector3.zero;

		myMonster.state = Monster.State.StandBy;
		ControlManager.Instance.controlCharacterEnabled = false;

		if(Application.loadedLevelName == "DemoInsaneLevel")
			BGM.Instance.Stop ();

		yield return new WaitForSeconds(WaitBeforeInterrupt);

		myIsRotating = false;
		if(portal)
			portal.SetActive(false);
		myMonster.controller.canRotate = true;

		//change the bgm to boss music
		BGM.Instance.Stop ();
		BGM.Instance.audio.clip = bossMusic;
		BGM.Instance.audio.loop = true;
		BGM.Instance.audio.Play ();

		foreach (var position in moveToPosition) {
			yield return new WaitForSeconds(WaitBeforeMove);
			// MoveTo is not awaited. The next move starts only after the next WaitBeforeMove
			// delay.
			myMonster.GetComponent<ControllableCharacter>().MoveTo(position);
		}

		yield return new WaitForSeconds(WaitBeforeEnd);

		EndEvent();
	}

	void Update() {
		if(myIsRotating)
			myMonster.transform.RotateAround(myMonster.transform.position, Vector3.up, Timer.deltaTime*1000);
	}
}
