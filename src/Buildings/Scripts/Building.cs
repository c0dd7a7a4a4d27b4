using UnityEngine;

/// <summary>
/// A building of the battlefield that the monster attacks. Each hit squashes it; when its hit points run out
/// it is converted (becomes peaceful) and drops what it holds: a friend, a group of enemies or tokens.
/// It hops up while the monster is at it and lands when the monster goes.
/// </summary>
public class Building : Target
{
	/// <summary>What the building drops when it is converted.</summary>
	public enum Droppable
	{
		None,
		Enemy,
		Friend,
		Token
	}

	/// <summary>Hostile until its hit points run out, then peaceful.</summary>
	public enum State
	{
		Hostile,
		Peaceful
	}

	/// <summary>What the building drops: the friend of its FriendSpawnPoint child, the group of its EnemySpawnPoint child, or tokens.</summary>
	public Droppable droppable;
	/// <summary>The number of tokens dropped by a Token building (TokenManager pools as many).</summary>
	public int maxTokenToSpawn;

	private State myState;
	private int myMaxHitPoints;

	/// <summary>Hostile or peaceful (converted).</summary>
	public State CurrentState
	{
		get { return myState; }
	}

	void Awake()
	{
		myMaxHitPoints = hitPoints;
	}

	/// <summary>Takes the damage, squashes and updates the HP bar; converts the building when no hit points are left.</summary>
	public override void ApplyDamage(int damage)
	{
		if (myState == State.Peaceful)
		{
			return;
		}

		base.ApplyDamage(damage);

		if (hpBar)
		{
			hpBar.value = hitPoints * 1f / myMaxHitPoints;
		}

		SendMessage("AnimateSquash", SendMessageOptions.DontRequireReceiver);

		if (!alive)
		{
			Convert();
		}
	}

	private void Convert()
	{
		myState = State.Peaceful;
		ShowHealthBar(false);
		SendMessage("FooDown", SendMessageOptions.DontRequireReceiver);

		switch (droppable)
		{
			case Droppable.Friend:
				FriendSpawnPoint friendSpawnPoint = GetComponentInChildren<FriendSpawnPoint>();
				if (friendSpawnPoint)
				{
					friendSpawnPoint.Spawn();
				}
				break;
			case Droppable.Enemy:
				EnemySpawnPoint enemySpawnPoint = GetComponentInChildren<EnemySpawnPoint>();
				if (enemySpawnPoint)
				{
					// the group leaves the building, which may still be landing from its hop, as a freed enemy's group does
					Transform enemies = GameObject.Find("Entities/Enemies").transform;
					for (int i = 0; i < enemySpawnPoint.maxGroupCount; i++)
					{
						Enemy enemy = enemySpawnPoint.Spawn();
						if (enemy != null)
						{
							enemy.transform.parent = enemies;
						}
					}
				}
				break;
			case Droppable.Token:
				for (int i = 0; i < maxTokenToSpawn; i++)
				{
					Token token = TokenManager.Instance.GetToken();
					if (token != null)
					{
						token.Wake(colliderInChildren.bounds.center);
						new TokenDroppedMessage();
					}
				}
				break;
		}

		new BuildingConvertedMessage(this);
	}

	/// <summary>From BuildingCollisionHandler: the monster comes to a hostile building, which hops up.</summary>
	void OnChildTriggerEnter(Collider other)
	{
		if (myState == State.Hostile && other.tag == "Monster")
		{
			SendMessage("FooUp", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>From BuildingCollisionHandler: the monster leaves a hostile building, which lands.</summary>
	void OnChildTriggerExit(Collider other)
	{
		if (myState == State.Hostile && other.tag == "Monster")
		{
			SendMessage("FooDown", SendMessageOptions.DontRequireReceiver);
		}
	}
}
