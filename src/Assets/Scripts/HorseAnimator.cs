/*
 * Plays the named clip through the shared audio manager whenever Audio is called.
 */
using UnityEngine;

public class ScriptHorseAnimator : MonoBehaviour
{
    public void Audio(string clip)
    {
        AudioManager.audioManager.Play(clip);
    }
}
