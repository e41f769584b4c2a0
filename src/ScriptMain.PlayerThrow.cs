/*
 * Player ranged-attack flow: a queue of thrown or fired weapons is readied, released toward the
 * pressed side, resolved against nearby enemies and refilled from the cue slots. PlayerThrow
 * handles an attack press: it fires or replaces the weapon in hand, calls PlayerSetThrow to ready
 * the next queue entry and releases it in the same call. PlayerThrowing is driven with the current
 * animator state; it resolves close-range hits and times the release and the next throw against
 * the "throw release" animation's progress. PlayerSetThrow consumes the queue head and calls
 * ThrowingCueSlots to rebuild the waiting weapons. PlayerThrowGun pushes a thrown-gun entry to the
 * front when a gun's ammo slot is empty or holds another weapon.
 */
using UnityEngine;

////////////////
// PLAYER API //
////////////////

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Melee fallback used by PlayerThrow when the queue is empty and the weapon in hand has
    /// already been thrown. The left and right checks are separate ifs, not an else chain, so
    /// manual input on one side plus the auto zone on the other can run both.
    /// </summary>
    private void AttackLeftRight()
    {
        // Both sides pressed together is ignored, and this early return also leaves
        // frame2WaitTimer untouched.
        if (GameControl.control.IsAttack(EnumSide.Left) && GameControl.control.IsAttack(EnumSide.Right))
        {
            return;
        }

        // In no-swap brawl mode the press side only decides hit or miss; the attack always goes
        // toward the brawl enemy. Example: enemy at x 3 and player at x 1 swings right even on a
        // left press.
        if (GameControl.control.IsAttack(EnumSide.Left) || auto.zone == EnumZone.Left)
        {
            if (brawl.active && GameControl.control.brawlStats.noSwapMode == true)
            {
                // A left bar showing the player's bar colour makes a left press a miss instead of
                // an attack.
                if (scriptBar.spriteRendererBarLeft.color == scriptPlayStats.playerBarColor)
                {
                    PlayerMiss(EnumCharacterAction.MoveLeft);
                }
                else if (brawl.enemy.actor.transform.position.x > player.actor.transform.position.x)
                {
                    PlayerSetAttack(EnumCharacterAction.MoveRight, FindTargetX(EnumCharacterAction.MoveRight));
                }
                else
                {
                    PlayerSetAttack(EnumCharacterAction.MoveLeft, FindTargetX(EnumCharacterAction.MoveLeft));
                }
            }
            else if (scriptBar.spriteRendererBarLeft.color == scriptPlayStats.playerBarColor)
            {
                PlayerMiss(EnumCharacterAction.MoveLeft);
            }
            else
            {
                PlayerSetAttack(EnumCharacterAction.MoveLeft, FindTargetX(EnumCharacterAction.MoveLeft));
            }
        }

        // Mirror of the left block, using the right bar.
        if (GameControl.control.IsAttack(EnumSide.Right) || auto.zone == EnumZone.Right)
        {
            if (brawl.active && GameControl.control.brawlStats.noSwapMode == true)
            {
                if (scriptBar.spriteRendererBarRite.color == scriptPlayStats.playerBarColor)
                {
                    PlayerMiss(EnumCharacterAction.MoveRight);
                }
                else if (brawl.enemy.actor.transform.position.x > player.actor.transform.position.x)
                {
                    PlayerSetAttack(EnumCharacterAction.MoveRight, FindTargetX(EnumCharacterAction.MoveRight));
                }
                else
                {
                    PlayerSetAttack(EnumCharacterAction.MoveLeft, FindTargetX(EnumCharacterAction.MoveLeft));
                }
            }
            else if (scriptBar.spriteRendererBarRite.color == scriptPlayStats.playerBarColor)
            {
                PlayerMiss(EnumCharacterAction.MoveRight);
            }
            else
            {
                PlayerSetAttack(EnumCharacterAction.MoveRight, FindTargetX(EnumCharacterAction.MoveRight));
            }
        }

        // Set after any attack or miss taken here, but not on the both-sides early return.
        player.frame2WaitTimer = 0.375f;
    }

    /// <summary>
    /// Readies the head of throwingWeaponCue in the right hand and removes it from the queue. The
    /// queue must hold at least one entry, since index 0 is read throughout. Leaves action at
    /// ThrowReady, which the release step in PlayerThrow relies on.
    /// </summary>
    public void PlayerSetThrow()
    {
        player.mirroredAttack = false;
        
        player.action = EnumCharacterAction.ThrowReady;

        // Bow attack
        if (player.throwingWeaponCue[0].martialArt == EnumMartialArt.Bow || player.throwingWeaponCue[0].martialArt == EnumMartialArt.Arrow)
        {
            player.bowStats.bow.SetActive(true);

            player.bowStats.bowRenderer.sprite = spriteBow;

            player.bowStats.bowStringRenderer.enabled = true;
            
            // An entry already shown in a cue slot starts from slot 0's position. An entry not yet
            // shown there starts from the position stored in the entry.
            if (player.throwingWeaponCue[0].attachedToCue)
            {
                AttachThrowingWeapon(EnumMartialArt.Arrow, player.transformHandRight, player.zLayer, false, throwingCueSlots[0].position);
            }
            else
            {
                AttachThrowingWeapon(EnumMartialArt.Arrow, player.transformHandRight, player.zLayer, false, player.throwingWeaponCue[0].position);
            }

            AudioManager.audioManager.Play("arrow draw");
        }
        // Hand gun attack
        else if (player.throwingWeaponCue[0].martialArt == EnumMartialArt.HandGun || player.throwingWeaponCue[0].martialArt == EnumMartialArt.BulletHandGun)
        {
            player.bowStats.bow.SetActive(true);

            player.bowStats.bowRenderer.sprite = spriteHandGun;

            player.bowStats.bowStringRenderer.enabled = false;

            if (player.throwingWeaponCue[0].attachedToCue)
            {
                AttachThrowingWeapon(EnumMartialArt.BulletHandGun, player.transformHandRight, player.zLayer, false, throwingCueSlots[0].position);
            }
            else
            {
                AttachThrowingWeapon(EnumMartialArt.BulletHandGun, player.transformHandRight, player.zLayer, false, player.throwingWeaponCue[0].position);
            }

            AudioManager.audioManager.Play("handgun cock");
        }
        // Shotgun attack
        else if (player.throwingWeaponCue[0].martialArt == EnumMartialArt.Shotgun || player.throwingWeaponCue[0].martialArt == EnumMartialArt.BulletShotgun)
        {
            player.bowStats.bow.SetActive(true);

            player.bowStats.bowRenderer.sprite = spriteShotgun;

            player.bowStats.bowStringRenderer.enabled = false;

            if (player.throwingWeaponCue[0].attachedToCue)
            {
                AttachThrowingWeapon(EnumMartialArt.BulletShotgun, player.transformHandRight, player.zLayer, false, throwingCueSlots[0].position);
            }
            else
            {
                AttachThrowingWeapon(EnumMartialArt.BulletShotgun, player.transformHandRight, player.zLayer, false, player.throwingWeaponCue[0].position);
            }

            AudioManager.audioManager.Play("shotgun cock");
        }
        // Sniper Rifle attack
        else if (player.throwingWeaponCue[0].martialArt == EnumMartialArt.SniperRifle || player.throwingWeaponCue[0].martialArt == EnumMartialArt.BulletSniperRifle)
        {
            player.bowStats.bow.SetActive(true);

            player.bowStats.bowRenderer.sprite = spriteSniperRifle;

            player.bowStats.bowStringRenderer.enabled = false;

            if (player.throwingWeaponCue[0].attachedToCue)
            {
                AttachThrowingWeapon(EnumMartialArt.BulletSniperRifle, player.transformHandRight, player.zLayer, false, throwingCueSlots[0].position);
            }
            else
            {
                AttachThrowingWeapon(EnumMartialArt.BulletSniperRifle, player.transformHandRight, player.zLayer, false, player.throwingWeaponCue[0].position);
            }

            AudioManager.audioManager.Play("rifle cock");
        }
        // Other attacks
        else
        {
            // Plain thrown weapons hide the launcher if it is still showing from a previous gun or
            // bow throw.
            if (player.bowStats.bow.activeSelf == true)
            {
                player.bowStats.bow.SetActive(false);
            }

            // Thrown-gun variants pass true to AttachThrowingWeapon and start at the hand itself,
            // not at a cue slot or stored position.
            if (player.throwingWeaponCue[0].martialArt == EnumMartialArt.HandGunThrow
                || player.throwingWeaponCue[0].martialArt == EnumMartialArt.ShotgunThrow
                || player.throwingWeaponCue[0].martialArt == EnumMartialArt.SniperRifleThrow)
            {
                AttachThrowingWeapon(player.throwingWeaponCue[0].martialArt, player.transformHandRight, player.zLayer,
                    true, player.transformHandRight.position);
            }
            else if (player.throwingWeaponCue[0].attachedToCue)
            {
                AttachThrowingWeapon(player.throwingWeaponCue[0].martialArt, player.transformHandRight, player.zLayer,
                    false, throwingCueSlots[0].position);
            }
            else
            {
                AttachThrowingWeapon(player.throwingWeaponCue[0].martialArt, player.transformHandRight, player.zLayer,
                    false, player.throwingWeaponCue[0].position);
            }

            AudioManager.audioManager.Play("dagger draw");
        }

        // Reads recentlyAttachedThrowingWeapon after the attach branches above. Every later use of
        // player.attachedThrowingWeapon in this file indexes throwingWeaponList with it.
        player.attachedThrowingWeapon = recentlyAttachedThrowingWeapon;

        player.throwingWeaponStats = throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats;

        // Manually change the color of bullet guns
        if (player.bowStats.bow.activeSelf)
        {
            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.name == "Arrow")
            {
                player.bowStats.bowRenderer.color = scriptPlayStats.weaponStats[19].color;
            }
            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.name == "Bullet Hand Gun")
            {
                player.bowStats.bowRenderer.color = scriptPlayStats.weaponStats[20].color;
            }
            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.name == "Bullet Shotgun")
            {
                player.bowStats.bowRenderer.color = scriptPlayStats.weaponStats[21].color;
            }
            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.name == "Bullet Sniper Rifle")
            {
                player.bowStats.bowRenderer.color = scriptPlayStats.weaponStats[22].color;
            }
        }

        // Passes the weapon's throwNumber to the animator as a float parameter.
        player.animator.SetFloat("Throw Number", player.throwingWeaponStats.throwNumber);

        // Get rid of the pulling back animation
        if ((player.animatorInfo.IsName("throw release") && player.throwingWeaponCue.Count > 0) || player.throwingWeaponCue[0].martialArt.ToString().Contains("Throw"))
        {
            player.animator.Play("throw ready B", 0, 0f);

            if (specialType != EnumSpecialType.SpecialThrowRound || player.martialArtStyleThrowRound != EnumMartialArt.Bow)
            {
                throwingWeaponList[player.attachedThrowingWeapon].script.spinCounter = 1.0f;
            }
        }
        else
        {
            // Only dagger, arrow and shuriken use the hand take animation and get their spin
            // primed; everything else uses the gun take animation without spin.
            if (player.throwingWeaponStats.martialArt == EnumMartialArt.Dagger
                || player.throwingWeaponStats.martialArt == EnumMartialArt.Arrow
                || player.throwingWeaponStats.martialArt == EnumMartialArt.Shuriken)
            {
                player.animator.Play("Throw Take", 0, 0f);

                throwingWeaponList[player.attachedThrowingWeapon].script.spinCounter = 1.0f;
            }
            else
            {
                player.animator.Play("Throw Take Gun", 0, 0f);
            }

            throwingWeaponList[player.attachedThrowingWeapon].script.scaleCounter = 1.0f;
        }

        // Reset curve counters on player
        player.twirlCurveLeft = EnumTwirlCurve.None;
        player.twirlCurveRight = EnumTwirlCurve.None;

        // Get ride of the current throwing weapon all together
        player.throwingWeaponCue.RemoveAt(0);

        // The entry is removed only after every read of index 0 above, so this order must be kept.
        // Clearing releasedThrowingWeapon lets PlayerThrowing time the release of this new weapon.
        player.releasedThrowingWeapon = false;

        // Redraws the cue slots for the entries that remain after the head was removed.
        ThrowingCueSlots();
    }

    /// <summary>
    /// Rebuilds the waiting weapons shown in the cue slots from the current queue. Queue entry i is
    /// drawn in throwingCueSlots[i], so the queue must not be longer than the slot array. Example:
    /// queue [Bow, Dagger] puts an arrow in slot 0 and a dagger in slot 1.
    /// </summary>
    public void ThrowingCueSlots()
    {
        // Deactivate all active weapons that are attached to a cue slot
        for (int i = 0; i < throwingWeaponList.Count; i++)
        {
            if (throwingWeaponList[i].actor.activeSelf == true)
            {
                for (int k = 0; k < throwingCueSlots.Length; k++)
                {
                    // Slot ownership is matched by transform name, not reference, and the inner
                    // break stops after the first match.
                    if (throwingWeaponList[i].script.followTarget != null && throwingWeaponList[i].script.followTarget.name == throwingCueSlots[k].name)
                    {
                        throwingWeaponList[i].actor.SetActive(false);
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < player.throwingWeaponCue.Count; i++)
        {
            // If the throwing weapon is already attached to a cue, re-attach a new one. Otherwise, attach to the original position
            if (player.throwingWeaponCue[i].attachedToCue)
            {
                // Launcher entries are shown as their projectile. Any other martial art, Arrow
                // included, is attached as itself.
                if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.Bow)
                {
                    AttachThrowingWeapon(EnumMartialArt.Arrow, throwingCueSlots[i], "Default", false, throwingCueSlots[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.HandGun)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletHandGun, throwingCueSlots[i], "Default", false, throwingCueSlots[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.Shotgun)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletShotgun, throwingCueSlots[i], "Default", false, throwingCueSlots[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.SniperRifle)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletSniperRifle, throwingCueSlots[i], "Default", false, throwingCueSlots[i].position);
                }
                else
                {
                    AttachThrowingWeapon(player.throwingWeaponCue[i].martialArt, throwingCueSlots[i], "Default", false, throwingCueSlots[i].position);
                }

                // An entry already in a slot is redrawn at its slot. Clearing stayInCuePosition
                // marks it as no longer pinned where PlayerThrowGun put it.
                player.throwingWeaponCue[i].stayInCuePosition = false;
            }
            else
            {
                // A new entry is created at its stored position and attached to its slot as its
                // follow target.
                if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.Bow)
                {
                    AttachThrowingWeapon(EnumMartialArt.Arrow, throwingCueSlots[i], "Default", false, player.throwingWeaponCue[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.HandGun)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletHandGun, throwingCueSlots[i], "Default", false, player.throwingWeaponCue[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.Shotgun)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletShotgun, throwingCueSlots[i], "Default", false, player.throwingWeaponCue[i].position);
                }
                else if (player.throwingWeaponCue[i].martialArt == EnumMartialArt.SniperRifle)
                {
                    AttachThrowingWeapon(EnumMartialArt.BulletSniperRifle, throwingCueSlots[i], "Default", false, player.throwingWeaponCue[i].position);
                }
                else
                {
                    AttachThrowingWeapon(player.throwingWeaponCue[i].martialArt, throwingCueSlots[i], "Default", false, player.throwingWeaponCue[i].position);
                }
            }

            // After this pass every remaining entry counts as shown, so the next rebuild starts it
            // at its slot position.
            player.throwingWeaponCue[i].attachedToCue = true;
        }
    }

    
    
    /// <summary>
    /// Handles one attack press; nothing happens while the player is in GetHit. The ready and
    /// release blocks are separate ifs. When the first block calls PlayerSetThrow, action becomes
    /// ThrowReady and the release block below runs in the same call, so one press readies and
    /// launches the next weapon.
    /// </summary>
    private void PlayerThrow()
    {
        if (player.action != EnumCharacterAction.GetHit)
        {
            // Any state other than ThrowReady: first resolve the weapon currently in hand.
            if (player.action != EnumCharacterAction.ThrowReady)
            {
                // Gun handling in martial arts
                PlayerThrowGun(false);

                // If this is set during a throw animation, set the new throwing weapon
                if (player.throwingWeaponCue.Count > 0)
                {
                    // A weapon not yet released is fired at once. One already released instead
                    // restarts the release animation before the next entry is readied.
                    if (player.releasedThrowingWeapon == false)
                    {
                        SetThrowingWeaponPositionAndDirection(true);
                    }
                    else if (player.releasedThrowingWeapon == true)
                    {
                        player.animator.Play("throw release", 0, 0f);

                        // Same side effects PlayerThrowing applies on a release: enemies slow to
                        // 0.5 and are lit.
                        enemyWalkFactor = 0.5f;

                        LightUpEnemies(true, false);
                    }

                    PlayerSetThrow();
                }
                // In all other situations, do a normal throwing release
                else if (player.throwingWeaponCue.Count <= 0)
                {
                    // Empty queue: an unthrown weapon is fired and its animation is jumped to
                    // releasePercent. If it was already thrown, the press becomes a melee attack.
                    if (throwingWeaponList[player.attachedThrowingWeapon].script.wasThrown == false)
                    {
                        SetThrowingWeaponPositionAndDirection(true);

                        player.animator.Play("throw release", 0, player.throwingWeaponStats.releasePercent);
                    }
                    else
                    {
                        AttackLeftRight();
                    }

                    player.animator.SetBool("Throw Mode", false);
                }
            }

            // The release of the throwing weapon
            if (player.action == EnumCharacterAction.ThrowReady)
            {
                player.animator.Play("throw release", 0, 0f);

                enemyWalkFactor = 0.5f;

                LightUpEnemies(true, false);

                throwingWeaponList[player.attachedThrowingWeapon].script.weaponRenderer.enabled = true;

                if (GameControl.control.IsAttack(EnumSide.Left) || auto.zone == EnumZone.Left)
                {
                    player.action = EnumCharacterAction.ThrowingLeft;

                    player.transformRotateTarget = 180;
                }

                if (GameControl.control.IsAttack(EnumSide.Right) || auto.zone == EnumZone.Right)
                {
                    player.action = EnumCharacterAction.ThrowingRight;

                    player.transformRotateTarget = 0;
                }

                // Yaw 180 faces left and 0 faces right; PlayerEjectShell reads this target to pick
                // the shell side.
                player.transformRotate.rotation = Quaternion.Euler(0, player.transformRotateTarget, 0);

                // PlayerMuzzleFlash only plays for bullet types and does nothing for other
                // weapons.
                PlayerMuzzleFlash();
            }
            
            // This updates the throwing weapon while the animation is playing out
            throwingWeaponList[player.attachedThrowingWeapon].script.transferTime = 0;
            throwingWeaponList[player.attachedThrowingWeapon].script.spinCounter = 0;

            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.Dagger)
            {
                throwingWeaponList[player.attachedThrowingWeapon].script.transformCenter.localEulerAngles = new Vector3(0, 0, -180);
            }
            else
            {
                throwingWeaponList[player.attachedThrowingWeapon].script.transformCenter.localEulerAngles = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Called with the player's current animator state while a throw is in progress. First resolves
    /// point-blank hits, then checks how far "throw release" has played to decide when to fire and
    /// when to move on.
    /// </summary>
    private void PlayerThrowing(AnimatorStateInfo info)
    {
        // Loops through the enemy list to see if any enemy is hit
        for (int i = 0; i < enemyList.Count; i++)
        {
            // Only live, active enemies count, and BallOfDeath enemies are never hit here.
            if (enemyList[i].actor.activeSelf && enemyList[i].script.isDead == false && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if (player.action == EnumCharacterAction.ThrowingRight)
                {
                    // Throwing right hits only enemies strictly ahead and within 0.6 units.
                    // Example: player at x 0, enemy at 0.5 gives 0.2 >= 0.3, false, so it is hit;
                    // enemy at 0.7 gives 0.4 >= 0.3, so it is skipped.
                    if (enemyList[i].actor.transform.position.x <= player.actor.transform.position.x)
                    {
                        continue;
                    }
                    if (enemyList[i].actor.transform.position.x - 0.3f >= player.actor.transform.position.x + 0.3f)
                    {
                        continue;
                    }
                }
                else if (player.action == EnumCharacterAction.ThrowingLeft)
                {
                    if (enemyList[i].actor.transform.position.x >= player.actor.transform.position.x)
                    {
                        continue;
                    }
                    // Mirror of the right test: hit range is from 0.6 units behind up to, but not
                    // including, the player's x.
                    if (enemyList[i].actor.transform.position.x + 0.3f <= player.actor.transform.position.x - 0.3f)
                    {
                        continue;
                    }
                }
                else
                {
                    // In any action other than the two throwing ones, no enemy is tested.
                    continue;
                }

                // Against a weapon enemy, or with a sniper bullet, the projectile is fired before
                // the hit is applied.
                if (enemyList[i].script.isWeapon || throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletSniperRifle)
                {
                    SetThrowingWeaponPositionAndDirection(true);
                }

                PlayerThrowingWeaponHitEnemy(enemyList[i], throwingWeaponList[player.attachedThrowingWeapon], player.action);
                
                player.animator.Play("throw release", 0, player.throwingWeaponStats.releasePercent);
                
                enemyWalkFactor = 0.5f;

                LightUpEnemies(true, false);
                
                // Marks this weapon as released so the timed release below doesn't fire it again.
                // The break limits this to one enemy per call.
                player.releasedThrowingWeapon = true;

                break;
            }
        }

        if (info.IsName("throw release"))
        {
            // Fires once the animation passes releasePercent. Because this is an else-if chain,
            // the completion branch only runs on a later call, after the release has happened.
            if (player.releasedThrowingWeapon == false && info.normalizedTime >= player.throwingWeaponStats.releasePercent)
            {
                SetThrowingWeaponPositionAndDirection(false);
            }
            else if (info.normalizedTime >= 1.0f)
            {
                // At the end of the animation a gun with an empty or foreign slot 0 may queue its
                // thrown-gun variant before the queue is checked.
                PlayerThrowGun(false);

                // A special throw round appends one new entry at the player's position each time a
                // throw finishes, so the queue keeps refilling while it lasts.
                if (specialType == EnumSpecialType.SpecialThrowRound)
                {
                    player.throwingWeaponCue.Add(new ThrowingWeaponCue(player.martialArtStyleThrowRound, player.actor.transform.position));
                }

                // If there are more throwing weapons in the throw queue, play the next one (looping the ready animation)
                if (player.throwingWeaponCue.Count > 0)
                {
                    PlayerSetThrow();
                }
                // Change back to none
                else
                {
                    // Queue exhausted: throwing ends and the animator leaves throw mode.
                    player.action = EnumCharacterAction.None;

                    player.animator.SetBool("Throw Mode", false);
                }
            }
        }
    }

    /// <summary>
    /// Kills the enemy with the weapon's rangeForce and, for a non-weapon enemy, may leave the
    /// weapon stuck in its body. With direction None the side comes from the weapon's travel: x
    /// &lt; 0 falls left, 0 or more falls right.
    /// </summary>
    public void PlayerThrowingWeaponHitEnemy(EnemyList enemy, ThrowingWeaponList throwingWeapon, EnumCharacterAction direction = EnumCharacterAction.None)
    {
        enemy.script.killedByRange = true;
        
        // Directional Death
        if (direction != EnumCharacterAction.None)
        {
            if (direction == EnumCharacterAction.ThrowingLeft)
            {
                enemy.script.DieStart(EnumSide.Left, throwingWeapon.script.weaponStats.rangeForce);
            }
            else
            {
                enemy.script.DieStart(EnumSide.Right, throwingWeapon.script.weaponStats.rangeForce);
            }
        }
        else
        {
            if (throwingWeapon.script.direction.x < 0)
            {
                enemy.script.DieStart(EnumSide.Left, throwingWeapon.script.weaponStats.rangeForce);
            }
            else
            {
                enemy.script.DieStart(EnumSide.Right, throwingWeapon.script.weaponStats.rangeForce);
            }
        }

        // Check if this is not a weapon, if so the thrown weapon should have a follow target
        if (enemy.script.isWeapon == false)
        {
            // The rest only applies to enemies that are not weapons.
            throwingWeapon.script.hitEnemy = true;

            // Deactive special throwing weapons after hitting a target
            if (throwingWeapon.script.targetPlayer == false && throwingWeapon.script.ducked == false)
            {
                if (throwingWeapon.script.weaponStats.martialArt == EnumMartialArt.HandGunThrow)
                {
                    throwingWeapon.script.deactivate = true;

                    if (throwingWeapon.script.direction.x > 0)
                    {
                        CreateFragment("Hand Gun", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(-1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                    else
                    {
                        CreateFragment("Hand Gun", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                }
                if (throwingWeapon.script.weaponStats.martialArt == EnumMartialArt.ShotgunThrow)
                {
                    throwingWeapon.script.deactivate = true;

                    if (throwingWeapon.script.direction.x > 0)
                    {
                        CreateFragment("Shotgun", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(-1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                    else
                    {
                        CreateFragment("Shotgun", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                }
                if (throwingWeapon.script.weaponStats.martialArt == EnumMartialArt.SniperRifleThrow)
                {
                    throwingWeapon.script.deactivate = true;

                    if (throwingWeapon.script.direction.x > 0)
                    {
                        CreateFragment("Sniper Rifle", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(-1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                    else
                    {
                        CreateFragment("Sniper Rifle", throwingWeapon.actor.transform.position, throwingWeapon.actor.transform.rotation, new Vector2(1, 0), 5, 0.5f, throwingWeapon.script.weaponStats.color);
                    }
                }
            }

            // Clears throwing weapons already tied to this enemy before the new one may be
            // attached below.
            RemoveAllThrowingWeapons(enemy);

            // Every weapon except a sniper bullet sticks in the body; a sniper bullet only sticks
            // when it targets the player.
            if (throwingWeapon.script.weaponStats.martialArt != EnumMartialArt.BulletSniperRifle
                || throwingWeapon.script.targetPlayer == true)
            {
                // Reset position and rotation :D
                throwingWeapon.script.transformCenter.localPosition = Vector3.zero;
                throwingWeapon.script.transformCenter.localEulerAngles = Vector3.zero;

                // Follow the enemy
                throwingWeapon.script.followingTarget = true;
                throwingWeapon.script.offsetAngle = 90;

                // Pick a random target
                Transform target = null;
                // Integer Random.Range excludes the upper bound, so 0, 1 and 2 are equally likely:
                // head centre, head or upper body.
                int random = Random.Range(0, 3);
                if (random == 0)
                {
                    target = enemy.script.transformHeadCenter;
                }
                else if (random == 1)
                {
                    target = enemy.script.transformHead;
                }
                else
                {
                    target = enemy.script.transformBodyUpper;
                }

                // Set the target
                throwingWeapon.script.SetFollowTarget(target);

                // Spawn blood
                CreateBloodEmitter(target, 0, true, false);

                // Reset time and enemy
                throwingWeapon.script.transferTime = 0;
                throwingWeapon.script.scriptEnemy = enemy.script;

                // Update the positon
                throwingWeapon.actor.transform.position = throwingWeapon.script.followTarget.position;
                throwingWeapon.actor.transform.rotation = throwingWeapon.script.followTarget.rotation;
                throwingWeapon.actor.transform.rotation *= Quaternion.Euler(Vector3.forward * (throwingWeapon.script.offsetAngle + throwingWeapon.script.addAngle));

                // Set the order in the layer
                throwingWeapon.script.weaponRenderer.sortingLayerName = enemy.script.zLayer;
                // Drawn on the enemy's sorting layer at -1 with its backdrop at -2, so the
                // backdrop stays behind the weapon.
                throwingWeapon.script.weaponRenderer.sortingOrder = -1;

                throwingWeapon.script.backdropRenderer.sortingLayerName = enemy.script.zLayer;
                throwingWeapon.script.backdropRenderer.sortingOrder = -2;

                // Deactivate throwing weapons that have no ammo effectively
                if (throwingWeapon.script.weaponStats.ammoNotShown == true)
                {
                    // Weapons with ammoNotShown are still attached and placed above, then flagged
                    // for deactivation.
                    throwingWeapon.script.deactivate = true;
                }
            }
        }
    }

    /// <summary>
    /// For the three bullet types, checks slot 0. If no active weapon follows it, or the one there
    /// is not this bullet type, the matching thrown-gun entry is pushed to the queue front.
    /// Example: holding a hand gun while slot 0 shows a dagger queues HandGunThrow.
    /// </summary>
    private void PlayerThrowGun(bool setThrow)
    {
        if (player.throwingWeaponStats.martialArt == EnumMartialArt.BulletHandGun)
        {
            bool insertNewCue = false;
            bool throwingSlotIsNull = true;

            for (int i = 0; i < throwingWeaponList.Count; i++)
            {
                // Here slot ownership is a reference test on followTarget, unlike the name test in
                // ThrowingCueSlots.
                if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followTarget == throwingCueSlots[0])
                {
                    throwingSlotIsNull = false;

                    if (throwingWeaponList[i].script.weaponStats.martialArt != EnumMartialArt.BulletHandGun)
                    {
                        insertNewCue = true;
                    }
                }
            }

            if (insertNewCue || throwingSlotIsNull)
            {
                // The inserted entry stores Vector3.zero. PlayerSetThrow starts thrown-gun entries
                // at the hand, not at this stored position.
                player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(EnumMartialArt.HandGunThrow, Vector3.zero));

                // Every entry, the new one included, is pinned to its cue position.
                for (int i = 0; i < player.throwingWeaponCue.Count; i++)
                {
                    player.throwingWeaponCue[i].stayInCuePosition = true;
                }

                // With setThrow true the new head is readied at once; the calls shown here pass
                // false, leaving that to the caller.
                if (setThrow == true)
                {
                    PlayerSetThrow();
                }
            }
        }

        // Same check and insert for the shotgun.
        if (player.throwingWeaponStats.martialArt == EnumMartialArt.BulletShotgun)
        {
            bool insertNewCue = false;
            bool throwingSlotIsNull = true;

            for (int i = 0; i < throwingWeaponList.Count; i++)
            {
                if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followTarget == throwingCueSlots[0])
                {
                    throwingSlotIsNull = false;

                    if (throwingWeaponList[i].script.weaponStats.martialArt != EnumMartialArt.BulletShotgun)
                    {
                        insertNewCue = true;
                    }
                }
            }

            if (insertNewCue || throwingSlotIsNull)
            {
                player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(EnumMartialArt.ShotgunThrow, Vector3.zero));

                for (int i = 0; i < player.throwingWeaponCue.Count; i++)
                {
                    player.throwingWeaponCue[i].stayInCuePosition = true;
                }

                if (setThrow == true)
                {
                    PlayerSetThrow();
                }
            }
        }

        // Same check and insert for the sniper rifle.
        if (player.throwingWeaponStats.martialArt == EnumMartialArt.BulletSniperRifle)
        {
            bool insertNewCue = false;
            bool throwingSlotIsNull = true;

            for (int i = 0; i < throwingWeaponList.Count; i++)
            {
                if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followTarget == throwingCueSlots[0])
                {
                    throwingSlotIsNull = false;

                    if (throwingWeaponList[i].script.weaponStats.martialArt != EnumMartialArt.BulletSniperRifle)
                    {
                        insertNewCue = true;
                    }
                }
            }

            if (insertNewCue || throwingSlotIsNull)
            {
                player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(EnumMartialArt.SniperRifleThrow, Vector3.zero));

                for (int i = 0; i < player.throwingWeaponCue.Count; i++)
                {
                    player.throwingWeaponCue[i].stayInCuePosition = true;
                }

                if (setThrow == true)
                {
                    PlayerSetThrow();
                }
            }
        }
    }

    /// <summary>
    /// The hand-gun particle system is played for all three bullet types.
    /// </summary>
    private void PlayerMuzzleFlash()
    {
        if ((player.throwingWeaponStats.martialArt == EnumMartialArt.BulletHandGun
             || player.throwingWeaponStats.martialArt == EnumMartialArt.BulletShotgun
             || player.throwingWeaponStats.martialArt == EnumMartialArt.BulletSniperRifle))
        {
            particleSystemHandGun.Play();

        }
    }

    /// <summary>
    /// Spawns a spent shell for bullet types. Direction is (sin a, cos a) with a from 18 to 26
    /// degrees off vertical, force 3 to 5 and scale 0.05 to 0.1. Example: a = 20 gives about (0.34,
    /// 0.94).
    /// </summary>
    public void PlayerEjectShell()
    {
        if ((player.throwingWeaponStats.martialArt == EnumMartialArt.BulletHandGun
             || player.throwingWeaponStats.martialArt == EnumMartialArt.BulletShotgun
             || player.throwingWeaponStats.martialArt == EnumMartialArt.BulletSniperRifle))
        {
            float angle1 = Random.Range(18f, 26f);
            float force = Random.Range(3f, 5f);
            float scale = Random.Range(0.05f, 0.1f);

            // Facing left (yaw target over 90) tilts the shell toward +x; facing right negates the
            // angle, so it tilts toward -x, behind the player either way.
            if (player.transformRotateTarget > 90)
            {
                CreateFragment("Shell", player.transformGunEject.position, Quaternion.identity, new Vector2(Mathf.Sin(angle1 * Mathf.Deg2Rad), Mathf.Cos(angle1 * Mathf.Deg2Rad)), force, scale, Color.white);
            }
            else
            {
                CreateFragment("Shell", player.transformGunEject.position, Quaternion.identity, new Vector2(Mathf.Sin(-angle1 * Mathf.Deg2Rad), Mathf.Cos(-angle1 * Mathf.Deg2Rad)), force, scale, Color.white);
            }
        }
    }
}
