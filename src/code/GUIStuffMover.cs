/*
 * Slides the rect of a CustomGUIComponent on the same object to a new position along a chosen
 * easing curve and keeps its size. Move records the current rect and the target rect and starts
 * the base Animator. Each update eases x and y by progress and writes the rect back, and the end
 * sets the target exactly.
 */
using UnityEngine;

public class GUIStuffMover : Animator
{
	
	public enum EasingMode
	{
		Linear,
		Sinerp,
		Coserp,
		Berp
	}
	
	public EasingMode easing;
	
	private CustomGUIComponent myStuff;
	private Rect
		fromRect,
		toRect;
	
	public void Move(Vector2 toPosition)
	{
		// The component is found here, so Move has to run before any update uses myStuff.
		myStuff = (CustomGUIComponent)GetComponent(typeof(CustomGUIComponent));
		fromRect = myStuff.rect;
		
		// Starting from a copy of fromRect keeps width and height unchanged.
		toRect = fromRect;
		toRect.x = toPosition.x;
		toRect.y = toPosition.y;
		StartAnimation();
	}
	
	protected override void UpdateAnimation ()
	{
		Rect r = myStuff.rect;
		
		if(easing == EasingMode.Linear) {
			// For example, at progress 0.5 an x going from 0 to 200 is set to 100.
			r.x = Mathf.Lerp(fromRect.x, toRect.x, progress);
			r.y = Mathf.Lerp(fromRect.y, toRect.y, progress);
		} else if(easing == EasingMode.Berp) {
			r.x = Easing.Berp(fromRect.x, toRect.x, progress);
			r.y = Easing.Berp(fromRect.y, toRect.y, progress);
		} else if(easing == EasingMode.Sinerp) {
			r.x = Easing.Sinerp(fromRect.x, toRect.x, progress);
			r.y = Easing.Sinerp(fromRect.y, toRect.y, progress);
		} else if(easing == EasingMode.Coserp) {
			// eases in along a quarter cosine: the sine ease out run backwards
			r.x = Easing.Sinerp(toRect.x, fromRect.x, 1.0f - progress);
			r.y = Easing.Sinerp(toRect.y, fromRect.y, 1.0f - progress);
		}
		
		myStuff.rect = r;
	}
	
	protected override void EndAnimation ()
	{
		myStuff.rect = toRect;
		
		base.EndAnimation();
	}
	
}
