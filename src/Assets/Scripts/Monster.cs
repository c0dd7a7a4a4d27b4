/*
 * Drives a player-controlled monster through a state machine that Update runs once per frame.
 * Commands from outside (MoveTo, Attack, StopMove) and trigger callbacks change the state, and
 * each assignment to state runs the exit and enter hooks. PathFinding supplies the next point to
 * walk toward, and TimedAction counters pace the footsteps, attacks, teleport and knockback. Hits
 * are dealt after a short delay by the DidAttack coroutine. Listeners are registered in OnEnable
 * and removed in OnDisable, and a game-over or game-clear message freezes the monster on the next
 * Update.
 */
using UnityEngine;
using System.Collections;

public class Monster : ControllableCharacter
{
	[HideInInspector]
	public bool canControl;
	public Transform waypointPrefab;
	public Vector3 waypointOffset;
	public Color monsterFlashColor;
	public AudioClip sfxMonsterFootStep1;
	public AudioClip sfxMonsterFootStep2;
	public AudioClip sfxBattlePortal;
	public AudioClip[] sfxAttackBuilding;
	public AudioClip[] sfxAttackEnemy;
	public AudioClip[] sfxAttackBooster;
	
	private Platformer3DController myController;
	/// <summary>
	/// Paired with myPrevState; only the state property writes these two.
	/// </summary>
	private State myState;		
	private State myPrevState;
	private Vector3 myDestPoint;
	private Target myTarget;
	/// <summary>
	/// Footstep sounds alternate left and right while grounded and moving, paced by this 0.2 second
	/// counter.
	/// </summary>
	private TimedAction myFootStep = new TimedAction(0.2f);
	private PathFinding myPathFinding;
	private Transform myWaypoint;
	private GameObject myPortal;
	private bool myLeftStep;
	private bool myGameOver;
	private bool myRage;
	
	private TimedAction myTeleportAction = new TimedAction(1.0f);
	private TimedAction mySlammedTimer = new TimedAction(2.0f);	
	/// <summary>
	/// True when the next hit may start; Update sets it again once myAttack reports ready.
	/// </summary>
	private bool myAttackCooldownUp;
	private TimedAction myAttack;
	private IStatisticsInterface statsInterface = StatisticsManager.Instance;
	
	public enum State
	{
		StandBy,
		Moving,
		HuntTarget,
		Attack,
		Teleport,
		Dead,
		Slammed,
		TouchPortal
	}; 
	
	/// <summary>
	/// Every assignment runs the exit hook for the old value and the enter hook for the new one,
	/// even when both are equal, so setting StandBy again calls Stop again.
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
	
	public Platformer3DController controller
	{
		get { return myController; }
	}
	
	public Target target
	{
		get { return myTarget; }
	}

// Use this for initialization
	void Awake ()
	{
		myController = (Platformer3DController) GetComponent(typeof(Platformer3DController));
		myAttack = new TimedAction(attackDelay);
		myPathFinding = (PathFinding) GetComponent(typeof(PathFinding));
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(GameOverMessage), OnGameOver);
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
		Messenger.Listen(typeof(AllFriendsSavedMessage), OnAllFriendsSaved);		
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameOverMessage), OnGameOver);
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
		Messenger.Remove(typeof(AllFriendsSavedMessage), OnAllFriendsSaved);
	}
	
	void OnAllFriendsSaved(Message message)
	{
		// On the last stage, before the ending has been seen, the monster portal stays hidden.
		if ((PlayerPrefsManager.IsLastStage) && (!PlayerPrefsManager.HasSeenEnding()))
		{	
			return;
		}
		
		// the my portal
		PortalMonster.Instance.SetActive(true);		
	}
	
	void OnGameClear(Message message)
	{
		myGameOver = true;		
	}
	
	void OnGameOver(Message message)
	{
		myGameOver = true;
		Kill();	
	}

	void OnMouseDown()
	{
		new PlayerSelectMessage(gameObject);
	}

	void Start()
	{		
		// Spawns the marker that PathFinding follows in MoveTo; it is reused for each later move.
		myWaypoint = (Transform) Instantiate(waypointPrefab);
		myHighlight = GameObject.FindWithTag("Highlight");
		myHighlight.SendMessage("SetTarget", gameObject);
		new PlayerSelectMessage(gameObject);
		myAttackCooldownUp = true;
	}
	
	private void Stop()
	{
		myController.StopMove();		
	}
	
	public override void StopMove()
	{
		Stop();
		myTarget = null;
		state = State.StandBy;
	}
	
	void Slam() 
	{
		// Jump!
		myController.StopMove();

		// Knockback pushes away from the facing direction and upward. For a direction of (1,0,0)
		// the air velocity becomes (-2,5,0).
		float amountOfKnockBack = 2.0f;
		Vector3 forceInAir = -myController.movement.direction;
		forceInAir.y = 0.0f;
		forceInAir.Normalize();
		forceInAir *= amountOfKnockBack;
		forceInAir += Vector3.up * 5.0f;
		myController.movement.inAirVelocity = forceInAir;
		
		// can't move now as the effect is happening
		canControl = false;
		
		state = State.Slammed;		
	}
	
	public override void ApplySpeedChange(float multiplier)
	{
		// Zero and negative multipliers are ignored. A multiplier of 2 doubles walk speed and
		// smoothing and halves the attack delay.
		if (multiplier <= 0.0f)
		{
			return;
		}
		myController.movement.walkSpeed *= multiplier;
		myController.movement.speedSmoothing *= multiplier;
		
		myAttack.delay /= multiplier;
	}
	
	public override void ApplyAttackChange(float multiplier)
	{
		if (multiplier <= 0.0f)
		{
			return;
		}
		
		// The result is truncated to an int, so 7 × 0.5 gives 3. Any multiplier above 1 also
		// switches to the booster attack and sounds.
		float dmg = 1.0f * attackDamage;
		dmg *= multiplier;
		attackDamage = (int) dmg;
		myRage = multiplier > 1.0f;
	}
	
	public override void ApplyShieldEffect(bool shield)
	{
		MonsterEnergy me = (MonsterEnergy)(GetComponent(typeof(MonsterEnergy)));
		me.shieldEffect = shield;
	}
	
	public override void Attack(Target target)
	{
		if (!canControl)
		{
			return;
		}
		
		if (state == State.Teleport)
		{
			return;
		}
		
		// Re-issuing the current target is ignored, so hunting is not restarted.
		if ((target == null) || (target == myTarget))
		{
			return;
		}
		
		state = State.HuntTarget;
		myTarget = target;
		if (myPathFinding != null)
		{
			myPathFinding.target = myTarget.colliderInChildren.transform;
		}
	}
	
	// For waypoint
	public override void MoveTo(Target target)
	{		
		// myTarget must be set after the point move, because entering Moving clears myTarget.
		MoveTo(target.transform.position);		
		myTarget = target;
	}
	
	// For waypoint
	public override void MoveTo(Vector3 point)
	{
		if (!canControl)
		{
			return;
		}
		
		if (state == State.Teleport)
		{
			return;
		}
		
		myDestPoint = point;		
		if (myPathFinding != null)
		{
			// The waypoint is lifted by waypointOffset and becomes the PathFinding goal, in place
			// of the raw point.
			myWaypoint.position = myDestPoint + waypointOffset;
			myPathFinding.target = myWaypoint;
		}
		state = State.Moving;
	}

	void OnExitState(State s)
	{
		switch(s)
		{			
			case State.Attack:
				break;
			case State.TouchPortal:
				break;
			
		}
	}
	
	void OnEnterState(State s)
	{		
		switch(s)
		{			
			case State.StandBy:
				Stop();				
				break;
			case State.Attack:
				break;
			case State.Teleport:
				Stop();				
				// Rotation is locked so the spin in the Teleport case is not overridden.
				myController.canRotate = false;
				if (audio.volume > 0.0f)
				{
					audio.PlayOneShot(sfxBattlePortal);				
				}
				break;
			case State.TouchPortal:
				animation.Play("attack");
				break;
			case State.Moving:
				myTarget = null;
				break;
		}
	}

	void Update()
	{
		// Footsteps play before the game-over check, so the last frame still plays its sound.
		if ((myController.IsGrounded()) && (myController.IsMoving()))
		{
			if (myFootStep.Ready(Timer.deltaTime))
			{
				if (myLeftStep)
				{
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxMonsterFootStep1, 0.5f);
					}
				}
				else
				{
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxMonsterFootStep2, 0.5f);
					}
				}
				myLeftStep = !myLeftStep;
			}
		}
		
		if (myGameOver)
		{
			Stop();
			selected = false;
			// Disabling the component stops all later Updates, which freezes the state machine.
			enabled = false;
			return;
		}
		
		if (!myAttackCooldownUp)
		{
			if (myAttack.Ready(Timer.deltaTime))
			{
				myAttackCooldownUp = true;
			}
		}
		
		// Targets whose GameObject has been deactivated are dropped before the state logic reads
		// them.
		if ((myTarget) && (!myTarget.gameObject.active))
		{
			myTarget = null;
		}
		
		switch(state)
		{
			case State.StandBy:
				// Look for enemy			
				Collider[] nearbyEnemies = Physics.OverlapSphere(transform.position, attackRange, attackLayerMask);
				if (nearbyEnemies.Length > 0)
				{
					Target t = null;
					for (int i = 0; i < nearbyEnemies.Length; i++)
					{
						if ((nearbyEnemies[i].transform.parent != null) && (nearbyEnemies[i].tag == "Enemy"))
						{
							t = (Target)(nearbyEnemies[i].transform.parent.GetComponent(typeof(Target)));
							if (t != null)
							{
								myTarget = t;							
								break;
							}
						}
					}						
					
					if ((myTarget != null) && (myTarget.visible))
					{
						state = State.Attack;
					}				
				}
				break;				
			case State.Moving:
				// Arrival is within minDistanceThreshold of the destination point, 0.01 units by
				// default.
				if (Vector3.Distance(transform.position, myDestPoint) < minDistanceThreshold)
				{
					state = State.StandBy;
					return;
				}			
				Vector3 moveDirection = Vector3.zero;
				// A nextPoint of Vector3.zero is read as "no path yet", and the monster waits.
				if ((myPathFinding != null) && (myPathFinding.nextPoint != Vector3.zero))
				{
					moveDirection = (myPathFinding.nextPoint - transform.position).normalized;
	
					Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
					// Outside the camera's horizontal viewport (x below 0 or above 1) and moving
					// farther out, the monster is snapped back to its last on-screen position.
					if ((screenPos.x < 0 && moveDirection.x < 0) || (screenPos.x > 1 && moveDirection.x > 0))
					{
						transform.position = myOldPosition;
					}
					else
					{
						myController.Move(moveDirection);
						myOldPosition = transform.position;
					}
				}						
				break;
				
			case State.HuntTarget:
				if (myTarget != null)
				{
					// Portal targets are hunted whatever their hit points are.
					if ((myTarget.hitPoints > 0) || (myTarget.tag == "Portal"))
					{
						if (IsTargetWithinAttackRange())
						{
							Stop();
							
							// Hit the portal to win the game!!
							if (myTarget.tag == "Portal")
							{	
								(myTarget as Portal).state = Portal.State.Active;
								if (FriendManager.Instance.GetNumberOfFollowers() > 0)
								{
									FriendManager.Instance.FollowFriendToPortal(myTarget.gameObject);
								}
								state = State.TouchPortal;
								
							}					
							else
							{
								state = State.Attack;
							}						
							return;
						}
						
						// Keep following
						Vector3 chaseDirection = Vector3.zero;
						if (myPathFinding != null)
						{
							if (myPathFinding.nextPoint != Vector3.zero)
							{
								chaseDirection = (myPathFinding.nextPoint - transform.position).normalized;						
							}
							else
							{
								// When no path point is available, the monster heads straight at
								// the target.
								chaseDirection = (myTarget.transform.position - transform.position).normalized;
							}
							
							Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
							if ((screenPos.x < 0 && chaseDirection.x < 0) || (screenPos.x > 1 && chaseDirection.x > 0))
							{
								transform.position = myOldPosition;
							}
							else
							{
								myController.Move(chaseDirection);
								myOldPosition = transform.position;
							}
						}					
					}
					else
					{
						state = State.StandBy;
					}
				}	
				else
				{
					state = State.StandBy;
				}
				break;
			case State.Attack:				
				if ((myTarget != null) && (myTarget.alive))
				{					
					// Nothing happens until the cooldown is up. Each pass then faces the target
					// and either swings or returns to hunting. Both cases restart the attack
					// timer.
					if (myAttackCooldownUp)
					{	
						Vector3 direction = myTarget.transform.position - transform.position;
						direction.y = 0.0f;
						myController.movement.direction = direction.normalized;
						
						// Whether the target is still in attack range
						if (!IsTargetWithinAttackRange())
						{
							myTarget.ShowHealthBar(false);
							myPathFinding.target = myTarget.colliderInChildren.transform;
							state = State.HuntTarget;
						}
						else if (myTarget.visible)
						{
							myTarget.ShowHealthBar(true);
							if (myRage)
							{
								SendMessage("DidAttack2");
							}
							else
							{
								SendMessage("DidAttack");
							}
						}					
						myAttack.Refresh();
						myAttackCooldownUp = false;	
					}
					
				}
				else
				{
					state = State.StandBy;
				}
				break;
			case State.Teleport:				
				// Spins about its own vertical axis at 1000 degrees per second of Timer time.
				transform.RotateAround(transform.position, Vector3.up, Timer.deltaTime * 1000.0f);
				
				// After playing the teleport effect
				if (myTeleportAction.Ready(Timer.deltaTime))
				{	
					PortalMonster.Instance.SetActive(false);
					GameObject counterObject = GameObject.FindWithTag("FriendCounter");
					FriendsSavedCounter counter = counterObject.GetComponentInChildren<FriendsSavedCounter>();
					// The clear message reports whether every friend was saved, by comparing the
					// two counts.
					bool isCompleted = (counter.savedCount == counter.maxCount);
					new GameClearMessage(isCompleted);
					Destroy(this.gameObject);
				}
				break;
			case State.Dead:
				transform.RotateAround(transform.position, Vector3.up, Timer.deltaTime * 1000.0f);
				break;
			case State.Slammed:
				if (mySlammedTimer.Ready(Timer.deltaTime))
				{
					canControl = true;
					state = State.StandBy;					
				}
				break;
			case State.TouchPortal:
				// Look at the portal center
				Vector3 dir = myTarget.transform.position - transform.position;
				dir.y = 0.0f;
				myController.movement.direction = dir.normalized;
				state = State.StandBy;				
				break;
		}
	}
	
	/// <summary>
	/// Succeeds only when myTarget owns one of the colliders inside attackRange. Portal colliders
	/// carry the Target on themselves, and other colliders carry it on their parent.
	/// </summary>
	private bool IsTargetWithinAttackRange()
	{		
		if (myTarget == null)
		{
			return false;
		}
		
		Collider[] nearbyEnemies = Physics.OverlapSphere(transform.position, attackRange, attackLayerMask);
		if (nearbyEnemies.Length > 0)
		{
			for (int i = 0; i < nearbyEnemies.Length; i++)
			{				
				if (nearbyEnemies[i].tag == "Portal")
				{
					Target t = (Target)(nearbyEnemies[i].GetComponent(typeof(Target)));
					if (myTarget == t)
					{
						return true;
					}
				}
				else if (nearbyEnemies[i].transform.parent != null)
				{						
					Target t = (Target)(nearbyEnemies[i].transform.parent.GetComponent(typeof(Target)));
					if (myTarget == t)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	private void Kill()
	{
		myController.StopMove();
		myController.movement.inAirVelocity = Vector3.zero;
		
		SendMessage("DidDie");
	}
	
	/// <summary>
	/// Runs the same delayed hit as DidAttack, started explicitly as a coroutine.
	/// </summary>
	void DidAttack2()
	{
		StartCoroutine(DidAttack());
	}

	IEnumerator DidAttack()
	{
		// After the 0.3 second delay, the target and state are checked again, so a hit is dropped
		// if the monster left Attack in the meantime.
		yield return new WaitForSeconds(0.3f);
		if ((myTarget != null) && (state == State.Attack))
		{
			myTarget.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
			if (myTarget.tag == "Building")
			{
				// Building sound effect
				if (!myRage)
				{
					// Picks one random clip from the array. Rage uses the booster clips in place
					// of the normal ones.
					int i = Random.Range(0, sfxAttackBuilding.Length);
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxAttackBuilding[i]);
					}
				}
				else	// Play special sfx
				{
					int i = Random.Range(0, sfxAttackBooster.Length);
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxAttackBooster[i]);					
					}
				}
				// A kill is counted in the statistics only when this hit left the target dead.
				if (!myTarget.alive)
				{
					statsInterface.SubmitScore("Objects_Killed", 1);
				}
			}			
			else if (myTarget.tag == "Enemy")
			{	
				// Enemy sound effect			
				if (!myRage)
				{
					int i = Random.Range(0, sfxAttackEnemy.Length);
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxAttackEnemy[i]);
					}
				}
				else	// Play special sfx
				{
					int i = Random.Range(0, sfxAttackBooster.Length);					
					if (audio.volume > 0.0f)
					{
						audio.PlayOneShot(sfxAttackBooster[i]);
					}
				}
				if (!myTarget.alive)
				{
					statsInterface.SubmitScore("Enemies_Killed", 1);
				}
			}			
		}
	}
	
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if ((hit.gameObject.tag == "Building") ||
			(hit.gameObject.tag == "Enemy"))
		{
			
		}
		else if (hit.gameObject.tag == "DeadZone")
		{
		}	
	}
	
	
	/// <summary>
	/// The last position inside the camera's horizontal view, used by the off-screen snap-back in
	/// Update.
	/// </summary>
	private Vector3 myOldPosition;
	
	// Disappear when it enters the teleport
	public float minDistanceThreshold = 0.01f; 
	void OnTriggerEnter(Collider other) 
	{
		// Teleport
		if (other.tag == "FadePoint")
		{
			// Hides the FadePoint object's renderer when the monster passes through it.
			other.gameObject.renderer.enabled = false;
		}
		
	}		
	
	void OnTriggerStay(Collider other)
	{		
		if (other.tag == "PortalMonster")
		{
			// Teleporting needs the portal to be the current target and within 0.25 units
			// horizontally of its centre.
			if ((myTarget != null) && (myTarget.collider == other))
			{
				myPortal = other.gameObject;
				if ((myPortal != null) && (state != State.Teleport))
				{
					Vector3 dir = myPortal.transform.position - transform.position;
					dir.y = 0.0f;
					float d = dir.magnitude;
					if (d < 0.25)
					{
						state = State.Teleport;				
					}
				}
			}
		}
	}
	
	void OnDrawGizmos()
	{		
		// Highlight attack range
		Gizmos.color = Color.yellow;
		// Draws the attackRange sphere in the editor, the same radius used by the OverlapSphere
		// checks.
		Gizmos.DrawWireSphere(transform.position, attackRange);		
	}	
}
