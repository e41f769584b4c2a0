/*
 * Only holds two line renderers and two particle systems; no logic.
 */
using UnityEngine;

public class ScriptBeamBattleLaser : MonoBehaviour
{
    public LineRenderer line1;
    public LineRenderer line2;
    public ParticleSystem system1;
    public ParticleSystem system2;
}
