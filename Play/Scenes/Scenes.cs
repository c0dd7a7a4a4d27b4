using System;
using UnityEngine;

/// <summary>
/// Builds each scene that the code loads, as Unity's scene files did: only the objects and inspector values
/// that its scripts need, with blank placeholder art and sounds.
/// </summary>
public static partial class Scenes
{
	/// <summary>Registers every scene builder, in build order.</summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("KongregateLoader", KongregateLoader);
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("EnterName", EnterName);
		Engine.RegisterScene("Options", Options);
		Engine.RegisterScene("IntroMovie", IntroMovie);
		Engine.RegisterScene("Credits", Credits);
		Engine.RegisterScene("Cutscene", Cutscene);
		Engine.RegisterScene("Ending1", Ending1);
		Engine.RegisterScene("Ending2", Ending2);
		Engine.RegisterScene("LevelSelection 1", () => WorldMap(1));
		Engine.RegisterScene("LevelSelection 2", () => WorldMap(2));
		Engine.RegisterScene("LevelSelection 3", () => WorldMap(3));
		Engine.RegisterScene("LevelTransition", LoadingScreen);
		Engine.RegisterScene("Test1", Test1);
		Engine.RegisterScene("Test2", Test2);
		RegisterLevels();
	}

	/// <summary>A new object in the scene, under the parent if one is given.</summary>
	internal static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>Adds a component and sets its inspector values.</summary>
	internal static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (init != null) init(c);
		return c;
	}

	/// <summary>
	/// The "GUI" object: the GUIManager with its five GUIStuffLayer layers as children. Layer 0 is at the back and
	/// layer 4 in front (popups go above screens, the loading screen and the fade above all), so the GUI depth,
	/// which draws a lower depth over a higher one, goes from 4 for layer 0 down to 0 for layer 4.
	/// </summary>
	internal static GUIManager Gui()
	{
		GameObject gui = Obj("GUI");
		GUIManager manager = Add<GUIManager>(gui);
		for (int i = 0; i < manager.layers.Length; i++)
		{
			int depth = manager.layers.Length - 1 - i;
			manager.layers[i] = Add<GUIStuffLayer>(Obj("Layer " + i, gui.transform), l => l.layerDepth = depth);
		}
		return manager;
	}

	/// <summary>
	/// The main camera, tagged MainCamera, with the GUIFadeInOut that the scripts send FadeIn, FadeOut, WhiteIn and
	/// WhiteOut: it covers the screen, starts dark and fades in, and a whole fade takes a second (the scripts wait
	/// 1.5 seconds or more after one).
	/// </summary>
	internal static GameObject MainCamera(float x = 0f, float y = 0f, float z = -10f)
	{
		GameObject camera = Obj("Main Camera", null, x, y, z);
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<GUIFadeInOut>(camera, f =>
		{
			f.fadeOutTexture = Tex("Fade Black", 16, 16);
			f.whiteOutTexture = Tex("Fade White", 16, 16);
			f._rect = GUIX.fullScreenRect;
			f.maxAlpha = 1f;
			f.fadeSpeed = 1f;
		});
		return camera;
	}

	/// <summary>A blank placeholder picture.</summary>
	internal static Texture2D Tex(string name, int width = 64, int height = 64)
	{
		return new Texture2D(name, width, height);
	}
}
