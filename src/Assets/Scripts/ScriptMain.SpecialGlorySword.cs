/*
 * Runs the player's scripted special attacks as coroutines on ScriptMain, together with the checks
 * that decide whether the two double-kick specials can start. Each check scans enemyList for
 * active, living enemies at the right distance and rejects any flagged as brawler, boss, weapon or
 * thrower, any with a special type, and any whose comboString is too long. If suitable targets are
 * found, the check starts the matching coroutine and returns false; otherwise it returns true.
 * Each coroutine opens with SpecialStart and closes with SpecialEnd. Between them it advances once
 * per frame with yield return null, moving actors and scrubbing animation clips by lerping a
 * clamped 0–1 timer, and sets forceDeath just before each DieStart call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Needs no enemy target. It picks one of two glory weapons at random and lowers the weapon
    /// container until a per-weapon depth is reached. It then hands that weapon to the player,
    /// lifts the whole sword object out of view, hides it and ends the special.
    /// </summary>
    IEnumerator SpecialGlorySword()
    {
        SpecialStart(EnumSpecialType.SpecialGlorySword, EnumAttackType.Normal);
        ClearEnemies(null, 3, false, null);

        // WaitForEndOfFrame resumes this coroutine after the current frame has rendered, so the
        // sword appears and the animation starts on the next step.
        yield return new WaitForEndOfFrame();

        gameobjectGlorySword.SetActive(true);
        // Placed at the camera's x with y and z at zero, so it appears wherever the view currently
        // is; the lift loop below starts from this y of 0.
        gameobjectGlorySword.transform.position = new Vector3(MainCamera.transform.position.x, 0, 0);
        gameobjectGlorySword.transform.rotation = Quaternion.Euler(90, 0, 0);

        player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);

        // The integer Random.Range excludes its maximum, so this returns 0 or 1 and each weapon
        // has an even chance.
        if (Random.Range(0, 2) == 0)
        {
            player.gloryWeapon = EnumMartialArt.GlorySword;
        }
        else
        {
            player.gloryWeapon = EnumMartialArt.GuanDao;
        }

        DeactivateWeaponZones(null, true);

        player.animator.Play("glory sword", 0, 0);

        // The music slider is raised to the power 0.25 and then mapped from -80 to -3 dB. For
        // example, a slider value of 0.0625 gives 0.5, which gives -41.5 dB, and a value of 1
        // gives -3 dB. Mathf.Lerp clamps its t to 0–1.
        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, (Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f))));

        if (player.gloryWeapon == EnumMartialArt.GlorySword)
        {
            AudioManager.audioManager.Play("music glory sword 1", 1, false, false, 1, 0);
        }
        else
        {
            AudioManager.audioManager.Play("music glory sword 2", 1, false, false, 1, 0);
        }

        AudioManager.audioManager.Play("glory weapon moment", 1, false, false, -1, 0);

        glorySwordActive = true;
        // MainModule is a struct, but in Unity its property setters write straight through to the
        // particle system, so setting startColor on this copy changes the dust.
        ParticleSystem.MainModule dustMain = scriptGlorySword.dust.main;

        if (player.gloryWeapon == EnumMartialArt.GlorySword)
        {
            scriptGlorySword.angel.SetActive(true);
            dustMain.startColor = new Color(1, 0.7647059f, 0, 0.25f);
            // The start depth is paired with the stop threshold in the lowering loop. The sword
            // goes from z -6.14 to 0.444, a distance of 6.584, and the guan dao goes from -5.76 to
            // -0.038, a distance of 5.722.
            scriptGlorySword.weaponContainerTransform.transform.localPosition = new Vector3(0, 0, -6.14f);
            AudioManager.audioManager.Play("glory sword 1", 1, false, false, -1, 0);
        }
        else
        {
            scriptGlorySword.devil.SetActive(true);
            dustMain.startColor = new Color(0.5058824f, 0, 0.95686275f, 0.5f);
            scriptGlorySword.weaponContainerTransform.transform.localPosition = new Vector3(0, 0, -5.76f);
            AudioManager.audioManager.Play("glory sword 2", 1, false, false, -1, 0);
        }

        scriptGlorySword.dust.Play();
        player.action = EnumCharacterAction.None;

        if (brawl.active)
        {
            brawl.moveBackUp = true;
        }

        // DuxRyu is held as the style target while the weapon descends; the chosen glory weapon
        // replaces it only after the loop finishes.
        player.martialArtStyleTarget = EnumMartialArt.DuxRyu;

        // Pending weapon drops are discarded, and the rack animator is switched off only when
        // there was something queued.
        if (player.weaponDropCue.Count > 0)
        {
            player.weaponDropCue.Clear();
            weaponRackAnimator.Play("Off", 0, 0);
        }

        // Each frame moves the container by Translate in its own down direction at 2 units per
        // second, then yields, then tests the new local z. The loop ends only through a break.
        // gloryWeapon was set to one of the two tested values above, so one of the thresholds
        // always applies.
        do
        {
            scriptGlorySword.weaponContainerTransform.transform.Translate(Vector3.down * Time.deltaTime * 2);

            if (brawl.active)
            {
                // While a brawl is running, it keeps being updated every frame of the descent.
                BrawlMove();
            }

            yield return null;

            if (player.gloryWeapon == EnumMartialArt.GlorySword)
            {
                if (scriptGlorySword.weaponContainerTransform.transform.localPosition.z >= 0.444f)
                {
                    break;
                }
            }
            else if (player.gloryWeapon == EnumMartialArt.GuanDao)
            {
                if (scriptGlorySword.weaponContainerTransform.transform.localPosition.z >= -0.038f)
                {
                    break;
                }
            }

        } while (true);

        // Only the claw and weapon components for the side that was shown are disabled; the other
        // pair was never activated here.
        if (player.gloryWeapon == EnumMartialArt.GlorySword)
        {
            scriptGlorySword.clawAngel.enabled = false;
            scriptGlorySword.weaponAngel.enabled = false;
        }
        else
        {
            scriptGlorySword.clawDevil.enabled = false;
            scriptGlorySword.weaponDevil.enabled = false;
        }

        player.martialArtStyleTarget = player.gloryWeapon;
        // The counter is reset to 1 as the glory weapon becomes the target style.
        player.weaponHitCounter = 1;

        Idle(null, true);

        // Lifts the whole sword object in world space at 5 units per second until y reaches 17.
        // Starting from y 0, this takes about 3.4 seconds at a time scale of 1. Because deltaTime
        // is scaled, slow time stretches it. The do-while moves the object at least once before
        // testing.
        do
        {
            gameobjectGlorySword.transform.Translate(Vector3.up * Time.deltaTime * 5, Space.World);
            yield return null;
        }
        while (gameobjectGlorySword.transform.position.y < 17);

        PlayerShieldOn();
        gameobjectGlorySword.SetActive(false);

        SpecialEnd();
    }

    /// <summary>
    /// Returns false when a double kick was started and true when it was not, so callers read true
    /// as "carry on normally". Only enemies strictly left or right of the player within 2 units on
    /// x count, and the nearest on each side wins. For example, with the player at 0 and enemies at
    /// -1.5 and -0.5, the left pick is -0.5. An enemy at exactly the player's x falls on neither
    /// side.
    /// </summary>
    bool DoubleKickCheck()
    {
        EnemyList leftEnemy = null;
        EnemyList rightEnemy = null;

        float closestLeft = float.MaxValue;
        float closestRight = float.MaxValue;

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
            {
                if (enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                {
                    float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);

                    if (dist <= 2)
                    {
                        if (dist < closestLeft)
                        {
                            closestLeft = dist;
                            leftEnemy = enemyList[i];
                        }
                    }
                }

                if (enemyList[i].actor.transform.position.x > player.actor.transform.position.x)
                {
                    float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);

                    if (dist <= 2)
                    {
                        if (dist < closestRight)
                        {
                            closestRight = dist;
                            rightEnemy = enemyList[i];
                        }
                    }
                }
            }
        }

        if (leftEnemy != null && rightEnemy != null)
        {
            // This filter runs only when both sides have a candidate. It rejects comboString
            // counts above 1, so counts of 0 and 1 both pass, unlike DoubleKick2Check, which
            // demands exactly 1.
            if (leftEnemy.script.isBrawler || leftEnemy.script.isBoss || leftEnemy.script.isWeapon || leftEnemy.script.isThrower || leftEnemy.script.specialEnemy != EnumSpecialEnemy.None || leftEnemy.script.comboString.Count > 1)
            {
                leftEnemy = null;
            }
            if (rightEnemy.script.isBrawler || rightEnemy.script.isBoss || rightEnemy.script.isWeapon || rightEnemy.script.isThrower || rightEnemy.script.specialEnemy != EnumSpecialEnemy.None || rightEnemy.script.comboString.Count > 1)
            {
                rightEnemy = null;
            }
        }

        // Both enemies must survive the filter; one rejected side cancels the whole move.
        if (leftEnemy != null && rightEnemy != null)
        {
            StartCoroutine(SpecialDoubleKick(leftEnemy, rightEnemy));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pulls the two enemies inward to 0.9 units either side of the stationary player while
    /// scrubbing the kick clip up to its hit frame. Both enemies then die at once, and the
    /// coroutine waits for any throwing-weapon transfer before ending.
    /// </summary>
    IEnumerator SpecialDoubleKick(EnemyList enemyLeft, EnemyList enemyRight)
    {
        SpecialStart(EnumSpecialType.SpecialDoubleKick, EnumAttackType.Normal);
        LimbTrailsEnable();

        enemyLeft.script.transformBox.gameObject.SetActive(false);
        enemyRight.script.transformBox.gameObject.SetActive(false);
        ClearEnemies(enemyLeft.actor, 0, true, enemyRight.actor);

        SpecialFaceEachOther(enemyLeft, true);
        SpecialFaceEachOther(enemyRight, true);

        SetZLayer(enemyLeft.script, "enemy back");
        SetZLayer(enemyRight.script, "enemy back");

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.Miss, false, false, false, false);

        int move = 0;
        string moveName = "";

        float hitFrame = 0;
        float totalFrame = 0;
        float hitSpeed = 0;

        // The roll is repeated until it differs from the last double kick, so consecutive uses
        // never repeat a move. With three moves, each later roll chooses between the other two. If
        // oldDoubleKick holds a value outside 0–2, the first roll is accepted.
        do
        {
            move = Random.Range(0, 3);

            if (move == 0)
            {
                moveName = "Double Kick 1";

                hitFrame = 20;
                totalFrame = 70;
                // time grows by hitSpeed per second, so the pull-in lasts 1/hitSpeed seconds at a
                // time scale of 1. That is 0.25 seconds for the first two moves and 0.1 seconds
                // for Double Kick 4.
                hitSpeed = 4;
            }
            else if (move == 1)
            {
                moveName = "Double Kick 3";

                hitFrame = 30;
                totalFrame = 65;
                hitSpeed = 4;
            }
            else if (move == 2)
            {
                moveName = "Double Kick 4";

                hitFrame = 30;
                totalFrame = 80;
                hitSpeed = 10;
            }
        }
        while (move == player.oldDoubleKick);

        player.oldDoubleKick = move;

        float time = 0;

        float startXLeft = enemyLeft.actor.transform.position.x;
        float startXRight = enemyRight.actor.transform.position.x;
        float endXLeft = player.actor.transform.position.x - 0.9f;
        float endXRight = player.actor.transform.position.x + 0.9f;

        do
        {
            time += Time.deltaTime * hitSpeed;

            // Clamping to 1 makes the last frame land exactly on the end positions and the hit
            // frame, and it also ends the do-while.
            if (time > 1)
            {
                time = 1;
            }

            enemyLeft.actor.transform.position = new Vector3(Mathf.Lerp(startXLeft, endXLeft, time), enemyLeft.actor.transform.position.y, enemyLeft.actor.transform.position.z);
            enemyRight.actor.transform.position = new Vector3(Mathf.Lerp(startXRight, endXRight, time), enemyRight.actor.transform.position.y, enemyRight.actor.transform.position.z);

            // The clip's normalized time runs from 0 to hitFrame/totalFrame. For Double Kick 1
            // that is 20/70, about 0.286, so the kick connects just as the enemies arrive.
            player.animator.Play(moveName, 0, Mathf.Lerp(0, hitFrame / totalFrame, time));

            yield return null;
        }
        while (time < 1);

        // The pose is snapped to the exact hit frame in case the last lerped frame differed.
        player.animator.Play(moveName, 0, hitFrame / totalFrame);

        SpecialScreenShake(false);
        CreateBloodEmitter(enemyLeft.script.transformHeadCenter, 0, false, false, false);
        CreateBloodEmitter(enemyRight.script.transformHeadCenter, 0, false, false, false);

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power", 1, false, false, -1, 0);
        AudioManager.audioManager.Play("yell", 1, false, false, -1, 0);

        // One forceDeath value is set before both DieStart calls. The left enemy is given -10 and
        // the right +10, matching their sides.
        forceDeath = EnumDeath.Sit;
        enemyLeft.script.DieStart(EnumSide.Left, -10, false, false);
        enemyRight.script.DieStart(EnumSide.Right, 10, false, false);

        // The hit-frame pose is applied again after the two DieStart calls.
        player.animator.Play(moveName, 0, hitFrame / totalFrame);

        SetSlowTime(0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

        // In throw mode the move is held on its last frame once normalizedTime passes 1, until the
        // attached throwing weapon's transferTime reaches 0. The ready clip is then chosen by
        // whether the weapon's martial art enum name contains "Throw".
        if (player.animator.GetBool("Throw Mode"))
        {
            do
            {
                if (player.animatorInfo.normalizedTime > 1)
                {
                    player.animator.Play(moveName, 0, 1);
                }

                yield return null;
            }
            while (throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0);

            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
            {
                player.animator.Play("throw ready B", 0, 0);
            }
            else
            {
                player.animator.Play("throw ready", 0, 0);
            }

            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        LightUpEnemies(true, true);
        // Both miss-forgive timers are set to 0.5 after a double kick; the windmill uses 1.
        player.missForgiveLeftTimer = 0.5f;
        player.missForgiveRightTimer = 0.5f;

        LimbTrailsDisable();
        SpecialEnd();
    }

    /// <summary>
    /// Uses the same return convention as DoubleKickCheck: false means SpecialDoubleKick2 was
    /// started. The first search takes the nearest enemy on the given side with no range limit, and
    /// only then requires it to be under 3 units away and a plain enemy with exactly one combo
    /// entry. For example, with the player at 0, side Right and enemies at 2 and 7, the target is 2
    /// and the second target is 7.
    /// </summary>
    bool DoubleKick2Check(EnumSide side)
    {
        EnemyList targetEnemy = null;
        EnemyList secondTargetEnemy = null;

        float closestDist = float.MaxValue;

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
            {
                if (side == EnumSide.Left && enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                {
                    float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);

                    if (dist < closestDist)
                    {
                        closestDist = dist;
                        targetEnemy = enemyList[i];
                    }
                }

                if (side == EnumSide.Right && enemyList[i].actor.transform.position.x > player.actor.transform.position.x)
                {
                    float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);

                    if (dist < closestDist)
                    {
                        closestDist = dist;
                        targetEnemy = enemyList[i];
                    }
                }
            }
        }

        if (targetEnemy != null)
        {
            if (!targetEnemy.script.isBrawler && !targetEnemy.script.isBoss && !targetEnemy.script.isWeapon && !targetEnemy.script.isThrower && targetEnemy.script.specialEnemy == EnumSpecialEnemy.None && targetEnemy.script.comboString.Count == 1)
            {
                if (closestDist < 3)
                {
                    // The distance is reset because the second search measures from the first
                    // target, not the player, and looks only beyond it on the same side, with no
                    // distance cap.
                    closestDist = float.MaxValue;

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
                        {
                            if (side == EnumSide.Left && enemyList[i].actor.transform.position.x < targetEnemy.actor.transform.position.x)
                            {
                                float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - targetEnemy.actor.transform.position.x);

                                if (dist < closestDist)
                                {
                                    closestDist = dist;
                                    secondTargetEnemy = enemyList[i];
                                }
                            }

                            if (side == EnumSide.Right && enemyList[i].actor.transform.position.x > targetEnemy.actor.transform.position.x)
                            {
                                float dist = Mathf.Abs(enemyList[i].actor.transform.position.x - targetEnemy.actor.transform.position.x);

                                if (dist < closestDist)
                                {
                                    closestDist = dist;
                                    secondTargetEnemy = enemyList[i];
                                }
                            }
                        }
                    }

                    if (secondTargetEnemy != null)
                    {
                        // The second enemy must pass the same plain-enemy filter as the first,
                        // including exactly one comboString entry.
                        if (!secondTargetEnemy.script.isBrawler && !secondTargetEnemy.script.isBoss && !secondTargetEnemy.script.isWeapon && !secondTargetEnemy.script.isThrower && secondTargetEnemy.script.specialEnemy == EnumSpecialEnemy.None && secondTargetEnemy.script.comboString.Count == 1)
                        {
                            StartCoroutine(SpecialDoubleKick2(targetEnemy, secondTargetEnemy));
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Two dashes and two hits. The player moves to 0.9 units short of enemyA and kicks it, then
    /// moves on to enemyB and kicks it. Except with Double Kick 6, the player then slides back
    /// before the throw-mode wait and SpecialEnd.
    /// </summary>
    IEnumerator SpecialDoubleKick2(EnemyList enemyA, EnemyList enemyB)
    {
        SpecialStart(EnumSpecialType.SpecialDoubleKick2, EnumAttackType.Normal);
        LimbTrailsEnable();

        enemyA.script.transformBox.gameObject.SetActive(false);
        enemyB.script.transformBox.gameObject.SetActive(false);
        ClearEnemies(enemyA.actor, 0, true, enemyB.actor);

        SpecialFaceEachOther(enemyA, false);
        SpecialFaceEachOther(enemyB, true);

        SetZLayer(enemyA.script, "enemy back");
        SetZLayer(enemyB.script, "enemy back");

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.Miss, false, false, false, false);

        int move = 0;
        string moveName = "";

        float hitFrame1 = 0;
        float hitFrame2 = 0;
        float totalFrame = 0;

        // Uses the same no-repeat roll as SpecialDoubleKick, but with its own history in
        // oldDoubleKick2. For Double Kick 5 and 6, hitFrame2 equals totalFrame, so the second hit
        // lands at normalized time 1, the end of the clip.
        do
        {
            move = Random.Range(0, 3);

            if (move == 0)
            {
                moveName = "Double Kick 2";

                hitFrame1 = 20;
                hitFrame2 = 40;
                totalFrame = 75;
            }
            else if (move == 1)
            {
                moveName = "Double Kick 5";

                hitFrame1 = 20;
                hitFrame2 = 30;
                totalFrame = 30;
            }
            else if (move == 2)
            {
                moveName = "Double Kick 6";

                hitFrame1 = 18;
                hitFrame2 = 40;
                totalFrame = 40;
            }
        }
        while (move == player.oldDoubleKick2);

        player.oldDoubleKick2 = move;

        float time = 0;
        float startX = player.actor.transform.position.x;
        float endX;

        // Above 90, the player stops 0.9 units on the larger-x side of enemyA; otherwise 0.9 on
        // the smaller-x side. The same rotation test later picks the side passed to DieStart and
        // the direction of the slide-back.
        if (player.transformRotateTarget > 90)
        {
            endX = enemyA.actor.transform.position.x + 0.9f;
        }
        else
        {
            endX = enemyA.actor.transform.position.x - 0.9f;
        }

        do
        {
            // Both dashes advance time at 4 per second, so each lasts 0.25 seconds at a time scale
            // of 1.
            time += Time.deltaTime * 4;

            if (time > 1)
            {
                time = 1;
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

            player.animator.Play(moveName, 0, Mathf.Lerp(0, hitFrame1 / totalFrame, time));

            yield return null;
        }
        while (time < 1);

        player.animator.Play(moveName, 0, hitFrame1 / totalFrame);

        SpecialScreenShake(false);
        CreateBloodEmitter(enemyA.script.transformHeadCenter, 0, false, false, false);

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power", 1, false, false, -1, 0);

        // The roll gives 0–5, and each value maps to a different forced death, so each has a
        // one-in-six chance.
        move = Random.Range(0, 6);

        if (move == 0)
        {
            forceDeath = EnumDeath.FlipHalf;
        }

        if (move == 1)
        {
            forceDeath = EnumDeath.HalfSpin;
        }

        if (move == 2)
        {
            forceDeath = EnumDeath.Dive;
        }

        if (move == 3)
        {
            forceDeath = EnumDeath.FaceGrind;
        }

        if (move == 4)
        {
            forceDeath = EnumDeath.FlipBack;
        }

        if (move == 5)
        {
            forceDeath = EnumDeath.FallBack;
        }

        if (player.transformRotateTarget > 90)
        {
            enemyA.script.DieStart(EnumSide.Left, 10, false, false);
        }
        else
        {
            enemyA.script.DieStart(EnumSide.Right, 10, false, false);
        }

        // The second dash starts from where the first one ended. It stops 0.6 units from enemyB
        // for Double Kick 6 and 1 unit away for the other moves.
        time = 0;
        startX = player.actor.transform.position.x;

        if (moveName == "Double Kick 6")
        {
            if (player.transformRotateTarget > 90)
            {
                endX = enemyB.actor.transform.position.x + 0.6f;
            }
            else
            {
                endX = enemyB.actor.transform.position.x - 0.6f;
            }
        }
        else
        {
            if (player.transformRotateTarget > 90)
            {
                endX = enemyB.actor.transform.position.x + 1;
            }
            else
            {
                endX = enemyB.actor.transform.position.x - 1;
            }
        }

        do
        {
            time += Time.deltaTime * 4;

            if (time > 1)
            {
                time = 1;
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

            // The clip is scrubbed between the two hit frames. For Double Kick 2 that is 20/75 to
            // 40/75, about 0.267 to 0.533.
            player.animator.Play(moveName, 0, Mathf.Lerp(hitFrame1 / totalFrame, hitFrame2 / totalFrame, time));

            yield return null;
        }
        while (time < 1);

        player.animator.Play(moveName, 0, hitFrame2 / totalFrame);

        // Double Kick 5 also starts "Shake Arm Left" on animator layer 1, leaving the base-layer
        // kick pose in place.
        if (moveName == "Double Kick 5")
        {
            player.animator.Play("Shake Arm Left", 1, 0);
        }

        CreateBloodEmitter(enemyB.script.transformHeadCenter, 0, false, false, false);

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power", 1, false, false, -1, 0);
        AudioManager.audioManager.Play("yell", 1, false, false, -1, 0);

        move = Random.Range(0, 6);

        // For Double Kick 5, rolls 0 and 1 both give TummyAche1, so it has a two-in-six chance and
        // the other deaths have one in six each.
        if (moveName == "Double Kick 5")
        {
            if (move == 0)
            {
                forceDeath = EnumDeath.TummyAche1;
            }

            if (move == 1)
            {
                forceDeath = EnumDeath.TummyAche1;
            }

            if (move == 2)
            {
                forceDeath = EnumDeath.Roll;
            }

            if (move == 3)
            {
                forceDeath = EnumDeath.Sit;
            }

            if (move == 4)
            {
                forceDeath = EnumDeath.Stumble;
            }

            if (move == 5)
            {
                forceDeath = EnumDeath.FacePlant;
            }
        }
        else
        {
            if (move == 0)
            {
                forceDeath = EnumDeath.FlipHalf;
            }

            if (move == 1)
            {
                forceDeath = EnumDeath.HalfSpin;
            }

            if (move == 2)
            {
                forceDeath = EnumDeath.Dive;
            }

            if (move == 3)
            {
                forceDeath = EnumDeath.FaceGrind;
            }

            if (move == 4)
            {
                forceDeath = EnumDeath.FlipBack;
            }

            if (move == 5)
            {
                forceDeath = EnumDeath.FallBack;
            }
        }

        // Double Kick 6 plays the large camera-shake clip on setAnimator layer 1, unless camera
        // shake is disabled in the options, and passes 0 to DieStart. The other moves use
        // SpecialScreenShake and pass 10.
        if (moveName == "Double Kick 6")
        {
            if (!GameControl.control.optionSettings.noCameraShake)
            {
                setAnimator.Play("Camera Shake VD large", 1, 0);
            }

            if (player.transformRotateTarget > 90)
            {
                enemyB.script.DieStart(EnumSide.Left, 0, false, false);
            }
            else
            {
                enemyB.script.DieStart(EnumSide.Right, 0, false, false);
            }
        }
        else
        {
            SpecialScreenShake(false);

            if (player.transformRotateTarget > 90)
            {
                enemyB.script.DieStart(EnumSide.Left, 10, false, false);
            }
            else
            {
                enemyB.script.DieStart(EnumSide.Right, 10, false, false);
            }
        }

        // Every move except Double Kick 6 ends with a slide opposite the approach: 0.5 units for
        // Double Kick 5 and 2 units otherwise. It lasts 0.2 seconds (rate 5), and the distance
        // follows the square root of time, so the slide starts fast and eases off. At time 0.25 it
        // has already covered half the distance.
        if (moveName != "Double Kick 6")
        {
            time = 0;
            startX = player.actor.transform.position.x;

            if (moveName == "Double Kick 5")
            {
                if (player.transformRotateTarget > 90)
                {
                    endX = startX - 0.5f;
                }
                else
                {
                    endX = startX + 0.5f;
                }
            }
            else
            {
                if (player.transformRotateTarget > 90)
                {
                    endX = startX - 2;
                }
                else
                {
                    endX = startX + 2;
                }
            }

            do
            {
                time += Time.deltaTime * 5;

                if (time > 1)
                {
                    time = 1;
                }

                player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, Mathf.Pow(time, 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);

                // Holds the clip on its final frame if it finishes before the slide does.
                if (player.animatorInfo.normalizedTime > 1)
                {
                    player.animator.Play(moveName, 0, 1);
                }

                yield return null;
            }
            while (time < 1);
        }

        // Slow time is applied only after the moves that slide back; Double Kick 6 skips it.
        if (moveName != "Double Kick 6")
        {
            SetSlowTime(0, 0.1f, 0.25f, 0.25f, 0.25f, false, false, false, false);
        }

        // This is the same throw-mode wait as in SpecialDoubleKick: the move is held on its last
        // frame until the weapon's transferTime reaches 0, then a throw-ready clip is chosen.
        if (player.animator.GetBool("Throw Mode"))
        {
            do
            {
                if (player.animatorInfo.normalizedTime > 1)
                {
                    player.animator.Play(moveName, 0, 1);
                }

                yield return null;
            }
            while (throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0);

            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
            {
                player.animator.Play("throw ready B", 0, 0);
            }
            else
            {
                player.animator.Play("throw ready", 0, 0);
            }

            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        LightUpEnemies(true, true);
        player.missForgiveLeftTimer = 0.5f;
        player.missForgiveRightTimer = 0.5f;

        LimbTrailsDisable();
        SpecialEnd();
    }

    /// <summary>
    /// The player dashes beside the given enemy and then enters a timed phase. On each frame in
    /// which a side's bar sprite shows the matching colour, an enemy on that side is killed. The
    /// first hit on the starting enemy's side goes to that enemy; later hits go to whatever
    /// SpecialFindEnemyTarget returns. The boss slider serves as the countdown display.
    /// </summary>
    IEnumerator SpecialWindmill(EnemyList enemy)
    {
        SpecialStart(EnumSpecialType.SpecialWindmill, EnumAttackType.Normal);

        // Player speed, clamped to 4–9, is fed to the dance curve, and the result is compared with
        // a random integer from 0 to 99. For example, a curve value of 25 lets rolls 0–24 pass, a
        // 25% chance. The dance also needs the cooldown at or below zero, and starting it resets
        // the cooldown.
        if (Random.Range(0, 100) < scriptPlayStats.chanceStats.windmillDanceCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4, 9)) && windmillDanceCooldown <= 0)
        {
            windmillDance = true;
            windmillDanceCooldown = scriptPlayStats.chanceStats.windmillDanceCooldown;

            GameObject park = Instantiate(prefabParty, new Vector3(MainCamera.transform.position.x, 0, 0), Quaternion.identity);
            // The party object is parented to the camera, so it follows the view for as long as it
            // exists.
            park.transform.parent = MainCamera.transform;

            GameControl.control.SetAchievements(EnumAchievementType.DanceParty);
        }
        else
        {
            windmillDance = false;
        }

        LimbTrailsEnable();
        haltSpeedReturnTime = 0;

        // The player's rotation and its target are both reset, so the windmill clip always plays
        // from the same facing.
        player.transformRotateTarget = 0;
        player.transformRotate.rotation = Quaternion.identity;
        player.animator.Play("Windmill", 0, 0);
        // The bar is moved to y -10 for the whole windmill and put back at y -1.495 when the
        // countdown ends.
        player.bar.transform.localPosition = new Vector3(0, -10, 8);

        ClearEnemies(enemy.actor, 0, true, null);

        // The boss slider is reused as the windmill timer. It starts full, with the yellow image
        // hidden and the top panel moved to y -217.
        scriptUIPlay.sliderBoss.gameObject.SetActive(true);
        scriptUIPlay.sliderBoss.value = 1;
        scriptUIPlay.imageBossYellow.enabled = false;

        locAutoAttack.SetTerm("auto attack");
        scriptUIPlay.rectBossTop.anchoredPosition = new Vector2(0, -217);

        if (windmillDance)
        {
            discoQuad.SetActive(true);
            AudioManager.audioManager.Play("music dance", 1, false, false, 1, 0);
        }

        float time = 0;
        float startX = player.actor.transform.position.x;
        float endX;

        // The player stops 1.5 units from the enemy on the player's own side of it. The dash
        // advances at 10 per second, so it takes 0.1 seconds.
        if (enemy.actor.transform.position.x < player.actor.transform.position.x)
        {
            endX = enemy.actor.transform.position.x + 1.5f;
        }
        else
        {
            endX = enemy.actor.transform.position.x - 1.5f;
        }

        do
        {
            time += Time.deltaTime * 10;

            if (time > 1)
            {
                time = 1;
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

            yield return null;
        }
        while (time < 1);

        EndClear();

        // Every active, living enemy has its zone cleared and its box tint reset to white before
        // the kicking phase.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
            {
                enemyList[i].script.zone = EnumZone.None;
                enemyList[i].script.spriteRendererBox.color = Color.white;
            }
        }

        // Only the side where the starting enemy stands gets the first-hit flag. Each flag is
        // cleared the first time its side triggers, whether or not a target was found.
        bool firstHitLeft = false;
        bool firstHitRight = false;

        if (enemy.actor.transform.position.x < player.actor.transform.position.x)
        {
            firstHitLeft = true;
        }
        else
        {
            firstHitRight = true;
        }

        SetSlowTime(0, 0.1f, 0, 0, 1, false, false, false, false);

        float timerKick = 2;

        if (windmillDance)
        {
            timerKick = 6;
        }

        // The starting value is kept so the slider shows the fraction left. For example, a
        // 6-second dance 1.5 seconds in shows 4.5/6 = 0.75.
        float timerKickMax = timerKick;

        do
        {
            // The test is an exact colour match against Color.blue, and the right side against
            // Color.red. Each frame the colour matches counts as another trigger.
            if (scriptBar.spriteRendererBarLeft.color == Color.blue)
            {
                if (firstHitLeft)
                {
                    PlayerKillEnemy(enemy);
                }
                else
                {
                    // When no target comes back for this side, the trigger does nothing.
                    EnemyList targetEnemyLeft = SpecialFindEnemyTarget(EnumSide.Left, true);

                    if (targetEnemyLeft != null)
                    {
                        PlayerKillEnemy(targetEnemyLeft);
                    }
                }

                firstHitLeft = false;
            }

            if (scriptBar.spriteRendererBarRite.color == Color.red)
            {
                if (firstHitRight)
                {
                    PlayerKillEnemy(enemy);
                }
                else
                {
                    EnemyList targetEnemyRight = SpecialFindEnemyTarget(EnumSide.Right, true);

                    if (targetEnemyRight != null)
                    {
                        PlayerKillEnemy(targetEnemyRight);
                    }
                }

                firstHitRight = false;
            }

            // "Attack Finished" is forced false every frame of the countdown and set true only
            // once the timer runs out.
            player.animator.SetBool("Attack Finished", false);
            // The countdown uses scaled deltaTime, so slow time lengthens the kicking phase in
            // real time.
            timerKick -= Time.deltaTime;
            scriptUIPlay.sliderBoss.value = timerKick / timerKickMax;
            discoQuad.transform.Rotate(0, 0, Time.deltaTime * 100);
            yield return null;
        }
        while (timerKick > 0);

        player.animator.SetBool("Attack Finished", true);
        player.bar.transform.localPosition = new Vector3(0, -1.495f, 8);
        scriptUIPlay.sliderBoss.gameObject.SetActive(false);

        if (windmillDance)
        {
            discoQuad.SetActive(false);
            AudioManager.audioManager.Play("woah", 1, false, false, -1, 0);
        }

        // Both miss-forgive timers get a full second after the windmill, double the 0.5 used by
        // the double kicks.
        player.missForgiveLeftTimer = 1;
        player.missForgiveRightTimer = 1;

        LimbTrailsDisable();
        SpecialEnd();
    }
}
