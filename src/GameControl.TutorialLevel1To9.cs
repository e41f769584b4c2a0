/*
 * Coroutines that script the tutorial steps of levels 1 to 9. Each one idles frame by frame until
 * isPlayScene is true, then steps through prompts tied to live game state in the ScriptMain.SM
 * singleton: its enemy list, brawl values, round state and tutorial UI animator. They share the
 * attackLeftLocked and attackRightLocked flags on this class, which gate the player's attacks so
 * input is taken only on the side being taught, plus PlayGlobal tutorial flags. A typical step
 * shows the overlay, opens a text panel with CreateTextPanel, unlocks one side, polls IsAttack,
 * then calls RemoveTextPanel and PlayerAttackClick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rewired;

public partial class GameControl : MonoBehaviour
{
    #region Tutorial

    public IEnumerator TutorialLevel1a()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        // Raised here and lowered again only after the first right attack has been taken.
        ScriptMain.SM.clearingActive = true;
        yield return new WaitForSeconds(1.0f); 
        do
        {
            yield return null;
        } while (ScriptMain.SM.doNotButtonMash.activeSelf);
        yield return new WaitForSeconds(1.0f); // fight tutorial
        // Takes the first inactive pooled enemy and configures it; the break means at most one
        // enemy is activated, and none if every pool entry is already active.
        for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
        {
            if (!ScriptMain.SM.enemyList[i].actor.activeSelf)
            {
                ScriptMain.EnemyList enemy = ScriptMain.SM.enemyList[i];
                enemy.actor.SetActive(true);
                enemy.script.isTutorialStandIn = true;
                enemy.script.combo1 = EnumCombo.o;
                enemy.script.combo2 = EnumCombo.NONE;
                enemy.script.enemyList = enemy;
                enemy.actor.transform.position = new Vector3(5.5f, PlayGlobal.groundY, 0);
                // The combo enum's name is split into one string per character, so EnumCombo.o
                // gives the single entry "o"; a name like oo would give two entries.
                char[] comboChars1 = enemy.script.combo1.ToString().ToCharArray();
                enemy.script.comboString.Clear();
                for (int y = 0; y < comboChars1.Length; y++)
                {
                    enemy.script.comboString.Add(comboChars1[y].ToString());
                }
                // Target and current rotation are both set to 180 so the two agree from the first
                // frame the enemy is shown.
                enemy.script.transformRotateTarget = 180;
                enemy.script.transformRotate.eulerAngles = new Vector3(0, 180, 0);
                enemy.script.SetZone(EnumZone.Right);
                // Trigger rotation, colour and z layer are refreshed only after combo and facing
                // are set, since these calls read the configured script.
                ScriptMain.SM.ActionUpdateTriggerComboRotation(enemy.script.poolNumber);
                ScriptMain.SM.FindEnemyColor(enemy.script);
                ScriptMain.SM.SetZLayer(enemy.script, "enemy front");
                break;
            }
        }
        // Overlay, box and arrow are shown, and the zone animation runs on layer 0; its normalized
        // time drives the enemy slide below.
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial zone", 0, 0f);
        AudioManager.audioManager.Play("voice 1");
        do
        {
            yield return null;
        } while (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8888889f || optionsPanel.activeSelf || pausePanel.activeSelf);

        // Maps the last stretch of the animation (0.8888889 to 1) onto the enemy's x from 5.5 to
        // 2.53. At normalizedTime 0.9444 the fraction is (0.9444 - 0.8889) / 0.1111 = 0.5, which
        // gives x = 4.015.
        do
        {
            ScriptMain.SM.enemyList[0].actor.transform.position =
                new Vector3(
                    Mathf.Lerp(5.5f, 2.53f, (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.8888889f) / 0.11111111f),
                    ScriptMain.SM.enemyList[0].actor.transform.position.y,
                    ScriptMain.SM.enemyList[0].actor.transform.position.z);
            yield return null;
        } while (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f || optionsPanel.activeSelf || pausePanel.activeSelf);
        // The loop sets the position before the frame on which normalizedTime reaches 1, so the
        // enemy is snapped to exactly 2.53 afterwards.
        ScriptMain.SM.enemyList[0].actor.transform.position =
                new Vector3(
                    2.53f,
                    ScriptMain.SM.enemyList[0].actor.transform.position.y,
                    ScriptMain.SM.enemyList[0].actor.transform.position.z);

        // The hit hint plays on layer 3 while the right bar is forced on; after the frame ends the
        // platform's button animation starts on layer 1 and both force flags are cleared.
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show hit", 3, 0f); 
        ScriptMain.SM.scriptBar.forceBarRightOn = true;
        ScriptMain.SM.scriptBar.forceBarRightOff = false;
        yield return new WaitForEndOfFrame();

        // Only these four platforms get a button animation here; any other input value plays
        // nothing on layer 1.
        if (inputInControl == EnumPlatform.Mouse)
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0f);
        }
        if (inputInControl == EnumPlatform.PS4)
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("o", 1, 0f);
        }
        if (inputInControl == EnumPlatform.Xbox1)
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("b", 1, 0f);
        }
        if (inputInControl == EnumPlatform.Switch)
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("a", 1, 0f);
        }
        ScriptMain.SM.scriptBar.forceBarRightOn = false;
        ScriptMain.SM.scriptBar.forceBarRightOff = false;
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("button static right long", 0, 0f);
        if (inputInControl == EnumPlatform.Mouse)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/press the right mouse button to attack enemies on the right");
            messageList.Add("text panel/your mouse cursor can be anywhere on the screen");
            CreateTextPanel(messageList, "attack the enemy");
            AudioManager.audioManager.Play("voice 3");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0f);
        }
        else if (inputInControl == EnumPlatform.PS4)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/press circle to attack enemies on the right");
            CreateTextPanel(messageList, "attack the enemy");
            AudioManager.audioManager.Play("voice 4");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("o", 1, 0f);
        }
        else if (inputInControl == EnumPlatform.Switch)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/press a to attack enemies on the right");
            CreateTextPanel(messageList, "attack the enemy");
            AudioManager.audioManager.Play("voice3 1");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("a", 1, 0f);
        }
        else  // Xbox
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/press b to attack enemies on the right");
            CreateTextPanel(messageList, "attack the enemy");
            AudioManager.audioManager.Play("voice 5");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("b", 1, 0f);
        }
        attackRightLocked = false;
        do
        {
            ScriptMain.SM.enemyList[0].script.mirroredAttack = false;
            ScriptMain.SM.enemyList[0].script.animator.SetFloat("Idle", 0);
            ScriptMain.SM.enemyList[0].script.animator.Play("idle", 0, 0f);
            yield return null;
        } while (!IsAttack(EnumSide.Right));
        ScriptMain.SM.enemyList[0].script.isTutorialStandIn = false;
        ScriptMain.SM.player.animator.Play(ScriptMain.SM.player.attackAnimationName, 0, 0f);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("idle", 0, 0f);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("idle", 3, 0f);
        RemoveTextPanel(1);
        ScriptMain.SM.PlayerAttackClick();
        ScriptMain.SM.clearingActive = false;
        ScriptMain.SM.enemyStream.playListIndex++;
        // Both sides stay locked again until the left prompt is shown.
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            // The left prompt waits until the left bar's sprite colour stops matching the player's
            // bar colour.
            yield return null;
        } while (ScriptMain.SM.scriptBar.spriteRendererBarLeft.color == ScriptMain.SM.scriptPlayStats.playerBarColor);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("button static left long", 0, 0f);
        if (inputInControl == EnumPlatform.Mouse)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/an enemy is touching the blue zone");
            messageList.Add("text panel/press the left mouse button to attack enemies on the left");
            CreateTextPanel(messageList, "attack the enemy");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("mouse left", 1, 0f);
        }
        else if (inputInControl == EnumPlatform.PS4)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/an enemy is touching the blue zone");
            messageList.Add("text panel/press square to attack enemies on the left");
            CreateTextPanel(messageList, "attack the enemy");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("s", 1, 0f);
        }
        else if (inputInControl == EnumPlatform.Switch)
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/an enemy is touching the blue zone");
            messageList.Add("text panel/press y to attack enemies on the left");
            CreateTextPanel(messageList, "attack the enemy");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("y", 1, 0f);
        }
        else // Xbox
        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/an enemy is touching the blue zone");
            messageList.Add("text panel/press x to attack enemies on the left");
            CreateTextPanel(messageList, "attack the enemy");
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("x", 1, 0f);
        }
        // Only the left side is opened here. The right side stays locked from the earlier step
        // until both are freed after this hit.
        attackLeftLocked = false;
        do
        {
            yield return null;
        } while (!IsAttack(EnumSide.Left));
        ScriptMain.SM.player.animator.Play(ScriptMain.SM.player.attackAnimationName, 0, 0f);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("idle", 0, 0f);
        RemoveTextPanel(1);
        ScriptMain.SM.PlayerAttackClick();
        if (inputInControl == EnumPlatform.Mouse)
        {
            // The extra arguments to Play are used only on the mouse path; the other platforms get
            // no voice line at this step.
            AudioManager.audioManager.Play("voice " + 6, 1, false, true, 3);
        }
        // Both sides are free. The round plays on until the multi-round panel and its button are
        // both active.
        attackLeftLocked = false;
        attackRightLocked = false;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.scriptUIPlay.gameobjectMultiRoundPanel.activeSelf || !ScriptMain.SM.scriptUIPlay.gameObjectMultiRoundButton.activeSelf);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        // The overlay now points at the multi-round OK button and is hidden once the panel closes.
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show multi ok", 0, 0f);
        // wait for ok button to be pressed
        do
        {
            yield return null;
        } while (ScriptMain.SM.scriptUIPlay.gameobjectMultiRoundPanel.activeSelf);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);
    }

    /// <summary>
    /// Waits for the play scene, then plays a single voice line and ends.
    /// </summary>
    public IEnumerator TutorialLevel1b()
    {
        do
        {
            yield return null;
        } while (!isPlayScene);
        AudioManager.audioManager.Play("voice 10");
    }

    /// <summary>
    /// Plays its voice line only once the play scene is up and the round has ended.
    /// </summary>
    public IEnumerator TutorialLevel1c()
    {
        do
        {
            yield return null;
        } while (!isPlayScene);
        do
        {
            yield return null;
        } while (!ScriptMain.SM.roundOver);
        AudioManager.audioManager.Play("voice 11");
    }

    /// <summary>
    /// The life display animation plays in full on layer 0 before the overlay is hidden. The
    /// coroutine then waits for the player's action to become ThrowReady and starts a slow-time
    /// period with factor 0.25, followed by a voice line.
    /// </summary>
    public IEnumerator TutorialLevel2()
    {
        do
        {
            yield return null;
        } while (!isPlayScene);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show life", 0, 0f);
        do
        {
            yield return null;
        } while (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);
        do
        {
            yield return null;
        } while (ScriptMain.SM.player.action != EnumCharacterAction.ThrowReady);
        ScriptMain.SM.SetSlowTime(0,          // setTime
                                    0.25f,   // setFactor
                                    0,          // fadeTime
                                    2,        // holdTime
                                    0,          // unlockTime
                                    false,      // interruptible
                                    false,      // delayable
                                    false,      // audible
                                    false);     // vibratable
        AudioManager.audioManager.Play("voice 14");
    }

    /// <summary>
    /// Brawler lesson. It pauses the brawl at the red bar for a right attack, then at the blue bar
    /// for a left attack, then holds the zone explanation while its panel is open. Pause stays
    /// disabled through these steps and is re-enabled only once the player is released.
    /// </summary>
    public IEnumerator TutorialLevel3()
    {
        do
        {
            yield return null;
        } while (!isPlayScene);
        // Sets brawlStats.factor to 0.25 and hides the zone help box. firstTutorialBrawler stays
        // set only until the brawl becomes active.
        brawlStats.factor = 0.25f;
        ScriptMain.SM.showBrawlerZoneHelpBox = false;
        PlayGlobal.firstTutorialBrawler = true;
        PlayGlobal.disablePause = true;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.brawl.active);
        PlayGlobal.firstTutorialBrawler = false;
        attackLeftLocked = true;
        attackRightLocked = true;
        // Waits until brawl.bottom has come down to 0.6361861 or below before showing the red
        // prompt.
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.bottom > 0.6361861f);

        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (red)", 0, 0f);
        // tutorialPause holds the brawl while the prompt is shown, and is cleared after the right
        // attack.
        ScriptMain.SM.brawl.tutorialPause = true;
        yield return new WaitForEndOfFrame();
        // The timer runs on unscaled time for one second. Once layer 0 passes 0.9230769 the clip
        // is replayed at that point each frame, so it holds there instead of finishing.
        float timer = 1f;
        bool pauseAnimation = false;
        do
        {
            timer -= Time.unscaledDeltaTime;
            if (pauseAnimation)
            {
                ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (red)", 0, 0.9230769f);
            }
            else if (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9230769f)
            {
                pauseAnimation = true;
            }
            yield return null;
        } while (timer > 0);
        List<string> messageList = new List<string>();
        messageList.Add("text panel/attack right to remove the red bar");
        messageList.Add("text panel/try not to let it reach the ground!");
        CreateTextPanel(messageList, "brawler");
        AudioManager.audioManager.Play("voice3 5");
        attackRightLocked = false;
        // The red clip stays pinned until a right attack is seen while the pause panel is closed.
        do
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (red)", 0, 0.9230769f);
            yield return null;
        } while (!IsAttack(EnumSide.Right) || pausePanel.activeSelf);
        RemoveTextPanel(1);
        attackLeftLocked = false;
        ScriptMain.SM.PlayerAttackClick();
        ScriptMain.SM.brawl.tutorialPause = false;
        // Both sides are locked again right after the hit is forwarded, so no extra attack reaches
        // the brawl between prompts.
        attackLeftLocked = true;
        attackRightLocked = true;
        // Waiting for bottom to reach 1 first stops the old, already-low value from passing the
        // next threshold check at once.
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.bottom < 1);
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.bottom > 0.6361861f);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        // Blue bar step. It follows the red pattern with the same pin point, and asks for a left
        // attack instead.
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (blue)", 0, 0f);
        ScriptMain.SM.brawl.tutorialPause = true;
        yield return new WaitForEndOfFrame();
        timer = 1f;
        pauseAnimation = false;
        do
        {
            timer -= Time.unscaledDeltaTime;
            if (pauseAnimation)
            {
                ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (blue)", 0, 0.9230769f);
            }
            else if (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9230769f)
            {
                pauseAnimation = true;
            }
            yield return null;
        } while (timer > 0);
        messageList = new List<string>();
        messageList.Add("text panel/attack left to remove the blue bar");
        messageList.Add("text panel/only once per bar!");
        CreateTextPanel(messageList, "brawler");
        AudioManager.audioManager.Play("voice3 6");
        attackLeftLocked = false;
        do
        {
            ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("brawler (blue)", 0, 0.9230769f);
            yield return null;
        } while (!IsAttack(EnumSide.Left));
        RemoveTextPanel(1);
        attackLeftLocked = false;
        ScriptMain.SM.PlayerAttackClick();
        ScriptMain.SM.brawl.tutorialPause = false;
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.bottom < 1);
        // After the next reset to 1, once bottom falls to 0.9 or below, the brawl is paused for
        // the zone explanation.
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.bottom > 0.9f);
        ScriptMain.SM.brawl.tutorialPause = true;
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial brawler zone", 0, 0f);
        do
        {
            // The zone explanation waits until a text panel is active, then pins layer 0 at 0.4
            // for as long as that panel stays open.
            yield return null;
        } while (!textPanel.active);
        pauseAnimation = false;
        do
        {
            if (pauseAnimation)
            {
                ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial brawler zone", 0, 0.4f);
            }
            else if(ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                pauseAnimation = true;
            }
            yield return null;
        } while (textPanel.active);
        // Releasing the player: the brawl resumes, fadeBars is set to 2, both sides unlock, pause
        // is allowed again, and the mash and one-attack tutorial flags are raised.
        ScriptMain.SM.brawl.tutorialPause = false;
        ScriptMain.SM.brawl.fadeBars = 2;
        attackLeftLocked = false;
        attackRightLocked = false;
        PlayGlobal.disablePause = false;
        PlayGlobal.tutorialBrawlerMash = true;
        PlayGlobal.tutorialBrawlerOneAttack = true;
        do
        {
            yield return null;
        } while (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);
        // The zone help box is shown only if the brawl is still running when the zone animation
        // finishes.
        ScriptMain.SM.showBrawlerZoneHelpBox = true;
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);
        if (ScriptMain.SM.brawl.active)
        {
            ScriptMain.SM.scriptUIPlay.gameobjectBrawlerZoneHelpBox.SetActive(true);
        }
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.active);
        // When the brawl ends, the one-attack-per-bar object is hidden and its flag is cleared.
        ScriptMain.SM.scriptUIPlay.gameobjectOneAttackPerBar.SetActive(false);
        PlayGlobal.tutorialBrawlerOneAttack = false;

        // These waits follow the brawl state through off, on, off and on. The coroutine ends when
        // the third brawl begins, counting the one above.
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.active);
        do
        {
            yield return null;
        } while (!ScriptMain.SM.brawl.active);
        do
        {
            yield return null;
        } while (ScriptMain.SM.brawl.active);
        do
        {
            yield return null;
        } while (!ScriptMain.SM.brawl.active);
    }

    /// <summary>
    /// Two-hit lesson. It waits for the first enemy slot to be active at x 4.5 or less and gives it
    /// a two-hits badge. Its combo sprites blink while a pausing OK panel is open. After that, the
    /// first enemy slot gets brief slow time, and each later enemy with an oo combo gets a badge.
    /// </summary>
    public IEnumerator TutorialLevel4()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        // The inner loop waits for the first slot to be active. The outer loop repeats it until
        // that enemy has moved to x 4.5 or less, yielding at least once per pass.
        do
        {
            do
            {
                yield return null;
            } while (!ScriptMain.SM.enemyList[0].actor.activeSelf);
        } while (ScriptMain.SM.enemyList[0].actor.transform.position.x > 4.5f);
        // twoHitsAttached marks the enemy so the scan below never gives it a second badge.
        ScriptMain.SM.enemyList[0].script.twoHitsAttached = true;
        // The badge is parented to the enemy's box and offset 0.5 units down.
        GameObject twoHits = Instantiate(ScriptMain.SM.prefabTwoHits);
        twoHits.transform.parent = ScriptMain.SM.enemyList[0].script.transformBox;
        twoHits.transform.localPosition = new Vector3(0, -0.5f, 0);
        List<string> messageList = new List<string>();
        messageList.Add("text panel/two boxes means two hits");
        CreateTextPanel(messageList, "2 hits", textAccept:"ok", pause:true);
        AudioManager.audioManager.Play("voice 19");
        // Blink on unscaled time: sprites start on, turn off after 0.5 s and back on at 1 s, until
        // the panel closes.
        bool on = true;
        float timer = 0.5f;
        do
        {
            timer -= Time.unscaledDeltaTime;
            if(timer < 0)
            {
                on = !on;
                timer = 0.5f;
            }
            if (on)
            {
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = true;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = true;
            }
            else
            {
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = false;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = false;
            }
            yield return null;
        } while (textPanel.active);
        // Both combo sprites are forced back on, since the panel may close during an off phase.
        ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = true;
        ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = true;
        attackLeftLocked = false;
        attackRightLocked = false;
        ScriptMain.SM.SetSlowTime(0,          // setTime
                                    0.1f,   // setFactor
                                    0,          // fadeTime
                                    0.0f,        // holdTime
                                    2.0f,          // unlockTime
                                    false,      // interruptible
                                    false,      // delayable
                                    false,      // audible
                                    true);      // vibratable

        // Each frame until the round ends, any active enemy that is not dead, brawler or boss, has
        // no badge yet, and has combo1 equal to oo gets one badge.
        do
        {
            for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
            {
                if (
                    ScriptMain.SM.enemyList[i].actor.activeSelf &&
                    !ScriptMain.SM.enemyList[i].script.isDead &&
                    !ScriptMain.SM.enemyList[i].script.isBrawler &&
                    !ScriptMain.SM.enemyList[i].script.isBoss &&
                    !ScriptMain.SM.enemyList[i].script.twoHitsAttached
                )
                {
                    if (ScriptMain.SM.enemyList[i].script.combo1 == EnumCombo.oo)
                    {
                        ScriptMain.SM.enemyList[i].script.twoHitsAttached = true;
                        twoHits = Instantiate(ScriptMain.SM.prefabTwoHits);
                        twoHits.transform.parent = ScriptMain.SM.enemyList[i].script.transformBox;
                        twoHits.transform.localPosition = new Vector3(0, -0.5f, 0);
                    }
                }
            }
            yield return null;
        } while (!ScriptMain.SM.roundOver);
    }

    /// <summary>
    /// Waits for the play scene, then plays one voice line.
    /// </summary>
    public IEnumerator TutorialLevel5()
    {
        do
        {
            yield return null;
        } while (!isPlayScene);
        AudioManager.audioManager.Play("voice 20");
    }

    /// <summary>
    /// Thrower lesson. With attacks locked and tutorialThrower set, it waits until the first enemy
    /// slot is active and its thrower is ready. It then blinks that enemy's sign, shows the thrower
    /// overlay, voice and panel, and after one second unlocks both sides.
    /// </summary>
    public IEnumerator TutorialLevel6()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        PlayGlobal.tutorialThrower = true;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.enemyList[0].actor.activeSelf || !ScriptMain.SM.enemyList[0].script.throwerReady);
        ScriptMain.SM.enemyList[0].script.blinkSign = true;
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial thrower", 0, 0f);
        AudioManager.audioManager.Play("voice 21");
        List<string> messageList =  new List<string>
        {
            "text panel/attack the throwing weapon to block it"
        };
        CreateTextPanel(messageList, "thrower", 3, string.Empty, string.Empty, false);
        // WaitForSeconds counts scaled time, so any slow time stretches this delay in real
        // seconds.
        yield return new WaitForSeconds(1f);
        attackLeftLocked = false;
        attackRightLocked = false;
        // Both miss-forgive timers are set to 5 as attacks are unlocked, and the thrower tutorial
        // flag is cleared.
        ScriptMain.SM.player.missForgiveLeftTimer = 5;
        ScriptMain.SM.player.missForgiveRightTimer = 5;
        PlayGlobal.tutorialThrower = false;

    }

    /// <summary>
    /// Same sequence as level 6, with its own voice line and panel message.
    /// </summary>
    public IEnumerator TutorialLevel7()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        PlayGlobal.tutorialThrower = true;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.enemyList[0].actor.activeSelf || !ScriptMain.SM.enemyList[0].script.throwerReady);
        ScriptMain.SM.enemyList[0].script.blinkSign = true;
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial thrower", 0, 0f);
        AudioManager.audioManager.Play("voice 22");
        List<string> messageList = new List<string>
        {
            "text panel/attack the throwing weapon to catch it"
        };
        CreateTextPanel(messageList, "thrower", 3, string.Empty, string.Empty, false);
        yield return new WaitForSeconds(1f);
        attackLeftLocked = false;
        attackRightLocked = false;
        ScriptMain.SM.player.missForgiveLeftTimer = 5;
        ScriptMain.SM.player.missForgiveRightTimer = 5;
        PlayGlobal.tutorialThrower = false;
    }

    /// <summary>
    /// Same sequence as level 6, with its own voice line and panel message.
    /// </summary>
    public IEnumerator TutorialLevel8()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        PlayGlobal.tutorialThrower = true;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.enemyList[0].actor.activeSelf || !ScriptMain.SM.enemyList[0].script.throwerReady);
        ScriptMain.SM.enemyList[0].script.blinkSign = true;
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial thrower", 0, 0f);
        AudioManager.audioManager.Play("voice 23");
        List<string> messageList = new List<string>
        {
            "text panel/attack the throwing weapon to deflect it"
        };
        CreateTextPanel(messageList, "thrower", 3, string.Empty, string.Empty, false);
        yield return new WaitForSeconds(1f);
        attackLeftLocked = false;
        attackRightLocked = false;
        ScriptMain.SM.player.missForgiveLeftTimer = 5;
        ScriptMain.SM.player.missForgiveRightTimer = 5;
        PlayGlobal.tutorialThrower = false;
    }

    /// <summary>
    /// Same sequence as level 6, with its own voice line and panel message. blinkSign is not set on
    /// the thrower here.
    /// </summary>
    public IEnumerator TutorialLevel9()
    {
        attackLeftLocked = true;
        attackRightLocked = true;
        do
        {
            yield return null;
        } while (!isPlayScene);
        PlayGlobal.tutorialThrower = true;
        do
        {
            yield return null;
        } while (!ScriptMain.SM.enemyList[0].actor.activeSelf || !ScriptMain.SM.enemyList[0].script.throwerReady);
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial thrower", 0, 0f);
        AudioManager.audioManager.Play("voice 24");
        List<string> messageList = new List<string>
        {
            "text panel/attack the throwing weapon to dodge it"
        };
        CreateTextPanel(messageList, "thrower", 3, string.Empty, string.Empty, false);
        yield return new WaitForSeconds(1f);
        attackLeftLocked = false;
        attackRightLocked = false;
        ScriptMain.SM.player.missForgiveLeftTimer = 5;
        ScriptMain.SM.player.missForgiveRightTimer = 5;
        PlayGlobal.tutorialThrower = false;
    }
    #endregion
}
