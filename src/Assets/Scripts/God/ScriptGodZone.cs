/*
 * Places the zone effect 0.238 left of the camera's x and 1.178 up as a camera child and plays its
 * sound; Kill reparents and hides it.
 */
using UnityEngine;

public class ScriptGodZone : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x - 0.238f, 1.178f, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (zone)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
