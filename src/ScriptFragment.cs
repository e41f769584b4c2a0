/*
 * Fades out and removes a physics fragment once its rigidbody sleeps or its life runs out, and
 * plays a landing sound when it hits the object named Ground. On enable, head fragments get a
 * random eye rotation and hide their sprite; other fragments show it.
 */
using UnityEngine;

public class ScriptFragment : MonoBehaviour {

	public float life;
	public float time;	//fade out

	public MeshRenderer eyes;
	public Rigidbody2D body2D;
	public Transform transformEyes;

	public bool fadeOut;
	public bool destroyOnFade;
	public bool isHead;

	public SpriteRenderer spriteRenderer;
	public SpriteRenderer spriteRendererStroke;

	private void Awake(){

		body2D=GetComponent<Rigidbody2D>();
	}

	private void OnEnable(){
		
		if(isHead){

			transformEyes.rotation=Random.rotation;

			spriteRenderer.enabled=false;
		}
		else{

			spriteRenderer.enabled=true;
		}
	}

	private void Update(){

		if(life>0f){

			life-=Time.deltaTime;
		}

		if(!fadeOut){

			// A life of zero or less triggers the fade at once, and fadeOut latches so time is
			// reset to 1 only once.
			if(body2D.IsSleeping() || life<=0f){

				fadeOut=true;
				time=1f;
			}
		}

		if(fadeOut){
			
			// Time falls at twice frame time, so alpha goes from 1 to 0 in about half a second
			// before removal.
			time-=Time.deltaTime*2f;

			if(spriteRenderer.enabled){

				spriteRenderer.color=new Color(spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b,time);
			}

			if(time<0f){

				if(destroyOnFade){

					Destroy(gameObject);
				}else{

					gameObject.SetActive(false);
				}
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D c){

		//play a sound by searching for the name of the particle effect!

		if(c.gameObject.name=="Ground"){

			// The sound is chosen from this fragment's own name, not from the object it hit.
			if(name.Contains("Shell")){

				AudioManager.audioManager.Play("shell",1);
			}else{

				AudioManager.audioManager.Play("fall",1);
			}
		}

	}
}
