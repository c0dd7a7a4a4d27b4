/*
 * Ends the spaceship tutorial one frame after starting. It gives character control back, marks the
 * tutorial as done and no longer playing, and signals the event's end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventEndPuzzle : EventBase
{
	public override IEnumerator StartEvent()
	{
        yield return 0;
        ControlManager.Instance.controlCharacterEnabled = true;
        ScriptedEventManager.Instance.IsPlayingTutorialSpaceship = false;
        ScriptedEventManager.Instance.doneTutorialSpaceship = true;
        EndEvent();
	}
}
