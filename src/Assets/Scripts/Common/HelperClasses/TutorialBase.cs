/*
 * Base MonoBehaviour for scripted tutorials. It waits for the game to finish initialising, shows
 * an intro popup and locks player input. Subclasses then drive the sequence by passing lists of
 * TutorialEvent objects to TriggerEventsInGroup, which dispatches each event by its kind to
 * helpers that move or hide a pointing arrow and show or hide a message popup. The showingPopup
 * and showingArrow flags record whether each widget is currently registered with GUIManager, so
 * repeated show or hide calls add or remove it at most once. Showing a message disables player
 * control and hiding it enables control again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBase : MonoBehaviour {
	public ErrorPopup introPopup;
	public ErrorPopup messagePopup;
	public GUIAnimatedSprite arrowPointingPrefab;
	
	protected int currentEvent;
	protected float buildingOffsetY = 0.5f;
	protected float friendOffsetY = 1.25f;
	protected float portalOffsetX = 0.25f;
	protected float switchOffsetX = 0.25f;
	
	/// <summary>
	/// True while messagePopup is registered with GUIManager at 3. It stops the popup from being
	/// added or removed twice.
	/// </summary>
	bool showingPopup = false;
	bool showingArrow = false;
	
	protected virtual void OnEnable() {
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	protected virtual void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
	}
	
	void Awake() {
	}
	
	/// <summary>
	/// Checks once per frame until MainGame reports finishedInit. Only then is the intro popup
	/// added and input disabled.
	/// </summary>
	protected virtual IEnumerator Start() {
		while (!MainGame.Instance.finishedInit) { yield return 0; }
		GUIManager.Instance.Add(introPopup, 3);
		ToggleUserControl(false);
	}
	
	/// <summary>
	/// Closing the intro popup does not re-enable user control. Control stays off until
	/// HidePopupMsg or another ToggleUserControl(true) call.
	/// </summary>
	protected virtual void OnButtonClicked(Message message) {
		ButtonClickedMessage msg = (ButtonClickedMessage)message;
		if (msg.source == introPopup.buttonOk) {
			GUIManager.Instance.Remove(introPopup, 3);
		}
	}
	
	/// <summary>
	/// Converts a world point to GUI coordinates. The projected pixels are divided by guiScale,
	/// shifted left by screenStartX, and y is flipped against GUIX.DefaultScreenHeight because
	/// screen y grows upward while GUI y grows downward. For example, screen (500, 200) with
	/// guiScale 2 and screenStartX 10 gives x 240 and y DefaultScreenHeight - 100.
	/// </summary>
	protected Vector3 WorldToScaledScreenPoint(Vector3 position) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);
		screenPosition /= GUIManager.Instance.guiScale;
		screenPosition.x -= GUIManager.Instance.screenStartX;
		screenPosition.y = GUIX.DefaultScreenHeight - screenPosition.y;
		
		return screenPosition;
	}
	
	/// <summary>
	/// The text is set on every call, even when the popup is already shown, so consecutive Popup
	/// events replace the message in place.
	/// </summary>
	protected void ShowPopupMsg(string aText) {
		messagePopup.SetText(aText);
		ToggleUserControl(false);
		
		if (!showingPopup) {
			GUIManager.Instance.Add(messagePopup, 3);
			showingPopup = true;
		}
	}
	
	protected void HidePopupMsg() {
		ToggleUserControl(true);
		
		if (showingPopup) {
			GUIManager.Instance.Remove(messagePopup, 3);
			showingPopup = false;
		}
	}
	
	protected void ToggleUserControl(bool aOn) {
		ControlManager.Instance.controlCharacterEnabled = aOn;
		PuzzleBoard.Instance.playerControlEnabled = aOn;
		PuzzleStash.Instance.playerControlEnabled = aOn;
	}
	
	protected void HideArrow() {
		if (showingArrow) {
			GUIManager.Instance.Remove(arrowPointingPrefab, 3);
			showingArrow = false;
		}
	}
	
	/// <summary>
	/// Raises the arrow by its own height so its bottom edge sits at the target's GUI position. The
	/// Rect is copied, edited and assigned back because it is a struct.
	/// </summary>
	protected void SetArrowPosition(Vector3 aTransformPos) {
		Rect pos = arrowPointingPrefab.rect;
		
		Vector3 screenPos = WorldToScaledScreenPoint(aTransformPos);
		screenPos.y -= arrowPointingPrefab.rect.height;
		pos.x = screenPos.x;
		pos.y = screenPos.y;
		arrowPointingPrefab.rect = pos;
		
		if (!showingArrow) {
			GUIManager.Instance.Add(arrowPointingPrefab, 3);
			showingArrow = true;
		}
	}
	
	/// <summary>
	/// Takes a position already in GUI coordinates, so the camera projection is skipped. The height
	/// offset is the same as in the Vector3 overload.
	/// </summary>
	protected void SetArrowPosition(Vector2 aTransformPos) {
		Rect pos = arrowPointingPrefab.rect;

		pos.x = aTransformPos.x;
		pos.y = aTransformPos.y - arrowPointingPrefab.rect.height;
		arrowPointingPrefab.rect = pos;
		
		if (!showingArrow) {
			GUIManager.Instance.Add(arrowPointingPrefab, 3);
			showingArrow = true;
		}
	}
	
	/// <summary>
	/// Fires, in list order, every event whose group index equals aGrpIdx. An empty list or no
	/// match does nothing.
	/// </summary>
	protected void TriggerEventsInGroup(List<TutorialEvent> aEventList, int aGrpIdx) {
		foreach (TutorialEvent e in aEventList) {
			if (e.GetIndex() == aGrpIdx) {
				TriggerEvent(e);
			}
		}
	}
	
	protected void TriggerEvent(TutorialEvent e) {
		switch (e.GetEvent()) {
		case TutorialEvent.Event.ArrowPoint:
			TutorialEventArrowPoint pointEvent = (TutorialEventArrowPoint)e;
			if (pointEvent.Using3D) {
				SetArrowPosition(pointEvent.Position);
			} else {
				SetArrowPosition(pointEvent.Position2D);
			}
			break;
			
		case TutorialEvent.Event.ArrowHide:
			HideArrow();
			break;
			
		case TutorialEvent.Event.Popup:
			TutorialEventPopup popClickEvent = e as TutorialEventPopup;
			ShowPopupMsg(popClickEvent.GetText());
			break;
			
		case TutorialEvent.Event.ClosePopup:
			HidePopupMsg();
			break;
			
		case TutorialEvent.Event.OpenPortal:
			// The message object is not kept; only its construction has an effect.
			new AllFriendsSavedMessage();
			break;
			
		// None, Custom and Max reach this case and do nothing here.
		default:
			break;
		}
	}
}
