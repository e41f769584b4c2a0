using UnityEngine;

/// <summary>
/// Only holds a flakes particle system and frost and ice objects.
/// </summary>
public class ScriptSnowStorm : MonoBehaviour {

	public ParticleSystem flakes;
	public GameObject frost;
	public GameObject ice;
}
