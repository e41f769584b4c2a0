/*
 * When any collider enters this trigger, the minefield controller starts its win sequence.
 */
using UnityEngine;

public class ScriptEndPoint : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D collision)
	{
		ScriptMinefieldMain.M.StartCoroutine("WinSequence");
	}
}
