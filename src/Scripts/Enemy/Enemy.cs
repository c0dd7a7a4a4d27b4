using UnityEngine;

//! Base class for all enemies in the game (e.g. trucks, chopper, soldiers).
public class Enemy : Target
{
	public enum State
	{
		Idle,
		Hunt,
		Attack,
		Patrol,
		Slammed,
		TurnAround,
		WanderAround,
		RunAway,
		Dead
	}
	
	//! Default mapping for sprite expected by the associated start/kill effects.
	public enum Type
	{
		Town_Farmer,
		Town_Gunner,
		Town_Oxcart,
		Town_Tractor,
		Town_Chicken,
		
		City_Police,
		City_Granny,
		City_Fireman,
		City_SWAT,
		City_PoliceCar,
		City_FireTruck,
		City_MIB,
		
		Space_Alien,
		Space_Robot,
		Space_Astronaut,
		Space_Scientist,
		
		Anything,
	};
	
	//! Whether the enemy should drop token when the enemy is trapped.
	public bool dropsToken = true;
	//! Probability for dropping a token (0 to 1).
	public float chanceToDropToken = 0.5f;
	public Type type;
	//! Whether it is alright to replace this enemy with a wreck.
	public bool wreckable;
	//! Prefab to be used to for the wreck
	public GameObject wreckPrefab;
	//! Whether this enemy currently hunt for the monster or not.
	public bool ignoreMonster;
	protected GameObject myTarget;				// target to attack
	protected GameObject myMonster; 
	protected Platformer3DController myController;	// parent on movement
	protected State myState;

	private bool myHaveWeReset;
	
	/// <summary>
	/// Both hooks always run, even when the new state equals the old one. OnExitState gets the
	/// outgoing state before the field changes, so myPrevState is already set inside either hook.
	/// </summary>
	public State state
	{
		get { return myState; }
		set 
		{ 
			myPrevState = myState;
			OnExitState(myPrevState);
			myState = value;
			OnEnterState(myState);
		}
	}
	
	protected State myPrevState;
	private float myMonsterMinDistance = 5f;

	//! Returns true if this enemy is currently "alive" and not waiting  to be used.
	public virtual bool IsActive()
	{
		return gameObject.active;
	}
	
	//! Reset the enemy to its dormant state.
	public virtual void Reset()
	{
		// The first Reset only sets the sound volume and sets the flag, so it never spawns
		// anything or drops a token. Every later Reset frees trapped enemies or may drop a token.
		if (myHaveWeReset)
		{
			ReleaseTrappedEnemy();
		}
		
		else
		{
			// Set audio volume here.
			AudioSource audio = GetComponentInChildren<AudioSource>();
			if (audio)
			{
				audio.volume = PlayerPrefsManager.VolumeSfx;
			}
			
			myHaveWeReset = true;
		}
		
		// The position is zeroed relative to the current parent, before the object is deactivated.
		transform.localPosition = Vector3.zero;
		gameObject.active = false;
	}

	//! Wakes the enemy at the given position and initialize its internal state.
	public virtual void Wake(Vector3 worldPosition)
	{
		transform.position = worldPosition;
		gameObject.active = true;
	}

	//! Kills the enemy and releases it to the pool.
	public virtual void Kill()
	{
		// EnemySpawnPoint.OnEnemyKilled only counts enemies that are still its children, so the
		// message must be created before the enemy is moved to the manager.
		new EnemyKilledMessage(this);
		// Move this object back to the enemy manager first.
		transform.parent = EnemyManager.Instance.transform;
	}

	//! Return whether this enemy is currently facing the target monster object.
	public bool IsFacingMonster()
	{
		if (myTarget != null)
		{
			float dirX = myTarget.transform.position.x - transform.position.x;
			// When the target is exactly level on x, this returns false, so callers flip every
			// time.
			return (dirX > 0 && IsFacingRight()) || (dirX < 0 && IsFacingLeft());
		}
		
		return false;
	}

	//! Return whether this enemy is currently facing left.
	public bool IsFacingLeft()
	{
		// Positive x scale means facing left. A zero scale counts as facing neither way.
		return transform.localScale.x > 0;
	}

	//! Return whether this enemy is currently facing right.
	public bool IsFacingRight()
	{
		return transform.localScale.x < 0;
	}

	//! Force the enemy to face left.
	public void FlipLeft()
	{
		Vector3 scl = transform.localScale;
		// The scale is only negated when the enemy faces the other way, so repeated calls never
		// toggle.
		if (scl.x < 0)
		{
			scl.x *= -1;
			transform.localScale = scl;
		}
	}

	//! Force the enemy to face right.
	public void FlipRight()
	{
		Vector3 scl = transform.localScale;
		if (scl.x > 0)
		{
			scl.x *= -1;
			transform.localScale = scl;
		}
	}

	//! Flip the direction the enemy is currently facing.
	public void Flip()
	{
		Vector3 scl = transform.localScale;
		scl.x *= -1;
		transform.localScale = scl;
	}

	protected virtual void Awake()
	{
		myController = GetComponent<Platformer3DController>();
	}

	void Start() 
	{
	}
	
	//! When the enemy exits the given state.
	protected virtual void OnExitState(State s) {}
	
	//! When the enemy enters the given state.
	protected virtual void OnEnterState(State s) {}

	protected void DetermineInitialDirection()
	{
		myTarget = GetMonsterObject();
	
		if (myTarget != null)
		{
			float dirX = myTarget.transform.position.x - transform.position.x;
			
			// When the monster is level on x, the enemy faces left.
			if (dirX > 0)
			{
				FlipRight();
			}
				
			else
			{
				FlipLeft();
			}
		}
	}
	
	protected GameObject GetMonsterObject()
	{
		// One tagged monster is picked at random and cached, so the choice stays fixed. If none
		// exists, null is returned and the search is repeated on the next call. A destroyed
		// monster compares equal to null, so a new one is then picked.
		if (myMonster == null)
		{
			GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
			
			if (monsters.Length > 0)
			{
				int randomIndex = Random.Range(0, monsters.Length);
				myMonster = monsters[randomIndex];
			}
		}
		
		return myMonster;
	}

	private void ReplaceWithWreck()
	{
		Vector3 position = transform.position;
		GameObject go = (GameObject)Instantiate(wreckPrefab, position, wreckPrefab.transform.rotation);
		// The explosion origin sits just below and in front of the wreck, so the push is up and
		// away from the camera side.
		go.rigidbody.AddExplosionForce(400, position - (Vector3.up * 0.1f) + (Vector3.forward * 0.1f), 0f, 30f);
		
		// Play a sound when this enemy is killed.
		EnemySFX enemySFX = GetComponent<EnemySFX>();
		if (enemySFX && go.audio)
		{
			int randIdx = Random.Range(0, enemySFX.sfxKill.Length);
			if (enemySFX.sfxKill[randIdx])
			{
				go.audio.volume = PlayerPrefsManager.VolumeSfx;
				if (go.audio.volume > 0)
				{
					go.audio.PlayOneShot(enemySFX.sfxKill[randIdx]);
				}
			}
		}
		
		// The integer Random.Range excludes its upper bound, so this yields 0 or 1, giving each
		// spin half the time.
		int randChoice = Random.Range(0, 2);
		
		if (randChoice == 0)
		{
			// X-Axis-based spin.
			go.rigidbody.AddTorque(Vector3.right * 300f);
		}
		
		else if (randChoice == 1)
		{
			// Z-Axis-based spin, dependent on which way the original item was moving.
			if (IsFacingRight())
			{
				go.rigidbody.AddTorque(Vector3.forward * 300f);
			}
			
			else
			{
				go.rigidbody.AddTorque(Vector3.forward * -300f);
			}
			
		}
	}
	
	private int GetIgnoreMaskForWreck()
	{
		int result = 0;
		
		result |= (1 << LayerMask.NameToLayer("Building"));
		result |= (1 << LayerMask.NameToLayer("Monster"));
		result |= (1 << LayerMask.NameToLayer("Friend"));
		result |= (1 << LayerMask.NameToLayer("Enemy"));
		
		return result;
	}
	
	//! Find the nearest monster or friend to hunt.
	protected virtual void TargetNearest()
	{
		Vector3 diff = Vector3.zero;
		float dist = Mathf.Infinity;		
		// The monster is kept as the target when it is within myMonsterMinDistance (5 units). When
		// ignoreMonster is set, dist stays infinite, so any active friend wins. If there is no
		// friend, myTarget is still the monster.
		myTarget = GetMonsterObject();
		
		if (!ignoreMonster)
		{
			if (myTarget != null)
			{
				diff = myTarget.transform.position - transform.position;
				dist = diff.magnitude;
	
				// Do not bother targetting others, if there is a monster close enough to the enemy.
				if (dist < myMonsterMinDistance)
				{
					return;
				}
			}
		}
		
		GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
		
		if (friends != null)
		{
			foreach (GameObject friend in friends)
			{
				if (!friend.active)
				{
					continue;
				}
				
				diff = friend.transform.position - transform.position;
				float friendDist = diff.magnitude;
				// A friend replaces the monster only if it is strictly closer.
				if (friendDist < dist)
				{
					dist = friendDist;
					myTarget = friend;
				}
			}
		}
	}
	
	//! Free the trapped nurses or items, turn them back to enemies.
	private void ReleaseTrappedEnemy()
	{
		EnemySpawnPoint sp = (EnemySpawnPoint)GetComponentInChildren(typeof(EnemySpawnPoint));
		
		if (sp != null)
		{
			// maxGroupCount enemies are requested, and the pool may return fewer. Each one is
			// jittered: x and z by -0.25 to +0.5, and y by 0 to 0.75. For example, an offset of 2
			// gives 2 * 0.25 = 0.5.
			int nSpawn = sp.maxGroupCount;
			Enemy enemy = null;
			for (int i = 0; i < nSpawn; ++i)
			{
				enemy = sp.Spawn();
				
				if (enemy != null)
				{
					Vector3 newPosition = enemy.transform.position;
					float offset = Random.Range(-1f, 2f);
					newPosition.x += (offset * 0.25f);
					offset = Random.Range(0f, 3f);
					newPosition.y += (offset * 0.25f);
					offset = Random.Range(-1f, 2f);
					newPosition.z += (offset * 0.25f);
					
					enemy.transform.position = newPosition;
					// Reparenting away from the spawn point means its killed handler no longer
					// counts these enemies.
					enemy.transform.parent = GameObject.Find("Entities/Enemies").transform;
				}
			}
		}
		else
		{
			if (dropsToken)
			{
				// A chanceToDropToken of 0 never drops. A chance of 0.5 drops about half the time.
				if (Random.Range(0, 1f) < chanceToDropToken)
				{
					Vector3 spawnPosition = colliderInChildren.bounds.center;
					Token token = TokenManager.Instance.GetToken();
	            	if (token != null)
	            	{
	                	token.Wake(spawnPosition);
	                	new TokenDroppedMessage();
	            	}
				}
			}
		}
	}
}
