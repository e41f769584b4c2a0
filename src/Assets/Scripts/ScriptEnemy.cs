/*
 * Runs one ranged enemy as a coroutine, from setup to removal. It places the enemy just off the
 * side of the view given by the details, then builds its weapon queue from the given list or from
 * one random pick. It walks the enemy in, throws each queued weapon in turn, and walks it back out
 * before deactivating it. The code drives the animator with the weapon state kept on this enemy
 * (throwingWeaponCue, throwingWeaponStats, releasedThrowingWeapon, attachedThrowingWeapon) and
 * with the shared lists on ScriptMain.SM. The caller should start it with StartCoroutine, because
 * it yields across many frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptEnemy : MonoBehaviour
{
    public IEnumerator Throw(ThrowerDetails throwerDetails)
    {
        // Reset the per-run state so that a pooled enemy reused as a thrower carries nothing over
        // from its last run; throwerDistance must start at 0 because the walk-in and walk-out
        // loops measure from it.
        isThrower = true;
	    isBrawler = false;
        mirroredAttack = false;
        throwerLeavingScene = false;
        throwerDistance = 0;
        throwingWeaponCue.Clear();

        ScriptMain.SM.SetZLayer(this, "thrower");
		martialArtStyle = EnumMartialArt.DuxRyu;
		martialArtStyleTarget = EnumMartialArt.DuxRyu;
        spriteRendererBlindIcon.enabled = false;

        #region Direction thrower is walking
        if (throwerDetails.side == EnumSide.Left)
        {
            // A left-side thrower keeps rotation 0 and a right-side thrower is turned 180 degrees,
            // so the enemy faces inward toward the player.
            transformRotateTarget = 0;
            throwerSide = EnumSide.Left;
        }
        else
        {
            transformRotateTarget = 180;
            throwerSide = EnumSide.Right;
        }
        #endregion

        #region Thrower target distance to player
        float targetDistance;
        if (PlayGlobal.tutorialThrower)
        {
            // The tutorial uses a fixed stop distance so the throw is the same every time.
            targetDistance = 2.46f;
        }
        else
        {
            // The float overload of Random.Range makes this a distance between 2 and 2.5.
            targetDistance = 1 + UnityEngine.Random.Range(1, 1.5f);
        }
        #endregion

        transformRotate.rotation = Quaternion.Euler(0, transformRotateTarget, 0);

        #region Thrower starting position
        if (throwerSide == EnumSide.Left)
        {
            // Spawn one unit beyond the camera half-width from the player. throwerDistance is
            // still 0 here, so a left thrower with the player at x=5 and cameraWidth=8 starts at
            // x=-4.
            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - (PlayGlobal.cameraWidth + 1) + throwerDistance, PlayGlobal.groundY, 0);
        }
        else
        {
            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + (PlayGlobal.cameraWidth + 1) - throwerDistance, PlayGlobal.groundY, 0);
        }
        #endregion

        if (throwerDetails.weapon != null)
        {
	        List<ThrowingWeaponCue> throwingWeaponCues = new List<ThrowingWeaponCue>();
            for (int i = 0; i < throwerDetails.weapon.Length; i++)
            {
	            // Map ammo kinds to the weapon that fires them. This changes the caller's
	            // throwerDetails array in place, so later reads of weapon[i] see the launcher
	            // kind.
	            if (throwerDetails.weapon[i].weapon == EnumMartialArt.Arrow)
	            {
		            throwerDetails.weapon[i].weapon = EnumMartialArt.Bow;
	            }
	            if (throwerDetails.weapon[i].weapon == EnumMartialArt.BulletHandGun)
	            {
		            throwerDetails.weapon[i].weapon = EnumMartialArt.HandGun;
	            }
	            if (throwerDetails.weapon[i].weapon == EnumMartialArt.BulletShotgun)
	            {
		            throwerDetails.weapon[i].weapon = EnumMartialArt.Shotgun;
	            }
	            if (throwerDetails.weapon[i].weapon == EnumMartialArt.BulletSniperRifle)
	            {
		            throwerDetails.weapon[i].weapon = EnumMartialArt.SniperRifle;
	            }
                throwingWeaponCues.Add(new ThrowingWeaponCue(throwerDetails.weapon[i].weapon, Vector3.zero));
            }
            SetThrowingWeapons(throwingWeaponCues);
        }
        else
        {
            #region Random weapon
            bool repeat = true;
            EnumMartialArt weaponMartialArt;
            float currentSpeed = ScriptMain.SM.FindSpeedNoHalt();
            do
            {
                repeat = false;
                // throwingWeaponPercent is indexed 0 to 99, since the integer Random.Range
                // excludes its upper bound. How often each weapon appears therefore depends on how
                // many slots it fills in that table.
                weaponMartialArt = ScriptMain.SM.throwingWeaponPercent[UnityEngine.Random.Range(0, 100)];
                if (PlayGlobal.gameMode == EnumGameMode.Survival)
                {
                    // In Survival mode, below speed 7, any firearm pick is rejected and the draw
                    // repeats until a non-firearm comes up.
                    if (currentSpeed < 7)
                    {
                        switch (weaponMartialArt)
                        {
                            case EnumMartialArt.HandGun:
                            case EnumMartialArt.Shotgun:
                            case EnumMartialArt.SniperRifle:
                                repeat = true;
                                break;
                        }
                    }
                }
            } while (repeat == true);
	        List<ThrowingWeaponCue> throwingWeaponCues = new List<ThrowingWeaponCue>();
            throwingWeaponCues.Add(new ThrowingWeaponCue(weaponMartialArt, Vector3.zero));
            SetThrowingWeapons(throwingWeaponCues);
            #endregion
	    }
        // Wait one frame so SetThrowingWeapons has taken effect before the queue is checked.
        yield return null;

        // An empty queue means there is nothing to throw, so the enemy and its bow are hidden and
        // the coroutine ends.
        if (throwingWeaponCue.Count == 0)
        {
			bowStats.bow.SetActive(false);
			gameObject.SetActive(false);
			yield break;
        }

        if (throwerDetails.weapon != null)
        {
            AssignWeaponReaction(this, throwingWeaponCue[0].martialArt, throwerDetails.weapon[0].reaction);
        }
        else
        {
            // The integer Random.Range(0, 4) gives one of the first four reaction values, 0 to 3.
            AssignWeaponReaction(this, throwingWeaponCue[0].martialArt, (EnumWeaponReaction)Random.Range(0, 4));
        }

        #region Thrower walking to player
        // The starting queue size is kept so later code can tell how many weapons have been used:
        // the reaction index and the first-throw wait both come from it.
        int originalThrowingWeaponCueCount = throwingWeaponCue.Count;
        bool stopped = false;
        do
        {
            #region Thrower walking
            // Walk is called even on the frame that reaches the target, so that frame's movement
            // is still applied.
            throwerDistance += Time.deltaTime * ScriptMain.SM.FindSpeed();
            if (throwerDistance >= targetDistance)
            {
                stopped = true;
            }
            Walk();
            #endregion
            yield return null;
        } while (stopped == false);
        #endregion

        #region Throw weapons at player
        animator.Play("idle", 0, 0f);
        throwerReady = true;
        bool firstLoad = true;
        bool weaponsEmpty = false;
        do
        {
            bool nextWeapon = false;
            do
            {
                // The first weapon is loaded without waiting for any animation. Later passes wait
                // for the current throw release animation to finish.
                if (firstLoad)
                {
                    nextWeapon = true;
                }
                else
                {
                    AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                    if (animatorStateInfo.IsName("throw release"))
                    {
                        #region Set throwing weapon if enemy was defeated
                        if (!releasedThrowingWeapon)
                        {
                            if (animatorStateInfo.normalizedTime >= throwingWeaponStats.releasePercent)
                            {
	                            // Once past the release point with nothing released yet,
	                            // SetThrowingWeapon is called again if any enemy in the list is
	                            // inactive.
	                            bool someoneDead = false;
                                for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                                {
                                    if (!ScriptMain.SM.enemyList[i].actor.activeSelf)
                                    {
                                        someoneDead = true;
			                            break;
		                            }
	                            }
                                if (someoneDead)
                                {
                                    SetThrowingWeapon();
                                }
                            }
                        }
                        #endregion

                        // While the weapon is still unreleased, the animation is restarted at the
                        // release point each frame. This holds the pose there until
                        // releasedThrowingWeapon becomes true.
                        if (!releasedThrowingWeapon && animatorStateInfo.normalizedTime >= throwingWeaponStats.releasePercent)
                        {
                            animator.Play("throw release", 0, throwingWeaponStats.releasePercent);
                        }
                        else
                        {
                            // normalizedTime reaching 1 means the release animation has played
                            // through, so the next weapon can be handled.
                            if (animatorStateInfo.normalizedTime >= 1)
                            {
                                nextWeapon = true;
                            }
                        }
                    }
                }
                yield return null;
            } while (nextWeapon == false);

            if (throwingWeaponCue.Count > 0)
            {
                SetThrow();
                // The bow and weapon sprite are hidden for one frame around SetThrow, then shown
                // again only if the new weapon is multipart or shows its ammo.
                bowStats.bow.SetActive(false);
				ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponRenderer.enabled = false;
				
                yield return null;
                if (throwingWeaponStats.multipart)
                {
                    bowStats.bow.SetActive(true);
                }
                if (!throwingWeaponStats.ammoNotShown)
                {
					ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponRenderer.enabled = true;
                }
                // Weapons still attached from the previous load are deactivated, and their list is
                // cleared before the next throw.
                for (int i = 0; i < attachedThrowingWeapons.Count; i++)
                {
                    ScriptMain.SM.throwingWeaponList[attachedThrowingWeapons[i]].actor.SetActive(false);
                }
                attachedThrowingWeapons.Clear();

                #region Get ready for next throwing weapon if available
                if (!firstLoad)
                {
                    // The explicit reaction index follows how many weapons have been used. With 3
                    // weapons queued at the start and 1 left, it reads entry 3-1-1 = 1.
                    if (throwerDetails.weapon.Length > 0)
                    {
                        AssignWeaponReaction(this, throwingWeaponStats.martialArt, throwerDetails.weapon[originalThrowingWeaponCueCount - throwingWeaponCue.Count - 1].reaction);
                    }
                    else
                    {
                        AssignWeaponReaction(this, throwingWeaponStats.martialArt, (EnumWeaponReaction)Random.Range(0, 4));
                    }
                }

                // The bow is tinted by the attached weapon's name, using fixed entries of the play
                // stats weapon table.
                if (bowStats.bow.activeSelf)
                {
                    if (ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponStats.name == "Arrow")
                    {
                        bowStats.bowRenderer.color = ScriptMain.SM.scriptPlayStats.weaponStats[19].color;
                    }
                    if (ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponStats.name == "Bullet Hand Gun")
                    {
                        bowStats.bowRenderer.color = ScriptMain.SM.scriptPlayStats.weaponStats[20].color;
                    }
                    if (ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponStats.name == "Bullet Shotgun")
                    {
                        bowStats.bowRenderer.color = ScriptMain.SM.scriptPlayStats.weaponStats[21].color;
                    }
                    if (ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponStats.name == "Bullet Sniper Rifle")
                    {
                        bowStats.bowRenderer.color = ScriptMain.SM.scriptPlayStats.weaponStats[22].color;
                    }
                }
                
                #endregion

                firstLoad = false;

                #region Wait time between throws for next throw
                // The first throw after the initial load waits 3 seconds in the tutorial and 0.75
                // seconds otherwise. Later throws wait the configured waitBetweenThrows for an
                // explicit list, or 0.75 seconds for a random weapon.
                if (originalThrowingWeaponCueCount - 1 == throwingWeaponCue.Count)
                {
                    if (PlayGlobal.tutorialThrower)
                    {
                        yield return new WaitForSeconds(3);
                    }
                    else
                    {
                        yield return new WaitForSeconds(.75f);
                    }
                }
                else
                {
                    if (throwerDetails.weapon.Length > 0)
                    {
                        yield return new WaitForSeconds(throwerDetails.waitBetweenThrows);
                    }
                    else
                    {
                        yield return new WaitForSeconds(.75f);
                    }
                }
                #endregion

                // The tutorial flag is cleared here, so the longer tutorial wait and the fixed
                // distance apply to only one thrower.
                PlayGlobal.tutorialThrower = false;

                #region Pause if enemy is between throwing weapon and player
                bool okToThrow;
                do
                {
                    okToThrow = true;
                    for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                    {
                        if (ScriptMain.SM.enemyList[i].actor.activeSelf && !ScriptMain.SM.enemyList[i].script.isDead && !ScriptMain.SM.enemyList[i].script.isThrower && !ScriptMain.SM.enemyList[i].script.isWeapon)
                        {
                            // A live melee enemy strictly between the thrower and the player on
                            // the x axis blocks the throw. For example, with the thrower at x=10
                            // and the player at 4, an enemy at 7 blocks it, and one at 12 does
                            // not.
                            if ((transform.position.x > ScriptMain.SM.player.actor.transform.position.x && ScriptMain.SM.enemyList[i].actor.transform.position.x > ScriptMain.SM.player.actor.transform.position.x && ScriptMain.SM.enemyList[i].actor.transform.position.x < transform.position.x) || (transform.position.x < ScriptMain.SM.player.actor.transform.position.x && ScriptMain.SM.enemyList[i].actor.transform.position.x < ScriptMain.SM.player.actor.transform.position.x && ScriptMain.SM.enemyList[i].actor.transform.position.x > transform.position.x))
                            {
                                okToThrow = false;
                                break;
                            }
                        }
                    }
                    // The throw also waits, checked each frame, while a boss, a brawl or any
                    // special type is active.
                    if (ScriptMain.SM.boss.active)
                    {
                        okToThrow = false;
                    }
                    if (ScriptMain.SM.brawl.active)
                    {
                        okToThrow = false;
                    }
		            if (ScriptMain.SM.specialType != EnumSpecialType.None)
		            {
		            	okToThrow = false;
		            }
                    yield return null;
                } while (okToThrow == false);
                #endregion

                animator.Play("throw release", 0, 0f);
	            // The projectile's spin is reset to 0 before each throw. A dagger is turned -180
	            // degrees on z so it points the right way, and every other weapon starts at zero
	            // rotation.
	            ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.spinCounter = 0;
                if (ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.Dagger)
                {
					ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.transformCenter.localEulerAngles = new Vector3(0f, 0f, -180);
                }
                else
                {
					ScriptMain.SM.throwingWeaponList[this.attachedThrowingWeapon].script.transformCenter.localEulerAngles = Vector3.zero;
                }
				MuzzleFlash();
            }
            else
            {
                // SetThrow was skipped because the queue is empty, which ends the throw loop.
                weaponsEmpty = true;
            }
        } while (weaponsEmpty == false);
        #endregion

        #region Thrower leaving scene
        // The final frame of the release animation is held for one second before the exit starts.
        animator.Play("throw release", 0, 1f);
        yield return new WaitForSeconds(1f);
        // throwerLeavingScene is set and the sign is hidden before the exit walk.
        throwerLeavingScene = true;
        canvasSign.enabled = false;
        signEnabled = false;

        if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
        {
            targetDistance = MainCamera.transform.position.x - PlayGlobal.cameraWidth - 2;
        }
        else
        {
            targetDistance = MainCamera.transform.position.x + PlayGlobal.cameraWidth + 2;
        }
        stopped = false;
        do
        {
            // Walking out reverses the walk-in: throwerDistance counts back down to 0, the offset
            // the thrower started from.
            throwerDistance -= Time.deltaTime * ScriptMain.SM.FindSpeed();
            if (throwerDistance <= 0)
            {
                stopped = true;
            }
            Walk();
            yield return null;
        } while (stopped == false);
        #endregion

        // The enemies-killed update is called with false, and then the enemy and its bow are
        // deactivated.
        ScriptMain.SM.UpdateEnemiesKilled(this, false);
        bowStats.bow.SetActive(false);
        gameObject.SetActive(false);
    }
}
