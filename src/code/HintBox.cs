/*
 * Shows a hint box with text and a blinking arrow that points from one side of the box toward
 * pointTo; the GUISizeAnimator on the same object sizes it. Expand plays an optional popup sound
 * and sends ResizeTo with the measured size of the text. Show is a coroutine: it opens a collapsed
 * box, waits, shrinks the box back to 50 by 50 and hides it when the shrink is done. Draw toggles
 * the arrow on each timer tick and draws the box only when no resize is running. A click on the
 * box posts a ButtonClickedMessage.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUISizeAnimator))]
public class HintBox : CustomGUIComponent
{
	public Texture2D backgroundImage, corner1Image, corner2Image;
	public Vector2 pointTo;
	public enum State
	{
		Up,
		Right,
		Down,
		Left
	}
	public Texture2D[] arrowImage = new Texture2D[4];
	
	public string text;
	public GUIStyle style;
	
	public float fixedWidth;
	
	public float arrowGap = 5.0f;
	public float arrowBlinkInterval = 1.0f;
	public AudioClip popupSound;
	
	private Vector2
		myNextSize,
		myPrevSize;
	private Texture2D myArrowImage;
	/// <summary>
	/// Start replaces this delay with arrowBlinkInterval.
	/// </summary>
	private TimedAction myArrowTimer = new TimedAction(1.0f);
	private bool myArrowOn = true;
	private bool myVisible = true;
	
	public Animator animator
	{
		get
		{
			// Nothing is kept here, so each read looks the component up again.
			return GetComponent<Animator>();
		}
	}
	
	public Vector2 center
	{
		get{
			Vector2 r = new Vector2(rect.xMax + rect.xMin, rect.yMax + rect.yMin);
			return r*0.5f;
		}
	}
	
	public bool blink
	{
		get
		{
			return myArrowTimer.active;
		}
		set
		{
			myArrowTimer.active = value;
		}
	}
	
	void Start()
	{
		myArrowTimer.delay = arrowBlinkInterval;
		// The volume is read once, at Start.
		audio.volume = PlayerPrefsManager.VolumeSfx;
	}
	
	public IEnumerator Show(float duration)
	{
		visible = true;
		// 50 by 50 is the collapsed size that Reset and Show use; an already open box isn't sized
		// again.
		if(rect.width == 50)
			Expand();
		yield return new WaitForSeconds(duration);
		SendMessage("ResizeTo", new Vector2(50,50));
		// Waiting for the animator's duration hides the box only after the shrink has finished.
		yield return new WaitForSeconds(animator.duration);
		visible = false;
	}
	
	public bool showArrow
	{
		set
		{
			myArrowOn = value;
			// Hiding the arrow also stops the blinking, so the timer can't turn the arrow back on.
			if(!value)
				blink = false;	
		}
	}
	
	public bool visible
	{
		get
		{
			return myVisible;
		}
		set
		{
			myVisible = value;
		}
	}
	
	public void Expand() {
		if(popupSound && audio.volume > 0) {
			audio.PlayOneShot(popupSound);
		}
		Vector2 pos;
		
		if(fixedWidth == 0) {
			// Without a fixed width, the natural width is measured first, and then the height at
			// that width.
			Vector2 size = style.CalcSize(new GUIContent(text));
			float w = size.x;
			float h = style.CalcHeight(new GUIContent(text), w);
			pos.x = w;
			// The height is at least the style's vertical border; for example, text 14 high with a
			// border total of 20 gives 20.
			pos.y = h > style.border.vertical ? h : style.border.vertical;
		} else {
			float h = style.CalcHeight(new GUIContent(text),fixedWidth);
			pos.x = fixedWidth;
			pos.y = h > style.border.vertical ? h : style.border.vertical;
		}
		SendMessage("ResizeTo", pos);
	}
	
	public float width
	{
		get
		{
			return style.CalcSize(new GUIContent(text)).x;
		}
	}
	
	public void Reset() {
		_rect.width = 50;
		_rect.height = 50;
		visible = true;
	}
	
	public override void Draw()
	{
		if(!visible) return;
		// Each time Ready returns true the arrow flips, so it is shown for one interval and hidden
		// for the next.
		if(myArrowTimer.Ready(Timer.deltaTime)) {
			myArrowOn = !myArrowOn;
		}
		if(myArrowOn) {
			DrawArrow();
		}
		
		// While a resize runs, only the arrow is drawn, not the box.
		if(!animator.IsAnimating()) {
			GUI.Box(rect, text, style);
		}
		// An empty button laid over the box turns a click on it into a ButtonClickedMessage.
		if(GUI.Button(rect, "", "")) {
			new ButtonClickedMessage(this);
		}
	}
	
	void DrawArrow()
	{
		// The arrow goes on the side facing pointTo, chosen by the larger of the two offsets from
		// the centre. For example, with the centre at (100,50) and pointTo at (300,80) the offset
		// is (200,30), so the right arrow is used. Its y follows pointTo.y, kept inside the box.
		Vector2 d = pointTo - center;
		Rect r = new Rect();
		if(Mathf.Abs(d.x) > Mathf.Abs(d.y)) {
			if(d.x > 0) {
				myArrowImage = arrowImage[(int)State.Right];
				r.x = (rect.xMax + arrowGap) + 15;
			} else {
				myArrowImage = arrowImage[(int)State.Left];
				r.x = rect.xMin - arrowGap - myArrowImage.width + 10;
			}
			r.y = Mathf.Clamp(pointTo.y, rect.yMin, rect.yMax - myArrowImage.height);
		} else {
			if(d.y > 0) {
				myArrowImage = arrowImage[(int)State.Down];
				r.y = rect.yMax + arrowGap;
			} else {
				myArrowImage = arrowImage[(int)State.Up];
				r.y = rect.yMin - arrowGap - myArrowImage.height;
			}
			r.x = Mathf.Clamp(pointTo.x, rect.xMin, rect.xMax - myArrowImage.width);
		}
		r.width = myArrowImage.width;
		r.height = myArrowImage.height;
		// Shifting left by half the arrow's width centres it on its x; a 32-pixel arrow moves 16
		// pixels.
		r.x -= myArrowImage.width >> 1;
		GUI.DrawTexture(r, myArrowImage);
	}
}
