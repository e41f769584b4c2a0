using UnityEngine;
using UnityEngine.UI;

public class ScriptMainContactCredits : MonoBehaviour
{
  private void Awake()
  {
    GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(delegate
    {
      ButtonEscape();
    });
  }

  private void Start()
  {
    GameControl.control.scenePrepared = true;
  }

  private void Update()
  {
    if (!GameControl.control.optionSettings.resizingScreen)
    {
      // Skip escape handling for one frame after a customize panel closes, and clear the flag, so
      // the same press does not also leave this screen.
      if (PlayGlobal.customizePanelClosed)
      {
        PlayGlobal.customizePanelClosed = false;
      }
      else
      {
        GameControl.control.EscapeOptions(ButtonEscape);
      }
    }
  }

  public void ButtonEscape()
  {
    PlayGlobal.titleScreenMode = EnumTitleScreenMode.More;
    GameControl.control.StartCoroutine("GotoState", "title");
    AudioManager.audioManager.Play("UI click");
  }
}
