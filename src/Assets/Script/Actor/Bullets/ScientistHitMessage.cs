using UnityEngine;

/// <summary>
/// Sent when a scientist's bullet hits the monster: the puzzle board freezes for a while.
/// </summary>
public class ScientistHitMessage : Message
{
	/// <summary>
	/// Sends the message.
	/// </summary>
	public ScientistHitMessage()
	{
		Publish();
	}
}
