/*
 * Shakes the object sideways through the Animator base. Shake records the start position,
 * UpdateAnimation offsets x by Easing.Bounce(progress, displacement) when that exceeds 0.01, and
 * EndAnimation restores the start position; calls made during a shake are ignored.
 */
using UnityEngine;

public class PuzzleBoardShaker : Animator
{	
	public float displacement = 0f;
	
	private Vector3 fromPosition;
	
	public void Shake(float displacement)
	{
		if(isAnimating)
			return;
		
		this.displacement = displacement;
		this.fromPosition = gameObject.transform.position;
		
		StartAnimation();
	}
	
	protected override void UpdateAnimation()
	{
		Vector3 p = gameObject.transform.position;
		
		float x = Easing.Bounce(progress, displacement);
		
		if(x > 0.01f)
			p.x = fromPosition.x + x;
		
		gameObject.transform.position = p;
	}
	
	protected override void EndAnimation()
	{
		gameObject.transform.position = fromPosition;
		base.EndAnimation();
	}
}
