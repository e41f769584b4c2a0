/*
 * Switches the leaderboard button between an image and a platform-specific text, based on which
 * platform currently has input.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptLeaderboardButton : MonoBehaviour {
	
	public Image image;
	public TextMeshProUGUI text;
	public string xbox;
	public string ps4;
	public string nintendo;
	
	void Update(){
		if (GameControl.control.inputInControl == EnumPlatform.Steam){
			// Steam input shows the image and hides the text.
			image.enabled = true;
			text.enabled = false;
		} else {
			image.enabled = false;
			text.enabled = true;
			// Only these three platforms change the text; any other value keeps whatever text was
			// shown before.
			if (GameControl.control.inputInControl == EnumPlatform.Xbox1){text.text = xbox;}
			if (GameControl.control.inputInControl == EnumPlatform.PS4){text.text = ps4;}
			if (GameControl.control.inputInControl == EnumPlatform.Switch){text.text = nintendo;}
		}
	}

}
