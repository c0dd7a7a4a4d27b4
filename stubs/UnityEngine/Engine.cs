// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// the player loop that a host drives (scenes, life cycle, frames, destruction, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scene builders, the frame loop and what went wrong.</summary>
	internal static class Engine
	{
		internal const float FrameTime = 0.02f;

		internal static int frame;
		internal static bool quitRequested;
		private static bool ourQuitting;
		internal static readonly List<string> errors = new List<string>();
		internal static string loadedLevelName = "";
		internal static int loadedLevel = -1;

		private static readonly List<GameObject> ourObjects = new List<GameObject>();
		private static readonly List<KeyValuePair<Object, float>> ourDestroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> ourScenes = new Dictionary<string, Action>();
		private static readonly List<string> ourSceneOrder = new List<string>();
		private static string ourPendingLoad;
		private static readonly List<KeyValuePair<string, AsyncOperation>> ourPendingAdditive = new List<KeyValuePair<string, AsyncOperation>>();
		private static bool ourBuilding;

		/// <summary>Registers the builder of a scene; the order of registration gives the scenes' indices.</summary>
		internal static void RegisterScene(string name, Action build)
		{
			if (!ourScenes.ContainsKey(name)) ourSceneOrder.Add(name);
			ourScenes[name] = build;
		}

		internal static bool HasScene(string name) { return ourScenes.ContainsKey(name); }

		internal static string SceneName(int index)
		{
			return index >= 0 && index < ourSceneOrder.Count ? ourSceneOrder[index] : null;
		}

		/// <summary>Destroys everything and starts over at time zero, for a new run of the host.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in ourObjects.ToArray()) DestroyNow(go);
			ourObjects.Clear();
			ourDestroyQueue.Clear();
			ourPendingAdditive.Clear();
			ourPendingLoad = null;
			errors.Clear();
			frame = 0;
			quitRequested = false;
			ourQuitting = false;
			loadedLevelName = "";
			loadedLevel = -1;
			Random.Reset();
			Input.Reset();
			GUI.Reset();
		}

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		internal static void LoadScene(string name)
		{
			foreach (GameObject go in ourObjects.Where(g => g.transform.parent == null && !g.myDontDestroyOnLoad).ToArray())
			{
				DestroyNow(go);
			}
			Build(name);
			loadedLevelName = name;
			loadedLevel = ourSceneOrder.IndexOf(name);
		}

		internal static void RequestLoad(string name)
		{
			if (!ourScenes.ContainsKey(name))
			{
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			ourPendingLoad = name;
		}

		internal static AsyncOperation RequestLoadAdditive(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (!ourScenes.ContainsKey(name))
			{
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			ourPendingAdditive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		private static void Build(string name)
		{
			ourBuilding = true;
			try
			{
				ourScenes[name]();
			}
			finally
			{
				ourBuilding = false;
			}
			foreach (GameObject go in ourObjects.ToArray())
			{
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
			}
		}

		/// <summary>One frame: start, fixed update and physics, mouse events, update, coroutines, GUI, end of frame.</summary>
		internal static void Step()
		{
			frame++;
			Time.time = frame * FrameTime;
			// This stub always uses 0.02 seconds, so every frame has the same length; Unity
			// measures the real time each frame took.
			Time.deltaTime = FrameTime;
			Input.BeginFrame();

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.myStarted || !Live(b) || !b.enabled) continue;
				b.myStarted = true;
				Messages.Call(b, "Start", null, false);
			}
			// This stub runs exactly one FixedUpdate per frame; Unity runs as many fixed steps as
			// the elapsed time holds, possibly none.
			ForEachLive("FixedUpdate");
			Physics.Step();
			Physics.MouseEvents();
			ForEachLive("Update");
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.gameObject.activeInHierarchy) ResumeCoroutines(b, false);
			}
			// There is no LateUpdate in this loop; Unity calls it on every enabled script after
			// Update and the coroutines.
			GUI.Frame(Behaviours().Where(b => Live(b) && b.enabled && Messages.Has(b, "OnGUI")).ToList());
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.gameObject.activeInHierarchy) ResumeCoroutines(b, true);
			}
			EndOfFrame();
		}

		/// <summary>Application.Quit: the player quits once the frame is over, and tells the scripts then.</summary>
		internal static void RequestQuit()
		{
			quitRequested = true;
			ourQuitting = true;
		}

		private static void EndOfFrame()
		{
			if (ourQuitting)
			{
				ourQuitting = false;
				foreach (MonoBehaviour b in Behaviours()) Messages.Call(b, "OnApplicationQuit", null, false);
			}
			foreach (KeyValuePair<Object, float> entry in ourDestroyQueue.ToArray())
			{
				if (entry.Value > Time.time + 1e-4f) continue;
				ourDestroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (ourPendingLoad != null)
			{
				string name = ourPendingLoad;
				ourPendingLoad = null;
				ourPendingAdditive.Clear();
				LoadScene(name);
			}
			foreach (KeyValuePair<string, AsyncOperation> load in ourPendingAdditive.ToArray())
			{
				ourPendingAdditive.Remove(load);
				Build(load.Key);
				load.Value.isDone = true;
			}
		}

		private static bool Live(Behaviour b)
		{
			return !b.myIsDestroyed && b.myAwoken && b.gameObject.activeInHierarchy;
		}

		private static void ForEachLive(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (Live(b) && b.enabled && b.myStarted && Messages.Has(b, message)) Messages.Call(b, message, null, false);
			}
		}

		private static void ResumeCoroutines(MonoBehaviour b, bool endOfFrame)
		{
			foreach (Coroutine c in b.myCoroutines.ToArray())
			{
				if (b.myIsDestroyed) return;
				if (c.Ready(endOfFrame)) c.Step();
			}
			b.myCoroutines.RemoveAll(c => c.done);
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			return ourObjects.Where(g => !g.myIsDestroyed).SelectMany(g => g.myComponents).OfType<MonoBehaviour>().ToList();
		}

		internal static List<GameObject> SceneObjects()
		{
			return ourObjects.Where(g => !g.myIsDestroyed).ToList();
		}

		internal static void Register(GameObject go)
		{
			if (!ourObjects.Contains(go)) ourObjects.Add(go);
		}

		/// <summary>A prefab: a template that is not in the scene, never updated, found or destroyed by loads.</summary>
		internal static GameObject NewPrefab(string name)
		{
			return new GameObject(name, false);
		}

		internal static void ComponentAdded(Component c)
		{
			if (ourBuilding || !(c is Behaviour) || !c.gameObject.activeInHierarchy) return;
			AwakeAndEnable((Behaviour)c);
		}

		private static void AwakeAndEnable(Behaviour b)
		{
			if (!b.myAwoken)
			{
				b.myAwoken = true;
				if (b is MonoBehaviour) Messages.Call(b, "Awake", null, false);
			}
			if (b.enabled && !b.myEnableCalled && !b.myIsDestroyed && b.gameObject.activeInHierarchy)
			{
				b.myEnableCalled = true;
				if (b is MonoBehaviour) Messages.Call(b, "OnEnable", null, false);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (ourBuilding || !go.myInScene) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Behaviour b in t.gameObject.myComponents.OfType<Behaviour>().ToList()) AwakeAndEnable(b);
				foreach (ParticleAnimator p in t.gameObject.myComponents.OfType<ParticleAnimator>()) p.Begin();
			}
		}

		internal static void Deactivate(GameObject go)
		{
			if (!go.myInScene) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				foreach (Behaviour b in t.gameObject.myComponents.OfType<Behaviour>().ToList()) Disable(b);
			}
		}

		private static void Disable(Behaviour b)
		{
			if (b is MonoBehaviour) ((MonoBehaviour)b).myCoroutines.Clear();
			if (!b.myEnableCalled) return;
			b.myEnableCalled = false;
			if (b is MonoBehaviour) Messages.Call(b, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.myInScene || !b.myAwoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.myEnableCalled)
			{
				b.myEnableCalled = true;
				if (b is MonoBehaviour) Messages.Call(b, "OnEnable", null, false);
			}
			else if (!b.enabled && b.myEnableCalled)
			{
				b.myEnableCalled = false;
				if (b is MonoBehaviour) Messages.Call(b, "OnDisable", null, false);
			}
		}

		/// <summary>A child put under a prefab leaves the scene; one put under a scene object joins it.</summary>
		internal static void ParentChanged(GameObject child, GameObject parent)
		{
			foreach (Transform t in child.transform.SelfAndDescendants())
			{
				t.gameObject.myInScene = parent.myInScene;
				if (parent.myInScene) Register(t.gameObject); else ourObjects.Remove(t.gameObject);
			}
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			if (ourDestroyQueue.Any(e => ReferenceEquals(e.Key, obj) && e.Value <= when)) return;
			ourDestroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.myIsDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<Transform> all = go.transform.SelfAndDescendants().ToList();
				foreach (Transform t in all)
				{
					foreach (Behaviour b in t.gameObject.myComponents.OfType<Behaviour>().ToList()) Disable(b);
				}
				foreach (Transform t in all)
				{
					foreach (MonoBehaviour b in t.gameObject.myComponents.OfType<MonoBehaviour>().ToList())
					{
						if (b.myAwoken) Messages.Call(b, "OnDestroy", null, false);
					}
				}
				foreach (Transform t in all)
				{
					t.gameObject.myIsDestroyed = true;
					foreach (Component c in t.gameObject.myComponents) c.myIsDestroyed = true;
					ourObjects.Remove(t.gameObject);
				}
				go.transform.SetParentKeepLocal(null);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) return;
				if (comp is Behaviour) Disable((Behaviour)comp);
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).myAwoken) Messages.Call(comp, "OnDestroy", null, false);
				comp.gameObject.myComponents.Remove(comp);
			}
			obj.myIsDestroyed = true;
		}

		internal static void ReportException(Exception e, Component target, string method)
		{
			string text = e.GetType().Name + " in " + target.GetType().Name + "." + method + " (" + target.name + "): " + e.Message;
			errors.Add(text + "\n" + e.StackTrace);
			Console.Error.WriteLine(text);
			Console.Error.WriteLine(e.StackTrace);
		}

		// ------------------------------------------------------------------ cloning

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return original.ShallowCopy();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneObject(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, true);
			}
			copy.transform.myLocalPosition = position ?? source.transform.position;
			copy.transform.myLocalRotation = rotation ?? source.transform.rotation;
			foreach (Transform t in copy.transform.SelfAndDescendants())
			{
				t.gameObject.myInScene = true;
				Register(t.gameObject);
			}
			if (copy.activeInHierarchy) Activate(copy);
			return (Object)map[original];
		}

		private static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.myActiveSelf = source.myActiveSelf;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.myLocalPosition = st.myLocalPosition;
			ct.myLocalRotation = st.myLocalRotation;
			ct.myLocalScale = st.myLocalScale;
			map[st] = ct;
			foreach (Component c in source.myComponents)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachClone(cc);
				if (c is Behaviour) ((Behaviour)cc).SetEnabledSilently(((Behaviour)c).enabled);
				map[c] = cc;
			}
			foreach (Transform child in st.myChildren)
			{
				GameObject childCopy = CloneObject(child.gameObject, map);
				childCopy.transform.SetParentKeepLocal(ct);
			}
			return copy;
		}

		private static readonly object Skip = new object();

		/// <summary>Copies what Unity serializes: public fields and [SerializeField] ones of the project's classes, all of the engine's own.</summary>
		private static void CopyFields(object from, object to, Dictionary<object, object> map, bool isComponent)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (isComponent && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object))) break;
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !Serialized(f)) continue;
					object value = CopyValue(f.GetValue(from), map);
					if (value != Skip) f.SetValue(to, value);
				}
			}
		}

		/// <summary>What Unity's serializer never leaves null in a script of a scene: strings, arrays, lists and [Serializable] classes.</summary>
		internal static void FillSerialized(object o, int depth)
		{
			if (depth > 7) return;
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if ((ft.Attributes & TypeAttributes.Serializable) != 0 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft)
						&& (ft.Assembly == t.Assembly || ft.Assembly == typeof(Engine).Assembly) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						FillSerialized(value, depth + 1);
					}
					if (value != null) f.SetValue(o, value);
				}
			}
		}

		private static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.GetCustomAttribute<CompilerGeneratedAttribute>() != null) return false;
			// This stub counts only public fields as serialized, so clones and filled defaults
			// skip non-public fields marked [SerializeField], which Unity does serialize; these
			// fields keep the values their constructor gave them.
			return f.IsPublic;
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsValueType) return value;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object v = CopyValue(source.GetValue(i), map);
					copy.SetValue(v == Skip ? null : v, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value, copy = (IList)Activator.CreateInstance(type);
				foreach (object item in source)
				{
					object v = CopyValue(item, map);
					copy.Add(v == Skip ? null : v);
				}
				return copy;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(type) && !(value is IDictionary))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map, false);
				return copy;
			}
			return Skip;
		}
	}

	public sealed class Coroutine
	{
		private readonly MonoBehaviour myOwner;
		private readonly IEnumerator myRoutine;
		private object myWait;
		private int myYieldFrame;
		private float myResumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			myOwner = owner;
			myRoutine = routine;
		}

		internal void Step()
		{
			try
			{
				if (!myRoutine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Engine.ReportException(e, myOwner, "coroutine");
				return;
			}
			myWait = myRoutine.Current;
			myYieldFrame = Engine.frame;
			if (myWait is WaitForSeconds) myResumeTime = Time.time + ((WaitForSeconds)myWait).mySeconds;
			if (myWait is IEnumerator) myWait = myOwner.StartCoroutine((IEnumerator)myWait);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done) return false;
			if (myWait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Engine.frame <= myYieldFrame) return false;
			if (myWait is WaitForSeconds) return Time.time >= myResumeTime - 1e-4f;
			if (myWait is Coroutine) return ((Coroutine)myWait).done;
			if (myWait is AsyncOperation) return ((AsyncOperation)myWait).isDone;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float mySeconds;

		public WaitForSeconds(float seconds) { mySeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, LinuxPlayer
	}

	public static class Application
	{
		/// <summary>
		/// These are fixed in this stub: never the editor, always playing, always a Linux player;
		/// Unity reports the real platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index) ?? index.ToString()); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.RequestLoadAdditive(levelName); }

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		/// <summary>The functions of the web page that holds the player, by name, as the host installed them.</summary>
		internal static readonly Dictionary<string, Action<object[]>> page = new Dictionary<string, Action<object[]>>();

		/// <summary>Calls a function of the web page with the arguments; nothing happens when the page has no such function.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Action<object[]> function;
			// This stub only runs a function that the host put into page under that name; Unity
			// sends the call to the JavaScript of the browser page.
			if (page.TryGetValue(functionName, out function)) function(args);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// This stub always reports 1920 by 1200; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1200; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}
}
