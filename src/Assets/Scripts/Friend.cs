/*
 * A rescuable companion run by a per-frame state machine. Idle waits for the Monster to come
 * within sight range, and Follow trails it. GetIntoPortal walks to the Portal, and Teleport and
 * Dying each wait for a timer before falling to Inactive, which resets and hides the object. Each
 * assignment to the state property runs the exit hook for the old state and the enter hook for the
 * new one, and those hooks publish the joined, lost, saved and died messages. Awake must run
 * before Wake or MoveTo, and Start finds the Monster and Portal by tag.
 */
using UnityEngine;

public class Friend : ControllableCharacter {
	
	public enum Type
	{
		None,
		Cat,
		Cow,
		Bear,
		Monkey,
		Anything
	};
	
	public enum State
	{
		Inactive = 0,
		Idle,
		Follow,
		GetIntoPortal,
		Teleport,
		Dying
	}
	
	public Type type = Type.None;
	public FriendEmoticon emoticon = null;
	
	[HideInInspector]
	public int index = 0;
	
	public Transform wayPointPrefab = null;
	public Vector3 waypointOffset = Vector3.zero;
	
	public float minDistanceToMonster = 1.0f;
	public float maxDistanceToMonster = 5.0f;
	public float minDistanceToNextFriend = 0.75f;
	
	public AudioClip sfxFriendDie;
	
	const float MIN_DISTANCE_TO_PORTAL = 1.0f;
	
	protected PathFinding myPathFinding = null;
	protected Platformer3DController myController = null;
	protected Monster myMonster = null;
	protected Portal myPortal = null;
	
	/// <summary>
	/// Holds the state before the latest assignment so the exit hook can tell which state was left.
	/// </summary>
	State myState = State.Inactive;
	State myPrevState = State.Inactive;
	
	/// <summary>
	/// Timers polled with Timer.deltaTime in Update: the death and teleport ones end their states,
	/// and the alert one ends the alert emoticon.
	/// </summary>
	protected TimedAction myDeathSeq = new TimedAction(1.0f);
	protected TimedAction myTeleportSeq = new TimedAction(1.0f);
	protected TimedAction myAlertEmoticon = new TimedAction(3.0f);
	
	int myMaxHitPoints = 0;
	
	Transform myWaypoint = null;
	
	public State state {
		get { return myState; }
		// The old state is saved before the new one is stored, so both hooks see the new value in
		// myState. Assigning the same state again still reruns both hooks.
		set {
			myPrevState = myState;
			myState = value;
			OnExitState();
			OnEnterState();
		}
	}
	
	public override void StopMove() {
		myController.StopMove();
	}
	
	public override void MoveTo(Vector3 point) {
		
		// Moving the waypoint object and handing it to PathFinding as its target lets one
		// Transform follow any point. A nextPoint of Vector3.zero is taken as no path, so no move
		// is made that frame.
		myWaypoint.position = point + waypointOffset;
		myPathFinding.target = myWaypoint;
		
		Vector3 pathDirection = Vector3.zero;
		if(myPathFinding != null && myPathFinding.nextPoint != Vector3.zero) {
			pathDirection = (myPathFinding.nextPoint - transform.position).normalized;
			myController.Move(pathDirection);
		}
	}
	
	/// <summary>
	/// Runs on entering Inactive: it resets the controller and the teleport timer, clears the
	/// emoticon, snaps back to the parent's origin and deactivates the object. The isPlaying guard
	/// keeps the editor's own Reset call from doing any of this outside play mode.
	/// </summary>
	public void Reset() {
		if(!Application.isPlaying) return;
		
		myController.Reset();
		
		myTeleportSeq.Refresh();
		if(emoticon) {
			emoticon.state = FriendEmoticon.State.None;
		}
		
		transform.localPosition = Vector3.zero;
		gameObject.active = false;
	}
	
	/// <summary>
	/// The object is activated before Idle is assigned, so the Idle enter hook's StopMove runs on a
	/// live controller.
	/// </summary>
	public virtual void Wake(Vector3 worldPosition) {
		gameObject.active = true;
		transform.position = worldPosition;
		state = State.Idle;
		myController.movement.direction = -Vector3.forward;
		
		SetHPToFull();
		ShowHealthBar(true);
		
		SendMessage("DidWake", null, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Damage is ignored while teleporting or dying, but the bar still refreshes and the alert
	/// emoticon still shows for its full timer.
	/// </summary>
	public override void ApplyDamage(int damage) {
		if(state != State.Teleport && state != State.Dying) {
			base.ApplyDamage(damage);
		}
		
		UpdateHPBar();
		
		if(emoticon) {
			emoticon.state = FriendEmoticon.State.Alert;
			myAlertEmoticon.Refresh();
			myAlertEmoticon.active = true;
		}
	}
	
	public void SetHPToFull() {
		hitPoints = myMaxHitPoints;
		UpdateHPBar();
	}
	
	/// <summary>
	/// Sets the state without recording the previous one or running either hook, so no message is
	/// published.
	/// </summary>
	public void OverrideState(State s) {
		myState = s;
	}

	protected void Awake() {
		AudioSource source = GetComponentInChildren<AudioSource>();
		if(source) {
			source.volume = PlayerPrefsManager.VolumeSfx;
		}
		myPathFinding = (PathFinding)GetComponent(typeof(PathFinding));
		myController = (Platformer3DController)GetComponent(typeof(Platformer3DController));
		myWaypoint = (Transform)Instantiate(wayPointPrefab);
		// The hitPoints value present when Awake runs becomes the maximum used by SetHPToFull and
		// by the bar fraction.
		myMaxHitPoints = hitPoints;
		
	}

	// Use this for initialization
	protected void Start () {
		myMonster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		myPortal = GameObject.FindWithTag("Portal").GetComponent<Portal>();
	}
	
	// Update is called once per frame
	protected void Update () {
		
		// fade out emoticon start
		if(myAlertEmoticon.Ready(Timer.deltaTime)) {
			// Once the alert timer finishes, the emoticon returns to the one that fits the current
			// state: Safe in Follow, Lost in Idle, none otherwise.
			if(emoticon) {
				if(state == State.Follow) {
					emoticon.state = FriendEmoticon.State.Safe;
				} else if(state == State.Idle) {
					emoticon.state = FriendEmoticon.State.Lost;
				} else {
					emoticon.state = FriendEmoticon.State.None;
				}
			}
		}
		// fade out emoticon end
		
		switch(state) {
		case State.Idle:			UpdateIdle();			break;
		case State.Follow:			UpdateFollow();			break;
		case State.GetIntoPortal:	UpdateGetIntoPortal();	break;
		case State.Teleport:		UpdateTeleport();		break;
		case State.Dying:			UpdateDying();			break;
		case State.Inactive:		UpdateInactive();		break;
		}
			
	}
	
	protected virtual void UpdateIdle() {
		if(CheckIsAlive() && IsTargetInRange(myMonster, sightRange)) {
			state = State.Follow;
			return;
		}
		
		
	}

	// update is called while in the "Follow" state
	protected virtual void UpdateFollow() {
		// if still alive, update follow start
		if(CheckIsAlive()) {
			
			// Check range of monster
			if(!IsTargetInRange(myMonster, maxDistanceToMonster)) {
				// Going from Follow to Idle makes the exit hook publish a lost message.
				state = State.Idle;
				return;
			}
			
			float stopDistance = 0f;
			// Friends stop further back in order of index: with the defaults 1.0 and 0.75, index 0
			// stops within 1.0 and index 2 within 2.5.
			stopDistance = minDistanceToMonster + (index * minDistanceToNextFriend);
			
			if(IsTargetInRange(myMonster, stopDistance)) {
				StopMove();
			} else {
				MoveTo(myMonster.transform.position);
			}
		}
		// if still alive, update follow end
	}

	// update is called while in the "GetIntoPortal" state
	protected virtual void UpdateGetIntoPortal() {
		if(CheckIsAlive()) {
			Vector3 toPortal = myPortal.transform.position - transform.position;
			float toPortalLength = toPortal.magnitude;
			
			// The friend walks while it is farther away than the portal collider's half-width on
			// x, and it switches to Teleport once it is closer than 1.0. If that half-width is
			// under 1.0, both can happen in the same frame.
			if(toPortalLength > myPortal.collider.bounds.extents.x) {
				MoveTo(myPortal.transform.position);
			}
			
			if(toPortalLength < MIN_DISTANCE_TO_PORTAL) {
				state = State.Teleport;
			}
		}
		
	}
	
	protected virtual void UpdateTeleport() {
		// Spins about its own vertical axis at 1000 degrees per unit of Timer time until the
		// teleport timer is ready.
		transform.RotateAround(transform.position, Vector3.up, Timer.deltaTime * 1000);
		if(myTeleportSeq.Ready(Timer.deltaTime)) {
			state = State.Inactive;
		}
	}
	
	protected virtual void UpdateDying() {
		if(myDeathSeq.Ready(Timer.deltaTime)) {
			state = State.Inactive;
		}
	}
	
	protected virtual void UpdateInactive() {
		
	}
	
	/// <summary>
	/// Enters Dying as a side effect when hit points reach zero or less, so any state update that
	/// calls this can start death.
	/// </summary>
	protected bool CheckIsAlive() {
		bool isAlive = true;
		
		if(hitPoints <= 0) {
			isAlive = false;
			state = State.Dying;
		}
		
		return isAlive;
	}
	
	protected bool IsTargetInRange(Target target, float range) {
		if(!target) return false;
		
		float sqrDistance = (target.transform.position - transform.position).sqrMagnitude;
		bool inRange = false;
		// Compares squared lengths to avoid a square root: a range of 2 accepts squared distances
		// up to 4.
		if(sqrDistance <= range * range) {
			inRange = true;
		}
		return inRange;
	}
	
	void OnEnable () {
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnDisable () {
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnGameClear(Message message) {
		// OverrideState skips the hooks, so leaving Follow here publishes no lost message. The
		// heavy damage then leads to Dying through CheckIsAlive on the next Idle update, once hit
		// points are zero or less.
		OverrideState(State.Idle);
		ApplyDamage(10000);
		
	}
	
	void OnExitState() {
		// Publishes lost when Follow ends in anything but the portal approach or death, or when
		// GetIntoPortal ends in anything but Teleport. Leaving Teleport uses the portal and
		// publishes saved, and leaving Dying publishes died.
		switch(myPrevState) {
		case State.Idle:
			break;
		case State.Follow:
			if(myState != State.GetIntoPortal && myState != State.Dying) {
				new FriendLostMessage(this);
			}
			break;
		case State.GetIntoPortal:
			if(myState != State.Teleport) {
				new FriendLostMessage(this);
			}
			break;
		case State.Teleport:
			myPortal.SendMessage("Use");
			new FriendSavedMessage(this);
			
			break;
		case State.Dying:
			new FriendDiedMessage(this);
			break;
		case State.Inactive:
			break;
		}
	}
	
	void OnEnterState() {
		switch(myState) {
		case State.Idle:
			StopMove();
			if(emoticon) {
				emoticon.state = FriendEmoticon.State.Lost;
			}
			break;
		case State.Follow:
			new FriendJoinedMessage(this);
			if(emoticon) {
				emoticon.state = FriendEmoticon.State.Safe;
			}
			break;
		case State.GetIntoPortal:
			break;
		case State.Teleport:
			StopMove();
			myController.canRotate = false;
			SendMessage("DidEnterPortal", null, SendMessageOptions.DontRequireReceiver);
			break;
		case State.Dying:
			// Going from Follow to Dying is excluded from the exit hook's lost message, so it is
			// sent here, before DidDie runs.
			if(myPrevState == State.Follow) {
				new FriendLostMessage(this);
			}
			
			SendMessage("DidDie", null, SendMessageOptions.DontRequireReceiver);
			break;
		case State.Inactive:
			Reset();
			break;
		}
	}
	
	void DidDie() {
		StopMove();
		// Gives an upward pop of 3 as the death reaction, then hides the health bar.
		myController.movement.inAirVelocity = Vector3.up * 3.0f;
		
		ShowHealthBar(false);
		
		if(audio.volume > 0f) {
			audio.PlayOneShot(sfxFriendDie);
		}
	}
	
	void OnDrawGizmos() {
		if(state == State.Follow) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, maxDistanceToMonster);
		} else if(state == State.Idle) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, sightRange);
		}
		
	}
	
	void UpdateHPBar() {
		if(hpBar) {
			// Multiplying by 1.0f forces float division, so 3 of 4 hit points gives 0.75 rather
			// than 0.
			hpBar.value = (hitPoints * 1.0f) / myMaxHitPoints;
		}
	}
	
}
