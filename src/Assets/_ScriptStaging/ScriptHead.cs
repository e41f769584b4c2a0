/*
 * Each frame, poses the face parts from values on the main flick-or-eat controller. The mouth
 * mask's vertical scale is the shared measure: lips and teeth are placed relative to it, and
 * eyelids, brows and eyes copy their values straight from the controller.
 */
using UnityEngine;

public class ScriptHead : MonoBehaviour {
	
public Transform mouthMask;
public Transform teethTop;
public Transform teethBottom;
public Transform lipsTop;
public Transform lipsBottom;
public Transform tongue;
public Transform eyelidLeft;
public Transform eyelidRight;
public Transform noseLeft;
public Transform noseRight;
public Transform browLeft;
public Transform browRight;
public Transform eyeLeft;
public Transform eyeRight;
	
	void Update () {
		
		// Lips sit at 1.5 times the mask's scale above and below its centre; for a scale of 2 they
		// are 3 units up and down. The mask's scale is only set at the end of this method, so
		// these positions follow the previous frame's mouth opening.
		lipsTop.transform.position = new Vector3(0,mouthMask.position.y + 1.5f*mouthMask.localScale.y,0);
		lipsBottom.transform.position = new Vector3(0,mouthMask.position.y - 1.5f*mouthMask.localScale.y,0);
		// Teeth move from the centre (teethOpen 0) out to half the lip offset (teethOpen 1); with
		// a scale of 2 and teethOpen 0.5 that gives 0.75.
		teethTop.transform.position = new Vector3(0,mouthMask.position.y + Mathf.Lerp(0,1.5f*mouthMask.localScale.y/2f,ScriptFlickOrEatMain.M.teethOpen),0);
		teethBottom.transform.position = new Vector3(0,mouthMask.position.y - Mathf.Lerp(0,1.5f*mouthMask.localScale.y/2f,ScriptFlickOrEatMain.M.teethOpen),0);
		lipsTop.localScale = new Vector3(1,ScriptFlickOrEatMain.M.lipsChew,1);
		lipsBottom.localScale = new Vector3(1,ScriptFlickOrEatMain.M.lipsChew,1);
		
		// A larger blink value moves the eyelid further down in local space.
		eyelidLeft.transform.localPosition = new Vector3(0,-ScriptFlickOrEatMain.M.blinkLeft);
		eyelidRight.transform.localPosition = new Vector3(0,-ScriptFlickOrEatMain.M.blinkRight);
		
		browLeft.localEulerAngles = new Vector3(0,0,ScriptFlickOrEatMain.M.browLeft);
		browRight.localEulerAngles = new Vector3(0,0,ScriptFlickOrEatMain.M.browRight);
		
		eyeLeft.localPosition = ScriptFlickOrEatMain.M.eyeLeft;
		eyeRight.localPosition = ScriptFlickOrEatMain.M.eyeRight;
		mouthMask.localScale = new Vector3(1,ScriptFlickOrEatMain.M.mouthOpen,1);
		
	}

}
