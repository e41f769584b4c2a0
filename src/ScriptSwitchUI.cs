/*
 * Every frame shows the button sprite for GameControl.control.inputInControl. The image is hidden
 * for Unknown, PS4 and Switch get their own sprites, any other value gets the Xbox one, and the
 * image is resized to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptSwitchUI : MonoBehaviour
{
	public Sprite spritePS4;

	public Sprite spriteXbox;

	public Sprite spriteSwitch;

	public Image image;

	private void Update()
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		if (GameControl.control.inputInControl == EnumPlatform.Unknown)
		{
			image.enabled = false;
			return;
		}
		image.enabled = true;
		if (GameControl.control.inputInControl == EnumPlatform.PS4)
		{
			image.sprite = spritePS4;
		}
		else if (GameControl.control.inputInControl == EnumPlatform.Switch)
		{
			image.sprite = spriteSwitch;
		}
		else
		{
			image.sprite = spriteXbox;
		}
		image.SetNativeSize();
	}
}
