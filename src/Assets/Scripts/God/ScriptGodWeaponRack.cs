/*
 * Places the weapon-rack effect at the camera's x as a camera child, plays its sound and clears
 * every trail, so no streak is drawn from its earlier position.
 */
using UnityEngine;

public class ScriptGodWeaponRack : MonoBehaviour
{
    public TrailRenderer[] trails;

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (weapon rack)");

        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].Clear();
        }
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
