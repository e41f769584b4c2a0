/*
 * Picks one of three grass sprites, takes its color and wind from the current theme, and then
 * sways it with Perlin noise. Its x wraps inside a 14.4-unit band that moves opposite to the
 * camera.
 */
using UnityEngine;

public class ScriptGrass : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	private float A;
	private float B;
	private float startingX;

	Camera MainCamera;

	private void Awake()
    {
		MainCamera = Camera.main;
    }

    void Start () {
		spriteRenderer.sprite = ScriptMain.SM.spriteGrass[Random.Range(0, 3)];
		spriteRenderer.color = GameControl.control.themeStats[(int)ScriptMain.SM.themeSet[ScriptMain.SM.theme].theme].grassStats.color;
		// More wind pulls A toward 0.1 and B toward 50. Time is divided by A, so a smaller A sways
		// faster, and B scales the tilt in degrees. For example, wind 0.5 gives A = 0.55 and B =
		// 27.5.
		A = Mathf.Lerp(1f, 0.1f, GameControl.control.themeStats[(int)ScriptMain.SM.themeSet[ScriptMain.SM.theme].theme].grassStats.wind);
		B = Mathf.Lerp(5f, 50f, GameControl.control.themeStats[(int)ScriptMain.SM.themeSet[ScriptMain.SM.theme].theme].grassStats.wind);
		// Adding half the band here cancels the minus 7.2 below, so at camera x 0 the grass stays
		// at its placed x.
		startingX = transform.localPosition.x + 7.2f;
	}

	void Update () {
		// Adding world x to the noise input keeps neighbouring blades from swaying in step.
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.Abs(Mathf.PerlinNoise(Time.time / A + transform.position.x, 0f) * B));
		// Repeat keeps the value in [0, 14.4), so the result falls in [-7.2, 7.2). For example,
		// startingX 7.2 with the camera at 10 gives Repeat(-2.8, 14.4) = 11.6, which becomes 4.4.
		transform.localPosition = new Vector3(Mathf.Repeat(-MainCamera.transform.position.x + startingX, 14.4f) - 7.2f, transform.localPosition.y, transform.localPosition.z);
	}
}
