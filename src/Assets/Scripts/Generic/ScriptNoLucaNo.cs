/*
 * Runs a UI game in which a cat slides in from a random side after a wait, and the player pushes
 * it out by moving the stick or mouse toward that side. Each Update spawns the cat offscreen when
 * idle. It then either slides the cat in to rest or, once pushed, slides it out with the hand
 * following, and finally reads input. ResetHand returns everything to idle once the cat is
 * offscreen again.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ScriptNoLucaNo : MonoBehaviour
{
  public Image imageMain;
  public float minWait;
  public float maxWait;
  public float catSpeedIn;
  public float catSpeedOut;
  public Sprite spriteLuca;
  public Sprite spriteBaby;

  public RectTransform rectCat;
  public RectTransform rectHand;

  /// <summary>
  /// Set to 1 on each push and cut by ten per second. As the Lerp factor it pulls the hand toward
  /// targetPosition, and once it reaches 0 (after 0.1 s) the clamped factor pins the hand on the
  /// target.
  /// </summary>
  private float timer;

  private Vector2 targetPosition;
  private EnumSide side;
  /// <summary>
  /// Seconds until the first cat appears; later waits come from ResetHand.
  /// </summary>
  private float wait = 5f;

  /// <summary>
  /// Makes stick pushes edge-triggered: it clears only once both stick axes read exactly 0.
  /// </summary>
  bool StickLeft_Pressed = false;
  bool catBeingMoved = false;

  private void Update()
  {
    if(side == EnumSide.None)
    {
      wait -= Time.deltaTime;
      if(wait < 0f)
      {
        // The int overload excludes its upper bound, so each side has even odds.
        if(Random.Range(0, 2) == 0)
        {
          side = EnumSide.Left;
          rectCat.anchoredPosition = new Vector2(-1130f, rectCat.anchoredPosition.y);
          rectCat.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
          side = EnumSide.Right;
          rectCat.anchoredPosition = new Vector2(1130f, rectCat.anchoredPosition.y);
          rectCat.localScale = new Vector3(1, 1, 1);
        }
      }
    }

    if (catBeingMoved==true)
    {
      if (side == EnumSide.Left)
      {
        rectCat.anchoredPosition = new Vector2(rectCat.anchoredPosition.x - (Time.deltaTime * catSpeedOut), rectCat.anchoredPosition.y);
        // The hand aims 77 units inward of the cat at a fixed height, following it as it leaves.
        targetPosition = new Vector2(rectCat.anchoredPosition.x + 77f, -100f);
        if(rectCat.anchoredPosition.x<-1130f)
        {
          ResetHand(-1130f);
        }
      }

      if (side == EnumSide.Right)
      {
        rectCat.anchoredPosition = new Vector2(rectCat.anchoredPosition.x + (Time.deltaTime * catSpeedOut), rectCat.anchoredPosition.y);
        targetPosition = new Vector2(rectCat.anchoredPosition.x - 77f, -100f);        
        if (rectCat.anchoredPosition.x > 1130f)
        {
          ResetHand(1130f);
        }
      }

      // Example: at 60 fps timer drops by about 0.167 per frame and reaches 0 after six frames.
      timer -= Time.deltaTime * 10f;
      rectHand.anchoredPosition = Vector2.Lerp(targetPosition, rectHand.anchoredPosition, timer);
    }
    else
    {
      if (side == EnumSide.Left)
      {
        rectCat.anchoredPosition = new Vector2(rectCat.anchoredPosition.x + (Time.deltaTime * catSpeedIn), rectCat.anchoredPosition.y);
        // Clamping stops the slide-in 180 units from center on either side.
        if (rectCat.anchoredPosition.x > -180f)
        {
          rectCat.anchoredPosition = new Vector2(-180f, rectCat.anchoredPosition.y);
        }
      }

      if (side == EnumSide.Right)
      {
        rectCat.anchoredPosition = new Vector2(rectCat.anchoredPosition.x - (Time.deltaTime * catSpeedIn), rectCat.anchoredPosition.y);
        if (rectCat.anchoredPosition.x < 180f)
        {
          rectCat.anchoredPosition = new Vector2(180f, rectCat.anchoredPosition.y);
        }
      }
    }

    // Input is read only while a cat is present and not already being pushed.
    if(catBeingMoved == false && side != EnumSide.None)
    {
      if (GameControl.control.inputInControl != EnumPlatform.Mouse)
      {
        if (StickLeft_Pressed == false)
        {
          // The push must point toward the cat's side: right needs a positive axis, left a
          // negative one.
          if (side == EnumSide.Right && GameControl.control.player1.GetAxisRaw("UI Stick Horz Full") > 0f)
          {
            timer = 1f;
            PushAwayAudio();
            catBeingMoved = true;
            StickLeft_Pressed = true;
            rectHand.localScale = new Vector3(1, 1, 1);
          }

          if (side == EnumSide.Left && GameControl.control.player1.GetAxisRaw("UI Stick Horz Full") < 0f)
          {
            timer = 1f;
            PushAwayAudio();
            catBeingMoved = true;
            StickLeft_Pressed = true;
            rectHand.localScale = new Vector3(-1, 1, 1);
          }
        }
        else if (GameControl.control.player1.GetAxisRaw("UI Stick Horz Full") == 0f && GameControl.control.player1.GetAxisRaw("UI Stick Vert Full") == 0f)
        {
          StickLeft_Pressed = false;
        }
      }
      else
      {
        // Mouse pushes need a horizontal mouse reading beyond 0.5 and have no release latch.
        if (side == EnumSide.Right && Input.GetAxis("Mouse X") > 0.5f)
        {
          timer = 1f;
          PushAwayAudio();
          catBeingMoved = true;
          rectHand.localScale = new Vector3(1, 1, 1);
        }

        if (side == EnumSide.Left && Input.GetAxisRaw("Mouse X") < -0.5f)
        {
          timer = 1f;
          PushAwayAudio();
          catBeingMoved = true;
          rectHand.localScale = new Vector3(-1, 1, 1);
        }
      }
    }
  }

  /// <summary>
  /// Clears the push, parks the cat at the given offscreen x, sends the hand back to its start and
  /// draws the next wait between minWait and maxWait.
  /// </summary>
  private void ResetHand(float x)
  {
    side = EnumSide.None;
    catBeingMoved = false;

    wait = Random.Range(minWait, maxWait);
    rectCat.anchoredPosition = new Vector2(x, rectCat.anchoredPosition.y);
    rectHand.anchoredPosition = new Vector2(0f, -648f);
    targetPosition = rectHand.anchoredPosition;
  }

  private void PushAwayAudio()
  {
    if (imageMain.sprite == spriteLuca)
      AudioManager.audioManager.Play("cat");
    else
      AudioManager.audioManager.Play("child");
  }
}
