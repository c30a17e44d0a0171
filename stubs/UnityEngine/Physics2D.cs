// Stand-in for the Unity engine: 2D ray casts and overlaps against the colliders' boxes and circles, and layer masks.
using System;

namespace UnityEngine
{
	public static class Physics2D
	{
		/// <summary>
		/// Fixed and read-only here. Unity's gravity can be set and starts at this same value.
		/// </summary>
		public static Vector2 gravity { get { return new Vector2(0f, -9.81f); } }

		// The nearest hit among the active colliders on the mask's layers, triggers included. A ray that
		// starts inside a collider hits it at distance 0, as Unity's default "queries start in colliders".
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// Only this four-argument form exists. Unity also offers overloads that leave out the
			// distance and the layer mask.
			RaycastHit2D nearest = default(RaycastHit2D);
			Vector2 unit = direction.normalized;
			foreach (Collider2D collider in Engine.Running<Collider2D>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) != 0
					&& Cast(collider.WorldShape(), origin, unit, out float hitDistance, out Vector2 normal)
					&& hitDistance <= distance && (!nearest || hitDistance < nearest.distance))
				{
					nearest = new RaycastHit2D(collider, origin + unit * hitDistance, normal, hitDistance);
				}
			}
			return nearest;
		}

		// A collider in world space: an axis-aligned box, or a circle whose radius is half.x.
		internal struct Shape
		{
			internal Vector2 center;
			internal Vector2 half;
			internal bool circle;
		}

		internal static bool Overlap(Shape a, Shape b)
		{
			if (a.circle && b.circle)
			{
				return (a.center - b.center).sqrMagnitude < (a.half.x + b.half.x) * (a.half.x + b.half.x);
			}
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b;
				Shape box = a.circle ? b : a;
				Vector2 nearest = new Vector2(
					Math.Clamp(circle.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
					Math.Clamp(circle.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
				return (nearest - circle.center).sqrMagnitude < circle.half.x * circle.half.x;
			}
			return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
		}

		static bool Cast(Shape shape, Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = -direction;
			if (shape.circle)
			{
				Vector2 offset = origin - shape.center;
				float outside = offset.sqrMagnitude - shape.half.x * shape.half.x;
				if (outside <= 0f)
				{
					return true;
				}
				float along = offset.x * direction.x + offset.y * direction.y;
				float discriminant = along * along - outside;
				if (along > 0f || discriminant < 0f)
				{
					return false;
				}
				distance = -along - MathF.Sqrt(discriminant);
				normal = (offset + direction * distance).normalized;
				return true;
			}
			// The slabs of the box: the ray is inside both between the last entry and the first exit.
			float exit = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float start = axis == 0 ? origin.x - shape.center.x : origin.y - shape.center.y;
				float step = axis == 0 ? direction.x : direction.y;
				float half = axis == 0 ? shape.half.x : shape.half.y;
				if (Math.Abs(step) < 1e-9f)
				{
					if (Math.Abs(start) > half)
					{
						return false;
					}
					continue;
				}
				float near = (-Math.Sign(step) * half - start) / step;
				if (near > distance)
				{
					distance = near;
					normal = axis == 0 ? new Vector2(-Math.Sign(step), 0f) : new Vector2(0f, -Math.Sign(step));
				}
				exit = Math.Min(exit, (Math.Sign(step) * half - start) / step);
			}
			return distance <= exit;
		}
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
		{
			this.collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Collider2D collider { get; }
		public Vector2 point { get; }
		public Vector2 normal { get; }
		public float distance { get; }
		/// <summary>
		/// Always the collider's Transform here. Unity gives the Transform of the attached
		/// Rigidbody2D when there is one.
		/// </summary>
		public Transform transform { get { return collider ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		// The layers the scenes use, after Unity's built-in ones.
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ground", "Player 01", "Player 02", "Enemy", "Platform", "", "Destructible", "Trap"
		};

		public int value { get; set; }

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] : "";
		}
	}
}
