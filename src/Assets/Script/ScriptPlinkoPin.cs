/*
 * Gives each plinko pin the board's current pin sprite when it spawns, and reacts to every ball
 * collision. Each hit plays the pin's "on" animation, flashes the board light in a random colour,
 * plays a bounce sound and lowers the board's shield counter. When the counter reaches zero, the
 * pin grants the shield, shows a cyan message, clears all pins and starts the board's light flash.
 * All board state is reached through ScriptPlinkoMain.SPM.
 */
using System;
using UnityEngine;

public class ScriptPlinkoPin : MonoBehaviour
{
    public Animator animator;

    public SpriteRenderer rendererPin;
    public SpriteRenderer rendererHighlight;

    /// <summary>
    /// Pins are spawned by SetTheme after it chooses spritePin, so both renderers get that theme's
    /// sprite.
    /// </summary>
    void Awake()
    {
        rendererPin.sprite = ScriptPlinkoMain.SPM.spritePin;
        rendererHighlight.sprite = ScriptPlinkoMain.SPM.spritePin;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        animator.Play("on", 0, 0);

        int num = UnityEngine.Random.Range(0, 6);

        if (num == 0)
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (red)", 0, 0);
        }
        else if (num == 1)
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (orange)", 0, 0);
        }
        else if (num == 2)
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (yellow)", 0, 0);
        }
        else if (num == 3)
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (green)", 0, 0);
        }
        else if (num == 4)
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (blue)", 0, 0);
        }
        else
        {
            ScriptPlinkoMain.SPM.animatorLight.Play("light (purple)", 0, 0);
        }

        AudioManager.audioManager.Play("plinko bounce", 1, false, false, -1, 0);

        // The counter stops at 0, so the shield is granted once per board, on the 25th hit after
        // SetTheme resets it.
        if (ScriptPlinkoMain.SPM.shieldCounter > 0)
        {
            ScriptPlinkoMain.SPM.shieldCounter--;
            ScriptPlinkoMain.SPM.textShield.text = ScriptPlinkoMain.SPM.shieldCounter.ToString();
            if (ScriptPlinkoMain.SPM.shieldCounter == 0)
            {
                PlayGlobal.plinkoShield = true;

                GameObject cinematicText = Instantiate(GameControl.control.prefabCinematicTextShort);
                cinematicText.transform.SetParent(ScriptPlinkoMain.SPM.canvasUI.transform, false);
                ScriptCinematicText scriptCT = cinematicText.GetComponent<ScriptCinematicText>();
                scriptCT.text.color = Color.cyan;
                scriptCT.loc.SetTerm("cinematic/free shield");
                scriptCT.rectTransform.anchoredPosition = new Vector2(0, -100);

                AudioManager.audioManager.Play("shield on", 1, false, false, -1, 0);
                // This also destroys the pin running this code. Unity defers Destroy to the end of
                // the frame, so the coroutine below still starts.
                ScriptPlinkoMain.SPM.ClearPins();
                ScriptPlinkoMain.SPM.StartCoroutine("ShieldFlash");
            }
        }
    }
}
