/*
 * Keeps a back button's icons in step with whichever input platform GameControl reports, checking
 * every frame in Update. Each branch runs only when the arrow sprite differs from the one wanted
 * for that platform, so sprites and native sizes are rewritten once per switch instead of on every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptButtonBack : MonoBehaviour
{
    public Image imageArrow;
    public Image imageBack;
    public Image imageHighlight;

    void Update()
    {
        if (GameControl.control.inputInControl == EnumPlatform.KBM && imageArrow.sprite != GameControl.control.spriteBackPC)
        {
            // Keyboard and mouse show the arrow alone, with the separate back glyph hidden; the
            // highlight is resized to its native size together with the arrow.
            imageBack.enabled = false;
            imageArrow.sprite = GameControl.control.spriteBackPC;
            imageHighlight.SetNativeSize();
            imageArrow.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.Xbox1 && imageArrow.sprite != GameControl.control.spriteBackConsole)
        {
            // Console platforms share one arrow sprite and add a platform-specific back glyph, and
            // both are resized to native size.
            imageBack.enabled = true;
            imageArrow.sprite = GameControl.control.spriteBackConsole;
            imageBack.sprite = GameControl.control.spriteBackXbox;
            imageArrow.SetNativeSize();
            imageBack.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.PS4 && imageArrow.sprite != GameControl.control.spriteBackConsole)
        {
            imageBack.enabled = true;
            imageArrow.sprite = GameControl.control.spriteBackConsole;
            imageBack.sprite = GameControl.control.spriteBackPS4;
            imageArrow.SetNativeSize();
            imageBack.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.Switch && imageArrow.sprite != GameControl.control.spriteBackConsole)
        {
            imageBack.enabled = true;
            imageArrow.sprite = GameControl.control.spriteBackConsole;
            imageBack.sprite = GameControl.control.spriteBackSwitch;
            imageArrow.SetNativeSize();
            imageBack.SetNativeSize();
        }
    }
}
