using UnityEngine;

/// <summary>
/// Sent when a full token energy fires its power-up.
/// </summary>
public class TokenEffectTriggeredMessage : Message
{
	/// <summary>The kind of the power-up to fire.</summary>
	public Token.Type tokenType;

	/// <summary>
	/// Sends that the power-up of the given kind fires.
	/// </summary>
	public TokenEffectTriggeredMessage(Token.Type tokenType)
	{
		this.tokenType = tokenType;
		Publish();
	}
}
