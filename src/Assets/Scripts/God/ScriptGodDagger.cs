/*
 * When enabled, moves to the camera's x at height 1.1, turns 180 degrees about y if the player's
 * rotate target is above 90, follows the camera and plays its sound; Kill returns it to the gods
 * container and deactivates it.
 */
using UnityEngine;

public class ScriptGodDagger : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 1.1f, 0);
        if (ScriptMain.SM.player.transformRotateTarget > 90f)
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (dagger)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
