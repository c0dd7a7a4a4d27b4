using UnityEngine;

/// <summary>
/// The virtual screen that the GUI layers draw on and scale to the real one: the default size, the scale
/// that fits its height to the screen and where it starts across when the screen is wider.
/// </summary>
public static class GUIX
{
	/// <summary>The width of the virtual screen, in GUI pixels.</summary>
	public const float DefaultScreenWidth = 1920f;

	/// <summary>The height of the virtual screen, in GUI pixels.</summary>
	public const float DefaultScreenHeight = 1200f;

	private static float myScaleFactor;
	private static float myScreenStartX;

	/// <summary>Measures the screen before the first use.</summary>
	static GUIX()
	{
		Init();
	}

	/// <summary>How many screen pixels a GUI pixel takes.</summary>
	public static float ScaleFactor
	{
		get { return myScaleFactor; }
	}

	/// <summary>Where the virtual screen starts across, in GUI pixels, centred on a wider screen.</summary>
	public static float ScreenStartX
	{
		get { return myScreenStartX; }
	}

	/// <summary>The whole virtual screen.</summary>
	public static Rect fullScreenRect
	{
		get { return new Rect(0, 0, DefaultScreenWidth, DefaultScreenHeight); }
	}

	/// <summary>Measures the screen again (after a change of resolution or of full screen).</summary>
	public static void Init()
	{
		// The scale fits the height. For 1280 by 720 the scale is 0.6, the width is about 2133 GUI
		// pixels, and the start is about 107. On a narrower screen the start is negative: 1024 by
		// 768 gives -160.
		myScaleFactor = Screen.height / DefaultScreenHeight;
		myScreenStartX = (Screen.width / myScaleFactor - DefaultScreenWidth) * 0.5f;
	}
}
