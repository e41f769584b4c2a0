/*
 * Every frame, shows exactly one of four button prompt objects to match the platform whose input
 * currently controls the game. The chain checks PC, PS4 and Switch in turn.
 */
using UnityEngine;

public class ScriptMapSkipButton : MonoBehaviour 
{
	public GameObject pc;
	public GameObject xbox;
	public GameObject ps4;
	public GameObject nintendo;

	void Update () 
	{
		if(GameControl.control.inputInControl == EnumPlatform.PC)
			{
				pc.SetActive(true);
				xbox.SetActive(false);
				ps4.SetActive(false);
				nintendo.SetActive(false);

			}
			else if(GameControl.control.inputInControl == EnumPlatform.PS4)
			{
				pc.SetActive(false);
				xbox.SetActive(false);
				ps4.SetActive(true);
				nintendo.SetActive(false);
			}
			else if(GameControl.control.inputInControl == EnumPlatform.Switch)
			{
				pc.SetActive(false);
				xbox.SetActive(false);
				ps4.SetActive(false);
				nintendo.SetActive(true);	
			}
			else
			{
				// Any platform other than PC, PS4 or Switch falls through to the Xbox prompt.
				pc.SetActive(false);
				xbox.SetActive(true);
				ps4.SetActive(false);
				nintendo.SetActive(false);						
			}
	}
}
