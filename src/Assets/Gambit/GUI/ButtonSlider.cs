/*
 * Slides a GUI component horizontally. Slide records the start x and the target x (start plus
 * distance), and each animation step lerps between them by progress: x 100, distance 50, progress
 * 0.4 gives 120.
 */
using UnityEngine;

public class ButtonSlider : Animator {
	private CustomGUIComponent button;
	private float fromX;
	private float toX;
	
	public void Slide(CustomGUIComponent button, float distance) {
		this.button = button;
		fromX = button.rect.x;
		toX = fromX + distance;
		StartAnimation();
	}
	
	protected override void UpdateAnimation() {
		Rect buttonRect = button.rect;
		buttonRect.x = Mathf.Lerp(fromX, toX, progress);
		button.rect = buttonRect;
	}
	
	/// <summary>
	/// Snaps to the exact target at the end, so the final position does not depend on the last
	/// progress value.
	/// </summary>
	protected override void EndAnimation() {
		Rect buttonRect = button.rect;
		buttonRect.x = toX;
		button.rect = buttonRect;
		base.EndAnimation();
	}
}
