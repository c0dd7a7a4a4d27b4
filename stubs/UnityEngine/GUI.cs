// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// the immediate-mode GUI, which records what each frame drew and answers clicks, drags and typing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>One thing drawn by the GUI: its kind, its rect on screen, and its text or texture.</summary>
	internal sealed class DrawCall
	{
		internal string kind;
		internal Rect rect;
		internal Rect whole;   // the whole drawing, where the groups cut it
		internal string text;
		internal int depth;
		internal float alpha;
		internal bool enabled;
		internal string owner;

		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			s.Append(kind + " " + At(rect));
			if (!string.IsNullOrEmpty(text)) s.Append(" \"" + text.Replace("\n", "\\n") + "\"");
			if (At(whole) != At(rect)) s.Append(" of " + At(whole));
			if (alpha < 0.999f) s.AppendFormat(" alpha {0:0.00}", alpha);
			if (!enabled) s.Append(" disabled");
			return s.ToString();
		}

		private static string At(Rect r) { return string.Format("[{0:0},{1:0},{2:0},{3:0}]", r.x, r.y, r.width, r.height); }
	}

	public static class GUI
	{
		private static Color myColor = Color.white;
		private static readonly List<KeyValuePair<Vector2, Rect>> myGroups = new List<KeyValuePair<Vector2, Rect>>();
		private static Vector2 myGroupOffset;
		private static Rect myGroupClip;   // the inner group's rect cut by the groups around it, from the GUI's top left
		private static List<DrawCall> myCalls = new List<DrawCall>();
		private static string myOwner = "";
		private static int myControl;
		private static string myHotControl, myFocus, myNextName, myFocusName;
		private static bool myMouseUsed;
		private static GUISkin mySkin;

		/// <summary>What the last frame drew, back to front.</summary>
		internal static List<DrawCall> lastFrame = new List<DrawCall>();

		public static Color color { get { return myColor; } set { myColor = value; } }
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static GUISkin skin
		{
			get { return mySkin ?? (mySkin = new GUISkin()); }
			set { mySkin = value; }
		}

		internal static void Reset()
		{
			lastFrame = new List<DrawCall>();
			myHotControl = myFocus = myFocusName = null;
		}

		/// <summary>Calls OnGUI of each owner, the topmost (lowest depth) first so that it takes the mouse first.</summary>
		internal static void Frame(List<MonoBehaviour> owners)
		{
			List<DrawCall> all = new List<DrawCall>();
			myMouseUsed = false;
			if (Input.GetMouseButtonDown(0) && myFocus != null) myFocus = null;
			foreach (MonoBehaviour owner in owners.OrderBy(o => o.myGuiDepth).ToList())
			{
				myCalls = new List<DrawCall>();
				myOwner = owner.GetType().Name + "#" + owner.GetInstanceID();
				myControl = 0;
				myColor = Color.white;
				enabled = true;
				depth = owner.myGuiDepth;
				matrix = Matrix4x4.identity;
				myGroups.Clear();
				myGroupOffset = Vector2.zero;
				Messages.Call(owner, "OnGUI", null, false);
				owner.myGuiDepth = depth;
				foreach (DrawCall call in myCalls) call.depth = depth;
				all.AddRange(myCalls);
			}
			if (Input.GetMouseButtonUp(0)) myHotControl = null;
			lastFrame = all.Select((c, i) => new { c, i }).OrderByDescending(x => x.c.depth).ThenBy(x => x.i).Select(x => x.c).ToList();
		}

		private static Vector2 ScreenMouse()
		{
			return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		internal static Vector2 LocalMouse()
		{
			return matrix.InverseMultiplyPoint2D(ScreenMouse()) - myGroupOffset;
		}

		private static Rect ToScreen(Rect r)
		{
			Vector2 o = myGroupOffset;
			Vector3[] corners =
			{
				matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0f)),
				matrix.MultiplyPoint(new Vector3(r.xMax + o.x, r.y + o.y, 0f)),
				matrix.MultiplyPoint(new Vector3(r.x + o.x, r.yMax + o.y, 0f)),
				matrix.MultiplyPoint(new Vector3(r.xMax + o.x, r.yMax + o.y, 0f)),
			};
			float minX = corners.Min(c => c.x), minY = corners.Min(c => c.y);
			return new Rect(minX, minY, corners.Max(c => c.x) - minX, corners.Max(c => c.y) - minY);
		}

		/// <summary>Records a drawing; inside a group, only its part inside the group (and the groups around it), as Unity clips it.</summary>
		private static void Record(string kind, Rect r, string text)
		{
			Rect whole = r;
			if (myGroups.Count > 0)
			{
				if (r.width < 0f) whole = r = new Rect(r.x + r.width, r.y, -r.width, r.height);   // drawn mirrored, over the rect it covers
				Vector2 o = myGroupOffset;
				Rect cut = Cut(new Rect(r.x + o.x, r.y + o.y, r.width, r.height), myGroupClip);
				if (cut.width <= 0f || cut.height <= 0f) return;
				r = new Rect(cut.x - o.x, cut.y - o.y, cut.width, cut.height);
			}
			myCalls.Add(new DrawCall { kind = kind, rect = ToScreen(r), whole = ToScreen(whole), text = text, alpha = myColor.a, enabled = enabled, owner = myOwner });
		}

		/// <summary>The part of the rect inside the clip.</summary>
		private static Rect Cut(Rect r, Rect clip)
		{
			float xMin = Math.Max(r.x, clip.x), yMin = Math.Max(r.y, clip.y);
			return new Rect(xMin, yMin, Math.Min(r.xMax, clip.xMax) - xMin, Math.Min(r.yMax, clip.yMax) - yMin);
		}

		private static string NextControl()
		{
			string id = myOwner + ":" + (myControl++);
			if (myNextName != null)
			{
				if (myNextName == myFocusName) { myFocus = id; myFocusName = null; }
				myNextName = null;
			}
			return id;
		}

		/// <summary>Takes a press inside the rect for this control, if no control above took it.</summary>
		private static void TakePress(string id, Rect r)
		{
			if (enabled && !myMouseUsed && Input.GetMouseButtonDown(0) && r.Contains(LocalMouse()))
			{
				myHotControl = id;
				myMouseUsed = true;
			}
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) return;
			Record("Texture", position, image.name);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Record("Label", position, content != null ? content.text : "");
		}

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
			if (image != null) Record("Label", position, image.name);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text);
		}

		/// <summary>True on the frame the mouse is let go inside the button after being pressed on it.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			string id = NextControl();
			Record("Button", position, text);
			TakePress(id, position);
			if (myHotControl == id && Input.GetMouseButtonUp(0))
			{
				myHotControl = null;
				return enabled && position.Contains(LocalMouse());
			}
			return false;
		}

		/// <summary>Follows the mouse while it drags the slider.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			string id = NextControl();
			TakePress(id, position);
			if (myHotControl == id && Input.GetMouseButton(0))
			{
				float t = Mathf.Clamp01((LocalMouse().x - position.x) / Math.Max(1f, position.width));
				value = leftValue + t * (rightValue - leftValue);
			}
			Record("Slider", position, value.ToString("0.00"));
			return value;
		}

		/// <summary>Takes the typed text while it has the keyboard focus (a click on it, FocusControl, or none else has it).</summary>
		public static string TextField(Rect position, string text, int maxLength)
		{
			string id = NextControl();
			TakePress(id, position);
			if (myHotControl == id) myFocus = id;
			if (myFocus == null && Input.typed.Length > 0) myFocus = id;
			if (myFocus == id && enabled)
			{
				text = (text ?? "") + Input.typed.Replace("\n", "");
				if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
				if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			Record("TextField", position, text);
			return text;
		}

		public static void SetNextControlName(string name) { myNextName = name; }

		public static void FocusControl(string name) { myFocusName = name; }

		public static void BeginGroup(Rect position)
		{
			Rect clip = new Rect(myGroupOffset.x + position.x, myGroupOffset.y + position.y, position.width, position.height);
			myGroups.Add(new KeyValuePair<Vector2, Rect>(myGroupOffset, myGroupClip));
			myGroupOffset = new Vector2(clip.x, clip.y);
			myGroupClip = myGroups.Count > 1 ? Cut(clip, myGroupClip) : clip;
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			if (image != null) Record("Texture", position, image.name);
			BeginGroup(position);
		}

		public static void EndGroup()
		{
			if (myGroups.Count == 0) return;
			myGroupOffset = myGroups[myGroups.Count - 1].Key;
			myGroupClip = myGroups[myGroups.Count - 1].Value;
			myGroups.RemoveAt(myGroups.Count - 1);
		}

		internal static Vector2 groupOffset { get { return myGroupOffset; } }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 local = GUI.groupOffset;
			Vector3 pivot = GUI.matrix.MultiplyPoint(new Vector3(pivotPoint.x + local.x, pivotPoint.y + local.y, 0f));
			Matrix4x4 rotate = Matrix4x4.Multiply(Matrix4x4.TRS2D(pivot, angle), Matrix4x4.TRS2D(new Vector2(-pivot.x, -pivot.y), 0f));
			GUI.matrix = Matrix4x4.Multiply(rotate, GUI.matrix);
		}
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.white;
		public Texture2D background;

		internal GUIStyleState Clone() { return (GUIStyleState)MemberwiseClone(); }
	}

	[Serializable]
	public class GUIStyle
	{
		internal const float CharWidth = 8f, LineHeight = 16f;

		internal string myName = "";
		public Font font;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset border = new RectOffset(), padding = new RectOffset();

		public GUIStyle() { }

		/// <summary>A copy of the style, with states and offsets of its own.</summary>
		public GUIStyle(GUIStyle other)
		{
			myName = other.myName;
			font = other.font;
			normal = other.normal.Clone();
			hover = other.hover.Clone();
			active = other.active.Clone();
			border = other.border.Clone();
			padding = other.padding.Clone();
		}

		public static implicit operator GUIStyle(string str) { return new GUIStyle { myName = str }; }

		/// <summary>The size of the text: eight pixels a character of its longest line, sixteen a line, and the padding.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content != null && content.text != null ? content.text : "").Split('\n');
			float width = lines.Max(l => l.Length) * CharWidth + padding.horizontal;
			return new Vector2(width, lines.Length * LineHeight + padding.vertical);
		}

		/// <summary>The height of the text wrapped at the width.</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
			int lines = (content != null && content.text != null ? content.text : "").Split('\n')
				.Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
			return lines * LineHeight + padding.vertical;
		}
	}

	public class GUIContent
	{
		internal string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUISkin : Object
	{
		public GUIStyle textField = new GUIStyle();
	}

	public class Font : Object
	{
	}

	public enum TextAlignment { Left, Center, Right }

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public Material material = new Material();
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
		public Color color = Color.grey;
	}
}
