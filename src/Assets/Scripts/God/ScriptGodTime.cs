/*
 * Places the time effect 0.115 left of the camera's x and one unit up as a camera child and plays
 * its sound; Kill reparents and hides it.
 */
using UnityEngine;

public class ScriptGodTime : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x - 0.115f, 1f, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (time)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
