/*
 * Shows a button prompt and holds game time almost still while it is active. Each frame the sprite
 * follows two global stick flags first, then the controller platform in use. Kill hands time
 * control to the main script's SetSlowTime and hides the prompt.
 */
using UnityEngine;
using Rewired;
using UnityEngine.UI;

public class ScriptDontPressButton : MonoBehaviour
{
    public Image button;
    public Sprite ps4;
    public Sprite xbox;
    public Sprite leftStick;
    public Sprite rightStick;

    private void Update()
    {
        if (PlayGlobal.dontPressButtonShowLeftStick)
        {
            button.sprite = leftStick;
        }
        else if (PlayGlobal.dontPressButtonShowRightStick)
        {
            button.sprite = rightStick;
        }
        else
        {
            // A platform other than PS4 or Xbox1 leaves the current sprite unchanged.
            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                button.sprite = ps4;
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                button.sprite = xbox;
            }
        }
    }
    private void LateUpdate()
    {
        // This is reapplied every frame while the object is active, so time scale is set back to
        // 0.01 after each Update.
        Time.timeScale = 0.01f;
    }
    public void DontPress()
    {
        AudioManager.audioManager.Play("don't press");
    }
    public void Kill()
    {
        ScriptMain.SM.SetSlowTime(0, 0.1f, 0, 0, 2, false, false ,false ,false);
        gameObject.SetActive(false);
    }
}
