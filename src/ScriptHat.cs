/*
 * Keeps an enemy's hat in that enemy's sorting layer, drawn one order above its eyes. It launches
 * the hat as a free physics body when the enemy is finally dead, freezing, greyed out or no longer
 * wearing it. Once loose, the hat fades after its body sleeps or leaves the camera bounds or drops
 * below y -2, then destroys itself. Disabling it also destroys it unless the app is quitting.
 */
using UnityEngine;

public class ScriptHat : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public Rigidbody2D myBody;

	public ScriptEnemy scriptEnemy;

	bool fallOffHead;

	bool fadeAway;

	float timer=1f;

	private Camera MainCamera;

	private void Awake(){

		spriteRenderer=GetComponent<SpriteRenderer>();

		myBody=GetComponent<Rigidbody2D>();

		MainCamera=Camera.main;
	}

	private void Update(){
		
		//deal with the hat and mask images
		
		if(scriptEnemy.isDeadFinal || scriptEnemy.isFreezing || !scriptEnemy.wearingHat){
			
			if(fadeAway){

				// At five times frame time, alpha drops from 1 to 0 in 0.2 seconds.
				timer-=Time.deltaTime * 5f;

				if(timer<0f){

					Destroy(gameObject);
				}else{

					spriteRenderer.color=new Color(spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b,Mathf.Lerp(0f,1f,timer));
				}
			}else if(!fallOffHead){
			
				FallOffHead();
			}
			else{
				
				//fade when sleeping or out of bounds

				if(myBody.IsSleeping() || transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1 || transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1 || transform.position.y < -2){
				
					fadeAway=true;
				}
			}
		}

		// Greying out detaches the hat even if the conditions above are all false. The fallOffHead
		// flag stops a second launch.
		if(scriptEnemy.greyedOut && !fallOffHead){

			FallOffHead();
		}

		//ensure hat is in correct layer

		if(spriteRenderer.sortingLayerName!=scriptEnemy.zLayer){

			spriteRenderer.sortingLayerName=scriptEnemy.zLayer;

		}

		if(spriteRenderer.sortingOrder!=scriptEnemy.meshRendererEyes.sortingOrder+1){

			spriteRenderer.sortingOrder=scriptEnemy.meshRendererEyes.sortingOrder+1;
		}
	}
	
	void FallOffHead(){
			
		fallOffHead=true;

		transform.parent=null;

		myBody.simulated=true;

		float tempZ;

		// A facing above 90 tilts the launch 0 to 45 degrees with negative spin; otherwise it
		// tilts -45 to 0 with positive spin. Freezing uses a fixed smaller torque and impulse.
		if(scriptEnemy.transformRotateTarget>90){

			tempZ=Random.Range(0f,45f);

			if(scriptEnemy.isFreezing){

				myBody.AddTorque(-5);

			}else{

				myBody.AddTorque(Random.Range(-10f,-8f));
			}
		}
		else{

			tempZ=Random.Range(-45f,0f);

			if(scriptEnemy.isFreezing){

				myBody.AddTorque(5);

			}else{

				myBody.AddTorque(Random.Range(8f,10f));
			}
		}
			
		// The angle is measured from vertical, so 0 degrees launches straight up and 45 gives
		// about (0.71, 0.71).
		Vector2 dir2 = new Vector2(Mathf.Sin(tempZ * Mathf.Deg2Rad),Mathf.Cos(tempZ * Mathf.Deg2Rad));

		if(scriptEnemy.isFreezing){

			myBody.AddForce(dir2 * 2,ForceMode2D.Impulse);
		}else{

			myBody.AddForce(dir2 * (Random.Range(4f,8f)),ForceMode2D.Impulse);
		}

		//do headband work

		if(spriteRenderer.sprite.name=="headband"){

			ScriptMain.SM.HeadBandEnd();
		}
	}

	void OnDisable(){

		//prevent a crash when quitting the app

		if(GameControl.control.applicationIsQuitting){

			return;
		}

		Destroy(gameObject);
	}
}
