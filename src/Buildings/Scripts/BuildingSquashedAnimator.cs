/*
 * Squashes the object by widening x and shortening y by Easing.Bounce of scaleModifier, then
 * restores the scale it had at the start.
 */
using UnityEngine;

public class BuildingSquashedAnimator : Animator
{
	public Vector3 scaleModifier;
	
	private Vector3 fromScale;

	public bool AnimateSquash()
	{
		// Ending an animation in progress first restores fromScale, so the new base is not a
		// half-squashed scale.
		if (isAnimating) EndAnimation();

		fromScale = transform.localScale;
		StartAnimation();

		return true;
	}

	protected override void UpdateAnimation()
	{
		Vector3 tempScale = transform.localScale;
		tempScale.x =  fromScale.x + Easing.Bounce(progress, scaleModifier.x);
		tempScale.y = fromScale.y - Easing.Bounce(progress, scaleModifier.y);
		this.transform.localScale = tempScale;
	}

	protected override void EndAnimation()
	{
		this.transform.localScale = fromScale;
		base.EndAnimation();
	}
}
