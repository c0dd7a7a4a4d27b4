using UnityEngine;

/// <summary>
/// Animate button position.
/// </summary>
[RequireComponent (typeof (CustomGUIComponent))]
public class ButtonAnimator : Animator {
	
	// distance to change for animation
	public float distance = -20.0f;
	
	// private vars
	private CustomGUIComponent button;
	private Rect fromRect;
	private Rect tempRect;
	private float fromX, toX;
	
	/// <summary>
	/// Resize the image.
	/// </summary>
	public void Resize(float toScale) {
	}
	
	/// <summary>
	/// Initiate sliding animation.
	/// </summary>
	public void Slide() {
		// animation in progress? do nothing
		if (isAnimating) return;
		
		// Fetched on every slide so that UpdateAnimation and EndAnimation use the current
		// component.
		button = (CustomGUIComponent) gameObject.GetComponent(typeof(CustomGUIComponent));
			
		// available; so get the value
		fromRect = button.rect;
		fromX = fromRect.x;
		// A negative distance slides left: x of 100 with -20 ends at 80.
		toX = fromX + distance;
		
		// copy
		tempRect = fromRect;
	
		// init animation
		StartAnimation();
	}

	#region On Update Animation
	/// <summary>
	/// Update the animation progress.
	/// </summary>
	protected override void UpdateAnimation() {

		// draw the new image state
		float newX = Mathf.Lerp(fromX, toX, progress);
		tempRect.x = newX;
		button.rect = tempRect;
	}
	
	/// <summary>
	/// End animation.
	/// </summary>
	protected override void EndAnimation() {
		// Restores the starting rect, so the button returns to where it began when the slide ends.
		button.rect = fromRect;
		
		// base animation
		base.EndAnimation();
	}
	#endregion
}
