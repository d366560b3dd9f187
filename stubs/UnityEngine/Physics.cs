// Stand-in for the Unity engine: 2D bodies and colliders. Not a physics engine: a free body moves by
// velocity x dt each fixed step, and contacts are handed in by the host.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePosition = 3 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public RigidbodyConstraints2D constraints;
		public bool freezeRotation;

		/// <summary>A body held against a surface is not moved by impulses.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			Collider2D col = GetComponent<Collider2D>();
			if (col != null && col.touchingLayers != 0) return;
			velocity += force / mass;
		}

		/// <summary>One fixed step: a moving body leaves the surface it touched.</summary>
		internal void Step(float dt)
		{
			if ((constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition) return;
			if (velocity.x == 0f && velocity.y == 0f) return;
			Collider2D col = GetComponent<Collider2D>();
			if (col != null) col.touchingLayers = 0;
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Host setting: the layers this collider is in contact with, as a bit mask.</summary>
		public int touchingLayers;
		public bool IsTouchingLayers(int layerMask = -1) => (touchingLayers & layerMask) != 0;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public void SetPath(int index, Vector2[] path) { points = (Vector2[])path.Clone(); }
		public Vector2[] GetPath(int index) => (Vector2[])points.Clone();
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
		public ContactPoint2D(Vector2 point, Vector2 normal) { this.point = point; this.normal = normal; }
	}

	/// <summary>Made by the host for OnCollisionEnter2D.</summary>
	public class Collision2D
	{
		public Collider2D collider { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }
		public Collision2D(Collider2D collider, Vector2 relativeVelocity, ContactPoint2D[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}
}
