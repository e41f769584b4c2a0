/*
 * Places the horse effect one unit left of the camera's x and one unit up, attaches it to the
 * camera and plays two sounds; Kill detaches and hides it.
 */
using UnityEngine;

public class ScriptGodHorse : MonoBehaviour
{
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x - 1, 1, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("crash rock big");
        AudioManager.audioManager.Play("horse whinny", 0.5f);
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
