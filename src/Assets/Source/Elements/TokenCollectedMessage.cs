using UnityEngine;

/// <summary>
/// Sent when the monster collects a token.
/// </summary>
public class TokenCollectedMessage : Message
{
	/// <summary>The kind of the collected token.</summary>
	public Token.Type type;

	/// <summary>
	/// Sends the message for a collected token of the given kind.
	/// </summary>
	public TokenCollectedMessage(Token.Type type)
	{
		this.type = type;
		Publish();
	}
}
