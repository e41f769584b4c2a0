/*
 * Star and firework effect calls for the tutorial cards; Firework spawns the tutorial screen's
 * firework prefab under its level panel at star i.
 */
using UnityEngine;

public class ScriptTutorialLevelAnimator : MonoBehaviour
{
  public Transform[] star;
  
  public void StarSound()
  {
    AudioManager.audioManager.Play("star");
  }
  
  public void Firework(int i)
  {
    AudioManager.audioManager.Play("firework");
    GameObject gameObject = Instantiate(ScriptTutorialMain.STM.prefabFirework);
    gameObject.transform.SetParent(ScriptTutorialMain.STM.levelPanel, false);
    gameObject.transform.position = star[i].position;
  }
}
