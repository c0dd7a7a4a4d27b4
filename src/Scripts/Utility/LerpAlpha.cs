using UnityEngine;

public class LerpAlpha : Animator {
	
	public float startAlpha;
	public float endAlpha;
	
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
		alpha = startAlpha;
		StartAnimation();
	}

	public void PlayReverse()
	{
		float temp = startAlpha;
		
		startAlpha = endAlpha;
		endAlpha = temp;
		Play();
	}
	
	protected override void UpdateAnimation()
	{
		alpha = Mathf.Lerp(startAlpha, endAlpha, progress);
	}
	
	protected override void EndAnimation()
	{
		alpha = endAlpha;
		base.EndAnimation();
	}
}
