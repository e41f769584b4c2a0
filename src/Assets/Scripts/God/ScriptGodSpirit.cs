/*
 * Places the spirit effect at the camera's x as a camera child; its sound plays only when Sound is
 * called, not on enable, and Kill reparents and hides it.
 */
using UnityEngine;

public class ScriptGodSpirit : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.parent = Camera.main.transform;
    }

    public void Sound()
    {
        AudioManager.audioManager.Play("god (spirit)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
