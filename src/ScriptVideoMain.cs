/*
 * Plays the video chosen by PlayGlobal.video and lets the player skip it by holding: while held,
 * imageFill fills at one unit per second and the scene is left once it is full, while letting go
 * resets it. Reaching the end of the clip leaves the same way. LeaveScene picks the next state
 * from the video kind and resets PlayGlobal.video to None.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class ScriptVideoMain : MonoBehaviour
{
  public VideoClip[] videoClip;
  public VideoPlayer videoPlayer;
  public Image imageFill;
  private bool pointerDown;

  private void Start()
  {
    videoPlayer.loopPointReached += EndReached;
    // The clip index is the enum value minus one, so value 1 maps to videoClip[0].
    videoPlayer.clip = videoClip[(int)PlayGlobal.video - 1];
    videoPlayer.Play();
    PlayGlobal.stopMusic = true;
    // Music stops on audio sources 0 and 2, and stopMusic stays set until LeaveScene clears it.
    AudioManager.audioManager.audioSources[0].source.Stop();
    AudioManager.audioManager.audioSources[2].source.Stop();
    GameControl.control.scenePrepared = true;
  }
  
  private void Update()
  {
    if (!GameControl.control.changingScene && !GameControl.control.optionSettings.resizingScreen)
    {
      if (PlayGlobal.customizePanelClosed)
      {
        PlayGlobal.customizePanelClosed = false;
      }
      else
      {
        // With non-PC input the accept button sets the hold each frame; with PC input pointerDown
        // changes only through PointerDown and PointerUp.
        if (GameControl.control.inputInControl != EnumPlatform.PC)
        {
          if (GameControl.control.player1.GetButton("UI Accept"))
          {
            pointerDown = true;
          }
          else
          {
            pointerDown = false;
          }
        }

        if (pointerDown)
        {
          FillUp();
        }
        else
        {
          FillClear();
        }
      }
    }
  }
  
  public void PointerDown()
  {
    pointerDown = true;
  }

  public void PointerUp()
  {
    pointerDown = false;
  }
  
  private void FillUp()
  {
    // The fill is full after one second of holding.
    imageFill.fillAmount += Time.deltaTime;
    if (imageFill.fillAmount >= 1f)
    {
      LeaveScene();
    }
  }
  
  private void FillClear()
  {
    imageFill.fillAmount = 0f;
  }
  
  private void LeaveScene()
  {
    PlayGlobal.stopMusic = false;
    if (PlayGlobal.video == EnumVideo.Ending)
    {
      PlayerSave.mapNumber = 9;
      GameControl.control.StartCoroutine("GotoState", "plinko");
    }
    else if (PlayGlobal.video == EnumVideo.FunnyEnding)
    {
      GameControl.control.StartCoroutine("GotoState", "title");
    }
    else if (PlayGlobal.video == EnumVideo.Credits)
    {
      PlayerSave.rogueInNormalMode = false;
      GameControl.control.StartCoroutine("GotoState", "rogue");
    }
    else if (PlayGlobal.video == EnumVideo.Personal)
    {
      GameControl.control.StartCoroutine("GotoState", "title");
    }
    else if (PlayGlobal.video == EnumVideo.Demo)
    {
      GameControl.control.StartCoroutine("GotoState", "tournament");
    }
    else if (PlayGlobal.video == EnumVideo.Tutorial)
    {
      GameControl.control.StartCoroutine("GotoState", "levels");
    }
    PlayGlobal.video = EnumVideo.None;
  }
  
  private void EndReached(VideoPlayer vp)
  {
    LeaveScene();
  }
}
