/*
 * Plays the logo entrance sound whenever LogoTitlescreenEnter is called.
 */
using UnityEngine;

public class ScriptTitleAnimator : MonoBehaviour {
    public void LogoTitlescreenEnter() {
        AudioManager.audioManager.Play("logo titlescreen enter");
    }
}
