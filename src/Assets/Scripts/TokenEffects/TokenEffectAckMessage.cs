using UnityEngine;

/// <summary>
/// Sent when the puzzle board has stopped and gives the requesting power-up effect its turn.
/// </summary>
public class TokenEffectAckMessage : Message
{
	/// <summary>
	/// Sends the message.
	/// </summary>
	public TokenEffectAckMessage()
	{
		Publish();
	}
}
