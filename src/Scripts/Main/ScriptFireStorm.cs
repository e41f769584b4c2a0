using UnityEngine;

/// <summary>
/// Only holds a fire object and a sparks particle system; no logic.
/// </summary>
public class ScriptFireStorm : MonoBehaviour {

	public GameObject fire;
	public ParticleSystem sparks;
}
