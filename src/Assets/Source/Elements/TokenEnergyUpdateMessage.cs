using UnityEngine;

/// <summary>
/// Sent when a token energy changes.
/// </summary>
public class TokenEnergyUpdateMessage : Message
{
	/// <summary>The kind of the token energy.</summary>
	public Token.Type tokenType;
	/// <summary>The energy from 0 (empty) to 1 (full).</summary>
	public float normalizedValue;

	/// <summary>
	/// Sends the new energy of the given token kind.
	/// </summary>
	public TokenEnergyUpdateMessage(Token.Type tokenType, float normalizedValue)
	{
		this.tokenType = tokenType;
		this.normalizedValue = normalizedValue;
		Publish();
	}
}
