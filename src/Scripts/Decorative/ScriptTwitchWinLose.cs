/*
 * Hides either this object or the main script's Twitch effect object on request.
 */
using UnityEngine;

public class ScriptTwitchWinLose : MonoBehaviour
{
    public void Kill()
    {
        gameObject.SetActive(false);
    }
    public void KillTwitchEffect()
    {
        ScriptMain.SM.gameobjectTwitchEffect.SetActive(false);
    }
}
