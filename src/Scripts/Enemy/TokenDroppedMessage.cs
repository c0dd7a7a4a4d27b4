using UnityEngine;

/// <summary>
/// Sent when a token is dropped on the battlefield.
/// </summary>
public class TokenDroppedMessage : Message
{
	/// <summary>
	/// Sends the message.
	/// </summary>
	public TokenDroppedMessage()
	{
		Publish();
	}
}
