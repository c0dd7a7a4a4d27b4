using UnityEngine;
using System.Collections;

/// <summary>
/// A simple script to change cursor.
/// </summary>

/******************************************
 * Main
 ******************************************/
public class CustomCursor : CustomGUIComponent {

    #region Singleton
    private static CustomCursor instance;
	/// <summary>
	/// The first cursor wins; any later one destroys its whole GameObject before registering.
	/// </summary>
	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		
		instance = this;
	}
    /// <summary>
    /// Only logs when the instance is unset; callers still get null back.
    /// </summary>
    public static CustomCursor Instance {
        get {
            if (instance == null) {
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
        }
    } // Instance
	public void OnApplicationQuit() {
		instance = null; // release reference on exit
	}    
    #endregion

    /*==========================================
	 * Settings
	 ==========================================*/
	// position drifter
	public Vector2 offset;
	
	// all states cursor
	public Texture2D[] images = new Texture2D[2];
	
	/// <summary>
	/// Values are indices into images, so images needs an entry at each state's index; Special
	/// needs a third.
	/// </summary>
	public enum State {
		MouseUp = 0,
		MouseDown = 1,
		Special = 2
	}
	
	#region Property
	private State myState;
	public State state {
		get { return myState; }
		set { myState = value; }
	}
	#endregion
	
	/*==========================================
	 * Main
	 ==========================================*/
	
	/// <summary>
	/// Start the cursor replacement.
	/// </summary>
	IEnumerator Start () {
		if (this != instance)
			yield return 0;
		
		Screen.showCursor = false;
		yield return new WaitForEndOfFrame();
		GUIManager.Instance.Add(this, GUIManager.Layer.SECONDARY);
	}
	
	/// <summary>
	/// Draw custom cursor
	/// </summary>
	public override void Draw() {
		
		// adjust the position according to mouse position
		Rect newPos = rect;
		// Relies on Event.current, which is set only while GUI events are being processed.
		newPos.x = Event.current.mousePosition.x + offset.x;
		newPos.y = Event.current.mousePosition.y + offset.y;

		// set frame
		int index = (int) myState;
		
		// draw the cursor
		GUI.DrawTexture(newPos, images[index]);
	}

	/// <summary>
	/// Our loop to check certain effect.
	/// </summary>
	void Update () {
	
		// try to break-free cross referencing instance
		if (this != instance) return;
		
		// check what state for basic operation
		if (state != State.Special) {
			
			// check mouse state
			if (Input.GetMouseButton(0)) {
				// Skipped while the state is Special, so only outside code can leave that state.
				state = State.MouseDown;
			} else {
				state = State.MouseUp;
			}
			
		}
	}
}
