	/*
	 * Moves a blood emitter toward a followed transform and disables itself after two seconds or
	 * once the target is null or inactive. Awake moves its swath under the shared blood emitter
	 * pool and deactivates it.
	 */
	using UnityEngine;
	public class ScriptBloodEmitter : MonoBehaviour
	{
		public bool saliva;
		public float angle;
		public LineRenderer lineRenderer;
		public GameObject swath;
		public GameObject distance;
		public ScriptBloodSwath scriptBloodSwath;
		public Transform followTarget;
		public Transform transformTime;
		public ParticleSystem timeBig;
		public ParticleSystem timeSmall;
		public ParticleSystem timeSub;
		float timer;

		void Awake()
		{
			swath.transform.parent = ScriptMain.SM.transformBloodEmitterPool.transform;
			swath.SetActive(false);
		}

		void OnEnable()
		{
			// Resetting the timer here gives each reuse from the pool a fresh two seconds.
			timer = 2;
		}

		void Update()
		{
			timer -= Time.deltaTime;

			if (timer < 0 || followTarget == null || followTarget.gameObject.activeInHierarchy == false)
			{
				gameObject.SetActive(false);
			}
		}

		void LateUpdate()
		{
			if (followTarget != null)
			{
				Vector3 pos = followTarget.position;
				// Aims at the target rotation offset by angle degrees about the back axis. It
				// turns at 250 degrees and moves at 10 units per second of unscaled time, so it
				// keeps following during slow motion.
				Quaternion rot = followTarget.rotation * Quaternion.Euler(Vector3.back * angle);

				transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, Time.unscaledDeltaTime * 250);
				transform.position = Vector3.MoveTowards(transform.position, pos, Time.unscaledDeltaTime * 10f);
			}
		}

	}
