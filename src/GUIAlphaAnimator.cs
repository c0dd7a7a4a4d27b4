using UnityEngine;

[RequireComponent (typeof (GUIStaticSpriteWithAlpha))]
public class GUIAlphaAnimator : Animator {
	
	public float startAlpha;
	public float endAlpha;

	private GUIStaticSpriteWithAlpha myGUIObject;

	#region Execute Function
	/// <summary>
	/// Alpha blending but with constraint
	/// </summary>
	public void LerpAlpha()	{
		// Fetched only here, so UpdateAnimation relies on LerpAlpha having run first.
		myGUIObject = gameObject.GetComponent<GUIStaticSpriteWithAlpha>();
        StartAnimation();
    }
	#endregion
	
	#region Animation Functions
	/// <summary>
	/// Update the animation progress.
	/// </summary>
	protected override void UpdateAnimation()
	{
		float newA = Mathf.Lerp(startAlpha, endAlpha, progress);
		
		myGUIObject.alpha = newA;
	}
	
	/// <summary>
	/// End animation.
	/// </summary>
	protected override void EndAnimation() {
		// Ends on exactly endAlpha, whatever the last progress value was.
		myGUIObject.alpha = endAlpha;
		
		// base animation
		base.EndAnimation();
	}
	#endregion
}
