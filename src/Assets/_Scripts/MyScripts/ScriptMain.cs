/*
 * Two coroutine minigame rounds, a throwing round and a running round, plus a helper that picks
 * the player's walk animation for the running one. Each round calls SpecialStart, clears enemies,
 * zeroes specialEnemiesKilled and then runs a per-frame loop. That loop counts roundTimer down to
 * zero and spawns pooled enemies from enemyList on a random release timer. It ends when the player
 * is hit, or when the timer is zero, the final Medic enemy has been spawned and no living special
 * enemy is left. Afterward both rounds slide the remaining special enemies down for about half a
 * second and deactivate them, then wait two seconds, call SpecialEnd and UpdateEnemiesKilled, and
 * restore the kill counter colour saved at the start. The throw round moves enemies toward the
 * player itself, while the run round moves the player right and lets every active enemy and weapon
 * zone run its own MyUpdate.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ScriptMain : MonoBehaviour
{
    // Special Throw

    private IEnumerator SpecialThrowRound()
    {
        // Returns before doing anything when specialType already reads SpecialThrowRound, so the
        // setup and loop below do not run.
        if (specialType == EnumSpecialType.SpecialThrowRound)
        {
            // yield break ends the coroutine here, so nothing is changed.
            yield break;
        }

        // Start

        SpecialStart(EnumSpecialType.SpecialThrowRound, EnumAttackType.Normal);

        // Set Kill Counter To White

        Color killCountDigitColor = scriptUIPlay.killCountDigit[0].color;

        // The first digit's colour is read just before this call so that the last statement of the
        // coroutine can put the counter back to that colour after the round.
        scriptUIPlay.SetKillCounterColor(Color.white);

        // Throw One Weapon At A Time guide?

        if (level == 11)
        {
            // The one-at-a-time guide is shown only on level 11, and it is hidden again right
            // after the round-over banner.
            scriptUIPlay.gameobjectThrowOneAtATime.SetActive(true);
        }

        // Disable Anything Touchy That Could Interfere

        for (int i = 0; i < weaponZoneList.Count; i++)
        {
            // Beam and backdrop renderers of active weapon zones are switched off here and again
            // on every frame of the loop, and they are turned back on only after the final
            // slide-down.
            if (weaponZoneList[i].actor.activeSelf)
            {
                // Only the renderers are disabled; the zone objects themselves stay active.
                weaponZoneList[i].script.beamRenderer.enabled = false;
                weaponZoneList[i].script.backdropRenderer.enabled = false;
            }
        }

        // Remove Previous Enemies

        ClearEnemies();

        // The special kill count and its display both start from zero for this round.
        specialEnemiesKilled = 0;

        // Shows the zero on the counter right away instead of waiting for the first kill.
        scriptUIPlay.UpdateKillCounter(0);

        // Player : Transform to 0
        // Player : Remove Cues
        // Player : Animator to default
        // Player : Remove Throwing Weapons 

        player.transformRotate.rotation = Quaternion.Euler(0f, player.transformRotateTarget, 0);

        // Clearing the cue list first means the single cue added below is the only one queued when
        // the round starts.
        player.throwingWeaponCue.Clear();

        // Takes the animator out of throw mode before PlayerSetThrow is called further down.
        player.animator.SetBool("Throw Mode", false);

        for (int i = 0; i < throwingWeaponList.Count; i++)
        {
            // Weapons still attached to the right hand are deactivated, so no held weapon is left
            // over from before the round; followingTarget is tested before followTarget.name is
            // read.
            if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followingTarget && throwingWeaponList[i].script.followTarget.name == "Hand Right")
            {
                // Deactivating a held weapon puts it back in the pool instead of letting it be
                // thrown.
                throwingWeaponList[i].actor.SetActive(false);
            }
        }

        // Hide Bow

        player.bowStats.bow.SetActive(false);

        // Set Throwing Weapon

        if (Random.Range(0, 2) == 0)
        {
            // Random.Range with integer bounds excludes the upper bound, so it returns 0 or 1 and
            // each weapon type has an even chance.
            player.martialArtStyleThrowRound = EnumMartialArt.Dagger;
        }
        else
        {
            // The chosen style is kept in martialArtStyleThrowRound and is read again after the
            // loop to choose the round-over banner.
            player.martialArtStyleThrowRound = EnumMartialArt.Shuriken;
        }

        // Queues one cue of the chosen weapon at the player's current position.
        player.throwingWeaponCue.Add(new ThrowingWeaponCue(player.martialArtStyleThrowRound, player.actor.transform.position));
        // spinCounter is set on the weapon at index attachedThrowingWeapon.
        throwingWeaponList[player.attachedThrowingWeapon].script.spinCounter = 1f;

        // Player Set Throw

        PlayerSetThrow();

        // Player Shield On

        PlayerShieldOn();

        // Deactivate Prop Weapons

        DeactivateAllPropWeapons();

        // Throw Round

        bool active = true;
        // enemyReleaseTimer starts at 0, so this flag shows the get-ready banner on the very first
        // frame and then stays false.
        bool getReady = true;
        // lastEnemy stays true until the Medic is spawned; it lets one more spawn happen after
        // roundTimer hits zero and then makes the end check possible.
        bool lastEnemy = true;
        // roundTimer counts down in real seconds, and its ratio to roundTimerMax (1 at start, 0 at
        // end) drives both enemy speed and spawn interval.
        float roundTimer = scriptPlayStats.minigameStats.roundTime;
        float roundTimerMax = scriptPlayStats.minigameStats.roundTime;
        // Starting at 0 makes the get-ready branch fire on the first frame.
        float enemyReleaseTimer = 0f;
        // FindSpeedNoHalt is clamped to 4..9 and mapped to 0..1. For example, 6.5 gives (6.5-4)/5
        // = 0.5, halfway between throwSpeed4min and throwSpeed9min; values below 4 or above 9 use
        // the end values.
        float minSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.throwSpeed4min, scriptPlayStats.minigameStats.throwSpeed9min, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
        // maxSpeed uses the same 0..1 factor between throwSpeed4max and throwSpeed9max, computed
        // once, so later speed changes do not affect this round.
        float maxSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.throwSpeed4max, scriptPlayStats.minigameStats.throwSpeed9max, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
        // Release bounds are read once here and are not scaled by game speed.
        float minRelease = scriptPlayStats.minigameStats.throwReleaseMin;
        float maxRelease = scriptPlayStats.minigameStats.throwReleaseMax;

        // Runs once per frame because of the yield at the bottom, and continues until the player
        // is hit or active is cleared by the end check.
        do
        {
            // Store Player Info

            AnimatorStateInfo info = player.animatorInfo;

            // Disable Anything Touchy That Could Interfere

            for (int i = 0; i < weaponZoneList.Count; i++)
            {
                // Repeated each frame so the zone renderers stay hidden for the whole round.
                if (weaponZoneList[i].actor.activeSelf)
                {
                    weaponZoneList[i].script.beamRenderer.enabled = false;
                    weaponZoneList[i].script.backdropRenderer.enabled = false;
                }
            }

            // Round Time

            if (roundTimer > 0f)
            {
                // Counting stops at zero because of the outer check.
                roundTimer -= Time.deltaTime;

                // Clamping to exactly zero is required because the Medic spawn and the end check
                // compare roundTimer == 0f; a negative value would never match.
                if (roundTimer < 0f)
                {
                    // Setting exactly zero makes both equality checks further down true from this
                    // frame on.
                    roundTimer = 0f;
                }
            }

            // Active Throw Weapon?

            bool activeThrowingWeapon = false;

            // Looks for a weapon in flight: active, not held, not knocked out, deflected or
            // ducked, and within 5 units of the player on x. While one exists, attack input is
            // ignored, so only one such weapon can be near the player at a time.
            for (int j = 0; j < throwingWeaponList.Count; j++)
            {
                // All four states must be false for a weapon to count as in flight.
                if (throwingWeaponList[j].actor.activeSelf && !throwingWeaponList[j].script.followingTarget && !throwingWeaponList[j].script.knockedOutOfTheAir && !throwingWeaponList[j].script.deflected && !throwingWeaponList[j].script.ducked)
                {
                    // Weapons farther than 5 units on x no longer block a new throw.
                    if (Mathf.Abs(throwingWeaponList[j].actor.transform.position.x - player.actor.transform.position.x) < 5f)
                    {
                        // One match is enough, so the loop stops here.
                        activeThrowingWeapon = true;

                        break;
                    }
                }
            }

            // A throw happens only when no weapon is already in flight nearby.
            if (!activeThrowingWeapon)
            {
                // Attack on either side starts a throw.
                if (GameControl.control.IsAttack(EnumSide.Left) || GameControl.control.IsAttack(EnumSide.Right))
                {
                    // PlayerThrow runs on each frame that attack input is seen and no nearby
                    // weapon is in flight.
                    PlayerThrow();
                }
            }

            // Player Throw Sprite

            PlayerThrowing(info);

            // Enemy Release Timer

            enemyReleaseTimer -= Time.deltaTime * FindSpeed();

            // On the first frame the timer is 0, so this shows the banner and sets a 2-unit delay.
            // That delay runs down at FindSpeed per second, so a higher speed shortens it.
            if (getReady && enemyReleaseTimer <= 0f)
            {
                // Cleared so this branch runs once per round.
                getReady = false;

                // Because this is positive, the spawn check below does not fire on the same frame
                // as the banner.
                enemyReleaseTimer = 2f;

                // The banner shows only once, on the first frame of the loop.
                CreateMomentBanner("banner/get ready", 200f, Color.red, 1f, false, false, 1f);
            }

            // The check is strictly below zero, so a spawn happens only after the timer has
            // crossed past zero.
            if (enemyReleaseTimer < 0f)
            {
                // Spawning continues while time remains; once the timer is zero, exactly one more
                // enemy is spawned (the Medic), because lastEnemy is cleared when it appears.
                if (roundTimer > 0f || lastEnemy)
                {
                    // With t = roundTimer/roundTimerMax, the base interval is minRelease at the
                    // start and maxRelease at the end, and the actual delay is random between half
                    // and double the base. For example, a base of 1.2 gives 0.6 to 2.4.
                    enemyReleaseTimer = Random.Range(Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) / 2f, Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) * 2f);

                    // Takes the first inactive pooled enemy; if none is free, nothing spawns but
                    // the timer has already been reset.
                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        // Inactive entries are treated as free pool slots.
                        if (!enemyList[i].actor.activeSelf)
                        {
                            // list holds the pool entry whose actor and script are set up below.
                            var list = enemyList[i];

                            list.actor.SetActive(true);

                            // Random side: the enemy appears cameraWidth + 1 to the right of the
                            // camera x facing 180, or the same distance to the left facing 0.
                            if (Random.Range(0, 2) == 0)
                            {
                                // Placed at groundY with z = 0, one unit past cameraWidth on the
                                // right.
                                list.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);

                                // Facing 180 on the right side turns the enemy toward the player
                                // on its left.
                                list.script.transformRotateTarget = 180f;
                            }
                            else
                            {
                                // Mirror of the right-side spawn, one unit past cameraWidth on the
                                // left.
                                list.actor.transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, PlayGlobal.groundY, 0f);

                                // Facing 0 on the left side turns it toward the player on its
                                // right.
                                list.script.transformRotateTarget = 0f;
                            }

                            // Applies the facing at once instead of waiting for the rotation to
                            // reach transformRotateTarget.
                            list.script.transformRotate.eulerAngles = new Vector3(0f, list.script.transformRotateTarget, 0f);

                            // Each spawned enemy gets combo o with no second combo.
                            list.script.combo1 = EnumCombo.o;
                            // NONE clears any second combo left from earlier use of this pooled
                            // enemy.
                            list.script.combo2 = EnumCombo.NONE;

                            // isSpecial marks the enemies this loop moves, the end check waits for
                            // and the cleanup removes.
                            list.script.isSpecial = true;

                            // transformBox is hidden for special enemies.
                            list.script.transformBox.gameObject.SetActive(false);

                            // Medic

                            if (roundTimer == 0f && lastEnemy)
                            {
                                // Cleared here so only one Medic is spawned, which also arms the
                                // end-of-round check.
                                lastEnemy = false;

                                // Only the enemy spawned after the timer reaches zero becomes the
                                // Medic.
                                list.script.specialEnemy = EnumSpecialEnemy.Medic;

                                // CreateSpecialEnemyEffect is called only for the Medic.
                                CreateSpecialEnemyEffect(list);
                            }

                            // Colour is chosen after specialEnemy is set, so it is applied with
                            // the Medic already marked.
                            FindEnemyColor(list.script);

                            // Special enemies are put on the enemy front layer.
                            SetZLayer(list.script, "enemy front");

                            // Stops after one enemy, so each release spawns at most one.
                            break;
                        }
                    }
                }
            }

            // Player Hit/Not Hit?

            if (player.action != EnumCharacterAction.GetHit)
            {
                // All enemy movement is skipped once the player is in GetHit; the loop exits after
                // that frame anyway.
                for (int i = 0; i < enemyList.Count; i++)
                {
                    // Only living special enemies are moved; others stay where they are.
                    if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.isSpecial)
                    {
                        // Enemies left of the player walk right and those to the right walk left.
                        if (enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                        {
                            // Move

                            enemyList[i].actor.transform.Translate(Vector3.right * Time.deltaTime * Mathf.Lerp(maxSpeed, minSpeed, roundTimer / roundTimerMax), Space.World);

                            // The enemy attacks once it is within 0.6 of the player on x, unless
                            // the player is throwing toward the left side or a weapon is already
                            // about to hit this enemy.
                            if (player.action != EnumCharacterAction.ThrowingLeft && enemyList[i].actor.transform.position.x > player.actor.transform.position.x - 0.6f && !enemyList[i].script.aboutToBeHitByThrowingWeapon)
                            {
                                // Called on every frame the condition holds.
                                enemyList[i].script.Attack(EnumCharacterAction.MoveRight);
                            }
                        }
                        else
                        {
                            // Move

                            enemyList[i].actor.transform.Translate(Vector3.left * Time.deltaTime * Mathf.Lerp(maxSpeed, minSpeed, roundTimer / roundTimerMax), Space.World);

                            // Mirror of the left-side check: within 0.6 on the right, not while
                            // the player throws to the right, and not when a hit is already on its
                            // way.
                            if (player.action != EnumCharacterAction.ThrowingRight && enemyList[i].actor.transform.position.x < player.actor.transform.position.x + 0.6f && !enemyList[i].script.aboutToBeHitByThrowingWeapon)
                            {
                                // Same as the left side, with MoveLeft.
                                enemyList[i].script.Attack(EnumCharacterAction.MoveLeft);
                            }
                        }

                        // Walk

                        if (player.action != EnumCharacterAction.GetHit)
                        {
                            // This repeats the outer GetHit check, so it passes whenever the enemy
                            // has been reached here.
                            enemyList[i].script.Walk();
                        }

                        // Weird But Working Object Avoidance

                        for (int i2 = 0; i2 < enemyList.Count; i2++)
                        {
                            // Pushes enemies apart so they queue up instead of overlapping. It
                            // compares each pair of distinct, living special enemies that are on
                            // the same side of the player.
                            if (enemyList[i2].script != enemyList[i].script && enemyList[i2].actor.activeSelf && !enemyList[i2].script.isDead && enemyList[i2].script.isSpecial)
                            {
                                // Left side: when the other enemy is at or ahead of this one and
                                // this one's right edge (x + 0.3) reaches past the other's left
                                // edge minus the gap, this one is moved back.
                                if (enemyList[i].actor.transform.position.x - 0.3f < player.actor.transform.position.x)
                                {
                                    // Both enemies must be left of the player for the left-side
                                    // rule to apply.
                                    if (enemyList[i2].actor.transform.position.x - 0.3f < player.actor.transform.position.x)
                                    {
                                        // Only the enemy farther from the player is moved, so the
                                        // front one keeps its place.
                                        if (enemyList[i2].actor.transform.position.x >= enemyList[i].actor.transform.position.x)
                                        {
                                            // For example, with distanceBetweenEnemies 0.2 and the
                                            // other enemy at -2, this enemy is moved back once it
                                            // passes -2.8.
                                            if (enemyList[i].actor.transform.position.x + 0.3f > (enemyList[i2].actor.transform.position.x - 0.3f) - scriptPlayStats.distanceStats.distanceBetweenEnemies)
                                            {
                                                // It is set to the other enemy's x minus 0.6 (two
                                                // half-widths) minus the gap; y is kept and z is
                                                // forced to 0.
                                                enemyList[i].actor.transform.position = new Vector3((enemyList[i2].actor.transform.position.x - 0.6f) - scriptPlayStats.distanceStats.distanceBetweenEnemies, enemyList[i].actor.transform.position.y, 0f);
                                            }
                                        }
                                    }
                                }

                                // Mirror rule for the right side: the enemy farther right is
                                // pushed back to other x + 0.6 + gap.
                                if (enemyList[i].actor.transform.position.x + 0.3f > player.actor.transform.position.x)
                                {
                                    // Both enemies must be right of the player for this rule to
                                    // apply.
                                    if (enemyList[i2].actor.transform.position.x + 0.3f > player.actor.transform.position.x)
                                    {
                                        // Only the enemy farther out to the right is moved.
                                        if (enemyList[i2].actor.transform.position.x <= enemyList[i].actor.transform.position.x)
                                        {
                                            // Overlap is tested with 0.3 half-widths plus the gap,
                                            // the same as on the left.
                                            if (enemyList[i].actor.transform.position.x - 0.3f < (enemyList[i2].actor.transform.position.x + 0.3f) + scriptPlayStats.distanceStats.distanceBetweenEnemies)
                                            {
                                                // Placed at other x + 0.6 + gap, with y kept.
                                                enemyList[i].actor.transform.position = new Vector3((enemyList[i2].actor.transform.position.x + 0.6f) + scriptPlayStats.distanceStats.distanceBetweenEnemies, enemyList[i].actor.transform.position.y, 0f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Break Loop after all Special enemies are gone

            if (roundTimer == 0f && !lastEnemy)
            {
                // This check can only pass after the Medic exists. It ends the round once no
                // active, living special enemy is left.
                bool round = true;

                for (int i = 0; i < enemyList.Count; i++)
                {
                    // A single living special enemy keeps the round going.
                    if (enemyList[i].actor.activeSelf && enemyList[i].script.isSpecial && !enemyList[i].script.isDead)
                    {
                        // One match is enough, so the search stops.
                        round = false;

                        break;
                    }
                }

                // Ending here lets the loop condition end the loop after this frame's yield.
                if (round)
                {
                    // Clearing active makes the while condition false once this frame's yield
                    // returns.
                    active = false;
                }
            }

            // Hit Sound

            if (player.action == EnumCharacterAction.GetHit)
            {
                // The loop exits after this frame when the player is in GetHit, so the fail sound
                // plays once.
                AudioManager.audioManager.Play("mini game fail", 1f);
            }

            // Waits one frame per iteration.
            yield return null;
        }
        while (player.action != EnumCharacterAction.GetHit && active);

        // One More Round

        if (player.martialArtStyleThrowRound == EnumMartialArt.Dagger)
        {
            // The banner depends on which weapon was picked at the start.
            CreateMomentBanner("banner/dagger round over", 200f, Color.red, 2f, false, false, 1f);
        }
        else
        {
            // The else branch covers Shuriken, the only other value assigned above.
            CreateMomentBanner("banner/shuriken round over", 200f, Color.red, 2f, false, false, 1f);
        }

        // Hides the guide whether or not it was shown.
        scriptUIPlay.gameobjectThrowOneAtATime.SetActive(false);

        // Player returns to neutral position

        do
        {
            // A do-while, so PlayerMove runs at least one frame, and it keeps running while the
            // player is still in GetHit.
            PlayerMove();

            // One PlayerMove call per frame.
            yield return null;
        }
        while (player.action == EnumCharacterAction.GetHit);

        // Idle

        Idle(null, true);

        // Knock Throwing Weapons Out Of Player Hand

        for (int i = 0; i < throwingWeaponList.Count; i++)
        {
            // Weapons still in the right hand are set as knocked out and released so they can
            // fall; followTarget is null-checked here before its name is read.
            if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followTarget != null && throwingWeaponList[i].script.followTarget.name == "Hand Right")
            {
                // knockedOutOfTheAir together with the released followingTarget lets these weapons
                // be moved by the fall loop below.
                throwingWeaponList[i].script.knockedOutOfTheAir = true;
                // With followingTarget false, the weapon passes the fall loop's filter.
                throwingWeaponList[i].script.followingTarget = false;
            }
        }

        // Animate Everything Moving Down

        float time = 1f;

        // Frame loop for the slide-down.
        do
        {
            // time drops at 2 per second, so the slide lasts about half a second. At 4 units per
            // second that moves things roughly 2 units down.
            time -= Time.deltaTime * 2f;

            // Only living special enemies are slid down, matching the ones removed afterward.
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Dead and non-special enemies do not slide.
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.isSpecial)
                {
                    // World-space down at 4 units per second.
                    enemyList[i].actor.transform.Translate(Vector3.down * Time.deltaTime * 4f, Space.World);
                }
            }

            // Free weapons, including the ones just knocked out of the hand, fall with the
            // enemies.
            for (int i = 0; i < throwingWeaponList.Count; i++)
            {
                // Weapons still following a target stay put.
                if (throwingWeaponList[i].actor.activeSelf && !throwingWeaponList[i].script.followingTarget)
                {
                    // Same speed as the enemies.
                    throwingWeaponList[i].actor.transform.Translate(Vector3.down * Time.deltaTime * 4f, Space.World);
                }
            }

            // One step per frame until time passes zero.
            yield return null;
        }
        while (time > 0f);

        // Remove Special Actor

        for (int i = 0; i < enemyList.Count; i++)
        {
            // Only living special enemies are deactivated here; dead ones are left as they are.
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.isSpecial)
            {
                // Returns them to the pool so later spawns can reuse them.
                enemyList[i].actor.SetActive(false);
            }
        }

        // Enable Weapon Zone

        for (int i = 0; i < weaponZoneList.Count; i++)
        {
            // Restores the zone renderers turned off at the start and on each loop frame.
            if (weaponZoneList[i].actor.activeSelf)
            {
                // Re-enables only zones that are active at this point.
                weaponZoneList[i].script.beamRenderer.enabled = true;
                weaponZoneList[i].script.backdropRenderer.enabled = true;
            }
        }

        // End

        yield return new WaitForSeconds(2f);

        // SpecialEnd runs after the two-second pause that follows the slide.
        SpecialEnd();

        // Then the normal kill display is updated.
        UpdateEnemiesKilled(null, true);

        // Set Kill Counter Back To Previous Color

        scriptUIPlay.SetKillCounterColor(killCountDigitColor);
    }

    // Special Run

    private IEnumerator SpecialRunRound()
    {
        // Start

        SpecialStart(EnumSpecialType.SpecialRunRound, EnumAttackType.Normal);

        // Set Kill Counter To White

        Color killCountDigitColor = scriptUIPlay.killCountDigit[0].color;

        // The colour is saved before turning the counter white so it can be restored at the end,
        // as in the throw round.
        scriptUIPlay.SetKillCounterColor(Color.white);

        // Remove Previous Enemies

        ClearEnemies(null, 8f, true, null);

        // Player : Remove Cues
        // Player : Animator to default
        // Player : Remove Throwing Weapons 

        player.throwingWeaponCue.Clear();

        // ThrowingCueSlots is called right after the cue list is emptied.
        ThrowingCueSlots();

        // The animator leaves throw mode before the run starts.
        player.animator.SetBool("Throw Mode", false);

        for (int i = 0; i < throwingWeaponList.Count; i++)
        {
            // Removes any weapon still held in the right hand; followingTarget is tested before
            // followTarget.name is read.
            if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followingTarget && throwingWeaponList[i].script.followTarget.name == "Hand Right")
            {
                // Deactivates the weapon instead of throwing it.
                throwingWeaponList[i].actor.SetActive(false);
            }
        }

        // Hide Bow

        player.bowStats.bow.SetActive(false);

        // Player : Transform Angle to 0

        player.curveMoveTime = 0f;
        // The player faces right (angle 0), the direction of travel, and the rotation is applied
        // at once.
        player.transformRotateTarget = 0f;
        // Writing eulerAngles directly skips any turn toward transformRotateTarget.
        player.transformRotate.eulerAngles = Vector3.zero;

        // The animator walk speed is set to 1.
        player.animator.SetFloat("Walk Speed", 1f);
        // Special Run stays on for the whole loop and is cleared just after it.
        player.animator.SetBool("Special Run", true);
        player.missForgiveRightTimer = 2f;

        // Picks the walk animation from the current martialArtStyleTarget.
        RunRoundAssignWalkType();

        // Player Shield On

        PlayerShieldOn();

        // Run Round

        specialEnemiesKilled = 0;

        // Shows the reset zero on the counter right away.
        scriptUIPlay.UpdateKillCounter(0);

        // The left bar's x scale is zeroed here and again on every frame of the loop.
        scriptBar.transformBarLeft.localScale = new Vector3(0f, 1f, 1f);

        // The same end flags as the throw round, plus getSet for the first spawn.
        bool active = true;
        // lastEnemy stays true until the Medic is spawned.
        bool lastEnemy = true;
        // getReady shows the banner on the first frame, because enemyReleaseTimer starts at 0.
        bool getReady = true;
        // getSet stays true until the first enemy spawns; until then the release timer runs in
        // real seconds instead of FindSpeed-scaled time.
        bool getSet = true;
        // roundTimer counts real seconds down to zero.
        float roundTimer = scriptPlayStats.minigameStats.roundTime;
        // roundTimerMax fixes the 1-to-0 ratio used for speed and spawn timing.
        float roundTimerMax = scriptPlayStats.minigameStats.roundTime;
        // Starting at 0 makes the get-ready branch fire on the first frame.
        float enemyReleaseTimer = 0f;
        // Same 4..9 clamp and mapping as the throw round, using the run speed bounds; speed 9 or
        // more gives runSpeed9min.
        float minSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.runSpeed4min, scriptPlayStats.minigameStats.runSpeed9min, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
        // The max speed uses the same 0..1 factor on the run bounds and is computed once.
        float maxSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.runSpeed4max, scriptPlayStats.minigameStats.runSpeed9max, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
        // Release bounds are read once at the start.
        float minRelease = scriptPlayStats.minigameStats.runReleaseMin;
        // maxRelease sets the base interval once the timer reaches zero.
        float maxRelease = scriptPlayStats.minigameStats.runReleaseMax;

        // Runs once per frame until the player is hit or dead, or the end check clears active.
        do
        {
            // Round Time

            if (roundTimer > 0f)
            {
                // Counts down only while time is left.
                roundTimer -= Time.deltaTime;

                // Clamped so the equality checks against zero work.
                if (roundTimer < 0f)
                {
                    // Exactly zero arms both the Medic spawn and the end check.
                    roundTimer = 0f;
                }
            }

            // Enemy Release Timer (1.5 secs)

            if (getReady || getSet)
            {
                // Before the first enemy, the countdown uses unscaled seconds.
                enemyReleaseTimer -= Time.deltaTime;
            }
            else
            {
                // After the first spawn, the countdown is scaled by FindSpeed.
                enemyReleaseTimer -= Time.deltaTime * FindSpeed();
            }

            // Fires on the first frame only.
            if (getReady && enemyReleaseTimer <= 0f)
            {
                // Cleared so the banner appears once.
                getReady = false;

                // The first enemy follows 1.5 real seconds later, because getSet is still true.
                enemyReleaseTimer = 1.5f;

                // The banner is shown only here.
                CreateMomentBanner("banner/get ready", 200f, Color.red, 1f, false, false, 1f);
            }

            // The check is strictly below zero, as in the throw round.
            if (enemyReleaseTimer < 0f)
            {
                // Spawns while time remains, plus one Medic after the timer reaches zero.
                if (roundTimer > 0f || lastEnemy)
                {
                    // Cleared on the first spawn, so later countdowns use FindSpeed.
                    getSet = false;

                    // Same interval rule as the throw round: the base goes from minRelease to
                    // maxRelease as t falls, and the delay is random between half and double the
                    // base.
                    enemyReleaseTimer = Random.Range(Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) / 2f, Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) * 2f);

                    // The first inactive pooled enemy is used; if none is free, nothing spawns.
                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        // Inactive entries are free slots.
                        if (!enemyList[i].actor.activeSelf)
                        {
                            // list refers to the pool entry being set up.
                            var list = enemyList[i];

                            // Activates the pooled enemy.
                            list.actor.SetActive(true);

                            // Gives the script a reference back to its own pool entry.
                            list.script.enemyList = list;

                            // Always spawns cameraWidth + 1 to the right of the camera, ahead of
                            // the player who is moving right.
                            list.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);

                            // Attack Type : Move Left (or clash)

                            list.script.action = EnumCharacterAction.MoveLeft;

                            // Combo : O

                            list.script.combo1 = EnumCombo.o;
                            // NONE clears a second combo left from earlier use.
                            list.script.combo2 = EnumCombo.NONE;

                            // The combo string is rebuilt to hold only the o entry, matching
                            // combo1.
                            list.script.comboString.Clear();
                            // "o" is the only entry in the rebuilt string.
                            list.script.comboString.Add("o");

                            // Trigger Begin

                            list.script.scriptTrigger.UpdateCombo(EnumZone.Right);

                            // Player Location

                            list.script.transformRotateTarget = 180f;
                            // The enemy faces 180 toward the approaching player, applied
                            // immediately.
                            list.script.transformRotate.eulerAngles = new Vector3(0f, 180f, 0f);

                            // isSpecial marks the enemy for the end check and cleanup.
                            list.script.isSpecial = true;

                            // transformBox is hidden, as in the throw round.
                            list.script.transformBox.gameObject.SetActive(false);

                            // Medic

                            if (roundTimer == 0f && lastEnemy)
                            {
                                // Only one Medic is spawned; this also arms the end check.
                                lastEnemy = false;

                                // The enemy spawned after the timer reaches zero is the Medic.
                                list.script.specialEnemy = EnumSpecialEnemy.Medic;

                                // The effect is created only for the Medic.
                                CreateSpecialEnemyEffect(list);
                            }

                            // Weapon Change

                            list.script.ChooseWeapon();

                            // Colour is set after ChooseWeapon and after the Medic is marked.
                            FindEnemyColor(list.script);

                            // Placed on the enemy front layer.
                            SetZLayer(list.script, "enemy front");

                            // At most one enemy per release.
                            break;
                        }
                    }
                }
            }

            // All Enemies

            for (int i = 0; i < enemyList.Count; i++)
            {
                // Every active enemy is updated, special or not, through its own MyUpdate.
                if (enemyList[i].actor.activeSelf)
                {
                    // This replaces the direct movement the throw round uses.
                    enemyList[i].script.MyUpdate();
                }
            }

            // All Weapons And Weapons Zones

            for (int i = 0; i < weaponZoneList.Count; i++)
            {
                // Active weapon zones are updated here, where the throw round only hides them.
                if (weaponZoneList[i].actor.activeSelf)
                {
                    // Each active zone runs its own MyUpdate.
                    weaponZoneList[i].script.MyUpdate();
                }
            }

            // Prop Stream Move Right

            PropStreamMove();

            // Player : Attack Click

            PlayerAttackClick();

            // Player : Move

            PlayerMove();

            // Pause

            if (player.action != EnumCharacterAction.Pause || player.frame2WaitTimer > 0f)
            {
                player.animator.speed = 1f;
            }

            // Player Fixed (Animator) Speed

            player.animator.speed = FindSpeed() / 3f;

            // Player Move Right

            player.actor.transform.Translate(Vector3.right * Time.deltaTime * Mathf.Lerp(maxSpeed, minSpeed, roundTimer / roundTimerMax), Space.World);

            // Distance Bar

            scriptBar.transformBarLeft.localScale = new Vector3(0f, 1f, 1f);

            // Break Loop after all Special enemies are gone

            if (roundTimer == 0f && !lastEnemy)
            {
                bool round = true;

                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf && enemyList[i].script.isSpecial && !enemyList[i].script.isDead)
                    {
                        round = false;

                        break;
                    }
                }

                if (round)
                {
                    // Ends the loop after this frame.
                    active = false;
                }
            }

            // Hit Sound

            if (player.action == EnumCharacterAction.GetHit)
            {
                // Plays once, since the loop exits after this frame.
                AudioManager.audioManager.Play("mini game fail", 1f);
            }

            // One iteration per frame.
            yield return null;
        }
        while (player.action != EnumCharacterAction.GetHit && active && player.action != EnumCharacterAction.Dead);

        // Set Animator End Run State

        player.animator.SetBool("Special Run", false);

        // Run Ends

        CreateMomentBanner("banner/run round over", 200f, Color.red, 2f, false, false, 1f);

        // Player Move To Walk

        do
        {
            // At least one frame, and it repeats while the player stays in GetHit.
            PlayerMove();

            // One PlayerMove call per frame.
            yield return null;
        }
        while (player.action == EnumCharacterAction.GetHit);

        // Animate Everything Moving Down

        float time = 1f;

        // The same half-second slide as the throw round, but only enemies move; no weapons are
        // moved here.
        do
        {
            // time falls by 2 per second.
            time -= Time.deltaTime * 2f;

            // Only living special enemies slide.
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Dead and non-special enemies are left in place.
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.isSpecial)
                {
                    // World-space down at 4 units per second.
                    enemyList[i].actor.transform.Translate(Vector3.down * Time.deltaTime * 4f, Space.World);
                }
            }

            // One step per frame.
            yield return null;
        }
        while (time > 0f);

        // Remove Special Actor

        for (int i = 0; i < enemyList.Count; i++)
        {
            // Living special enemies are returned to the pool.
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.isSpecial)
            {
                // Deactivated so later spawns can reuse them.
                enemyList[i].actor.SetActive(false);
            }
        }

        // End

        yield return new WaitForSeconds(2f);

        // Runs after the two-second wait.
        SpecialEnd();

        // Updates the normal kill display after SpecialEnd.
        UpdateEnemiesKilled(null, true);

        // Set Kill Counter Back To Previous Color

        scriptUIPlay.SetKillCounterColor(killCountDigitColor);
    }

    /// <summary>
    /// Sets the animator's Move Type and plays the matching walk state from its start on layer 0: 3
    /// and the heavy walk for Axe, Club, GreatSword or Chainsaw, 2 and the weapon walk for any
    /// other weapon, and 1 and the arms-up walk for Unarmed.
    /// </summary>
    private void RunRoundAssignWalkType()
    {
        if (player.martialArtStyleTarget != EnumMartialArt.Unarmed)
        {
            if (player.martialArtStyleTarget == EnumMartialArt.Axe || player.martialArtStyleTarget == EnumMartialArt.Club || player.martialArtStyleTarget == EnumMartialArt.GreatSword || player.martialArtStyleTarget == EnumMartialArt.Chainsaw)
            {
                player.animator.SetInteger("Move Type", 3);
                player.animator.Play("walk heavy weapon", 0, 0f);
            }
            else
            {
                player.animator.SetInteger("Move Type", 2);
                player.animator.Play("walk weapon", 0, 0f);
            }
        }
        else
        {
            player.animator.SetInteger("Move Type", 1);
            player.animator.Play("walk arms up", 0, 0f);
        }
    }
}
