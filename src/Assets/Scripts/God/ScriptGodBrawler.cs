/*
 * On enable, moves to the main camera's x at height 0 and becomes the camera's child, then plays
 * its sound; Kill moves it back under GameControl's gods container and deactivates it.
 */
using UnityEngine;

public class ScriptGodBrawler : MonoBehaviour
{

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (brawler)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
