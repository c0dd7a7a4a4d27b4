// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// the transform hierarchy, with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform myParent;
		internal readonly List<Transform> myChildren = new List<Transform>();
		internal Vector3 myLocalPosition;
		internal Quaternion myLocalRotation = Quaternion.identity;
		internal Vector3 myLocalScale = Vector3.one;

		public Transform parent
		{
			get { return myParent; }
			// Keeps world position and rotation but not world scale, unlike Unity, whose parent
			// setter also keeps world scale; nor does it check for a parent that is this transform
			// or one of its descendants, which Unity refuses.
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (myParent != null) myParent.myChildren.Remove(this);
				myParent = value;
				if (value != null) value.myChildren.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				if (value != null) Engine.ParentChanged(gameObject, value.gameObject);
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			if (myParent != null) myParent.myChildren.Remove(this);
			myParent = value;
			if (value != null) value.myChildren.Add(this);
		}

		internal Transform root { get { return myParent == null ? this : myParent.root; } }

		public int childCount { get { return myChildren.Count; } }

		internal IEnumerable<Transform> Children() { return myChildren.ToArray(); }

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in myChildren.ToArray())
				foreach (Transform d in c.SelfAndDescendants()) yield return d;
		}

		public IEnumerator GetEnumerator() { return myChildren.ToList().GetEnumerator(); }

		public Vector3 localPosition { get { return myLocalPosition; } set { myLocalPosition = value; } }

		internal Quaternion localRotation { get { return myLocalRotation; } set { myLocalRotation = value; } }

		public Vector3 localScale { get { return myLocalScale; } set { myLocalScale = value; } }

		internal Vector3 lossyScale
		{
			// Multiplies the scales of the chain axis by axis and ignores every rotation in it,
			// unlike Unity, whose lossyScale also reflects rotated parents.
			get { return myParent == null ? myLocalScale : Vector3.Scale(myParent.lossyScale, myLocalScale); }
		}

		/// <summary>Position, rotation and scale in the world, in one walk up the parents (the same sums as the properties).</summary>
		internal void World(out Vector3 worldPosition, out Quaternion worldRotation, out Vector3 worldScale)
		{
			if (myParent == null)
			{
				worldPosition = myLocalPosition;
				worldRotation = myLocalRotation;
				worldScale = myLocalScale;
				return;
			}
			Vector3 p, s;
			Quaternion r;
			myParent.World(out p, out r, out s);
			worldPosition = p + r * Vector3.Scale(s, myLocalPosition);
			worldRotation = r * myLocalRotation;
			worldScale = Vector3.Scale(s, myLocalScale);
		}

		public Vector3 position
		{
			get
			{
				if (myParent == null) return myLocalPosition;
				Vector3 p, s;
				Quaternion r;
				myParent.World(out p, out r, out s);
				return p + r * Vector3.Scale(s, myLocalPosition);
			}
			set { myLocalPosition = myParent == null ? value : myParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return myParent == null ? myLocalRotation : myParent.rotation * myLocalRotation; }
			set { myLocalRotation = myParent == null ? value : Quaternion.Inverse(myParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f, s.z != 0f ? local.z / s.z : 0f);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>A child by name, or by a path of names split by '/'; inactive children too.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.myChildren.FirstOrDefault(c => c.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}

		internal Component FindInChildren(Type type)
		{
			foreach (Transform t in SelfAndDescendants())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>All components of the type in this object and its active children, in an array of that type.</summary>
		internal Array FindAllInChildren(Type type)
		{
			List<Component> found = SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.myComponents).Where(type.IsInstanceOfType).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result;
		}
	}
}
