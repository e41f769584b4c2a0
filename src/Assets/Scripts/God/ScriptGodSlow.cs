/*
 * Places the slow effect at the camera's x as a camera child and plays its sound; Saliva sprays
 * four blood emitters from transformBody, and Kill reparents and hides it.
 */
using UnityEngine;

using static ScriptMain;

public class ScriptGodSlow : MonoBehaviour
{
    public Transform transformBody;

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (slow)");
    }

    public void Saliva()
    {
        // Angles -45, -67, -113 and -135 form two pairs that each average -90, so the spray fans
        // evenly around -90.
        SM.CreateBloodEmitter(transformBody, -45f, true, false, true);
        SM.CreateBloodEmitter(transformBody, -135f, true, false, true);
        SM.CreateBloodEmitter(transformBody, -67f, true, false, true);
        SM.CreateBloodEmitter(transformBody, -113f, true, false, true);
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
