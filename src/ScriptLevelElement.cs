/*
 * Holds references to one tutorial level card's UI parts, which ScriptTutorialMain fills in and
 * animates; it has no logic of its own.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptLevelElement : MonoBehaviour
{
  public Animator animatorContainer;
  public Animator animatorLock;
  public GameObject gameobjectComplete;
  public TextMeshProUGUI textLevel;
  public Localize locTextDescription;
  public Image imageBackground;
  public Image imageHighlight;
  public Image imageLock;
  public Button button;
  public Image[] star;
}
