using UnityEngine;

/// <summary>
/// Define a control. Inherits from MonoBehaviour.
/// </summary>
public abstract class CustomGUIComponent : MonoBehaviour, IDrawable {

	/*=================================
	 * Vars
	 *================================*/
	public string _name;
	/// <summary>
	/// Public so the rect is serialized and editable; rect wraps this field.
	/// </summary>
	public Rect _rect;

    // the GUI level for the image
    public int guiLayer;

    [HideInInspector]
	public bool editMode = false;   // don't show this in the inspector; there is a dedicated reset function in Inspector
	
		
	/*=================================
	 * Property
	 *================================*/
	public string id
	{
		get { return _name; }
		set { _name = value; }
	}
	public Rect rect
	{
		get { return _rect; }
		set { _rect = value; }
	}
	
	public bool OnHover
	{
		get
		{
			// ignore check when not enabled
			if (!GUI.enabled) return false;
			
			
			// Both rect and mousePosition use GUI coordinates, where y grows downward.
			return rect.Contains(Event.current.mousePosition);
		}
	}
	
	
	/*=================================
	 * Event Hook
	 *================================*/
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Draw this instance.
	/// </summary>
	public virtual void Draw() {	
	}

	
	/*=================================
	 * Function
	 *================================*/
	public void SetPosition(float x, float y) {
		// Writes the field because Rect is a struct; setting rect.x through the property would
		// change only a copy.
		_rect.x = x;
		_rect.y = y;
	}
	
	/// <summary>
	/// Same reason as SetPosition: Rect is a struct.
	/// </summary>
	protected void SetSize(float width, float height) {
		_rect.width = width;
		_rect.height = height;
	}
}
