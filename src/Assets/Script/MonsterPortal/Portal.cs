/*
 * Moves a portal through Idle, Usable, Active and Dead, driven by friend join, loss and save
 * messages and by Use calls. Each state change toggles the arrow and glow renderers and the audio
 * source, and Active also presses the button down briefly. The Start coroutine grows the glow
 * while it is visible and destroys the portal once it is Dead.
 */
using UnityEngine;
using System.Collections;

public class Portal : Target
{
	const  float BUTTON_PRESS_DELAY = 0.75f;
	const float FRIEND_CHECK_DELAY = 0.05f;

	/* EDITOR VARIABLES */
	public GameObject portalMonsterArrow;
	public GameObject portalAreaGlow;
	public GameObject portalButton;
	public AudioClip sfxPortalIndicator;
	public int maxUse = 1;

	/* HELPER ENUMS */
	public enum State
	{
		Idle,
		Usable,
		Active,
		Dead,
	}

	/* MEMBERS */
	private State myState;
	private int myUseCount;

	/* PROPERTIES */
	public State state
	{
		get { return myState; }
		set { SetStateTo(value); }
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(FriendJoinedMessage), OnFriendJoined);
		Messenger.Listen(typeof(FriendLostMessage), OnFriendLost);
		Messenger.Listen(typeof(FriendSavedMessage), OnFriendLost);
	}
	
	
	void OnDisable()
	{
		Messenger.Remove(typeof(FriendJoinedMessage), OnFriendJoined);
		Messenger.Remove(typeof(FriendLostMessage), OnFriendLost);
		Messenger.Remove(typeof(FriendSavedMessage), OnFriendLost);
	}

	void OnFriendLost(Message message)
	{
		// Loss and save both end up here. The check waits FRIEND_CHECK_DELAY seconds before
		// reading the FriendManager counts.
		StartCoroutine(CheckFriendsList());
	}
	void OnFriendJoined(Message message)
	{
		if (state == State.Idle)
		{
			state = State.Usable;
		}
	}
	
	void Awake() {}
	/// <summary>
	/// Dead is noticed here only once per frame, so Destroy runs on a frame after the state is set.
	/// </summary>
	IEnumerator Start()
	{
		state = Portal.State.Idle;

		while (state != Portal.State.Dead)
		{
			if(portalAreaGlow.renderer.enabled)
			{
				ModifyPortalScale(5.0f * Timer.deltaTime);
			}
			yield return 0;
		}

		Destroy(gameObject);
	}

	void SetStateTo(Portal.State thisState)
	{
		// StartCoroutine runs each SetTo coroutine up to its first yield right away, so myState is
		// already updated when this returns.
		switch(thisState)
		{
			case State.Idle:
				StartCoroutine(SetToIdle());
				break;
			case State.Usable:
				StartCoroutine(SetToUsable());
				break;
			case State.Active:
				StartCoroutine(SetToActive());
				break;
			case State.Dead:
				myState = State.Dead;
				break;
			default:
				break;
		}
	}

	public void Use()
	{
		// Fires only on the exact count. With maxUse 2, the second Use kills the portal and later
		// calls do nothing more.
		if (++myUseCount == maxUse)
		{
			SetStateTo(State.Dead);
		}
	}
	
	public void UseAll()
	{
		myUseCount = maxUse;
		SetStateTo(State.Dead);
	}

	#region Private Functions
	private IEnumerator SetToIdle()
	{
		portalMonsterArrow.renderer.enabled = false;
		portalAreaGlow.renderer.enabled = false;
		audio.Stop();
		
		myState = State.Idle;
		yield return 0;
	}

	private IEnumerator SetToUsable()
	{
		portalMonsterArrow.renderer.enabled = true;
		portalAreaGlow.renderer.enabled = false;
		audio.Stop();

		myState = State.Usable;
		
		yield return 0;
	}

	private IEnumerator SetToActive()
	{
		if (audio.volume > 0.0f)
		{
			audio.PlayOneShot(sfxPortalIndicator);
		}

		Vector3 pos = portalButton.transform.localPosition;
		pos.y = -0.1f;
		
		portalButton.transform.localPosition = pos;

		// The button press and sound happen in any state, but the glow and the Active state follow
		// only from Usable. Passing minus the x scale zeroes x so growth restarts.
		if(state == State.Usable)
		{
			portalAreaGlow.renderer.enabled = true;
			audio.Play();

			ModifyPortalScale(-portalAreaGlow.transform.localScale.x);

			myState = State.Active;
		}

		yield return new WaitForSeconds(BUTTON_PRESS_DELAY);

		pos.y = 0.0f;
		
		portalButton.transform.localPosition = pos;
	}
	
	void ModifyPortalScale(float amount)
	{
		Vector3 scale = portalAreaGlow.transform.localScale;
			
		scale.x += amount;
		scale.z += amount;
		
		// Once x passes 3, the glow wraps back to zero. Growing at 5 per second from 0, that takes
		// about 0.6 seconds.
		if (scale.x > 3.0f)
		{
			scale.z = 0.0f;
			scale.x = 0.0f;
		}
		
		portalAreaGlow.transform.localScale = scale;
	}
	
	IEnumerator CheckFriendsList()
	{
		yield return new WaitForSeconds(FRIEND_CHECK_DELAY);

		// If friends are still moving to the portal, neither branch matches and the state is kept.
		if(FriendManager.Instance.GetNumberOfFollowers() == 0 && FriendManager.Instance.GetNumFriendsMovingToPortal() == 0)
		{
			state = State.Idle;
		}
		else if(FriendManager.Instance.GetNumberOfFollowers() > 0 && FriendManager.Instance.GetNumFriendsMovingToPortal() == 0)
		{
			state = State.Usable;
		}
	}
	#endregion
}
