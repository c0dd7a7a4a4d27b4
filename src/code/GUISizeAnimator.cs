/*
 * Grows or shrinks the width and height of a CustomGUIComponent on the same object and leaves its
 * position alone. ResizeTo, which HintBox and GUITooltip reach with SendMessage, records both
 * sizes and starts the animation. Each update lerps the size, and the end sets the target size
 * exactly.
 */
using UnityEngine;

[RequireComponent(typeof(CustomGUIComponent))]
public class GUISizeAnimator : Animator
{
	private Vector2 
		myNextSize,
		myPrevSize;
	private CustomGUIComponent myComponent;
		
	void ResizeTo(Vector2 size)
	{
		myComponent = GetComponent<CustomGUIComponent>();
		myPrevSize.x = myComponent.rect.width;
		myPrevSize.y = myComponent.rect.height;
		myNextSize.x = size.x;
		myNextSize.y = size.y;
		StartAnimation();
	}
	
	protected override void UpdateAnimation ()
	{
		// For example, at progress 0.5 a width going from 50 to 150 is set to 100.
		myComponent._rect.width = Mathf.Lerp(myPrevSize.x, myNextSize.x, progress);
		myComponent._rect.height = Mathf.Lerp(myPrevSize.y, myNextSize.y, progress);
	}
	
	protected override void EndAnimation ()
	{
		myComponent._rect.width = myNextSize.x;
		myComponent._rect.height = myNextSize.y;
		base.EndAnimation();
	}
	
}
