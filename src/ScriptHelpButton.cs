/*
 * Hides the help button while its side's bar sprite is exactly the player bar colour, and shows it
 * otherwise. Left selects the left bar; otherwise the right bar is checked.
 */
using UnityEngine;

public class ScriptHelpButton : MonoBehaviour {

	public bool left;
	public SpriteRenderer spriteRenderer;


	void Update () {

		//make invisible while disabled bar

		if(left){

			if(ScriptMain.SM.scriptBar.spriteRendererBarLeft.color==ScriptMain.SM.scriptPlayStats.playerBarColor){

				spriteRenderer.enabled=false;
			}
			else{

				spriteRenderer.enabled=true;
			}
		}
		else{

			if(ScriptMain.SM.scriptBar.spriteRendererBarRite.color==ScriptMain.SM.scriptPlayStats.playerBarColor){

				spriteRenderer.enabled=false;
			}
			else{

				spriteRenderer.enabled=true;
			}
		}

		
	}
}
