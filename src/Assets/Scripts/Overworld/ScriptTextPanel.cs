/*
 * Slides GameControl's shared text panel up from yStart by its own height. Once it is up and
 * marked active, the panel either removes itself after wait seconds or closes on player 1's
 * accept, cancel or back input, setting GameControl's acceptPressed or cancelPressed. With moveUp
 * cleared it slides back down and, when timer runs out, deactivates the panel's actor. All motion
 * and timing use unscaled time, so the panel works while the game is paused.
 */
using I2.Loc;
using UnityEngine;

public class ScriptTextPanel : MonoBehaviour {
   public Localize[] loc;
   public RectTransform rectTransform;

   /// <summary>
   /// Seconds to stay up after arriving before removing itself; at zero or below, the panel waits
   /// for a button instead.
   /// </summary>
   [HideInInspector] public float wait;
   /// <summary>
   /// Counts down only while lowering; once below zero the actor is deactivated. Because Reset sets
   /// it to zero, the actor goes after the first lowering frame unless timer is raised first.
   /// </summary>
   [HideInInspector] public float timer;
   [HideInInspector] public float yStart;
   [HideInInspector] public bool moveUp;

   public void Reset()
   {
      moveUp = true;
      timer = 0f;
   }

   void LateUpdate()
   {
      GameControl.TextPanel textPanel = GameControl.control.textPanel;

      if (moveUp)
      {
         float yTarget = yStart + rectTransform.sizeDelta.y;
         // At 1000 units per unscaled second, a panel 200 high rises in 0.2 s.
         rectTransform.anchoredPosition = new Vector2(0, Mathf.MoveTowards(rectTransform.anchoredPosition.y, yTarget, Time.unscaledDeltaTime * 1000f));

         // Exact equality works because MoveTowards returns the target itself on arrival.
         if (textPanel.active && rectTransform.anchoredPosition.y == yTarget)
         {
            if (wait > 0f)
            {
               wait -= Time.unscaledDeltaTime;
               if (wait <= 0f)
               {
                  GameControl.control.RemoveTextPanel();
               }
            }
            else if (textPanel.buttonBarPC.activeSelf || textPanel.buttonBarPS4.activeSelf || textPanel.buttonBarXbox.activeSelf || textPanel.buttonBarSwitch.activeSelf)
            {
               if (GameControl.control.player1.GetButtonDown("UI Accept"))
               {
                  Accept();
               }
               else if (GameControl.control.player1.GetButtonDown("UI Cancel") || GameControl.control.player1.GetButtonDown("UI Back"))
               {
                  Cancel();
               }
            }
            else if (GameControl.control.player1.GetButtonDown("UI Accept"))
            {
               Accept();
            }
         }
      }
      else
      {
         rectTransform.anchoredPosition = new Vector2(0, Mathf.MoveTowards(rectTransform.anchoredPosition.y, yStart, Time.unscaledDeltaTime * 1000f));

         timer -= Time.unscaledDeltaTime;
         if (timer < 0f)
         {
            textPanel.actor.SetActive(false);
         }
      }
   }

   // PANEL BUTTONS
   public void Accept()
   {
      if (GameControl.control.textPanel.active)
      {
         GameControl.control.RemoveTextPanel();
         GameControl.control.acceptPressed = true;
      }
   }

   public void Cancel()
   {
      // Cancel or back only closes the panel when a shown bar also shows its own cancel button.
      if (GameControl.control.textPanel.active && CancelButtonShown())
      {
         GameControl.control.RemoveTextPanel();
         GameControl.control.cancelPressed = true;
      }
   }

   bool CancelButtonShown()
   {
      GameControl.TextPanel textPanel = GameControl.control.textPanel;
      return (textPanel.buttonBarPC.activeSelf && textPanel.buttonPanelPC.cancelButton.activeSelf) ||
             (textPanel.buttonBarPS4.activeSelf && textPanel.buttonPanelPS4.cancelButton.activeSelf) ||
             (textPanel.buttonBarXbox.activeSelf && textPanel.buttonPanelXbox.cancelButton.activeSelf) ||
             (textPanel.buttonBarSwitch.activeSelf && textPanel.buttonPanelSwitch.cancelButton.activeSelf);
   }
}
