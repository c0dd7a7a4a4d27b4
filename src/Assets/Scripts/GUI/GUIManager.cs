/*
 * Keeps one scene-wide GUI manager that holds five drawing layers and passes add, remove and
 * enable calls to them by index, ignoring any index outside the array. It copies the GUI scale and
 * horizontal start from GUIX on Awake and refreshes them each frame.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {

	/// <summary>The top of the virtual screen: the GUI scales to the screen's height, so it starts at 0 down (across, it starts at screenStartX).</summary>
	public const float BASE_Y = 0f;

	/// <summary>Named GUI layers (0 is the back, 4 the front).</summary>
	public static class Layer
	{
		/// <summary>The front layer, over every screen and popup: the cursor's.</summary>
		public const int SECONDARY = 4;
	}

	private static GUIManager instance;

	private float myGUIScale;
	private float myScreenStartX;

	public GUIStuffLayer[] layers = new GUIStuffLayer[5];

	void Awake ()
	{
		// A later manager destroys its own GameObject, so only the first one to awaken stays
		// registered.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		Init();
	}
	
	public static GUIManager Instance
	{
		get
		{
			if(instance == null) {
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit(){
		// Clearing the static reference makes Instance log and return null after quitting.
		instance = null;
	}

	public float guiScale
	{
		get {
			return myGUIScale;
		}
	}
	
	public float screenStartX
	{
		get {
			return myScreenStartX;
		}
	}
	
	void Init()
	{
		myGUIScale = GUIX.ScaleFactor;
		myScreenStartX = GUIX.ScreenStartX;
	}
	
	void OnDisable()
	{
	}
	
	void Start()
	{
	}
	
	public void SetLayerEnabled(int layer, bool guiEnabled)
	{
		// Indices below 0 or at or above layers.Length do nothing here and in the other layer
		// methods.
		if(layer < 0 || layer >= layers.Length)
		{
			return;
		}
		
		layers[layer].guiEnabled = guiEnabled;
	}
	
	public bool IsLayerEnabled(int layer)
	{
		if(layer < 0 || layer >= layers.Length)
		{
			return false;
		}
		
		return layers[layer].guiEnabled;
	}
	
	public void Add(IDrawable stuff, int layer)
	{
		if(layer < 0 || layer >= layers.Length)
		{
			return;
		}

		layers[layer].Add(stuff);
	}
	
	public void Remove(IDrawable stuff, int layer)
	{
		if(layer < 0 || layer >= layers.Length)
		{
			return;
		}
		
		layers[layer].Remove(stuff);
	}
	
	void Update()
	{
		// A duplicate still waiting for destruction skips the refresh.
		if(this != instance)
		{
			return;
		}
		
		// Re-read every frame so guiScale and screenStartX follow any change in GUIX's values.
		myGUIScale = GUIX.ScaleFactor;
		myScreenStartX = GUIX.ScreenStartX;
	}

	public static Rect GetCenterRectForDimension(float width, float height)
	{
		// Centres within the default virtual screen: with a default width of 1024, a width of 200
		// gives x = (1024 - 200) * 0.5 = 412.
		return new Rect() {
			x = (GUIX.DefaultScreenWidth - width) * 0.5f,
			y = (GUIX.DefaultScreenHeight - height) * 0.5f,
			width = width,
			height = height
		};
	}

}
