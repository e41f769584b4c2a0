/*
 * Scrolls a mesh texture diagonally and, every quarter second, tints it one of six random colors.
 * Start sets the first tint and the sorting layer. Update then moves the offset and runs the color
 * timer.
 */
using UnityEngine;

public class ScriptDisco : MonoBehaviour {
	private MeshRenderer myRenderer;
	private float x;
	public bool reverse;
	private float colorCounter = 0.25f;

	private void Awake() {
		myRenderer = GetComponent<MeshRenderer>();
	}

	void Start () {
		// Reading renderer.material gives this renderer its own material instance, so these tint
		// changes don't spread to other objects sharing the asset.
		myRenderer.material.SetColor("_TintColor", new Color(1f, 0.2f, 0.2f, 0.5f));
		myRenderer.sortingLayerName = "fragment back";
		myRenderer.sortingOrder = 0;
	}

	void Update () {
		// The offset grows half a unit per second. Reverse only negates both axes, so the texture
		// scrolls along the opposite diagonal.
		x += Time.deltaTime / 2f;

		if (reverse) {
			myRenderer.material.mainTextureOffset = new Vector2(-x, -x);
		} else {
			myRenderer.material.mainTextureOffset = new Vector2(x, x);
		}

		colorCounter -= Time.deltaTime;
		if (colorCounter < 0f) {
			// The timer is reset to 0.25 instead of adding 0.25, so any overshoot past zero is
			// dropped.
			colorCounter = 0.25f;
			// The integer Random.Range excludes its upper bound, so this gives 0 to 5, one value
			// for each branch below. Index 0 repeats the starting red.
			int colorIndex = Random.Range(0, 6);
			if (colorIndex == 0) {
				myRenderer.material.SetColor("_TintColor", new Color(1f, 0.2f, 0.2f, 0.5f));
			} if (colorIndex == 1) {
				myRenderer.material.SetColor("_TintColor", new Color(1f, 1f, 0.2f, 0.5f));
			} if (colorIndex == 2) {
				myRenderer.material.SetColor("_TintColor", new Color(0.2f, 1f, 0.2f, 0.5f));
			} if (colorIndex == 3) {
				myRenderer.material.SetColor("_TintColor", new Color(0.2f, 0.2f, 1f, 0.5f));
			} if (colorIndex == 4) {
				myRenderer.material.SetColor("_TintColor", new Color(1f, 0.2f, 1f, 0.5f));
			} if (colorIndex == 5) {
				myRenderer.material.SetColor("_TintColor", new Color(0.2f, 1f, 1f, 0.5f));
			}
		}
	}
}
