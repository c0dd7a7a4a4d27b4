// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// objects, game objects and their components, with Unity's life cycle and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int ourNextId;
		private int myId = ++ourNextId;
		private string myName = "";
		internal bool myIsDestroyed;

		public virtual string name { get { return myName; } set { myName = value; } }

		public int GetInstanceID() { return myId; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.myIsDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return myId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.myId = ++ourNextId;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.myDontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>The active objects of the asked type, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.myComponents)
				{
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> myComponents = new List<Component>();
		internal bool myActiveSelf = true;
		internal bool myInScene;
		internal bool myDontDestroyOnLoad;
		private string myTag = "Untagged";
		internal int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			myInScene = inScene;
			AddComponentInternal(typeof(Transform));
			if (inScene) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)myComponents[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>Its tag: as in Unity, setting one that the project does not define (an empty one never is) throws.</summary>
		public string tag
		{
			get { return myTag; }
			set
			{
				// Any non-empty tag is accepted in this stub, unlike Unity, which throws for every
				// tag that is not defined in the project's tag list. A misspelled tag set here
				// therefore goes unnoticed.
				if (string.IsNullOrEmpty(value)) throw new Exception("Tag: " + value + " is not defined.");
				myTag = value;
			}
		}

		internal bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return myActiveSelf && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		internal void SetActive(bool value)
		{
			if (myActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			myActiveSelf = value;
			if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
			else if (!wasActive && activeInHierarchy) Engine.Activate(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform child in transform.Children()) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() { return (T)(object)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// an abstract requirement cannot be made: the component that comes with the one asking meets it
				if (GetComponent(req.myType) == null && !req.myType.IsAbstract) AddComponent(req.myType);
			}
			Component c = AddComponentInternal(componentType);
			if (myInScene) Engine.ComponentAdded(c);
			return c;
		}

		private Component AddComponentInternal(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.myGameObject = this;
			myComponents.Add(c);
			Engine.FillSerialized(c, 0);
			return c;
		}

		internal void AttachClone(Component c)
		{
			c.myGameObject = this;
			if (c is Transform) myComponents[0] = c; else myComponents.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in myComponents)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return ToArray(type, myComponents.Where(c => type.IsInstanceOfType(c)));
		}

		public T GetComponentInChildren<T>() { return (T)(object)transform.FindInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() { return (T[])transform.FindAllInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return ToArray(type, transform.FindAllInChildren(type).Cast<Component>()); }

		/// <summary>An array of the asked type where it is a component type, else of Component.</summary>
		internal static Component[] ToArray(Type type, IEnumerable<Component> components)
		{
			List<Component> list = components.ToList();
			if (!typeof(Component).IsAssignableFrom(type)) return list.ToArray();
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
			return (Component[])result;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// In this stub, a tag that is not defined gives null or the first active match of that
			// string. Unity throws when asked for a tag that the project does not define. Callers
			// such as FindWithTag("Monster") therefore never fail here on an undefined tag.
			return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }

		internal void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (Component c in myComponents.ToArray())
			{
				if (c is MonoBehaviour && Messages.Call(c, methodName, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		internal bool CallOnAll(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in myComponents.ToArray())
			{
				if (c is MonoBehaviour && Messages.Call(c, methodName, value, hasValue)) received = true;
			}
			return received;
		}
	}

	public class Component : Object
	{
		internal GameObject myGameObject;

		public override string name
		{
			get { return myGameObject != null ? myGameObject.name : base.name; }
			set { if (myGameObject != null) myGameObject.name = value; else base.name = value; }
		}

		public GameObject gameObject { get { return myGameObject; } }
		public Transform transform { get { return myGameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		internal Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public string tag { get { return myGameObject.tag; } set { myGameObject.tag = value; } }

		public bool CompareTag(string tag) { return myGameObject.tag == tag; }

		public T GetComponent<T>() { return myGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return myGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return myGameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type t) { return transform.FindInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return myGameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return myGameObject.GetComponentsInChildren(t); }

		public void SendMessage(string methodName) { myGameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { myGameObject.SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value) { myGameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { myGameObject.SendMessage(methodName, value, options, true); }

		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (t.gameObject.CallOnAll(methodName, value, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.Log("SendMessageUpwards " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in transform.SelfAndDescendants().ToList())
			{
				if (t.gameObject.activeInHierarchy && t.gameObject.CallOnAll(methodName, parameter, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.Log("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}
	}

	public class Behaviour : Component
	{
		private bool myEnabled = true;
		internal bool myAwoken;
		internal bool myStarted;
		internal bool myEnableCalled;

		internal void SetEnabledSilently(bool value) { myEnabled = value; }

		public bool enabled
		{
			get { return myEnabled; }
			set
			{
				if (myEnabled == value) return;
				myEnabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> myCoroutines = new List<Coroutine>();
		internal int myGuiDepth;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			myCoroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		private Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			IEnumerator routine = Messages.Invoke(this, methodName, value, hasValue) as IEnumerator;
			return routine != null ? StartCoroutine(routine) : null;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Finds and calls engine messages and SendMessage targets by name, public or private.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> ourMethods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (!ourMethods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => SameSignature(o, m))) list.Add(m);
					}
				}
				found = list.ToArray();
				ourMethods[key] = found;
			}
			return found;
		}

		private static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		internal static bool Has(Component target, string name) { return Find(target.GetType(), name).Length > 0; }

		/// <summary>Calls the method; a value may go to a method of one parameter, or be ignored by one of none.</summary>
		internal static object Invoke(Component target, string name, object value, bool hasValue)
		{
			object result;
			Call(target, name, value, hasValue, out result);
			return result;
		}

		internal static bool Call(Component target, string name, object value, bool hasValue)
		{
			object result;
			bool called = Call(target, name, value, hasValue, out result);
			if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return called;
		}

		private static bool Call(Component target, string name, object value, bool hasValue, out object result)
		{
			result = null;
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo chosen = null;
			object[] args = null;
			if (hasValue)
			{
				chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, value));
				if (chosen != null) args = new[] { Convert(value, chosen.GetParameters()[0].ParameterType) };
			}
			if (chosen == null) chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null) return false;
			try
			{
				result = chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException, target, name);
			}
			return true;
		}

		private static bool Fits(Type type, object value)
		{
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			return type.IsPrimitive && value.GetType().IsPrimitive;
		}

		private static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type);
		}
	}
}
