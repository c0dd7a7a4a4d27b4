using UnityEngine;

/// <summary>
/// An image button that stays pressed: a click turns it on or off (clicked) before it tells of the click,
/// and hovered follows the mouse even while it is on.
/// </summary>
public class ToggleImageButton : ImageButton
{
	/// <summary>Draws the button's picture for its state and its text, and turns it on or off when clicked.</summary>
	public override void Draw()
	{
		if(!_visible) return;
		Rect r = rect;
		_hovered = OnHover;
		Texture2D image = isLocked ? lockedImage : _clicked ? activeImage : _hovered ? hoverImage : normalImage;
		if(image) {
			GUI.DrawTexture(r, image);
		}
		if(!isLocked && GUI.Button(r, "", buttonStyle)) {
			if(mouseDownSound && audio.volume > 0) {
				audio.PlayOneShot(mouseDownSound);
			}
			_clicked = !_clicked;
			new ButtonClickedMessage(this);
		}
		GUI.BeginGroup(r);
			GUI.Label(textRect, text, textStyle);
		GUI.EndGroup();
	}
}
