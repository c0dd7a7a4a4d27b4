using UnityEngine;

/// <summary>
/// Animate button rectangle.
/// </summary>
[RequireComponent (typeof (CustomGUIComponent))]
public class ButtonRectAnimator : Animator {
	
	// offset distance to animate
	public float distance = -20.0f;
	
	// private vars
	private CustomGUIComponent button;
	private Rect fromRect;
	private Rect tempRect;
	private Rect toRect;
	
	/// <summary>
	/// If it is animating.
	/// </summary>
	public bool animating
	{
		get { return isAnimating; }
	}
	
	/// <summary>
	/// Initiate sliding animation.
	/// </summary>
	public void TransformRect(Rect toRect) {
		// animation in progress? do nothing
		if (isAnimating) return;
		
		// Fetched on every call so that the update and end steps write to the current component.
		button = (CustomGUIComponent) gameObject.GetComponent(typeof(CustomGUIComponent));
			
		// available; so get the value
		fromRect = button.rect;
		// "this" is needed because the parameter hides the field of the same name.
		this.toRect = toRect;
		
		// init animation
		StartAnimation();
	}

	#region On Update Animation
	/// <summary>
	/// Update the animation progress.
	/// </summary>
	protected override void UpdateAnimation() {

		// draw the new image state
		tempRect.x = Mathf.Lerp(fromRect.x, toRect.x, progress);
		// All four fields are overwritten each frame, so the old value of tempRect never matters.
		tempRect.y = Mathf.Lerp(fromRect.y, toRect.y, progress);
		tempRect.width = Mathf.Lerp(fromRect.width, toRect.width, progress);
		tempRect.height = Mathf.Lerp(fromRect.height, toRect.height, progress);
		
		button.rect = tempRect;
	}
	
	/// <summary>
	/// End animation.
	/// </summary>
	protected override void EndAnimation() {
		// Snaps to the exact target so the result doesn't depend on the last progress value.
		button.rect = toRect;
		
		// base animation
		base.EndAnimation();
	}
	#endregion
}
