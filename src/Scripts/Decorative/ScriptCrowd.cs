/*
 * Plays the cheer sound each time the object is enabled; Kill hides it again.
 */
using UnityEngine;
using Rewired;

public class ScriptCrowd : MonoBehaviour
{
    private void OnEnable()
    {
        AudioManager.audioManager.Play("cheer");
    }
    public void Kill()
    {
        gameObject.SetActive(false);
    }
}
