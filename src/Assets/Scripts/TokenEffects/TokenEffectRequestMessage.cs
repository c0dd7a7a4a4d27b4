using UnityEngine;

/// <summary>
/// Sent when a power-up effect asks the puzzle board to stop for it.
/// </summary>
public class TokenEffectRequestMessage : Message
{
	/// <summary>
	/// Sends the message.
	/// </summary>
	public TokenEffectRequestMessage()
	{
		Publish();
	}
}
