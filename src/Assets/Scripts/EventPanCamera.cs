/*
 * Fades the main camera in, snaps it to the animator's start position, moves it to the end
 * position over duration seconds, then ends the event.
 */
using UnityEngine;
using System.Collections;

public class EventPanCamera : EventBase {
	public float duration;
	
	public override IEnumerator StartEvent() {
		Camera.main.SendMessage("FadeIn");
		
		GameObject camera = GameObject.FindWithTag("MainCamera");
		PositionAnimator anim = camera.GetComponent<PositionAnimator>();
		camera.transform.position = anim.fromPosition;
		
		anim.StartFixedDurationAnimation(anim.toPosition, duration);
		yield return new WaitForSeconds(duration);
		
		EndEvent();
	}
	
	void Update() {
	}
}
