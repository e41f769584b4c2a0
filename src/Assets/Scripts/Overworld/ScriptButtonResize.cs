/*
 * Each frame, sets this object's Image sprite to the confirm-button sprite for
 * GameControl.control.inputInControl when that is PC, PS4 or Xbox1; any other platform leaves the
 * sprite unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScriptButtonResize : MonoBehaviour {
   private Image imageButton;
   private void Awake() {
      imageButton = GetComponent<Image>();
   }

   void Update()
   {
      if (GameControl.control.inputInControl == EnumPlatform.PC)
         imageButton.sprite = GameControl.control.spritePCOK;
      if (GameControl.control.inputInControl == EnumPlatform.PS4)
         imageButton.sprite = GameControl.control.spritePS4X;
      if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
         imageButton.sprite = GameControl.control.spriteXboxA;
   }
}
