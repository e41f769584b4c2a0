/*
 * Flickers a UI image's alpha with Perlin noise, starting at a random sample point that advances
 * by Time.time every frame, so the flicker speeds up over time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptShimmer : MonoBehaviour
{
	public Image image;

	public float glowNoise;

	private void Start()
	{
		glowNoise = Random.Range(0f, 100f);
	}

	private void Update()
	{
		glowNoise += Time.time;
		image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.PerlinNoise(glowNoise, 0f));
	}
}
