/*
 * Scales the object from its scale at Play to endScaleFactor times that scale as progress runs.
 */
using UnityEngine;

public class LerpScale : Animator {	
	
	public float endScaleFactor;
	
	Vector3 myInitialScale;
	Vector3 myScale;
	float myScaleFactor;
	
	public void Play()
	{
		myInitialScale = transform.localScale;
		myScaleFactor = 1.0f;
		StartAnimation();
	}
	
	protected override void UpdateAnimation()
	{
		// For example, endScaleFactor 2 at progress 0.5 gives 1.5 times the starting scale.
		myScaleFactor = Mathf.Lerp(1.0f, endScaleFactor, progress);
		
		myScale = myScaleFactor * myInitialScale;
		
		transform.localScale = myScale; 
	}
	
	protected override void EndAnimation()
	{
		// Applies the exact final scale when the animation ends.
		transform.localScale = endScaleFactor * myInitialScale;
		base.EndAnimation();
	}
}
