/*
 * Runs four finishing-move coroutines and a chainsaw struggle minigame for the player against one
 * enemy, plus a helper that flashes a struggle bar. Each coroutine takes the enemy from enemyList
 * by a supplied index or from SpecialFindEnemyTarget. If no enemy is found, it unlocks controls
 * and exits. Otherwise it ends the enemy's brawl or throwing routines, turns both fighters to face
 * each other and slides the player to a fixed offset beside the enemy while scrubbing the attack
 * clip. The combos then kill the enemy at a fixed point of the player's animation. The chainsaw
 * battle instead runs a rapid-press loop in which a growing force pushes a shared struggle value
 * toward 1 and presses pull it toward 0. Every path past target selection ends by setting the
 * throw-ready animation state and calling SpecialEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
	// ------------------------------------------------------------------------------


	private IEnumerator SpecialCombo12(int suppliedEnemy)
	{
		// SpecialStart runs first, so the early exit below must undo lockControls and specialType
		// by hand; it returns without calling SpecialEnd.
		SpecialStart(EnumSpecialType.SpecialCombo12, EnumAttackType.Normal);
		LimbTrailsEnable();

		EnemyList enemy;
		// A non-negative suppliedEnemy is used as an index into enemyList with no range check, so
		// callers must pass a valid slot or -1 to search for a target.
		if (suppliedEnemy > -1) {
			enemy = enemyList[suppliedEnemy];
		} else {
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}
		if (enemy == null) {
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

        // A brawl is ended and a thrower's coroutines are stopped so the enemy runs none of its
        // own attack logic while the special holds it; its transformBox object is disabled for the
        // same stretch.
        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor, 0, true);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		// The stop point sits 0.6 units on the side given by the player's rotate target. For
		// example, an enemy at x = 3 with a target of 180 gives endX = 3.6; a target of 0 gives
		// 2.4.
		if (player.transformRotateTarget > 90) {
			endX = enemy.actor.transform.position.x + 0.6f;
		} else {
			endX = enemy.actor.transform.position.x - 0.6f;
		}

		do
		{
			// With time advancing at five times deltaTime, the approach takes about 0.2 seconds,
			// roughly 12 frames at 60 fps. The clamp to 1 makes the final frame land exactly on
			// endX and the clip point, and it ends the loop.
			time += Time.deltaTime * 5;
			if (time > 1) time = 1;
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The clip is scrubbed by hand from 0 to 0.3636 while the player slides, so the swing
			// lines up with the distance covered.
			player.animator.Play("Combo 12", 0, Mathf.Lerp(0, 0.363636363f, time));
			yield return null;
		} while (time < 1);
		// The clip is set again at exactly the split point, so normal playback resumes from the
		// moment the enemy's reaction starts.
		player.animator.Play("Combo 12", 0, 0.363636363f);

		enemy.script.animator.Play("Combo 12 (react)", 0, 0);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true);

		// The loop waits on the player's animatorInfo normalized time, checked once per frame,
		// until the clip passes 0.7272; only then is the enemy killed.
		do
		{
			yield return null;
		} while (player.animatorInfo.normalizedTime < 0.727272727f);

		// The death type is chosen before DieStart is called, and the side passed follows the
		// player's rotate target, the same test that set endX.
		forceDeath = EnumDeath.FlipBack;
		if (player.transformRotateTarget > 90) {
			enemy.script.DieStart(EnumSide.Left, 10);
		} else {
			enemy.script.DieStart(EnumSide.Right, 10);
		}

		// The clip is snapped to 0.7272 so that it continues from the kill point however far the
		// frame overshot it.
		player.animator.Play("Combo 12", 0, 0.727272727f);
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f);
		SpecialScreenShake(true);

		// In throw mode, a thrown weapon whose martialArt name contains "Throw" gets the B variant
		// of throw ready, and the player action becomes ThrowReady. Otherwise the "Special To
		// Throw Ready" flag is cleared.
		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
				player.animator.Play("throw ready B", 0, 0);
			} else {
				player.animator.Play("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} else {
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();
		SpecialEnd();
	}



	private IEnumerator SpecialCombo13(int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo12, EnumAttackType.Normal);
		// Unlike Combo 12, a weapon the player holds in scriptWeaponDropRight is stuck in the
		// ground before the move starts.
		if (player.scriptWeaponDropRight != null) StickWeaponInGround();
		LimbTrailsEnable();

		EnemyList enemy;
		if (suppliedEnemy > -1) {
			enemy = enemyList[suppliedEnemy];
		} else {
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}
		if (enemy == null) {
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor, 0, true);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy back");
        
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) {
			endX = enemy.actor.transform.position.x + 0.6f;
		} else {
			endX = enemy.actor.transform.position.x - 0.6f;
		}

		do
		{
			time += Time.deltaTime * 5;
			if (time > 1) time = 1;
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo 13", 0, Mathf.Lerp(0, 0.363636363f, time));
			yield return null;
		} while (time < 1);
		player.animator.Play("Combo 13", 0, 0.363636363f);

		enemy.script.animator.Play("Combo 13 (react)", 0, 0);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true);

		// The wait point is 0.5454 of the player's clip, earlier than the 0.7272 used by Combo 12,
		// and the death type is FallBack.
		do
		{
			yield return null;
		} while (player.animatorInfo.normalizedTime < 0.545454545f);

		forceDeath = EnumDeath.FallBack;
		if (player.transformRotateTarget > 90) {
			enemy.script.DieStart(EnumSide.Left, 10);
		} else {
			enemy.script.DieStart(EnumSide.Right, 10);
		}

		player.animator.Play("Combo 13", 0, 0.545454545f);
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f);
		SpecialScreenShake(true);

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
				player.animator.Play("throw ready B", 0, 0);
			} else {
				player.animator.Play("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} else {
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();
		SpecialEnd();
	}



    private IEnumerator SpecialCombo14(int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo14, EnumAttackType.Normal);
		LimbTrailsEnable();

		EnemyList enemy;
		if (suppliedEnemy > -1) {
			enemy = enemyList[suppliedEnemy];
		} else {
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}
		if (enemy == null) {
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor, 0, true);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy back");
        
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90f) {
			endX = enemy.actor.transform.position.x + 0.6f;
		} else {
			endX = enemy.actor.transform.position.x - 0.6f;
		}

		do
		{
			time += Time.deltaTime * 5;
			if (time > 1) time = 1;
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The approach scrubs up to 0.4615, and the enemy dies as soon as the slide ends. No
			// reaction clip, blood or wait follows.
			player.animator.Play("Combo 14", 0, Mathf.Lerp(0, 0.461538471f, time));
			yield return null;
		} while (time < 1);
		player.animator.Play("Combo 14", 0, 0.461538471f);

		forceDeath = EnumDeath.Sit;
		if (player.transformRotateTarget > 90) {
			enemy.script.DieStart(EnumSide.Left, 10);
		} else {
			enemy.script.DieStart(EnumSide.Right, 10);
		}

		player.animator.Play("Combo 14", 0, 0.461538471f);
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f);
		SpecialScreenShake(true);

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
				player.animator.Play("throw ready B", 0, 0);
			} else {
				player.animator.Play("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} else {
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();
		SpecialEnd();
	}



	private IEnumerator SpecialCombo15(int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo15, EnumAttackType.Normal);
		if (player.scriptWeaponDropRight != null) StickWeaponInGround();
		LimbTrailsEnable();

		EnemyList enemy;
		if (suppliedEnemy > -1) {
			enemy = enemyList[suppliedEnemy];
		} else {
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}
		if (enemy == null) {
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor, 0, true);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) {
			// The stop offset is 0.8 units instead of 0.6, and time advances at ten times
			// deltaTime, so this approach takes about 0.1 seconds.
			endX = enemy.actor.transform.position.x + 0.8f;
		} else {
			endX = enemy.actor.transform.position.x - 0.8f;
		}

		do
		{
			time += Time.deltaTime * 10;
			if (time > 1) time = 1;
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo 15", 0, Mathf.Lerp(0, 0.333333333f, time));
			yield return null;
		} while (time < 1);
		player.animator.Play("Combo 15", 0, 0.333333333f);

		enemy.script.animator.Play("Combo 15 (react)", 0, 0);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true);

		do
		{
			yield return null;
		} while (player.animatorInfo.normalizedTime < 0.7f);

		forceDeath = EnumDeath.Stun;
		// The side test here is "below 90". A rotate target under 90 sends Left, and 90 or more
		// sends Right.
		if (player.transformRotateTarget < 90) {
			enemy.script.DieStart(EnumSide.Left, 10);
		} else {
			enemy.script.DieStart(EnumSide.Right, 10);
		}

		player.animator.Play("Combo 15", 0, 0.7f);
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f);
		SpecialScreenShake(true);

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
				player.animator.Play("throw ready B", 0, 0);
			} else {
				player.animator.Play("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} else {
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();
		SpecialEnd();
	}



    /// <summary>
    /// The bar flashes until it is stopped by name with StopCoroutine("SpecialFlashBar"). That stop
    /// works only because the coroutine is started with its string name.
    /// </summary>
    private IEnumerator SpecialFlashBar(bool left)
    {
        bool flashOn = false;
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            // The on/off flag flips every 0.05 seconds, which is about ten toggles, or five
            // blinks, per second.
            if (timer > 0.05f) {
                flashOn = !flashOn;
                timer = 0;
            }
            if (flashOn == false) {
                if (left == true) {
                    // Dividing a Unity Color by 2 halves all four channels, so the dim state is
                    // also half transparent: blue becomes (0, 0, 0.5, 0.5).
                    scriptBar.spriteRendererBarLeft.color = Color.blue / 2f;
                } else {
                    scriptBar.spriteRendererBarRite.color = Color.red / 2f;
                }
            } else {
                 if (left == true) {
                    scriptBar.spriteRendererBarLeft.color = Color.blue;
                } else {
                    scriptBar.spriteRendererBarRite.color = Color.red;
                }
            }
            // The bar that is not flashing is set to black on every frame.
            if (left == true) {
                scriptBar.spriteRendererBarRite.color = Color.black;
            } else {
                scriptBar.spriteRendererBarLeft.color = Color.black;
            }
            yield return null;
        }
    }



    private IEnumerator SpecialChainsawBattle(int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialChainsawBattle, EnumAttackType.Normal);
		// The struggle UI object is shown before target selection. The early exit below returns
		// without hiding it again.
		gameobjectStruggle.SetActive(true);

		EnemyList enemy;
		if (suppliedEnemy > -1) {
			enemy = enemyList[suppliedEnemy];
        } else {
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }
		if (enemy == null) {
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

        if (enemy.script.isBrawler) BrawlEnd();
        if (enemy.script.isThrower) enemy.script.StopAllCoroutines();
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor, 5);
		SpecialFaceEachOther(enemy, false);
		// The enemy is marked as having had a special struggle.
		enemy.script.hadASpecialStruggle = true;

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) {
			endX = enemy.actor.transform.position.x + 0.6f;
		} else {
			endX = enemy.actor.transform.position.x - 0.6f;
		}

		do
		{
			time += Time.deltaTime * 10;
			if (time > 1) time = 1;
			// While the bodies close in over about 0.1 seconds, both transformRotate offsets
			// spread apart, by 1.3 for the player and 0.7 the other way for the enemy. The
			// chainsaw lunge later pulls them back.
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			if (player.transformRotateTarget > 90) {
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, 1.3f, time), 0.7212f, 0);
				enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, -0.7f, time), 0.7212f, 0);
			} else {
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, -1.3f, time), 0.7212f, 0);
				enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, 0.7f, time), 0.7212f, 0);
			}

			yield return null;
		} while (time < 1);

		AudioManager.audioManager.Play("weapon chainsaw");
		EnumMartialArt originalWeapon = player.specificMartialArtStyle;
		// The player's style is stored so it can be restored after the fight. A Prop style is
		// stored as DuxRyu instead.
		if (originalWeapon == EnumMartialArt.Prop) originalWeapon = EnumMartialArt.DuxRyu;
		player.martialArtStyleTarget = EnumMartialArt.Chainsaw;
		momentBanner.dontDisplay = true;
		enemy.script.martialArtStyleTarget = EnumMartialArt.Chainsaw;
		player.animator.Play("Chainsaw Shake", 1, 0);
		enemy.script.animator.Play("Chainsaw Shake", 1, 0);

		// The time here is not clamped, and frame 0 of Chainsaw Approach is replayed each frame.
		// Both fighters hold that pose for about a third of a second.
		time = 0;
		do
		{
			time += Time.deltaTime * 3;
			player.animator.Play("Chainsaw Approach", 0, 0);
			enemy.script.animator.Play("Chainsaw Approach", 0, 0);
			yield return null;
		} while (time < 1);

		AudioManager.audioManager.Hit(EnumMartialArt.Chainsaw, EnumMartialArt.GetHit);
		AudioManager.audioManager.Play("chainsaw run", 1, true);
		// The looping run sound's source is read right after Play, before any other Play call can
		// replace recentlyChosenAudioSource, so it can be stopped when the fight ends.
		AudioSource sourceRun = AudioManager.audioManager.recentlyChosenAudioSource;

		time = 0;
		float startPlayer = player.transformRotate.localPosition.x;
		float startEnemy = enemy.script.transformRotate.localPosition.x;
		scriptCamera.Zoom(MainCamera.orthographicSize, 2);

		do
		{
			time += Time.deltaTime * 5;
			if (time > 1) time = 1;

			if (player.transformRotateTarget > 90) {
				// Over about 0.2 seconds, the player's rotate offset returns to 0 and the enemy's
				// moves to ±0.6, while both approach clips are scrubbed from 0 to 1, so the blades
				// meet at the end.
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(startPlayer, 0, time), 0.7212f, 0);
				enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(startEnemy, 0.6f, time), 0.7212f, 0);
			} else {
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(startPlayer, 0, time), 0.7212f, 0);
				enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(startEnemy, -0.6f, time), 0.7212f, 0);
			}

			player.animator.Play("Chainsaw Approach", 0, Mathf.Lerp(0, 1, time));
			enemy.script.animator.Play("Chainsaw Approach", 0, Mathf.Lerp(0, 1, time));
			yield return null;
		} while (time < 1);

		if (GameControl.control.optionSettings.noCameraShake == false) {
			if (player.transformRotateTarget > 90) {
				setAnimator.Play("Camera Shake HL", 1, 0);
			} else {
				setAnimator.Play("Camera Shake HL", 1, 0);
			}
		}
		gameobjectChainsawSparks.SetActive(true);
		// Both weapons' transformTip2 points are moved to a local height of 1. The sparks are
		// placed midway between these two points on every frame of the fight.
		player.scriptWeaponDropRight.transformTip2.transform.localPosition = new Vector3(0, 1, 0);
		enemy.script.scriptWeaponDropRight.transformTip2.transform.localPosition = new Vector3(0, 1, 0);

		AudioManager.audioManager.Play("chainsaw battle tension");
		AudioSource sourceTension = AudioManager.audioManager.recentlyChosenAudioSource;
		AudioManager.audioManager.Play("heartbeat", 1, true);
		AudioSource sourceHeartbeat = AudioManager.audioManager.recentlyChosenAudioSource;
		scriptUIPlay.gameobjectTutorial.SetActive(true);
		// The tutorial prompt points toward the side the enemy stands on and shows the platform's
		// button on animator layer 1. Platforms other than PC, PS4 and Switch fall through to the
		// last glyph.
		if (enemy.actor.transform.position.x > player.actor.transform.position.x) {
			scriptUIPlay.animatorTutorial.Play("button rapid right", 0, 0);
			if (GameControl.control.inputInControl == EnumPlatform.PC) {
				scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0);
			} else if (GameControl.control.inputInControl == EnumPlatform.PS4) {
				scriptUIPlay.animatorTutorial.Play("o", 1, 0);
			} else if (GameControl.control.inputInControl == EnumPlatform.Switch) {
				scriptUIPlay.animatorTutorial.Play("a", 1, 0);
			} else {
				scriptUIPlay.animatorTutorial.Play("b", 1, 0);
			}
		} else {
			scriptUIPlay.animatorTutorial.Play("button rapid left", 0, 0);
			if (GameControl.control.inputInControl == EnumPlatform.PC) {
				scriptUIPlay.animatorTutorial.Play("mouse left", 1, 0);
			} else if (GameControl.control.inputInControl == EnumPlatform.PS4) {
				scriptUIPlay.animatorTutorial.Play("s", 1, 0);
			} else if (GameControl.control.inputInControl == EnumPlatform.Switch) {
				scriptUIPlay.animatorTutorial.Play("y", 1, 0);
			} else {
				scriptUIPlay.animatorTutorial.Play("x", 1, 0);
			}
		}

		bool someoneLost = false;
		bool enemyLost = false;
		bool shout = false;
		float force = 0;
		// struggle starts at 0.5 and decides the fight. It reaches 0 if the player presses fast
		// enough, and 1 if the force wins first.
		float struggle = 0.5f;
		float chainsawTimer = 0;
		AudioSource sourceScream = null;

		if (player.transformRotateTarget > 90) {
			StartCoroutine("SpecialFlashBar", true);
		} else {
			StartCoroutine("SpecialFlashBar", false);
		}
		do {

			// Input counts only on the side the player faces: Left when the rotate target is above
			// 90, Right when it is below. With easyStruggles on, holding the button counts instead
			// of single presses. A rotate target of exactly 90 matches neither side.
			if ((GameControl.control.optionSettings.easyStruggles == false && ((player.transformRotateTarget > 90 == true && GameControl.control.IsAttack(EnumSide.Left) == true) || 
				(player.transformRotateTarget < 90 == true && GameControl.control.IsAttack(EnumSide.Right) == true))) 
				|| (GameControl.control.optionSettings.easyStruggles == true && ((player.transformRotateTarget > 90 == true && GameControl.control.IsAttackHold(EnumSide.Left) == true) || 
				(player.transformRotateTarget < 90 == true && GameControl.control.IsAttackHold(EnumSide.Right) == true)))) {

				if (GameControl.control.optionSettings.easyStruggles == false) {
					// Each press removes force/3, times Perlin noise, times a factor that falls
					// from 2 to 1.25 as FindSpeedNoHalt goes from 4 to 9. For example, a speed of
					// 6.5 gives a factor of 1.625; with force 0.6 and noise 0.5, one press removes
					// 0.1625.
					struggle -= (force / 3) * Mathf.PerlinNoise(Time.time, 0) * (Mathf.Lerp(2f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5));
				} else {
					// A held button counts on every frame, so in easy mode the push is scaled by
					// deltaTime * 10, which is about ten presses' worth per second.
					struggle -= (force / 3) * Mathf.PerlinNoise(Time.time, 0f) * (Mathf.Lerp(2f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5)) * Time.deltaTime * 10;
				}

				// The scream plays once, when struggle first drops below 0.25. Its source is kept
				// so it can be cut off when the fight ends.
				if (struggle < 0.25f && shout == false) {
					shout = true;
					AudioManager.audioManager.Play("scream 4");
					sourceScream = AudioManager.audioManager.recentlyChosenAudioSource;
				}

				// If struggle reaches 0, the enemy loses: it dies, and the player's Chainsaw Cut
				// runs under slow time.
				if (struggle <= 0) {
					enemy.script.DieStart(EnumSide.Left, 0, false, true);
					someoneLost = true;
					enemyLost = true;
				}

				if (someoneLost == true) {
					player.animator.Play("Chainsaw Cut", 0, 0);
					SetSlowTime(0, 0.1f, 0.1f, 0.25f, 0.25f);
				}
			}

			// Force grows faster as the time goes on
			struggle += Time.deltaTime * force;
			if (struggle >= 1f) {
				struggle = player.transformRotate.position.x + 5;
				someoneLost = true;
				enemyLost = false;
			}

			// When the player loses, the same restore rule used after a win picks the player's
			// style. The player is thrown back by a curve of one unit away from the enemy's side
			// and takes the hit, and the enemy plays the cut.
			if (someoneLost == true && enemyLost == false) {
				// If they are using the Light Sword or Chainsaw, set the person back to what they were using
				if (roundMod != EnumRoundMod.PowerWeapon || originalWeapon == EnumMartialArt.LightSword || originalWeapon == EnumMartialArt.LightSwordBlue ||
				originalWeapon == EnumMartialArt.LightSwordPurple || originalWeapon == EnumMartialArt.LightSwordRed || originalWeapon == EnumMartialArt.Chainsaw) {
					player.martialArtStyleTarget = originalWeapon;
				} else {
					player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
				}
				player.animator.Play("get hit high " + Random.Range(0,5), 0, 0);
				player.animator.Play("Shake Body Back", 1, 0);
				if (player.transformRotateTarget > 90) {
					setAnimator.Play("Camera Twist Clock", 1, 0);
					SetCurve(EnumCharacterAction.None, player.actor.transform.position.x + 1);
				} else {
					setAnimator.Play("Camera Twist Counter", 1, 0);
					SetCurve(EnumCharacterAction.None, player.actor.transform.position.x - 1);
				}
				Idle();
				PlayerGetHit(enemy.script);
				enemy.script.animator.Play("Chainsaw Cut", 0, 0);
			}

			if (someoneLost == false) {

				// Force gets larger (faster)
				force += Time.deltaTime / scriptPlayStats.minigameStats.struggleTimeFactor;
				
				// Animate slow down, speed is set manually with GUI 'Attack'
				player.animator.SetFloat("Attack", struggle);
				// The two Attack floats are mirrored, struggle for the player and 1 - struggle for
				// the enemy.
				enemy.script.animator.SetFloat("Attack", 1 - struggle);
				player.animator.Play("Chainsaw", 0, 0);
				enemy.script.animator.Play("Chainsaw", 0, 0);

				gameobjectChainsawSparks.transform.position = Vector3.Lerp(player.scriptWeaponDropRight.transformTip2.transform.position,
					enemy.script.scriptWeaponDropRight.transformTip2.transform.position, 0.5f);
			}

			// Chainsaw sound effect
			chainsawTimer -= Time.deltaTime;
			// A clink sound plays at random gaps of 0 to 0.2 seconds.
			if (chainsawTimer < 0) {
				chainsawTimer = UnityEngine.Random.Range(0f, 0.2f);
				AudioManager.audioManager.Play("chainsaw clink");
			}

			StruggleUI(enemy);
			yield return null;
		} while (someoneLost == false);

		// Every looping or long sound source captured during the fight is stopped after a null
		// check, along with the flashing bar, sparks and tutorial.
		StopCoroutine("SpecialFlashBar");
		gameobjectChainsawSparks.SetActive(false);
		scriptUIPlay.gameobjectTutorial.SetActive(false);
		if (sourceRun != null) sourceRun.Stop();
		if (sourceTension != null) sourceTension.Stop();
		if (sourceScream != null) sourceScream.Stop();
		if (sourceHeartbeat != null) sourceHeartbeat.Stop();
		
		if (enemyLost == true) {
			AudioManager.audioManager.Play("yell");
		}

		player.animator.Play("Shake Stop", 1, 0);
		enemy.script.animator.Play("Shake Stop", 1, 0);
		AudioManager.audioManager.Hit(EnumMartialArt.Chainsaw, EnumMartialArt.GetHit);
		scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f);

		// Stop chainsaw animation
		time = 1;
		do
		{
			time -= Time.deltaTime;

			if (player.curveMoveTime > 0) {
                player.curveMoveTime -= Time.deltaTime;
                player.actor.transform.position = new Vector3(Mathf.Lerp(player.curveEnd, player.curveStart, Mathf.Pow(player.curveMoveTime / player.curveMoveTimeMax, scriptPlayStats.curveStats.curvePower)),
                    player.actor.transform.position.y, player.actor.transform.position.z);
            }

			if (enemyLost == true && player.animatorInfo.normalizedTime > 1) {
				player.animator.Play("Chainsaw Cut", 0, 1);
			}

			yield return null;
		} while (time > 0);

		// Restore Chainsaw
		if (enemyLost == true) {
			// The player goes back to the stored style unless the round mod is PowerWeapon and
			// that style is neither a light sword nor the chainsaw; in that case the player gets
			// DuxRyu.
			if (roundMod != EnumRoundMod.PowerWeapon || originalWeapon == EnumMartialArt.LightSword || originalWeapon == EnumMartialArt.LightSwordBlue ||
				originalWeapon == EnumMartialArt.LightSwordPurple || originalWeapon == EnumMartialArt.LightSwordRed || originalWeapon == EnumMartialArt.Chainsaw) {
				player.martialArtStyleTarget = originalWeapon;
			} else {
				player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
			}
			Idle();
		} else {
			// After a loss, the enemy is set to DuxRyu, made a regular enemy, and has its rotate
			// offset slid back to 0 over about 0.2 seconds. Mathf.Lerp clamps its t, so the
			// unclamped time cannot overshoot.
			enemy.script.martialArtStyleTarget = EnumMartialArt.DuxRyu;
			enemy.script.animator.SetBool("Walk To Idle", true);
			Idle(enemy.script);
			TurnBrawlerIntoRegularEnemy(enemy);
			float start = enemy.script.transformRotate.localPosition.x;
			time = 0;
			do
			{
				time += Time.deltaTime * 5;
				enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(start, 0, time), 0.7212f, 0);
				yield return null;
			} while (time < 1);
		}
		Idle();

		// The code waits until the end of the frame before calling DropAndTakeWeapons on the enemy
		// and setting the throw-ready state that the combos also use.
		yield return new WaitForEndOfFrame();
		enemy.script.DropAndTakeWeapons(false);
		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
				player.animator.Play("throw ready B", 0, 0);
			} else {
				player.animator.Play("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} else {
			player.animator.SetBool("Special To Throw Ready", false);
		}

		gameobjectStruggle.SetActive(false);
		SpecialEnd();
	}
}
