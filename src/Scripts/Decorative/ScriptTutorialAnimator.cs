/*
 * Public hooks for a tutorial sequence. They play voice lines, restart shake animations on the
 * general play canvas, force the right bar light on or off through ScriptBar, and open a text
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptTutorialAnimator : MonoBehaviour
{
    public void Audio1()
    {
        AudioManager.audioManager.Play("voice 12");
    }
    public void Audio2()
    {
        AudioManager.audioManager.Play("voice 13");
    }
    public void Audio3()
    {
        AudioManager.audioManager.Play("voice3 3");
    }
    public void ShakeKillCount()
    {
        // Layer 0 at normalized time 0 restarts the shake from its start, even if it is already
        // playing.
        ScriptMain.SM.scriptUIPlay.animatorCanvasGeneral.Play("shake kill count", 0, 0);
    }
    public void ShakeLifeBar()
    {
        ScriptMain.SM.scriptUIPlay.animatorCanvasGeneral.Play("shake life bar", 0, 0);
    }
    public void LightOnRedBar()
    {
        // The flags are always set as a pair, so forcing the light on also clears an earlier
        // force-off.
        ScriptBar.SB.forceBarRightOn = true;
        ScriptBar.SB.forceBarRightOff = false;
    }
    public void LightOffRedBar()
    {
        ScriptBar.SB.forceBarRightOn = false;
        ScriptBar.SB.forceBarRightOff = true;
    }

    public void TextAttackZone()
    {
        var control = GameControl.control;
        var textList = new List<string>();
        textList.Add("text panel/you have this entire zone to match the bars");
        textList.Add("text panel/always match from the bottom up");
        control.CreateTextPanel(textList, "brawler attack zone");
        AudioManager.audioManager.Play("voice3 7");
    }
}
