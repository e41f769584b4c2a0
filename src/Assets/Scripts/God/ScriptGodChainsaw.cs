/*
 * When enabled, becomes a child of the main camera at the camera's x and plays its sound; Kill
 * reparents it to GameControl's gods container and deactivates it.
 */
using UnityEngine;

public class ScriptGodChainsaw : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (chainsaw)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
