/*
 * Draws an image button with an icon and, while hovered and unlocked, a tooltip. iconRect and
 * tooltipRect are offsets from the button's rect, and tooltipTextRect is an offset from the
 * shifted tooltip rect.
 */
using UnityEngine;

public class QuickIcon : ImageButton {
	public Texture2D iconImage;
	public Texture2D iconDisabled;
	public Rect iconRect;

	public Texture2D tooltipHolder;
	public string tooltipText;
	public GUIStyle tooltipTextStyle;

	public bool disabled;

	public Rect tooltipRect;
	public Rect tooltipTextRect;


	void Start () {
	}
	
	public override void Draw() {
		base.Draw();

		Rect _rect = rect;
		Rect _iconRect = iconRect;

		_iconRect.x += _rect.x;
		_iconRect.y += _rect.y;

		GUI.DrawTexture(_iconRect, iconImage);

		// The disabled texture is layered over the icon rather than replacing it.
		if(disabled) {
			GUI.DrawTexture(_iconRect, iconDisabled);
		}

		if(OnHover && !isLocked) {
			Rect _tooltipRect = tooltipRect;
			
			_tooltipRect.x += _rect.x;
			_tooltipRect.y += _rect.y;

			Rect _tooltipTextRect = tooltipTextRect;

			_tooltipTextRect.x += _tooltipRect.x;
			_tooltipTextRect.y += _tooltipRect.y;

			GUI.DrawTexture(_tooltipRect, tooltipHolder);
			GUI.Label(_tooltipTextRect, tooltipText, tooltipTextStyle);
		}
	}
}
