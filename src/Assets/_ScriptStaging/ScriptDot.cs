/*
 * Records the dot's starting anchored position so that other code can return it there later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptDot : MonoBehaviour {
	public Image image;
	public RectTransform rectTransform;
	public Vector2 originalPosition;
	
	void Awake(){
		// Awake runs before any Start, so the stored position is the layout position and not one
		// changed at runtime.
		originalPosition = rectTransform.anchoredPosition;
	}
}
