/*
 * Shows the sprite at index combo, which must be within the array, in red, and mirrors it on x
 * when the object is right of x.
 */
using UnityEngine;

public class ScriptSliceMan : MonoBehaviour
{
	public Sprite[] sprite;

	public SpriteRenderer spriteRenderer;

	public void Setup(float x, int combo)
	{
		spriteRenderer.sprite = sprite[combo];
		spriteRenderer.color = Color.red;
		if (base.transform.position.x > x)
		{
			base.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
	}
}
