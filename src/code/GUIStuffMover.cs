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
		myStuff = (CustomGUIComponent)GetComponent(typeof(CustomGUIComponent));
		fromRect = myStuff.rect;
		
		toRect = fromRect;
		toRect.x = toPosition.x;
		toRect.y = toPosition.y;
		StartAnimation();
	}
	
	protected override void UpdateAnimation ()
	{
		Rect r = myStuff.rect;
		
		if(easing == EasingMode.Linear) {
			r.x = Mathf.Lerp(fromRect.x, toRect.x, progress);
			r.y = Mathf.Lerp(fromRect.y, toRect.y, progress);
		} else if(easing == EasingMode.Berp) {
			r.x = Easing.Berp(fromRect.x, toRect.x, progress);
			r.y = Easing.Berp(fromRect.y, toRect.y, progress);
		}
		
		myStuff.rect = r;
	}
	
	protected override void EndAnimation ()
	{
		myStuff.rect = toRect;
		
		base.EndAnimation();
	}
	
}
