/*
 * A sliced piece stays under physics for 3 seconds. It then turns off its Rigidbody2D simulation,
 * sinks at 5 units per second and destroys itself 2 units below ground.
 */
using UnityEngine;

public class ScriptSliceChild : MonoBehaviour
{
	private float time = 3f;

	private bool fall;

	private Rigidbody2D myRigidbody2D;

	private void Start()
	{
		myRigidbody2D = GetComponent<Rigidbody2D>();
	}

	private void Update()
	{
		if (fall)
		{
			base.transform.Translate(Vector3.down * Time.deltaTime * 5f);
			if (base.transform.position.y < PlayGlobal.groundY - 2f)
			{
				Object.Destroy(base.gameObject);
			}
			return;
		}
		time -= Time.deltaTime;
		if (time < 0f)
		{
			fall = true;
			myRigidbody2D.simulated = false;
		}
	}
}
