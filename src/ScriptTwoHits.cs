/*
 * Destroys its own GameObject whenever disabled, except while the application quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptTwoHits : MonoBehaviour
{
  public Text text;
  
  private void OnDisable()
  {
    if (GameControl.control.applicationIsQuitting)
    {
      return;
    }
    Destroy(gameObject);
  }
}
