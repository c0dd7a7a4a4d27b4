/*
 * Overlays a texture on the component's rect and moves its alpha a little each frame, giving fade
 * and white-out transitions. Start registers the overlay on the last GUI layer. The fade and white
 * calls choose the texture, set the direction and sometimes reset alpha. Draw then moves alpha by
 * direction times speed times frame time, kept between minAlpha and maxAlpha.
 */
using UnityEngine;
public class GUIFadeInOut : CustomGUIComponent
{
	public Texture2D fadeOutTexture;
	public Texture2D whiteOutTexture;
	public float minAlpha = 0.0f;
	public float maxAlpha;
	private Texture2D myTexture;
	public float fadeSpeed = 0.3f;
	public float alpha = 1.0f;
	/// <summary>
	/// -1 lowers alpha each frame and 1 raises it.
	/// </summary>
	private int fadeDir = -1;
	
	// Use this for initialization
	void Start () {
		myTexture = fadeOutTexture;
		GUIManager.Instance.Add(this, GUIManager.Instance.layers.Length - 1);
	}
	
	public override void Draw()
	{
		// With fadeSpeed 0.3 and a 0.5 s frame, alpha moves by 0.15 in that frame.
		float fadeValue = fadeDir*fadeSpeed*Time.deltaTime;
		alpha += fadeValue;
		// Alpha can never go above maxAlpha, which starts at 0 until FadeOut, FadeOutImmediate or
		// WhiteOut sets it.
		alpha = Mathf.Clamp(alpha, minAlpha, maxAlpha);
		// Nothing is drawn at zero alpha or with no texture; the alpha goes into GUI.color so that
		// it tints the texture.
		if(alpha > 0.0f && myTexture) {
			Color c = GUI.color;
			c.a = alpha;
			GUI.color = c;
			GUI.DrawTexture(rect, myTexture);
		}
	}
	
	void SetFadeSpeed(float fadeSpeed) {
		this.fadeSpeed = fadeSpeed;
	}
	
	public void FadeIn() {
		myTexture = fadeOutTexture;
		alpha = 1.0f;
		fadeDir = -1;
	}
	
	public void FadeOut(float maxAlpha) {
		myTexture = fadeOutTexture;
		this.maxAlpha = maxAlpha;
		fadeDir = 1;
	}
	
	public void FadeOutImmediate() {
		myTexture = fadeOutTexture;
		maxAlpha = 1.0f;
		alpha = 1.0f;
		fadeDir = 1;
	}
	
	public void WhiteIn() {
		myTexture = whiteOutTexture;
		alpha = 1.0f;
		fadeDir = -1;
	}
	
	public void WhiteOut(float maxAlpha) {
		myTexture = whiteOutTexture;
		this.maxAlpha = maxAlpha;
		fadeDir = 1;
	}
}
