using UnityEngine;

/// <summary>
/// Sent when a token energy is full.
/// </summary>
public class TokenEnergyMaxMessage : Message
{
	/// <summary>The kind of the full token energy.</summary>
	public Token.Type tokenType;

	/// <summary>
	/// Sends that the energy of the given token kind is full.
	/// </summary>
	public TokenEnergyMaxMessage(Token.Type tokenType)
	{
		this.tokenType = tokenType;
		Publish();
	}
}
