/*
 * Hides its game object five seconds after each enable by counting down every frame.
 */
using UnityEngine;

public class ScriptFlameThrower : MonoBehaviour {

	private float timer;

	private void OnEnable(){

		timer=5f;
	}

	private void Update () {

		timer-=Time.deltaTime;

		if(timer<0f){ 

			gameObject.SetActive(false);
		}
	}
}
