/*
 * Gives a firework particle system a random colour and then removes its object once the system has
 * finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Kartridge.Achievements;

public class ScriptFireworksKill : MonoBehaviour {
	
	public ParticleSystem mySystem;

	void Awake () {
		var main = mySystem.main;
		// Each channel is drawn independently from 0 to 1, so every spawned firework gets its own
		// opaque colour.
		main.startColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
	}
	
	void Update () {
		// This relies on the system playing from its first frame; a system that has not started
		// yet is removed at once.
		if (!mySystem.isPlaying){
			Destroy(gameObject);
		}
	}
}
