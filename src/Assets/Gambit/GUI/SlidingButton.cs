/*
 * Button that slides right by slideDistance when the mouse enters and back to its original x when
 * the mouse leaves. Clicks publish a ButtonClickedMessage.
 */
using UnityEngine;

[RequireComponent(typeof(ButtonSlider))]
public class SlidingButton : CustomGUIComponent {
	public GUIStyle style;
	public string _text;
	public float slideDistance = 50.0f;
	public AudioClip sfxMouseOver;
	
	private ButtonSlider slider;
	private bool selected;
	/// <summary>
	/// Set false when the slide out starts and set true again in OnAnimationEnd once not selected,
	/// so a new slide out waits until the return has ended.
	/// </summary>
	private bool imBackAlready = true;
	
	private float originX;
	
	public string text
	{
		set { _text = value; }
		get { return _text; }
	}
	
	private void Start() {
		slider = (ButtonSlider)gameObject.GetComponent(typeof(ButtonSlider));
		originX = rect.x;
	}

	public override void Draw() {
		Rect uiRect = rect;
		
		if (GUI.Button(uiRect, text, style))
		{
			new ButtonClickedMessage(this);
		}

		if (uiRect.Contains(Event.current.mousePosition))
		{
			if (!selected && imBackAlready)
			{
				slider.Slide(this, slideDistance);
				if (sfxMouseOver && audio.volume > 0)
					audio.PlayOneShot(sfxMouseOver);
				
				imBackAlready = false;
                selected = true;
			}
		}
		else
		{
			if (selected)
			{
				// The distance is taken from the current x, so a return started mid-slide still
				// lands on originX: with originX 100 and x 130, it slides -30.
				slider.Slide(this, originX - uiRect.x);
				selected = false;
			}
		}		
	}
	
	public void OnAnimationEnd()
	{
		if (!selected)
			imBackAlready = true;
	}	
}
