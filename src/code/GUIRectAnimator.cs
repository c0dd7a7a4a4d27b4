/*
 * Animates the whole rect of a CustomGUIComponent on the same object, from where it is now to a
 * target. RectTo stores the start rect and the end rect and starts the base Animator. Each
 * UpdateAnimation lerps all four values by progress, and EndAnimation sets the target exactly
 * before the base end handling runs.
 */
using UnityEngine;

[RequireComponent(typeof(CustomGUIComponent))]
public class GUIRectAnimator : Animator
{
	private Rect
		myNextRect,
		myPrevRect;
	private CustomGUIComponent myComponent;
		
	void RectTo(Rect rect)
	{
		// The component is looked up again on each call, so the start rect is always the one it
		// has at that moment.
		myComponent = GetComponent<CustomGUIComponent>();
		myPrevRect.x = myComponent.rect.x;
		myPrevRect.y = myComponent.rect.y;
		myPrevRect.width = myComponent.rect.width;
		myPrevRect.height = myComponent.rect.height;
		
		myNextRect.x = rect.x;
		myNextRect.y = rect.y;
		myNextRect.width = rect.width;
		myNextRect.height = rect.height;
		StartAnimation();
	}
	
	protected override void UpdateAnimation ()
	{
		// For example, at progress 0.25 an x going from 0 to 100 is set to 25.
		myComponent._rect.x = Mathf.Lerp(myPrevRect.x, myNextRect.x, progress);
		myComponent._rect.y = Mathf.Lerp(myPrevRect.y, myNextRect.y, progress);
		myComponent._rect.width = Mathf.Lerp(myPrevRect.width, myNextRect.width, progress);
		myComponent._rect.height = Mathf.Lerp(myPrevRect.height, myNextRect.height, progress);
	}
	
	protected override void EndAnimation ()
	{
		// Setting the target exactly means the rect ends where it should whatever the last
		// progress value was.
		myComponent._rect.x = myNextRect.x;
		myComponent._rect.y = myNextRect.y;
		myComponent._rect.width = myNextRect.width;
		myComponent._rect.height = myNextRect.height;
		base.EndAnimation();
	}
	
}
