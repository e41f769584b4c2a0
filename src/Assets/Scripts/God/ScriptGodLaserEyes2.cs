/*
 * Blinks the sprite by toggling its renderer every 0.025 seconds of unscaled time, so the flicker
 * keeps running even when Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class ScriptLaserFlash : MonoBehaviour
{
    public Animator animator;
    public SpriteRenderer spriteRenderer;

    bool show;
    float timer = 0.025f;

    void Update()
    {
        timer -= Time.unscaledDeltaTime;
        if (timer < 0f)
        {
            timer = 0.025f;
            show = !show;
        }

        if (show)
        {
            spriteRenderer.enabled = true;
        }
        else
        {
            spriteRenderer.enabled = false;
        }
    }
}
