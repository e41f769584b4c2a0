/*
 * Loads the "game control" scene asynchronously while filling a loading bar with the operation's
 * progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScriptLoading : MonoBehaviour 
{
	public Image imageLoadingBar;

	void Start () 
	{	
		StartCoroutine("GotoState");
	}


	public IEnumerator GotoState()
	{
		// The current scene's name is stored globally before the load replaces it.
		PlayGlobal.oldScene = SceneManager.GetActiveScene().name;
		AsyncOperation operation = SceneManager.LoadSceneAsync("game control");

        do
		{
			// The bar is updated every frame until the load reports done.
			imageLoadingBar.fillAmount = operation.progress;
			yield return null;
		}
        while (!operation.isDone);
	}
}
