/*
 * Runs the first level's two one-time hints. The first blue block crash and the first dropped
 * token each start a coroutine through SendMessage; it disables character control, pauses active
 * entities, and shows a two-line popup and a pointing arrow. When the user ends that popup's
 * dialog, the handler removes and destroys the popup, hides the arrow, re-enables control and
 * unpauses entities a frame later. Popups and the arrow are instantiated from prefabs as children
 * of this object. The arrow is created once and reused.
 */
using UnityEngine;
using System.Collections;

public class TutorialLevel1 : MonoBehaviour {
	public PopUpDialog popUpPrefab;
	public GUIAnimatedSprite arrowPointingPrefab;

	private PopUpDialog myPopUp1;
	private PopUpDialog myPopUp2;
	private GUIAnimatedSprite myArrow1;
	
	/// <summary>
	/// Each flag is cleared the first time its hint fires, so each hint shows only once per
	/// instance.
	/// </summary>
	private bool	myFirstTimeCrashingBlue = true;
	private bool	myFirstTokenDropped = true;
	
	private void OnEnable() {
		Messenger.Listen(typeof(BlockCrashedMessage), OnBlockCrashed);
		Messenger.Listen(typeof(UserEndDialogMessage), OnUserEndDialog);
		Messenger.Listen(typeof(TokenDroppedMessage), OnTokenDropped);
	}
	
	private void OnDisable() {
		Messenger.Remove(typeof(BlockCrashedMessage), OnBlockCrashed);
		Messenger.Remove(typeof(UserEndDialogMessage), OnUserEndDialog);
		Messenger.Remove(typeof(TokenDroppedMessage), OnTokenDropped);
	}
	
	private void OnTokenDropped(Message message) {
		if (myFirstTokenDropped) {
			myFirstTokenDropped = false;
			// Unity's overloaded comparison makes this false once the component has been
			// destroyed, which skips SendMessage.
			if (this != null) {
				// Unity starts an IEnumerator method reached through SendMessage as a coroutine.
				SendMessage("IntroToToken1");
			}
		}
	}
	
	private void OnUserEndDialog(Message message) {
		UserEndDialogMessage msg = (UserEndDialogMessage)message;
		// Comparing the source identifies which hint's popup ended; end messages from other
		// dialogs are ignored.
		if (msg.source == myPopUp1) {
			// A destroyed Unity object tests false, so a popup that is already gone is not removed
			// or destroyed again.
			if (myPopUp1) {
				Remove(myPopUp1);
				GameObject.Destroy(myPopUp1.gameObject);
			}
			
			RemoveArrowPointing();
			
			SendMessage("UnpauseEntities");
			ControlManager.Instance.controlCharacterEnabled = true;
			
		} else if (msg.source == myPopUp2) {
			if (myPopUp2) {
				Remove(myPopUp2);
				GameObject.Destroy(myPopUp2.gameObject);
			}
			
			RemoveArrowPointing();
			
			SendMessage("UnpauseEntities");
			ControlManager.Instance.controlCharacterEnabled = true;
		}
	}
	
	private void OnBlockCrashed(Message message) {
		BlockCrashedMessage msg = (BlockCrashedMessage)message;
		if (msg.whatType == Block.Type.Blue && myFirstTimeCrashingBlue) {
			myFirstTimeCrashingBlue = false;
			SendMessage("IntroToBooster1");
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	IEnumerator IntroToBooster1() {
		// Yields one frame, so control is locked and entities are paused on the frame after the
		// trigger.
		yield return 0;
		
		ControlManager.Instance.controlCharacterEnabled = false;
		MainGame.Instance.PauseAllActiveEntities(true);
		
		// pop up
		myPopUp1 = CreateNewPopUp();
		myPopUp1.AddDialog("Booster energy accumulates if you crash same color consecutively.");
		myPopUp1.AddDialog("Currently only blue booster is activated, try to crash blue blocks consecutively.");
		Show(myPopUp1);
		// Show centres the popup; afterwards only its y is moved, to 655 in GUI coordinates.
		myPopUp1.SetPosition(myPopUp1.rect.x, 655);
		
		// show arrow pointing to current target
		ShowArrowPointing(612, 322);
	}
	
	/// <summary>
	/// Unpausing is deferred one frame after the dialog ends.
	/// </summary>
	IEnumerator UnpauseEntities() {
		yield return 0;
		
		MainGame.Instance.PauseAllActiveEntities(false);
	}
	
	IEnumerator IntroToToken1() {
		yield return 0;
		
		ControlManager.Instance.controlCharacterEnabled = false;
		MainGame.Instance.PauseAllActiveEntities(true);
		
		// pop up
		myPopUp2 = CreateNewPopUp();
		myPopUp2.AddDialog("Collect tokens to increase token energy.");
		myPopUp2.AddDialog("This token will help you do something cool on the puzzle board.");
		Show(myPopUp2);
		
		// Requires an object tagged Token to exist at this point.
		GameObject token = GameObject.FindWithTag("Token");
		
		Vector3 screenPos = WorldToScaledScreenPoint(token.transform.position);
		// Raises the arrow by its height minus 10, so its bottom ends 10 units below the token's
		// point. For example, a 64-high arrow is raised 54.
		screenPos.y -= (arrowPointingPrefab.rect.height - 10);
		
		// show arrow pointing to current target
		ShowArrowPointing(screenPos.x, screenPos.y);
	}
	
	private PopUpDialog CreateNewPopUp() {
		PopUpDialog popUp = (PopUpDialog) GameObject.Instantiate(popUpPrefab);
		popUp.transform.parent = this.transform;
		return popUp;
	}
	
	/// <summary>
	/// The arrow is instantiated on first use and reused afterwards. It is added to GUIManager at 2
	/// on every call.
	/// </summary>
	private void ShowArrowPointing(float x, float y) {
		if (myArrow1 == null) {
			myArrow1 = (GUIAnimatedSprite) GameObject.Instantiate(arrowPointingPrefab);
			myArrow1.transform.parent = this.transform;
		}
		GUIManager.Instance.Add(myArrow1, 2);
		myArrow1.SetPosition(x, y);		
		myArrow1.Play();
	}
	
	/// <summary>
	/// Expects myArrow1 to exist, which means ShowArrowPointing must have run first.
	/// </summary>
	private void RemoveArrowPointing() {
		GUIManager.Instance.Remove(myArrow1, 2);
		myArrow1.Stop();
	}
	
	private void Show(PopUpDialog popUp) {
		Rect rect = popUp.rect;
		// Only the popup's size is kept; GetCenterRectForDimension supplies the centred position.
		rect = GUIManager.GetCenterRectForDimension(rect.width, popUp.rect.height);
		popUp.rect = rect;
		GUIManager.Instance.Add(popUp, 2);
	}
	
	private void Remove(PopUpDialog popUp) {
		GUIManager.Instance.Remove(popUp, 2);
	}
	
	/// <summary>
	/// Same conversion as in TutorialBase: divide by guiScale, subtract screenStartX, then flip y
	/// against DefaultScreenHeight.
	/// </summary>
	private Vector3 WorldToScaledScreenPoint(Vector3 position) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);
		screenPosition /= GUIManager.Instance.guiScale;
		screenPosition.x -= GUIManager.Instance.screenStartX;
		screenPosition.y = GUIX.DefaultScreenHeight - screenPosition.y;
		
		return screenPosition;
	}
}
