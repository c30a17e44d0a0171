// Stand-in for the Unity engine: 2D colliders (a box, a circle, a polygon taken by its bounds) and a plain rigidbody.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }

		public Bounds bounds
		{
			get
			{
				Physics2D.Shape shape = WorldShape();
				return new Bounds(shape.center, shape.half * 2f);
			}
		}

		// The collider's box before the transform: its centre and size.
		internal virtual void LocalBox(out Vector2 center, out Vector2 size)
		{
			center = offset;
			size = Vector2.zero;
		}

		// Scaled, rotated and moved by the transform; a rotated box is taken by the box around it.
		internal Physics2D.Shape WorldShape()
		{
			LocalBox(out Vector2 center, out Vector2 size);
			Vector3 scale = transform.lossyScale;
			Quaternion rotation = transform.rotation;
			Physics2D.Shape shape = new Physics2D.Shape();
			shape.center = transform.position + rotation * new Vector3(center.x * scale.x, center.y * scale.y, 0f);
			float width = Math.Abs(size.x * scale.x) / 2f;
			float height = Math.Abs(size.y * scale.y) / 2f;
			if (this is CircleCollider2D)
			{
				float radius = size.x / 2f * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
				shape.half = new Vector2(radius, radius);
				shape.circle = true;
			}
			else
			{
				Vector3 right = rotation * Vector3.right;
				Vector3 up = rotation * Vector3.up;
				shape.half = new Vector2(Math.Abs(right.x) * width + Math.Abs(up.x) * height, Math.Abs(right.y) * width + Math.Abs(up.y) * height);
			}
			return shape;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override void LocalBox(out Vector2 center, out Vector2 size)
		{
			center = offset;
			size = this.size;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox(out Vector2 center, out Vector2 size)
		{
			center = offset;
			size = new Vector2(radius * 2f, radius * 2f);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override void LocalBox(out Vector2 center, out Vector2 size)
		{
			Vector2 min = points[0];
			Vector2 max = points[0];
			foreach (Vector2 point in points)
			{
				min = new Vector2(Math.Min(min.x, point.x), Math.Min(min.y, point.y));
				max = new Vector2(Math.Max(max.x, point.x), Math.Max(max.y, point.y));
			}
			center = offset + (min + max) / 2f;
			size = max - min;
		}
	}

	// Falls with gravity and turns; it meets nothing.
	public class Rigidbody2D : Component
	{
		float angularVelocity;

		public Vector2 velocity { get; set; }

		public void AddTorque(float torque)
		{
			// Adds the torque straight to the spin, in degrees per second, with no inertia or time
			// step, unlike Unity's force mode.
			angularVelocity += torque;
		}

		public void SetRotation(float angle)
		{
			// Turns the transform at once, where Unity applies the angle at the next physics step.
			transform.rotation = Quaternion.Euler(0f, 0f, angle);
		}

		internal void Move(float deltaTime)
		{
			// Gravity always acts in full here, with no gravity scale or drag to change it as on
			// Unity's body.
			velocity += Physics2D.gravity * deltaTime;
			transform.position += (Vector3)(velocity * deltaTime);
			transform.Rotate(Vector3.forward, angularVelocity * deltaTime, Space.World);
		}
	}
}
