/*
 * Passes an animation call on to the main flick-or-eat controller so that the booger flick happens
 * on cue.
 */
using UnityEngine;

public class ScriptHandAnimator : MonoBehaviour {

	public void Flick(){
		ScriptFlickOrEatMain.M.FlickBooger ();
	}
}
