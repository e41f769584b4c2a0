/*
 * Wires an options button so that clicking it opens the options screen on its Graphics tab, and
 * keeps its icons matched to the active input platform. Update compares the gear sprite with the
 * one the current platform wants, and only reassigns sprites and native sizes when they differ, so
 * each platform switch costs a single refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptButtonOptions : MonoBehaviour
{
    public Image imageGear;
    public Image imageOptions;
    public Image imageHighlight;

    private Button button;

    private void Awake()
    {
        // Needs a Button on the same GameObject; the listener is added once, in Awake, so enabling
        // the object again does not add a second handler.
        button = GetComponent<Button>();
        button.onClick.AddListener(delegate { GameControl.control.Options(EnumOptionsTab.Graphics); });
    }

    void Update()
    {
        if (GameControl.control.inputInControl == EnumPlatform.KBM && imageGear.sprite != GameControl.control.spriteOptionsPC)
        {
            // Keyboard and mouse show the gear alone, with the options glyph hidden.
            imageOptions.enabled = false;
            imageGear.sprite = GameControl.control.spriteOptionsPC;
            imageHighlight.SetNativeSize();
            imageGear.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.Xbox1 && imageGear.sprite != GameControl.control.spriteGearConsole)
        {
            // Consoles share one gear sprite and add a per-platform options glyph.
            imageOptions.enabled = true;
            imageGear.sprite = GameControl.control.spriteGearConsole;
            imageOptions.sprite = GameControl.control.spriteOptionsXbox;
            imageOptions.SetNativeSize();
            imageGear.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.PS4 && imageGear.sprite != GameControl.control.spriteGearConsole)
        {
            imageOptions.enabled = true;
            imageGear.sprite = GameControl.control.spriteGearConsole;
            imageOptions.sprite = GameControl.control.spriteOptionsPS4;
            imageOptions.SetNativeSize();
            imageGear.SetNativeSize();
        }

        if (GameControl.control.inputInControl == EnumPlatform.Switch && imageGear.sprite != GameControl.control.spriteGearConsole)
        {
            imageOptions.enabled = true;
            imageGear.sprite = GameControl.control.spriteGearConsole;
            imageOptions.sprite = GameControl.control.spriteOptionsSwitch;
            imageOptions.SetNativeSize();
            imageGear.SetNativeSize();
        }
    }
}
