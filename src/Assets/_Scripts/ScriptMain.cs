/*
 * Gameplay helpers shared by the main scene script, which read and write the round's state
 * (roundMod, specialType, level, the player and enemy objects, the slow-time record) that the rest
 * of the class also uses. Idle and SetZLayer act on one character, taking a null enemy to mean the
 * player. FindSpeed and FindSpeedNoHalt turn the current mode, level data and bonuses into a
 * movement speed. UpdateEnemiesKilled counts kills and updates the counter, survival score, high
 * score and rival display. The slow-time group works in order: SetSlowTime fills the slowTime
 * record, SlowTimeUpdate advances it on each call and is the path that writes Time.timeScale
 * through SetTimeScale, and SlowTimeCancel ends it early.
 */
using _SPECIAL;
using SimpleJSON;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;
using System;
using Koji;
using UnityEngine.Networking;
using I2.Loc;

public partial class ScriptMain : MonoBehaviour
{
    #region Idle Poses

    /// <summary>
    /// Sets the animator's "Idle" float from the character's target martial art style, and restarts
    /// the idle state when play is true. A non-null scriptEnemy selects that enemy; null selects
    /// the player, whose pose also depends on roundMod. A style that matches no branch leaves the
    /// parameter at whatever value it already had.
    /// </summary>
    public void Idle(ScriptEnemy scriptEnemy = null, bool play = false)
    {
        if (scriptEnemy != null)
        {
            // An enemy whose animator object is inactive in the hierarchy is skipped entirely,
            // including the optional Play call.
            if (scriptEnemy.animator.gameObject.activeInHierarchy)
            {
                if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Unarmed)
                {
                    scriptEnemy.animator.SetFloat("Idle", 0);
                }

                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Sword || scriptEnemy.martialArtStyleTarget == EnumMartialArt.Parasol)
                {
                    scriptEnemy.animator.SetFloat("Idle", 16);
                }

                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Katana)
                {
                    scriptEnemy.animator.SetFloat("Idle", 17);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.BroadSword)
                {
                    scriptEnemy.animator.SetFloat("Idle", 31);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.GreatSword)
                {
                    scriptEnemy.animator.SetFloat("Idle", 32);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.HookSwords)
                {
                    scriptEnemy.animator.SetFloat("Idle", 33);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Kama)
                {
                    scriptEnemy.animator.SetFloat("Idle", 34);
                }
                else if (scriptEnemy.martialArtStyleTarget.ToString().Contains("Light"))
                {
                    // Matches any style whose enum name contains "Light". Because it sits after
                    // the exact matches above, those earlier branches win for any style they name.
                    scriptEnemy.animator.SetFloat("Idle", 18);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.GuanDao)
                {
                    scriptEnemy.animator.SetFloat("Idle", 19);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Staff || scriptEnemy.martialArtStyleTarget == EnumMartialArt.Broom)
                {
                    // UnityEngine.Random.Range with int arguments excludes the upper bound, so
                    // this returns 0 or 1 and each of the two poses is picked about half the time.
                    // The same split is used for Nunchuck and Tonfa below.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        scriptEnemy.animator.SetFloat("Idle", 19);
                    }
                    else
                    {
                        scriptEnemy.animator.SetFloat("Idle", 20);
                    }
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Scythe)
                {
                    scriptEnemy.animator.SetFloat("Idle", 29);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Spear)
                {
                    scriptEnemy.animator.SetFloat("Idle", 30);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Axe || scriptEnemy.martialArtStyleTarget == EnumMartialArt.Club
                    || scriptEnemy.martialArtStyleTarget == EnumMartialArt.Guitar
                )
                {
                    scriptEnemy.animator.SetFloat("Idle", 21);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Chainsaw)
                {
                    scriptEnemy.animator.SetFloat("Idle", 22);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Nunchuck)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        scriptEnemy.animator.SetFloat("Idle", 23);
                    }
                    else
                    {
                        scriptEnemy.animator.SetFloat("Idle", 24);
                    }
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Flail)
                {
                    scriptEnemy.animator.SetFloat("Idle", 28);
                }
                else if (scriptEnemy.martialArtStyleTarget == EnumMartialArt.Tonfa)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        scriptEnemy.animator.SetFloat("Idle", 26);
                    }
                    else
                    {
                        scriptEnemy.animator.SetFloat("Idle", 27);
                    }
                }
                // Play on layer 0 at normalized time 0 restarts the "idle" state from its first
                // frame even if it is already playing, so the new pose shows at once.
                if (play)
                {
                    scriptEnemy.animator.Play("idle", 0, 0f);
                }
            }
        }
        else
        {
            // Choose the Player's idle pose!
            if (roundMod == EnumRoundMod.DrunkenMaster)
            {
                // The three round-mod poses are checked before the unarmed case, so in those
                // rounds an unarmed player never gets a random pose.
                player.animator.SetFloat("Idle", 36);
            }
            else if (roundMod == EnumRoundMod.TotalBlindness)
            {
                player.animator.SetFloat("Idle", 35);
            }
            else if (roundMod == EnumRoundMod.WingChun)
            {
                player.animator.SetFloat("Idle", 37);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Unarmed)
            {
                // The integer overload of Random.Range returns 1 to 15 inclusive, so an unarmed
                // player gets one of fifteen poses at random each call.
                player.animator.SetFloat("Idle", UnityEngine.Random.Range(1, 16));
            }
            
            // This chain is separate from the one above, so when the player's style matches one of
            // its branches, its value replaces any round-mod pose set just before. Unarmed matches
            // none of these branches and keeps its value.
            if (player.martialArtStyleTarget == EnumMartialArt.Sword || player.martialArtStyleTarget == EnumMartialArt.Parasol)
            {
                player.animator.SetFloat("Idle", 16);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Katana)
            {
                player.animator.SetFloat("Idle", 17);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.BroadSword || player.martialArtStyleTarget == EnumMartialArt.GlorySword)
            {
                // The player branch also covers GlorySword and, further down, Prop; the enemy
                // branch above handles neither, so those styles leave an enemy's parameter
                // unchanged.
                player.animator.SetFloat("Idle", 31);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.GreatSword)
            {
                player.animator.SetFloat("Idle", 32);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.HookSwords)
            {
                player.animator.SetFloat("Idle", 33);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Kama)
            {
                player.animator.SetFloat("Idle", 34);
            }
            else if (player.martialArtStyleTarget.ToString().Contains("Light"))
            {
                player.animator.SetFloat("Idle", 18);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.GuanDao)
            {
                player.animator.SetFloat("Idle", 19);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Staff || player.martialArtStyleTarget == EnumMartialArt.Broom)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    player.animator.SetFloat("Idle", 19);
                }
                else
                {
                    player.animator.SetFloat("Idle", 20);
                }
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Scythe)
            {
                player.animator.SetFloat("Idle", 29);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Spear)
            {
                player.animator.SetFloat("Idle", 30);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Axe || player.martialArtStyleTarget == EnumMartialArt.Club
                || player.martialArtStyleTarget == EnumMartialArt.Guitar
            )
            {
                player.animator.SetFloat("Idle", 21);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Chainsaw)
            {
                player.animator.SetFloat("Idle", 22);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Nunchuck)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    player.animator.SetFloat("Idle", 23);
                }
                else
                {
                    player.animator.SetFloat("Idle", 24);
                }
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Flail)
            {
                player.animator.SetFloat("Idle", 28);
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Tonfa)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    player.animator.SetFloat("Idle", 26);
                }
                else
                {
                    player.animator.SetFloat("Idle", 27);
                }
            }
            else if (player.martialArtStyleTarget == EnumMartialArt.Prop)
            {
                player.animator.SetFloat("Idle", 25);
            }
            if (play)
            {
                player.animator.Play("idle", 0, 0f);
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns the current movement speed, including the haltSpeed factor, capped at 20. The first
    /// matching branch wins, so a theme between 14 and 18 takes priority over the Acceleration
    /// round mod and over every game mode.
    /// </summary>
    public float FindSpeed()
    {
        // Speed = level speed + the bonus speed acheived by damage before the enemy attacked + speed adjustment (reset after each attack)
        float value;
        // themes[theme] is the value looked up for the current theme index, and only values 14 to
        // 18 inclusive take this branch.
        if ((themes[theme] >= 14 && themes[theme] <= 18))
        {
            // Level data is stored in groups of 50: level 73 reads group 1, entry 23. Mathf.Lerp
            // clamps bonusSpeed to the 0 to 1 range, so the bonus multiplier runs from 1 to 3;
            // with bonusSpeed 0.5 it is 2, and a base of 4 plus an adjustment of 1 gives 5 times
            // 2, then times haltSpeed and skills.speed.
            value = (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed + GameControl.control.speedAdjustment)
                * Mathf.Lerp(1f, 3f, bonusSpeed) * haltSpeed * skills.speed;
        }
        else if (roundMod == EnumRoundMod.Acceleration)
        {
            // The Acceleration round ignores level data, bonus speed and skills entirely; only
            // haltSpeed scales the speed that round keeps in accelerationRoundSpeed.
            value = accelerationRoundSpeed * haltSpeed;
        }
        else if (PlayGlobal.subMode == EnumSubMode.Rogue)
        {
            value = (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed + GameControl.control.speedAdjustment)
                * Mathf.Lerp(1f, 3f, bonusSpeed) * haltSpeed * skills.speed;
        }
        else if (PlayGlobal.gameMode == EnumGameMode.Action)
        {
            // Only the Action branch also multiplies by the saved manualSpeed setting.
            value = (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed + GameControl.control.speedAdjustment)
                * Mathf.Lerp(1f, 3f, bonusSpeed) * PlayerSave.manualSpeed * haltSpeed * skills.speed;
        }
        else
        {
            // Any remaining case (the survival modes) starts from the enemy stream's
            // survivalStartingSpeed instead of per-level data.
            value = (enemyStream.survivalStartingSpeed + GameControl.control.speedAdjustment)
                * Mathf.Lerp(1f, 3f, bonusSpeed) * haltSpeed * skills.speed;
        }
        // Mathf.Min caps the result at 20 but sets no lower limit; a haltSpeed of 0 gives 0.
        return Mathf.Min(value, 20);
    }

    /// <summary>
    /// Same mode selection and cap of 20 as FindSpeed, but without the haltSpeed factor. The
    /// formulas are not all the same shape as FindSpeed's. In the theme branch the speed adjustment
    /// is added after the multiplications, and the Action and final branches leave the adjustment
    /// out. With base 4, adjustment 1 and a multiplier of 2, the theme branch gives 4 times 2 plus
    /// 1, which is 9, where FindSpeed gives 10 before halt.
    /// </summary>
    public float FindSpeedNoHalt()
    {
        // Speed = level speed + the bonus speed acheived by damage before the enemy attacked + speed adjustment (reset after each attack)
        float value;

        if ((themes[theme] >= 14 && themes[theme] <= 18))
        {
            // Here speedAdjustment is added unscaled after the multiplications rather than inside
            // the brackets.
            value = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed *
                Mathf.Lerp(1f, 3f, bonusSpeed) * skills.speed + GameControl.control.speedAdjustment;
        }
        else if (roundMod == EnumRoundMod.Acceleration)
        {
            value = accelerationRoundSpeed;
        }
        else if (PlayGlobal.subMode == EnumSubMode.Rogue)
        {
            value = (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed + GameControl.control.speedAdjustment)
                * Mathf.Lerp(1f, 3f, bonusSpeed) * skills.speed;
        }
        else if (PlayGlobal.gameMode == EnumGameMode.Action)
        {
            // The speed adjustment is not included in this branch or in the survival branch below.
            value = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].speed *
                Mathf.Lerp(1f, 3f, bonusSpeed) * PlayerSave.manualSpeed * skills.speed;
        }
        else
        {
            value = enemyStream.survivalStartingSpeed *
                Mathf.Lerp(1f, 3f, bonusSpeed) * skills.speed;
        }

        return Mathf.Min(value, 20);
    }

    #region Zlayer

    /// <summary>
    /// Moves every renderer of one character onto the named sorting layer, so the whole body draws
    /// above or below other objects as a single unit. A null scriptEnemy means the player. The
    /// zLayer field records the name for later reads.
    /// </summary>
    public void SetZLayer(ScriptEnemy scriptEnemy, string zlayer)
    {
        if (scriptEnemy == null)
        {
            // Player
            player.zLayer = zlayer;
            // Both the body sprites and their stroke outline sprites must move together, or the
            // outline would draw on a different layer from the sprite it surrounds.
            for (int i = 0; i < player.spriteRenderer.Length; i++)
            {
                player.spriteRenderer[i].sortingLayerName = zlayer;
            }
            for (int i = 0; i < player.spriteRendererStroke.Length; i++)
            {
                player.spriteRendererStroke[i].sortingLayerName = zlayer;
            }
            if (player.scriptWeaponDropLeft != null)
            {
                player.scriptWeaponDropLeft.imageMain.sortingLayerName = zlayer;
            }
            if (player.scriptWeaponDropRight != null)
            {
                player.scriptWeaponDropRight.imageMain.sortingLayerName = zlayer;
                // The extra right-hand sprite is only moved when a right-hand weapon drop exists.
                // Without one it keeps its previous layer.
                player.spriteRendererHandRightSub1.sortingLayerName = zlayer;
            }
            player.spriteRendererHandRight.sortingLayerName = zlayer;
            player.meshRendererEyes.sortingLayerName = zlayer;
            // The eye mesh also has its order within the layer reset to 0 on every call.
            player.meshRendererEyes.sortingOrder = 0;
        }
        else
        {
            // Enemy
            scriptEnemy.zLayer = zlayer;
            for (int i = 0; i < scriptEnemy.spriteRenderer.Length; i++)
            {
                scriptEnemy.spriteRenderer[i].sortingLayerName = zlayer;
            }
            for (int i = 0; i < scriptEnemy.spriteRendererStroke.Length; i++)
            {
                scriptEnemy.spriteRendererStroke[i].sortingLayerName = zlayer;
            }
            if (scriptEnemy.scriptWeaponDropLeft != null)
            {
                scriptEnemy.scriptWeaponDropLeft.imageMain.sortingLayerName = zlayer;
            }
            if (scriptEnemy.scriptWeaponDropRight != null)
            {
                scriptEnemy.scriptWeaponDropRight.imageMain.sortingLayerName = zlayer;
                scriptEnemy.spriteRendererHandRightSub1.sortingLayerName = zlayer;
            }
            scriptEnemy.spriteRendererHandRight.sortingLayerName = zlayer;
            // Enemies additionally carry a bow string renderer, which is moved without a null
            // check, so every enemy passed here needs one assigned.
            scriptEnemy.scriptBowString.stringRenderer.sortingLayerName = zlayer;
            // attachedThrowingWeapons holds indexes into throwingWeaponList. Each stuck weapon's
            // blade and backdrop renderers are moved so they keep drawing with the enemy they are
            // attached to.
            for (int i = 0; i < scriptEnemy.attachedThrowingWeapons.Count; i++)
            {
                throwingWeaponList[scriptEnemy.attachedThrowingWeapons[i]].script.weaponRenderer.sortingLayerName = zlayer;
                throwingWeaponList[scriptEnemy.attachedThrowingWeapons[i]].script.backdropRenderer.sortingLayerName = zlayer;
            }
            scriptEnemy.meshRendererEyes.sortingLayerName = zlayer;
            scriptEnemy.meshRendererEyes.sortingOrder = 0;
        }
    }

    #endregion

    #region Kill Counter/Streaks

    /// <summary>
    /// Records one kill for the given enemy and refreshes the kill display and, outside Action
    /// mode, the survival score, high score and rivals. With visualUpdateOnly true, no counters
    /// change and only the display and score parts below run. In show-off games the method returns
    /// at once and nothing is updated.
    /// </summary>
    public void UpdateEnemiesKilled(ScriptEnemy scriptEnemy, bool visualUpdateOnly = false)
    {
        if (PlayGlobal.showOffGame) { return; }

        if (!visualUpdateOnly)
        {
            // Special enemies go to their own counter, and only the throw-round and run-round
            // specials show that counter on screen.
            if (scriptEnemy.isSpecial)
            {
                specialEnemiesKilled++;
                if (!PlayGlobal.showOffGame)
                {
                    PlayerSave.totalKills++;
                }
                GameControl.control.SetAchievements(EnumAchievementType.KillCount);

                if (specialType == EnumSpecialType.SpecialThrowRound
                    || specialType == EnumSpecialType.SpecialRunRound)
                {
                    scriptUIPlay.UpdateKillCounter(specialEnemiesKilled, true);
                }
            }
            else
            {
                // For normal enemies, the round mod decides whether enemiesKilled advances. The
                // lifetime total and the kill-count achievement are updated regardless.
                bool increment = false;
                if (roundMod == EnumRoundMod.DeadlyTarget)
                {
                    // In a Deadly Target round the kill counter is not advanced here. A target
                    // marker is spawned only for a deadly target that died to a ranged kill, and
                    // it is flagged with killCounter set.
                    if (scriptEnemy.isDeadlyTarget && scriptEnemy.killedByRange)
                    {
                        GameObject target = Instantiate(prefabTarget, scriptEnemy.transformBodyUpper.position, Quaternion.identity);
                        ScriptDeadlyTarget scriptDeadlyTarget = target.GetComponent<ScriptDeadlyTarget>();
                        // The marker's target position is 2 units above where it spawned, at the
                        // enemy's upper body.
                        scriptDeadlyTarget.targetPosition = target.transform.position + new Vector3(0, 2, 0);
                        scriptDeadlyTarget.spriteRenderer.sprite = scriptDeadlyTarget.spriteTarget;
                        scriptDeadlyTarget.spriteRenderer.color = Color.green;
                        scriptDeadlyTarget.killCounter = true;
                    }
                }
                else if (roundMod == EnumRoundMod.BallOfDeath)
                {
                    // In a Ball of Death round, only kills made by the ball count.
                    if (scriptEnemy.killedByBallOfDeath)
                    {
                        increment = true;
                    }
                }
                else if (roundMod == EnumRoundMod.HorrorShow)
                {
                    // No additional kills when a horror show enemy is killed.
                }
                else
                {
                    increment = true;
                }

                if (increment)
                {
                    enemiesKilled++;
                }
                if (!PlayGlobal.showOffGame)
                {
                    PlayerSave.totalKills++;
                }
                GameControl.control.SetAchievements(EnumAchievementType.KillCount);
            }
        }

        // Action mode shows the kills still needed for the level; the other modes show the running
        // total instead.
        if (PlayGlobal.gameMode == EnumGameMode.Action)
        {
            if (roundMod == EnumRoundMod.DeadlyTarget
                || roundMod == EnumRoundMod.BallOfDeath
                || roundMod == EnumRoundMod.HorrorShow)
            {
                // These three round mods count down from the level's modStats.specialKills rather
                // than from numberOfEnemies: with 20 required and 5 killed the counter shows 15.
                scriptUIPlay.UpdateKillCounter(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].modStats.specialKills - enemiesKilled, true);
            }
            else if (roundMod == EnumRoundMod.Warlord)
            {
                // no visual output to hide the player's progress
            }
            else
            {
                // Special modes don't use the bar [>] that the regular modes use
                if (specialType != EnumSpecialType.SpecialHorse
                    && specialType != EnumSpecialType.SpecialThrowRound
                    && specialType != EnumSpecialType.SpecialRunRound)
                {
                    scriptUIPlay.UpdateKillCounter(numberOfEnemies - enemiesKilled, true);
                }
                // The banner fires only when exactly 10 enemies remain and the level is not
                // multi-round. The counter also turns green at that point, and in Challenge mode a
                // voice line plays.
                if (numberOfEnemies - enemiesKilled == 10 && GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound == 0)
                {
                    CreateMomentBanner("banner/10 enemies left", 200, Color.blue);
                    if (PlayGlobal.subMode == EnumSubMode.Challenge)
                    {
                        AudioManager.audioManager.Play("voice 69");
                    }
                    scriptUIPlay.SetKillCounterColor(Color.green);
                }
            }
        }
        else
        {
            // Outside Action mode the counter shows the total killed so far, except in the special
            // horse, throw-round and run-round modes.
            if (specialType != EnumSpecialType.SpecialHorse
                && specialType != EnumSpecialType.SpecialThrowRound
                && specialType != EnumSpecialType.SpecialRunRound)
            {
                // Doesn't use the bar for special modes
                scriptUIPlay.UpdateKillCounter(enemiesKilled, true);
            }

            // Points per kill rise with the saved level of the current survival mode: 1, 2, 5, 10,
            // 20, 35, 50, 75, 100, then 200 at level 9. Any other level adds nothing.
            if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 0)
            {
                survivalMode.score += 1;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 1)
            {
                survivalMode.score += 2;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 2)
            {
                survivalMode.score += 5;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 3)
            {
                survivalMode.score += 10;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 4)
            {
                survivalMode.score += 20;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 5)
            {
                survivalMode.score += 35;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 6)
            {
                survivalMode.score += 50;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 7)
            {
                survivalMode.score += 75;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 8)
            {
                survivalMode.score += 100;
            }
            else if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 9)
            {
                survivalMode.score += 200;
            }

            // Survival Mode also gets bonuses in Blind and High Tier games.
            if (PlayGlobal.blind)
            {
                // The score is multiplied by one more than the starting tier, plus a tenth of the
                // score in blind games. Score 10 at tier 0 gives 10 plus 10, which is 20, then
                // plus 1 when blind, for 21. The float sum is truncated to an int.
                survivalMode.scoreWithMultipliers = (int)(survivalMode.score 
                    + (survivalMode.score * (PlayGlobal.startingSurvivalTier + 1)) 
                    + (survivalMode.score * 0.1f));
            }
            else
            {
                // Same sum without the blind tenth: score 10 at tier 2 gives 10 plus 30, which is
                // 40.
                survivalMode.scoreWithMultipliers = survivalMode.score + (survivalMode.score * (PlayGlobal.startingSurvivalTier + 1));
            }
            
            // With no saved high score for this mode, the flag is set straight away. That makes
            // the high score follow the live score silently, with no celebration.
            if (PlayerSave.highScore[(int)PlayerSave.survivalMode] == 0)
            {
                survivalMode.playedHighScoreScene = true;
            }

            // Once the flag is set, a larger score simply overwrites the saved high score and the
            // top-score text on every kill.
            if (survivalMode.playedHighScoreScene && survivalMode.scoreWithMultipliers > PlayerSave.highScore[(int)PlayerSave.survivalMode])
            {
                PlayerSave.highScore[(int)PlayerSave.survivalMode] = survivalMode.scoreWithMultipliers;
                scriptUIPlay.textTopScore.text = PlayerSave.highScore[(int)PlayerSave.survivalMode].ToString();
            }
            scriptUIPlay.textMyScore.text = survivalMode.scoreWithMultipliers.ToString();

            // The warning voice plays once per run, the first time the score passes 95 percent of
            // the high score. With a high score of 200, that is any score above 190.
            if (survivalMode.scoreWithMultipliers > PlayerSave.highScore[(int)PlayerSave.survivalMode] * 0.95f
                && !survivalMode.playedAboutToBreakHighScore)
            {
                survivalMode.playedAboutToBreakHighScore = true;
                AudioManager.audioManager.Play("voice2 going to break record");
            }

            // The celebration runs only while the flag is still false. The flag is not set here,
            // so the block can repeat on later kills.
            if (survivalMode.scoreWithMultipliers > PlayerSave.highScore[(int)PlayerSave.survivalMode]
                && PlayerSave.highScore[(int)PlayerSave.survivalMode] > 0
                && !survivalMode.playedHighScoreScene)
            {
                NextTheme(true);
                PlayerSave.highScore[(int)PlayerSave.survivalMode] = survivalMode.scoreWithMultipliers;
                scriptUIPlay.textTopScore.text = PlayerSave.highScore[(int)PlayerSave.survivalMode].ToString();
                CreateMomentBanner("banner/new high score", 200, Color.green, 2f, false, true);
                scriptUIPlay.gameobjectCrowd.SetActive(true);
                AudioManager.audioManager.Play("voice2 new high score");
            }

            // Only on Steam, and only outside show-off games. rivals is treated as a stack whose
            // last entry is the next score to beat, and at most one rival is passed per call.
            if (GameControl.control.specialApi == EnumSpecialApi.Steam
                && rivals.Count > 0
                && !PlayGlobal.showOffGame
                && survivalMode.scoreWithMultipliers > nextScoreToBeat)
            {
                // A nextScoreToBeat of 0 drops the top rival without the "defeated" notice.
                if (nextScoreToBeat > 0)
                {
                    scriptUIPlay.locRival.TermPrefix = rivals[rivals.Count - 1].name + " ";
                    scriptUIPlay.locRival.SetTerm("defeated");
                    scriptUIPlay.animatorRival.Play("rival", 0, 0f);
                }
                // Removing the passed rival exposes the next one, whose score becomes the new
                // target. An empty list shows dashes in place of a score.
                rivals.RemoveAt(rivals.Count - 1);
                if (rivals.Count == 0)
                {
                    scriptUIPlay.textNextScore.text = "--------";
                }
                else
                {
                    nextScoreToBeat = rivals[rivals.Count - 1].score;
                    scriptUIPlay.textNextScore.text = nextScoreToBeat.ToString();
                }
            }
        }
    }

    #endregion

    #region Releasing Ragdolls

    /// <summary>
    /// Lets go of the enemy the player is holding and sends it into its dead drop. With addBounce
    /// true, an impulse is applied first. Nothing happens when nothing is held.
    /// </summary>
    public void ReleaseRagdoll(bool addBounce)
    {
        if (player.scriptGrabbedEnemy != null)
        {
            // An enemy caught by a physics prop keeps following its target; every other held enemy
            // stops following the player.
            if (!player.scriptGrabbedEnemy.caughtByPhysicsProp)
            {
                player.scriptGrabbedEnemy.followTarget = false;
            }
            if (addBounce)
            {
                // The attack angle is measured from straight up, with sine giving x and cosine
                // giving y. At 30 degrees the direction is (0.5, 0.87) when the player's rotation
                // target is above 90, and (-0.5, 0.87) otherwise, so the horizontal push depends
                // on which way the player is turned.
                float attackAngle = player.attackStats.angle;
                Vector2 forceDirection;
                if (player.transformRotateTarget > 90)
                {
                    forceDirection = new Vector2(Mathf.Sin(attackAngle * Mathf.Deg2Rad), Mathf.Cos(attackAngle * Mathf.Deg2Rad));
                }
                else
                {
                    forceDirection = new Vector2(Mathf.Sin(-attackAngle * Mathf.Deg2Rad), Mathf.Cos(-attackAngle * Mathf.Deg2Rad));
                }
                // The impulse goes only to the first rigidbody, scaled by the attack's throwForce.
                player.scriptGrabbedEnemy.rigidbodies[0].AddForce(forceDirection * player.attackStats.throwForce, ForceMode2D.Impulse);
            }
            player.scriptGrabbedEnemy.routineDie.DeadDropDown();
            // Clearing the reference makes a second call a no-op until another enemy is grabbed.
            player.scriptGrabbedEnemy = null;
        }
    }

    #endregion

    #region Skill Availability

    /// <summary>
    /// Returns true only when every gate passes. With all false, an active brawl permits only the
    /// KillBrawler and KillBoss skills; with all true, the brawl gate is skipped.
    /// </summary>
    public bool SkillsCanBeUsed(EnumSkillName skillName, bool all = false)
    {
        if (!all && brawl.active && skillName != EnumSkillName.KillBrawler && skillName != EnumSkillName.KillBoss)
        {
            // Skills should only be usable on the brawler at the end of a brawl.
            return false;
        }

        // No skill can be used while the text panel is open or during the mini-fight, beam, knife,
        // chainsaw and light-sword battle specials.
        if (!GameControl.control.textPanel.active
            && specialType != EnumSpecialType.SpecialMiniFight
            && specialType != EnumSpecialType.SpecialBeamBattle
            && specialType != EnumSpecialType.SpecialKnifeStruggle
            && specialType != EnumSpecialType.SpecialChainsawBattle
            && specialType != EnumSpecialType.SpecialLightSwordBattle
        )
        {
            // Challenges can't use skills
            if (PlayGlobal.gameMode != EnumGameMode.Action || PlayGlobal.subMode != EnumSubMode.Challenge)
            {
                // These round mods block skills for the whole round.
                if (roundMod != EnumRoundMod.DeathZone
                    && roundMod != EnumRoundMod.SawBlade
                    && roundMod != EnumRoundMod.Warlord
                    && roundMod != EnumRoundMod.BladeStorm
                    && roundMod != EnumRoundMod.WingChun
                    && roundMod != EnumRoundMod.TotalBlindness
                )
                {
                    // This only fails in cooperative survival while player one is not ready; every
                    // other mode passes.
                    if (PlayGlobal.gameMode != EnumGameMode.Survival || PlayGlobal.subMode != EnumSubMode.CoopSurvival || GameControl.control.coop.player1Ready)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    #endregion

    #region Player turns to face nearest enemy

    /// <summary>
    /// Turns the player to face the nearest live enemy by horizontal distance, and smoothly rotates
    /// the model toward that facing. The search runs only while the player is idle with no action
    /// and no frame-2 wait left. The rotation step runs on every call.
    /// </summary>
    void PlayerRotateAndFaceEnemy(AnimatorStateInfo info)
    {
        // Check positioning to face nearest zombie
        if (player.action == EnumCharacterAction.None && info.IsName("idle") && player.frame2WaitTimer <= 0)
        {
            // Starts at float.MaxValue so the first active, living enemy always becomes the
            // closest. With no such enemy, the previous facing target is kept.
            float closestEnemeyPos = float.MaxValue;

            for (int j = 0; j < enemyList.Count; j++)
            {
                if (enemyList[j].actor.activeSelf && !enemyList[j].script.isDead)
                {
                    // Only the x distance is compared, so height differences are ignored. Equal
                    // distances keep the earlier enemy in the list.
                    if (Mathf.Abs(enemyList[j].actor.transform.position.x - player.actor.transform.position.x) < closestEnemeyPos)
                    {
                        closestEnemeyPos = Mathf.Abs(enemyList[j].actor.transform.position.x - player.actor.transform.position.x);
                        if (enemyList[j].actor.transform.position.x > player.actor.transform.position.x)
                        {
                            player.transformRotateTarget = 0;
                        }
                        else
                        {
                            player.transformRotateTarget = 180;
                        }
                    }
                }
            }
        }

        // Unscaled time is used, so turning keeps full speed during slow time. At 60 frames per
        // second the step is about 25 times 0.0167, roughly 0.42 of the remaining angle per frame.
        player.transformRotate.rotation = Quaternion.Lerp(player.transformRotate.rotation,
                        Quaternion.Euler(0, player.transformRotateTarget, 0), Time.unscaledDeltaTime * 25);
    }

    #endregion

    #region Time

    public void SetTimeScale(float scale)
    {
        // buttonTimescale and testTimescale multiply every requested scale, so a scale of 1 still
        // gives their product rather than exactly 1.
        Time.timeScale = scale * buttonTimescale * testTimescale;
        // If you don't adjust this fixedUpdate rate the physics progress through time more slowly than the user perceives.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    /// <summary>
    /// Starts a slow-time sequence of start delay, ramp down, wait and ramp up, restarting from the
    /// first stage and replacing any sequence in progress. Calls are ignored while the current
    /// sequence was started with cantBeOverWritten, until it ends or is force-cancelled. Enemies
    /// are lit up unless dontLightUp is set.
    /// </summary>
    public void SetSlowTime(float startDelay, float targetTimescale, float rampDownTime, float wait, float rampUpTime = 0, bool canBeCancelled = false,
        bool cantBeOverWritten = false, bool brawlerPause = false, bool dontLightUp = false)
    {
        // The Max copies keep the full durations, so SlowTimeUpdate can turn the remaining time
        // into a 0 to 1 fraction.
        if (!slowTime.cantBeOverWritten)
        {
            slowTime.active = true;
            slowTime.brawlerPause = brawlerPause;
            slowTime.stage = 0;
            slowTime.targetTimescale = targetTimescale;
            slowTime.timerStartDelay = startDelay;
            slowTime.timerRampDownTime = rampDownTime;
            slowTime.timerRampDownTimeMax = rampDownTime;
            slowTime.timerWait = wait;
            slowTime.timerRampUpTime = rampUpTime;
            slowTime.timerRampUpTimeMax = rampUpTime;
            slowTime.canBeCancelled = canBeCancelled;
            slowTime.cantBeOverWritten = cantBeOverWritten;
            if (!dontLightUp)
            {
                LightUpEnemies();
            }
        }
    }

    /// <summary>
    /// Advances the slow-time sequence by one frame and sets the time scale. Stages are separate if
    /// blocks, not else-if, so a stage that finishes moves into the next one within the same call.
    /// With slow time inactive, the scale is reset to 1 on every call.
    /// </summary>
    void SlowTimeUpdate()
    {
        float timeToSet = 1f;

        if (slowTime.active)
        {
            // Start Delay - Slow Time only starts after a delay set by the game.
            if (slowTime.stage == 0)
            {
                // The start delay uses scaled deltaTime while every later stage uses unscaled
                // time, so the later ramps and wait keep real-time length even though the scale is
                // being reduced.
                slowTime.timerStartDelay -= Time.deltaTime;
                if (slowTime.timerStartDelay <= 0)
                {
                    slowTime.stage = 1;
                }
                timeToSet = 1f;
            }
            // Ramp Down - After Start delay ends slow time first accelerates slowly and then suddenly becomes slower - to emphasize the effect.
            if (slowTime.stage == 1)
            {
                slowTime.timerRampDownTime -= Time.unscaledDeltaTime;
                if (slowTime.timerRampDownTime <= 0)
                {
                    slowTime.timerRampDownTime = 0;
                    slowTime.stage = 2;
                }
                // The fraction falls from 1 to 0 as the timer runs out. With target 0.2 and half
                // the ramp left, Lerp(0.2, 1, 0.5) gives 0.6.
                timeToSet = Mathf.Lerp(slowTime.targetTimescale, 1f, slowTime.timerRampDownTime / slowTime.timerRampDownTimeMax);
            }
            // Wait - This is where you have the most time and should use it wisely.
            if (slowTime.stage == 2)
            {
                slowTime.timerWait -= Time.unscaledDeltaTime;
                if (slowTime.timerWait <= 0)
                {
                    slowTime.stage = 3;
                }
                // Holds the target scale for the whole wait.
                timeToSet = slowTime.targetTimescale;
            }
            // Ramp Up - Fastest speed up, to emphasize the slow speed.
            if (slowTime.stage == 3)
            {
                // A ramp-up time of 0 ends the sequence on the first call in this stage, jumping
                // straight back to normal speed.
                slowTime.timerRampUpTime -= Time.unscaledDeltaTime;
                if (slowTime.timerRampUpTime <= 0)
                {
                    // Finishing clears the protection flags and hides both brawl buttons, so a
                    // later SetSlowTime can take effect.
                    timeToSet = 1f;
                    slowTime.active = false;
                    slowTime.brawlerPause = false;
                    slowTime.cantBeOverWritten = false;
                    brawl.buttonLeft.SetActive(false);
                    brawl.buttonRight.SetActive(false);
                }
                if (slowTime.active)
                {
                    // The fraction falls from 1 to 0, moving the scale from the target back toward
                    // 1. With target 0.2 and a quarter of the ramp left, Lerp(1, 0.2, 0.25) gives
                    // 0.8.
                    timeToSet = Mathf.Lerp(1f, slowTime.targetTimescale, slowTime.timerRampUpTime / slowTime.timerRampUpTimeMax);
                }
            }
        }

        // Goes through SetTimeScale so the extra multipliers and the matching physics step are
        // applied every frame.
        SetTimeScale(timeToSet);
    }

    /// <summary>
    /// Ends slow time at once and restores a scale of 1. This happens only if it is active and
    /// either forceCancel is true or the sequence allows cancelling. forceCancel also overrides
    /// cantBeOverWritten.
    /// </summary>
    public void SlowTimeCancel(bool forceCancel)
    {
        if (slowTime.active)
        {
            if (forceCancel || slowTime.canBeCancelled)
            {
                SetTimeScale(1f);
                slowTime.active = false;
                slowTime.brawlerPause = false;
                slowTime.cantBeOverWritten = false;
                brawl.buttonLeft.SetActive(false);
                brawl.buttonRight.SetActive(false);
                // Unlike a natural finish in SlowTimeUpdate, cancelling also removes the moment
                // banner.
                RemoveMomentBanner();
            }
        }
    }

    #endregion
}
