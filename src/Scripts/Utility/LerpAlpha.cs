/*
 * Fades the tint alpha of the renderer's material between startAlpha and endAlpha using the base
 * animator's progress, forward with Play or backward with PlayReverse.
 */
using UnityEngine;

public class LerpAlpha : Animator {
	
	public float startAlpha;
	public float endAlpha;
	
	bool myReversed;
	
	Color color {
		get { return renderer.material.GetColor("_TintColor"); }
		set { renderer.material.SetColor("_TintColor", value); }
	}
	
	float alpha {
		get { return color.a; }
		set { 
			Color tempColor = color;
			
            tempColor.a = value; 
            color = tempColor;
		}
	}

	public void Play()
	{
		myReversed = false;
		alpha = startAlpha;
		StartAnimation();
	}

	public void PlayReverse()
	{
		myReversed = true;
		alpha = endAlpha;
		StartAnimation();
	}
	
	protected override void UpdateAnimation()
	{
		// Reversed runs use 1 − progress, e.g. start 0, end 1 and progress 0.25 give 0.75.
		alpha = Mathf.Lerp(startAlpha, endAlpha, myReversed ? 1.0f - progress : progress);
	}
	
	protected override void EndAnimation()
	{
		// Snaps to the exact final value so the fade never stops short of its target.
		alpha = myReversed ? startAlpha : endAlpha;
		base.EndAnimation();
	}
}
