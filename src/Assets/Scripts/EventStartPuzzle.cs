using UnityEngine;
using System.Collections;

/// <summary>
/// Opens the puzzle lesson of the prologue (the counterpart of EventEndPuzzle): the board and the stash, which
/// MainGameTutorial leaves off, run and take the player's clicks from now on.
/// </summary>
public class EventStartPuzzle : EventBase
{
	public override IEnumerator StartEvent()
	{
		// Switches the components and the player's control on together, one frame after the event
		// starts.
		yield return 0;
		PuzzleBoard.Instance.enabled = true;
		PuzzleBoard.Instance.playerControlEnabled = true;
		PuzzleStash.Instance.enabled = true;
		PuzzleStash.Instance.playerControlEnabled = true;
		EndEvent();
	}
}
