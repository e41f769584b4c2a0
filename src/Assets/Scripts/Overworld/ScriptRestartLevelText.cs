/*
 * Each time it is enabled, hides all four platform restart-level labels in the title screen's
 * Rogue sub-mode and shows them otherwise; mode changes while enabled take effect on the next
 * enable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScriptRestartLevelText : MonoBehaviour {
   public TextMeshProUGUI textPC;
   public TextMeshProUGUI textXbox;
   public TextMeshProUGUI textPS4;
   public TextMeshProUGUI textSwitch;

   private void OnEnable()
   {
      if (PlayGlobal.gameMode == EnumGameMode.TitleScreen && PlayGlobal.subMode == EnumSubMode.Rogue)
      {
         textPC.enabled = false;
         textXbox.enabled = false;
         textPS4.enabled = false;
         textSwitch.enabled = false;
         return;
      }
      textPC.enabled = true;
      textXbox.enabled = true;
      textPS4.enabled = true;
      textSwitch.enabled = true;
   }
}
