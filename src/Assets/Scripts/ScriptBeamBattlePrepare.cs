using UnityEngine;

/// <summary>
/// Only holds references to two particle systems; no logic of its own.
/// </summary>
public class ScriptBeamBattlePrepare : MonoBehaviour
{
    public ParticleSystem system1;
    public ParticleSystem system2;
}
