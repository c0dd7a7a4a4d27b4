// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// art, sound, animation and particles keep their state only (nothing is drawn or heard);
// Resources gives the project's files or blank placeholders; PlayerPrefs lives in a file; Debug writes to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Textures are 64 by 64 in this stub unless a loader sets a size; Unity reports the real
		/// size of the image.
		/// </summary>
		internal int myWidth = 64, myHeight = 64;

		public virtual int width { get { return myWidth; } }
		public virtual int height { get { return myHeight; } }
	}

	/// <summary>A blank placeholder picture: a name and a size.</summary>
	public class Texture2D : Texture
	{
		internal Texture2D(string name, int width, int height)
		{
			this.name = name;
			myWidth = width;
			myHeight = height;
		}

		internal Texture2D() : this("", 64, 64) { }
	}

	public class MovieTexture : Texture
	{
		internal float duration = 3f;
		private float myStartTime = -1f;
		public AudioClip audioClip;
		public bool loop;

		/// <summary>
		/// A movie here lasts a fixed 3 seconds and only its play time is tracked; nothing is
		/// decoded or shown, unlike Unity.
		/// </summary>
		public bool isPlaying { get { return myStartTime >= 0f && (loop || Time.time < myStartTime + duration); } }

		public void Play() { myStartTime = Time.time; }

		public void Stop() { myStartTime = -1f; }
	}

	public class TextAsset : Object
	{
		internal string myText = "";

		public string text { get { return myText; } }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, Color> myColors = new Dictionary<string, Color>();
		internal readonly Dictionary<string, float> myFloats = new Dictionary<string, float>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; } = Vector2.zero;
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

		public Color GetColor(string propertyName)
		{
			Color c;
			return myColors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color) { myColors[propertyName] = color; }

		public void SetFloat(string propertyName, float value) { myFloats[propertyName] = value; }

		internal float GetFloat(string propertyName)
		{
			float f;
			return myFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}
	}

	public class Renderer : Component
	{
		internal Material myMaterial;   // none until a script sets or reads it

		public bool enabled { get; set; } = true;

		public Material material
		{
			get { return myMaterial ?? (myMaterial = new Material { name = name }); }
			set { myMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
	}

	public class Mesh : Object
	{
	}

	/// <summary>A blank placeholder sound: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		internal float myLength = 1f;

		public float length { get { return myLength; } }
	}

	public class AudioSource : Behaviour
	{
		private float myStartTime = -1f;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		internal int oneShots;

		public bool isPlaying
		{
			get { return myStartTime >= 0f && clip != null && (loop || Time.time < myStartTime + clip.length); }
		}

		public void Play() { myStartTime = Time.time; }

		public void Stop() { myStartTime = -1f; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// This stub only counts the shot; Unity plays the clip.
			if (clip != null) oneShots++;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		internal string name;
		public AnimationClip clip { get; internal set; }
		public float speed = 1f;
	}

	public enum WrapMode { Once = 1, Loop = 2, Default = 0, ClampForever = 8 }

	/// <summary>Keeps the clips and which one plays; nothing moves.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> myStates = new List<AnimationState>();
		public AnimationClip clip;
		internal string playing;

		public IEnumerator GetEnumerator()
		{
			if (clip != null) State(clip.name, clip);
			return myStates.ToList().GetEnumerator();
		}

		private AnimationState State(string name, AnimationClip clip)
		{
			AnimationState state = myStates.FirstOrDefault(s => s.name == name);
			if (state == null)
			{
				state = new AnimationState { name = name, clip = clip ?? new AnimationClip { name = name } };
				myStates.Add(state);
			}
			return state;
		}

		/// <summary>Plays the clip of that name; a missing clip is a blank placeholder.</summary>
		public bool Play(string animation)
		{
			// This stub makes a blank clip for an unknown name and always returns true; Unity's
			// Play returns false when there is no such clip.
			State(animation, clip != null && clip.name == animation ? clip : null);
			playing = animation;
			return true;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, maxEnergy = 1f;
		internal int emitted;

		/// <summary>
		/// This stub only counts the call; Unity spawns particles.
		/// </summary>
		public void Emit() { emitted++; }
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };

		/// <summary>The inspector's Autodestruct: the object goes once the particles of its emitter are gone.</summary>
		internal bool autodestruct;

		/// <summary>The object has come alive: its emitter sends its particles out once, and they are gone its maxEnergy seconds later.</summary>
		internal void Begin()
		{
			ParticleEmitter emitter = GetComponent<ParticleEmitter>();
			if (autodestruct && emitter != null && emitter.emit) Destroy(gameObject, emitter.maxEnergy);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = Color.grey;
		public static float fogDensity { get; set; } = 0.01f;
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> ourLoaded = new Dictionary<string, Object>();

		/// <summary>Where the project's Resources folder is copied beside the program.</summary>
		internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The project's file at that path (a text file as a TextAsset), else a blank placeholder of the type, named by the path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object found;
			if (ourLoaded.TryGetValue(key, out found)) return found;
			// Apart from text files, every load succeeds in this stub: textures and other assets
			// come back as blank placeholders even when no file matches, while Unity's
			// Resources.Load returns null for a path it cannot find.
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(root, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
				: null;
			if (file != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)) && IsText(file))
			{
				found = new TextAsset { name = Path.GetFileName(path), myText = File.ReadAllText(file) };
			}
			else if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D))
			{
				found = new Texture2D(path, 64, 64);
			}
			else if (systemTypeInstance == typeof(GameObject))
			{
				found = Engine.NewPrefab(path);
			}
			else
			{
				found = (Object)Activator.CreateInstance(systemTypeInstance, true);
				found.name = path;
			}
			ourLoaded[key] = found;
			return found;
		}

		private static bool IsText(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return ext == ".txt" || ext == ".xml" || ext == ".json" || ext == ".csv" || ext == ".bytes";
		}

		/// <summary>
		/// This stub is done at once; Unity unloads in the background and finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	/// <summary>Saved settings, kept in a text file: the file named by PLAYERPREFS_PATH, else one in the user's data folder.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> myValues;
		private static string myPath;

		internal static string path
		{
			get
			{
				return myPath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MonsterUFO", "PlayerPrefs.txt");
			}
			set
			{
				myPath = value;
				myValues = null;
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (myValues != null) return myValues;
				myValues = new Dictionary<string, string>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) myValues[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
				return myValues;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		private static string Unescape(string s)
		{
			return s.Replace("\\\\", "\u0001").Replace("\\t", "\t").Replace("\\n", "\n").Replace("\u0001", "\\");
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			// Each change rewrites the whole file at once in this stub; Unity keeps changes in
			// memory until Save or quit.
			Save();
		}

		public static void Save()
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(path, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			string s;
			int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s;
			float v;
			return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// This stub writes the message to standard output, not to Unity's console and log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }

		/// <summary>
		/// Empty in this stub, so nothing is drawn; Unity draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawIcon(Vector3 center, string name) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class MissingReferenceException : Exception
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type myType;

		public RequireComponent(Type requiredComponent) { myType = requiredComponent; }
	}
}
