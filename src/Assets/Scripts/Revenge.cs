/*
 * Plays the configured sound on enable and pins itself to the camera's x at height zero every
 * LateUpdate; Kill reparents it under the effects container and hides it.
 */
using UnityEngine;

public class ScriptRevenge : MonoBehaviour
{
    public string sound;

    void OnEnable()
    {
        AudioManager.audioManager.Play(sound);
    }

    void LateUpdate()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
    }

    public void Kill()
    {
        transform.parent = ScriptMain.SM.transformEffects;
        gameObject.SetActive(false);
    }
}
