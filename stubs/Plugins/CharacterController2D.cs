// Stand-in for Prime31's CharacterController2D: moves a box by x then by y, stopping it flush against solid colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		const float Epsilon = 1e-4f;
		public float skinWidth = 0.02f;
		public int totalHorizontalRays = 8;
		public bool ignoreOneWayPlatformsThisFrame;
		public bool isGrounded { get; private set; }
		public Vector3 velocity;
		float verticalDistanceBetweenRays;

		public void recalculateDistanceBetweenRays()
		{
			float height = GetComponent<BoxCollider2D>().bounds.size.y - 2 * skinWidth;
			verticalDistanceBetweenRays = height / (totalHorizontalRays - 1);
		}

		public void move(Vector3 deltaMovement)
		{
			var box = GetComponent<BoxCollider2D>();
			Vector3 start = transform.position;
			// Every non-trigger collider is solid from all sides. Unlike Prime31's controller
			// there are no layer masks, slopes or one-way platforms, so
			// ignoreOneWayPlatformsThisFrame is only cleared.
			List<Bounds> solids = Host.LiveColliders().Where(c => !c.isTrigger && c.gameObject != gameObject).Select(c => c.bounds).ToList();
			bool hit = false;
			float dx = Clamp(box.bounds, solids, deltaMovement.x, 0, ref hit);
			transform.position += new Vector3(dx, 0, 0);
			hit = false;
			float dy = Clamp(box.bounds, solids, deltaMovement.y, 1, ref hit);
			transform.position += new Vector3(0, dy, 0);
			isGrounded = hit && deltaMovement.y < 0;
			velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			ignoreOneWayPlatformsThisFrame = false;
		}

		static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : v.y; }

		// the move d along the axis, cut short at the nearest solid ahead that overlaps the box strictly on the other axis
		static float Clamp(Bounds me, List<Bounds> solids, float d, int axis, ref bool hit)
		{
			int other = 1 - axis;
			foreach (Bounds b in solids)
			{
				if (Axis(me.min, other) >= Axis(b.max, other) - Epsilon || Axis(b.min, other) >= Axis(me.max, other) - Epsilon) continue;
				if (d > 0 && Axis(b.min, axis) >= Axis(me.max, axis) - Epsilon)
				{
					float gap = Math.Max(Axis(b.min, axis) - Axis(me.max, axis), 0);
					if (gap <= d) { d = gap; hit = true; }
				}
				else if (d < 0 && Axis(b.max, axis) <= Axis(me.min, axis) + Epsilon)
				{
					float gap = Math.Min(Axis(b.max, axis) - Axis(me.min, axis), 0);
					if (gap >= d) { d = gap; hit = true; }
				}
			}
			return d;
		}
	}
}
