/*
 * Holds a shard's startOff flag and the angle, force, torque and backLayer values, which nothing
 * here reads; on disable a startOff shard hides its sprite.
 */
using UnityEngine;

public class ScriptShard : MonoBehaviour
{
	public bool startOff;

	public bool backLayer;

	public float angle;

	public float force;

	public float torque;

	public SpriteRenderer spriteRenderer;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void OnDisable()
	{
		if (startOff)
		{
			spriteRenderer.enabled = false;
		}
	}
}
