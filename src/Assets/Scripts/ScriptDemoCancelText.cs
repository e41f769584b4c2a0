/*
 * Rewrites the prompt every frame with the button for the current input platform. Conference mode
 * always shows the A-button text, and any platform not listed falls back to it.
 */
using UnityEngine;
using TMPro;

public class ScriptDemoCancelText : MonoBehaviour
{
    public TextMeshProUGUI text;

    void Update()
    {
        if (GameControl.control.conferenceMode == true)
        {
            text.text = "PRESS A BUTTON";
        }
        else if (GameControl.control.inputInControl == EnumPlatform.KBM)
        {
            text.text = "PRESS MOUSE BUTTON";
        }
        else if (GameControl.control.inputInControl == EnumPlatform.PS4)
        {
            text.text = "PRESS X BUTTON";
        }
        else if (GameControl.control.inputInControl == EnumPlatform.Switch)
        {
            text.text = "PRESS B BUTTON";
        }
        else
        {
            text.text = "PRESS A BUTTON";
        }
    }
}
