/*
 * Boot scene logic that picks the next scene. When a play load is pending it goes to "play".
 * Otherwise, if the "not a story" preference key is already saved, it sets up the door transition
 * and goes to the title. On a first launch it saves that key and loads the "not a story" scene, so
 * that scene is only reached while the key is absent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TwitchChatter;
using Steamworks;
using Kartridge.Achievements;

public class ScriptSceneGameControl : MonoBehaviour {
	
	void Start () {
		
		// The current scene name is stored before any load so that later code can tell where it
		// came from.
		PlayGlobal.oldScene = SceneManager.GetActiveScene().name;
		if (GameControl.control.loadingToPlay){
			GameControl.control.isPlayScene = true;
			SceneManager.LoadSceneAsync("play");
		} else if (PlayerPrefs.HasKey("not a story")){
			GameControl.control.doorLeft.SetActive(true);
			GameControl.control.doorRight.SetActive(true);
			// Both doors are placed at plus and minus 320 on x, and the one-second timer then lets
			// the controller open them over the title.
			GameControl.control.rectDoorLeft.anchoredPosition = new Vector2(-320,GameControl.control.rectDoorLeft.anchoredPosition.y);
			GameControl.control.rectDoorRight.anchoredPosition = new Vector2(320,GameControl.control.rectDoorRight.anchoredPosition.y);
			GameControl.control.openDoorsTimer = 1f;
			SceneManager.LoadSceneAsync("title");
		} else {
			PlayerPrefs.SetInt("not a story",1);
			SceneManager.LoadSceneAsync("not a story");
		}
		
	}

}
