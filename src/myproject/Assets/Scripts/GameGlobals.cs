using UnityEngine;

/// <summary>Values of the game that the scripted events read.</summary>
public static class GameGlobals
{
	/// <summary>The current health of the player's ship, compared with PlayerPrefsManager.shipMaxHealth.</summary>
	public static int playerShipCurrentHealth;
}
