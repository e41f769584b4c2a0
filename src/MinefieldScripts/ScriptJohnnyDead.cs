/*
 * When spawned, flings each listed rigidbody away from this object's position, scaled by distance,
 * and gives each a random spin.
 */
using UnityEngine;

public class ScriptJohnnyDead : MonoBehaviour 
{
	public Rigidbody2D[] rigidbodies;

	void Start()
	{
		for (int a = 0; a < rigidbodies.Length; a++)
		{
			rigidbodies[a].AddForce((rigidbodies[a].transform.position - transform.position) * 25f, ForceMode2D.Impulse);
			rigidbodies[a].AddTorque(Random.Range(-5f, 5f), ForceMode2D.Impulse);
		}
	}
}
