	/*
	 * Holds three boost sprites and a renderer; the class has no behaviour of its own.
	 */
	using UnityEngine;
	public class ScriptBoost : MonoBehaviour
	{
		public Sprite imageSpeedBoost;
		public Sprite imageHealthBoost;
		public Sprite imageSpeedDrop;
		public SpriteRenderer spriteRenderer;
	}
