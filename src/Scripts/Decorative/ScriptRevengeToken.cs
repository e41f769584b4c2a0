/*
 * Holds references to a token's animator, text and rect, and plays the token break sound.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScriptRevengeToken : MonoBehaviour
{
    public Animator animator;
    public TextMeshProUGUI text;
    public RectTransform rect;
    public void BreakSound()
    {
        AudioManager.audioManager.Play("UI revenge token break");
    }
}
