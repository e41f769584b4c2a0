using UnityEngine;

/// <summary>
/// Holds per-prop kill settings only and has no behaviour of its own.
/// </summary>
public class ScriptPhysicsProp : MonoBehaviour
{
	public bool instantKill;

	public bool lethal;

	public float killForce;
}
