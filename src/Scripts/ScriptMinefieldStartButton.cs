/*
 * Every frame, shows the start prompt for the active console platform. On PC all three are hidden,
 * and any other platform gets the Xbox prompt.
 */
using UnityEngine;

public class ScriptMinefieldStartButton : MonoBehaviour 
{
	public GameObject objectXbox;
	public GameObject objectPS4;
	public GameObject objectSwitch;

	void Update () 
	{
		if(GameControl.control.inputInControl == EnumPlatform.PC)
		{
			objectXbox.SetActive(false);
			objectPS4.SetActive(false);
			objectSwitch.SetActive(false);
		}
		else if(GameControl.control.inputInControl == EnumPlatform.PS4)
		{
			objectXbox.SetActive(false);
			objectPS4.SetActive(true);
			objectSwitch.SetActive(false);
		}
		else if(GameControl.control.inputInControl == EnumPlatform.Switch)
		{
			objectXbox.SetActive(false);
			objectPS4.SetActive(false);
			objectSwitch.SetActive(true);
		}
		else
		{
			objectXbox.SetActive(true);
			objectPS4.SetActive(false);
			objectSwitch.SetActive(false);			
		}
	}
}
