/*
 * Each enable puts the heal effect one unit up at the camera's x as a camera child and plays its
 * sound; Kill reparents it to the gods container and disables it.
 */
using UnityEngine;

public class ScriptGodHeal : MonoBehaviour
{
    
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 1, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (heal)");
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
