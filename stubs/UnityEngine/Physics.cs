// Stand-in for the engine's physics, only what the scripts call: colliders taken as axis-aligned
// boxes, Physics.Raycast against them, CharacterController.Move, and trigger overlaps (Host.cs).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;

		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBox;
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(b.size, s);
				// Rotation moves only the centre, and the box keeps its scaled local size, unlike
				// Unity, whose bounds enclose the rotated collider.
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
			}
		}
		internal bool Live { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2)); } }

		public CollisionFlags Move(Vector3 motion)
		{
			// The move ignores all other colliders and reports no contact, unlike Unity, which
			// stops or slides the controller against colliders and returns the sides it hit.
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class LayerMask
	{
		// The project's layer table: the engine's built-in layers, then the project's own from 8 on.
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			// An unknown name is added as a new layer in this stub, unlike Unity, which returns -1
			// for a layer that is not defined.
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		// The nearest enabled collider whose box the ray enters within the distance; as in the engine,
		// a collider the ray starts inside of is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 dir = direction.normalized;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float? t = Enter(c.bounds, origin, dir);
				if (t.HasValue && t.Value <= distance && t.Value < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = t.Value, point = origin + dir * t.Value };
			}
			if (hitInfo.collider != null) return true;
			hitInfo = new RaycastHit();
			return false;
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return GameObject.scene.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();
		}

		static float? Enter(Bounds b, Vector3 o, Vector3 d)
		{
			float near = 0f, far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			if (Enumerable.Range(0, 3).All(i => min[i] <= origin[i] && origin[i] <= max[i])) return null;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) return null;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				near = Mathf.Max(near, t1);
				far = Mathf.Min(far, t2);
				if (near > far) return null;
			}
			return near;
		}

		internal static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}
	}
}
