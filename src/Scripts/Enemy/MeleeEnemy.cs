using System.Collections.Generic;
using UnityEngine;

/**
* Base class for enemies that must be within a certain proximity to the monster to 
* "attack" the monster. Functions to specifies the attackDelay for each attack, animations
* for attack/die, and the communication with the monster. Extensible for additional enemy
* characteristics.
*/
public class MeleeEnemy : Enemy 
{
	public PlaneSpriteAnimator animWalk;
	public PlaneSpriteAnimator animAttack;
	public PlaneSpriteAnimator animDie;
	protected PlaneSpriteAnimator currentAnim	//< Accessor for the current sprite animation attached to this object.
	{
		get {return myCurrentAnim;}
		set
		{
			if (myCurrentAnim != null)
			{
				myCurrentAnim.renderer.enabled = false;
				myCurrentAnim.Stop();
			}
			
			myCurrentAnim = value;
			myCurrentAnim.renderer.enabled = true;
		}
	}
	
	private PlaneSpriteAnimator myCurrentAnim;
	private TimedAction myAttackTimer;
	private PathFinding myPathFinding;
	private int myMaxHitPoints;
	private bool myIsDead;
	
	//! When enemy is attacked.
	public override void ApplyDamage(int damage)
	{
		if (state == State.Dead)
		{
			return;
		}
		
		base.ApplyDamage(damage);
		
		// Offset the HP bar when the enemy has a visible one.
		if (hpBar)
		{
			hpBar.value = hitPoints * 1f / myMaxHitPoints;
		}
		
		if (hitPoints <= 0)
		{
			Kill();
			return;
		}
	}
	
	//! Enemy has been killed. Notify the manager about the kill.
	public override void Kill()
	{
		myState = State.Dead;
		base.Kill();
		
		currentAnim.Stop();
		myController.StopMove();
		
		state = State.Dead;
	}
	
	//! Wake the enemy at the given position with full health and start hunting.
	public override void Wake(Vector3 worldPosition)
	{
		base.Wake(worldPosition);
		
		hitPoints = myMaxHitPoints;
		if (hpBar)
		{
			hpBar.value = 1f;
			hpBar.show = false;
		}
		
		myIsDead = false;
		
		visible = true;
		myTarget = GetMonsterObject();
		// Hunt the monster first.
		state = State.Hunt;
	}
	
	public override void Reset()
	{
		base.Reset();
		hitPoints = myMaxHitPoints;
		if (hpBar)
		{
			hpBar.value = 1f;
			hpBar.show = false;
		}
		
		currentAnim.Stop();
	}
	
	//! Called when the enemy attacks the monster.
	public virtual void Attack()
	{
		if (myTarget != null)
		{
			myTarget.SendMessage("ApplyDamage", attackDamage);
			SendMessage("DidAttack", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected override void Awake () 
	{
		base.Awake();
		
		myAttackTimer = new TimedAction(attackDelay);
		currentAnim = animWalk;
		
		myPathFinding = (PathFinding)GetComponent(typeof(PathFinding));
		myMaxHitPoints = hitPoints;
		
		// Pre-calculate the max length of the kill audio clips.
		float maxKillLength = 1f;
		int i;
		EnemySFX enemySFX = (EnemySFX)GetComponent(typeof(EnemySFX));
		if (enemySFX)
		{
			if (enemySFX.sfxKill.Length > 0)
			{
				for (i = 0; i < enemySFX.sfxKill.Length; ++i)
				{
					if (maxKillLength < enemySFX.sfxKill[i].length)
					{
						maxKillLength = enemySFX.sfxKill[i].length;
					}
				}
			}
		}
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
		
		if (currentAnim)
		{
			currentAnim.Play();
		}
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}
	
	void OnGameOver(Message message)
	{
		// Clear state.
		state = State.Idle;
	}
	
	void OnGameClear(Message message)
	{
		// Clear state.
		if (state != State.Dead)
			Kill();
	}

	void Start () 
	{
		myTarget = GetMonsterObject();
		state = State.Hunt;
	}
	
	protected override void OnExitState(State s)
	{
	}
	protected override void OnEnterState(State s)
	{
		if (s == State.Hunt)
		{
			if (myTarget != null)
			{
				myPathFinding.target = myTarget.transform;
				currentAnim = animWalk;
				currentAnim.Play();
			}
		}
		
		else if (s == State.Attack)
		{
			myPathFinding.target = null;
			myController.StopMove();
			currentAnim = animAttack;
			currentAnim.Play();
			myAttackTimer.currentTick = myAttackTimer.delay;
		}
		
		else if (s == State.Dead)
		{
			if (wreckable)
			{
				SendMessage("ReplaceWithWreck");
			}
			else
			{
				currentAnim = animDie;
				currentAnim.ResetAndStop();
				currentAnim.Play();
			}
			visible = false;
		}
		
		else if (s == State.Idle)
		{
			myController.StopMove();
		}
	}
	
	void Update () 
	{
		// Mark the object to "die" the next time it updates, not while it is
		// in one of the PlaneSpriteAnimator callbacks.
		if (myIsDead)
		{
			Reset();
			return;
		}
		
		// Try to hunt the nearest monster (or friend) as best as possible.
		Vector3 diff = Vector3.zero;
		float dist = Mathf.Infinity;
		TargetNearest();
		if (myTarget != null)
		{
			diff = myTarget.transform.position - transform.position;
			dist = diff.magnitude;		
		}
		
		switch (state)
		{
			case State.Hunt:
				// Move towards the target.
				Vector3 direction = Vector3.zero;
				if (dist > attackRange)
				{
					if (myPathFinding != null && myPathFinding.nextPoint != Vector3.zero)
						direction = (myPathFinding.nextPoint - transform.position).normalized;
					else
						direction = diff.normalized;
				}
				else
				{
					// Attack the target when it comes into range.
					state = State.Attack;
					break;
				}
				
				if (direction != Vector3.zero)
				{
					myController.Move(direction);
				}
				
				if (myTarget != null && !IsFacingMonster())
				{
					Flip();
				}
				
				break;
			
			case State.Attack:
				// Hunt the target again when it moves away.
				if (dist > attackRange)
				{
					state = State.Hunt;
					break;
				}
				
				// Try to attack the target when the state is Attack.
				if (myTarget != null)
				{
					if (!IsFacingMonster())
					{
						Flip();
					}
					
					if (myAttackTimer.Ready(Timer.deltaTime))
						Attack();
				}
				else
					state = State.Idle;
				
				break;
				
			case State.Idle:
				break;
				
			case State.Dead:
				myIsDead = true;
				break;
		}
	}
}
