using UnityEngine;
 
public class GUIAnimatedSprite : CustomGUIComponent {
	
	public Texture2D	packedSpritesSheet;
	
	// animation helpers
	public float fps = 30;				// Animation speed
	private int currentIndex = 0;		// Current animation frame, or current sprite position 
	public int numberOfColumn = 1;		// The number of columns in the texture sheet
	public int numberOfFrames = 1;		// The total number of frames in texture sheet; start from top-left corner
	public int spriteWidth = 64;		// The sprite's width in the texture sheet
	public int spriteHeight = 64;		// The sprite's height in the texture sheet
	
	public WrapMode wrapMode;	
	private TimedAction step;
	
	private int totalWidth;				// The texture sheet's width
	private int totalHeight;			// The texture sheet's height
	
	public bool animate {
		get { return _animate; }
		set { _animate = value; }
	}
	public bool _animate = false;
	
	public bool playOnce {
		get { return _playOnce; }
		set { _playOnce = value; }
	}
	public bool _playOnce = false;
	
	private void Awake() {
		// 30 fps gives a step of about 0.033 s. This is set only here, so use SetSpeed to change
		// it later.
		step = new TimedAction(1 / fps);
	}
	
	public void Start() {
		// packedSpritesSheet has to be assigned before Start.
		totalWidth = packedSpritesSheet.width;
		totalHeight = packedSpritesSheet.height;
	}
	
	// play button
	public void Play()
	{
		animate = true;
	}
	
	// stop animation
	public void Stop()
	{
		animate = false;
	}
	
	// Reset to the first uv position in the texture
	public void Reset()
	{
		GotoFrame(0);
	}
	
	// stop the animation and reset to the first uv position in the texture
	public void StopAndReset()
	{
		Stop();
		Reset();
	}
	
	// playOnce and stop at the end of the animation and reset to the fist frame
	public void playAndStop()
	{
		Play();
		_playOnce = true;
	}
	
	// Go to specific uv position in the texture
	public void GotoFrame(int index)
	{
		currentIndex = index;
	}
	
	// set Speed dynamically
	public void SetSpeed(float fps)
	{
		this.fps = fps;
		step.delay = 1/fps;
	}
	
	//*****************************************************
	// draw the animation
	//*****************************************************
	public override void Draw() {
		
		// skip inactive objects
		if (!gameObject.active) return;
		
		// only one frame
		if (numberOfFrames == 1)
			GUI.DrawTexture(rect, packedSpritesSheet);
		else
		{
			// Guards the modulo below, since an integer % 0 throws.
			if (numberOfColumn == 0) return;
			
			// begin clipping region
			Rect groupRect = rect;
			// The group clips drawing to rect, so only the shifted cell of the sheet shows.
			GUI.BeginGroup(groupRect);
			
			// calculate the column and row
			// modular is used for column length, division for row
			float column = currentIndex % numberOfColumn;
			// Integer division happens before the float conversion: index 5 with 3 columns gives
			// column 2, row 1.
			float row = currentIndex / numberOfColumn;
			
			// calculate the widht and height ratio in scale of the original desired sprite image
			// normalized width and height so it fits the given rectangle
			float ratioWidth = rect.width / spriteWidth;
			// For example, a rect 128 wide with 64-pixel sprites draws the sheet at double width.
			float ratioHeight = rect.height / spriteHeight;
			
			// calculate the position within the region
			Rect uvRect = new Rect(-column * rect.width, -row * rect.height, ratioWidth * totalWidth, ratioHeight * totalHeight);
			GUI.DrawTexture(uvRect, packedSpritesSheet);
			
			// end grouping
			GUI.EndGroup();
		}
		
		
		// animate per selected fps
	    if(animate && step.Ready(Time.deltaTime)) {
	        // Stops the animation playing once the end of the sprite sheet has been shown.
			if (currentIndex == numberOfFrames - 1) {
				// playOnce stops and rewinds on the last frame whatever the wrapMode is.
				if (playOnce) {
					StopAndReset();
					_playOnce = false;
				}
				
				// Loop and Default keep cycling; Once rewinds and stops; ClampForever holds the
				// last frame.
				if (wrapMode != WrapMode.Loop && wrapMode != WrapMode.Default) {
					if (wrapMode == WrapMode.Once) {
	       	 			StopAndReset();
	       			}
					else if (wrapMode == WrapMode.ClampForever) {
						Stop();
					}
				}
	      	}
			
			// Checked again because the stops above clear animate; a stopped sprite keeps its
			// frame.
			if (animate)
				currentIndex = (currentIndex + 1) % numberOfFrames;
		}
	}
}
