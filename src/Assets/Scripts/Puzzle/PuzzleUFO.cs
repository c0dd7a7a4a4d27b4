/*
 * Animates a singleton UFO above the puzzle board as a small state machine. A monster-in-danger
 * message tilts it back and forth (Unstable) for tiltDuration. Board-top and scientist-hit
 * messages run an electrocution coroutine that shows the electrocute sprites and shakes the UFO
 * randomly (ShakeRandom) for shakeDuration. Update bobs it up and down while Hovering, and each
 * timed state returns to Hovering when its timer fires. Assigning state runs OnExitState for the
 * old state before OnEnterState for the new one. Those hooks reset position and timers and arm the
 * rotation easing.
 */
using UnityEngine;
using System.Collections;

public class PuzzleUFO : MonoBehaviour
{
	public enum State
	{
		Hovering,
		ShakeHorizontal,
		ShakeVertical,
		ShakeRandom,
		Unstable,
	}

	/// <summary>
	/// The first instance to wake is kept; any later copy destroys its own GameObject in Awake.
	/// </summary>
	private static PuzzleUFO instance;

	public float hoverSpeed = 0.5f;
	public float hoverRange = 0.5f;

	public float tiltSpeed = 5f;
	public float tiltAngle = 2f;
	public float tiltDuration = 1f;

	public float shakeRange = 0.05f;
	public float shakeDuration = 3f;

	public PlaneSpriteAnimator propulLeft;
	public PlaneSpriteAnimator propulRight;

	public PlaneSpriteAnimator[] electrocutes;
	public PlaneSpriteAnimator dropLight1;
	public PlaneSpriteAnimator dropLight2;
	public PlaneSpriteAnimator dropLight3;
	public float electrocutedDuration;

	public AudioClip sfxPuzzleOverflow;
	public AudioClip sfxPuzzleSteam;

	private State myState;
	private State myPrevState;

	private Vector3 myInitialPosition;
    
	private TimedAction myUnstableTimer;
	private TimedAction myShakeTimer;
	private TimedAction myShakeRandomTimer;
    
	private bool myDanger;

	private Vector3 myPosition;							// used to store computed position
	private float myAngle;								// used to store computed angle (for blur)
	/// <summary>
	/// Set when Unstable exits, so Hovering eases the leftover tilt back to zero.
	/// </summary>
	private bool myAdjustRotation;

	// used for random shaking
	private bool myShakeUpDown;
	/// <summary>
	/// Set from pause messages; only ShakeRandom stops moving while it is true.
	/// </summary>
	private bool myIsPaused;
	/// <summary>
	/// Separate accumulated times for each shake axis, fed to PingPong and cleared when ShakeRandom
	/// exits.
	/// </summary>
	private float myShakeTime1;
	private float myShakeTime2;

	// singletons
	//------------
	private void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		} else {
			instance = this;
			// Timers are created in Awake, ahead of OnEnable, so they exist before any message can
			// change state.
			Init();
		}
	}
	
	public static PuzzleUFO Instance
	{
		get {
			if (instance == null)
			{
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	// Unity doesn't guarantee static variable destruction... need to reset manually so we don't access it after destruction
	public void OnApplicationQuit()
	{
		instance = null;
	}
	
	// properties
	//------------
	public State state
	{
		set
		{
			// Both hooks run even when the value is unchanged. For example, a second electrocution
			// during ShakeRandom snaps the UFO back to its start position and resets the shake
			// timer.
			myPrevState = myState;
			OnExitState(myPrevState);
			myState = value;
			OnEnterState(myState);
		}
		get { return myState; }
	}
	
	// methods
	//---------
	private void Init()
	{
		myUnstableTimer = new TimedAction(tiltDuration);
        myShakeTimer = new TimedAction(shakeDuration);
		myShakeRandomTimer = new TimedAction(0.1f);
	}
	
	private void OnEnable()
	{
		// register for alerts
		Messenger.Listen(typeof(PuzzleBoardTopReachedMessage), OnPuzzleBoardTopReached);
        Messenger.Listen(typeof(ScientistHitMessage), OnPuzzleBoardTopReached);
		Messenger.Listen(typeof(MonsterInDangerMessage), OnMonsterInDanger);
		Messenger.Listen(typeof(GamePauseMessage), OnGamePause);
	}
	
	private void OnDisable()
	{
		// unregister for alerts
		Messenger.Remove(typeof(PuzzleBoardTopReachedMessage), OnPuzzleBoardTopReached);
        Messenger.Remove(typeof(ScientistHitMessage), OnPuzzleBoardTopReached);
		Messenger.Remove(typeof(MonsterInDangerMessage), OnMonsterInDanger);
		Messenger.Remove(typeof(GamePauseMessage), OnGamePause);
	}
	
	// called when monster's health changes
	void OnMonsterInDanger(Message message)
	{
		MonsterInDangerMessage msg = (MonsterInDangerMessage)message;
		if (msg.value)
		{
			if (!myDanger)
			{
				// Only the change into danger starts a tilt, so repeated true messages do not
				// restart it.
				state = State.Unstable;
			}
			myDanger = true;
		} else
		{
			// Clearing danger only ends Unstable; a random shake already running carries on.
			if (state == State.Unstable)
			{
				state = State.Hovering;
			}
			myDanger = false;
		}
	}

	// called when the puzzle board has reached the top in its oscillatory movement
	void OnPuzzleBoardTopReached(Message message)
	{
		StartCoroutine(PlayElectrocuted(electrocutedDuration));
	}

	void OnGamePause(Message message)
	{
		GamePauseMessage msg = (GamePauseMessage)message;
		myIsPaused = msg.paused;
	}

	IEnumerator Start()
	{
		myInitialPosition = transform.position;

		myIsPaused = false;

		// destroy drop lights outside the first environment
		if (PlayerPrefsManager.CurrentEnv != 0)
		{
			// Only environment 0 keeps the drop lights; the references are cleared after Destroy.
			Destroy (dropLight1.gameObject);
			Destroy (dropLight2.gameObject);
			Destroy (dropLight3.gameObject);
			dropLight1 = null;
			dropLight2 = null;
			dropLight3 = null;
		}

		// Waits one frame before starting the propulsion animations.
		yield return 0;

		// play propel animation
		propulLeft.Play ();
		propulRight.Play ();
	}

	IEnumerator PlayDropLight()
	{
		dropLight3.renderer.enabled = true;
		yield return new WaitForSeconds (1f);
		dropLight2.renderer.enabled = true;
		yield return new WaitForSeconds (0.2f);
		dropLight1.renderer.enabled = true;
		yield return new WaitForSeconds (2f);
		dropLight1.gameObject.active = false;
		dropLight2.gameObject.active = false;
		dropLight3.gameObject.active = false;
	}

	IEnumerator PlayElectrocuted(float duration)
	{
		// random ufo shaking while electrocuted
		state = State.ShakeRandom;

		// Yields one frame per sprite, so the sprites start one frame apart and the overflow sound
		// plays once for each sprite.
		for (int i=0; i<electrocutes.Length; i++)
		{
			electrocutes[i].renderer.enabled = true;
			electrocutes[i].Play();

			if (audio.volume > 0)
				audio.PlayOneShot (sfxPuzzleOverflow);

			yield return 0;
		}
		// The state is not changed here; ShakeRandom ends on its own timer, which may fire before
		// or after this wait.
		yield return new WaitForSeconds(duration);

		for (int i=0; i<electrocutes.Length; i++)
		{
			electrocutes[i].renderer.enabled = false;
			electrocutes[i].ResetAndStop();

			if (audio.volume > 0)
				audio.PlayOneShot (sfxPuzzleSteam);
		}
	}

	void OnExitState(State s)
	{
		switch (s)
		{
		case State.Hovering:
			// Leaving Hovering drops the current bob offset by snapping back to the start
			// position.
			transform.position = myInitialPosition;
			break;
			
		case State.ShakeRandom:
			transform.position = myInitialPosition;
			myShakeTimer.Refresh();
			myShakeTime1 = 0;
			myShakeTime2 = 0;
			break;

		case State.Unstable:
			// Disabled here and switched on again only by OnEnterState(Unstable).
			myUnstableTimer.Refresh();
			myUnstableTimer.active = false;
			myAdjustRotation = true;
			break;
		}
	}
	
	void OnEnterState(State s)
	{
		switch (s)
		{
		case State.Unstable:
			myUnstableTimer.active = true;
			break;
		}
	}

    // Update is called once per frame
    void Update()
    {
		switch (state)
		{
		case State.Hovering:

			if (myAdjustRotation)
			{
				myAngle = transform.eulerAngles.z;

				// eulerAngles.z lies in 0 to 360, so a tilt of -2 reads as 358. LerpAngle still
				// takes the short way to 0, shrinking the angle by about deltaTime of the
				// remaining gap each frame.
				if (Mathf.Abs(myAngle) > 0.01f)
				{
					myAngle = Mathf.LerpAngle(myAngle, 0, Timer.deltaTime);
					transform.eulerAngles = Vector3.forward * myAngle;
				}
				else
				{
					transform.rotation = Quaternion.identity;
					myAngle = 0;
					myAdjustRotation = false;
				}
			}

			myPosition = transform.position;
			// Sets y outright rather than offsetting from the start position. With hoverRange 0.5
			// and hoverSpeed 0.5, y swings between -0.5 and 0.5 over a 4 second period.
			myPosition.y = hoverRange * Mathf.Sin(Time.time * Mathf.PI * hoverSpeed);
			transform.position = myPosition;

			break;

		case State.ShakeRandom:

			// if the game is paused, yield
			if (myIsPaused)
				return;

			// shake
			myPosition = transform.position;

			if (myShakeUpDown)
			{
				// PingPong minus half the range gives an offset between -shakeRange/2 and
				// +shakeRange/2 (±0.025 for 0.05). It is added to the current position each frame.
				myPosition.y += Mathf.PingPong(myShakeTime1, shakeRange) - shakeRange * 0.5f;
				myShakeTime1 += Timer.deltaTime;
			}
			else
			{
				myPosition.x += Mathf.PingPong(myShakeTime2, shakeRange) - shakeRange * 0.5f;
				myShakeTime2 += Timer.deltaTime;
			}
			transform.position = myPosition;

			// once the ready, update the shake axis and reset the random timer
			if (myShakeRandomTimer.Ready (Timer.deltaTime))
			{
				myShakeUpDown = !myShakeUpDown;
				// The shake axis flips every 0.1 to 0.2 seconds, at a random interval.
				myShakeRandomTimer.delay = UnityEngine.Random.Range (0.1f, 0.2f);
			}

			// once timer is ready, set state to 'Hovering'
			if (myShakeTimer.Ready (Timer.deltaTime))
			{
				state = State.Hovering;
			}

			break;

		case State.Unstable:

			// Swings between ±tiltAngle degrees; with tiltSpeed 5 one full swing takes 0.4
			// seconds.
			myAngle = tiltAngle * Mathf.Sin(Time.time * Mathf.PI * tiltSpeed);
			transform.eulerAngles = Vector3.forward * myAngle;
			
			if (myUnstableTimer.Ready(Timer.deltaTime))
			{
				state = State.Hovering;
			}

			break;
		}
    }
}
