using UnityEngine;

/// <summary>
/// Plays the frames of a sprite sheet on a textured plane: the material shows one cell of its texture at a time,
/// left to right and top to bottom, at fps frames a second. A run that does not loop stops after its last frame
/// and hides the plane; its users show it again before they play it.
/// </summary>
public class PlaneSpriteAnimator : MonoBehaviour
{
	/// <summary>The cells across the sheet.</summary>
	public int columns = 1;

	/// <summary>The cells down the sheet.</summary>
	public int rows = 1;

	/// <summary>How many cells the animation plays.</summary>
	public int frameCount = 1;

	/// <summary>Frames a second.</summary>
	public float fps = 15.0f;

	/// <summary>Whether it starts over after its last frame.</summary>
	public bool loop;

	private int myFrame;
	private float myFrameTime;
	private bool myIsActive;

	/// <summary>Whether it is playing.</summary>
	public bool isActive
	{
		get { return myIsActive; }
	}

	/// <summary>Shows the frame it is on.</summary>
	void Start()
	{
		GoToFrame(myFrame);
	}

	/// <summary>Plays on from the frame it shows.</summary>
	public void Play()
	{
		myIsActive = true;
	}

	/// <summary>Stops on the frame it shows.</summary>
	public void Stop()
	{
		myIsActive = false;
	}

	/// <summary>Goes back to the first frame.</summary>
	public void Reset()
	{
		GoToFrame(0);
	}

	/// <summary>Stops and goes back to the first frame.</summary>
	public void ResetAndStop()
	{
		Stop();
		Reset();
	}

	/// <summary>Shows the frame, counted from 0.</summary>
	public void GoToFrame(int frame)
	{
		myFrame = frame;
		myFrameTime = 0.0f;
		renderer.material.mainTextureScale = new Vector2(1.0f / columns, 1.0f / rows);
		renderer.material.mainTextureOffset = new Vector2((float)(frame % columns) / columns, 1.0f - (float)(frame / columns + 1) / rows);
	}

	/// <summary>Steps to the next frame when its time has come.</summary>
	void Update()
	{
		if (!myIsActive) return;
		myFrameTime += Timer.deltaTime;
		if (myFrameTime < 1.0f / fps) return;
		if (myFrame + 1 < frameCount)
		{
			GoToFrame(myFrame + 1);
		}
		else if (loop)
		{
			GoToFrame(0);
		}
		else
		{
			myIsActive = false;
			renderer.enabled = false;
		}
	}
}
