// Stand-in for the Unity engine (UnityEngine): 2D colliders, rigidbodies, casts and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Live { get { return Alive && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(s, offset), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
			}
		}
	}

	// Moves by its velocity under gravity; there is no collision response.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool fixedAngle;
		public void AddForce(Vector2 force) { velocity += force * (Time.deltaTime / mass); }
		internal void Step(float dt)
		{
			velocity += new Vector2(0, -9.81f) * (gravityScale * dt);
			if (velocity.x != 0 || velocity.y != 0) transform.position += (Vector3)(velocity * dt);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D
	{
		/// <summary>
		/// No layer mask is applied, so colliders on the Ignore Raycast layer are hit too, unlike
		/// Unity's default raycast mask.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Cast(origin, direction.normalized, distance);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			Vector2 d = end - start;
			return Cast(start, d.normalized, d.magnitude);
		}

		// nearest collider that the segment meets, triggers too (Unity's default)
		static RaycastHit2D Cast(Vector2 o, Vector2 d, float length)
		{
			var hit = new RaycastHit2D { distance = float.MaxValue };
			foreach (Collider2D c in Host.LiveColliders())
			{
				Bounds b = c.bounds;
				float enter = 0, exit = length;
				if (!Slab(o.x, d.x, b.min.x, b.max.x, ref enter, ref exit) || !Slab(o.y, d.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
				if (enter < hit.distance) hit = new RaycastHit2D { collider = c, distance = enter };
			}
			return hit;
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}

		internal static bool Touch(Bounds a, Bounds b)
		{
			const float e = 1e-4f;
			return a.min.x <= b.max.x + e && b.min.x <= a.max.x + e && a.min.y <= b.max.y + e && b.min.y <= a.max.y + e;
		}
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		/// <summary>
		/// An unknown name is appended and its new index returned, unlike Unity, which returns -1
		/// for a name with no layer.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}
}
