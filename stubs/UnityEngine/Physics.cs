// Stand-in for the Unity engine, which is not on these machines and is not rebuilt:
// simple bounds physics (rays, overlaps, triggers, character moves, rigid bodies) and the camera's projection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool isTrigger;
		internal bool enabled = true;
		internal Vector3 center;

		internal virtual Vector3 size3 { get { return Vector3.one; } }

		/// <summary>The box around the collider in the world, from its size, centre and transform (a character controller's not turned).</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 position, scale;
				Quaternion r;
				transform.World(out position, out r, out scale);
				if (this is CharacterController) r = Quaternion.identity;   // its capsule stays upright, whatever way the character faces
				Vector3 half = Vector3.Scale(size3, scale) * 0.5f;
				half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
				Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
				Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(position + r * Vector3.Scale(scale, center), extents * 2f);
			}
		}

		internal bool Live { get { return enabled && !myIsDestroyed && gameObject.myInScene && gameObject.activeInHierarchy; } }

		/// <summary>A rigid body or character controller makes trigger messages come, as in Unity.</summary>
		internal bool HasBody
		{
			get
			{
				if (this is CharacterController) return true;
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.GetComponent<Rigidbody>() != null) return true;
				}
				return false;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 size3 { get { return size; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector3 moveDirection { get; internal set; }
		public Vector3 normal { get; internal set; }
		internal Vector3 point;
	}

	public class CharacterController : Collider
	{
		public float height = 2f;
		internal float radius = 0.5f;
		private CollisionFlags myFlags;

		internal override Vector3 size3 { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		public CollisionFlags collisionFlags { get { return myFlags; } }

		public bool isGrounded { get { return (myFlags & CollisionFlags.Below) != 0; } }

		/// <summary>Moves by the motion, one axis at a time, stopping against solid colliders.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			myFlags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = Physics.Colliders().Where(c => c != this && !c.isTrigger && !Physics.Ignores(gameObject.layer, c.gameObject.layer)).ToList();
			Bounds[] solidBounds = solids.Select(c => c.bounds).ToArray();   // nothing else moves during the move
			for (int axis = 0; axis < 3; axis++)
			{
				int a = axis == 0 ? 1 : (axis == 1 ? 0 : 2);   // y first, then x, then z
				float d = Get(motion, a);
				if (Math.Abs(d) < 1e-7f) continue;
				Bounds b = bounds;
				for (int i = 0; i < solids.Count; i++)
				{
					Collider c = solids[i];
					Bounds o = solidBounds[i];
					if (Physics.Overlap(b, o)) continue;   // started inside: let it go
					Bounds moved = new Bounds(b.center + Axis(a) * d, b.extents * 2f);
					if (!Physics.Overlap(moved, o)) continue;
					float allowed = d > 0 ? Get(o.min, a) - Get(b.max, a) : Get(o.max, a) - Get(b.min, a);
					d = d > 0 ? Math.Max(0f, Math.Min(d, allowed)) : Math.Min(0f, Math.Max(d, allowed));
					myFlags |= a == 1 ? (Get(motion, 1) < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
					Vector3 normal = Axis(a) * -Math.Sign(Get(motion, a));
					hits.Add(new ControllerColliderHit { collider = c, moveDirection = motion.normalized, normal = normal, point = o.ClosestPoint(b.center) });
				}
				transform.position += Axis(a) * d;
			}
			foreach (ControllerColliderHit hit in hits) gameObject.CallOnAll("OnControllerColliderHit", hit, true);
			return myFlags;
		}

		private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : (axis == 1 ? v.y : v.z); }

		private static Vector3 Axis(int axis) { return axis == 0 ? Vector3.right : (axis == 1 ? Vector3.up : Vector3.forward); }
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity, angularVelocity;
		internal float mass = 1f;
		internal bool isKinematic;
		internal bool useGravity = true;

		/// <summary>A push away from the point (lowered by upwardsModifier), weaker with distance when a radius is given.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 direction = transform.position - from;
			float distance = direction.magnitude;
			float falloff = explosionRadius > 0f ? Mathf.Clamp01(1f - distance / explosionRadius) : 1f;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			velocity += direction.normalized * (explosionForce * falloff / mass * Engine.FrameTime);
		}

		public void AddTorque(Vector3 torque) { angularVelocity += torque * (Engine.FrameTime / mass); }

		/// <summary>Moves and turns the body; one whose solid collider comes down onto a solid one comes to rest on top of it.</summary>
		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			Collider own = GetComponent<Collider>();
			Bounds before = own != null ? own.bounds : new Bounds();
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 1e-5f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			if (own == null || own.isTrigger || velocity.y > 0f) return;
			Bounds after = own.bounds;
			foreach (Collider c in Physics.Colliders())
			{
				if (c == own || c.isTrigger || Physics.Ignores(gameObject.layer, c.gameObject.layer)) continue;
				Bounds other = c.bounds;
				if (Physics.Overlap(before, other) || !Physics.Overlap(after, other)) continue;
				// it stops, on the face nearest to the ground
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(Mathf.Round(e.x / 90f) * 90f, Mathf.Round(e.y / 90f) * 90f, Mathf.Round(e.z / 90f) * 90f);
				transform.position += Vector3.up * (other.max.y - own.bounds.min.y);
				velocity = angularVelocity = Vector3.zero;
				return;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		internal const int IgnoreRaycastLayer = 2;
		internal const int DefaultRaycastLayers = ~(1 << IgnoreRaycastLayer);
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly HashSet<long> ourIgnoredLayers = new HashSet<long>();
		private static HashSet<Tuple<Collider, Collider>> ourTouching = new HashSet<Tuple<Collider, Collider>>();
		private static GameObject ourMouseOver;

		/// <summary>The host's layer collision matrix: character moves pass through the layers it sets apart.</summary>
		internal static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ourIgnoredLayers.Add(Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2));
		}

		internal static bool Ignores(int layer1, int layer2)
		{
			return ourIgnoredLayers.Contains(Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2));
		}

		internal static List<Collider> Colliders()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.myComponents).OfType<Collider>().Where(c => c.Live).ToList();
		}

		internal static bool Overlap(Bounds a, Bounds b)
		{
			const float e = 1e-4f;
			return a.min.x < b.max.x - e && a.max.x > b.min.x + e && a.min.y < b.max.y - e && a.max.y > b.min.y + e
				&& a.min.z < b.max.z - e && a.max.z > b.min.z + e;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		/// <summary>The nearest collider of the masked layers along the ray, within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>Every collider of the masked layers along the ray within the distance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				if ((layermask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= distance)
				{
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d });
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
		}

		/// <summary>The colliders of the masked layers whose bounds reach into the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
				&& (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		/// <summary>Moves the rigid bodies, then sends the trigger messages for the pairs that start, go on and stop overlapping.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.myComponents).OfType<Rigidbody>().ToList())
			{
				body.Integrate(Engine.FrameTime);
			}
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			// what each pair needs, worked out once a collider (no script runs while the pairs are checked)
			bool[] trigger = all.Select(c => c.isTrigger).ToArray();
			bool[] hasBody = all.Select(c => c.HasBody).ToArray();
			Bounds?[] bounds = new Bounds?[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(trigger[i] || trigger[j]) || !(hasBody[i] || hasBody[j])) continue;
					if (a.transform.root == b.transform.root && a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					if (bounds[i] == null) bounds[i] = a.bounds;
					if (bounds[j] == null) bounds[j] = b.bounds;
					// a box shrunk to no size has no shape left to touch (PhysX keeps none)
					if (bounds[i].Value.extents == Vector3.zero || bounds[j].Value.extents == Vector3.zero) continue;
					if (Overlap(bounds[i].Value, bounds[j].Value)) now.Add(Tuple.Create(a, b));
				}
			}
			foreach (Tuple<Collider, Collider> pair in now.ToList())
			{
				string message = ourTouching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(pair.Item1, pair.Item2, message);
			}
			foreach (Tuple<Collider, Collider> pair in ourTouching)
			{
				if (!now.Contains(pair)) Send(pair.Item1, pair.Item2, "OnTriggerExit");
			}
			ourTouching = now;
		}

		private static void Send(Collider a, Collider b, string message)
		{
			if (a.Live && b.Live) a.gameObject.CallOnAll(message, b, true);
			if (a.Live && b.Live) b.gameObject.CallOnAll(message, a, true);
		}

		/// <summary>OnMouseEnter, OnMouseOver, OnMouseDown and OnMouseExit for the nearest collider under the mouse,
		/// seen by the frontmost camera (highest depth) whose view holds the mouse and that sees one on the layers it draws.</summary>
		internal static void MouseEvents()
		{
			GameObject over = null;
			foreach (Camera cam in Camera.All().OrderByDescending(c => c.depth))
			{
				if (!cam.pixelRect.Contains(Input.mousePosition)) continue;
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers & cam.cullingMask))
				{
					over = hit.collider.gameObject;
					break;
				}
			}
			if (ourMouseOver != over)
			{
				if (ourMouseOver != null) ourMouseOver.CallOnAll("OnMouseExit", null, false);
				ourMouseOver = over;
				if (over != null) over.CallOnAll("OnMouseEnter", null, false);
			}
			if (over == null) return;
			over.CallOnAll("OnMouseOver", null, false);
			if (Input.GetMouseButtonDown(0))
			{
				over.CallOnAll("OnMouseDown", null, false);
			}
		}
	}

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;
		internal bool orthographic;
		internal float orthographicSize = 5f;
		internal float nearClipPlane = 0.3f;
		internal Rect rect = new Rect(0f, 0f, 1f, 1f);
		internal float depth;
		internal int cullingMask = -1;   // the layers it draws: mouse events come only from those

		internal static IEnumerable<Camera> All()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled);
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return All().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		/// <summary>The camera's part of the screen in pixels, from the bottom left.</summary>
		internal Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		/// <summary>Half the height and width of the view at a depth in front of the camera.</summary>
		private Vector2 HalfView(float depth)
		{
			float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			Rect p = pixelRect;
			return new Vector2(halfHeight * p.width / p.height, halfHeight);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z);
			Rect p = pixelRect;
			return new Vector3(p.x + (local.x / half.x + 1f) * 0.5f * p.width, p.y + (local.y / half.y + 1f) * 0.5f * p.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector2 half = HalfView(position.z);
			float nx = (position.x - p.x) / p.width * 2f - 1f, ny = (position.y - p.y) / p.height * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, direction);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }
	}
}
