/*
 * Animates the object with the base Animator's progress: y follows a Berp ease and z a linear Lerp
 * between the stored start and end values. FlyIn takes y and z from their current values to 0, and
 * FlyOut raises y from 0 to 13. Both calls are ignored while an animation runs.
 */
using UnityEngine;

public class PuzzleUFOAnimator : Animator {
	float yStart;
	float yEnd;
	
	float zStart;
	float zEnd;
	
	public void FlyIn() {
		if (isAnimating)
			return;
		
		yStart = transform.position.y;
		yEnd = 0;
		zStart = transform.position.z;
		zEnd = 0;
		
		StartAnimation();
	}
	
	public void FlyOut() {
		if (isAnimating)
			return;
		
		yStart = 0;
		yEnd = 13;
		
		StartAnimation();
	}
	
	protected override void UpdateAnimation() {
		Vector3 position = transform.position;
		
		position.y = Easing.Berp(yStart, yEnd, progress);
		position.z = Mathf.Lerp(zStart, zEnd, progress);
		
		transform.position = position;
	}
	
	/// <summary>
	/// Snaps to the exact end values so the final position does not depend on the last progress
	/// value.
	/// </summary>
	protected override void EndAnimation() {
		Vector3 position = transform.position;
		position.y = yEnd;
		position.z = zEnd;
		transform.position = position;
		
		base.EndAnimation();
	}
	
}
