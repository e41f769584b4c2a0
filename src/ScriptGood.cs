/*
 * Moves a text label up by a shared per-frame amount and lowers its alpha from 1 over one second,
 * then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptGood : MonoBehaviour {

	public TextMeshProUGUI text;

	float counter=1f;

	private void Update () {

		transform.Translate(Vector2.up * PlayGlobal.brawlerMovement,Space.Self);

		counter-=Time.deltaTime;
		text.color=new Color(text.color.r,text.color.g,text.color.b,counter);
		
		if(counter<0f){
		
			Destroy(gameObject);
		}
	}
}
