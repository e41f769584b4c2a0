/*
 * Each public method forwards to the matching Theme method on the static ScriptMain.SM. This lets
 * components or animation events reach the foreground, background, ground, props and breakables
 * calls without a direct reference. ScriptMain.SM must already be assigned when any of these runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptSetAnimator : MonoBehaviour
{
    public void ThemeForegroundA()
    {
        ScriptMain.SM.ThemeForegroundA();
    }
    public void ThemeForegroundB()
    {
        ScriptMain.SM.ThemeForegroundB();
    }
    public void ThemeBackgroundA()
    {
        ScriptMain.SM.ThemeBackgroundA();
    }
    public void ThemeBackgroundB()
    {
        ScriptMain.SM.ThemeBackgroundB();
    }
    public void ThemeBackgroundC()
    {
        ScriptMain.SM.ThemeBackgroundC();
    }
    public void ThemeBackgroundD()
    {
        ScriptMain.SM.ThemeBackgroundD();
    }
    public void ThemeBackgroundE()
    {
        ScriptMain.SM.ThemeBackgroundE();
    }
    public void ThemeGround()
    {
        ScriptMain.SM.ThemeGround();
    }
    public void ThemePropsA()
    {
        ScriptMain.SM.ThemePropsA();
    }
    public void ThemePropsB()
    {
        ScriptMain.SM.ThemePropsB();
    }
    public void ThemeBreakables()
    {
        ScriptMain.SM.ThemeBreakables();
    }
}
