/*
 * Each frame, shows the confirm-button sprite for the platform in control.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ScriptLevelGamepad : MonoBehaviour {
	
	public Image image;
		
	void Update () {
		if (GameControl.control.inputInControl == EnumPlatform.PS4){
			image.sprite = GameControl.control.spritePS4X;
		}else if (GameControl.control.inputInControl == EnumPlatform.Switch){
			image.sprite = GameControl.control.spriteSwitchB;
		}else{
			image.sprite = GameControl.control.spriteXboxA;
		}
	}
}
