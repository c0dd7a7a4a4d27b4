using UnityEngine;

/// <summary>
/// Sent when a power-up effect is done with the puzzle board.
/// </summary>
public class TokenEffectEndMessage : Message
{
	/// <summary>
	/// Sends the message.
	/// </summary>
	public TokenEffectEndMessage()
	{
		Publish();
	}
}
