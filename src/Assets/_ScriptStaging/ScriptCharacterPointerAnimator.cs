/*
 * Plays the world-map movement sound through the shared audio manager, presumably as an animation
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScriptCharacterPointerAnimator : MonoBehaviour {
		
	public void PlayerMovingOnWorldMap(){
		AudioManager.audioManager.Play ("player moving on world map",1,false,false,-1, 0);
	}

}
