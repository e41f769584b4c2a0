	/*
	 * Pulses sprite alpha as a sine around 0.5; amplitude 0.2 swings it between 0.3 and 0.7.
	 */
	using UnityEngine;
	public class ScriptBloodFrame : MonoBehaviour
	{
		public float frequency;
		public float amplitude;
		public SpriteRenderer spriteRenderer;

		void Update()
		{
			spriteRenderer.color = new Color(1, 1, 1, 0.5f + Mathf.Sin(Time.time * frequency) * amplitude);
		}
	}
