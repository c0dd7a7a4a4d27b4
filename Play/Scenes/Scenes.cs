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
		Engine.RegisterScene("Test1", Test1);
		Engine.RegisterScene("Test2", Test2);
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

	/// <summary>A blank placeholder picture.</summary>
	internal static Texture2D Tex(string name, int width = 64, int height = 64)
	{
		return new Texture2D(name, width, height);
	}
}
