/*
 * Shows the gamepad sprite that matches the platform currently in control, and hides it for Steam
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptLeaderboardsPad : MonoBehaviour {
	
	public Image image;
	
	public Sprite xbox;
	public Sprite ps4;
	public Sprite nintendo;
	
	void Update(){
		if (GameControl.control.inputInControl == EnumPlatform.Steam){
			image.enabled = false;
		} else {
			image.enabled = true;
			// A platform that matches none of these keeps the sprite it had before.
			if (GameControl.control.inputInControl == EnumPlatform.Xbox1){image.sprite = xbox;}
			if (GameControl.control.inputInControl == EnumPlatform.PS4){image.sprite = ps4;}
			if (GameControl.control.inputInControl == EnumPlatform.Switch){image.sprite = nintendo;}
		}
	}

}
