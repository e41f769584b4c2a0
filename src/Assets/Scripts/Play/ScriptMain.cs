/*
 * Handles an attack press that connected with nothing. It first records press times to detect
 * button mashing, then decides whether the press counts as a miss, based on nearby enemies and the
 * current fight or round mod. A counted miss has a consequence that depends on context: in a boss
 * fight the boss turns and the player lunges, in a brawl the enemy counter-attacks and time may
 * slow, and otherwise the player lunges a fixed miss distance. Each recorded miss then updates
 * shared counters, the miss slider, banners, audio and achievements. Under the Perfection mod a
 * miss kills the player.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
    void PlayerMiss(EnumCharacterAction action)
    {
        // While the slow-motion routine runs, the press is dropped before mash tracking, so it
        // affects nothing.
        if (routineSlowMotion.active)
        {
            return;
        }

        // mashTimes is a sliding window of the last four press times. For example, presses at
        // 10.0, 10.2, 10.5 and 10.8 span 0.8 seconds, under 1, so mashing is flagged. A fifth
        // press removes the oldest entry first.
        mashTimes.Add(Time.time);
        if (mashTimes.Count > 4)
        {
            mashTimes.RemoveAt(0);
        }
        if (mashTimes.Count == 4)
        {
            if (mashTimes[3] - mashTimes[0] < 1f)
            {
                buttonMashTimer = 1f;
                scriptUIPlay.gameObjectButtonMashDetected.SetActive(true);
                if (PlayGlobal.gameMode == EnumGameMode.Story)
                {
                    if (level == 1)
                    {
                        if (brawl.active)
                        {
                            // showedBrawlerMash keeps the level-1 story brawl hint panel from
                            // being created again while the flag stays set.
                            if (showedBrawlerMash == false)
                            {
                                showedBrawlerMash = true;
                                List<string> textList = new List<string>();
                                textList.Add("attack only once for each bar");
                                GameControl.control.CreateTextPanel(textList, "brawler mash", 0f, string.Empty, "ok", true, true, false, null, null);
                            }
                        }
                    }
                }
            }
        }

        // In brawls, in the DeathZone, SawBlade and Warlord mods, and in a boss fight outside a
        // brawl, every press goes to miss handling whatever the enemy distance.
        bool boomerangMiss = false;
        bool missCheck = false;
        if (brawl.active || roundMod == EnumRoundMod.DeathZone || roundMod == EnumRoundMod.SawBlade || roundMod == EnumRoundMod.Warlord || (boss.active && brawl.active == false))
        {
            boomerangMiss = true;
        }
        // The scan covers only active, living enemies on the pressed side. A press qualifies when
        // one is closer than 3.1 plus half of FindSpeedNoHalt(); a speed of 2, for example, gives
        // a 4.1 threshold. The first match ends the scan.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf)
            {
                if (enemyList[i].script.isDead == false)
                {
                    if ((action == EnumCharacterAction.MoveRight && enemyList[i].actor.transform.position.x > player.actor.transform.position.x) || (action == EnumCharacterAction.MoveLeft && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                    {
                        if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < 3.1f + (FindSpeedNoHalt() / 2f))
                        {
                            missCheck = true;
                            break;
                        }
                    }
                }
            }
        }



        if (missCheck || boomerangMiss)
        {
            bool playerMiscalc = false;
            // This copy of the pressed direction later picks the side on which PlayerDie is offset
            // under Perfection.
            EnumCharacterAction originalAction = action;

            // In these mods the press is discarded while a text panel is open. Otherwise both
            // forgiveness timers are zeroed, so the forgiveness test below passes for either
            // direction.
            if (roundMod == EnumRoundMod.DeathZone ||
                    roundMod == EnumRoundMod.BladeStorm ||
                    roundMod == EnumRoundMod.Warlord)
            {
                if (GameControl.control.textPanel.active == true)
                {
                    return;
                }
                player.missForgiveLeftTimer = 0f;
                player.missForgiveRightTimer = 0f;
            }

            // Outside a brawl, a boss fight records a miss only if the boss isn't stunned and lies
            // opposite the pressed direction. The boss then takes the pressed direction, and the
            // miss target is placed missDistance from the player on the boss's side. Pressing
            // toward the boss, or pressing while it is stunned, records no miss.
            if (boss.active && brawl.active == false)
            {
                if (boss.isStunned == false)
                {
                    if (action == EnumCharacterAction.MoveLeft)
                    {
                        if (boss.enemy.actor.transform.position.x > player.actor.transform.position.x)
                        {
                            boss.enemy.script.action = EnumCharacterAction.MoveLeft;
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x + scriptPlayStats.distanceStats.missDistance);
                            scriptBar.MissLeft();
                            playerMiscalc = true;
                        }
                    }
                    if (action == EnumCharacterAction.MoveRight)
                    {
                        if (boss.enemy.actor.transform.position.x < player.actor.transform.position.x)
                        {
                            boss.enemy.script.action = EnumCharacterAction.MoveRight;
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x - scriptPlayStats.distanceStats.missDistance);
                            scriptBar.MissRight();
                            playerMiscalc = true;
                        }
                    }
                }
            }
            else if ((action == EnumCharacterAction.MoveLeft && player.missForgiveLeftTimer <= 0f) || (action == EnumCharacterAction.MoveRight && player.missForgiveRightTimer <= 0f))
            {
                // This branch is reached only when no boss-only fight is running and the
                // forgiveness timer for the pressed side has reached zero or below.
                if (brawl.active)
                {
                    // Every brawl miss resets the cooldown to 1. A positive brawler forgiveness
                    // timer is consumed instead: it is zeroed and the press ends with nothing
                    // recorded.
                    player.missForgiveBrawlerCooldown = 1f;
                    if (player.missForgiveBrawlerTimer > 0f)
                    {
                        player.missForgiveBrawlerTimer = 0f;
                        return;
                    }
                    // The counter-attack runs only when no brawler pause is already active, so
                    // repeated presses during a pause don't stack attacks. Non-expert mode also
                    // slows time and shows a prompt button.
                    if (slowTime.brawlerPause == false)
                    {
                        if (GameControl.control.optionSettings.brawlerExpertMode == false)
                        {
                            SetSlowTime(0f, 0.01f, 1f, 3f, 0f, false, true, true);
                        }
                        // The enemy attacks in the direction pointing from the player toward it.
                        if (brawl.enemy.actor.transform.position.x > player.actor.transform.position.x)
                        {
                            BrawlerAttack(brawl.enemy, EnumCharacterAction.MoveRight);
                        }
                        else
                        {
                            BrawlerAttack(brawl.enemy, EnumCharacterAction.MoveLeft);
                        }
                        if (GameControl.control.optionSettings.brawlerExpertMode == false)
                        {
                            // The right button is shown only when the lowest tap is named "Tap B".
                            // A result of -1, meaning no tap, falls through to the left button.
                            int indexB = BrawlFindLowestTap();
                            if (indexB > -1 && brawl.taps[indexB].name == "Tap B")
                            {
                                brawl.buttonRight.SetActive(true);
                            }
                            else
                            {
                                brawl.buttonLeft.SetActive(true);
                            }
                        }
                        player.enemyReaction = EnumEnemyReaction.BrawlAttack;
                        playerMiscalc = true;
                        missesBrawler++;
                    }
                }
                else
                {
                    // The player lunges in the pressed direction by missDistance, or 1.5 times
                    // that in special run rounds. For example, a missDistance of 2 becomes 3.
                    if (specialType == EnumSpecialType.SpecialRunRound)
                    {
                        if (action == EnumCharacterAction.MoveLeft)
                        {
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x - (scriptPlayStats.distanceStats.missDistance * 1.5f));
                        }
                        else
                        {
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x + (scriptPlayStats.distanceStats.missDistance * 1.5f));
                        }
                    }
                    else
                    {
                        if (action == EnumCharacterAction.MoveLeft)
                        {
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x - scriptPlayStats.distanceStats.missDistance);
                        }
                        else
                        {
                            PlayerSetAttack(EnumCharacterAction.Miss, player.actor.transform.position.x + scriptPlayStats.distanceStats.missDistance);
                        }
                    }
                    missesNoBrawer++;
                    playerMiscalc = true;
                }
            }

            // The shared consequences below run only when one of the branches above recorded a
            // miss.
            if (playerMiscalc)
            {
                if (brawl.active)
                {
                    // In a Kameo story brawl during the pause, the banner names the input
                    // platform's button that matches the prompt shown earlier: red for the right
                    // button, blue for the left.
                    if (slowTime.brawlerPause)
                    {
                        if (PlayGlobal.gameMode == EnumGameMode.Story && PlayGlobal.subMode == EnumSubMode.Kameo)
                        {
                            if (brawl.buttonRight.activeSelf == true)
                            {
                                if (GameControl.control.inputInControl == EnumPlatform.Standalone)
                                {
                                    CreateMomentBanner("banner/press right mouse button", 70f, Color.red, 3f, false, false, 0.75f);
                                }
                                else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                                {
                                    CreateMomentBanner("banner/press circle", 70f, Color.red, 3f, false, false, 0.75f);
                                }
                                else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                                {
                                    CreateMomentBanner("banner/press a", 70f, Color.red, 3f, false, false, 0.75f);
                                }
                                else
                                {
                                    CreateMomentBanner("banner/press b", 70f, Color.red, 3f, false, false, 0.75f);
                                }
                            }
                            else
                            {
                                if (GameControl.control.inputInControl == EnumPlatform.Standalone)
                                {
                                    CreateMomentBanner("banner/press left mouse button", 70f, Color.blue, 3f, false, false, 0.75f);
                                }
                                else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                                {
                                    CreateMomentBanner("banner/press square", 70f, Color.blue, 3f, false, false, 0.75f);
                                }
                                else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                                {
                                    CreateMomentBanner("banner/press y", 70f, Color.blue, 3f, false, false, 0.75f);
                                }
                                else
                                {
                                    CreateMomentBanner("banner/press x", 70f, Color.blue, 3f, false, false, 0.75f);
                                }
                            }
                            if (PlayGlobal.tutorialBrawlerMash)
                            {
                                buttonMashTimer2 = 1f;
                                scriptUIPlay.gameobjectDoNotButtonMash.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -265f);
                                scriptUIPlay.gameobjectDoNotButtonMash.SetActive(true);
                            }
                            // On levels 3 to 5, the third such miss swaps the "don't mash" hint
                            // for the "look at bars" hint. missCounter is not reset here.
                            if (level == 3 || level == 4 || level == 5)
                            {
                                brawl.missCounter++;
                                if (brawl.missCounter >= 3)
                                {
                                    buttonMashTimer2 = 1f;
                                    scriptUIPlay.gameobjectLookAtBars.SetActive(true);
                                    scriptUIPlay.gameobjectDoNotButtonMash.SetActive(false);
                                }
                            }
                        }
                        // This voice line plays for every paused brawl miss, including outside
                        // Kameo. The later feedback block is skipped in that case, so it doesn't
                        // play twice.
                        AudioManager.audioManager.Play("voice miss");
                    }
                }
                // While the post-brawl timer is still running on levels 4 to 6, misses show the
                // "don't mash" hint at a fixed screen offset.
                if (brawl.postBrawlTimer > 0f)
                {
                    if (level == 4 || level == 5 || level == 6)
                    {
                        buttonMashTimer2 = 1f;
                        scriptUIPlay.gameobjectDoNotButtonMash.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -265f);
                        scriptUIPlay.gameobjectDoNotButtonMash.SetActive(true);
                    }
                }
                // Misses in DeathZone, SawBlade and Warlord don't count toward the tally or the
                // slider. The slider is raised only while below 20, so one-step increments stop at
                // 20.
                if (roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord)
                {
                    player.misses++;
                    haltSpeedReturnTime = 0f;
                    spiritAnimator.Play("idle", 0, 0f);
                    if (scriptUIPlay.sliderMisses.value < 20f)
                    {
                        scriptUIPlay.sliderMisses.value++;
                    }
                }
                // Under Perfection a miss is fatal. The death point is one unit to the side of the
                // pressed direction.
                if (roundMod == EnumRoundMod.Perfection)
                {
                    CreateMomentBanner("missing will kill you", 200f, Color.red, 2f, false, false, 1f);
                    if (originalAction == EnumCharacterAction.MoveRight)
                    {
                        PlayerDie(player.actor.transform.position.x + 1f);
                    }
                    else
                    {
                        PlayerDie(player.actor.transform.position.x - 1f);
                    }
                }
                // Banner, slow time and bar feedback need a press that passed the enemy-proximity
                // check outside the three excluded mods. Brawler pauses are skipped, since they
                // gave their own feedback above.
                if (missCheck == true && (roundMod != EnumRoundMod.Warlord && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.DeathZone))
                {
                    if (brawl.active == false || slowTime.brawlerPause == false)
                    {
                        AudioManager.audioManager.Play("voice miss");
                        SetSlowTime(0f, 0.1f, 0f, 0.5f, 0.25f, false, true);
                        if (roundMod == EnumRoundMod.Perfection)
                        {
                            CreateMomentBanner("banner/you miss, you die", 75f, Color.red, 4f, false, true, 1f);
                        }
                        else if (PlayGlobal.gameMode == EnumGameMode.Story && level >= 1 && level <= 7)
                        {
                            if (missesNoBrawer >= 5)
                            {
                                CreateMomentBanner("banner/patience grasshopper", 75f, Color.red, 1f, false, true, 1f);
                            }
                            else
                            {
                                CreateMomentBanner("banner/too early", 75f, Color.red, 1f, false, true, 1f);
                            }
                        }
                        else
                        {
                            CreateMomentBanner("banner/miss", 75f, Color.red, 1f, false, true, 1f);
                        }
                        // The bar records the miss on the side that was pressed.
                        if (action == EnumCharacterAction.MoveLeft)
                        {
                            scriptBar.MissLeft();
                        }
                        else
                        {
                            scriptBar.MissRight();
                        }
                    }
                }
                // Achievement progress is reported once for every recorded miss, whatever the mod.
                GameControl.control.SetAchievements(EnumAchievementType.Miss);
            }
        }
    }
}
