// Stand-in for the engine's physics, enough for a 2D grid: box and sphere colliders with world boxes,
// trigger events for overlapping pairs, Raycast and OverlapSphere.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

		internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal bool Live { get { return enabledValue && !destroyed && go.activeInHierarchy && !go.isAsset; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = min * -1f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 p = transform.TransformPoint(corner);
				min = Physics.Min(min, p);
				max = Physics.Max(max, p);
			}
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
		internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }
		static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Collider[] All()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToArray();
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		/// <summary>Each frame: OnTriggerEnter to both sides of a pair that starts to overlap, OnTriggerStay after.</summary>
		internal static void Step()
		{
			// Any two overlapping live colliders on different objects get messages, unlike Unity,
			// which needs a trigger and a Rigidbody in the pair and also sends OnTriggerExit when
			// a pair separates.
			Collider[] all = All();
			var boxes = new (Vector3 min, Vector3 max)[all.Length];
			for (int i = 0; i < all.Length; i++) all[i].WorldBox(out boxes[i].min, out boxes[i].max);
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(Collider, Collider, string)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					if (all[i].go == all[j].go || !Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max)) continue;
					var pair = (all[i], all[j]);
					now.Add(pair);
					events.Add((all[i], all[j], touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			touching = now;
			foreach (var (a, b, message) in events)
			{
				if (a.Live && b.Live) Engine.Dispatch(a.go, message, b, true);
				if (a.Live && b.Live) Engine.Dispatch(b.go, message, a, true);
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				c.WorldBox(out Vector3 min, out Vector3 max);
				if (RayBox(ray, min, max, out float d) && d <= distance && d < hit.distance)
					hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
			}
			return hit.collider != null;
		}

		static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float dist)
		{
			// A ray that starts inside a box hits it at distance 0, unlike Unity, which ignores
			// colliders that contain the ray's origin.
			float tmin = 0, tmax = float.MaxValue;
			dist = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < Axis(min, axis) || o > Axis(max, axis)) return false;
					continue;
				}
				float t1 = (Axis(min, axis) - o) / d, t2 = (Axis(max, axis) - o) / d;
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var list = new List<Collider>();
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				// The sphere is tested against the world-aligned box, so a rotated box reaches
				// further than in Unity, which tests the real shape.
				c.WorldBox(out Vector3 min, out Vector3 max);
				Vector3 nearest = Physics.Min(Physics.Max(position, min), max);
				if ((nearest - position).magnitude <= radius) list.Add(c);
			}
			return list.ToArray();
		}
	}
}
