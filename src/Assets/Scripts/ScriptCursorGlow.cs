/*
 * Spins a glow sprite at 100 degrees per unscaled second, so it keeps turning while time is scaled
 * down, and shows it only in the play scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptCursorGlow : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    private void Update()
    {
        if (GameControl.control.isPlayScene == true)
        {
            spriteRenderer.enabled = true;
        }
        else
        {
            spriteRenderer.enabled = false;
        }

        transform.Rotate(Vector3.forward * Time.unscaledDeltaTime * 100);
    }
}
