/*
 * Runs pickup effects, special attacks and Steam leaderboard requests as coroutines on the main
 * game script. LifeBoost and SpeedDown each claim a free sprite from boostList, fly it from the
 * pickup point to a HUD spot by the camera, apply their effect, then return the sprite to
 * transformPoolBoost. GreyOut is polled and recomputes its flag on each call; on a false-to-true
 * change it starts GreyOutWave. Earthquake, Freeze and Burn each sit between SpecialStart and
 * SpecialEnd. The leaderboard coroutines share the waitForData flag: it is set before each Steam
 * call and cleared by the matching callback, and the coroutines wait on it, so requests run one at
 * a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
using Steamworks;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Claims the first inactive pooled boost sprite. If none is free, the coroutine ends at once,
    /// with no flight and no life added.
    /// </summary>
    private IEnumerator LifeBoost(Vector3 position)
    {
        GameObject boost = null;

        for(int a = 0; a < boostList.Count; a++)
        {
            if(!boostList[a].actor.activeSelf)
            {
                boostList[a].actor.SetActive(true);
                // Parenting to the camera keeps the sprite with the view between frames, while its
                // world position is still set on each frame below.
                boostList[a].actor.transform.parent = MainCamera.transform;
                boostList[a].script.spriteRenderer.sprite = boostList[a].script.imageHealthBoost;
                boost = boostList[a].actor;
                break;
            }
        }

        if(boost == null)
        {
            yield break;
        }

        float timer = 1.0f;

        do
        {
            // Unscaled time keeps the flight at about 0.5 s even during slow motion. The clamp
            // matters because Mathf.Pow of a negative base with exponent 0.25 gives NaN, which
            // would be written into the transform.
            timer -= Time.unscaledDeltaTime * 2;
            if(timer < 0)
            {
                timer = 0;
            }
            // Lerp runs from the HUD point at t=0 to the pickup point at t=1, so the sprite starts
            // at the pickup. The quarter power eases it: at timer 0.5, t = 0.5^0.25 ≈ 0.84, so the
            // sprite is still mostly at the pickup and then rushes to the HUD near the end.
            boost.transform.position = Vector3.Lerp(new Vector3(MainCamera.transform.position.x, (MainCamera.transform.position.y + 3.068f), 0), position, Mathf.Pow(timer, 0.25f));
            boost.transform.localScale = Vector3.Lerp(new Vector3(0.3f, 0.3f, 1), new Vector3(1, 1, 1), Mathf.Pow(timer, 0.25f));
            yield return null;
        }
        while (timer > 0);

        Slider playerSlider;

        // In coop survival the heal goes to player 1's bar when coopPlayer1Active is set, and
        // otherwise to player 2's bar. Every other mode uses player.lifeSlider.
        if(PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
        {
            if (GameControl.control.coop.coopPlayer1Active)
            {
                playerSlider = player.lifeSlider;
            }
            else
            {
                playerSlider = scriptUIPlay.sliderLifeBar3CoopPlayer2;
            }
        }
        else
        {
            playerSlider = player.lifeSlider;
        }

        // A dead player gets no life, and the coroutine stops here before the heart pulse.
        if(player.action != EnumCharacterAction.Dead)
        {
            // A Unity Slider clamps value to its maxValue, so a full bar stays full.
            playerSlider.value += 1;
        }
        else
        {
            yield break;
        }        
        scriptUIPlay.textLife.text = ((int)playerSlider.value).ToString();

        // The blood frame shows exactly when the bar reads one life and is hidden at any other
        // value.
        if (scriptUIPlay.textLife.text == "1")
        {
            gameobjectBloodFrame.SetActive(true);
        }
        else
        {
            gameobjectBloodFrame.SetActive(false);
        }
        AudioManager.audioManager.Play("medic", 1, false, false, -1, 0);

        // The first pulse phase grows the heart: at timer 1 Lerp gives the base size, and at timer
        // 0 it gives double. The timer is not clamped here because Lerp clamps t itself.
        timer = 1;

        do
        {
            timer -= Time.unscaledDeltaTime * 2;
            if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
            {
                scriptUIPlay.rectHeart.localScale = Vector3.Lerp(Vector3.one * 4, Vector3.one * 2, timer);
            }
            else
            {
                scriptUIPlay.rectHeart.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.one, timer);
            }
            yield return null;
        }
        while (timer > 0);

        // The second phase swaps the ends, so the heart shrinks back to its base size. Coop uses
        // twice the scale of the other modes.
        timer = 1;

        do
        {
            timer -= Time.unscaledDeltaTime * 2;
            if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)
            {
                scriptUIPlay.rectHeart.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.one * 4, timer);
            }
            else
            {
                scriptUIPlay.rectHeart.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 2, timer);
            }
            yield return null;
        }
        while (timer > 0);        

        // Moving the sprite back under the pool and deactivating it lets the search loop at the
        // top claim it again.
        boost.transform.parent = transformPoolBoost;
        boost.SetActive(false);
    }

    /// <summary>
    /// Claims a pooled sprite like LifeBoost but shows the speed-drop image. The slowdown is
    /// applied only when a sprite was free.
    /// </summary>
    private IEnumerator SpeedDown(Vector3 position)
    {
        GameObject boost = null;

        for (int a = 0; a < boostList.Count; a++)
        {
            if (!boostList[a].actor.activeSelf)
            {
                boostList[a].actor.SetActive(true);
                boostList[a].actor.transform.parent = MainCamera.transform;
                boostList[a].script.spriteRenderer.sprite = boostList[a].script.imageSpeedDrop;
                boost = boostList[a].actor;
                break;
            }
        }

        if (boost == null)
        {
            yield break;
        }

        // Halving skills.speed takes effect at once, before the flight. The shown value is
        // bonusSpeed*speed mapped onto 1..3. For example, bonusSpeed 0.5 gives t = 0.25, shown as
        // 1.5, and Mathf.Lerp clamps t to 0..1.
        skills.speed = 0.5f;
        scriptUIPlay.textBonusSpeedPercent.text = Math.Round((Mathf.Lerp(1.0f, 3.0f, bonusSpeed * skills.speed)), 2).ToString();

        float timer = 1.0f;

        do
        {
            timer -= Time.unscaledDeltaTime * 2;
            if (timer < 0)
            {
                timer = 0;
            }
            // Same eased flight as LifeBoost, but the target is 3.65 units left of the camera and
            // slightly higher.
            boost.transform.position = Vector3.Lerp(new Vector3((MainCamera.transform.position.x - 3.65f), (MainCamera.transform.position.y + 3.482f), 0), position, Mathf.Pow(timer, 0.25f));
            boost.transform.localScale = Vector3.Lerp(new Vector3(0.3f, 0.3f, 1), new Vector3(1, 1, 1), Mathf.Pow(timer, 0.25f));
            yield return null;
        }
        while (timer > 0);

        scriptUIPlay.sliderSlowEnemies.gameObject.SetActive(true);
        scriptUIPlay.sliderSlowEnemies.value = 1;
        scriptUIPlay.imageSlowEnemiesYellow.enabled = false;

        // The countdown lasts 5 s of unscaled time and does not tick while PlayGlobal.paused is
        // set. The slider shows the remaining fraction, for example 0.4 after 3 s.
        timer = 5;

        do
        {
            if (!PlayGlobal.paused)
            {
                timer -= Time.unscaledDeltaTime;
            }
            scriptUIPlay.sliderSlowEnemies.value = timer / 5;
            // The top marker's position is reapplied on every frame of the countdown.
            scriptUIPlay.rectSlowEnemiesTop.anchoredPosition = new Vector2(0, -217);

            yield return null;
        }
        while (timer > 0);

        scriptUIPlay.sliderSlowEnemies.gameObject.SetActive(false);
        // The sprite is returned to the pool before the speed ramp, so another pickup can use it
        // during the last second.
        boost.transform.parent = transformPoolBoost;
        boost.SetActive(false);

        timer = 1;

        do
        {
            timer -= Time.unscaledDeltaTime;
            // The ramp runs over 1 s: at timer 1 speed is 0.5, and at timer 0 it is 1. A timer
            // that overshoots below zero is clamped by Lerp, so the ramp always ends at full
            // speed.
            skills.speed = Mathf.Lerp(1.0f, 0.5f, timer);
            scriptUIPlay.textBonusSpeedPercent.text = Math.Round((Mathf.Lerp(1.0f, 3.0f, bonusSpeed * skills.speed)), 2).ToString();
            yield return null;
        }
        while (timer > 0);

        LightUpEnemies(true, true);
    }

    /// <summary>
    /// The previous flag is saved so that the effects at the end of the method run only on the
    /// frame greyOut turns on. Grey-out holds while spiritCounter or skills.greyOutTimer is
    /// positive, or while the right-hand drop weapon kills instantly outside the three listed
    /// specials.
    /// </summary>
    private void GreyOut()
    {
        oldGreyOut = greyOut;
        greyOut = false;

        if (spiritCounter > 0 || skills.greyOutTimer > 0 || (player.scriptWeaponDropRight != null && player.scriptWeaponDropRight.weaponStats.instantKill && specialType != EnumSpecialType.SpecialLightSwordBattle && specialType != EnumSpecialType.SpecialChainsawBattle && specialType != EnumSpecialType.SpecialMiniFight))
        {
            greyOut = true;
        }

        if (greyOut)
        {
            for (int a = 0; a < enemyList.Count; a++)
            {
                // Active, living enemies that are not throwers can be greyed. Among them, only
                // plain enemies and MysteryCombo enemies go on to the combo test.
                if (enemyList[a].actor.activeSelf && !enemyList[a].script.isDead && !enemyList[a].script.isThrower)
                {
                    if (enemyList[a].script.specialEnemy == EnumSpecialEnemy.None || enemyList[a].script.specialEnemy == EnumSpecialEnemy.MysteryCombo)
                    {
                        // Because && binds tighter than ||, an enemy qualifies if any of these
                        // holds: it has a multi-entry combo and is not a brawler; it has a second
                        // combo; it is a brawler not ignoring grey-out, or slow motion is running;
                        // or it is a boss.
                        if(enemyList[a].script.comboString.Count > 1 && !enemyList[a].script.isBrawler || (enemyList[a].script.combo2 != EnumCombo.NONE || (enemyList[a].script.isBrawler && (!enemyList[a].script.ignoreGreyOut || routineSlowMotion.active) || enemyList[a].script.isBoss)))
                        {
                            // Greying an enemy strips its boss and brawler roles, so any running
                            // brawl or boss sequence is ended first.
                            if(brawl.active)
                            {
                                BrawlEnd();
                            }

                            if (boss.active)
                            {
                                BossEnd();
                            }
                            enemyList[a].script.greyedOut = true;
                            enemyList[a].script.isBoss = false;
                            enemyList[a].script.isBrawler = false;
                            enemyList[a].script.combo1 = EnumCombo.o;
                            enemyList[a].script.combo2 = EnumCombo.NONE;
                            enemyList[a].script.specialEnemy = EnumSpecialEnemy.None;
                            // comboString is rebuilt one entry per character of the enum name.
                            // With combo1 set to o this leaves a single "o" entry, before the
                            // combo rotation and colour are refreshed.
                            char[] c = enemyList[a].script.combo1.ToString().ToCharArray();
                            enemyList[a].script.comboString.Clear();
                            for (int b = 0; b < c.Length; b++)
                            {
                                enemyList[a].script.comboString.Add(c[b].ToString());
                            }
                            ActionUpdateTriggerComboRotation(enemyList[a].script.poolNumber);
                            FindEnemyColor(enemyList[a].script);
                        }
                    }
                }
            }

            if(!oldGreyOut)
            {
                LightUpEnemies(true, false);
                // The coroutine is started by name, so StopCoroutine("GreyOutWave") can stop it.
                StartCoroutine("GreyOutWave");
            }
        }
    }

    /// <summary>
    /// Shows the grayscale wave for about 0.7 s of real time. It also sets both miss-forgive timers
    /// to 0.5 at its start.
    /// </summary>
    private IEnumerator GreyOutWave()
    {
        scriptGrayScale.enabled = true;
        player.missForgiveLeftTimer = 0.5f;
        player.missForgiveRightTimer = 0.5f;
        scriptGrayScale.wave = 0;

        do
        {
            // The wave value grows by unscaled time, so slow motion does not stretch the effect.
            scriptGrayScale.wave += Time.unscaledDeltaTime;

            yield return null;
        }
        while (scriptGrayScale.wave < 0.7f);

        scriptGrayScale.enabled = false;
    }

    /// <summary>
    /// The player faces left only when the current action is MoveLeft, and faces right otherwise.
    /// </summary>
    private IEnumerator Earthquake()
    {
        SpecialStart(EnumSpecialType.SpecialEarthquake, EnumAttackType.Normal);

        ClearEnemies(null, 0, true);

        if (player.action == EnumCharacterAction.MoveLeft)
        {
            player.transformRotateTarget = 180;
        }
        else
        {
            player.transformRotateTarget = 0;
        }
        player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);
        player.animator.Play("Earthquake", 0, 0);

        // Animator.Play takes effect on a later update, so the coroutine waits a frame before
        // polling normalizedTime for the end of the Earthquake clip.
        yield return new WaitForEndOfFrame();

        do
        {
            yield return null;
        }
        while (player.animatorInfo.normalizedTime < 1);

        // The quake object is placed at the player's x at ground height. The special does not end
        // until that object has been deactivated again.
        gameobjectEarthquake.SetActive(true);
        gameobjectEarthquake.transform.position = new Vector3(player.actor.transform.position.x, 0, 0);

        // Camera shake is skipped when the noCameraShake option is set. The slow-time call and the
        // yell run either way.
        if (!GameControl.control.optionSettings.noCameraShake)
        {
            setAnimator.Play("Camera Shake VD large", 1, 0);
        }

        SetSlowTime(0, 0.1f, 0.25f, 0.5f, 0.25f, false, false, false, false);
        AudioManager.audioManager.Play("yell", 1, false, false, -1, 0);        

        do
        {
            yield return null;
        }
        while (gameobjectEarthquake.activeSelf);

        SpecialEnd();
    }

    private IEnumerator Freeze()
    {
        // The facing direction comes from the action as it was before SpecialStart and
        // ClearEnemies ran.
        EnumCharacterAction currentAction = player.action;
        SpecialStart(EnumSpecialType.SpecialFreeze, EnumAttackType.Normal);
        ClearEnemies(null, 3);

        yield return new WaitForEndOfFrame();

        gameobjectSnowStorm.SetActive(true);

        if (currentAction == EnumCharacterAction.MoveLeft)
        {
            player.transformRotateTarget = 180;
            // The storm starts 7.5 units on the side the player is facing away from and is rotated
            // to match the facing.
            gameobjectSnowStorm.transform.position = new Vector3(player.actor.transform.position.x + 7.5f, 1, 0);
            gameobjectSnowStorm.transform.rotation = Quaternion.Euler(0, 180, -90);
        }
        else
        {
            player.transformRotateTarget = 0;
            gameobjectSnowStorm.transform.position = new Vector3(player.actor.transform.position.x - 7.5f, 1, 0);
            gameobjectSnowStorm.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);
        player.animator.Play("Freeze", 0, 0);

        AudioManager.audioManager.Play("freeze", 1, false, false, -1, 0);

        List<ScriptEnemy> enemies = new List<ScriptEnemy>();
        for (int a = 0; a < enemyList.Count; a++)
        {
            if (enemyList[a].actor.activeSelf && !enemyList[a].script.isDead && enemyList[a].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                // Only enemies in front of the player are taken. When facing 180 that means x
                // below the player's, and when facing 0 it means x above. BallOfDeath enemies are
                // never taken.
                if ((player.transformRotateTarget > 90 && enemyList[a].actor.transform.position.x < player.actor.transform.position.x) || (player.transformRotateTarget < 90 && enemyList[a].actor.transform.position.x > player.actor.transform.position.x))
                {
                    enemies.Add(enemyList[a].script);

                    if(!enemyList[a].script.isWeapon)
                    {
                        enemyList[a].script.isFreezing = true;
                    }
                    // Stopping each enemy's coroutines halts its own behaviour so the freeze
                    // animation below controls it.
                    enemyList[a].script.StopAllCoroutines();
                }
            }
        }

        if (enemies.Count > 0)
        {
            // Rows hold one enemy each. The column count is taken from the first captured enemy's
            // renderer array.
            Color[,] originalColor = new Color[enemies.Count, enemies[0].spriteRenderer.Length];

            for (int a = 0; a < enemies.Count; a++)
            {
                if(enemies[a].isWeapon)
                {
                    if (enemies[a].transform.position.x < player.actor.transform.position.x)
                    {
                        enemies[a].DieStart(EnumSide.Left, 10);
                    }
                    else
                    {
                        enemies[a].DieStart(EnumSide.Right, 10);
                    }
                    // Weapon entries die at once and are removed, and a-- keeps the next entry
                    // from being skipped. Colours are stored under the index after removal, so
                    // rows match the later loops.
                    enemies.RemoveAt(a);
                    a--;
                }
                else
                {
                    for (int b = 0; b < enemies[a].spriteRenderer.Length; b++)
                    {
                        originalColor[a, b] = enemies[a].spriteRenderer[b].color;
                    }
                }
            }

            // The freeze lasts 0.5 s of scaled time. With f = (timer/0.5)^3, at timer 0.25 f is
            // 0.125, which puts the Frozen clip at normalizedTime 0.875 and the colour 87.5% of
            // the way to light cyan.
            float timer = 0.5f;

            do
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    timer = 0;
                }
                for (int a = 0; a < enemies.Count; a++)
                {
                    enemies[a].animator.Play("Frozen", 0, Mathf.Lerp(1.0f, 0.0f, Mathf.Pow(timer / 0.5f, 3.0f)));
                    for (int b = 0; b < enemies[a].spriteRenderer.Length; b++)
                    {
                        enemies[a].spriteRenderer[b].color = Color.Lerp(new Color(0.6392157f, 1.0f, 1.0f), originalColor[a, b], Mathf.Pow(timer / 0.5f, 3.0f));
                    }
                }
                yield return null;
            }
            while (timer > 0);

            for (int a = 0; a < enemies.Count; a++)
            {
                // Only the first six frozen enemies get an ice prefab, offset toward the side the
                // enemy is on. Every enemy in the list is still removed.
                if (a < 6)
                {
                    if (enemies[a].transform.position.x < player.actor.transform.position.x)
                    {
                        prefabFrozenEnemy[a].SetActive(true);
                        prefabFrozenEnemy[a].transform.position = enemies[a].transform.position + new Vector3(-0.115f, -0.15f);
                        prefabFrozenEnemy[a].transform.eulerAngles = Vector3.zero;
                    }
                    else
                    {
                        prefabFrozenEnemy[a].SetActive(true);
                        prefabFrozenEnemy[a].transform.position = enemies[a].transform.position + new Vector3(0.115f, -0.15f);
                        prefabFrozenEnemy[a].transform.eulerAngles = new Vector3(0, 180, 0);
                    }
                }
                if (boss.active)
                {
                    BossEnd();
                }
                if (brawl.active)
                {
                    BrawlEnd();
                }

                // Special enemies have their sign hidden and their SpecialEnemy routine run before
                // they are counted as killed.
                if(enemies[a].specialEnemy != EnumSpecialEnemy.None)
                {
                    enemies[a].canvasSign.enabled = false;
                    enemies[a].signEnabled = false;
                    enemies[a].SpecialEnemy();
                }                

                // After weapons are dropped and the kill is counted, the enemy is simply
                // deactivated, with no death animation.
                enemies[a].DropAndTakeWeapons(true);
                UpdateEnemiesKilled(enemies[a], false);
                enemies[a].gameObject.SetActive(false);
            }
        }

        // Ice and frost are hidden and the flakes shown. When the flakes stop playing, the
        // children are restored so the next freeze starts from the same layout, and then the storm
        // object is switched off.
        scriptSnowStorm.ice.SetActive(false);
        scriptSnowStorm.frost.SetActive(false);
        scriptSnowStorm.flakes.gameObject.SetActive(true);

        do
        {
            yield return null;
        }
        while (scriptSnowStorm.flakes.isPlaying);

        scriptSnowStorm.ice.SetActive(true);
        scriptSnowStorm.frost.SetActive(true);
        scriptSnowStorm.flakes.gameObject.SetActive(false);
        gameobjectSnowStorm.SetActive(false);

        SpecialEnd();
    }

    /// <summary>
    /// Selects enemies the same way as Freeze, but burns them to black and kills them through
    /// DieStart.
    /// </summary>
    private IEnumerator Burn()
    {
        EnumCharacterAction currentAction = player.action;
        SpecialStart(EnumSpecialType.SpecialBurn, EnumAttackType.Normal);
        ClearEnemies(null, 3);

        yield return new WaitForEndOfFrame();

        gameobjectFireStorm.SetActive(true);

        if (currentAction == EnumCharacterAction.MoveLeft)
        {
            player.transformRotateTarget = 180;
            gameobjectFireStorm.transform.position = new Vector3(player.actor.transform.position.x + 7.5f, 0, 0);
            gameobjectFireStorm.transform.rotation = Quaternion.Euler(0, 180, -90);
        }
        else
        {
            player.transformRotateTarget = 0;
            gameobjectFireStorm.transform.position = new Vector3(player.actor.transform.position.x - 7.5f, 0, 0);
            gameobjectFireStorm.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);
        player.animator.Play("Freeze", 0, 0);

        AudioManager.audioManager.Play("god (fire)", 1, false, false, -1, 0);

        List<ScriptEnemy> enemies = new List<ScriptEnemy>();
        for (int a = 0; a < enemyList.Count; a++)
        {
            if (enemyList[a].actor.activeSelf && !enemyList[a].script.isDead && enemyList[a].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if ((player.transformRotateTarget > 90 && enemyList[a].actor.transform.position.x < player.actor.transform.position.x) || (player.transformRotateTarget < 90 && enemyList[a].actor.transform.position.x > player.actor.transform.position.x))
                {
                    enemies.Add(enemyList[a].script);

                    if(!enemyList[a].script.isWeapon)
                    {
                        enemyList[a].script.isBurning = true;
                        // The burn effect uses the enemy's index in enemyList, not in the local
                        // list, so only enemies in the first six pool slots get one. It is
                        // parented to the upper body so it follows the corpse.
                        if(a < 6)
                        {
                            prefabBurn[a].SetActive(true);
                            prefabBurn[a].transform.position = enemyList[a].script.transformBodyUpper.position;
                            prefabBurn[a].transform.parent = enemyList[a].script.transformBodyUpper;
                        }
                    }
                    enemyList[a].script.StopAllCoroutines();
                }
            }
        }

        if(enemies.Count > 0)
        {
            AudioManager.audioManager.Play("scream 1", 1, false, false, -1, 0);
        }

        // Each enemy gets a fixed row of 13 colour slots.
        Color[,] originalColor = new Color[enemies.Count, 13];

        for (int a = 0; a < enemies.Count; a++)
        {
            if (enemies[a].isWeapon) 
            {
                if (enemies[a].transform.position.x < player.actor.transform.position.x)
                {
                    enemies[a].DieStart(EnumSide.Left, 10);
                }
                else
                {
                    enemies[a].DieStart(EnumSide.Right, 10);
                }
                enemies.RemoveAt(a);
                a--;
            }
            else
            {
                for (int b = 0; b < enemies[a].spriteRenderer.Length; b++)
                {
                    originalColor[a, b] = enemies[a].spriteRenderer[b].color;
                }
                // forceDeath is set before each DieStart call, selecting the neck-hit death. Boss
                // and brawl sequences are ended before the enemy dies.
                forceDeath = EnumDeath.NeckHit;
                if (boss.active)
                {
                    BossEnd();
                }
                if (brawl.active)
                {
                    BrawlEnd();
                }
                enemies[a].DropAndTakeWeapons(true);
                if (enemies[a].transform.position.x < player.actor.transform.position.x)
                {
                    enemies[a].DieStart(EnumSide.Left, 0, false);
                }
                else
                {
                    enemies[a].DieStart(EnumSide.Right, 0, false);
                }
            }
        }

        float timer = 0.5f;

        do
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = 0;
            }
            for (int a = 0; a < enemies.Count; a++)
            {
                for (int b = 0; b < enemies[a].spriteRenderer.Length; b++)
                {
                    // Over 0.5 s of scaled time the colours fade to black on the same cubic curve
                    // as Freeze, and the eye material is forced black on every frame.
                    enemies[a].spriteRenderer[b].color = Color.Lerp(Color.black, originalColor[a, b], Mathf.Pow(timer / 0.5f, 3.0f));
                }
                enemies[a].meshRendererEyes.material.SetColor("_Color", Color.black);
            }
            yield return null;
        }
        while (timer > 0);

        scriptFireStorm.fire.SetActive(false);

        // EmissionModule is a struct that writes through to its particle system, so setting
        // rateOverTime on this copy stops the sparks. The rate of 15 is put back before the storm
        // object is hidden.
        ParticleSystem.EmissionModule emission = scriptFireStorm.sparks.emission;
        emission.rateOverTime = 0;

        yield return new WaitForSeconds(0.5f);

        scriptFireStorm.fire.SetActive(true);
        emission.rateOverTime = 15;

        gameobjectFireStorm.SetActive(false);

        SpecialEnd();
    }

    private IEnumerator Ghost()
    {
        // isGhosting stays true until every step below has finished.
        isGhosting = true;

        float timer = 0.5f;

        do
        {
            timer -= Time.deltaTime;
            // The clip is restarted at frame 0 on every frame for 0.5 s of scaled time, holding it
            // at its start. After that it plays through until normalizedTime reaches 1.
            player.animator.Play("ghost", 0, 0);
            yield return null;
        }
        while (timer > 0);

        do
        {
            yield return null;
        }
        while (player.animatorInfo.normalizedTime < 1);

        Instantiate(prefabSmoke);
        AudioManager.audioManager.Play("firework", 1, false, false, -1, 0);
        // After the smoke, the player's z layer is switched, and the bars, their strokes and the
        // box renderer are hidden.
        SetZLayer(null, "ghost");
        scriptBar.spriteRendererBarLeft.enabled = false;
        scriptBar.spriteRendererBarRite.enabled = false;
        scriptBar.strokeLeft.enabled = false;
        scriptBar.strokeRight.enabled = false;
        player.boxRenderer.enabled = false;

        isGhosting = false;
    }

    /// <summary>
    /// Pairs a pooled GameObject with its script, so loops can test activeSelf and read state
    /// without calling GetComponent. It is serializable so it can appear in the inspector.
    /// </summary>
    [Serializable]
    public class EnemyList
    {
        public GameObject actor;
        public ScriptEnemy script;

        public EnemyList(GameObject a, ScriptEnemy s)
        {
            actor = a;
            script = s;
        }
    }
    [Serializable]
    public class PropList
    {
        public GameObject actor;
        public ScriptProp script;

        public PropList(GameObject a, ScriptProp s)
        {
            actor = a;
            script = s;
        }
    }
    public class WeaponDropList
    {
        public GameObject actor;
        public ScriptWeaponDrop script;

        public WeaponDropList(GameObject a, ScriptWeaponDrop s)
        {
            actor = a;
            script = s;
        }
    }
    public class ThrowingWeaponList
    {
        public GameObject actor;
        public ScriptThrowingWeapon script;

        public ThrowingWeaponList(GameObject a, ScriptThrowingWeapon s)
        {
            actor = a;
            script = s;
        }
    }
    public class BloodEmitterList
    {
        public GameObject actor;
        public ScriptBloodEmitter script;

        public BloodEmitterList(GameObject a, ScriptBloodEmitter s)
        {
            actor = a;
            script = s;
        }
    }
    public partial class ImpactList
    {
        public GameObject actor;
        public ScriptImpact script;
    }

    #region Leaderboard

    /// <summary>
    /// Handles both FindLeaderboard and FindOrCreateLeaderboard results. Clearing waitForData
    /// releases the waiting coroutine. The handle is stored only when the board was found, and
    /// otherwise m_SteamLeaderboard keeps its earlier value.
    /// </summary>
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        waitForData = false;
        leaderboardFound = false;
        if (pCallback.m_bLeaderboardFound != 0)
        {
            leaderboardFound = true;
            m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
        }
    }

    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

        // A count of 0 or 1 means there is no one to compare against, so the placeholder is shown.
        if (pCallback.m_cEntryCount <= 1)        
        {
            scriptUIPlay.textNextScore.text = "--------";
            waitForData = false;
            return;
        }

        LeaderboardEntry_t lbEntry;
        int[] scores = new int[pCallback.m_cEntryCount];
        List<Rivals> getRivals = new List<Rivals>();

        for (int a = 0; a < pCallback.m_cEntryCount; a++)
        {
            scores = new int[pCallback.m_cEntryCount];
            // Each entry is read in the order Steam returns it. Zero detail values are requested,
            // so the scores buffer is not filled.
            SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, a, out lbEntry, scores, 0);
            getRivals.Add(new Rivals(SteamFriends.GetFriendPersonaName(lbEntry.m_steamIDUser), lbEntry.m_nScore, lbEntry.m_steamIDUser));
        }

        rivals = new List<Rivals>();
        CSteamID steamID = SteamUser.GetSteamID();

        // Rivals are the entries listed before the local user. For example, entries A 900, B 800,
        // then the user at 700 give the rivals A and B. If the user is not found, every entry
        // becomes a rival.
        for (int a = 0; a < getRivals.Count; a++)
        {
            if(steamID == getRivals[a].id)
            {
                break;
            }
            rivals.Add(getRivals[a]);
        }

        // An empty list means the user is listed first, so there is no score to beat.
        if (rivals.Count == 0)
        {
            scriptUIPlay.textNextScore.text = "--------";
            waitForData = false;
            return;
        }

        // The last rival is the one just above the user. In the example above, nextScoreToBeat
        // becomes 800.
        nextScoreToBeat = rivals[rivals.Count - 1].score;
        scriptUIPlay.textNextScore.text = nextScoreToBeat.ToString();

        waitForData = false;
    }

    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        waitForData = false;
    }

    /// <summary>
    /// Waits until ticker data has loaded and any pending leaderboard request has finished before
    /// claiming waitForData.
    /// </summary>
    private IEnumerator FindRivals(string boardName)
    {
        do
        {
            yield return null;
        } while (!GameControl.control.tickerDataLoaded);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.FindLeaderboard(boardName);
        OnLeaderboardFindResultCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        if (leaderboardFound)
        {
            waitForData = true;

            // Requests the range -100..0 around the user, meaning up to 100 entries above plus the
            // user's own entry. This last request is not awaited; the download callback clears
            // waitForData later.
            leaderboardHandle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -100, 0);
            OnLeaderboardScoresDownloadedCallResult.Set(leaderboardHandle);
        }
    }

    /// <summary>
    /// Uploads survivalMode.scoreWithMultipliers with KeepBest to the base board, then to boards
    /// named with the monthly, weekly and daily suffixes, creating each one as a descending numeric
    /// board if it does not exist. Each call sets waitForData first and waits for its callback, so
    /// the steps run in order.
    /// </summary>
    private IEnumerator SaveLeaderboard(string boardName)
    {
        // Unlike FindRivals, this claims waitForData at once without waiting for a pending
        // request. PlayGlobal.savingLeaderboards stays true until the last upload's callback.
        waitForData = true;

        PlayGlobal.savingLeaderboards = true;

        leaderboardHandle = SteamUserStats.FindLeaderboard(boardName);
        OnLeaderboardFindResultCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, survivalMode.scoreWithMultipliers, null, 0);
        OnLeaderboardScoreUploadedCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.FindOrCreateLeaderboard(boardName + " " + GameControl.control.GetMonthy(), ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        OnLeaderboardFindResultCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, survivalMode.scoreWithMultipliers, null, 0);
        OnLeaderboardScoreUploadedCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.FindOrCreateLeaderboard(boardName + " " + GameControl.control.GetWeekly(), ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        OnLeaderboardFindResultCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, survivalMode.scoreWithMultipliers, null, 0);
        OnLeaderboardScoreUploadedCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.FindOrCreateLeaderboard(boardName + " " + GameControl.control.GetDaily(), ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        OnLeaderboardFindResultCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        waitForData = true;

        leaderboardHandle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, survivalMode.scoreWithMultipliers, null, 0);
        OnLeaderboardScoreUploadedCallResult.Set(leaderboardHandle);

        do
        {
            yield return null;
        } while (waitForData);

        PlayGlobal.savingLeaderboards = false;
    }

    /// <summary>
    /// Converts seconds since 1970-01-01 UTC into a UTC DateTime. For example, 86400 gives
    /// 1970-01-02 00:00 UTC.
    /// </summary>
    public static DateTime FromUnixTime(long unixTime)
    {
        return epoch.AddSeconds(unixTime);
    }

    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #endregion
}
