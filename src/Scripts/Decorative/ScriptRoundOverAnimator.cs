/*
 * Public sound hooks for a round-over animation; StarAudio5 adds the power sound on top of dagger
 * stars.
 */
using UnityEngine;

public class ScriptRoundOverAnimator : MonoBehaviour
{
    public void StarAudio()
    {
        AudioManager.audioManager.Play("dagger stars");
    }
    public void StarAudio5()
    {
        AudioManager.audioManager.Play("dagger stars");
        AudioManager.audioManager.Play("power");
    }
    public void DelayedStrike()
    {
        AudioManager.audioManager.Play("delayed strike");
    }
}
