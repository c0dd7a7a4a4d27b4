/*
 * Base type for tutorial steps. Each step carries a group index so that steps can be fired
 * together, and subclasses report their kind through GetEvent.
 */
using UnityEngine;

public class TutorialEvent {
	public enum Event {
		None,
		ArrowPoint,
		ArrowHide,
		Popup,
		ClosePopup,
		OpenPortal,
		Custom,
		Max
	};
	
	protected int m_GroupIndex;
	
	protected TutorialEvent() {
	}
	
	public virtual Event GetEvent() {
		return TutorialEvent.Event.None;
	}
	
	public int GetIndex() {
		return m_GroupIndex;
	}
}
