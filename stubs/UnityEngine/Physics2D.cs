// Stand-in for UnityEngine's 2D physics components (Rigidbody2D, colliders, HingeJoint2D, Collision2D): plain data, no simulation.
namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1f;
		public bool simulated = true, freezeRotation;
		public RigidbodyType2D bodyType;

		/// <summary>An impulse changes the velocity at once, a force over one physics step.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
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
