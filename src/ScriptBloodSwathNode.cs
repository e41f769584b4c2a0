	/*
	 * Moves one blood trail node like a projectile: it starts at the emitter's pose and speed,
	 * travels along its local right axis, and falls with gravity that grows by 35 each second. At
	 * groundY it is held on the ground and its speed decays to a quarter per second.
	 */
	using UnityEngine;
	public class ScriptBloodSwathNode : MonoBehaviour
	{
		public Transform bloodEmitter;
		public float life;
		public float gravity;
		public float velocity;
		public ScriptBloodSwath scriptBloodSwath;

		void OnEnable()
		{
			life = 1000;
			gravity = 0;
			transform.position = bloodEmitter.position;
			transform.rotation = bloodEmitter.rotation;
			velocity = scriptBloodSwath.velocity;
		}

		void Update()
		{
			transform.Translate(Vector3.right * Time.deltaTime * velocity);
			transform.Translate(Vector3.down * Time.deltaTime * gravity, Space.World);
			gravity += Time.deltaTime * 35;
			life -= Time.deltaTime;
			if (transform.position.y < PlayGlobal.groundY)
			{
				velocity *= Mathf.Pow(0.25f, Time.deltaTime);
				transform.position = new Vector3(transform.position.x, PlayGlobal.groundY);
			}
		}
	}
