/*
 * Public hook that plays the footstep clip through the minefield controller.
 */
using UnityEngine;

public class ScriptJohnnyAnimator : MonoBehaviour
{
	public void PlayFootStep()
	{
		ScriptMinefieldMain.M.PlaySound(ScriptMinefieldMain.M.clipFootstep);
	}
}
