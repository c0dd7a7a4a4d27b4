using UnityEngine;

/// <summary>
/// Textuurkanpje dat een textstring tekent naar het scherm.
/// </summary>
public class TextLabel : CustomGUIComponent
{

	public string _text;
	public GUIStyle textStyle;
	public bool autoSize = true;

    /// <summary>
    /// Gets or sets the text in the text label
    /// </summary>
    public string text
    {
        get { return _text; }
        // Only assigning through this property resizes the label; writing the public _text field
        // directly does not.
        set
        {
            _text = value;
            if (autoSize)
            {
                ReCalcSize();
            }
        }
    }

	/// <summary>
	/// Method that gets executed when the scene gets loaded.
	/// </summary>
	void Start () 
	{
		if(autoSize) 
		{
            ReCalcSize();
		}
	}
    
    /// <summary>
    /// Calculates a new width and height of the label control.
    /// </summary>
    private void ReCalcSize()
    {

        // Measures with textStyle, so the size matches how Draw renders it.
        Vector2 size = textStyle.CalcSize(new GUIContent(text));
        SetSize(size.x, size.y);
    }

	/// <summary>
	/// Method that is executed every frame during the Draw() phase.
	/// </summary>
	public override void Draw()
	{
		// An inactive GameObject draws nothing.
		if(!this.gameObject.active) 
		{
			return;
		}

		Rect src = rect;
		GUI.Label( src, _text, textStyle );
	}

}
