/*
 * A collider named Foot entering this mine's trigger starts the controller's kill sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptMine : MonoBehaviour 
{
	public SpriteRenderer[] spriteRenderers;

	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.name == "Foot")
		{
			ScriptMinefieldMain.M.StartCoroutine("KillJohnny");
		}
	}
}
