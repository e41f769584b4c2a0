/*
 * Places the grey-out effect one unit up at the camera's x, attaches it to the camera and plays
 * its sound on each enable; Kill detaches and hides it.
 */
using UnityEngine;

public class ScriptGodGreyOut : MonoBehaviour
{
    public Animator animator;

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 1, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (grey out)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
