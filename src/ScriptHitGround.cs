using UnityEngine;

public class ScriptHitGround : MonoBehaviour {

	//HIT THE GROUND AFTER A BODY IS TOO

	public ScriptEnemy scriptEnemy;

	private void OnCollisionEnter2D(Collision2D c){

		//do not allow all 3 child limbs to play the sound, just the thrown limb

		if(!scriptEnemy.limbCollided){

			if(c.gameObject.name=="Ground"){

				if(scriptEnemy.wasThrown){

					AudioManager.audioManager.Play("bone",1);	//why not
					AudioManager.audioManager.Play("thud",1);	
					AudioManager.audioManager.Play("pain",1);

					//splatter a bit of blood too to look ultra violent when thrown with force at a wall

					if(scriptEnemy.ragdollReverse){

						// A reversed ragdoll sprays blood at 180 degrees, otherwise at 0.
						ScriptMain.SM.CreateBloodEmitter(scriptEnemy.transformHeadCenter,180,false);
					}else{

						ScriptMain.SM.CreateBloodEmitter(scriptEnemy.transformHeadCenter,0,false);
					}

				}else{

					AudioManager.audioManager.Play("fall",1);	//why not
				}

				// Only ground contact sets this. Hits on other objects leave the sound available.
				scriptEnemy.limbCollided=true;
			}
		}
	}
}
