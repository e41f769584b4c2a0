using UnityEngine;

/// <summary>
/// Only exposes an Animator reference; it has no logic of its own.
/// </summary>
public class ScriptBoss : MonoBehaviour
{
    public Animator animator;
}
