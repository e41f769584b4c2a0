/*
 * Kill destroys the whole object instead of deactivating it.
 */
using UnityEngine;

public class ScriptParty : MonoBehaviour {
	public void Kill () {
		Destroy(gameObject);
	}
}
