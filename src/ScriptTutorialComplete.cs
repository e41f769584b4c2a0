/*
 * Every frame, swaps the confirm button sprite to match the active input platform and shows the
 * highlight only on PC.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptTutorialComplete : MonoBehaviour 
{
	public Image imageButton;
	public Image imageHighlight;


	void Update () 
	{
		if(GameControl.control.inputInControl == EnumPlatform.PC)
		{
			imageHighlight.enabled = true;
			imageButton.sprite = GameControl.control.spritePCOK;
		}
		else
		{
			imageHighlight.enabled = false;
		}

		// PC's sprite is set above; each named console then sets its own. Any other platform keeps
		// whatever sprite was last assigned.
		if(GameControl.control.inputInControl == EnumPlatform.PS4)
		{
			imageButton.sprite = GameControl.control.spritePS4X;
		}
		if(GameControl.control.inputInControl == EnumPlatform.Xbox1)
		{
			imageButton.sprite = GameControl.control.spriteXboxA;
		}
		if(GameControl.control.inputInControl == EnumPlatform.Switch)
		{
			imageButton.sprite = GameControl.control.spriteSwitchB;
		}
	}
}
