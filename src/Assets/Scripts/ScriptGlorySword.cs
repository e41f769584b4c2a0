using UnityEngine;

/// <summary>
/// Holds paired angel and devil objects, claw and weapon sprites, a dust effect and a weapon
/// container; no logic.
/// </summary>
public class ScriptGlorySword : MonoBehaviour
{
    public GameObject angel;
    public GameObject devil;
    public SpriteRenderer clawAngel;
    public SpriteRenderer clawDevil;
    public SpriteRenderer weaponAngel;
    public SpriteRenderer weaponDevil;
    public ParticleSystem dust;
    public Transform weaponContainerTransform;
}
