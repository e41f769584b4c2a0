/*
 * Handles the slow-motion power and the end of a round. SlowMotionMove is a stage machine that
 * advances one step per call using unscaled frame time. It greys out combo enemies, ramps
 * buttonTimescale down and back up, and stops the slow loop once no live enemy is left. LevelWin,
 * LevelLose and SurvivalLose record the result in roundWon and okToReturn, tidy up the scene and
 * write progress flags into PlayerSave and PlayGlobal, then start the RoundOver or MultiRound
 * coroutine. Those coroutines read the same fields to build the results panels, count up survival
 * scores and save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Does nothing while the stage is Inactive. Setup converts enemies and calls BeginRampDown.
    /// RampDown counts ramp down and then moves to Wait. Wait and RampDown both scan for live
    /// enemies and switch to RampUp when none are left. RampUp lerps the timescale back to 1 and
    /// then returns the stage to Inactive.
    /// </summary>
    public void SlowMotionMove()
    {
        if (routineSlowMotion.stage != RoutineSlowMotion.EnumSlowMotionStage.Inactive)
        {
            // Setup pass. Each active, live, non-thrower enemy that is plain or MysteryCombo and
            // carries more than a single combo is reduced to a greyed-out single-letter enemy.
            if (routineSlowMotion.stage == RoutineSlowMotion.EnumSlowMotionStage.Setup)
            {
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower)
                    {
                        if (enemyList[i].script.specialEnemy == EnumSpecialEnemy.None || enemyList[i].script.specialEnemy == EnumSpecialEnemy.MysteryCombo)
                        {
                            // This matches four kinds of enemy: one with more than one combo
                            // letter that is not a brawler, one with a second combo, a brawler
                            // unless ignoreGreyOut is set while routineSlowMotion.active is false,
                            // and a boss. A plain enemy with one letter and no second combo
                            // matches none of these and is left unchanged.
                            if ((enemyList[i].script.comboString.Count > 1 && !enemyList[i].script.isBrawler) || enemyList[i].script.combo2 != EnumCombo.NONE || (enemyList[i].script.isBrawler && (!enemyList[i].script.ignoreGreyOut || routineSlowMotion.active)) || enemyList[i].script.isBoss)
                            {
                                // Both encounters are ended before the flags are wiped. This can
                                // happen on the first matching enemy; later matches then find them
                                // already inactive.
                                if (brawl.active) //in case the Brawl enemy is slowed down
                                {
                                    BrawlEnd();
                                }
                                if (boss.active)
                                {
                                    BossEnd();
                                }
                                enemyList[i].script.greyedOut = true;
                                enemyList[i].script.isBoss = false;
                                enemyList[i].script.isBrawler = false;
                                enemyList[i].script.combo1 = EnumCombo.o;
                                enemyList[i].script.combo2 = EnumCombo.NONE;
                                enemyList[i].script.specialEnemy = EnumSpecialEnemy.None;
                                // The combo is rebuilt from the enum name. combo1 is o, so
                                // ToString gives "o" and comboString ends up holding the single
                                // entry "o".
                                char[] chars = enemyList[i].script.combo1.ToString().ToCharArray();
                                enemyList[i].script.comboString.Clear();
                                for (int j = 0; j < chars.Length; j++)
                                {
                                    enemyList[i].script.comboString.Add(chars[j].ToString());
                                }
                                // Refreshes the trigger rotation for this pool slot and the enemy
                                // colour so the converted enemy shows its new state.
                                ActionUpdateTriggerComboRotation(enemyList[i].script.poolNumber);
                                FindEnemyColor(enemyList[i].script);
                            }
                        }
                    }
                }
                // Starts the ramp with the configured ramp-down time, then turns on motion blur
                // and plays the slow-down cue.
                routineSlowMotion.BeginRampDown(scriptPlayStats.slowMotionStats.rampDownTime);
                scriptMotionBlur.enabled = true;
                AudioManager.audioManager.Play("slow down", 1f);

                // Looks for an audio source already playing the "timeslow loop" clip so a repeated
                // activation does not start a second copy. Sources with no clip are skipped before
                // their name is read.
                bool loopPlaying = false;
                for (int j = 0; j < AudioManager.audioManager.audioSources.Count; j++)
                {
                    if (AudioManager.audioManager.audioSources[j].source.clip != null)
                    {
                        if (AudioManager.audioManager.audioSources[j].source.clip.name == "timeslow loop" && AudioManager.audioManager.audioSources[j].source.isPlaying)
                        {
                            loopPlaying = true;
                            break;
                        }
                    }
                }
                if (!loopPlaying)
                {
                    AudioManager.audioManager.Play("timeslow loop", 1f, true);
                    // Keeps the source chosen for the loop so the end of Wait can stop it. If the
                    // loop was already playing, the previously stored source is left as it was.
                    routineSlowMotion.timeslowLoop = AudioManager.audioManager.recentlyChosenAudioSource;
                }
                if (CheckTimeEnemyIsValid(0))
                {
                    CreateMomentBanner("banner/slow time", 200f, new Color(0.29411766f, 0.56078434f, 1f), 2f, false, false, 1f);
                }
            }
            if (routineSlowMotion.stage == RoutineSlowMotion.EnumSlowMotionStage.RampDown)
            {
                // ramp counts down in unscaled seconds, so the ramp itself is not slowed by the
                // timescale it changes.
                routineSlowMotion.ramp -= Time.unscaledDeltaTime;
                if (routineSlowMotion.ramp < 0)
                {
                    routineSlowMotion.stage = RoutineSlowMotion.EnumSlowMotionStage.Wait;
                }
                // t = ramp / rampMax. For example, with rampMax 0.5 and ramp 0.25, t is 0.5 and
                // buttonTimescale sits halfway between suspension and 1. Lerp clamps t, so the
                // negative ramp on the final step gives exactly the suspension value.
                buttonTimescale = Mathf.Lerp(scriptPlayStats.slowMotionStats.suspension, 1f, routineSlowMotion.ramp / routineSlowMotion.rampMax);
            }
            if(routineSlowMotion.stage == RoutineSlowMotion.EnumSlowMotionStage.RampUp)
            {
                // Runs on every RampUp step, not once: each step clears active and restores the
                // blind setting saved in routineSlowMotion.blind.
                routineSlowMotion.active = false;
                PlayGlobal.blind = routineSlowMotion.blind; //restore the original blind setting
                routineSlowMotion.ramp -= Time.unscaledDeltaTime;
                if (routineSlowMotion.ramp < 0)
                {
                    routineSlowMotion.stage = RoutineSlowMotion.EnumSlowMotionStage.Inactive;
                }
                // Goes from oldButtonTimescale back to 1 as ramp falls from 1 to 0. For example,
                // old 0.3 with ramp 0.5 gives 1 + (0.3 - 1) * 0.5 = 0.65.
                buttonTimescale = Mathf.Lerp(1f, routineSlowMotion.oldButtonTimescale, routineSlowMotion.ramp / routineSlowMotion.rampMax);
            }
            // done starts true and stays true in any stage other than Wait or RampDown, so
            // LightUpEnemies below only runs while enemies are still being waited on.
            bool done = true;
            if (routineSlowMotion.stage == RoutineSlowMotion.EnumSlowMotionStage.Wait || routineSlowMotion.stage == RoutineSlowMotion.EnumSlowMotionStage.RampDown)
            {
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf)
                    {
                        // Any active enemy that is alive, not a thrower and not a BallOfDeath
                        // keeps slow motion going. Setting i to the count ends the scan at the
                        // first such enemy.
                        if (!enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                        {
                            done = false;
                            i = enemyList.Count;
                        }
                    }
                }
                // Slow motion winds down when no such enemy is found, when the round is over, or
                // when a special is active. The current timescale is saved so RampUp starts from
                // wherever RampDown had reached, even if it ends mid-ramp.
                if (done || roundOver || specialType != EnumSpecialType.None)
                {
                    routineSlowMotion.oldButtonTimescale = buttonTimescale;
                    routineSlowMotion.stage = RoutineSlowMotion.EnumSlowMotionStage.RampUp;
                    // ramp and rampMax are both set to 1, so RampUp always takes one unscaled
                    // second.
                    routineSlowMotion.ramp = 1f;
                    routineSlowMotion.rampMax = routineSlowMotion.ramp;
                    scriptMotionBlur.enabled = false;
                    // timeslowLoop is only assigned when Setup starts the loop itself, so it can
                    // be null here.
                    if (routineSlowMotion.timeslowLoop != null) 
                    {
                        routineSlowMotion.timeslowLoop.Stop();
                    }
                }
            }
            // Still-live enemies get LightUpEnemies(true) on each step while slow motion waits for
            // them.
            if (!done)
            {
                LightUpEnemies(true);
            }
        }
    }

    /// <summary>
    /// Marks the round as won and sets the results buttons to their win layout: restart on the left
    /// and continue centred, with restart and the console button hidden in Rogue. It then ends
    /// brawl and looping sounds, clears thrown weapons and writes progress for the current submode
    /// and level. Finally it starts MultiRound when rounds remain, or RoundOver otherwise.
    /// okToReturn is false here, whereas LevelLose sets it true.
    /// </summary>
    public void LevelWin()
    {
        roundWon = true;
        okToReturn = false;
        scriptUIPlay.textRestart.text = "restart";
        scriptUIPlay.textReturn.text = "continue";
        scriptUIPlay.rectButtonRestart.anchoredPosition = new Vector2(-192f, -191f);
        scriptUIPlay.rectButtonContinue.anchoredPosition = new Vector2(0f, -191f);
        if (PlayGlobal.subMode == EnumSubMode.Rogue)
        {            
            scriptUIPlay.rectButtonRestart.gameObject.SetActive(false);
            scriptUIPlay.gameobjectConsoleButtonUp.SetActive(false);
            
        }
        else
        {
            scriptUIPlay.rectButtonRestart.gameObject.SetActive(true);
            scriptUIPlay.gameobjectConsoleButtonUp.SetActive(true);
        }
        // Set on every win, whatever the submode.
        PlayGlobal.rogueHealConfirmed = true;
        gameobjectBloodFrame.SetActive(false);
        gameobjectTotalBlindness.SetActive(false);
        if (brawl.active)
        {
            BrawlEnd();
        }
        AudioManager.audioManager.StopLoopingFX();
        if (killCounterAnimator.gameObject.activeInHierarchy)
        {
            killCounterAnimator.Play("spin", 0, 0);
        }
        // Outside BladeStorm, active thrown weapons that are not following a target are hidden
        // together with any linked enemy and beam. Weapons still following a target keep running.
        if (roundMod != EnumRoundMod.BladeStorm)
        {
            for (int i = 0; i < throwingWeaponList.Count; i++)
            {
                if (throwingWeaponList[i].actor.activeSelf && !throwingWeaponList[i].script.followingTarget)
                {
                    throwingWeaponList[i].actor.SetActive(false);
                    if (throwingWeaponList[i].script.linkedEnemy != null)
                    {
                        throwingWeaponList[i].script.linkedEnemy.actor.SetActive(false);
                    }
                    if (throwingWeaponList[i].script.linkedWeaponBeam != null)
                    {
                        throwingWeaponList[i].script.linkedWeaponBeam.actor.SetActive(false);
                    }
                }
            }
        }
        AudioManager.audioManager.Play("yell", 0.5f);
        SetSlowTime(0, 0.1f, 0.25f, 1f, 1f, false, true);
        // rounds decides which coroutine starts at the end. It stays 0 for Rogue and for
        // single-round wins. It takes PlayGlobal.multiRound in the tutorial when that is positive,
        // and in any other submode when multiRound is non-zero.
        int rounds = 0;

        // Saved before the tutorial branch below can switch subMode to Map.
        oldSubMode = PlayGlobal.subMode;

        scriptUIPlay.gameobjectRevengeButton.SetActive(false);
        scriptUIPlay.gameobjectButtonSkills.SetActive(false);

        // Goal-based round mods always show the "goal reached" text. Otherwise "perfect" needs
        // zero misses and full life; it also plays a sound, sets the achievement and calls
        // SayPerfect by name after 0.2 s.
        if (roundMod == EnumRoundMod.HorrorShow || roundMod == EnumRoundMod.DeadlyTarget || roundMod == EnumRoundMod.BallOfDeath)
        {
            scriptUIPlay.gameobjectCinematicText.SetActive(true);
            scriptUIPlay.gameobjectCinematicText.GetComponent<ScriptCinematicText>().loc.SetTerm("goal reached");
        }
        else if (player.misses == 0 && player.lifeSlider.value == player.maxLife)
        {
            scriptUIPlay.gameobjectCinematicText.SetActive(true);
            scriptUIPlay.gameobjectCinematicText.GetComponent<ScriptCinematicText>().loc.SetTerm("perfect");
            AudioManager.audioManager.Play("UI perfect", 1f);
            GameControl.control.SetAchievements(EnumAchievementType.Perfect);
            Invoke("SayPerfect", 0.2f);
        }

        if (PlayGlobal.subMode == EnumSubMode.Tutorial)
        {
            // Tutorial progress is written only when multiRound is 1 or less. This marks slot
            // level - 1 as beaten and clears the lock at slot level. Level 16 instead sets the
            // tutorial-complete flag and switches subMode to Map.
            if (PlayGlobal.multiRound <= 1)
            {
                PlayGlobal.animateStars = true;
                PlayerSave.tutorialLevelBeaten[level - 1] = true;
                if (level == 16)
                {
                    PlayGlobal.showTutorialCompleteScreen = true;
                    PlayGlobal.subMode = EnumSubMode.Map;
                    AudioManager.audioManager.Play("voice 78", 1f, false, false, -1, 0f);
                }
                else
                {
                    PlayerSave.tutorialLevelLocked[level] = false;
                }
            }
            // A tutorial level with rounds set still goes through MultiRound.
            if (PlayGlobal.multiRound > 0)
            {
                rounds = PlayGlobal.multiRound;
            }
        }
        else if(PlayGlobal.subMode == EnumSubMode.Rogue)
        {
            // Saves current life into the slot for the active rogue mode and marks the grid cell
            // at the player's position as beaten. The Vector2 coordinates are truncated to int
            // indices.
            if (PlayerSave.rogueInNormalMode == true)
            {
                PlayerSave.rogueLifeNormal = (int)player.lifeSlider.value;
                PlayerSave.rogueGridNormalBeaten[(int)PlayerSave.roguePlayerPositionNormal.x, (int)PlayerSave.roguePlayerPositionNormal.y] = true;
            }
            else
            {
                PlayerSave.rogueLifeBlind = (int)player.lifeSlider.value;
                PlayerSave.rogueGridBlindBeaten[(int)PlayerSave.roguePlayerPositionBlind.x, (int)PlayerSave.roguePlayerPositionBlind.y] = true;
            }

            if(level == 634) //complete gauntlet
            {
                PlayGlobal.video = EnumVideo.Credits;
            }
            if (level == 635) //complete blind level gauntlet
            {
                PlayGlobal.video = EnumVideo.Personal;
            }

            if (level == 634)
            {
                GameControl.control.TestAchievement("Beat the last level in the Gauntlet Normal");
            }
            if (level == 635)
            {
                GameControl.control.TestAchievement("Beat the last level in the Gauntlet Blind");
            }

        }
        else if (PlayGlobal.multiRound == 0)
        {
            // Single-round wins outside the tutorial and Rogue. Map 9 unlocks the next plinko slot
            // only when plinkoLevel + 1 is inside the array, so winning the last slot unlocks
            // nothing. Other maps animate stars and mark the map cell beaten, except for levels
            // 632 and 633.
            if (PlayerSave.mapNumber == 9)
            {
                if (PlayerSave.plinkoLevel + 1 < PlayerSave.plinkLevelUnlocked.Length)
                {
                    PlayerSave.plinkLevelUnlocked[PlayerSave.plinkoLevel + 1] = true;
                }
            }
            else
            {
                PlayGlobal.animateStars = true;
                if (level != 632 && level != 633)
                {
                    PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel] = true;
                }
            }
            // These checks set one-off screen or video flags and achievement tests. They compare
            // the level number, not the map position.
            if (level == 22)
            {
                PlayGlobal.showGemsScreen = true;
            }
            if (level == 250)
            {
                PlayGlobal.showCodeScreen1 = true;
            }
            if (level == 274)
            {
                PlayGlobal.showCodeScreen2 = true;
            }
            if (level == 254)
            {
                PlayGlobal.showEnding1 = true;
            }
            if (level == 286)
            {
                PlayGlobal.video = EnumVideo.Ending;
            }
            if(level >= 389 && level <= 391)
            {
                PlayGlobal.video = EnumVideo.FunnyEnding;
            }

            if (level == 250)
            {
                GameControl.control.TestAchievement("Beat the Bonus Pixel level on the Map");
            }
            if (level == 274)
            {
                GameControl.control.TestAchievement("Beat the Bonus Cloud level on the Map");
            }
            if (level == 286)
            {
                GameControl.control.TestAchievement("Beat the last level on the Map");
            }
        }
        else
        {
            rounds = PlayGlobal.multiRound;
        }
        // A positive rounds count starts MultiRound in place of RoundOver. The CompleteLevel
        // achievement is set on both paths.
        if (rounds > 0)
        {
            StartCoroutine("MultiRound");
        }
        else
        {
            StartCoroutine("RoundOver", true);
        }
        GameControl.control.SetAchievements(EnumAchievementType.CompleteLevel);
    }

    /// <summary>
    /// Counterpart of LevelWin for a lost level. It swaps the button positions so "try again" is
    /// centred and "give up" sits on the left, and sets okToReturn. In Rogue both are replaced by a
    /// centred "game over" and the saved life for the current rogue mode is zeroed. It then decides
    /// whether the revenge-token button appears before starting RoundOver.
    /// </summary>
    public void LevelLose()
    {
        roundWon = false;
        okToReturn = true;
        scriptUIPlay.textRestart.text = "try again";
        scriptUIPlay.textReturn.text = "give up";
        scriptUIPlay.rectButtonRestart.anchoredPosition = new Vector2(0f, -191f);
        scriptUIPlay.rectButtonContinue.anchoredPosition = new Vector2(-192f, -191f);
        if (PlayGlobal.subMode == EnumSubMode.Rogue)
        {
            scriptUIPlay.textReturn.text = "game over";
            scriptUIPlay.rectButtonRestart.gameObject.SetActive(false);
            scriptUIPlay.gameobjectConsoleButtonUp.SetActive(false);
            scriptUIPlay.rectButtonContinue.anchoredPosition = new Vector2(0f, -191f);
            if(PlayGlobal.subMode == EnumSubMode.Rogue)
            {
                if (PlayerSave.rogueInNormalMode == true)
                {
                    PlayerSave.rogueLifeNormal = 0;
                }
                else
                {
                    PlayerSave.rogueLifeBlind = 0;
                }
            }
        }
        else
        {
            scriptUIPlay.rectButtonRestart.gameObject.SetActive(true);
            scriptUIPlay.gameobjectConsoleButtonUp.SetActive(true);
        }
        gameobjectBloodFrame.SetActive(false);
        gameobjectTotalBlindness.SetActive(false);
        if (brawl.active)
        {
            BrawlEnd();
        }
        AudioManager.audioManager.StopLoopingFX();
        // While the glory sword is active, audio source index 1 is also stopped directly.
        if (glorySwordActive)
        {
            AudioManager.audioManager.audioSources[1].source.Stop();
        }
        scriptUIPlay.gameobjectRevengeButton.SetActive(false);
        if (PlayGlobal.subMode != EnumSubMode.Tutorial)
        {
            if (!PlayGlobal.revenge) //we cant active a new one if we are already in revenge, just keep flashing the message
            {
                // The button is offered only when the level data allows revenge tokens and the
                // round mod is none of the six listed. level / 50 picks the group and level % 50
                // the entry; for example, level 123 reads group 2, entry 23.
                if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].cantUseRevengeToken == false
                    && roundMod != EnumRoundMod.Acceleration && roundMod != EnumRoundMod.Perfection && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade
                    && roundMod != EnumRoundMod.TotalBlindness && roundMod != EnumRoundMod.Warlord)
                {
                    scriptUIPlay.gameobjectRevengeButton.SetActive(true);
                    scriptUIPlay.textRoundOverPanelRevengeTokens.text = PlayerSave.revengeTokens.ToString();
                }
            }
            else
            {
                // Moves the existing token badge to its results position.
                scriptUIPlay.scriptRevengeToken.rect.anchoredPosition = new Vector2(315f, -192f);
                scriptUIPlay.gameobjectRevengeButton.SetActive(false);
            }
        }
        StartCoroutine("RoundOver", true);
        GameControl.control.SetAchievements(EnumAchievementType.Lose);
    }

    /// <summary>
    /// Ends a survival run as lost and starts RoundOver. The score with multipliers is sent to the
    /// Steam leaderboard when not in show-off mode and below the fixed cap, and submitted as a
    /// Kongregate stat when that API is active.
    /// </summary>
    public void SurvivalLose()
    {
        roundWon = false;
        okToReturn = true;
        if (brawl.active)
        {
            BrawlEnd();
        }
        StartCoroutine("RoundOver", true);
        GameControl.control.SetAchievements(EnumAchievementType.PlaySurvival);
        if (GameControl.control.specialApi == EnumSpecialApi.Steam && !PlayGlobal.showOffGame && survivalMode.scoreWithMultipliers < 250000000)
        {
            StartCoroutine("SaveLeaderboard", leaderboardName);
        }
        if (GameControl.control.specialApi == EnumSpecialApi.Kongregate)
        {
            KongregateAPI.instance.SubmitStat(leaderboardName, survivalMode.scoreWithMultipliers);
        }
    }

    /// <summary>
    /// Opens the "revenge" confirm panel only when the player has a token and no text panel is
    /// already open, so repeated clicks do not stack panels. The voice line plays only while
    /// showRevengeToken is set, and the flag is then cleared.
    /// </summary>
    public void RevengeToken()
    {
        if (PlayerSave.revengeTokens > 0 && !GameControl.control.textPanel.active)
        {
            GameControl.control.CreateTextPanel(new List<string> { "text panel/would you like to spend one revenge token?", "text panel/you will restart the round with a larger zone", "text panel/you will also regenerate health"}, "revenge");
            AudioManager.audioManager.Play("UI revenge token click", 1f);
            if (PlayGlobal.showRevengeToken)
            {
                PlayGlobal.showRevengeToken = false;
                AudioManager.audioManager.Play("voice3 45", 1f);
            }
        }
    }

    /// <summary>
    /// Results sequence used after LevelLose, LevelWin and SurvivalLose; every caller here passes
    /// wait as true. A loss first plays out the death animation and grave. Then MainMenu mode fills
    /// the level round-over panel and survival fills the survival panel, slides it in, and either
    /// starts the awards or counts up and saves the survival score.
    /// </summary>
    IEnumerator RoundOver(bool wait)
    {        
        roundOver = true;
        ScriptStreak.S.Streak(true);
        scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0f);
        if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
        {
            // When player 1 is active the check reads player 2's life bar, and otherwise the main
            // player's. If that life is above 0, the round resumes with SwapPlayers, unlocked
            // controls and HaltEnemies(4f) instead of showing results.
            if ((GameControl.control.coop.coopPlayer1Active && scriptUIPlay.sliderLifeBar3CoopPlayer2.value > 0f) || (!GameControl.control.coop.coopPlayer1Active && player.lifeSlider.value > 0f))
            {
                yield return new WaitForSeconds(1f);
                StartCoroutine("SwapPlayers");
                lockControls = false;
                roundOver = false;
                ClearNudge();
                HaltEnemies(4f);
                SetSlowTime(0f, 0.1f, 0f, 2f, 2f, true, false);
                yield break;
            }
        }
        if(PlayGlobal.gameMode == EnumGameMode.MainMenu && PlayGlobal.subMode != EnumSubMode.Rogue)
        {
            if (roundWon)
            {
                ManualSpeedUp();
            }
            else
            {
                ManualSpeedDown();
            }
        }
        if (roundWon == false)
        {
            // Waits one frame at a time until layer 0's current animator state reaches
            // normalizedTime 1, which is one full play of that state.
            while (true)
            {
                yield return null;
                AnimatorStateInfo info = player.animator.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1f)
                {
                    break;
                }
            }
            // Then sinks the player 2 units per second of scaled time in world space until y is at
            // or below -4.
            while (true)
            {
                player.actor.transform.Translate(Vector3.down * Time.deltaTime * 2.0f, Space.World);
                yield return null;
                Vector3 pos = player.actor.transform.position;
                if (pos.y <= -4f)
                {
                    break;
                }
            }
            gameobjectGrave.SetActive(true);
            // Places the grave at the camera's x and at y 0.
            gameobjectGrave.transform.position = new Vector3(MainCamera.transform.position.x, 0, 0);
        }

        if (wait)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(.5f);
        }

        // A show-off game ends here, and no results panel is shown.
        if (PlayGlobal.showOffGame)
        {
            GameControl.control.ShowOffEnd(true);
            yield break;
        }

        // MainMenu mode shows the level panel. Any other mode is treated as survival and shows the
        // survival panel after a further 3 s.
        if (PlayGlobal.gameMode == EnumGameMode.MainMenu)
        {
            scriptUIPlay.gameobjectRoundOverPanel.SetActive(true);
            if (roundWon)
            {
                scriptUIPlay.gameObjectRoundOverWin.SetActive(true);
                if (roundMod == EnumRoundMod.HorrorShow || roundMod == EnumRoundMod.DeadlyTarget || roundMod == EnumRoundMod.BallOfDeath)
                {
                    scriptUIPlay.gameobjectGoalReached.SetActive(true);
                }
                else
                {
                    scriptUIPlay.gameobjectGoalReached.SetActive(false);
                }
                scriptUIPlay.rectRoundOverLose.anchoredPosition = new Vector2(0f, -275f);
                // The gauntlet finales check PlayGlobal.gameControlLevel rather than level.
                // Finishing the normal one zeroes its saved life and unlocks blind mode if it is
                // still locked; otherwise it shows the beaten banner.
                if(PlayGlobal.gameControlLevel == 634)
                {
                    PlayerSave.rogueLifeNormal = 0;
                    if (PlayerSave.rogueBlindLocked)
                    {
                        PlayerSave.rogueBlindLocked = false;
                        CreateMomentBanner("banner/rogue blind mode unlocked", 0f, Color.green, 0f, false, false, 1f);
                    }
                    else
                    {
                        CreateMomentBanner("banner/rogue normal mode beaten", 0f, Color.green, 0f, false, false, 1f);
                    }
                    
                }
                if (PlayGlobal.gameControlLevel == 635)
                {
                    PlayerSave.rogueLifeBlind = 0;
                    CreateMomentBanner("banner/rogue blind mode beaten", 0f, Color.green, 0f, false, false, 1f);
                }
            }
            else
            {
                scriptUIPlay.gameObjectRoundOverWin.SetActive(false);
                scriptUIPlay.rectRoundOverLose.anchoredPosition = new Vector2(0f, -80f);
                // Loss hints. The patience hint needs level 16 or below except 3, bonusSpeed from
                // 0 to 0.75 and at least 5 misses not counting brawlers. The brawler hint needs
                // levels 3 to 16 and at least 6 brawler misses. Each hint is switched off when its
                // test fails.
                if (level <= 16 && level != 3 && bonusSpeed >= 0 && bonusSpeed <= 0.75f && missesNoBrawer >= 5)
                {
                    scriptUIPlay.gameobjectPatience.SetActive(true);
                    AudioManager.audioManager.Play("voice3 8", 1f);
                }
                else
                {
                    scriptUIPlay.gameobjectPatience.SetActive(false);
                }
                if (level >= 3 && level <= 16 && missesBrawler >= 6)
                {
                    scriptUIPlay.gameobjectBrawlerHelp.SetActive(true);
                    AudioManager.audioManager.Play("voice3 9", 1f);
                }
                else
                {
                    scriptUIPlay.gameobjectBrawlerHelp.SetActive(false);
                }
            }
            // Tips show when "hide tips" is 0, which is also what GetInt returns for a missing
            // key. The integer Random.Range excludes the upper bound, so any entry of
            // proTipsLevels can be picked.
            if (PlayerPrefs.GetInt("hide tips") == 0)
            {
                scriptUIPlay.textProTipLevels.enabled = true;
                scriptUIPlay.locTipLevels.SetTerm(proTipsLevels[Random.Range(0, proTipsLevels.Length)]);
            }
            else
            {
                scriptUIPlay.textProTipLevels.enabled = false;
            }
        }
        else
        {
            yield return new WaitForSeconds(3f);
            scriptUIPlay.gameobjectSurvivalPanel.SetActive(true);
            scriptUIPlay.textSurvivalScore.text = survivalMode.score.ToString();
            // A survivalLevel of 9 or more reaches the outer else, and 8 fails this inner test, so
            // both show "top tier achieved". Below that, the shown count is tierData at the
            // current level minus tierCounter, or the next level's full tierData value when that
            // difference is 0. For example, tierData 50 with tierCounter 30 shows "20 ".
            if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] < 9)
            {
                if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 1 > 8)
                {
                    scriptUIPlay.locSurvivalNextTier.TermPrefix = "";
                    scriptUIPlay.locSurvivalNextTier.SetTerm("banner/top tier achieved");
                }
                else
                {
                    if (scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] - scriptUIPlay.tierCounter == 0)
                    {
                        scriptUIPlay.locSurvivalNextTier.TermPrefix = scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 1] + " ";
                        scriptUIPlay.locSurvivalNextTier.SetTerm("banner/kills until next tier");
                    }
                    else
                    {
                        scriptUIPlay.locSurvivalNextTier.TermPrefix = (scriptUIPlay.tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]] - scriptUIPlay.tierCounter) + " ";
                        scriptUIPlay.locSurvivalNextTier.SetTerm("banner/kills until next tier");
                    }
                }            
            }
            else
            {
                scriptUIPlay.locSurvivalNextTier.TermPrefix = "";
                scriptUIPlay.locSurvivalNextTier.SetTerm("banner/top tier achieved");
            }
            // Appends the saved high score for the current survival mode after the "your top
            // score" term.
            scriptUIPlay.locSurvivalBestScore.TermSuffix = " " + PlayerSave.highScore[(int)PlayerSave.survivalMode];
            scriptUIPlay.locSurvivalBestScore.SetTerm("your top score");
            if (PlayerPrefs.GetInt("hide tips") == 0)
            {
                scriptUIPlay.textProTipSurvival.enabled = true;
                scriptUIPlay.locTipSurvival.SetTerm(proTipsSurvival[Random.Range(0, proTipsSurvival.Length)]);
            }
            else
            {
                scriptUIPlay.textProTipSurvival.enabled = false;
            }
        }
        AudioManager.audioManager.Play("door", 1f);
        // Replays "rop enter" from frame 0 on every frame for about 0.2 s of scaled time.
        for (float timer = 0.2f; timer >= 0; timer -= Time.deltaTime)
        {
            if (PlayGlobal.gameMode == EnumGameMode.MainMenu)
            {
                scriptUIPlay.animatorRoundOverPanel.Play("rop enter", 0, 0);
            }
            else
            {
                scriptUIPlay.animatorSurvivalPanel.Play("rop enter", 0, 0);
            }
            yield return null;
        }
        if (PlayGlobal.gameMode == EnumGameMode.MainMenu)
        {
            // A win during revenge ends revenge mode, plays the token break, relabels the token
            // and sets the achievement.
            if (PlayGlobal.revenge && roundWon)
            {
                PlayGlobal.revenge = false;
                scriptUIPlay.scriptRevengeToken.animator.Play("break", 0, 0);
                scriptUIPlay.scriptRevengeToken.text.text = "revenge complete";
                scriptUIPlay.scriptRevengeToken.rect.anchoredPosition = new Vector2(315f, -192f);
                GameControl.control.SetAchievements(EnumAchievementType.UseRevengeToken);
            }
            // Both branches build the same number prefix; only the term changes, using
            // "banner/miss" for exactly 1 and "misses" otherwise, including 0.
            if (player.misses == 1)
            {
                scriptUIPlay.locMissedXTimes.TermPrefix = player.misses.ToString() + " ";
                scriptUIPlay.locMissedXTimes.SetTerm("banner/miss");
            }
            else
            {
                scriptUIPlay.locMissedXTimes.TermPrefix = player.misses.ToString() + " ";
                scriptUIPlay.locMissedXTimes.SetTerm("misses");
            }
            yield return new WaitForSeconds(0.5f);
            // After half a second, a win starts AwardSequence. A loss saves only when the level
            // data, found by the same level / 50 and level % 50 lookup, has multiRound 0.
            if (roundWon)
            {
                StartCoroutine("AwardSequence");
            }
            else if(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound == 0)
            {
                GameControl.control.Save();
            }            
        }
        else
        {
            // The shown score climbs in growing steps. Each tick multiplies inc by 1.25 and adds
            // its truncated value, giving steps of 1, 1, 1, 2, 3, 3, 4, and so on. The total is
            // clamped to survivalMode.score, with one tick every 0.05 s. The do-while runs at
            // least once, so a score of 0 still takes one tick and stays at 0.
            float inc = 1f;
            // Kept before any bonus is added, so the blind bonus below is 10% of the raw score
            // without the tier bonus.
            float originalSurvivalScore = survivalMode.score;
            int score = 0;
            
            do
            {                
                inc *= 1.25f;
                score += (int)inc;
                if (score > survivalMode.score)
                {
                    score = survivalMode.score;
                }
                scriptUIPlay.textSurvivalScore.text = score.ToString();
                scriptUIPlay.animatorSurvivalPanel.Play("shake", 0, 0);
                AudioManager.audioManager.Play("UI score", 1f);
                yield return new WaitForSeconds(0.05f);
            }
            while (score < survivalMode.score);
            
            // Tier bonus is the score times (startingSurvivalTier + 1), truncated. For example,
            // score 1000 with starting tier 2 adds 3000, for a total of 4000.
            float tierBonus = survivalMode.score * (PlayGlobal.startingSurvivalTier + 1);
            survivalMode.score += (int)tierBonus;
            scriptUIPlay.textTierMultiplier.text = "starting tier bonus " + (int)tierBonus;
            scriptUIPlay.animatorSurvivalPanel.Play("multiplier", 2, 0);
            AudioManager.audioManager.Play("UI title menu select", 1f);
            
            yield return new WaitForSeconds(0.5f);

            // inc is reset so the next count-up starts again with small steps from where the shown
            // score stopped.
            inc = 1f;
            do
            {
                inc *= 1.25f;
                score += (int)inc;
                if (score > survivalMode.score)
                {
                    score = survivalMode.score;
                }
                scriptUIPlay.textSurvivalScore.text = score.ToString();
                scriptUIPlay.animatorSurvivalPanel.Play("shake", 0, 0);
                AudioManager.audioManager.Play("UI score", 1f);
                yield return new WaitForSeconds(0.05f);
            }
            while (score < survivalMode.score);
            if (PlayGlobal.blind)
            {
                // For example, a raw score of 1000 adds a blind bonus of 100.
                float blindBonus = originalSurvivalScore * 0.1f;
                survivalMode.score += (int)blindBonus;
                scriptUIPlay.textTierMultiplier.text = "blind mode bonus " + (int)blindBonus;
                scriptUIPlay.animatorSurvivalPanel.Play("multiplier", 2, 0);
                AudioManager.audioManager.Play("UI title menu select", 1f);
                yield return new WaitForSeconds(0.5f);
                inc = 1f;
                do
                {
                    inc *= 1.25f;
                    score += (int)inc;
                    if (score > survivalMode.score)
                    {
                        score = survivalMode.score;
                    }
                    scriptUIPlay.textSurvivalScore.text = score.ToString();
                    scriptUIPlay.animatorSurvivalPanel.Play("shake", 0, 0);
                    AudioManager.audioManager.Play("UI score", 1f);
                    yield return new WaitForSeconds(0.05f);
                }
                while (score < survivalMode.score);
            }

            // Only shows the celebration. newHighscore is read here, not set.
            if (PlayGlobal.newHighscore)
            {
                scriptUIPlay.textTierMultiplier.text = "new high score!";
                scriptUIPlay.animatorSurvivalPanel.Play("multiplier", 2, 0);
                AudioManager.audioManager.Play("UI skill button click", 1f);
                AudioManager.audioManager.Play("firework", 1f);
                scriptUIPlay.gameobjectStars.SetActive(true);
            }
            // Saves after all bonuses have been added to survivalMode.score.
            GameControl.control.Save();
        }
    }

    /// <summary>
    /// Shows progress through a multi-round level. The label shows multiRoundMax - multiRound + 2;
    /// for example, max 3 with multiRound 3 shows "round 2". The bar fills from (max - multiRound)
    /// / max to (max - multiRound + 1) / max over half a second, for example from 0 to 1/3.
    /// </summary>
    IEnumerator MultiRound()
    {
        roundOver = true;
        yield return new WaitForSeconds(1f);
        scriptUIPlay.gameobjectMultiRoundPanel.SetActive(true);
        scriptUIPlay.gameObjectMultiRoundButton.SetActive(false);
        if (PlayGlobal.multiRound > 1)
        {
            scriptUIPlay.locMultiRound.TermSuffix = " " + (PlayGlobal.multiRoundMax - PlayGlobal.multiRound + 2);
            scriptUIPlay.locMultiRound.SetTerm("banner/round");
        }
        else
        {
            scriptUIPlay.locMultiRound.TermSuffix = "";
            scriptUIPlay.locMultiRound.SetTerm("all rounds complete");
        }
        // With t 0 this sets the bar to its start value before the fill animation.
        scriptUIPlay.imageMultiRoundBar.fillAmount = Mathf.Lerp(((float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound)) * (1f / PlayGlobal.multiRoundMax), ((float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound + 1)) * (1f / PlayGlobal.multiRoundMax), 0);
        // Progress is saved before the bar animates.
        GameControl.control.Save();
        yield return new WaitForSeconds(0.5f);
        AudioManager.audioManager.Play("UI multiround", 1f);
        float time = 0f;
        do
        {
            // time grows at twice deltaTime, so the do-while fills the bar in about 0.5 s of
            // scaled time.
            time += Time.deltaTime * 2.0f;
            scriptUIPlay.imageMultiRoundBar.fillAmount = Mathf.Lerp(((float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound)) * (1f / PlayGlobal.multiRoundMax), ((float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound + 1)) * (1f / PlayGlobal.multiRoundMax), time);
            yield return null;
        }
        while (time < 1);
        // The continue button appears only when more than one round is left.
        if (PlayGlobal.multiRound > 1)
        {
            scriptUIPlay.gameObjectMultiRoundButton.SetActive(true);
        }
        // Life is carried to PlayGlobal.multiRoundLife only when the level data has multiRound
        // above 0. Misses are always carried over.
        if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound > 0)
        {
            PlayGlobal.multiRoundLife = (int)player.lifeSlider.value;
        }
        PlayGlobal.misses = player.misses;
        // On the last round the stars animate, the map cell is marked beaten in Map subMode, and
        // NextRound is called after 1 s. When more rounds are left, only a banner and voice line
        // play here.
        if (PlayGlobal.multiRound == 1)
        {
            PlayGlobal.animateStars = true;
            if (PlayGlobal.subMode == EnumSubMode.Map)
            {
                PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel] = true;
            }
            yield return new WaitForSeconds(1.0f);
            NextRound();
        }
        else if (PlayGlobal.multiRound > 0)
        {
            CreateMomentBanner("banner/let's go faster!", -200, Color.yellow, 2, false, false, 1);
            AudioManager.audioManager.Play("voice 49", 1f);
        }
    }
}
