using UnityEngine;

//! Published when an enemy spawns into the game world.
public class EnemySpawnedMessage : Message
{
	public Enemy enemy;
	
	public EnemySpawnedMessage(Enemy enemy)
	{
		this.enemy = enemy;
		// Publishing happens in the constructor, so callers only write "new
		// EnemySpawnedMessage(enemy)".
		Publish();
	}
}
