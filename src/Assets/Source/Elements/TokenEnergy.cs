using UnityEngine;

/// <summary>
/// The energy of one power-up (token), charged by collected tokens.
/// </summary>
public class TokenEnergy : MonoBehaviour
{
	/// <summary>Energy at which the power-up fires.</summary>
	public int maxEnergy = 5;
	/// <summary>Energy a collected token adds.</summary>
	public int energyPerToken = 1;
	/// <summary>A locked energy is not charged.</summary>
	public bool locked = false;
	/// <summary>The power-up this energy charges.</summary>
	public Token.Type tokenType;

	private int myEnergy = 0;
	private int myExcess = 0;

	/// <summary>
	/// Adds the energy of the given number of tokens; sends the update, and the max message when full.
	/// </summary>
	public void Add(int numberOfTokens)
	{
		if (myEnergy < maxEnergy)
		{
			int energyAdded = numberOfTokens * energyPerToken;
			if (myEnergy + energyAdded > maxEnergy) myExcess = myEnergy + energyAdded - maxEnergy;
			myEnergy = Mathf.Clamp(myEnergy + energyAdded, 0, maxEnergy);
			new TokenEnergyUpdateMessage(tokenType, Mathf.Clamp01(myEnergy * 1f / maxEnergy));

			if (myEnergy >= maxEnergy)
				new TokenEnergyMaxMessage(tokenType);
		}
	}

	/// <summary>
	/// Starts again from what was added beyond the full energy.
	/// </summary>
	public void ResetWithExcess()
	{
		myEnergy = Mathf.Clamp(myExcess, 0, maxEnergy);
		myExcess = 0;
		new TokenEnergyUpdateMessage(tokenType, myEnergy * 1f / maxEnergy);
		if (myEnergy >= maxEnergy) new TokenEnergyMaxMessage(tokenType);
	}
}
