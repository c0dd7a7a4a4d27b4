using System.Collections.Generic;
using UnityEngine;

/**
* A spawn point for particular enemy type. Each spawn point can specify the enemy type
* (and the prefab to utilize when spawning it), the interval between spawns, and the
* interval when it cannot spawn any new reinforcements.
*/
//!	This is used to populate the world with Enemy objects, including soldiers and vehicles.
public class EnemySpawnPoint : MonoBehaviour 
{
	//! Type of enemy to create from this point (as defined in Enemy.Type).
	public Enemy.Type enemyType;
	//! Wave timer, specifies how long one must wait to spawn another enemy.
	public float spawnInterval;
	//! One wave timer, specifies the duration one must wait before another "wave" can be created.
	public float waveInterval;
	//! Specifies the number of enemies of this particular type to send in a wave.
	public int maxGroupCount;
	
	//! Timer for the spawning interval between enemies.
	protected TimedAction spawnTimer;
	//! Timer for transitioning between enemy waves.
	protected TimedAction waveTimer;
	private int myGroupCount;

	// Use this for initialization
	void Awake() 
	{
		// The intervals are read once here. Changing the fields later does not affect these
		// timers.
		spawnTimer = new TimedAction(spawnInterval);
		waveTimer = new TimedAction(waveInterval);
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(EnemyKilledMessage), OnEnemyKilled);
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(EnemyKilledMessage), OnEnemyKilled);
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}

	void OnGameOver(Message message)
	{
		spawnTimer.active = false;
		waveTimer.active = false;
	}
	
	void OnEnemyKilled(Message message)
	{
		EnemyKilledMessage msg = (EnemyKilledMessage)message;
		Enemy enemy = msg.source;
		
		// Trigger the waveTimer only after the last child enemy that belongs to
		// this spawn point is destroyed.
		if (enemy.transform.parent != transform)
		{
			return;
		}
		
		// The dying enemy is still a child while this runs, so a count of 1 means it was the last
		// one.
		if (GetComponentsInChildren(typeof(Enemy)).Length == 1)
		{
			waveTimer.active = true;
		}
	}

	void Start()
	{
		// The wave timer only runs after this point's last child is killed.
		waveTimer.active = false;
	}

	/// Spawn the corresponding enemy type into the world.
	public Enemy Spawn()
	{
		// Request a managed copy of the enemy type.
		Enemy enemy = EnemyManager.Instance.GetEnemyOfType(enemyType);
		
		if (enemy != null)
		{
			// Initialize the object.
			enemy.Wake(transform.position);
			// ...parent it to ourselves until it gets killed.
			enemy.transform.parent = transform;
			new EnemySpawnedMessage(enemy);
		}
		
		return enemy;
	}
	
	/// <summary>
	/// Update timer states.
	/// </summary>	
	void Update()
    {
		if (spawnTimer.Ready(Timer.deltaTime))
		{
			// Spawn an enemy at each interval until the group is complete.
			if (myGroupCount++ < maxGroupCount)
			{
				Spawn();
			}
			else
			{
				// Pause the timer for this wave.
				myGroupCount = 0;
				spawnTimer.active = false;
			}
		}
		
		if (waveTimer.Ready(Timer.deltaTime))
		{
			// The wave timer fires once, then hands control back to the spawn timer.
			waveTimer.active = false;
			spawnTimer.active = true;
		}
	}
	
	void OnDrawGizmos()
	{
		if (maxGroupCount > 0)
		{
			Gizmos.DrawIcon(transform.position, "skull_icon.tif");
		}
	}
}
