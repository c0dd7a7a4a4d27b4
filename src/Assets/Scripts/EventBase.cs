/*
 * Base for scripted events: StartEvent does nothing by default, and EndEvent announces completion
 * with an EventEndMessage.
 */
using UnityEngine;
using System.Collections;

public class EventBase : MonoBehaviour {
	protected bool myIsStarted = false;
	protected bool myIsFinished = false;
	
	public virtual IEnumerator StartEvent() {
		yield break;
	}
	
	public virtual void EndEvent() {
		new EventEndMessage(this);
	}
}
