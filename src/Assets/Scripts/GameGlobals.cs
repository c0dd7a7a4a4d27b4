using UnityEngine;

/// <summary>Values of the game that the scripted events read.</summary>
public static class GameGlobals
{
	/// <summary>
	/// The current health of the player's ship, compared with PlayerPrefsManager.shipMaxHealth: the energy of the
	/// monster, whose bar the UFO carries (0 when there is no monster).
	/// </summary>
	public static int playerShipCurrentHealth
	{
		get
		{
			// Searches by tag on every read. A Monster-tagged object must carry MonsterEnergy.
			GameObject monster = GameObject.FindWithTag("Monster");
			return monster ? monster.GetComponent<MonsterEnergy>().currentEnergy : 0;
		}
	}
}
