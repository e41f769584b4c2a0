/*
 * Holds a cinematic text's transform, localizer and label; Kill hides its GameObject.
 */
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScriptCinematicText : MonoBehaviour {
   public RectTransform rectTransform;
   public I2.Loc.Localize loc;
   public TextMeshProUGUI text;

   public void Kill()
   {
      gameObject.SetActive(false);
   }
}
