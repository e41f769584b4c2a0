/*
 * Serializable references for one button bar; ScriptTextPanel checks its cancelButton.
 */
using System;
using I2.Loc;
using UnityEngine;

[Serializable]
public class ButtonPanel
{
   public GameObject cancelButton;
   public GameObject glow;
   public Localize locTextAccept;
   public Localize locTextCancel;
}
