/*
 * An image button drawn on every GUI pass with a picture chosen by its state: locked, clicked,
 * hovered or normal. When useButtonStyle is on, Start gives the images to buttonStyle instead and
 * the style draws them. In both modes an invisible GUI.Button over the rect catches clicks, plays
 * sounds through the required AudioSource and posts a ButtonClickedMessage. The label is drawn
 * last, inside the button's rect.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ImageButton : CustomGUIComponent
{
	public Texture2D 
		normalImage,
		activeImage,
		hoverImage;
	public Texture2D lockedImage;
	public GUIStyle textStyle;
	public string text;
	public Rect textRect;
	public bool useButtonStyle;
	public GUIStyle buttonStyle;
	public AudioClip mouseDownSound, mouseHoverSound, mouseErrorSound;
	public bool isLocked;
	
	/// <summary>
	/// _hovered keeps last frame's hover state, so the hover sound plays once when the pointer
	/// arrives rather than on every frame.
	/// </summary>
	protected bool _hovered, _clicked;
	protected bool _visible = true;
	
	public bool clicked
	{
		get{ return _clicked; }
		set { _clicked = value; }
	}
	
	public bool visible
	{
		get{ return _visible; }
		set { _visible = value; }
	}
	
	public bool hovered
	{
		get{ return _hovered; }
	}
	
	/// <summary>
	/// Takes the place, pictures, text, style and sounds of another button (for buttons made in code from a template);
	/// the text style is a copy of its own, so that each button can colour its text.
	/// </summary>
	public ImageButton Copy(ImageButton source)
	{
		_name = source._name;
		_rect = source._rect;
		guiLayer = source.guiLayer;
		normalImage = source.normalImage;
		activeImage = source.activeImage;
		hoverImage = source.hoverImage;
		lockedImage = source.lockedImage;
		textStyle = new GUIStyle(source.textStyle);
		text = source.text;
		textRect = source.textRect;
		useButtonStyle = source.useButtonStyle;
		// buttonStyle is shared with the source by reference, unlike textStyle, so Start's changes
		// to it reach every button that uses it.
		buttonStyle = source.buttonStyle;
		mouseDownSound = source.mouseDownSound;
		mouseHoverSound = source.mouseHoverSound;
		mouseErrorSound = source.mouseErrorSound;
		isLocked = source.isLocked;
		return this;
	}
	
	void Start()
	{
		// Only images that are set replace the style's own backgrounds.
		if(useButtonStyle) {
			if(normalImage)
				buttonStyle.normal.background = normalImage;
			if(activeImage)
				buttonStyle.active.background = activeImage;
			if(hoverImage)
				buttonStyle.hover.background = hoverImage;
		}
	}
	
	public override void Draw()
	{
		if(!_visible) return;
		Rect r = rect;
		if(!useButtonStyle) {
			// Locked comes before clicked and hover; the pressed picture needs both the clicked
			// flag and an activeImage.
			if(isLocked) {
				if(lockedImage)
					GUI.DrawTexture(r, lockedImage);
			}
			else if(activeImage && _clicked) {
					GUI.DrawTexture(r, activeImage);
			} else if(OnHover) {
				if(hoverImage)
					GUI.DrawTexture(r, hoverImage);
				// The hover sound plays only when the pointer enters and the volume is above zero.
				if(!_hovered && mouseHoverSound && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				if(normalImage) {
					GUI.DrawTexture(r, normalImage);
				}
				_hovered = false;
			}
		} else {
			if(OnHover) {
				if(!_hovered && mouseHoverSound && audio.volume > 0) {
					audio.PlayOneShot(mouseHoverSound);
				}
				_hovered = true;
			} else {
				_hovered = false;
			}
		}
		if(!isLocked) {
			if(GUI.Button(r, "", buttonStyle)) {
				if(mouseDownSound && audio.volume > 0) {
					audio.PlayOneShot(mouseDownSound);
				}
				new ButtonClickedMessage(this);
			}
		}
		else {
			// A locked button only catches clicks when an error sound exists; if it doesn't, the
			// check stops before any button is made.
			if(mouseErrorSound && GUI.Button(r, "", buttonStyle)) {
				if(audio.volume > 0)
					audio.PlayOneShot(mouseErrorSound);
			}
			// Drawing the locked image after the button puts it above anything buttonStyle draws.
			if(lockedImage)
					GUI.DrawTexture(r, lockedImage);
		}
		// Inside the group, textRect is relative to the button's top-left corner; for example, a
		// button at x 200 with textRect x 10 puts the label at x 210.
		GUI.BeginGroup(r);
			GUI.Label(textRect, text, textStyle);
		GUI.EndGroup();
	}
}
