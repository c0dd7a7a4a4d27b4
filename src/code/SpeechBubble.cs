using UnityEngine;

/// <summary>
/// A speech bubble over a character: a box of text whose tail points down at its source, which it follows on
/// screen. It shows for a while and fades out; HintBoxManager hands them out and takes them back.
/// </summary>
public class SpeechBubble : CustomGUIComponent
{
	/// <summary>The bottom corner that the tail hangs from, over the speaker.</summary>
	public enum BubbleTail
	{
		BottomLeft,
		BottomRight
	}

	/// <summary>What the speaker says.</summary>
	public string text;

	/// <summary>The style of the box.</summary>
	public GUIStyle style;

	/// <summary>The tail's picture, under the box.</summary>
	public Texture2D tailImage;

	/// <summary>Which bottom corner the tail hangs from.</summary>
	public BubbleTail tail;

	/// <summary>The width that the text wraps at; 0 keeps it on one line.</summary>
	public float fixedWidth;

	/// <summary>How long the bubble takes to fade out after showing.</summary>
	public float fadeDuration = 1.0f;

	/// <summary>Whether the bubble leaves its GUI layer and goes inactive (back to HintBoxManager's pool) once it has faded out.</summary>
	public bool autoRemove;

	/// <summary>The character that speaks, or none for a bubble that stays at its rect.</summary>
	public GameObject source;

	/// <summary>Where the tail points, from the source's position (over its head).</summary>
	public Vector3 sourceOffset;

	/// <summary>How opaque the bubble is: 0 is hidden.</summary>
	public float alpha = 1.0f;

	private float myShowTime;
	private float myFadeSpeed;

	/// <summary>Sizes the bubble to its text.</summary>
	public void Refresh()
	{
		GUIContent content = new GUIContent(text);
		if(fixedWidth > 0) {
			SetSize(fixedWidth, style.CalcHeight(content, fixedWidth));
		} else {
			Vector2 size = style.CalcSize(content);
			SetSize(size.x, size.y);
		}
	}

	/// <summary>Hides the bubble at once.</summary>
	public void Hide()
	{
		alpha = 0.0f;
		myShowTime = 0.0f;
		myFadeSpeed = 0.0f;
	}

	/// <summary>Shows the bubble for that many seconds, then fades it out over fadeDuration.</summary>
	public void Show(float duration)
	{
		alpha = 1.0f;
		myShowTime = duration;
		myFadeSpeed = 0.0f;
	}

	/// <summary>Fades the bubble out over that many seconds.</summary>
	public void FadeOut(float duration)
	{
		myShowTime = 0.0f;
		myFadeSpeed = 1.0f / duration;
	}

	/// <summary>Counts down the showing time, then fades.</summary>
	void Update()
	{
		if(myShowTime > 0) {
			myShowTime -= Time.deltaTime;
			if(myShowTime <= 0) FadeOut(fadeDuration);
		} else if(myFadeSpeed > 0) {
			alpha -= myFadeSpeed * Time.deltaTime;
			if(alpha <= 0) {
				Hide();
				if(autoRemove) {
					GUIManager.Instance.Remove(this, guiLayer);
					gameObject.active = false;
				}
			}
		}
	}

	/// <summary>Draws the box and its tail over the source, at the bubble's alpha.</summary>
	public override void Draw()
	{
		if(alpha <= 0) return;
		float tailHeight = tailImage ? tailImage.height : 0;
		if(source) {
			Vector3 p = Camera.main.WorldToScreenPoint(source.transform.position + sourceOffset) / GUIManager.Instance.guiScale;
			_rect.x = p.x - GUIManager.Instance.screenStartX - (tail == BubbleTail.BottomRight ? rect.width : 0);
			_rect.y = GUIX.DefaultScreenHeight - p.y - tailHeight - rect.height;
		}
		Color prevColor = GUI.color;
		Color c = prevColor;
		c.a = alpha;
		GUI.color = c;
		GUI.Box(rect, text, style);
		if(tailImage) {
			float x = tail == BubbleTail.BottomRight ? rect.xMax - tailImage.width : rect.x;
			GUI.DrawTexture(new Rect(x, rect.yMax, tailImage.width, tailHeight), tailImage);
		}
		GUI.color = prevColor;
	}
}
