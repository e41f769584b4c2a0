/*
 * Resolves one player attack input. It first resets the player's per-attack state and may roll a
 * tornado kick. It then runs a priority chain of special moves and skills: spirit chain, windmill,
 * double kicks, boss and brawler kills, skill kills and instant special deaths. Most of these
 * claim the attack by clearing the local specialCued flag. If nothing claims it, the normal path
 * sets the movement curve and facing, picks a normal, counter or grab attack whose stats are
 * looked up by name, rolls the targeted enemy's response, chooses a swap move with matching upper
 * or lower moves, and starts animations, twirls and impact effects. State is shared through the
 * player object, the targeted enemyList entry, PlayGlobal skill timers, and ScriptMain fields such
 * as tornadoKick, spiritCounter and the last duck and jump picks.
 */
using Rewired;
using System;
using TMPro;
using TwitchChatter;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Video;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// action is the chosen move, such as MoveLeft, MoveRight or Miss, and targetX is passed only
    /// to SetCurve on the normal path. The whole body sits inside one guard, so nothing happens
    /// unless a target was found or the action is Miss.
    /// </summary>
    private void PlayerSetAttack(EnumCharacterAction action, float targetX)
    {
        if (player.targetFound != EnumTargetFound.None || action == EnumCharacterAction.Miss)
        {
            // Clears the per-attack flags left by the previous attack before anything below reads
            // them. dodge and duckWeapon are set again by the response and weapon checks,
            // noWeaponTrail by the distance check near the end, and attackType and both twirl
            // curves by the attack and twirl picks.
            player.dodge = false;
            player.duckWeapon = false;
            // oldAnimationTime, the prop state and the spirit choice also start fresh for the new
            // attack.
            player.oldAnimationTime = 0f;
            player.noWeaponTrail = false;
            player.propStats.active = false;
            player.spirit = EnumSpirit.None;
            // Restarts the spirit animator at its idle state, and the player's animator layer 1 at
            // the "Shake Stop" state, both from time 0, so neither carries over from the previous
            // attack.
            spiritAnimator.Play("idle", 0, 0f);
            player.animator.Play("Shake Stop", 1, 0f);
            player.attackType = EnumAttackType.Normal;
            player.twirlCurveLeft = EnumTwirlCurve.None;
            player.twirlCurveRight = EnumTwirlCurve.None;
            // A pending brawler pause in slow time is cancelled through SlowTimeCancel(true)
            // before the new attack starts.
            if (slowTime.brawlerPause)
            {
                SlowTimeCancel(true);
            }
            // Snapshots the base transform's local rotation and position before any of the curve,
            // swap or animation steps below run.
            player.oldBaseRotation = player.transformBase.localRotation;
            player.oldBasePosition = player.transformBase.localPosition;
            // This is the local choice of attack kind for this call. It stays Normal unless the
            // selection loop promotes it to a counter, grab or face smash, and it is copied to
            // player.attackType only inside that loop.
            EnumAttackType attackType = EnumAttackType.Normal;
            if (player.bowStats.bow.activeSelf)
            {
                player.bowStats.bow.SetActive(false);
            }
            // missed is written on every call, so it never keeps the last attack's value.
            if (action == EnumCharacterAction.Miss)
            {
                player.missed = true;
            }
            else
            {
                player.missed = false;
            }
            // Prop attacks alternate behind a random gate. After a call where propAttackPossible
            // was true, it is always turned off; otherwise Range(0, 4) returns 0 in one case of
            // four. So two calls in a row never both allow it, and from the off state the chance
            // is 25%.
            if (player.propAttackPossible)
            {
                player.propAttackPossible = false;
            }
            else if (UnityEngine.Random.Range(0, 4) == 0)
            {
                player.propAttackPossible = true;
            }
            else
            {
                player.propAttackPossible = false;
            }
            // WeaponHitDropWeapon runs first. Then the trails of any weapon still held are
            // cleared, so the new swing starts with empty trails. A right-hand spear has a second
            // trail, and the left-hand weapon is only checked when a right-hand one exists.
            WeaponHitDropWeapon();
            if (player.scriptWeaponDropRight != null)
            {
                player.scriptWeaponDropRight.trailRenderer.Clear();
                if (player.scriptWeaponDropRight.weaponStats.weaponType == EnumWeaponType.Spear)
                {
                    player.scriptWeaponDropRight.trailRenderer2.Clear();
                }
                if (player.scriptWeaponDropLeft != null)
                {
                    player.scriptWeaponDropLeft.trailRenderer.Clear();
                }
            }
            // Rolls a tornado kick only when none is pending and the round mod is not Ghost,
            // BladeStorm or PowerWeapon. FindSpeedNoHalt is clamped to 4..9, so a speed of 12 is
            // read as 9. tornadoKickCurve's value is a chance out of 1000: a value of 30 passes
            // for draws 0..29, 3%. A new kick resets tornadoKickCounter.
            if (!tornadoKick && roundMod != EnumRoundMod.Ghost && roundMod != EnumRoundMod.BladeStorm && roundMod != EnumRoundMod.PowerWeapon && UnityEngine.Random.Range(0, 1000) < scriptPlayStats.chanceStats.tornadoKickCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
            {
                tornadoKick = true;
                player.tornadoKickCounter = 0;
            }
            // cueAttack is the accept flag of the selection loop below; it is overwritten inside
            // that loop before it is read.
            bool cueAttack = true;
            // Keeps a tornado kick only against a plain enemy target. It is cancelled by a boss
            // fight or brawl, a miss, a running special, subMode None, a non-enemy target, or a
            // target flagged isBoss or isBrawler, and this also applies to a kick pending from an
            // earlier call. The enemyList reads come after the targetFound test, so a non-enemy
            // target never indexes the list here.
            if (boss.active || brawl.active || action == EnumCharacterAction.Miss || specialType != EnumSpecialType.None || PlayGlobal.subMode == EnumSubMode.None || player.targetFound != EnumTargetFound.Enemy || enemyList[player.targetNumber].script.isBoss || enemyList[player.targetNumber].script.isBrawler)
            {
                tornadoKick = false;
            }
            // Outside brawls, a camera effect with duration left is cut to zero, and Zoom is
            // called with the current orthographic size, 3.6 and 0.
            if (!brawl.active)
            {
                if (scriptCamera.duration > 0f)
                {
                    scriptCamera.duration = 0f;
                    scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0f);
                }
            }
            // specialCued means the attack is still unclaimed. Each special below runs only while
            // it is true and clears it when it takes over, and the normal path at the end runs
            // only if it is still true. In a brawl it starts false and turns true only if at least
            // one tap object is active and not dying. With no live tap, the chain, the normal path
            // and the closing Idle call are all skipped.
            bool specialCued = true;
            if (brawl.active)
            {
                specialCued = false;
                for (int i = 0; i < brawl.taps.Count; i++)
                {
                    if (brawl.taps[i].activeSelf && !brawl.scriptTap[i].dying)
                    {
                        specialCued = true;
                        break;
                    }
                }
            }
            // Arms the spirit chain skill (index 22, checked as EnumSkillName.SpiritChain) when it
            // has at least one star, its timer is below zero and SkillsCanBeUsed agrees. The armed
            // flag lets the spirit block below be entered without the random roll, and it is spent
            // there.
            if (!skills.spiritChainCued && PlayerSave.skillStars[22] > 0 && PlayGlobal.skillTimer[22] < 0f && SkillsCanBeUsed(EnumSkillName.SpiritChain, false))
            {
                skills.spiritChainCued = true;
            }
            // Entry test for the spirit block. Because && binds tighter than ||, a positive
            // spiritCounter enters on its own and skips the mode and target tests. Otherwise the
            // block needs either the spiritChainCurve roll (chance out of 1000 at clamped speed)
            // or the armed skill, plus every mode and target test. In that chain, the targetFound
            // == Enemy test comes before any enemyList read.
            if (specialCued && (spiritCounter > 0 || (UnityEngine.Random.Range(0, 1000) < scriptPlayStats.chanceStats.spiritChainCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)) || skills.spiritChainCued) && (!boss.active && !brawl.active && !routineSlowMotion.active && roundMod != EnumRoundMod.WingChun && action != EnumCharacterAction.Miss && roundMod != EnumRoundMod.BladeStorm && specialType == EnumSpecialType.None && PlayGlobal.subMode != EnumSubMode.None && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isThrower && player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord)))
            {
                specialCued = false;
                // When the skill is armed it is spent here: godSpirit is activated and the
                // cooldown starts. Star level 1, 2 or 3 selects time1, time2 or time3; any other
                // level leaves the timer as it was. The selected value is stored as the maximum
                // before 2.17 is added, so with time2 = 30 the maximum is 30 and the live timer is
                // 32.17. The skill is usable again only once the timer is below zero.
                if (skills.spiritChainCued)
                {
                    skills.spiritChainCued = false;
                    GameControl.control.godSpirit.SetActive(true);
                    if (PlayerSave.skillStars[22] == 1)
                    {
                        PlayGlobal.skillTimer[22] = GameControl.control.skillStats.timer[22].time1;
                    }
                    if (PlayerSave.skillStars[22] == 2)
                    {
                        PlayGlobal.skillTimer[22] = GameControl.control.skillStats.timer[22].time2;
                    }
                    if (PlayerSave.skillStars[22] == 3)
                    {
                        PlayGlobal.skillTimer[22] = GameControl.control.skillStats.timer[22].time3;
                    }
                    PlayGlobal.skillTimerMax[22] = PlayGlobal.skillTimer[22];
                    PlayGlobal.skillTimer[22] += 2.17f;
                    // Moving the skill's UI entry to sibling index 100 places it after its
                    // siblings, so it draws on top. The skill animator then restarts the "skill ui
                    // (right)" state.
                    scriptUIPlay.imageSkillTimer[22].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[22].Play("skill ui (right)", 0, 0f);
                }
                // spiritCounter stretches a chain over several attacks. A fresh chain sets it to
                // 2, and each later attack that enters through a positive counter lowers it by
                // one. So the start plus counter steps 2 -> 1 -> 0 span three attacks. A Miss
                // during a chain zeroes the counter at once.
                if (spiritCounter == 0)
                {
                    spiritCounter = 2;
                }
                else
                {
                    spiritCounter--;
                    if (action == EnumCharacterAction.Miss)
                    {
                        spiritCounter = 0;
                    }
                }
                // The mode and target tests are repeated here because counter-driven entries
                // skipped them. SpecialSpirit starts for the target index only when they hold.
                // Otherwise specialCued is set back to true and the attack moves on to the next
                // checks, while the counter change above still stands.
                if (!boss.active && !brawl.active && !routineSlowMotion.active && roundMod != EnumRoundMod.WingChun && action != EnumCharacterAction.Miss && roundMod != EnumRoundMod.BladeStorm && specialType == EnumSpecialType.None && PlayGlobal.subMode != EnumSubMode.None && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isThrower && player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord)
                {
                    base.StartCoroutine("SpecialSpirit", player.targetNumber);
                }
                else
                {
                    specialCued = true;
                }
            }
            // Windmill skill (index 17), checked before the random windmill roll. It needs an
            // unclaimed attack, no boss, brawl, slow-motion routine or running special, and an
            // enemy target with style target Other that is not a Time or BallOfDeath special
            // enemy. It counts toward the UseSkills achievement, plays a voice clip one time in
            // five, and sets its cooldown in the same way as the spirit chain before handing the
            // target entry to SpecialWindmill.
            if (specialCued && !boss.active && !brawl.active && !routineSlowMotion.active && specialType == EnumSpecialType.None && player.targetFound == EnumTargetFound.Enemy && player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && PlayerSave.skillStars[17] > 0 && PlayGlobal.skillTimer[17] < 0f && SkillsCanBeUsed(EnumSkillName.Windmill, false))
            {
                GameControl.control.godWindmill.SetActive(true);
                GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    AudioManager.audioManager.Play("voice2 18");
                }
                if (PlayerSave.skillStars[17] == 1)
                {
                    PlayGlobal.skillTimer[17] = GameControl.control.skillStats.timer[17].time1;
                }
                if (PlayerSave.skillStars[17] == 2)
                {
                    PlayGlobal.skillTimer[17] = GameControl.control.skillStats.timer[17].time2;
                }
                if (PlayerSave.skillStars[17] == 3)
                {
                    PlayGlobal.skillTimer[17] = GameControl.control.skillStats.timer[17].time3;
                }
                PlayGlobal.skillTimerMax[17] = PlayGlobal.skillTimer[17];
                PlayGlobal.skillTimer[17] += 2.17f;
                scriptUIPlay.imageSkillTimer[17].transform.parent.SetSiblingIndex(100);
                scriptUIPlay.animatorSkill[17].Play("skill ui (right)", 0, 0f);
                specialCued = false;
                base.StartCoroutine("SpecialWindmill", enemyList[player.targetNumber]);
            }
            // Random windmill kick without the skill. It uses the same style and enemy tests plus
            // a subMode and none of the DeathZone, SawBlade or Warlord mods, and windmillKickCurve
            // gives a chance out of 1000 at clamped speed. It claims the attack for the same
            // SpecialWindmill coroutine.
            if (specialCued && !boss.active && !brawl.active && !routineSlowMotion.active && specialType == EnumSpecialType.None && PlayGlobal.subMode != EnumSubMode.None && player.targetFound == EnumTargetFound.Enemy && player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord && UnityEngine.Random.Range(0, 1000) < scriptPlayStats.chanceStats.windmillKickCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
            {
                specialCued = false;
                base.StartCoroutine("SpecialWindmill", enemyList[player.targetNumber]);
            }
            // Double kick on both sides. This roll uses Range(0, 100), so the curve value is a
            // percentage: a value of 12 passes for 12 draws in 100. The result of DoubleKickCheck
            // becomes specialCued, so a false return stops every check below, including the normal
            // attack.
            if (specialCued && !routineSlowMotion.active && action != EnumCharacterAction.Miss && roundMod != EnumRoundMod.DeadlyTarget && specialType == EnumSpecialType.None && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord && UnityEngine.Random.Range(0, 100) < scriptPlayStats.chanceStats.doubleKillCurveBothSides.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
            {
                specialCued = DoubleKickCheck();
            }
            // Same-side double kick, also a percentage roll and excluded in PowerWeapon rounds.
            // DoubleKick2Check gets Left for MoveLeft and Right for any other action, and its
            // result replaces specialCued in the same way.
            if (specialCued && !routineSlowMotion.active && action != EnumCharacterAction.Miss && roundMod != EnumRoundMod.DeadlyTarget && specialType == EnumSpecialType.None && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord && roundMod != EnumRoundMod.PowerWeapon && UnityEngine.Random.Range(0, 100) < scriptPlayStats.chanceStats.doubleKillCurveSameSide.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
            {
                if (action == EnumCharacterAction.MoveLeft)
                {
                    specialCued = DoubleKick2Check(EnumSide.Left);
                }
                else
                {
                    specialCued = DoubleKick2Check(EnumSide.Right);
                }
            }
            // Boss and brawler kill skills need an unclaimed attack, no pending tornado kick, no
            // weapon in the ground, no slow-motion routine, no just-dropped weapon, no miss, no
            // running special, an enemy target and a style target other than Prop.
            if (specialCued && !tornadoKick && !player.weaponInGround && !routineSlowMotion.active && !player.justDroppedWeapon && action != EnumCharacterAction.Miss && specialType == EnumSpecialType.None && player.targetFound == EnumTargetFound.Enemy && player.martialArtStyleTarget != EnumMartialArt.Prop)
            {
                // Boss kill skill (index 15). After the usual achievement, voice roll, cooldown
                // and UI steps, an active boss fight is ended with BossEnd, and
                // SpecialDeath(target, false, true) is called for the target.
                if (enemyList[player.targetNumber].script.isBoss && PlayerSave.skillStars[15] > 0 && PlayGlobal.skillTimer[15] < 0f && SkillsCanBeUsed(EnumSkillName.KillBoss, false))
                {
                    GameControl.control.godBoss.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 16");
                    }
                    if (PlayerSave.skillStars[15] == 1)
                    {
                        PlayGlobal.skillTimer[15] = GameControl.control.skillStats.timer[15].time1;
                    }
                    if (PlayerSave.skillStars[15] == 2)
                    {
                        PlayGlobal.skillTimer[15] = GameControl.control.skillStats.timer[15].time2;
                    }
                    if (PlayerSave.skillStars[15] == 3)
                    {
                        PlayGlobal.skillTimer[15] = GameControl.control.skillStats.timer[15].time3;
                    }
                    PlayGlobal.skillTimerMax[15] = PlayGlobal.skillTimer[15];
                    PlayGlobal.skillTimer[15] += 2.17f;
                    scriptUIPlay.imageSkillTimer[15].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[15].Play("skill ui (right)", 0, 0f);
                    if (boss.active)
                    {
                        BossEnd();
                    }
                    SpecialDeath(player.targetNumber, false, true);
                    specialCued = false;
                }
                // Brawler kill skill (index 16), for targets that are brawlers but not bosses. An
                // active brawl is ended with BrawlEnd before SpecialDeath(target, true, false) is
                // called; the cooldown follows the same star-level rule as the other skills.
                if (enemyList[player.targetNumber].script.isBrawler && !enemyList[player.targetNumber].script.isBoss && PlayerSave.skillStars[16] > 0 && PlayGlobal.skillTimer[16] < 0f && SkillsCanBeUsed(EnumSkillName.KillBrawler, false))
                {
                    GameControl.control.godBrawler.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 17");
                    }
                    if (PlayerSave.skillStars[16] == 1)
                    {
                        PlayGlobal.skillTimer[16] = GameControl.control.skillStats.timer[16].time1;
                    }
                    if (PlayerSave.skillStars[16] == 2)
                    {
                        PlayGlobal.skillTimer[16] = GameControl.control.skillStats.timer[16].time2;
                    }
                    if (PlayerSave.skillStars[16] == 3)
                    {
                        PlayGlobal.skillTimer[16] = GameControl.control.skillStats.timer[16].time3;
                    }
                    PlayGlobal.skillTimerMax[16] = PlayGlobal.skillTimer[16];
                    PlayGlobal.skillTimer[16] += 2.17f;
                    scriptUIPlay.imageSkillTimer[16].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[16].Play("skill ui (right)", 0, 0f);
                    if (brawl.active)
                    {
                        BrawlEnd();
                    }
                    SpecialDeath(player.targetNumber, true, false);
                    specialCued = false;
                }
            }
            // Skill kills that take the attack. The target must also not be a weapon, the style
            // target not Prop, and the enemy not a Time or BallOfDeath special. player.action is
            // stored first. The skills form an else-if chain: laser eyes (5), earthquake (11),
            // freeze (12), burn (13). So at most one fires per call, and a ready earlier skill
            // always wins.
            if (specialCued && !tornadoKick && !player.weaponInGround && !routineSlowMotion.active && !player.justDroppedWeapon && action != EnumCharacterAction.Miss && specialType == EnumSpecialType.None && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isWeapon && player.martialArtStyleTarget != EnumMartialArt.Prop && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                player.action = action;
                if (PlayerSave.skillStars[5] > 0 && PlayGlobal.skillTimer[5] < 0f && SkillsCanBeUsed(EnumSkillName.LaserEyeKill, false))
                {
                    // Laser eye kill: shows godLaserEyes, counts toward UseSkills, plays a voice
                    // clip one time in five, sets the cooldown from its star level, plays the
                    // "skill ui (left)" state, then starts SpecialSuperEyes for the target index.
                    GameControl.control.godLaserEyes.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 6");
                    }
                    if (PlayerSave.skillStars[5] == 1)
                    {
                        PlayGlobal.skillTimer[5] = GameControl.control.skillStats.timer[5].time1;
                    }
                    if (PlayerSave.skillStars[5] == 2)
                    {
                        PlayGlobal.skillTimer[5] = GameControl.control.skillStats.timer[5].time2;
                    }
                    if (PlayerSave.skillStars[5] == 3)
                    {
                        PlayGlobal.skillTimer[5] = GameControl.control.skillStats.timer[5].time3;
                    }
                    PlayGlobal.skillTimerMax[5] = PlayGlobal.skillTimer[5];
                    PlayGlobal.skillTimer[5] += 2.17f;
                    scriptUIPlay.imageSkillTimer[5].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[5].Play("skill ui (left)", 0, 0f);
                    base.StartCoroutine("SpecialSuperEyes", player.targetNumber);
                    specialCued = false;
                }
                else if (PlayerSave.skillStars[11] > 0 && PlayGlobal.skillTimer[11] < 0f && SkillsCanBeUsed(EnumSkillName.Earthquake, false))
                {
                    // Earthquake: the same activation steps with godEarthquake and the left UI
                    // state, then the Earthquake coroutine starts for the target index.
                    GameControl.control.godEarthquake.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 12");
                    }
                    if (PlayerSave.skillStars[11] == 1)
                    {
                        PlayGlobal.skillTimer[11] = GameControl.control.skillStats.timer[11].time1;
                    }
                    if (PlayerSave.skillStars[11] == 2)
                    {
                        PlayGlobal.skillTimer[11] = GameControl.control.skillStats.timer[11].time2;
                    }
                    if (PlayerSave.skillStars[11] == 3)
                    {
                        PlayGlobal.skillTimer[11] = GameControl.control.skillStats.timer[11].time3;
                    }
                    PlayGlobal.skillTimerMax[11] = PlayGlobal.skillTimer[11];
                    PlayGlobal.skillTimer[11] += 2.17f;
                    scriptUIPlay.imageSkillTimer[11].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[11].Play("skill ui (left)", 0, 0f);
                    base.StartCoroutine("Earthquake", player.targetNumber);
                    specialCued = false;
                }
                else if (PlayerSave.skillStars[12] > 0 && PlayGlobal.skillTimer[12] < 0f && SkillsCanBeUsed(EnumSkillName.Freeze, false))
                {
                    // Freeze: the same activation steps with godFreeze and the left UI state, then
                    // the Freeze coroutine starts for the target index.
                    GameControl.control.godFreeze.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 13");
                    }
                    if (PlayerSave.skillStars[12] == 1)
                    {
                        PlayGlobal.skillTimer[12] = GameControl.control.skillStats.timer[12].time1;
                    }
                    if (PlayerSave.skillStars[12] == 2)
                    {
                        PlayGlobal.skillTimer[12] = GameControl.control.skillStats.timer[12].time2;
                    }
                    if (PlayerSave.skillStars[12] == 3)
                    {
                        PlayGlobal.skillTimer[12] = GameControl.control.skillStats.timer[12].time3;
                    }
                    PlayGlobal.skillTimerMax[12] = PlayGlobal.skillTimer[12];
                    PlayGlobal.skillTimer[12] += 2.17f;
                    scriptUIPlay.imageSkillTimer[12].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[12].Play("skill ui (left)", 0, 0f);
                    base.StartCoroutine("Freeze", player.targetNumber);
                    specialCued = false;
                }
                else if (PlayerSave.skillStars[13] > 0 && PlayGlobal.skillTimer[13] < 0f && SkillsCanBeUsed(EnumSkillName.Burn, false))
                {
                    // Burn: the same activation steps with godFire, but it plays the "skill ui
                    // (right)" state, then starts the Burn coroutine for the target index.
                    GameControl.control.godFire.SetActive(true);
                    GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                    if (UnityEngine.Random.Range(0, 5) == 0)
                    {
                        AudioManager.audioManager.Play("voice2 14");
                    }
                    if (PlayerSave.skillStars[13] == 1)
                    {
                        PlayGlobal.skillTimer[13] = GameControl.control.skillStats.timer[13].time1;
                    }
                    if (PlayerSave.skillStars[13] == 2)
                    {
                        PlayGlobal.skillTimer[13] = GameControl.control.skillStats.timer[13].time2;
                    }
                    if (PlayerSave.skillStars[13] == 3)
                    {
                        PlayGlobal.skillTimer[13] = GameControl.control.skillStats.timer[13].time3;
                    }
                    PlayGlobal.skillTimerMax[13] = PlayGlobal.skillTimer[13];
                    PlayGlobal.skillTimer[13] += 2.17f;
                    scriptUIPlay.imageSkillTimer[13].transform.parent.SetSiblingIndex(100);
                    scriptUIPlay.animatorSkill[13].Play("skill ui (right)", 0, 0f);
                    base.StartCoroutine("Burn", player.targetNumber);
                    specialCued = false;
                }
            }
            // Spirit multi warning. It does not read specialCued, so it can fire alongside any
            // outcome above. It needs summonSpiritMulti false, spiritMultiWarning below zero, a
            // subMode, and none of the DeathZone, SawBlade or Warlord mods, then a chance out of
            // 1000 from spiritChainMultiCurve. spiritMulti gets 0..3 as a float and picks one of
            // four warning sounds. Setting spiritMultiWarning to 2 blocks another roll until it is
            // below zero again.
            if (!summonSpiritMulti && spiritMultiWarning < 0f && PlayGlobal.subMode != EnumSubMode.None && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord && UnityEngine.Random.Range(0, 1000) < scriptPlayStats.chanceStats.spiritChainMultiCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
            {
                spiritMulti = (float)UnityEngine.Random.Range(0, 4);
                if (spiritMulti == 0f)
                {
                    AudioManager.audioManager.Play("train (horn)");
                }
                else if (spiritMulti == 1f)
                {
                    AudioManager.audioManager.Play("bull (warning)");
                }
                else if (spiritMulti == 2f)
                {
                    AudioManager.audioManager.Play("truck (warning)");
                }
                else
                {
                    AudioManager.audioManager.Play("robot (warning)");
                }
                spiritMultiWarning = 2f;
            }
            // Instant special death for one-hit enemies. The target needs exactly one combo entry
            // and no second combo, and must not be a boss, a weapon, or a Time or BallOfDeath
            // special. Outside a brawl it must not be a brawler; in a brawl a one-entry combo is
            // enough. The tornado kick is always dropped once this block runs.
            if (specialCued && !tornadoKick && !player.weaponInGround && !routineSlowMotion.active && !player.justDroppedWeapon && action != EnumCharacterAction.Miss && specialType == EnumSpecialType.None && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isBoss && !enemyList[player.targetNumber].script.isWeapon && player.martialArtStyleTarget != EnumMartialArt.Prop && enemyList[player.targetNumber].script.comboString.Count == 1 && enemyList[player.targetNumber].script.combo2 == EnumCombo.NONE && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.Time && enemyList[player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath && roundMod != EnumRoundMod.DeathZone && roundMod != EnumRoundMod.SawBlade && roundMod != EnumRoundMod.Warlord && ((!brawl.active && !enemyList[player.targetNumber].script.isBrawler) || (brawl.active && enemyList[player.targetNumber].script.comboString.Count == 1)))
            {
                // In a brawl, a light sword duel starts one time in five when the player uses any
                // of the four light sword styles and the enemy's style name contains "Light". The
                // chainsaw duel needs both sides on Chainsaw and has its own one-in-five draw,
                // tried only when the light sword branch does not run.
                if (brawl.active && UnityEngine.Random.Range(0, 5) == 0 && (player.specificMartialArtStyle == EnumMartialArt.LightSword || player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue || player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple || player.specificMartialArtStyle == EnumMartialArt.LightSwordRed) && enemyList[player.targetNumber].script.specificMartialArtStyle.ToString().Contains("Light"))
                {
                    base.StartCoroutine("SpecialLightSwordBattle", player.targetNumber);
                }
                else if (brawl.active && UnityEngine.Random.Range(0, 5) == 0 && player.specificMartialArtStyle == EnumMartialArt.Chainsaw && enemyList[player.targetNumber].script.specificMartialArtStyle == EnumMartialArt.Chainsaw)
                {
                    base.StartCoroutine("SpecialChainsawBattle", player.targetNumber);
                }
                else
                {
                    // SpecialDeath is called for the target. The attack counts as claimed only if
                    // specialType is afterwards something other than None or SpecialRunRound;
                    // otherwise the normal attack still follows.
                    SpecialDeath(player.targetNumber, false, false);
                    if (specialType != EnumSpecialType.None && specialType != EnumSpecialType.SpecialRunRound)
                    {
                        specialCued = false;
                    }
                }
                tornadoKick = false;
            }
            // Grey out skill (index 20). Unlike the other skills it does not clear specialCued, so
            // the normal attack still runs. It needs no boss or brawl, no miss, no mini fight, and
            // spiritCounter at or below zero. It also needs either no instant-kill right-hand
            // weapon or a light sword or chainsaw battle as the special. After the usual cooldown
            // it fills skills.greyOutTimer from greyOutTimerMax.
            if (specialCued && !boss.active && !brawl.active && action != EnumCharacterAction.Miss && specialType != EnumSpecialType.SpecialMiniFight && PlayerSave.skillStars[20] > 0 && PlayGlobal.skillTimer[20] < 0f && spiritCounter <= 0 && (!(player.scriptWeaponDropRight != null) || !player.scriptWeaponDropRight.weaponStats.instantKill || specialType == EnumSpecialType.SpecialLightSwordBattle || specialType == EnumSpecialType.SpecialChainsawBattle) && SkillsCanBeUsed(EnumSkillName.GreyOut, false))
            {
                GameControl.control.godGreyOut.SetActive(true);
                GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    AudioManager.audioManager.Play("voice2 21");
                }
                if (PlayerSave.skillStars[20] == 1)
                {
                    PlayGlobal.skillTimer[20] = GameControl.control.skillStats.timer[20].time1;
                }
                if (PlayerSave.skillStars[20] == 2)
                {
                    PlayGlobal.skillTimer[20] = GameControl.control.skillStats.timer[20].time2;
                }
                if (PlayerSave.skillStars[20] == 3)
                {
                    PlayGlobal.skillTimer[20] = GameControl.control.skillStats.timer[20].time3;
                }
                PlayGlobal.skillTimerMax[20] = PlayGlobal.skillTimer[20];
                PlayGlobal.skillTimer[20] += 2.17f;
                scriptUIPlay.imageSkillTimer[20].transform.parent.SetSiblingIndex(100);
                scriptUIPlay.animatorSkill[20].Play("skill ui (right)", 0, 0f);
                skills.greyOutTimer = skills.greyOutTimerMax;
            }
            // justDroppedWeapon blocks the checks above for this one call only.
            player.justDroppedWeapon = false;
            // A claimed attack also drops any pending tornado kick, so a kick rolled earlier does
            // not outlive a special.
            if (!specialCued)
            {
                tornadoKick = false;
            }
            // Normal attack path. mirrorTimer is set to 1, and mirroredAttack flips on every
            // normal attack, so consecutive attacks alternate. After SetCurve(action, targetX),
            // curveStart and curveEnd decide facing: 0 degrees when the end is larger, otherwise
            // 180. A no-swap brawl keeps the current facing.
            if (specialCued)
            {
                player.mirrorTimer = 1f;
                player.mirroredAttack = !player.mirroredAttack;
                SetCurve(action, targetX);
                if (!brawl.active || !GameControl.control.brawlStats.noSwapMode)
                {
                    if (player.curveEnd > player.curveStart)
                    {
                        player.transformRotateTarget = 0f;
                    }
                    else
                    {
                        player.transformRotateTarget = 180f;
                    }
                }
                // Weapon-zone targets skip selection, responses and swaps; only the sound and Idle
                // at the end run for them.
                if (player.targetFound != EnumTargetFound.WeaponZone)
                {
                    // Attack selection runs only for MoveLeft, MoveRight and Miss. Other actions
                    // keep the attack fields already on the player.
                    if (action == EnumCharacterAction.MoveLeft || action == EnumCharacterAction.MoveRight || action == EnumCharacterAction.Miss)
                    {
                        // Each pass of the selection loop rolls an attack kind, vetoes kinds that
                        // can't be used, builds the stat name, loads the matching stats and
                        // decides whether to accept. tryAttackCount forces acceptance on the 100th
                        // pass, so the loop always ends.
                        int tryAttackCount = 0;
                        for (; ; )
                        {
                            // Counter attack chance: in WingChun rounds Range(0, 5) < 4 gives 4 in
                            // 5; elsewhere Range(0, 16) == 0 gives 1 in 16.
                            if (roundMod == EnumRoundMod.WingChun && UnityEngine.Random.Range(0, 5) < 4)
                            {
                                attackType = EnumAttackType.CounterAttack;
                            }
                            if (roundMod != EnumRoundMod.WingChun && UnityEngine.Random.Range(0, 16) == 0)
                            {
                                attackType = EnumAttackType.CounterAttack;
                            }
                            // Grabs are rolled only against one-entry combos: in WingChun a draw
                            // of 9 from 0..9 (1 in 10), elsewhere 1 in 24. This comes after the
                            // counter roll, so a grab replaces a counter in the same pass.
                            if (enemyList[player.targetNumber].script.comboString.Count == 1)
                            {
                                if (roundMod == EnumRoundMod.WingChun && UnityEngine.Random.Range(0, 10) == 9)
                                {
                                    attackType = EnumAttackType.Grab;
                                }
                                if (roundMod != EnumRoundMod.WingChun && UnityEngine.Random.Range(0, 24) == 0)
                                {
                                    attackType = EnumAttackType.Grab;
                                }
                            }
                            if (UnityEngine.Random.Range(0, 10) == -1 && attackType == EnumAttackType.Normal && enemyList[player.targetNumber].script.comboString.Count == 1)
                            {
                                float minX;
                                float maxX;
                                float enemyLeft = enemyList[player.targetNumber].actor.transform.position.x - 0.3f;
                                float enemyRight = enemyList[player.targetNumber].actor.transform.position.x + 0.3f;
                                if (enemyList[player.targetNumber].actor.transform.position.x > player.actor.transform.position.x)
                                {
                                    enemyLeft -= 0.3f;
                                    enemyRight -= 0.3f;
                                }
                                else
                                {
                                    enemyLeft += 0.3f;
                                    enemyRight += 0.3f;
                                }
                                for (int i = 0; i < propList.Count; i++)
                                {
                                    if (propList[i].actor.activeSelf && propList[i].script.stage == EnumPropStage.Active)
                                    {
                                        for (int j = 0; j < propList[i].script.scriptBreakable.Length; j++)
                                        {
                                            if (!propList[i].script.scriptBreakable[j].broken && propList[i].script.scriptBreakable[j].attackAnimationName != string.Empty)
                                            {
                                                minX = propList[i].script.scriptBreakable[j].faceColliderBox.bounds.min.x;
                                                maxX = propList[i].script.scriptBreakable[j].faceColliderBox.bounds.max.x;
                                                if ((enemyRight > minX && enemyRight < maxX) || (enemyLeft < maxX && enemyLeft > minX) || (maxX > enemyLeft && maxX < enemyRight) || (minX < enemyRight && minX > enemyLeft))
                                                {
                                                    attackType = EnumAttackType.FaceSmash;
                                                    player.attackAnimationName = propList[i].script.scriptBreakable[j].attackAnimationName;
                                                    player.propBreakable = new Vector2((float)i, (float)j);
                                                    break;
                                                }
                                            }
                                        }
                                        if (attackType == EnumAttackType.FaceSmash)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Turns any non-normal kind back into Normal. This happens for a
                            // pending tornado kick, a miss, a weapon target, a style target other
                            // than Other, no-swap brawls or one-entry brawl combos, a mini fight
                            // attack, a first combo entry of "x" outside brawls, forced test
                            // attacks, BallOfDeath enemies, and horse or run-round specials. It
                            // also happens for grabs on multi-entry, boss or brawler targets, for
                            // one-entry targets with queued throwing weapons, and for brawl combos
                            // whose first two entries differ.
                            if (attackType != EnumAttackType.Normal && (tornadoKick || action == EnumCharacterAction.Miss || enemyList[player.targetNumber].script.isWeapon || player.martialArtStyleTarget != EnumMartialArt.Other || (brawl.active && (GameControl.control.brawlStats.noSwapMode || brawl.enemy.script.comboString.Count == 1)) || (specialType == EnumSpecialType.SpecialMiniFight && miniFightAttack) || (!brawl.active && enemyList[player.targetNumber].script.comboString[0] == "x") || (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.attack > -1) || enemyList[player.targetNumber].script.specialEnemy == EnumSpecialEnemy.BallOfDeath || specialType == EnumSpecialType.SpecialHorse || specialType == EnumSpecialType.SpecialRunRound || (attackType == EnumAttackType.Grab && enemyList[player.targetNumber].script.comboString.Count > 1) || (enemyList[player.targetNumber].script.comboString.Count == 1 && enemyList[player.targetNumber].script.throwingWeaponCue.Count > 0) || (attackType == EnumAttackType.Grab && (enemyList[player.targetNumber].script.isBoss || enemyList[player.targetNumber].script.isBrawler)) || (brawl.active && enemyList[player.targetNumber].script.comboString.Count > 1 && enemyList[player.targetNumber].script.comboString[0] != enemyList[player.targetNumber].script.comboString[1])))
                            {
                                attackType = EnumAttackType.Normal;
                            }
                            // attackStatName is the key matched against the names in
                            // scriptPlayStats.attackStats below.
                            string attackStatName = string.Empty;
                            if (attackType == EnumAttackType.Normal)
                            {
                                // Normal attacks get their number from FindStyleMoves for the
                                // target style. Test stats with attack > -1 override it. With
                                // incrementByOne, the stored attack advances on every second pass:
                                // starting from increment false and attack 4, passes use 4, 5, 5,
                                // 6, 6 and so on.
                                player.attackNumber = FindStyleMoves(player.martialArtStyleTarget, null);
                                if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.attack > -1)
                                {
                                    player.attackNumber = scriptPlayStats.testStats.attack;
                                    if (scriptPlayStats.testStats.incrementByOne)
                                    {
                                        if (scriptPlayStats.testStats.increment)
                                        {
                                            scriptPlayStats.testStats.increment = false;
                                        }
                                        else
                                        {
                                            scriptPlayStats.testStats.increment = true;
                                            scriptPlayStats.testStats.attack++;
                                        }
                                    }
                                }
                                // Move set: with no weapon stats, Prop style uses the Axe set and
                                // anything else DuxRyu; with weapon stats, useMoveSetFrom names
                                // the set. The set name becomes the animation name and, together
                                // with the number, the stat key: DuxRyu with 3 gives "DuxRyu 3".
                                EnumMartialArt whichMoveSet;
                                WeaponStats weaponStats = FindWeaponStats(player.martialArtStyleTarget);
                                if (weaponStats == null)
                                {
                                    if (player.martialArtStyleTarget == EnumMartialArt.Prop)
                                    {
                                        whichMoveSet = EnumMartialArt.Axe;
                                    }
                                    else
                                    {
                                        whichMoveSet = EnumMartialArt.DuxRyu;
                                    }
                                }
                                else
                                {
                                    whichMoveSet = weaponStats.useMoveSetFrom;
                                }
                                player.attackAnimationName = whichMoveSet.ToString();
                                attackStatName = whichMoveSet + " " + player.attackNumber;
                                // A pending tornado kick replaces both the animation name and the
                                // key with "Tornado Kick", and attackNumber keeps the value picked
                                // above.
                                if (tornadoKick)
                                {
                                    player.attackAnimationName = "Tornado Kick";
                                    attackStatName = player.attackAnimationName;
                                }
                            }
                            // Counter attacks draw 0..9 and grabs 0..5. Grab keys use the enum
                            // name, so number 2 gives "Grab 2". A face smash uses its animation
                            // name as the key.
                            if (attackType == EnumAttackType.CounterAttack)
                            {
                                player.attackNumber = UnityEngine.Random.Range(0, 10);
                                player.attackAnimationName = "Counter Attack";
                                attackStatName = "Counter Attack " + player.attackNumber;
                            }
                            if (attackType == EnumAttackType.Grab)
                            {
                                player.attackNumber = UnityEngine.Random.Range(0, 6);
                                player.attackAnimationName = "Grab";
                                attackStatName = attackType + " " + player.attackNumber;
                            }
                            if (attackType == EnumAttackType.FaceSmash)
                            {
                                attackStatName = player.attackAnimationName;
                            }
                            // The first stats entry with a matching name is loaded through
                            // PlayerAssignAttackStats(index). With no match, that call is skipped
                            // and the stats already on the player remain.
                            for (int j2 = 0; j2 < scriptPlayStats.attackStats.Length; j2++)
                            {
                                if (scriptPlayStats.attackStats[j2].name == attackStatName)
                                {
                                    PlayerAssignAttackStats(j2);
                                    break;
                                }
                            }
                            // Acceptance: a lower-height attack against a weapon target is
                            // rejected and rolled again, a tornado kick is always taken, and the
                            // 100th pass is taken whatever it is.
                            player.attackType = attackType;
                            cueAttack = true;
                            if (enemyList[player.targetNumber].script.isWeapon && player.attackStats.attackTarget == EnumAttackHeight.Lower)
                            {
                                cueAttack = false;
                            }
                            if (tornadoKick)
                            {
                                cueAttack = true;
                            }
                            tryAttackCount++;
                            if (tryAttackCount == 100)
                            {
                                cueAttack = true;
                            }
                            if (cueAttack)
                            {
                                break;
                            }
                        }
                        // Half of the normal attacks play a grunt.
                        if (attackType == EnumAttackType.Normal && UnityEngine.Random.Range(0, 2) == 0)
                        {
                            AudioManager.audioManager.Play("grunt attack");
                        }
                    }
                    // playerMiss ends up true when the target is not set to swap (isSwapping
                    // false), and it then drives the response roll below. With a non-enemy target
                    // it stays false.
                    bool playerMiss = false;
                    if (player.targetFound == EnumTargetFound.Enemy)
                    {
                        enemyList[player.targetNumber].script.nudgeReverse = false;
                        // Mini fights rewrite the first combo entry on each attack: "x" one time
                        // in five unless miniFightAttack is set, "o" otherwise. For a non-brawler
                        // target, "o" then sets playerMiss, so that happens four times in five, or
                        // every time while miniFightAttack holds.
                        if (specialType == EnumSpecialType.SpecialMiniFight)
                        {
                            if (UnityEngine.Random.Range(0, 5) == 0 && !miniFightAttack)
                            {
                                enemyList[player.targetNumber].script.comboString[0] = "x";
                            }
                            else
                            {
                                enemyList[player.targetNumber].script.comboString[0] = "o";
                            }
                        }
                        // Brawlers don't swap in no-swap mode, with a one-entry combo, or when the
                        // first two combo entries match. Otherwise, as for ordinary targets whose
                        // first entry isn't "o", seven draws in eight set swapType to Something,
                        // unless the right-hand weapon is instant-kill. The remaining cases keep
                        // playerMiss false and leave swapType untouched.
                        if (enemyList[player.targetNumber].script.isBrawler)
                        {
                            if (GameControl.control.brawlStats.noSwapMode || enemyList[player.targetNumber].script.comboString.Count == 1 || enemyList[player.targetNumber].script.comboString[0] == enemyList[player.targetNumber].script.comboString[1])
                            {
                                playerMiss = true;
                            }
                            else if (UnityEngine.Random.Range(0, 8) > 0)
                            {
                                if (!(player.scriptWeaponDropRight != null) || !player.scriptWeaponDropRight.weaponStats.instantKill)
                                {
                                    player.swapType = EnumSwapType.Something;
                                }
                            }
                        }
                        else if (enemyList[player.targetNumber].script.comboString[0] == "o")
                        {
                            playerMiss = true;
                        }
                        else if (UnityEngine.Random.Range(0, 8) > 0)
                        {
                            if (!(player.scriptWeaponDropRight != null) || !player.scriptWeaponDropRight.weaponStats.instantKill)
                            {
                                player.swapType = EnumSwapType.Something;
                            }
                        }
                        // The target's isSwapping is always the inverse of playerMiss.
                        if (playerMiss)
                        {
                            enemyList[player.targetNumber].script.isSwapping = false;
                        }
                        else
                        {
                            enemyList[player.targetNumber].script.isSwapping = true;
                        }
                    }
                    // playerHit picks a response only when playerMiss holds. 0 leads to a block,
                    // dodge or clash by the enemy; 1 to an enemy reaction of Attack that the
                    // player may dodge; 2 to a GetHit reaction. When playerMiss is false it stays
                    // 0, and none of the response branches run.
                    int playerHit = 0;
                    if (playerMiss)
                    {
                        // No-swap brawls decide by side and by whether the left bar shows the
                        // player color. Player on the left: a left bar not in the player color
                        // gives 1, otherwise 0 or 2 at even odds. Player on the right: the
                        // reverse, so a left bar not in the player color gives 0 or 2, otherwise
                        // 1.
                        if (brawl.active && GameControl.control.brawlStats.noSwapMode)
                        {
                            if (player.actor.transform.position.x < enemyList[player.targetNumber].actor.transform.position.x)
                            {
                                if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor)
                                {
                                    playerHit = 1;
                                }
                                else if (UnityEngine.Random.Range(0, 2) == 0)
                                {
                                    playerHit = 0;
                                }
                                else
                                {
                                    playerHit = 2;
                                }
                            }
                            else if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor)
                            {
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                {
                                    playerHit = 0;
                                }
                                else
                                {
                                    playerHit = 2;
                                }
                            }
                            else
                            {
                                playerHit = 1;
                            }
                        }
                        else
                        {
                            // Outside brawls and mini fights, a one-entry target or an
                            // instant-kill right-hand weapon gives 2 at once.
                            if (!brawl.active && specialType != EnumSpecialType.SpecialMiniFight && (enemyList[player.targetNumber].script.comboString.Count == 1 || (player.scriptWeaponDropRight != null && player.scriptWeaponDropRight.weaponStats.instantKill)))
                            {
                                playerHit = 2;
                            }
                            else if (attackType == EnumAttackType.Normal)
                            {
                                // Normal attacks: Prop style or a tornado kick give 2. An armed
                                // player against an unarmed target gives 2 with an instant-kill
                                // weapon, otherwise 0, 1 or 2 at one third each. A brawl against a
                                // one-entry brawl enemy gives 2, and any other case is an even
                                // three-way draw. Mini fights then override: 2 during
                                // miniFightAttack, otherwise 0 or 1 at even odds.
                                if (player.martialArtStyleTarget == EnumMartialArt.Prop || tornadoKick)
                                {
                                    playerHit = 2;
                                }
                                else if (player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other)
                                {
                                    if (FindWeaponStats(player.martialArtStyleTarget).instantKill)
                                    {
                                        playerHit = 2;
                                    }
                                    else
                                    {
                                        playerHit = UnityEngine.Random.Range(0, 3);
                                    }
                                }
                                else if (brawl.active && brawl.enemy.script.comboString.Count == 1)
                                {
                                    playerHit = 2;
                                }
                                else
                                {
                                    playerHit = UnityEngine.Random.Range(0, 3);
                                }
                                if (specialType == EnumSpecialType.SpecialMiniFight)
                                {
                                    if (miniFightAttack)
                                    {
                                        playerHit = 2;
                                    }
                                    else if (UnityEngine.Random.Range(0, 2) == 0)
                                    {
                                        playerHit = 0;
                                    }
                                    else
                                    {
                                        playerHit = 1;
                                    }
                                }
                            }
                            else
                            {
                                // Counter attacks, grabs and face smashes all give 2.
                                playerHit = 2;
                            }
                        }
                        // Response 0, decided by who is armed (style other than Other). Both
                        // armed: with more than one combo entry, a clash one time in three;
                        // failing that, a separate 1-in-4 dodge, else a block. That gives 1/3
                        // clash, 1/6 dodge and 1/2 block. Armed player against an unarmed enemy:
                        // dodge. Unarmed player against an armed enemy: 1 in 4 dodge, else block.
                        // Both unarmed: the same odds, and a block also flips the enemy's
                        // mirroredAttack.
                        if (playerHit == 0)
                        {
                            if (player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle != EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 3) == 0 && enemyList[player.targetNumber].script.comboString.Count > 1)
                                {
                                    // A clash adds " b" to the animation name, has the enemy run
                                    // AttackSetup, and calls ClashMoveApart. Then it sets both
                                    // curves, each toward the other's current x.
                                    player.clash = true;
                                    player.enemyReaction = EnumEnemyReaction.Clash;
                                    player.attackAnimationName += " b";
                                    enemyList[player.targetNumber].script.AttackSetup();
                                    ClashMoveApart();
                                    enemyList[player.targetNumber].script.SetCurve(EnumCharacterAction.Clash, player.actor.transform.position.x);
                                    SetCurve(player.action, enemyList[player.targetNumber].actor.transform.position.x);
                                }
                                else if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.enemyReaction = EnumEnemyReaction.Dodge;
                                }
                                else
                                {
                                    player.enemyReaction = EnumEnemyReaction.Block;
                                }
                            }
                            if (player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other)
                            {
                                player.enemyReaction = EnumEnemyReaction.Dodge;
                            }
                            if (player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle != EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.enemyReaction = EnumEnemyReaction.Dodge;
                                }
                                else
                                {
                                    player.enemyReaction = EnumEnemyReaction.Block;
                                }
                            }
                            if (player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.enemyReaction = EnumEnemyReaction.Dodge;
                                }
                                else
                                {
                                    player.enemyReaction = EnumEnemyReaction.Block;
                                    enemyList[player.targetNumber].script.mirroredAttack = !enemyList[player.targetNumber].script.mirroredAttack;
                                }
                            }
                            // Only a block calls AnimateResponse here, while every response 0
                            // moves the enemy to the "enemy back" z layer.
                            if (player.enemyReaction == EnumEnemyReaction.Block)
                            {
                                AnimateResponse(false, enemyList[player.targetNumber].script, EnumAnimateResponse.Block, false, EnumMartialArt.Other, true, false);
                            }
                            SetZLayer(enemyList[player.targetNumber].script, "enemy back");
                        }
                        // Response 1. Both armed: the same 1-in-3 clash rule, this time setting
                        // the enemy's curve from its own action, otherwise a 1-in-4 player dodge.
                        // Armed player against unarmed: 1 in 4 dodge. Unarmed against armed:
                        // always dodge. Both unarmed: 1 in 4 dodge. The enemy reaction becomes
                        // Attack unless it is a clash.
                        if (playerHit == 1)
                        {
                            if (player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle != EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 3) == 0 && enemyList[player.targetNumber].script.comboString.Count > 1)
                                {
                                    player.clash = true;
                                    player.enemyReaction = EnumEnemyReaction.Clash;
                                    player.attackAnimationName += " b";
                                    enemyList[player.targetNumber].script.AttackSetup();
                                    ClashMoveApart();
                                    enemyList[player.targetNumber].script.SetCurve(enemyList[player.targetNumber].script.action, player.actor.transform.position.x);
                                    SetCurve(player.action, enemyList[player.targetNumber].actor.transform.position.x);
                                }
                                else if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.dodge = true;
                                }
                            }
                            if (player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.dodge = true;
                                }
                            }
                            if (player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle != EnumMartialArt.Other)
                            {
                                player.dodge = true;
                            }
                            if (player.martialArtStyleTarget == EnumMartialArt.Other && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other)
                            {
                                if (UnityEngine.Random.Range(0, 4) == 0)
                                {
                                    player.dodge = true;
                                }
                            }
                            if (player.enemyReaction != EnumEnemyReaction.Clash)
                            {
                                player.enemyReaction = EnumEnemyReaction.Attack;
                            }
                            // Without a dodge, the enemy runs AttackSetup and, unless clashing,
                            // AnimateResponse is called with true first and Block. The enemy moves
                            // to the "enemy front" layer. In mini fights both curves are reset
                            // around the player's x, and the enemy's trails are cleared.
                            if (!player.dodge)
                            {
                                enemyList[player.targetNumber].script.AttackSetup();
                                if (player.enemyReaction != EnumEnemyReaction.Clash)
                                {
                                    AnimateResponse(true, enemyList[player.targetNumber].script, EnumAnimateResponse.Block, false, EnumMartialArt.Other, true, false);
                                }
                            }
                            SetZLayer(enemyList[player.targetNumber].script, "enemy front");
                            if (specialType == EnumSpecialType.SpecialMiniFight)
                            {
                                SetCurve(action, player.actor.transform.position.x);
                                enemyList[player.targetNumber].script.SetCurve(EnumCharacterAction.Attack, player.actor.transform.position.x);
                            }
                            enemyList[player.targetNumber].script.ClearTrailRenderers();
                        }
                        if (playerHit == 2)
                        {
                            // Response 2 sets the enemy reaction to GetHit and moves the enemy to
                            // the back layer.
                            player.enemyReaction = EnumEnemyReaction.GetHit;
                            SetZLayer(enemyList[player.targetNumber].script, "enemy back");
                        }
                    }
                    // Every attack that reaches this point sets the target's frame2WaitTimer to
                    // 0.5, and a weapon target whose reaction is Duck sets duckWeapon.
                    enemyList[player.targetNumber].script.frame2WaitTimer = 0.5f;
                    if (enemyList[player.targetNumber].script.isWeapon && enemyList[player.targetNumber].script.weaponReaction == EnumWeaponReaction.Duck)
                    {
                        player.duckWeapon = true;
                    }
                    // Swap move choice. A draw of 0..6 is the default, then overrides apply in
                    // order and the last matching one wins. duckWeapon forces 0. An enemy dodge
                    // gives 1 against an Upper player attack, else 3. A player dodge gives 0
                    // against an Upper enemy attack, else 2. A tornado kick picks 1, 4, 5 or 6 at
                    // one in four each. Numbers 0..6 map to PlayerDuck, EnemyDuck, PlayerJump,
                    // EnemyJump, Cartwheel, Backflip and Spin.
                    if (player.swapType == EnumSwapType.Something || player.duckWeapon || player.enemyReaction == EnumEnemyReaction.Dodge || player.dodge)
                    {
                        int swapNumber = UnityEngine.Random.Range(0, 7);
                        if (player.duckWeapon)
                        {
                            swapNumber = 0;
                        }
                        if (player.enemyReaction == EnumEnemyReaction.Dodge)
                        {
                            if (player.attackStats.attackTarget == EnumAttackHeight.Upper)
                            {
                                swapNumber = 1;
                            }
                            else
                            {
                                swapNumber = 3;
                            }
                        }
                        if (player.dodge)
                        {
                            if (enemyList[player.targetNumber].script.attackStats.attackTarget == EnumAttackHeight.Upper)
                            {
                                swapNumber = 0;
                            }
                            else
                            {
                                swapNumber = 2;
                            }
                        }
                        if (tornadoKick)
                        {
                            swapNumber = UnityEngine.Random.Range(0, 4);
                            if (swapNumber == 0)
                            {
                                swapNumber = 1;
                            }
                            else if (swapNumber == 1)
                            {
                                swapNumber = 4;
                            }
                            else if (swapNumber == 2)
                            {
                                swapNumber = 5;
                            }
                            else
                            {
                                swapNumber = 6;
                            }
                        }
                        // Player duck: swapAnimated is set, the enemy reaction becomes Attack, and
                        // one of three duck clips plays. The do/while redraws any repeat of
                        // lastPlayerDuck, so two ducks in a row never use the same clip; each pass
                        // repeats with chance 1 in 3.
                        if (swapNumber == 0)
                        {
                            player.swapAnimated = true;
                            player.swapType = EnumSwapType.PlayerDuck;
                            player.enemyReaction = EnumEnemyReaction.Attack;
                            int playerDuckNumber;
                            do
                            {
                                playerDuckNumber = UnityEngine.Random.Range(0, 3);
                                if (playerDuckNumber == 0)
                                {
                                    player.animator.Play("Duck (Forward Crouch)", 0, 0f);
                                }
                                if (playerDuckNumber == 1)
                                {
                                    player.animator.Play("Duck (Kip)", 0, 0f);
                                }
                                if (playerDuckNumber == 2)
                                {
                                    player.animator.Play("Duck (Back Bend)", 0, 0f);
                                }
                            }
                            while (playerDuckNumber == lastPlayerDuck);
                            lastPlayerDuck = playerDuckNumber;
                            // The enemy gets an upper move: from duxRyuUpperMoves when it is
                            // unarmed or has no right-hand weapon, otherwise from that weapon's
                            // upper list. The redraw loop rejects the previous stats, so the list
                            // needs at least two entries once oldAttackStats holds one of them.
                            if (!enemyList[player.targetNumber].script.isWeapon)
                            {
                                if (enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other || enemyList[player.targetNumber].script.scriptWeaponDropRight == null)
                                {
                                    do
                                    {
                                        enemyList[player.targetNumber].script.attackStats = duxRyuUpperMoves[UnityEngine.Random.Range(0, duxRyuUpperMoves.Count)];
                                    }
                                    while (enemyList[player.targetNumber].script.attackStats == enemyList[player.targetNumber].script.oldAttackStats);
                                    enemyList[player.targetNumber].script.oldAttackStats = enemyList[player.targetNumber].script.attackStats;
                                }
                                else
                                {
                                    do
                                    {
                                        enemyList[player.targetNumber].script.attackStats = enemyList[player.targetNumber].script.scriptWeaponDropRight.weaponStats.weaponUpperMoves[UnityEngine.Random.Range(0, enemyList[player.targetNumber].script.scriptWeaponDropRight.weaponStats.weaponUpperMoves.Count)];
                                    }
                                    while (enemyList[player.targetNumber].script.attackStats == enemyList[player.targetNumber].script.oldAttackStats);
                                    enemyList[player.targetNumber].script.oldAttackStats = enemyList[player.targetNumber].script.attackStats;
                                }
                                // The attack number is read from the last two characters of the
                                // stats name. A name ending in "12" gives 12; one ending in " 7"
                                // gives 7, because int.TryParse accepts a leading space; anything
                                // non-numeric gives 0. The number sets the animator's Attack float
                                // and attackNumber, with the style name as the animation name,
                                // before AssignContactPoint.
                                int enemyNumber2;
                                int parsedValue;
                                if (int.TryParse(enemyList[player.targetNumber].script.attackStats.name.Substring(enemyList[player.targetNumber].script.attackStats.name.Length - 2), out parsedValue))
                                {
                                    enemyNumber2 = parsedValue;
                                }
                                else
                                {
                                    enemyNumber2 = 0;
                                }
                                enemyList[player.targetNumber].script.animator.SetFloat("Attack", (float)enemyNumber2);
                                enemyList[player.targetNumber].script.attackAnimationName = enemyList[player.targetNumber].script.martialArtStyle.ToString();
                                enemyList[player.targetNumber].script.attackNumber = enemyNumber2;
                                enemyList[player.targetNumber].script.AssignContactPoint();
                            }
                        }
                        // Enemy duck: unless a tornado kick is pending, the player takes an upper
                        // move with the same redraw and name parsing. The move set falls back to
                        // DuxRyu when the target style has no weapon stats. The enemy plays one of
                        // three duck clips other than lastEnemyDuck, but only if its animator
                        // object is active in the hierarchy.
                        if (swapNumber == 1)
                        {
                            player.swapType = EnumSwapType.EnemyDuck;
                            if (!tornadoKick)
                            {
                                int playerNumber2;
                                int parsedValue2;
                                if (player.martialArtStyleTarget == EnumMartialArt.Other || player.scriptWeaponDropRight == null)
                                {
                                    do
                                    {
                                        player.attackStats = duxRyuUpperMoves[UnityEngine.Random.Range(0, duxRyuUpperMoves.Count)];
                                    }
                                    while (player.attackStats == player.oldAttackStats);
                                    player.oldAttackStats = player.attackStats;
                                }
                                else
                                {
                                    do
                                    {
                                        player.attackStats = player.scriptWeaponDropRight.weaponStats.weaponUpperMoves[UnityEngine.Random.Range(0, player.scriptWeaponDropRight.weaponStats.weaponUpperMoves.Count)];
                                    }
                                    while (player.attackStats == player.oldAttackStats);
                                    player.oldAttackStats = player.attackStats;
                                }
                                if (int.TryParse(player.attackStats.name.Substring(player.attackStats.name.Length - 2), out parsedValue2))
                                {
                                    playerNumber2 = parsedValue2;
                                }
                                else
                                {
                                    playerNumber2 = 0;
                                }
                                EnumMartialArt whichMoveSet2;
                                WeaponStats weaponStats2 = FindWeaponStats(player.martialArtStyleTarget);
                                if (weaponStats2 == null)
                                {
                                    whichMoveSet2 = EnumMartialArt.DuxRyu;
                                }
                                else
                                {
                                    whichMoveSet2 = weaponStats2.useMoveSetFrom;
                                }
                                player.attackAnimationName = whichMoveSet2.ToString();
                                player.animator.SetFloat("Attack", (float)playerNumber2);
                                player.attackType = attackType;
                                player.attackNumber = playerNumber2;
                                PlayerAssignContactPoint();
                            }
                            if (enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy)
                            {
                                int enemyDuckNumber;
                                do
                                {
                                    enemyDuckNumber = UnityEngine.Random.Range(0, 3);
                                    if (enemyDuckNumber == 0)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Duck (Forward Crouch)", 0, 0f);
                                    }
                                    if (enemyDuckNumber == 1)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Duck (Kip)", 0, 0f);
                                    }
                                    if (enemyDuckNumber == 2)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Duck (Back Bend)", 0, 0f);
                                    }
                                }
                                while (enemyDuckNumber == lastEnemyDuck);
                                lastEnemyDuck = enemyDuckNumber;
                            }
                        }
                        // Player jump works like the player duck but with jump clips. The enemy
                        // gets a lower move from duxRyuLowerMoves, or from its right-hand weapon's
                        // lower list.
                        if (swapNumber == 2)
                        {
                            player.swapAnimated = true;
                            player.swapType = EnumSwapType.PlayerJump;
                            player.enemyReaction = EnumEnemyReaction.Attack;
                            int playerJumpNumber;
                            do
                            {
                                playerJumpNumber = UnityEngine.Random.Range(0, 3);
                                if (playerJumpNumber == 0)
                                {
                                    player.animator.Play("Jump (Vertical)", 0, 0f);
                                }
                                if (playerJumpNumber == 1)
                                {
                                    player.animator.Play("Jump (Somersault)", 0, 0f);
                                }
                                if (playerJumpNumber == 2)
                                {
                                    player.animator.Play("Jump (Dive)", 0, 0f);
                                }
                            }
                            while (playerJumpNumber == lastPlayerJump);
                            lastPlayerJump = playerJumpNumber;
                            if (enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other || enemyList[player.targetNumber].script.scriptWeaponDropRight == null)
                            {
                                do
                                {
                                    enemyList[player.targetNumber].script.attackStats = duxRyuLowerMoves[UnityEngine.Random.Range(0, duxRyuLowerMoves.Count)];
                                }
                                while (enemyList[player.targetNumber].script.attackStats == enemyList[player.targetNumber].script.oldAttackStats);
                                enemyList[player.targetNumber].script.oldAttackStats = enemyList[player.targetNumber].script.attackStats;
                            }
                            else
                            {
                                do
                                {
                                    enemyList[player.targetNumber].script.attackStats = enemyList[player.targetNumber].script.scriptWeaponDropRight.weaponStats.weaponLowerMoves[UnityEngine.Random.Range(0, enemyList[player.targetNumber].script.scriptWeaponDropRight.weaponStats.weaponLowerMoves.Count)];
                                }
                                while (enemyList[player.targetNumber].script.attackStats == enemyList[player.targetNumber].script.oldAttackStats);
                                enemyList[player.targetNumber].script.oldAttackStats = enemyList[player.targetNumber].script.attackStats;
                            }
                            int enemyNumber3;
                            int parsedValue3;
                            if (int.TryParse(enemyList[player.targetNumber].script.attackStats.name.Substring(enemyList[player.targetNumber].script.attackStats.name.Length - 2), out parsedValue3))
                            {
                                enemyNumber3 = parsedValue3;
                            }
                            else
                            {
                                enemyNumber3 = 0;
                            }
                            enemyList[player.targetNumber].script.animator.SetFloat("Attack", (float)enemyNumber3);
                            enemyList[player.targetNumber].script.attackAnimationName = enemyList[player.targetNumber].script.martialArtStyle.ToString();
                            enemyList[player.targetNumber].script.attackNumber = enemyNumber3;
                            enemyList[player.targetNumber].script.AssignContactPoint();
                        }
                        // Enemy jump: the player takes a lower move with the same redraw, parsing
                        // and DuxRyu fallback. The enemy plays a jump clip other than
                        // lastEnemyJump when its animator object is active.
                        if (swapNumber == 3)
                        {
                            player.swapType = EnumSwapType.EnemyJump;
                            int playerNumber3;
                            int parsedValue4;
                            if (player.martialArtStyleTarget == EnumMartialArt.Other || player.scriptWeaponDropRight == null)
                            {
                                do
                                {
                                    player.attackStats = duxRyuLowerMoves[UnityEngine.Random.Range(0, duxRyuLowerMoves.Count)];
                                }
                                while (player.attackStats == player.oldAttackStats);
                                player.oldAttackStats = player.attackStats;
                            }
                            else
                            {
                                do
                                {
                                    player.attackStats = player.scriptWeaponDropRight.weaponStats.weaponLowerMoves[UnityEngine.Random.Range(0, player.scriptWeaponDropRight.weaponStats.weaponLowerMoves.Count)];
                                }
                                while (player.attackStats == player.oldAttackStats);
                                player.oldAttackStats = player.attackStats;
                            }
                            if (int.TryParse(player.attackStats.name.Substring(player.attackStats.name.Length - 2), out parsedValue4))
                            {
                                playerNumber3 = parsedValue4;
                            }
                            else
                            {
                                playerNumber3 = 0;
                            }
                            EnumMartialArt whichMoveSet3;
                            WeaponStats weaponStats3 = FindWeaponStats(player.martialArtStyleTarget);
                            if (weaponStats3 == null)
                            {
                                whichMoveSet3 = EnumMartialArt.DuxRyu;
                            }
                            else
                            {
                                whichMoveSet3 = weaponStats3.useMoveSetFrom;
                            }
                            player.attackAnimationName = whichMoveSet3.ToString();
                            player.animator.SetFloat("Attack", (float)playerNumber3);
                            player.attackType = attackType;
                            player.attackNumber = playerNumber3;
                            PlayerAssignContactPoint();
                            if (enemyList[player.targetNumber].script.animator.gameObject.activeSelf)
                            {
                                int enemyJumpNumber;
                                do
                                {
                                    enemyJumpNumber = UnityEngine.Random.Range(0, 3);
                                    if (enemyJumpNumber == 0)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Jump (Vertical)", 0, 0f);
                                    }
                                    if (enemyJumpNumber == 1)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Jump (Somersault)", 0, 0f);
                                    }
                                    if (enemyJumpNumber == 2)
                                    {
                                        enemyList[player.targetNumber].script.animator.Play("Jump (Dive)", 0, 0f);
                                    }
                                }
                                while (enemyJumpNumber == lastEnemyJump);
                                lastEnemyJump = enemyJumpNumber;
                            }
                        }
                        // Cartwheel, backflip and spin only play a clip on the enemy; they set no
                        // new attack stats.
                        if (swapNumber == 4)
                        {
                            player.swapType = EnumSwapType.Cartwheel;
                            if (enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy)
                            {
                                enemyList[player.targetNumber].script.animator.Play("Cartwheel", 0, 0f);
                            }
                        }
                        if (swapNumber == 5)
                        {
                            player.swapType = EnumSwapType.Backflip;
                            if (enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy)
                            {
                                enemyList[player.targetNumber].script.animator.Play("Backflip", 0, 0f);
                            }
                        }
                        if (swapNumber == 6)
                        {
                            player.swapType = EnumSwapType.Spin;
                            if (enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy)
                            {
                                enemyList[player.targetNumber].script.animator.Play("Spin", 0, 0f);
                            }
                        }
                        // Outside no-swap brawls, the enemy is turned to suit the swap, and the
                        // rotation is written to transformRotate at once as well as to the target.
                        // For cartwheel, backflip and spin the enemy follows the player's facing
                        // rule (0 when curveEnd is larger, else 180). Otherwise it faces the
                        // opposite way, and a flat curve falls back to positions: an enemy to the
                        // right of the player gets 180.
                        if (!brawl.active || !GameControl.control.brawlStats.noSwapMode)
                        {
                            if (player.swapType == EnumSwapType.Spin || player.swapType == EnumSwapType.Backflip || player.swapType == EnumSwapType.Cartwheel)
                            {
                                if (player.curveEnd > player.curveStart)
                                {
                                    enemyList[player.targetNumber].script.transformRotateTarget = 0f;
                                }
                                else
                                {
                                    enemyList[player.targetNumber].script.transformRotateTarget = 180f;
                                }
                            }
                            else if (player.curveStart == player.curveEnd)
                            {
                                if (enemyList[player.targetNumber].actor.transform.position.x > player.actor.transform.position.x)
                                {
                                    enemyList[player.targetNumber].script.transformRotateTarget = 180f;
                                }
                                else
                                {
                                    enemyList[player.targetNumber].script.transformRotateTarget = 0f;
                                }
                            }
                            else if (player.curveEnd > player.curveStart)
                            {
                                enemyList[player.targetNumber].script.transformRotateTarget = 180f;
                            }
                            else
                            {
                                enemyList[player.targetNumber].script.transformRotateTarget = 0f;
                            }
                            enemyList[player.targetNumber].script.transformRotate.rotation = Quaternion.Euler(0f, enemyList[player.targetNumber].script.transformRotateTarget, 0f);
                        }
                    }
                    // A tornado kick turns the player by the target's zone, 180 for Left and 0
                    // otherwise, applied to the transform at once.
                    if (tornadoKick)
                    {
                        if (enemyList[player.targetNumber].script.zone == EnumZone.Left)
                        {
                            player.transformRotateTarget = 180f;
                        }
                        else
                        {
                            player.transformRotateTarget = 0f;
                        }
                        player.transformRotate.rotation = Quaternion.Euler(0f, player.transformRotateTarget, 0f);
                    }
                    // Starts the chosen attack. A face smash plays its named state, a counter only
                    // sets the Attack float, and a grab sets the float and plays "Grab". Normal
                    // attacks start here only when the enemy reaction isn't Attack and no swap
                    // clip is running; a miss in a run-round special plays "trip" instead.
                    if (attackType == EnumAttackType.FaceSmash)
                    {
                        player.animator.Play(player.attackAnimationName, 0, 0f);
                    }
                    else if (attackType == EnumAttackType.CounterAttack)
                    {
                        player.animator.SetFloat("Attack", (float)player.attackNumber);
                    }
                    else if (attackType == EnumAttackType.Grab)
                    {
                        player.animator.SetFloat("Attack", (float)player.attackNumber);
                        player.animator.Play(player.attackAnimationName, 0, 0f);
                    }
                    else if (player.enemyReaction != EnumEnemyReaction.Attack && !player.swapAnimated)
                    {
                        if (action == EnumCharacterAction.Miss && specialType == EnumSpecialType.SpecialRunRound)
                        {
                            player.animator.Play("trip", 0, 0f);
                        }
                        else
                        {
                            player.animator.SetFloat("Attack", (float)player.attackNumber);
                            player.twirlA = false;
                            player.twirlB = false;
                            player.twirlC = false;
                            player.twirlD = false;
                            // Twirls apply to armed attacks other than Prop and Chainsaw, with no
                            // clash, special or miss. A draw of 0..9 below 3 (30%) twirls unless
                            // the stats set noTwirl, and the same draw selects variant 1, 2 or 3.
                            // Each hand uses Right variants when its twirl flag is set, else Left:
                            // draw 1 with twirlRight true and twirlLeft false gives Right2 and
                            // Left2.
                            if (player.martialArtStyleTarget != EnumMartialArt.Other && player.martialArtStyleTarget != EnumMartialArt.Prop && player.martialArtStyleTarget != EnumMartialArt.Chainsaw && player.enemyReaction != EnumEnemyReaction.Clash && specialType == EnumSpecialType.None && action != EnumCharacterAction.Miss)
                            {
                                int twirlNumber = UnityEngine.Random.Range(0, 10);
                                if (twirlNumber < 3 && !player.attackStats.noTwirl)
                                {
                                    if (player.attackStats.twirlRight)
                                    {
                                        if (twirlNumber == 0)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Right1;
                                        }
                                        if (twirlNumber == 1)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Right2;
                                        }
                                        if (twirlNumber == 2)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Right3;
                                        }
                                    }
                                    else
                                    {
                                        if (twirlNumber == 0)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Left1;
                                        }
                                        if (twirlNumber == 1)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Left2;
                                        }
                                        if (twirlNumber == 2)
                                        {
                                            player.twirlCurveRight = EnumTwirlCurve.Left3;
                                        }
                                    }
                                    if (player.attackStats.twirlLeft)
                                    {
                                        if (twirlNumber == 0)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Right1;
                                        }
                                        if (twirlNumber == 1)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Right2;
                                        }
                                        if (twirlNumber == 2)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Right3;
                                        }
                                    }
                                    else
                                    {
                                        if (twirlNumber == 0)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Left1;
                                        }
                                        if (twirlNumber == 1)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Left2;
                                        }
                                        if (twirlNumber == 2)
                                        {
                                            player.twirlCurveLeft = EnumTwirlCurve.Left3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // weaponShake is set to 1 for an armed, non-Prop player whose non-swapping
                    // one-entry target takes response 2 with no right-hand twirl.
                    if (playerMiss && playerHit == 2 && player.twirlCurveRight == EnumTwirlCurve.None && player.martialArtStyleTarget != EnumMartialArt.Prop && player.martialArtStyleTarget != EnumMartialArt.Other && enemyList[player.targetNumber].script.comboString.Count == 1)
                    {
                        player.weaponShake = 1f;
                    }
                    // Impact effect that follows an unarmed player's attack. It is skipped for
                    // grabs, misses, weapon ducks, swap clips, weapon targets, response 1, and
                    // one-entry targets with throwing weapons queued. On a block, the code reads
                    // scriptPlayStats.blockDodge at the animator's current Attack value: 0 gives
                    // Squash, any other value Tear. Every other reaction gives Tear.
                    if (player.attackType != EnumAttackType.Grab && player.action != EnumCharacterAction.Miss && !player.duckWeapon && !player.swapAnimated && player.targetFound == EnumTargetFound.Enemy && !enemyList[player.targetNumber].script.isWeapon && (enemyList[player.targetNumber].script.throwingWeaponCue.Count == 0 || enemyList[player.targetNumber].script.comboString.Count > 1) && (playerHit == 0 || playerHit == 2) && player.martialArtStyleTarget == EnumMartialArt.Other)
                    {
                        if (player.enemyReaction == EnumEnemyReaction.Block)
                        {
                            if (scriptPlayStats.blockDodge[(int)player.animator.GetFloat("Attack")] == 0)
                            {
                                CreateImpact(EnumImpactName.Squash, EnumImpactAction.FollowPlayerAttack, null, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                            }
                            else
                            {
                                CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowPlayerAttack, null, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                            }
                        }
                        else
                        {
                            CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowPlayerAttack, null, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                        }
                    }
                    // For response 1 against an unarmed enemy with an active animator, the impact
                    // follows the enemy's attack. A blockDodge entry of 0 gives Squash, or Tear if
                    // the player dodges; any other entry gives Tear.
                    if (playerMiss && playerHit == 1 && enemyList[player.targetNumber].script.martialArtStyle == EnumMartialArt.Other && enemyList[player.targetNumber].script.animator.gameObject.activeInHierarchy)
                    {
                        if (scriptPlayStats.blockDodge[(int)enemyList[player.targetNumber].script.animator.GetFloat("Attack")] == 0)
                        {
                            if (!player.dodge)
                            {
                                CreateImpact(EnumImpactName.Squash, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, enemyList[player.targetNumber].script, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                            }
                            else
                            {
                                CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, enemyList[player.targetNumber].script, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                            }
                        }
                        else
                        {
                            CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, enemyList[player.targetNumber].script, 360f, default(Vector2), false, EnumColorScheme.None, default(Color), default(Vector2), null);
                        }
                    }
                    // Within 1.5 units horizontally of the target, the weapon trail is turned off
                    // for this attack.
                    if (Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) < 1.5f)
                    {
                        player.noWeaponTrail = true;
                    }
                }
                // Plays the hit sound for the player's style with EnumMartialArt.Miss, unless a
                // swap clip is already animating the player.
                if (!player.swapAnimated)
                {
                    AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
                }
                // Idle(null, false) closes the normal path, and miniFightAttack is cleared so that
                // it covers a single attack.
                Idle(null, false);
                miniFightAttack = false;
            }
        }
    }
}
