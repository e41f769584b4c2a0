/*
 * Runs three special-attack coroutines on the main script: a random spirit strike, a chained
 * charge behind a spawned object, and a two-stage delayed strike. Each one calls SpecialStart,
 * takes the enemy at suppliedEnemy or searches for one, and exits early if none is found. It then
 * dashes the player to the target by lerping x each frame while scrubbing animator states by
 * normalized time. It kills the target with a random forceDeath toward the facing side and holds
 * the final pose through slow motion before SpecialEnd. Shared class state includes oldSpirit,
 * spiritMulti, forceDeath, lockControls and several PlayGlobal flags.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public partial class ScriptMain : MonoBehaviour
{
    // IEnumerator
    IEnumerator SpecialSpirit(int suppliedEnemy)
    {
        // SpecialStart runs before the target search; if no target turns up, the branch further
        // down resets lockControls and specialType itself and exits without reaching SpecialEnd.
        SpecialStart(EnumSpecialType.SpecialSpirit, EnumAttackType.Normal);

        // When scriptWeaponDropRight is set, StickWeaponInGround is called before any roll or
        // animation happens.
        if (player.scriptWeaponDropRight != null) {
            StickWeaponInGround();
        }

        int newSpirit;
        // The roll repeats only while newSpirit, which holds the value of the last roll made in
        // this pass, equals oldSpirit from the previous call.
        do
        {
            // Rolls are nested: Range(0, 200) landing on 0 (1 in 200) gives Woman; otherwise
            // Range(0, 100) landing on 0 (1 in 100 of the rest) gives Troll; otherwise Range(0,
            // 11) picks among 11 common spirits, values 0 to 10, with 10 falling through to Spear.
            newSpirit = UnityEngine.Random.Range(0, 200);

            if (newSpirit == 0)
            {
				player.spirit = EnumSpirit.Woman;
            }
            else
            {
                newSpirit = UnityEngine.Random.Range(0, 100);

                if (newSpirit == 0)
                {
				    player.spirit = EnumSpirit.Troll;
                }
                else
                {
                    newSpirit = UnityEngine.Random.Range(0, 11);

                    if (newSpirit == 0)
                    {
					    player.spirit = EnumSpirit.Clown;
                    }
                    else if (newSpirit == 1)
                    {
					    player.spirit = EnumSpirit.Duff;
                    }
                    else if (newSpirit == 2)
                    {
					    player.spirit = EnumSpirit.Robot;
                    }
                    else if (newSpirit == 3)
                    {
					    player.spirit = EnumSpirit.Girl;
                    }
                    else if (newSpirit == 4)
                    {
					    player.spirit = EnumSpirit.Knee;
                    }
                    else if (newSpirit == 5)
                    {
					    player.spirit = EnumSpirit.Ninja;
                    }
                    else if (newSpirit == 6)
                    {
					    player.spirit = EnumSpirit.Flip;
                    }
                    else if (newSpirit == 7)
                    {
					    player.spirit = EnumSpirit.Wolf;
                    }
                    else if (newSpirit == 8)
                    {
					    player.spirit = EnumSpirit.Karate;
                    }
                    else if (newSpirit == 9)
                    {
					    player.spirit = EnumSpirit.Splits;
                    }
                    else
                    {
					    player.spirit = EnumSpirit.Spear;
                    }
                }
            }
        }
        while (newSpirit == oldSpirit);

        // oldSpirit stores that last roll value, not the spirit enum, and the next call compares
        // against it.
        oldSpirit = newSpirit;

		// Each of the 13 spirits the roll can produce has exactly one matching check here, so
		// exactly one voice clip plays; the two rare spirits use their own clips.
		if (player.spirit == EnumSpirit.Clown)
		{
			AudioManager.audioManager.Play("voice2 26");
		}
		if (player.spirit == EnumSpirit.Duff)
		{
			AudioManager.audioManager.Play("voice2 27");
		}
		if (player.spirit == EnumSpirit.Flip)
		{
			AudioManager.audioManager.Play("voice2 28");
		}
		if (player.spirit == EnumSpirit.Girl)
		{
			AudioManager.audioManager.Play("voice2 29");
		}
		if (player.spirit == EnumSpirit.Karate)
		{
			AudioManager.audioManager.Play("voice2 30");
		}
		if (player.spirit == EnumSpirit.Knee)
		{
			AudioManager.audioManager.Play("voice2 31");
		}
		if (player.spirit == EnumSpirit.Ninja)
		{
			AudioManager.audioManager.Play("voice2 32");
		}
		if (player.spirit == EnumSpirit.Robot)
		{
			AudioManager.audioManager.Play("voice2 33");
		}
		if (player.spirit == EnumSpirit.Spear)
		{
			AudioManager.audioManager.Play("voice2 34");
		}
		if (player.spirit == EnumSpirit.Splits)
		{
			AudioManager.audioManager.Play("voice2 35");
		}
		if (player.spirit == EnumSpirit.Wolf)
		{
			AudioManager.audioManager.Play("voice2 36");
		}
		if (player.spirit == EnumSpirit.Woman)
		{
			AudioManager.audioManager.Play("SDG (female)");
		}
		if (player.spirit == EnumSpirit.Troll)
		{
			AudioManager.audioManager.Play("SDG (male)");
		}

		// In Main mode on level 1, multiRound values 3, 2 and 1 replace the pick with Duff, Robot
		// and Girl; because this runs after the voice clip and after oldSpirit is stored, the
		// sound follows the random pick while the animation below uses the replacement.
		if ((PlayGlobal.gameMode == EnumGameMode.Main) && (level == 1))
		{
			if (PlayGlobal.multiRound == 3)
			{
				player.spirit = EnumSpirit.Duff;
			}
			if (PlayGlobal.multiRound == 2)
			{
				player.spirit = EnumSpirit.Robot;
			}
			if (PlayGlobal.multiRound == 1)
			{
				player.spirit = EnumSpirit.Girl;
			}
		}

        EnemyList enemy;

        // A non-negative suppliedEnemy indexes enemyList directly with no search; -1 or lower asks
        // SpecialFindEnemyTarget for a target with no side preference.
        if (suppliedEnemy > -1)
        {
            enemy = enemyList[suppliedEnemy];
        }
        else
        {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }
        
        if (enemy == null) 
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        // A brawler target ends the brawl, and a thrower target has every coroutine on its script
        // stopped, so neither keeps acting while the special plays.
        if (enemy.script.isBrawler == true)
        {
            BrawlEnd();
        }
        if (enemy.script.isThrower == true)
        {
            enemy.script.StopAllCoroutines();
        }

        // The target's transformBox object is disabled and ClearEnemies is called with its actor
        // before the two characters are turned to face each other.
        enemy.script.transformBox.gameObject.SetActive(false);
        ClearEnemies(enemy.actor, 0f, true);
        
        SpecialFaceEachOther(enemy, false);

        // A rotate target above 90 degrees means the player faces left, so the spirit visual is
        // turned 180 degrees on y to match; otherwise its local rotation is reset to zero.
        if (player.transformRotateTarget > 90f) {
            player.spiritRotation.localEulerAngles = new Vector3(0f, 180f, 0f);
        } else {
            player.spiritRotation.localEulerAngles = Vector3.zero;
        }

        SetZLayer(enemy.script, "enemy back");

        AudioManager.audioManager.Hit(EnumMartialArt.Scythe, EnumMartialArt.Miss);

        float time = 0f;
        float startX = player.actor.transform.position.x;
        // attack is an integer 0 to 99 stored as a float, drawn once and written to the animator's
        // Attack parameter on every frame of the dash.
        float attack = UnityEngine.Random.Range(0, 100);
        float endX;

        // The player stops 0.6 units short of the enemy on the side it approaches from: facing
        // left with the enemy at x 5, endX is 5.6.
        if (player.transformRotateTarget > 90f) {
            endX = enemy.actor.transform.position.x + 0.6f;
        } else {
            endX = enemy.actor.transform.position.x - 0.6f;
        }

        do
        {
            // time grows by ten times the scaled frame time, so the dash lasts about 0.1 seconds;
            // at 60 frames per second that is 6 frames (0.167, 0.333, … 1.0), and the clamp makes
            // the last frame land exactly on endX.
            time += (Time.deltaTime * 10f);

            if (time > 1f) {
                time = 1f;
            }

            player.actor.transform.position = new Vector3((Mathf.Lerp(startX, endX, time)), player.actor.transform.position.y, player.actor.transform.position.z);

            // The spirit's clip is scrubbed over its first twelfth (0.0833) of normalized time as
            // time runs 0 to 1; any spirit not named in the chain, Knee included, uses the knee
            // state.
            if (player.spirit == EnumSpirit.Clown)
            {
                spiritAnimator.Play("clown", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Spear)
            {
                spiritAnimator.Play("spear", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Duff)
            {
                spiritAnimator.Play("duff", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Robot)
            {
                spiritAnimator.Play("robot", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Girl)
            {
                spiritAnimator.Play("girl", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Ninja)
            {
                spiritAnimator.Play("ninja", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Flip)
            {
                spiritAnimator.Play("flip", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Wolf)
            {
                spiritAnimator.Play("wolf", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Karate)
            {
                spiritAnimator.Play("karate", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Splits)
            {
                spiritAnimator.Play("splits", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Troll)
            {
                spiritAnimator.Play("troll", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else if (player.spirit == EnumSpirit.Woman)
            {
                spiritAnimator.Play("woman", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }
            else
            {
                spiritAnimator.Play("knee", 0, Mathf.Lerp(0f, 0.08333333333333333f, time));
            }

            player.animator.SetFloat("Attack", attack);
            // DuxRyu is scrubbed over its whole length in step with the dash, so the player's
            // attack pose completes on the frame of arrival.
            player.animator.Play("DuxRyu", 0, Mathf.Lerp(0f, 1f, time));

            yield return null;
        }
        while (time < 1f);

        AudioManager.audioManager.Play("power");
        AudioManager.audioManager.Play("bone", 0.5f);
        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);

		// The noCameraShake option skips the shake; otherwise its direction follows which side of
		// the enemy the player ended on.
		if (GameControl.control.optionSettings.noCameraShake == false)
		{
			if (player.actor.transform.position.x < enemy.actor.transform.position.x)
			{
				setAnimator.Play("Camera Shake HL", 1, 0f);
			}
			else
			{
				setAnimator.Play("Camera Shake HR", 1, 0f);
			}
		}

        // Weapon-type targets get weaponReaction set to Block before DieStart, and the blood
        // emitter below is created only for non-weapon targets.
        if (enemy.script.isWeapon == true) {
            enemy.script.weaponReaction = EnumWeaponReaction.Block;
        }

        // Range(16, 23) excludes 23, so forceDeath is one of the EnumDeath values 16 to 22, set
        // just before DieStart.
        forceDeath = (EnumDeath)UnityEngine.Random.Range(16, 23);

        // The target dies toward the left when the player faces left and toward the right
        // otherwise.
        if (player.transformRotateTarget > 90f) {
            enemy.script.DieStart(EnumSide.Left, 0f, false);
        } else {
            enemy.script.DieStart(EnumSide.Right, 0f, false);
        }

        SetSlowTime(0f, 0.01f, 0.25f, 0.5f, 0.25f, false);

        if (enemy.script.isWeapon == false) {
            CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);
        }

        // time is still 1 here, so this loop replays the last DuxRyu frame every frame, holding
        // the pose until slowTime.stage reaches 3.
        do
        {
            player.animator.Play("DuxRyu", 0, Mathf.Lerp(0f, 1f, time));
            yield return null;
        }
        while (slowTime.stage < 3);

        // In throw mode the player goes back to a throw-ready pose, the B variant when the
        // throwing weapon's martial art name contains "Throw", and action becomes ThrowReady;
        // otherwise the Special To Throw Ready flag is cleared.
        if (player.animator.GetBool("Throw Mode") == true) {
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw") == true) {
                player.animator.Play("throw ready B", 0, 0f);
            } else {
                player.animator.Play("throw ready", 0, 0f);
            }

            player.action = EnumCharacterAction.ThrowReady;

        } else {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // Both miss-forgive timers are set to 1 after the strike.
        player.missForgiveLeftTimer = 1f;
        player.missForgiveRightTimer = 1f;

        GameControl.control.SetAchievements(EnumAchievementType.SpiritAttack);

        SpecialEnd();
    }

    /// <summary>
    /// One spawned object, chosen by spiritMulti, charges alongside the player through a run of
    /// targets on one side, killing each in turn. The direction found on the first target is kept
    /// in PlayGlobal.trainRightToLeft and drives the search side, facing and movement for the rest
    /// of the chain. After the last kill the object keeps moving for 2 seconds, SpecialEnd runs,
    /// and the object is destroyed 3 seconds later.
    /// </summary>
    IEnumerator SpecialSpiritMulti(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialSpiritMulti, EnumAttackType.Normal);

        // summonSpiritMulti is cleared as soon as the special starts.
        summonSpiritMulti = false;

        if (player.scriptWeaponDropRight != null) {
            StickWeaponInGround();
        }

        bool spiritCreated = false;
        GameObject objectSpirit = null;

        EnemyList nextEnemy;

        do
        {
            EnemyList enemy;

            if (suppliedEnemy > -1)
            {
                // Only the first pass can use suppliedEnemy, since it is set to -1 after each
                // kill; the direction comes from which side the enemy stands on, and both
                // characters are snapped to their facing rotations at once.
                enemy = enemyList[suppliedEnemy];

                if (enemy.actor.transform.position.x < player.actor.transform.position.x)
                {
                    PlayGlobal.trainRightToLeft = true;

                    player.transformRotateTarget = 180f;
                    enemy.script.transformRotateTarget = 0f;
                }
                else
                {
                    PlayGlobal.trainRightToLeft = false;

                    player.transformRotateTarget = 0f;
                    enemy.script.transformRotateTarget = 180f;
                }
                
                player.transformRotate.rotation = Quaternion.Euler(0f, player.transformRotateTarget, 0f);
                enemy.script.transformRotate.rotation = Quaternion.Euler(0f, enemy.script.transformRotateTarget, 0f);
            }
            else
            {
                // Later passes, and a first pass with no supplied index, search only on the side
                // given by trainRightToLeft.
                if (PlayGlobal.trainRightToLeft == true)
                {
                    enemy = SpecialFindEnemyTarget(EnumSide.Left, true);
                }
                else
                {
                    enemy = SpecialFindEnemyTarget(EnumSide.Right, true);
                }
            }
            
            // A null target ends the coroutine without SpecialEnd; on the first pass this happens
            // before any object has been spawned.
            if (enemy == null) 
            {
                lockControls = false;
                specialType = EnumSpecialType.NotActive;
                yield break;
            }
            
            if (enemy.script.isBrawler == true)
            {
                BrawlEnd();
            }
            if (enemy.script.isThrower == true)
            {
                enemy.script.StopAllCoroutines();
            }

            enemy.script.transformBox.gameObject.SetActive(false);
            ClearEnemies(enemy.actor, 0f, true);
            
            SpecialFaceEachOther(enemy, false);

            if (PlayGlobal.trainRightToLeft) {
                player.spiritRotation.localEulerAngles = new Vector3(0f, 180f, 0f);
            } else {
                player.spiritRotation.localEulerAngles = Vector3.zero;
            }

            SetZLayer(enemy.script, "enemy back");

            // The object is spawned only on the first pass; level 2 forces spiritMulti to 0 and
            // level 16 forces it to 1, other levels use its current value, with 2 selecting the
            // truck and any other value the robot.
            if (spiritCreated == false)
            {
                spiritCreated = true;

				if (level == 2)
				{
					spiritMulti = 0f;
				}

				if (level == 16)
				{
					spiritMulti = 1f;
				}

				if (spiritMulti == 0f)
                {
                    // The object appears 7 units past the camera's x on the side it comes from,
                    // rotated 180 degrees when travelling right to left.
                    if (PlayGlobal.trainRightToLeft == true) {
                        objectSpirit = Instantiate(prefabTrain, new Vector3(MainCamera.transform.position.x + 7f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
                    } else {
                        objectSpirit = Instantiate(prefabTrain, new Vector3(MainCamera.transform.position.x - 7f, 0f, 0f), Quaternion.identity);
                    }

                    AudioManager.audioManager.Play("train (hell)");
                }
                else if (spiritMulti == 1f)
                {
                    if (PlayGlobal.trainRightToLeft == true) {
                        objectSpirit = Instantiate(prefabBull, new Vector3(MainCamera.transform.position.x + 7f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
                    } else {
                        objectSpirit = Instantiate(prefabBull, new Vector3(MainCamera.transform.position.x - 7f, 0f, 0f), Quaternion.identity);
                    }
                    
                    AudioManager.audioManager.Play("bull (impact)");
                    AudioManager.audioManager.Play("bull (stampede)");
                }
                else if (spiritMulti == 2f)
                {
                    if (PlayGlobal.trainRightToLeft == true) {
                        objectSpirit = Instantiate(prefabTruck, new Vector3(MainCamera.transform.position.x + 7f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
                    } else {
                        objectSpirit = Instantiate(prefabTruck, new Vector3(MainCamera.transform.position.x - 7f, 0f, 0f), Quaternion.identity);
                    }
                    
                    AudioManager.audioManager.Play("truck (impact)");
                }
                else
                {
                    if (PlayGlobal.trainRightToLeft == true) {
                        objectSpirit = Instantiate(prefabRobot, new Vector3(MainCamera.transform.position.x + 7f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
                    } else {
                        objectSpirit = Instantiate(prefabRobot, new Vector3(MainCamera.transform.position.x - 7f, 0f, 0f), Quaternion.identity);
                    }
                    
                    AudioManager.audioManager.Play("robot (impact)");
                }
            }
            
            float time = 0f;
            float playerStartX = player.actor.transform.position.x;
            float attack = UnityEngine.Random.Range(0, 100);
            // spiritStartX is read again on every pass, so the object continues from where the
            // previous pass left it.
            float spiritStartX = objectSpirit.transform.position.x;
            float playerEndX;
            float spiritEndX;

            // The player stops 0.6 units from the enemy and the object 1 unit further along:
            // moving right to left with the enemy at x 10, playerEndX is 10.6 and spiritEndX is
            // 9.6, just past the enemy.
            if (PlayGlobal.trainRightToLeft) {
                playerEndX = enemy.actor.transform.position.x + 0.6f;
                spiritEndX = playerEndX - 1f;
            } else {
                playerEndX = enemy.actor.transform.position.x - 0.6f;
                spiritEndX = playerEndX + 1f;
            }

            do
            {
                time += (Time.deltaTime * 10f);

                if (time > 1f) {
                    time = 1f;
                }
                
                player.actor.transform.position = new Vector3((Mathf.Lerp(playerStartX, playerEndX, time)), player.actor.transform.position.y, player.actor.transform.position.z);
                // The object's x is lerped in step with the player while its y and z stay at 0.
                objectSpirit.transform.position = new Vector3((Mathf.Lerp(spiritStartX, spiritEndX, time)), 0f, 0f);

                player.animator.SetFloat("Attack", attack);
                player.animator.Play("DuxRyu", 0, Mathf.Lerp(0f, 1f, time));

                yield return null;
            }
            while (time < 1f);

            AudioManager.audioManager.Play("power");
            AudioManager.audioManager.Play("bone", 0.5f);
            AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);
            
			if (GameControl.control.optionSettings.noCameraShake == false)
			{
				if (player.actor.transform.position.x < enemy.actor.transform.position.x)
				{
					setAnimator.Play("Camera Shake HL", 1, 0f);
				}
				else
				{
					setAnimator.Play("Camera Shake HR", 1, 0f);
				}
			}

            if (enemy.script.isWeapon == true) {
                enemy.script.weaponReaction = EnumWeaponReaction.Block;
            }

            forceDeath = (EnumDeath)UnityEngine.Random.Range(16, 23);

            if (PlayGlobal.trainRightToLeft) {
                enemy.script.DieStart(EnumSide.Left, 0f, false);
            } else {
                enemy.script.DieStart(EnumSide.Right, 0f, false);
            }

            suppliedEnemy = -1;

            // The next target is looked up before slow motion starts, so the pause can differ for
            // a chained kill.
            if (PlayGlobal.trainRightToLeft == true)
            {
                nextEnemy = SpecialFindEnemyTarget(EnumSide.Left, true);
            }
            else
            {
                nextEnemy = SpecialFindEnemyTarget(EnumSide.Right, true);
            }
            
            // The fourth slow-time value is 0.5 after the final kill and 0.1 when another target
            // follows, so chained kills are paced differently from the last one.
            if (nextEnemy == null) {
                SetSlowTime(0f, 0.01f, 0.25f, 0.5f, 0.25f, false);
            } else {
                SetSlowTime(0f, 0.01f, 0.25f, 0.1f, 0.25f, false);
            }

            if (enemy.script.isWeapon == false) {
                CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);
            }

            do
            {
                player.animator.Play("DuxRyu", 0, Mathf.Lerp(0f, 1f, time));
                yield return null;
            }
            while (slowTime.stage < 3);

            // EndClear is called only between chained kills, never after the last one.
            if (nextEnemy != null)
            {
                EndClear();
            }
        }
        while (nextEnemy != null);

        // trainWrap is raised for the first second of the 2-second run-off and lowered once timer
        // drops below 1, when the pass sound plays for spiritMulti 0 and 2 only.
        float timer = 2f;
        bool zoomOut = false;
        PlayGlobal.trainWrap = true;

        do
        {
            timer -= Time.deltaTime;

            if ((timer < 1f) && (PlayGlobal.trainWrap))
            {
                PlayGlobal.trainWrap = false;

                if (spiritMulti == 0f)
                {
                    AudioManager.audioManager.Play("train (pass)");
                }

                if (spiritMulti == 2f)
                {
                    AudioManager.audioManager.Play("truck (pass)");
                }
            }

            // Speeds are world units per second: 50 for 0, 35 for 1, 42.5 for any other value, so
            // truck and robot share a speed; at 50 the object covers 100 units over the 2 seconds.
            if (spiritMulti == 0f)
            {
                if (PlayGlobal.trainRightToLeft == true)
                {
                    objectSpirit.transform.Translate(Vector3.left * Time.deltaTime * 50f, Space.World);
                }
                else
                {
                    objectSpirit.transform.Translate(Vector3.right * Time.deltaTime * 50f, Space.World);
                }
            }
            else if (spiritMulti == 1f)
            {
                if (PlayGlobal.trainRightToLeft == true)
                {
                    objectSpirit.transform.Translate(Vector3.left * Time.deltaTime * 35f, Space.World);
                }
                else
                {
                    objectSpirit.transform.Translate(Vector3.right * Time.deltaTime * 35f, Space.World);
                }
            }
            else
            {
                if (PlayGlobal.trainRightToLeft == true)
                {
                    objectSpirit.transform.Translate(Vector3.left * Time.deltaTime * 42.5f, Space.World);
                }
                else
                {
                    objectSpirit.transform.Translate(Vector3.right * Time.deltaTime * 42.5f, Space.World);
                }
            }

            // Once the round is over the camera zooms to size 2 during a brawl and 3.6 otherwise;
            // zoomOut is shared with the later loop, so this happens at most once per special.
            if ((roundOver == true) && (zoomOut == false)) {
                zoomOut = true;
                if (brawl.active) {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0f);
                } else {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0f);
                }
            }

            yield return null;
        }
        while (timer > 0f);

        // In throw mode the player returns to the matching throw-ready pose and action becomes
        // ThrowReady.
        if (player.animator.GetBool("Throw Mode") == true) {

            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw") == true) {
                player.animator.Play("throw ready B", 0, 0f);
            } else {
                player.animator.Play("throw ready", 0, 0f);
            }

            player.action = EnumCharacterAction.ThrowReady;
        }

        // SpecialEnd is called before the 3-second wait, so the spawned object and the zoom check
        // stay alive after the special ends, and Destroy removes the object only at the end.
        SpecialEnd();

        timer = 3f;
        do
        {
            timer -= Time.deltaTime;

            if ((roundOver == true) && (zoomOut == false)) {
                zoomOut = true;
                if (brawl.active) {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0f);
                } else {
                    scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f, 0f);
                }
            }

            yield return null;
        }
        while (timer > 0f);

        Destroy(objectSpirit);
    }

    /// <summary>
    /// Strikes one target in two stages. The first stage stops the player 1.5 units away while the
    /// attack animation plays up to a fifth of its hit point. Slow time then starts, and the second
    /// stage closes to 0.6 units and plays the rest up to hitPercent, where the hit lands. The move
    /// and its attack stats come from the player's style, and the pre-hit particle object rides the
    /// contact point until half a second after the hit.
    /// </summary>
    IEnumerator SpecialPreHit(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialPreHit, EnumAttackType.Normal);
		
        EnemyList enemy;
        
        // FIND TARGET
        if (suppliedEnemy > -1) {
            enemy = enemyList[suppliedEnemy];
        } else {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }

        // TARGET NOT FOUND

        if (enemy == null) 
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        // SPECIAL EVENTS

        if (enemy.script.isBrawler == true)
        {
            BrawlEnd();
        }

        if (enemy.script.isThrower == true)
        {
            enemy.script.StopAllCoroutines();
        }
        
        enemy.script.transformBox.gameObject.SetActive(false);
        ClearEnemies(enemy.actor, 0f, true);
        
        SpecialFaceEachOther(enemy, false);

        SetZLayer(enemy.script, "enemy back");

        // The miss sound uses specificMartialArtStyle, and hiyaOpen stays true through both
        // approach stages until the hit clears it.
        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss);
        AudioManager.audioManager.Play("delayed strike");

        PlayGlobal.hiyaOpen = true;

        // The move number from FindStyleMoves sets the Attack parameter and, joined with the style
        // name, selects stats named like "style 2"; the first match is applied and the search
        // stops. If nothing matches, player.attackStats keeps its earlier values, and hitPercent
        // below comes from them.
        player.attackNumber = FindStyleMoves(player.martialArtStyle, null);
        player.animator.SetFloat("Attack", player.attackNumber);
        player.attackAnimationName = player.martialArtStyle.ToString();

        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++)
        {
            if (scriptPlayStats.attackStats[a].name == player.martialArtStyle + " " + player.attackNumber)
            {
                PlayerAssignAttackStats(a);
                break;
            }
        }

        // The pre-hit object is enabled, parented to the contact point and zeroed locally so it
        // follows that point as the player moves.
        gameobjectPreHit.SetActive(true);
        gameobjectPreHit.transform.parent = player.transformContactPoint;
        gameobjectPreHit.transform.localPosition = Vector3.zero;

        ParticleSystem.MainModule particleMain = scriptPreHit.system1.main;
        ParticleSystem.EmissionModule particleEmission = scriptPreHit.system1.emission;

        // Both particle systems get the same start color, RGB 255, 69, 30 scaled to the 0 to 1
        // range; only system1's emission module is kept, and its rate is zeroed at the hit.
        particleMain.startColor = new Color(255f / 255f, 69f / 255f, 30f / 255f);
        particleMain = scriptPreHit.system2.main;
        particleMain.startColor = new Color(255f / 255f, 69f / 255f, 30f / 255f);

        float time = 0f;
        float startX = player.actor.transform.position.x;
        float endX;

        if (player.transformRotateTarget > 90f) {
            endX = enemy.actor.transform.position.x + 1.5f;
        } else {
            endX = enemy.actor.transform.position.x - 1.5f;
        }

        do
        {
            // Each stage advances time by five times the frame time, about 0.2 seconds. With
            // hitPercent 0.5, the first stage scrubs 0 to 0.1 and the second 0.1 to 0.5.
            time += (Time.deltaTime * 5f);

            if (time > 1f) {
                time = 1f;
            }

            player.actor.transform.position = new Vector3((Mathf.Lerp(startX, endX, time)), player.actor.transform.position.y, player.actor.transform.position.z);

            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, 0.2f * player.attackStats.hitPercent, time));

            yield return null;
        }
        while (time < 1f);

        // Slow time starts between the stages, and the second stage measures from wherever the
        // first one left the player.
        SetSlowTime(0f, 0.025f, 0f, 0.5f, 0f);

        time = 0f;
        startX = player.actor.transform.position.x;

        if (player.transformRotateTarget > 90f) {
            endX = enemy.actor.transform.position.x + 0.6f;
        } else {
            endX = enemy.actor.transform.position.x - 0.6f;
        }

        do
        {
            time += (Time.deltaTime * 5f);

            if (time > 1f) {
                time = 1f;
            }

            player.actor.transform.position = new Vector3((Mathf.Lerp(startX, endX, time)), player.actor.transform.position.y, player.actor.transform.position.z);

            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0.2f * player.attackStats.hitPercent, player.attackStats.hitPercent, time));

            yield return null;
        }
        while (time < 1f);

        PlayGlobal.hiyaOpen = false;
        particleEmission.rateOverTime = 0f;
        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit);
        AudioManager.audioManager.Play("yell");
        AudioManager.audioManager.Play("power");
        // On the hit, the orange impact follows the player's attack, and forceDeath is chosen from
        // 16 to 22 just before DieStart.
        CreateImpact(EnumImpactName.OrangeHit, EnumImpactAction.FollowPlayerAttack, null, 360f);

        forceDeath = (EnumDeath)UnityEngine.Random.Range(16, 23);
		
		if (player.transformRotateTarget > 90f) {
			enemy.script.DieStart(EnumSide.Left, 0f, false);
		} else {
			enemy.script.DieStart(EnumSide.Right, 0f, false);
		}
		
		SetSlowTime(0f, 0.005f, 0.1f, 0.2f, 0.5f, false);
		
		SpecialScreenShake(true);
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);
		
		// After the hit the coroutine waits half a second before hiding the pre-hit object.
		yield return new WaitForSeconds(0.5f);
		
		gameobjectPreHit.SetActive(false);

        if (player.animator.GetBool("Throw Mode") == true) {
            
            // In throw mode the final attack frame is held until the attached throwing weapon's
            // transferTime reaches 0, then the matching throw-ready pose is played; otherwise the
            // Special To Throw Ready flag is cleared.
            do
            {
                player.animator.Play(player.attackAnimationName, 0, 1f);
                yield return null;
            }
            while (throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0f);

            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw") == true) {
                player.animator.Play("throw ready B", 0, 0f);
            } else {
                player.animator.Play("throw ready", 0, 0f);
            }

            player.action = EnumCharacterAction.ThrowReady;

        } else {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        SpecialEnd();
    }
}
