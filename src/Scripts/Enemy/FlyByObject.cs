using System.Collections.Generic;
using UnityEngine;

//! Use to generate an object (e.g. a plane or helicopter) with random motion (left-to-right or right-to-left).
public class FlyByObject : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right,
		DoNotCare
	}
	
	//! Object to create.
    public GameObject flyingObjectPrefab;
    //! Start point of the flight motion chosen at random.
    public Vector3 minStartPosition;
    //! Start point of the flight motion chosen at random.
 	public Vector3 maxStartPosition;
	//! Minimum X-axis speed for the flying object.
    public float minSpeed;
    //! Maximum X-axis speed for the flying object.
    public float maxSpeed;
    //! Expected facing of the art assigned to the flying object.
    public Direction defaultImageFacing;
    //! Directionality of the flight motion.
    public Direction flightDirection;
     //! Time in seconds to start the flight motion after the Start() function is called.
    public float startDelay;
    //! Min delay between the flight motions.
    public float minWaitDelay;
    //! Max delay between the flight motions.
    public float maxWaitDelay;
    public float sinMotionAmplitude;	//< Used to generate a sin-wave motion.
    
    //! Timer for determining the delay between flight motions.
	private TimedAction myDelayTimer = new TimedAction();
	private Vector3 myCurrPos;	//< Current position of the flying object.
	private Vector3 myCurrDest;	//< Destination of the flying object.
	private Vector3 myCurrSpeed;	//< Speed along each axis of the flying object.
	private GameObject myInstance;	//< The actual instance of the object to be flown.
	private bool myFinishedFlight = true;	//< Whether the object has finished its flight motion.
	private bool myFlyLeft;	//< Used for when the flight direction is set to "don't care".
	private bool myIsActive = true;

	void OnEnable()
	{
		Messenger.Listen(typeof(GameOverMessage), OnGameEnd);
		Messenger.Listen(typeof(GameClearMessage), OnGameEnd);
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameOverMessage), OnGameEnd);
		Messenger.Remove(typeof(GameClearMessage), OnGameEnd);
	}

	/// Use this for initialization
	void Start() 
	{
		if (flyingObjectPrefab)
			myInstance = (GameObject)Instantiate(flyingObjectPrefab);
		if (myInstance == null)
		{
			print("WARNING: no prefab has been assigned as the flying object; no changes will be visible.");
			return;
		}
		
		// Set audio volume here.
		if (myInstance.audio)
		{
			myInstance.audio.volume = PlayerPrefsManager.VolumeSfx;
		}
		
		myCurrPos.x = 100f;	//< HACK to prevent early renderer during a legal screen preceeding the start menu
		
		myDelayTimer.Reset(startDelay);
		myDelayTimer.active = true;
	}
	
	/// Update every framerate intervals.
	void Update()
	{
		if (myInstance == null)
		{
			return;
		}
		
		// The flight is finished only when all three axes report finished.
		myFinishedFlight = true;
		myFinishedFlight &= UpdateCoord(ref myCurrPos.x, ref myCurrSpeed.x, myCurrDest.x);
		myFinishedFlight &= UpdateCoord(ref myCurrPos.y, ref myCurrSpeed.y, myCurrDest.y);
		myFinishedFlight &= UpdateCoord(ref myCurrPos.z, ref myCurrSpeed.z, myCurrDest.z);
		
		// This branch runs on the first frame after arrival, while no delay is pending. It stops
		// the sound and starts a random wait.
		if (myFinishedFlight && (!myDelayTimer.active))
		{
			// Flight has ended.
			
			if (myInstance.audio)
			{
				myInstance.audio.Stop();
			}
			
			myDelayTimer.Reset(Random.Range(minWaitDelay, maxWaitDelay));
			myDelayTimer.active = true;
		}
		
		else if (myFinishedFlight)
		{
			// Flight has not started yet.
			
			if (myDelayTimer.Ready(Timer.deltaTime) || (myDelayTimer.delay == 0))
			{
				StartFlight();
			}
		}
		
		// This bob is applied every frame, even between flights, with a period of 4 seconds (sin(t
		// * pi / 2)).
		myCurrPos.y += Timer.deltaTime * sinMotionAmplitude * Mathf.Sin(Time.time * Mathf.PI * 0.5f);
		
		myInstance.transform.position = myCurrPos;
	}

	///	Determine whether the object has stopped moving based on the current speed, position, and destination (on a single axis).
	private bool UpdateCoord(ref float aPos, ref float aSpeed, float aDest)
	{
		bool bFinishedFlight = false;
		
		// A zero speed counts as finished even away from the destination. This is how axes with no
		// motion settle.
		if (aSpeed == 0)
		{
			bFinishedFlight = true;
		}
		
		else if (aPos < aDest)
		{
			// Speed is in units per 1/50 second. For example, a speed of 0.1 moves 5 units per
			// second. Any overshoot is clamped to the destination.
			aPos += aSpeed * Timer.deltaTime * 50f;
			if (aPos >= aDest)
			{
				aPos = aDest;
				aSpeed = 0;
				bFinishedFlight = true;
			}
		}
		
		else if (aPos > aDest)
		{
			aPos -= aSpeed * Timer.deltaTime * 50f;
			if (aPos <= aDest)
			{
				aPos = aDest;
				aSpeed = 0;
				bFinishedFlight = true;
			}
		}
		
		else if (aPos == aDest)
		{
			aSpeed = 0;
			bFinishedFlight = true;
		}
		
		return bFinishedFlight;
	}
	
	///	Setup a random start and destination position as well as an appropriate speed.
	private void StartFlight()
	{
		// Once the game has ended, no new flight starts, but a flight under way still completes.
		if (!myIsActive)
		{
			return;
		}
		
		switch (flightDirection)
		{
		case Direction.Left:
			myCurrPos.x = maxStartPosition.x;
			myCurrDest.x = minStartPosition.x;
			break;
		case Direction.Right:
			myCurrPos.x = minStartPosition.x;
			myCurrDest.x = maxStartPosition.x;
			break;
		case Direction.DoNotCare:
			// The direction is picked 50/50. The recursive call does the setup with a fixed
			// direction, then DoNotCare is restored so this call returns at the check below.
			myFlyLeft = true;
			
			if (Random.Range(0, 2) == 0) {myFlyLeft = false;}
			
			if (myFlyLeft)
			{
				flightDirection = Direction.Left;
				StartFlight();
				flightDirection = Direction.DoNotCare;
			}
			
			else
			{
				flightDirection = Direction.Right;
				StartFlight();
				flightDirection = Direction.DoNotCare;
			}
			break;
		}
		
		// Prevent the StartFlight() function from setting up new vectors after the second recursive call.
		if (flightDirection == Direction.DoNotCare)
		{
			return;
		}
		
		myCurrPos.y = Random.Range(minStartPosition.y, maxStartPosition.y);
		myCurrPos.z = Random.Range(minStartPosition.z, maxStartPosition.z);
		
		myCurrDest.y = Random.Range(minStartPosition.y, maxStartPosition.y);
		myCurrDest.z = Random.Range(minStartPosition.z, maxStartPosition.z);
		
		// Speeds are magnitudes. UpdateCoord takes the sign from comparing position with
		// destination.
		myCurrSpeed.x = Random.Range(minSpeed, maxSpeed);
		float speedScalar = 1f;
		// This scaling makes all axes arrive together. For example, dx 20 with speed.x 0.4 gives a
		// scalar of 0.02, so dy 5 gives speed.y 0.1. If dx is 0, the scalar is 1 and the y and z
		// speeds equal their distances.
		if (myCurrDest.x != myCurrPos.x) {speedScalar = myCurrSpeed.x / Mathf.Abs(myCurrDest.x - myCurrPos.x);}
		myCurrSpeed.y = speedScalar * Mathf.Abs(myCurrDest.y - myCurrPos.y);
		myCurrSpeed.z = speedScalar * Mathf.Abs(myCurrDest.z - myCurrPos.z);
		
		// Facing adjustment.
		if ((defaultImageFacing == Direction.Left && flightDirection == Direction.Right) ||
			(defaultImageFacing == Direction.Right && flightDirection == Direction.Left))
		{
			Vector3 lclscl = myInstance.transform.localScale;
			lclscl.x = -Mathf.Abs(lclscl.x);
			myInstance.transform.localScale = lclscl;
		}
		
		else
		{
			Vector3 lclscl = myInstance.transform.localScale;
			lclscl.x = Mathf.Abs(lclscl.x);
			myInstance.transform.localScale = lclscl;
		}
		
		if (myInstance.audio)
		{
			myInstance.audio.Play();
		}
		
		// A false delay timer is what Update reads as "flight in progress".
		myFinishedFlight = false;
		myDelayTimer.active = false;
	}
	
	void OnDrawGizmos()
	{
		if (flyingObjectPrefab != null)
			Gizmos.DrawIcon(transform.position, "skull_icon.tif");
	}
	
	///	Called when the game is over or cleared.
	 void OnGameEnd(Message message)
	{
		myIsActive = false;
	}
}
