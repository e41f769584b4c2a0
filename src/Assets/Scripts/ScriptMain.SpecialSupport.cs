/*
 * Shared helpers and two special-attack coroutines for the player, built on Unity. Each coroutine
 * calls SpecialStart and takes its victim either from a supplied enemyList index or from
 * SpecialFindEnemyTarget. It turns the player and victim toward each other with
 * SpecialFaceEachOther, then drives their animations frame by frame by setting the animators'
 * normalized time directly. It finishes through SpecialEnd, which restores controls, camera zoom,
 * enemy movement and specialType. The routines share ScriptMain state: specialType, lockControls,
 * player, enemyList, boss, brawl, the camera and the laser beam objects. When no target exists, a
 * coroutine clears lockControls and specialType itself and exits without calling SpecialEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Restores normal play after a special. When a boss or brawl fight is running, its enemy is
    /// set to walk toward the player: MoveLeft if it stands to the player's right, otherwise
    /// MoveRight, including at equal x. Without such a fight, EndClear runs instead. Enemies are
    /// then lit and halted for 2.5 seconds, controls are unlocked and specialType returns to
    /// NotActive.
    /// </summary>
    public void SpecialEnd()
    {
        if (boss.active || brawl.active)
        {
            if (boss.active)
            {
                if (boss.enemy.actor.transform.position.x > player.actor.transform.position.x) boss.enemy.script.action = EnumCharacterAction.MoveLeft;
                else boss.enemy.script.action = EnumCharacterAction.MoveRight;
            }
            if (brawl.active)
            {
                if (brawl.enemy.actor.transform.position.x > player.actor.transform.position.x) brawl.enemy.script.action = EnumCharacterAction.MoveLeft;
                else brawl.enemy.script.action = EnumCharacterAction.MoveRight;
            }
        }
        else
        {
            EndClear();
        }
        LightUpEnemies(true, true);
        HaltEnemies(2.5f);
        lockControls = false;
        // Windmill and MiniFight specials keep player.curveMoveTime, and every other type resets
        // it to 0. This check must run before specialType is cleared on the next line, because
        // afterwards the type always reads NotActive.
        if (specialType != EnumSpecialType.SpecialWindmill && specialType != EnumSpecialType.SpecialMiniFight) player.curveMoveTime = 0;
        specialType = EnumSpecialType.NotActive;
        forceDeath = EnumDeath.None;
        // The zoom starts from the current orthographic size and targets 2 during a brawl and 3.6
        // otherwise.
        if (brawl.active) scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
        else scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0);
        // Every ball of death still active and alive is restarted in its "bounce" state at a fixed
        // normalized time and has ballOfDeathFast cleared.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
            {
                enemyList[i].script.scriptBallOfDeath.animator.Play("bounce", 0, 0.73333335f);
                enemyList[i].script.ballOfDeathFast = false;
            }
        }
        // A player left in ThrowReady by a special's throw-mode branch keeps that action, and any
        // other action is reset to None.
        if (player.action != EnumCharacterAction.ThrowReady) player.action = EnumCharacterAction.None;
    }

    /// <summary>
    /// Turns the player and the enemy toward each other by setting Y rotation targets of 0 or 180
    /// degrees. The enemy counts as being on the right when its zone is Right, or when it has no
    /// zone and its x is greater than the player's. In every other case, including zone Left, it is
    /// treated as being on the left. With ignorePlayer set, only the enemy turns.
    /// </summary>
    void SpecialFaceEachOther(EnemyList enemy, bool ignorePlayer = false)
    {
        if (enemy.script.zone == EnumZone.Right ||
       (enemy.script.zone == EnumZone.None && enemy.actor.transform.position.x > player.actor.transform.position.x)) // enemy is facing left
        {
            if (!ignorePlayer) player.transformRotateTarget = 0;
            enemy.script.transformRotateTarget = 180;
        }
        else // enemy is facing right
        {
            if (!ignorePlayer) player.transformRotateTarget = 180;
            enemy.script.transformRotateTarget = 0;
        }
        // The rotations are written at once instead of being left to turn toward the targets, so
        // both characters already face each other on the special's first frame.
        if (!ignorePlayer) player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);
        enemy.script.transformRotate.rotation = Quaternion.Euler(0, enemy.script.transformRotateTarget, 0);
    }

    /// <summary>
    /// Gives a brief slow-motion unless noSlow is set, plus a horizontal camera shake in a random
    /// direction. The shake is skipped entirely when the noCameraShake option is on.
    /// </summary>
    public void SpecialScreenShake(bool noSlow = false)
    {
        if (!noSlow) SetSlowTime(0.05f, 0.005f, 0, 0.2f, 0, false, false, false, false);
        if (!GameControl.control.optionSettings.noCameraShake)
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 with
            // even odds.
            if (UnityEngine.Random.Range(0, 2) == 1) setAnimator.Play("Camera Shake HL", 1, 0);
            else setAnimator.Play("Camera Shake HR", 1, 0);
        }
    }

    /// <summary>
    /// Picks the target for a special and writes its enemyList index into player.targetNumber. On
    /// each requested side it keeps the nearest active, living enemy by horizontal distance,
    /// skipping throwers, balls of death and, unless includeWeapons is set, weapons. An enemy at
    /// exactly the player's x belongs to neither side. Returns null when both sides are empty, and
    /// in that case targetNumber is left unchanged.
    /// </summary>
    EnemyList SpecialFindEnemyTarget(EnumSide side = EnumSide.None, bool includeWeapons = false)
    {
        EnemyList closestEnemyLeft = null;
        EnemyList closestEnemyRight = null;

        // These indices default to 0 but are only read when the matching enemy reference is
        // non-null.
        int closestEnemyLeftNumber = 0;
        int closestEnemyRightNumber = 0;

        if (side == EnumSide.Left || side == EnumSide.None)
        {
            // Starting at float.MaxValue lets the first candidate always win. Because the
            // comparison is strict, ties keep the earlier index.
            float closestEnemyLeftDistance = float.MaxValue;
            // find closest left
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
                {
                    // throwers cannot be targets for special attacks
                    if (enemyList[i].script.isThrower) continue;

                    if (!includeWeapons && enemyList[i].script.isWeapon) continue;
                    if (enemyList[i].script.specialEnemy == EnumSpecialEnemy.BallOfDeath) continue;

                    if (enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                    {
                        if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestEnemyLeftDistance)
                        {
                            closestEnemyLeftNumber = i;
                            closestEnemyLeft = enemyList[i];
                            closestEnemyLeftDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                        }
                    }
                }
            }
        }

        if (side == EnumSide.Right || side == EnumSide.None)
        {
            float closestEnemyRightDistance = float.MaxValue;
            // find closest right
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
                {
                    if (enemyList[i].script.isThrower) continue;

                    if (!includeWeapons && enemyList[i].script.isWeapon) continue;
                    if (enemyList[i].script.specialEnemy == EnumSpecialEnemy.BallOfDeath) continue;

                    if (enemyList[i].actor.transform.position.x > player.actor.transform.position.x)
                    {
                        if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestEnemyRightDistance)
                        {
                            closestEnemyRightNumber = i;
                            closestEnemyRight = enemyList[i];
                            closestEnemyRightDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                        }
                    }
                }
            }
        }

        // With one side empty, the other side's enemy is returned. With both found, a brawler is
        // preferred, with a coin flip if both are brawlers. After that the longer comboString
        // wins, and then a coin flip. Example: left at distance 1 with 3 combo entries and right
        // at distance 5 with 4 entries, neither a brawler, gives the right one even though it is
        // farther away.
        if (closestEnemyLeft == null && closestEnemyRight == null) return null;
        if (closestEnemyLeft == null)
        {
            player.targetNumber = closestEnemyRightNumber;
            return closestEnemyRight;
        }
        if (closestEnemyRight == null)
        {
            player.targetNumber = closestEnemyLeftNumber;
            return closestEnemyLeft;
        }
        if (closestEnemyLeft.script.isBrawler && closestEnemyRight.script.isBrawler)
        {
            if(UnityEngine.Random.Range(0,2) == 0) {
                player.targetNumber = closestEnemyLeftNumber;
                return closestEnemyLeft;
            }
            else {
                player.targetNumber = closestEnemyRightNumber;
                return closestEnemyRight;
            }
        }
        if (closestEnemyLeft.script.isBrawler)
        {
            player.targetNumber = closestEnemyLeftNumber;
            return closestEnemyLeft;
        }
        if (closestEnemyRight.script.isBrawler)
        {
            player.targetNumber = closestEnemyRightNumber;
            return closestEnemyRight;
        }
        if (closestEnemyLeft.script.comboString.Count > closestEnemyRight.script.comboString.Count)
        {
            player.targetNumber = closestEnemyLeftNumber;
            return closestEnemyLeft;
        }
        if (closestEnemyRight.script.comboString.Count > closestEnemyLeft.script.comboString.Count)
        {
            player.targetNumber = closestEnemyRightNumber;
            return closestEnemyRight;
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            player.targetNumber = closestEnemyLeftNumber;
            return closestEnemyLeft;
        }
        else
        {
            player.targetNumber = closestEnemyRightNumber;
            return closestEnemyRight;
        }
    }

    #region SpecialSuperEyes
    /// <summary>
    /// Coroutine for the laser-eyes special. The target is pulled in front of the player and lifted
    /// for about 0.2 seconds, the beam holds it for 0.75 seconds, and then it dies together with
    /// every other active, living, non-ball enemy on the side the player faces. Unlike
    /// SpecialFindEnemyTarget, this sweep also catches throwers and weapons.
    /// </summary>
    IEnumerator SpecialSuperEyes(int suppliedEnemy)
    {
        // The guard runs before SpecialStart, so a second trigger cannot restart a laser sequence
        // that is already in progress.
        if (specialType == EnumSpecialType.SpecialSuperEyes) yield break;
        SpecialStart(EnumSpecialType.SpecialSuperEyes, EnumAttackType.Normal);

        EnemyList enemy;
        // A non-negative suppliedEnemy is used directly as an enemyList index, without the filters
        // applied by SpecialFindEnemyTarget.
        if (suppliedEnemy > -1) enemy = enemyList[suppliedEnemy];
        else enemy = SpecialFindEnemyTarget();

        // Without a target, the special is abandoned by undoing the lock and the type directly
        // rather than through SpecialEnd.
        if (enemy == null)
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isBoss && boss.active) BossEnd();
        // Stopping a thrower's coroutines halts its own routines while this one animates it.
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        SpecialFaceEachOther(enemy);
        scriptCamera.Zoom(3.6f, 2, 0);

        // ready
        AudioManager.audioManager.Hit(EnumMartialArt.Scythe, EnumMartialArt.Miss);
        // time rises by 5 per second of deltaTime, so the lift takes about 0.2 seconds. Clamping
        // it at 1 makes the last frame land exactly on the end pose and position.
        float time = 0;
        float startX = enemy.actor.transform.position.x;
        do
        {
            time += Time.deltaTime * 5;
            if (time > 1)
            {
                time = 1;
            }
            player.animator.Play("Super Lift", 0, Mathf.Lerp(0, 1, time));
            enemy.script.animator.Play("Super Lifted", 0, Mathf.Lerp(0, 1, time));
            float endX;
            // endX is recomputed every frame, 0.39 units in front of the player. A rotation target
            // above 90 means the player faces left, since SpecialFaceEachOther sets 180 when the
            // enemy is on the left.
            if (player.transformRotateTarget > 90) endX = player.actor.transform.position.x - 0.39f;
            else endX = player.actor.transform.position.x + 0.39f;
            // Worked example: startX 3 with the player at 1 facing right gives endX 1.39. At time
            // 0.5 the enemy sits at 2.195.
            enemy.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), enemy.actor.transform.position.y, enemy.actor.transform.position.z);
            yield return null;
        } while (time < 1);

        if (!GameControl.control.optionSettings.noCameraShake)
        {
            if (player.actor.transform.position.x < enemy.actor.transform.position.x) setAnimator.Play("Camera Shake HL", 1, 0);
            else setAnimator.Play("Camera Shake HR", 1, 0);
        }
        AudioManager.audioManager.Play("thud", 1);
        AudioManager.audioManager.Play("scream 2", 1);
        AudioManager.audioManager.Play("laser eyes", 1, true);
        // The source picked for the laser sound is captured straight after Play so it can be
        // stopped when the beam ends.
        AudioSource sourceLaser = AudioManager.audioManager.recentlyChosenAudioSource;

        // start laser beams
        time = 0.25f;
        do
        {
            time -= Time.deltaTime;
            player.animator.Play("Super Lift", 0, 1);
            yield return null;
        } while (time > 0);
        AudioManager.audioManager.Play("pain", 1);
        Vector3 position;
        Quaternion rotation;
        // The beam starts 0.12 units in front of the player's head center on the facing side and
        // is rotated to point that way.
        if (player.transformRotateTarget > 90)
        {
            position = new Vector3(player.transformHeadCenter.position.x - 0.12f, player.transformHeadCenter.position.y, 0);
            rotation = Quaternion.Euler(Vector3.down * 90);
        }
        else
        {
            position = new Vector3(player.transformHeadCenter.position.x + 0.12f, player.transformHeadCenter.position.y, 0);
            rotation = Quaternion.Euler(Vector3.up * 90);
        }
        gameobjectLaserBeam.SetActive(true);
        gameobjectLaserBeam.transform.position = position;
        gameobjectLaserBeam.transform.rotation = rotation;
        // The line has two points, from the player's head to the target's head, drawn on the
        // "brawler" sorting layer.
        laserBeamRenderer.positionCount = 2;
        laserBeamRenderer.SetPosition(0, position);
        laserBeamRenderer.SetPosition(1, enemy.script.transformHeadCenter.transform.position);
        laserBeamRenderer.sortingLayerName = "brawler";
        laserBeamRenderer.sortingOrder = 5;
        enemy.script.animator.Play("Super Shake", 0, 0);
        AudioManager.audioManager.Play("boil", 1);
        // The beam stays on the target for 0.75 seconds while the target shakes.
        time = 0.75f;
        do
        {
            time -= Time.deltaTime;
            player.animator.Play("Super Lift", 0, 1);
            yield return null;
        } while (time > 0);
        if (sourceLaser != null) sourceLaser.Stop();

        // kill
        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);
        AudioManager.audioManager.Play("blood large", 1);
        enemy.script.animator.Play("Super Lifted", 0, 0);
        scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0);
        // The beam's far end is moved 8 units past the target's head in the facing direction, so
        // it reaches past the target toward the enemies killed below.
        if (laserBeamRenderer.positionCount > 0)
        {
            if (player.transformRotateTarget > 90) laserBeamRenderer.SetPosition(1, new Vector3(enemy.script.transformHeadCenter.transform.position.x - 8, enemy.script.transformHeadCenter.transform.position.y, 0));
            else laserBeamRenderer.SetPosition(1, new Vector3(enemy.script.transformHeadCenter.transform.position.x + 8, enemy.script.transformHeadCenter.transform.position.y, 0));
        }
        CreateBloodEmitter(enemy.script.transformHeadCenter);
        if (!GameControl.control.optionSettings.noCameraShake)
        {
            if (player.actor.transform.position.x < enemy.actor.transform.position.x) setAnimator.Play("Camera Shake HR", 1, 0);
            else setAnimator.Play("Camera Shake HL", 1, 0);
        }
        player.attackType = EnumAttackType.Grab;
        enemy.script.canvasSign.enabled = false;
        enemy.script.signEnabled = false;
        player.animator.Play("Super Lift", 0, 1);

        // kill over enemies
        List<EnemyList> deadEnemies = new List<EnemyList>();
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if (enemyList[i] != enemy)
                {
                    if (player.transformRotateTarget > 90 &&
                        enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                    {
                        deadEnemies.Add(enemyList[i]);
                        continue;
                    }
                    if (player.transformRotateTarget < 90 &&
                        enemyList[i].actor.transform.position.x > player.actor.transform.position.x)
                    {
                        deadEnemies.Add(enemyList[i]);
                        continue;
                    }
                }
            }
        }
        for (int i = 0; i < deadEnemies.Count; i++)
        {
            if (deadEnemies[i].script.isThrower) deadEnemies[i].script.StopAllCoroutines();
            // The shake only plays when the enemy's animator object is active in the hierarchy.
            if (deadEnemies[i].script.animator.gameObject.activeInHierarchy) deadEnemies[i].script.animator.Play("Super Shake", 0, 0);
            deadEnemies[i].script.transformBox.gameObject.SetActive(false);
            CreateBloodEmitter(deadEnemies[i].script.transformHeadCenter);

            if (deadEnemies[i].script.isWeapon)
            {
                // turn off beams
                if (deadEnemies[i].script.linkedThrowingWeapon.script.linkedWeaponBeam != null) deadEnemies[i].script.linkedThrowingWeapon.script.linkedWeaponBeam.actor.SetActive(false);
                deadEnemies[i].script.linkedThrowingWeapon.script.targetPlayer = false;
                // The linked throwing weapon stops targeting the player and is knocked out of the
                // air against its travel direction, scaled by 5. The weapon entry itself is then
                // hidden.
                deadEnemies[i].script.linkedThrowingWeapon.script.KnockOutOfAir(-deadEnemies[i].script.linkedThrowingWeapon.script.direction * 5);
                deadEnemies[i].actor.gameObject.SetActive(false);
            }

            if (deadEnemies[i].script.specialEnemy != EnumSpecialEnemy.None)
            {
                deadEnemies[i].script.SpecialEnemy();
            }
            deadEnemies[i].script.canvasSign.enabled = false;
            deadEnemies[i].script.signEnabled = false;
            RemoveAllThrowingWeapons(deadEnemies[i]);
            deadEnemies[i].script.DropAndTakeWeapons();
        }

        // shoot
        AudioManager.audioManager.Play("laser kill", 1);
        // Waits 0.5 seconds. Super Lift is pinned at its end only once its normalized time has
        // passed 1.
        time = 0.5f;
        do
        {
            time -= Time.deltaTime;
            if (player.animatorInfo.normalizedTime > 1) player.animator.Play("Super Lift", 0, 1);
            yield return null;
        } while (time > 0);

        // Weapon entries were already hidden in the pass above, so they are neither ragdolled nor
        // counted as kills.
        for (int i = 0; i < deadEnemies.Count; i++)
        {
            // ignore enemy and weapons that can not be killed
            if (!deadEnemies[i].script.isWeapon)
            {
                deadEnemies[i].script.TurnIntoRagdoll();
                deadEnemies[i].script.routineDie.DeadDropDown();
                UpdateEnemiesKilled(deadEnemies[i].script);
            }
        }
        // The main target dies last, after the other enemies.
        enemy.script.TurnIntoRagdoll();
        enemy.script.routineDie.DeadDropDown();
        UpdateEnemiesKilled(enemy.script);
        if (enemy.script.specialEnemy != EnumSpecialEnemy.None)
        {
            enemy.script.canvasSign.enabled = false;
            enemy.script.signEnabled = false;
            enemy.script.SpecialEnemy();
        }
        // Any boss or brawl still active at this point is ended, whether or not the target
        // belonged to it.
        if (boss.active) BossEnd();
        if (brawl.active) BrawlEnd();
        // The beam is removed by emptying the line renderer and disabling its object.
        laserBeamRenderer.positionCount = 0;
        gameobjectLaserBeam.SetActive(false);
        enemy.script.DropAndTakeWeapons();

        // throwing mode
        if (player.animator.GetBool("Throw Mode"))
        {
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) player.animator.Play("throw ready B", 0, 0);
            else player.animator.Play("throw ready", 0, 0);
            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // SpecialEnd runs only after every kill and all beam cleanup have finished.
        SpecialEnd();
    }
    #endregion

    #region SpecialMultiHit
    /// <summary>
    /// Coroutine for a four-hit combo on one enemy, with no guard against a special that is already
    /// running. Four attack numbers are drawn up front from FindStyleMoves for the player's style
    /// and may repeat. Each hit lunges the player to 0.6 units from the enemy while scrubbing the
    /// attack up to its hit point. Every hit except the last then knocks the enemy 0.2 units back.
    /// After the fourth hit the enemy dies, and the special ends once the follow-through or the
    /// throwing weapon transfer is done.
    /// </summary>
    IEnumerator SpecialMultiHit(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialMultiHit, EnumAttackType.Normal);

        List<int> attacks = new List<int>();
        attacks.Add(FindStyleMoves(player.martialArtStyle, null));
        attacks.Add(FindStyleMoves(player.martialArtStyle, null));
        attacks.Add(FindStyleMoves(player.martialArtStyle, null));
        attacks.Add(FindStyleMoves(player.martialArtStyle, null));

        EnemyList enemy;
        if (suppliedEnemy > -1) enemy = enemyList[suppliedEnemy];
        else enemy = SpecialFindEnemyTarget(); // find target

        if (enemy == null) // no target, special failed
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        // Unlike SpecialSuperEyes, a boss fight is not ended here, so SpecialEnd later points the
        // boss enemy back at the player.
        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        ClearEnemies(enemy.actor, 3f, true);

        SpecialFaceEachOther(enemy);
        const int maxHits = 4;
        for (int hit = 0; hit < maxHits; hit++)
        {
            // On Attack
            SetSlowTime(0f, 0.8f, 0, 100f, 0, false, false, false, false); // not ideal for the background speed, because time scales back too fast
            player.attackNumber = attacks[hit];
            player.animator.SetFloat("Attack", player.attackNumber); // not needed, but a good check
            if (player.scriptWeaponDropRight != null)
            {
                player.scriptWeaponDropRight.trailRenderer.Clear();
                player.scriptWeaponDropRight.trailRenderer2.Clear();
            }
            if (player.scriptWeaponDropLeft != null)
            {
                player.scriptWeaponDropLeft.trailRenderer.Clear();
                player.scriptWeaponDropLeft.trailRenderer2.Clear();
            }
            for (int i = 0; i < scriptPlayStats.attackStats.Length; i++) // assign attackstats // not needed, but a good check
            {
                // Stats are matched by the name "<style> <attackNumber>", for example "MuayThai
                // 2". If no entry matches, the previously assigned attackStats stay in use.
                if (scriptPlayStats.attackStats[i].name == player.martialArtStyle + " " + player.attackNumber)
                {
                    PlayerAssignAttackStats(i);
                    break;
                }
            }
            player.attackAnimationName = player.martialArtStyle.ToString();
            // With maxHits at 4, the zoom targets 2 for hits 0 to 2 and 3 for the final hit.
            if (hit == 0)
            {
                if (enemy.actor.transform.position.x > player.actor.transform.position.x)
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
                else
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
            }
            else if (maxHits == 3 && hit == 1)
            {
                if (player.martialArtStyleTarget != EnumMartialArt.MuayThai)
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
                else
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
            }
            else if (maxHits == 4 && hit == 1)
            {
                if (player.martialArtStyleTarget != EnumMartialArt.MuayThai)
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
                else
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
            }
            else if (maxHits == 4 && hit == 2)
            {
                if (player.martialArtStyleTarget != EnumMartialArt.MuayThai)
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
                else
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0);
                }
            }
            else if (hit == maxHits - 1)
            {
                if (enemy.actor.transform.position.x > player.actor.transform.position.x)
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 3, 0);
                }
                else
                {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 3, 0);
                }
            }
            // move and attack
            float time = 0;
            float startX = player.actor.transform.position.x;
            float endX;
            if (player.transformRotateTarget > 90) endX = enemy.actor.transform.position.x + 0.6f;
            else endX = enemy.actor.transform.position.x - 0.6f;
            do
            {
                time += Time.deltaTime * 10;
                if (time > 1)
                {
                    time = 1;
                }
                player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
                // The attack clip is scrubbed only up to attackStats.hitPercent, so contact lands
                // on the frame the lunge ends.
                player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0, player.attackStats.hitPercent, time));
                yield return null;
            }
            while (time < 1);
            // On Hit
            AnimateResponse(false, enemy.script, EnumAnimateResponse.GetHit, false, EnumMartialArt.Other, false, true);
            // The knockback direction comes from the current positions: the enemy is pushed 0.2
            // units further away from the player.
            startX = enemy.actor.transform.position.x;
            if (enemy.actor.transform.position.x < player.actor.transform.position.x) endX = startX - 0.2f; // enemy is on player left
            else endX = startX + 0.2f; // enemy is on player right

            // With a MuayThai target style every hit shows blood, and only the last passes true.
            // For other styles only the first and last hits show blood.
            if (player.martialArtStyleTarget != EnumMartialArt.MuayThai)
            {
                if (hit == 0) ShowStandardBlood(enemy.script, false);
                if (hit == maxHits - 1) ShowStandardBlood(enemy.script, true);
            }
            else
            {
                if (hit == maxHits - 1) ShowStandardBlood(enemy.script, true);
                else ShowStandardBlood(enemy.script, false);
            }
            CreateImpact(EnumImpactName.Oval, EnumImpactAction.FollowPlayerAttack);
            if (hit == maxHits - 1) CreateImpact(EnumImpactName.OrangeHit, EnumImpactAction.FollowPlayerAttack);

            // Every hit except the last plays a knockback, and the last goes straight to the kill.
            // time rises by 20 per second, about 0.05 seconds. Slow time is applied once when time
            // passes 0.5: with 4 hits, hits 0 and 1 pass 0.1 and hit 2 passes 0.05.
            if (hit < maxHits - 1)
            {
                bool timeSlowed = false;
                time = 0;
                do
                {
                    time += Time.deltaTime * 20;
                    if (!timeSlowed && time > .5f)
                    {
                        timeSlowed = true;
                        if (maxHits == 2) SetSlowTime(0f, 0.05f, 0, 100, 0, false, false, false, false);
                        if (maxHits == 3 && hit == 0) SetSlowTime(0f, 0.1f, 0, 100, 0, false, false, false, false);
                        if (maxHits == 3 && hit == 1) SetSlowTime(0f, 0.05f, 0, 100, 0, false, false, false, false);
                        if (maxHits == 4 && hit == 0) SetSlowTime(0f, 0.1f, 0, 100, 0, false, false, false, false);
                        if (maxHits == 4 && hit == 1) SetSlowTime(0f, 0.1f, 0, 100, 0, false, false, false, false);
                        if (maxHits == 4 && hit == 2) SetSlowTime(0f, 0.05f, 0, 100, 0, false, false, false, false);
                    }
                    if (time > 1)
                    {
                        time = 1;
                    }
                    // Upper-height attacks shake the enemy's body backward on layer 1 and others
                    // shake it forward, scrubbed to 0.3 of the clip. The base layer plays whatever
                    // clip recentAnimationName currently names.
                    if (player.attackStats.attackTarget == EnumAttackHeight.Upper) enemy.script.animator.Play("Shake Body Back", 1, Mathf.Lerp(0, 0.3f, time));
                    else enemy.script.animator.Play("Shake Body Front", 1, Mathf.Lerp(0, 0.3f, time));
                    enemy.script.animator.Play(recentAnimationName, 0, Mathf.Lerp(0, 1, time));

                    enemy.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), enemy.actor.transform.position.y, enemy.actor.transform.position.z);
                    // Once the player's attack clip passes its end, it is held at its final frame.
                    if (player.animatorInfo.normalizedTime > 1) player.animator.Play(player.attackAnimationName, 0, 1);
                    yield return null;
                }
                while (time < 1);
            }
        }
        // kill enemy (get this far, the attack hit)
        if (enemy.actor.transform.position.x < player.actor.transform.position.x) enemy.script.DieStart(EnumSide.Left, 0, false, false); // dead flies left
        else enemy.script.DieStart(EnumSide.Right, 0, false, false); // dead flies right

        // attack again, show blood
        player.animator.Play(player.attackAnimationName, 0, player.attackStats.hitPercent);
        SetSlowTime(0f, 0.005f, 0.05f, 0.5f, 0.25f, false, false, false, false);
        if (player.attackStats.contactPoint == EnumContactPoint.Hand || player.attackStats.contactPoint.ToString().Contains("Elbow")) player.animator.Play("Shake Arm Right", 1, 0);
        if (player.attackStats.contactPoint == EnumContactPoint.Foot || player.attackStats.contactPoint == EnumContactPoint.Knee) player.animator.Play("Shake Leg Right", 1, 0);

        if (!GameControl.control.optionSettings.noCameraShake)
        {
            if (player.actor.transform.position.x < enemy.actor.transform.position.x) setAnimator.Play("Camera Shake HL", 1, 0);
            else setAnimator.Play("Camera Shake HR", 1, 0);
        }
        AudioManager.audioManager.Play("power");
        // In Throw Mode the wait ignores endTime and lasts until the attached throwing weapon's
        // transferTime reaches 0. Otherwise it lasts 0.5 seconds.
        float endTime = .5f;
        do
        {
            endTime -= Time.deltaTime;
            if (player.animatorInfo.normalizedTime > 1) player.animator.Play(player.attackAnimationName, 0, 1);
            yield return null;
        } while ((player.animator.GetBool("Throw Mode") && throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0) || (!player.animator.GetBool("Throw Mode") && endTime > 0));

        // throwing mode
        if (player.animator.GetBool("Throw Mode"))
        {
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) player.animator.Play("throw ready B", 0, 0);
            else player.animator.Play("throw ready", 0, 0);
            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // SpecialEnd runs only after the kill, the follow-through wait and the throw-mode handoff
        // have finished.
        SpecialEnd();
    }
    #endregion
}
