// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// the mouse, keys and typed text that the host sets before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		private static Vector3 myMouse;
		private static readonly bool[] myHeld = new bool[7], myWasHeld = new bool[7], myDown = new bool[7], myUp = new bool[7];
		private static readonly HashSet<KeyCode> myKeysHeld = new HashSet<KeyCode>(), myKeysWereHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> myKeysDown = new HashSet<KeyCode>();
		private static string myPendingText = "";

		/// <summary>The text typed this frame.</summary>
		internal static string typed = "";

		internal static void Reset()
		{
			myMouse = new Vector3(0f, Screen.height, 0f);   // the top left of the screen, until the host moves it
			for (int i = 0; i < myHeld.Length; i++) myHeld[i] = myWasHeld[i] = myDown[i] = myUp[i] = false;
			myKeysHeld.Clear();
			myKeysWereHeld.Clear();
			myKeysDown.Clear();
			myPendingText = typed = "";
		}

		/// <summary>The host moves the mouse, in screen pixels from the bottom left.</summary>
		internal static void SetMouse(float x, float y) { myMouse = new Vector3(x, y, 0f); }

		internal static void SetButton(int button, bool held) { myHeld[button] = held; }

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held) myKeysHeld.Add(key); else myKeysHeld.Remove(key);
		}

		internal static void Type(string text) { myPendingText += text; }

		internal static void BeginFrame()
		{
			for (int i = 0; i < myHeld.Length; i++)
			{
				myDown[i] = myHeld[i] && !myWasHeld[i];
				myUp[i] = !myHeld[i] && myWasHeld[i];
				myWasHeld[i] = myHeld[i];
			}
			myKeysDown.Clear();
			foreach (KeyCode k in myKeysHeld)
			{
				if (!myKeysWereHeld.Contains(k)) myKeysDown.Add(k);
			}
			myKeysWereHeld.Clear();
			myKeysWereHeld.UnionWith(myKeysHeld);
			typed = myPendingText;
			myPendingText = "";
		}

		public static Vector3 mousePosition { get { return myMouse; } }

		public static bool GetMouseButton(int button) { return myHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return myDown[button]; }
		public static bool GetMouseButtonUp(int button) { return myUp[button]; }
		public static bool GetKeyDown(KeyCode key) { return myKeysDown.Contains(key); }

		public static bool anyKeyDown
		{
			get { return myKeysDown.Count > 0 || typed.Length > 0 || myDown[0] || myDown[1] || myDown[2]; }
		}
	}

	public class Event
	{
		private static readonly Event ourCurrent = new Event();

		public static Event current { get { return ourCurrent; } }

		/// <summary>The mouse in the coordinates of the GUI group and matrix being drawn.</summary>
		public Vector2 mousePosition { get { return GUI.LocalMouse(); } }
	}
}
