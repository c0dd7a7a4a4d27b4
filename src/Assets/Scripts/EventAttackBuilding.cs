/*
 * Runs a scripted sequence: two characters are held in place and turned, localized hints appear
 * above them, a portal spins, then reminders repeat until a friend spawns or dies, and a surviving
 * friend may be walked out and sent to a hut. OnEnable subscribes message handlers that write the
 * shared fields myFriend, myEnemy, myFriendSaved and myFriendDied. StartEvent polls those fields
 * between its timed waits, so the object must stay enabled while the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class EventAttackBuilding : EventBase {
	/// <summary>
	/// The code's own comments call friend1 the Cat and friend2 the Monster.
	/// </summary>
	public GameObject friend1;
	public GameObject friend2;
	public Transform catDestPoint;
	public Transform monsterDestPoint;
	/// <summary>
	/// Hidden when the event starts and shown again once the portal has spun.
	/// </summary>
	public Building targetBuilding;
	public Building targetBuilding2;
	public Building targetBuilding3;
	public Transform portal;
	public Building enemiesBuilding;
	
	/// <summary>
	/// StartEvent reads entries 0 to 2 as localization keys, and ReminderToSaveAFriend reads entry
	/// 3, so all four are needed for both paths.
	/// </summary>
	public string[] textKey;
	
	private SpeechBubble myBubble1;
	private SpeechBubble myBubble2;
	
	/// <summary>
	/// These four fields are written only by the message handlers below and read by StartEvent.
	/// </summary>
	private bool myFriendSaved;
	private bool myFriendDied;
	private Friend myFriend;
	private Enemy myEnemy;

	/// <summary>
	/// Each handler is registered as a new delegate. OnDisable can still remove them, because C#
	/// delegates with the same target and method compare equal.
	/// </summary>
	void OnEnable() {
		Messenger.Listen(typeof(BuildingConvertedMessage),
							new Messenger.ReceiveMessageDelegate(OnBuildingConverted));
		Messenger.Listen(typeof(FriendSpawnedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendSpawned));
		Messenger.Listen(typeof(FriendSavedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendSaved));
		Messenger.Listen(typeof(EnemySpawnedMessage),
							new Messenger.ReceiveMessageDelegate(OnEnemySpawned));
		Messenger.Listen(typeof(FriendDiedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendDied));
	}
	
	void OnDisable() {
		Messenger.Remove(typeof(BuildingConvertedMessage),
							new Messenger.ReceiveMessageDelegate(OnBuildingConverted));
		Messenger.Remove(typeof(FriendSpawnedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendSpawned));
		Messenger.Remove(typeof(FriendSavedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendSaved));
		Messenger.Remove(typeof(EnemySpawnedMessage),
							new Messenger.ReceiveMessageDelegate(OnEnemySpawned));
		Messenger.Remove(typeof(FriendDiedMessage),
							new Messenger.ReceiveMessageDelegate(OnFriendDied));
	}
	
	/// <summary>
	/// Converting either targetBuilding2 or targetBuilding3 hides the other one, so only one of the
	/// pair can be taken.
	/// </summary>
	void OnBuildingConverted(Message message) {
		BuildingConvertedMessage msg = (BuildingConvertedMessage) message;
		if (msg.obj == targetBuilding2) {
			targetBuilding3.visible = false;
		} else if (msg.obj == targetBuilding3) {
			targetBuilding2.visible = false;
		}
	}
	
	/// <summary>
	/// A later spawn replaces the stored friend. Once this field is non-null, the reminder loop in
	/// StartEvent ends.
	/// </summary>
	void OnFriendSpawned(Message message) {
		FriendSpawnedMessage msg = (FriendSpawnedMessage) message;
		myFriend = msg.friend;
	}

	void OnFriendSaved(Message message) {
		myFriendSaved = true;
	}
	
	/// <summary>
	/// myEnemy is dereferenced here, so an EnemySpawnedMessage must arrive before any
	/// FriendDiedMessage. Clearing myFriend makes StartEvent skip the hut hand-off.
	/// </summary>
	void OnFriendDied(Message message) {
		myEnemy.state = Enemy.State.Idle;
		myFriendDied = true;
		myFriend = null;
	}
	
	void OnEnemySpawned(Message message) {
		EnemySpawnedMessage msg = (EnemySpawnedMessage) message;
		myEnemy = msg.enemy;
	}

	public override IEnumerator StartEvent() {
		// Make sure the target building is hidden
		targetBuilding.visible = false;
		
		// Wait for camera to settle down
		yield return new WaitForSeconds(0.5f);
		
		// Instruct Cat to prepare themselves
		INPCController catController = friend1.GetComponent<INPCController>();
		// Both characters are frozen with notYetGoodToGo and set to idle. The facing depends on
		// the controller type: the Cat faces left under the 3D controller and right under the 2D
		// one.
		SpriteAnimator catAnim = friend1.GetComponentInChildren<SpriteAnimator>();
		if (catController is Platformer3DController) {
			Platformer3DController p3d = (Platformer3DController) catController;
			p3d.notYetGoodToGo = true;
			catAnim.enabled = true;
			catAnim.Play("idle");
			p3d.FaceLeft();
		} else if (catController is Platformer2DController) {
			Platformer2DController p2d = (Platformer2DController) catController;
			p2d.notYetGoodToGo = true;
			catAnim.enabled = true;
			catAnim.Play("idle");
			p2d.FaceRight();
		}
		
		// Instruct Monster to prepare themselves
		INPCController monsterController = friend2.GetComponent<INPCController>();
		SpriteAnimator monsterAnim = friend2.GetComponentInChildren<SpriteAnimator>();
		if (monsterController is Platformer3DController) {
			Platformer3DController p3d = (Platformer3DController) monsterController;
			p3d.notYetGoodToGo = true;
			monsterAnim.enabled = true;
			monsterAnim.Play("idle");
			p3d.FaceRight();
		} else if (monsterController is Platformer2DController) {
			Platformer2DController p2d = (Platformer2DController) monsterController;
			p2d.notYetGoodToGo = true;
			monsterAnim.enabled = true;
			monsterAnim.Play("idle");
			p2d.FaceLeft();
		}
		
		// First text
		Vector3 cameraScreenPosition = Camera.main.WorldToViewportPoint(catController.transform.position);
		// Viewport coordinates are scaled by the default GUI size, and y is flipped with 1 - y so
		// it counts from the top. For example, with the cat at viewport (0.5, 0.4), the first
		// point is (0.5W, 0.4H) and the anchor is (0.5W, 0.6H), which places the first point 0.2
		// of the screen above the cat.
		HintBox hint = HintBoxManager.Instance.AddHint(Localization.instance.Get(textKey[0]), 
																new Vector2(cameraScreenPosition.x * GUIX.DefaultScreenWidth,
																			(1f - cameraScreenPosition.y - 0.2f) * GUIX.DefaultScreenHeight),
																new Vector2(cameraScreenPosition.x * GUIX.DefaultScreenWidth,
																			(1f - cameraScreenPosition.y) * GUIX.DefaultScreenHeight), 0);
		yield return new WaitForSeconds(3f);
		HintBoxManager.Instance.RemoveHint(hint);
		
		// Congratulations, you can move now!
		if (catController is Platformer3DController) {
			Platformer3DController p3d = (Platformer3DController) catController;
			p3d.notYetGoodToGo = false;
		} else if (catController is Platformer2DController) {
			Platformer2DController p2d = (Platformer2DController) catController;
			p2d.notYetGoodToGo = false;
			// Only the 2D controller is given a destination; a 3D controller is just released.
			p2d.SetDestination(catDestPoint.position);
		}
		
		// Wait until Cat has reached their destination
		yield return new WaitForSeconds(5f);
		// Arrival is assumed after a fixed 5 seconds rather than checked.
		catAnim.Play("alert");
		yield return new WaitForSeconds(1f);
		catAnim.Play("idle");
		
		// Hmm, this is suspicious...
		yield return new WaitForSeconds(0.5f);
		
		// Second text
		cameraScreenPosition = Camera.main.WorldToViewportPoint(monsterController.transform.position + monsterController.transform.right*3);
		hint = HintBoxManager.Instance.AddHint(Localization.instance.Get(textKey[1]), 
							new Vector2((cameraScreenPosition.x + 0.05f) * GUIX.DefaultScreenWidth,
										(1f - cameraScreenPosition.y - 0.1f) * GUIX.DefaultScreenHeight),
							new Vector2(cameraScreenPosition.x * GUIX.DefaultScreenWidth,
										(1f - cameraScreenPosition.y) * GUIX.DefaultScreenHeight), 0);
		// Wait for the bubble to disappear
		yield return new WaitForSeconds(3f);
		HintBoxManager.Instance.RemoveHint(hint);
		
		// Let Monster move
		if (monsterController is Platformer3DController) {
			Platformer3DController p3d = (Platformer3DController) monsterController;
			p3d.notYetGoodToGo = false;
		} else if (monsterController is Platformer2DController) {
			Platformer2DController p2d = (Platformer2DController) monsterController;
			p2d.notYetGoodToGo = false;
			p2d.SetDestination(monsterDestPoint.position);
		}
		
		// Wait until Monster has reached their destination
		yield return new WaitForSeconds(4f);
		
		// The portal is shown with all its children before its SpinTransition is found and
		// started. After 3 seconds targetBuilding appears and the portal is hidden again.
		portal.gameObject.SetActiveRecursively(true);
		SpinTransition spin = portal.GetComponentInChildren<SpinTransition>();
		spin.StartSpinning();
		
		// Spin, baby spin!
		yield return new WaitForSeconds(3f);
		
		// Make things disappear
		targetBuilding.visible = true;
		portal.gameObject.SetActiveRecursively(false);
		
		// Reminder messages
		while (!myFriend && !myFriendDied) {
			// Every 3 seconds the loop clears all hints and reshows the reminder below the portal,
			// until a friend has spawned or has died.
			cameraScreenPosition = Camera.main.WorldToViewportPoint(portal.position - Vector3.up);
			HintBoxManager.Instance.RemoveAllHints();
			HintBox hint2 = HintBoxManager.Instance.AddHint(Localization.instance.Get(textKey[2]), 
								new Vector2((cameraScreenPosition.x + 0.1f) * GUIX.DefaultScreenWidth,
											(1f - cameraScreenPosition.y - 0.1f) * GUIX.DefaultScreenHeight),
								new Vector2(cameraScreenPosition.x * GUIX.DefaultScreenWidth,
											(1f - cameraScreenPosition.y) * GUIX.DefaultScreenHeight), 0);
			// Wait for the bubble to disappear
			yield return new WaitForSeconds(3f);
			HintBoxManager.Instance.RemoveHint(hint2);
		
			if (myFriend || myFriendDied) {
				break;
			}
		}
		
		// If we managed to save the friend...
		if (myFriendSaved) {
			// Dramatic pause
			yield return new WaitForSeconds(3f);
			
			// Spawn a new friend
			portal.gameObject.SetActiveRecursively(true);	// Use the same dramatic portal
			
			// Wait for the dramatic portal to finish up
			yield return new WaitForSeconds(3f);
			
			// Activate the new friend's behaviours!!!
			INPCController friendController = myFriend.GetComponent<INPCController>();
			SpriteAnimator friendAnim = myFriend.GetComponentInChildren<SpriteAnimator>();
			// The spawned friend gets the same freeze-and-idle setup as the Cat and Monster, with
			// the 3D and 2D facings reversed from the Cat's.
			if (friendController is Platformer3DController) {
				Platformer3DController p3d = (Platformer3DController) friendController;
				p3d.notYetGoodToGo = true;
				friendAnim.enabled = true;
				friendAnim.Play("idle");
				p3d.FaceRight();
			} else if (friendController is Platformer2DController) {
				Platformer2DController p2d = (Platformer2DController) friendController;
				p2d.notYetGoodToGo = true;
				friendAnim.enabled = true;
				friendAnim.Play("idle");
				p2d.FaceLeft();
			}
			
			// Wait for the bubble to disappear
			yield return new WaitForSeconds(3f);
			
			// Congratulations, you can move now!!!
			if (friendController is Platformer3DController) {
				Platformer3DController p3d = (Platformer3DController) friendController;
				p3d.notYetGoodToGo = false;
			} else if (friendController is Platformer2DController) {
				Platformer2DController p2d = (Platformer2DController) friendController;
				p2d.notYetGoodToGo = false;
				// The target is the home position pushed along the home direction by
				// protectionRange. For example, home (0,0,0), direction (1,0,0) and range 5 give
				// (5,0,0).
				p2d.SetDestination(friendController.HomePosition + 
									friendController.HomeDirection*friendController.protectionRange);
			}
			
			// Wait until he has reached his destination
			yield return StartCoroutine("WaitForFriendStopMoving", friendController);
		}
		
		// If the friend is alive...
		if (myFriend) {
			// If there are no other free capturable buildings
			if (targetBuilding2.CurrentState == Building.State.Peaceful &&
				targetBuilding3.CurrentState == Building.State.Peaceful) {
				// Go back the friend huts
				if (myFriend) {
					// The hand-off happens only while both targetBuilding2 and targetBuilding3 are
					// Peaceful; otherwise the friend is left where it stands. Clearing the field
					// afterwards drops this event's reference to the friend.
					TutorialFriendHutManager.Instance.AddFriendToHut(myFriend);
					myFriend = null;
				}
			}
		}
		
		// When that's done...
		EndEvent();
	}
	
	/// <summary>
	/// Waits delay seconds, then removes the given hint.
	/// </summary>
	IEnumerator RemoveHintAfterDelay(HintBox hint, float delay) {
		yield return new WaitForSeconds(delay);
		HintBoxManager.Instance.RemoveHint(hint);
	}
	
	IEnumerator ReminderToSaveAFriend() {
		// Places textKey[3] at 10% across and 90% down the default GUI area, using the same point
		// for both vectors.
		HintBoxManager.Instance.AddHint(textKey[3],
										new Vector2(0.1f * GUIX.DefaultScreenWidth, 0.9f * GUIX.DefaultScreenHeight),
										new Vector2(0.1f * GUIX.DefaultScreenWidth, 0.9f * GUIX.DefaultScreenHeight), 0);
		
		return null;
	}
	
	/// <summary>
	/// Skips one frame so a destination set just before the call can take effect. It then polls
	/// IsMoving once per frame and adds 0.5 s after the friend stops.
	/// </summary>
	IEnumerator WaitForFriendStopMoving(INPCController controller) {
		// Wait for one frame
		yield return 0;
		
		while (controller.IsMoving()) {
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);
	}
}
