// Stand-in for UnityEngine's 2D physics (Rigidbody2D, colliders, HingeJoint2D, Collision2D), plain: each physics step
// bodies move with their velocity (and gravity when dynamic), and colliders that begin to overlap, one of them with a body,
// raise OnTriggerEnter2D (when one is a trigger) or OnCollisionEnter2D (when one body is dynamic) once; no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each step moves the simulated bodies on active objects, then tests every pair of enabled
	/// colliders by axis-aligned bounds, so circles act as squares. A pair that touched in the
	/// previous step raises nothing again, and no exit or stay messages exist, unlike Unity.
	/// </summary>
	static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Joins the engine's physics step (once a run: the engine forgets it on reset).</summary>
		internal static void Join()
		{
			StandIn.Engine.PhysicsStep -= Step;
			StandIn.Engine.PhysicsStep += Step;
		}

		static void Step()
		{
			List<GameObject> live = StandIn.Engine.SceneObjects().Where(go => go.activeInHierarchy).ToList();
			foreach (Rigidbody2D rb in live.SelectMany(go => go.GetComponents<Rigidbody2D>()).Where(rb => rb.simulated))
			{
				if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * Time.fixedDeltaTime;
				rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
				if (!rb.freezeRotation) rb.transform.Rotate(0f, 0f, rb.angularVelocity * Time.fixedDeltaTime);
			}
			Collider2D[] colliders = live.SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.gameObject.GetComponentInParent<Rigidbody2D>(), rb = b.gameObject.GetComponentInParent<Rigidbody2D>();
					if ((ra == null && rb == null) || ra == rb || !Overlap(a.bounds, b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
					else if (ra?.bodyType == RigidbodyType2D.Dynamic || rb?.bodyType == RigidbodyType2D.Dynamic)
					{
						a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
						b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
					}
				}
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
	}

	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1f;
		public bool simulated = true, freezeRotation;
		public RigidbodyType2D bodyType;

		public Rigidbody2D() { Physics2D.Join(); }

		/// <summary>An impulse changes the velocity at once, a force over one physics step.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// Mass is ignored: Unity divides a force by the body's mass, this stub does not.
			velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
		public bool IsSleeping() => velocity == Vector2.zero && angularVelocity == 0f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 LocalSize => Vector2.zero;

		public Collider2D() { Physics2D.Join(); }

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector2 size = LocalSize;
				return new Bounds(transform.TransformPoint(offset), new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalSize => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);
	}

	/// <summary>
	/// Polygon and capsule colliders have zero size here, so their bounds shrink to a point at the
	/// offset, unlike Unity's real shapes.
	/// </summary>
	public class PolygonCollider2D : Collider2D {}
	public class CapsuleCollider2D : Collider2D {}

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointAngleLimits2D limits;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}
}
