/*
 * Runs the player's finishing specials as coroutines. Each one locks onto one enemy, slides the
 * player into range, drives the animations frame by frame and then kills that enemy. Every routine
 * keeps the same order: SpecialStart first, then a target taken from the supplied enemyList index
 * or from SpecialFindEnemyTarget. Next it stops brawler or thrower behaviour, hides the enemy's
 * box, clears other enemies and makes the pair face each other, then runs an approach loop, the
 * kill, a throw-ready restore and finally SpecialEnd. If a routine finds no target it leaves early
 * by resetting lockControls and specialType, because SpecialEnd is never reached. The routines
 * share ScriptMain state such as player, enemyList, forceDeath and the camera, and the combo
 * specials wrap their work in LimbTrailsEnable and LimbTrailsDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class ScriptMain : MonoBehaviour 
{
	/// <summary>
	/// Carries the enemy to the nearest unbroken breakable, hits it there, then turns the enemy
	/// into a ragdoll that is pulled to the player's contact point. A suppliedEnemy of -1 or lower
	/// means pick a target automatically; any other value is used directly as an enemyList index.
	/// </summary>
	IEnumerator SpecialPillarHit (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialPillarHit, EnumAttackType.Grab);

		int prop = -1;
		int breakable = -1;

		// Starting at float.MaxValue guarantees that the first unbroken breakable found replaces
		// the start value.
		float distance = float.MaxValue;

		// Only props whose actor is active and whose stage is Active are scanned, and distance is
		// measured along x alone, so height is ignored. The comparison is strict, so a tie keeps
		// the earlier candidate: with the player at x=2 and breakables at 5 and -1, both are 3
		// away and the first one scanned stays chosen.
		for (int i = 0; i < propList.Count; i++)
		{
			if (propList[i].actor.activeSelf && propList[i].script.stage == EnumPropStage.Active)
			{
				for (int j = 0; j < propList[i].script.scriptBreakable.Length; j++)
				{
					if (!propList[i].script.scriptBreakable[j].broken)
					{
						float distanceToProp = Mathf.Abs(propList[i].script.scriptBreakable[j].transform.position.x - player.actor.transform.position.x);

						if (distanceToProp < distance)
						{
							distance = distanceToProp;

							prop = i;
							breakable = j;
						}
					}
				}
			}
		}

		// No usable breakable means the special cannot run, so control and special state are reset
		// before any enemy is touched.
		if (prop == -1 || breakable == -1)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		breakableWaitTimer = 0f;

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 3f, true, null);

		SpecialFaceEachOther(enemy);

		if (enemy.actor.transform.position.x > MainCamera.transform.position.x)
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}
		else
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}

		// Random.Range with int bounds excludes the upper bound, so attackNumber is 0 to 5. The
		// stats are then looked up by the name "Grab N"; if no entry matches, the previous attack
		// stats stay in place.
		player.attackNumber = UnityEngine.Random.Range(0, 6);
		player.animator.SetFloat("Attack", (float)player.attackNumber);

		for (int i = 0; i < scriptPlayStats.attackStats.Length; i++)
		{
			if (scriptPlayStats.attackStats[i].name == "Grab " + player.attackNumber)
			{
				PlayerAssignAttackStats(i);
				break;
			}
		}

		// This state name is what the slide loop below scrubs through.
		player.attackAnimationName = "Grab";

		float time = 0f;

		float startXPlayer = player.actor.transform.position.x;
		float endXPlayer;

		// Start Animation /////////////////////////////////////////////////////
		
		if (enemy.actor.transform.position.x > player.actor.transform.position.x)
		{
			endXPlayer = propList[prop].script.scriptBreakable[breakable].transform.position.x + 0.5f;
		}
		else
		{
			endXPlayer = propList[prop].script.scriptBreakable[breakable].transform.position.x - 0.5f;
		}

		float startXEnemy = enemy.actor.transform.position.x;
		float endXEnemy;

		if (enemy.actor.transform.position.x > player.actor.transform.position.x)
		{
			endXEnemy = endXPlayer + 0.6f;
		}
		else
		{
			endXEnemy = endXPlayer - 0.6f;
		}

		player.curveMoveTime = 0f;

		do
		{
			// time rises 10 per second and is clamped to 1, so the last frame lands exactly on the
			// end positions and the loop exits. At 60 fps this takes about six frames, roughly 0.1
			// s. Both actors move along x only while the grab clip is scrubbed from start to end.
			time += 10f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startXPlayer, endXPlayer, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, 1f, time));
			enemy.actor.transform.position = new Vector3(Mathf.Lerp(startXEnemy, endXEnemy, time), enemy.actor.transform.position.y, enemy.actor.transform.position.z);

			yield return null;
		}
		while (time < 1f);

		// The side handed to DieStart is the opposite of the enemy's side of the player: an enemy
		// on the left gets Right.
		if (enemy.actor.transform.position.x < player.actor.transform.position.x)
		{
			enemy.script.DieStart(EnumSide.Right, 0f, false, true);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Left, 0f, false, true);
		}

		player.scriptGrabbedEnemy = enemy.script;

		player.animator.Play("Throw", 0, 0f);
		player.attackAnimationName = "Throw";

		enemy.script.TurnIntoRagdoll();

		// The ragdoll's upper body is pulled toward the player's contact point. The next loop has
		// no time limit and only ends once the enemy's followTarget is false again.
		enemy.script.followTarget = true;
		enemy.script.sourceTransform = enemy.script.transformBodyUpper;
		enemy.script.targetTransform = player.transformContactPoint;

		SetSlowTime(0f, 0.75f, 0f, 100f, 1f, false, false, false, false);

		do
		{
			yield return null;
		}
		while (enemy.script.followTarget);

		SetSlowTime(0f, 0.005f, 0.2f, 0.75f, 0.25f, false, false, false, false);

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, true);

		// This hold is counted with Time.deltaTime, which Unity scales by Time.timeScale, so a
		// lowered time scale stretches it.
		time = 0.25f;

		do
		{
			// perform throw animation until enemy is destoryed

			time -= Time.deltaTime;

			// Once the throw clip runs past its end it is re-pinned to its last frame, so the
			// player holds the final pose until the hold ends.
			if (player.animatorInfo.normalizedTime > 1f)
			{
				player.animator.Play(player.attackAnimationName, 0, 1f);
			}

			yield return null;
		}
		while (time > 0f);

		enemy.script.DropAndTakeWeapons(false);

		// Restores the player's stance after the special. In Throw Mode the throw-ready pose is
		// played, using the B variant when the throwing weapon's martial art name contains
		// "Throw", and action becomes ThrowReady; otherwise the "Special To Throw Ready" flag is
		// cleared. Every special ends with this same block.
		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		SpecialEnd();
	}

	/// <summary>
	/// Slides into the target, plays a randomly chosen strike up to its hit point, and shows the
	/// skull-crush sprite on the enemy's head with blood and sound. It then ragdolls the enemy and
	/// counts the kill itself instead of going through DieStart.
	/// </summary>
	IEnumerator SpecialSkullSmash (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialSkullSmash, EnumAttackType.Normal);

		// The pool of strike numbers allowed for this special. Random.Range excludes its upper
		// bound, so indices 0 to 17 cover every entry.
		int[] attacks = new int[] {5, 13, 16, 17, 20, 22, 24, 28, 29, 30, 31, 36, 39, 42, 43, 44, 45, 49};

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 3f, true, null);

		SpecialFaceEachOther(enemy);

		player.attackNumber = attacks[UnityEngine.Random.Range(0, attacks.Length)];

		player.animator.SetFloat("Attack", (float)player.attackNumber);

		for (int i = 0; i < scriptPlayStats.attackStats.Length; i++)
		{
			// The stats name is the style plus the number, for example "<style> 24". As in the
			// grab lookup, if nothing matches, the previous stats remain.
			if (scriptPlayStats.attackStats[i].name == player.martialArtStyle + " " + player.attackNumber)
			{
				PlayerAssignAttackStats(i);
				break;
			}
		}

		// The animator state is named after the style, and the "Attack" float set above selects
		// the strike inside it.
		player.attackAnimationName = player.martialArtStyle.ToString();

		if (enemy.actor.transform.position.x > MainCamera.transform.position.x)
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}
		else
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}

		float time = 0f;

		float startX = player.actor.transform.position.x;
		float endX;

		// A rotate target above 90 puts the player 0.6 to the right of the enemy, otherwise 0.6 to
		// the left: with the enemy at x=3 that is 3.6 or 2.4.
		if (player.transformRotateTarget > 90f)
		{
			endX = enemy.actor.transform.position.x + 0.6f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 0.6f;
		}

		CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowPlayerAttack, null, 360f, Vector2.zero, immediateRelease: false, EnumColorScheme.None, Color.clear, Vector2.zero, null);

		do
		{
			time += 10f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The clip is scrubbed only up to hitPercent, so the moment of contact coincides with
			// the end of the slide.
			player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, player.attackStats.hitPercent, time));

			yield return null;
		}
		while (time < 1f);

		// The enemy is marked dead directly and is never passed to DieStart, which is why
		// UpdateEnemiesKilled is called explicitly at the end.
		enemy.script.isDead = true;

		enemy.script.animator.Play("Super Shake", 0, 0f);

		// Waits until the end of the frame after starting "Super Shake" before hiding the eyes and
		// stroke sprite.
		yield return new WaitForEndOfFrame();

		enemy.script.meshRendererEyes.enabled = false;
		// Index 4 is fixed, so spriteRendererStroke must hold at least five entries.
		enemy.script.spriteRendererStroke[4].enabled = false;

		gameobjectSkullCrush.SetActive(true);

		gameobjectSkullCrush.transform.position = enemy.script.transformHeadCenter.position;
		// The crush sprite sits on the head centre, turned 90 degrees from the contact point.
		// Strike 44 adds another 90, making 180 in total.
		gameobjectSkullCrush.transform.rotation = player.transformContactPoint.rotation * Quaternion.Euler(0, 0, 90);

		if (player.attackNumber == 44)
		{
			gameobjectSkullCrush.transform.rotation *= Quaternion.Euler(0, 0, 90);
		}

		// check skin color

		ScriptSkullCrush scriptSkullCrush = gameobjectSkullCrush.GetComponent<ScriptSkullCrush>();

		for (int i = 0; i < scriptSkullCrush.spriteRenderer.Length; i++)
		{
			// With the skin-colour toggle on, every crush sprite gets one fixed skin tone;
			// otherwise each takes the enemy's own colour.
			if (GameControl.control.toggleSkinColoredHead.isOn)
			{
				scriptSkullCrush.spriteRenderer[i].color = new Color(1f, 0.75686276f, 0.5372549f, 1f);
			}
			else
			{
				scriptSkullCrush.spriteRenderer[i].color = enemy.script.color;
			}
		}

		CreateImpact(EnumImpactName.Oval, EnumImpactAction.FollowPlayerAttack, null, 360f, Vector2.zero, immediateRelease: true, EnumColorScheme.None, Color.clear, Vector2.zero, null);

		// Blood is aimed 180 degrees from the crush sprite's z angle, so it sprays the opposite
		// way: a sprite at 30 degrees gives 210.
		CreateBloodEmitter(enemy.script.transformHead, gameobjectSkullCrush.transform.eulerAngles.z + 180f, true);

		SetSlowTime(0f, 0.05f, 0.25f, 1f, 0.25f, false, false, false, false);

		// Pins the strike exactly at its hit frame to match the impact.
		player.animator.Play(player.attackAnimationName, 0, player.attackStats.hitPercent);

		AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);

		AudioManager.audioManager.Play("bone", 0.5f, false, false, -1, 0f);
		AudioManager.audioManager.Play("blood large", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("power", 1f, false, false, -1, 0f);

		// A hold of 0.25 s in scaled time, during which the clip is kept on its last frame.
		float timer = 0.25f;

		do
		{
			// perform attack animation until enemy is destoryed

			timer -= Time.deltaTime;

			if (player.animatorInfo.normalizedTime > 1f)
			{
				player.animator.Play(player.attackAnimationName, 0, 1f);
			}

			yield return null;
		}
		while (timer > 0f);

		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		// The enemy becomes a ragdoll only after the player's stance is restored. It is then
		// dropped, its weapons are released and the kill is counted.
		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		enemy.script.DropAndTakeWeapons(false);

		UpdateEnemiesKilled(enemy.script);

		SpecialEnd();
	}

	/// <summary>
	/// A two-part special. Clip A slides in and grabs, the heart sprite then rides the player's
	/// hand with a shrinking line to the enemy's body, and finally the heart is placed on the
	/// enemy's face while the enemy dies with a neck-hit death.
	/// </summary>
	IEnumerator SpecialHeartRip (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialHeartRip, EnumAttackType.Normal);

		// If the player holds a right-hand drop weapon, it is stuck in the ground first.
		// SpecialCombo1 does the same.
		if (player.scriptWeaponDropRight != null)
		{
			StickWeaponInGround();
		}

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 3f, true, null);

		// Puts the enemy on the "enemy front" z layer for this special.
		SetZLayer(enemy.script, "enemy front");

		SpecialFaceEachOther(enemy);

		player.attackAnimationName = "Heart Rip A";

		if (enemy.actor.transform.position.x > MainCamera.transform.position.x)
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}
		else
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
		}

		float time = 0f;

		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
		{
			endX = enemy.actor.transform.position.x + 0.5f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 0.5f;
		}

		do
		{
			time += 10f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The whole of clip A is scrubbed during the slide, unlike the skull smash, which
			// stops at hitPercent.
			player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, 1f, time));

			yield return null;
		}
		while (time < 1f);

		enemy.script.animator.Play("Super Shake", 0, 0f);

		// Layer 1 plays the arm shake on top of the base-layer clip.
		player.animator.Play("Shake Arm Right", 1, 0f);

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, false);

		// WaitForSeconds also runs on scaled time.
		yield return new WaitForSeconds(0.5f);

		gameobjectHeart.SetActive(true);

		// heart equip script

		if (player.mirroredAttack)
		{
			// A mirrored attack uses the left hand with sorting order -5; otherwise the right hand
			// is used with order 5. Both stay on the "player" sorting layer.
			gameobjectHeart.transform.position = player.transformHandLeft.transform.position;
			gameobjectHeart.transform.rotation = player.transformHandLeft.transform.rotation;

			scriptHeart.followTarget = player.transformHandLeft;
			scriptHeart.spriteRenderer.sortingLayerName = "player";
			scriptHeart.spriteRenderer.sortingOrder = -5;
		}
		else
		{
			gameobjectHeart.transform.position = player.transformHandRight.transform.position;
			gameobjectHeart.transform.rotation = player.transformHandRight.transform.rotation;

			scriptHeart.followTarget = player.transformHandRight;
			scriptHeart.spriteRenderer.sortingLayerName = "player";
			scriptHeart.spriteRenderer.sortingOrder = 5;
		}

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, true);

		// attack part two

		player.animator.Play("Heart Rip B", 0, 0f);

		// Resetting the trigger before setting it clears any still-pending instance, so exactly
		// one fresh trigger is queued.
		enemy.script.animator.ResetTrigger("Heart Ripped");
		enemy.script.animator.SetTrigger("Heart Ripped");

		if (enemy.actor.transform.position.x > MainCamera.transform.position.x)
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2.5f);
		}
		else
		{
			scriptCamera.Zoom(MainCamera.orthographicSize, 2.5f);
		}

		SetSlowTime(0f, 0.05f, 0.5f, 0.25f, 0.1f, false, false, false, false);

		// With the China special API the line is drawn dark green; otherwise its existing colours
		// are kept.
		if (GameControl.control.specialApi == EnumSpecialApi.China)
		{
			scriptHeart.lineRenderer.startColor = new Color(0f, 0.3529412f, 0f, 1f);
			scriptHeart.lineRenderer.endColor = new Color(0f, 0.3529412f, 0f, 1f);
		}

		// The line runs from the heart to the enemy's upper body and is sorted on the enemy's z
		// layer.
		scriptHeart.lineTarget = enemy.script.transformBodyUpper;
		scriptHeart.lineRenderer.sortingLayerName = enemy.script.zLayer;
		scriptHeart.lineRenderer.sortingOrder = 0;

		AudioManager.audioManager.Play("scream 3", 1f, false, false, -1, 0f);

		yield return new WaitForEndOfFrame();

		bool zoomIn = false;

		do
		{
			// Line width shrinks linearly over the first 75% of Heart Rip B, for example 0.15 at
			// normalized time 0.375 and 0 at 0.75. After that point the width stays at its last
			// value.
			if (player.animatorInfo.normalizedTime <= 0.75f)
			{
				scriptHeart.lineRenderer.startWidth = Mathf.Lerp(0.3f, 0f, player.animatorInfo.normalizedTime / 0.75f);
				scriptHeart.lineRenderer.endWidth = Mathf.Lerp(0.3f, 0f, player.animatorInfo.normalizedTime / 0.75f);
			}

			// The zoomIn latch makes the camera zoom happen only once past 0.75. The loop itself
			// ends only when player.animatorInfo reports a normalized time of 1 or more.
			if (player.animatorInfo.normalizedTime > 0.75f && !zoomIn)
			{
				zoomIn = true;

				if (enemy.actor.transform.position.x > MainCamera.transform.position.x)
				{
					scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
				}
				else
				{
					scriptCamera.Zoom(MainCamera.orthographicSize, 2f);
				}
			}

			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1f);

		// The heart moves from the hand to the enemy's head centre on the "ragdoll" layer, with
		// the enemy script attached.
		scriptHeart.followTarget = enemy.script.transformHeadCenter;
		scriptHeart.spriteRenderer.sortingLayerName = "ragdoll";
		scriptHeart.spriteRenderer.sortingOrder = -1;
		scriptHeart.scriptEnemy = enemy.script;

		// rightSide is set to true here only when the enemy's rotate target is above 90.
		if (enemy.script.transformRotateTarget > 90f)
		{
			// rotate clockwise

			scriptHeart.rightSide = true;
		}

		scriptHeart.inFace = true;

		AudioManager.audioManager.Play("choke", 1f, false, false, -1, 0f);

		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);

		// forceDeath is set immediately before DieStart. Here an enemy left of the player gets
		// Left, the reverse of the pillar hit.
		forceDeath = EnumDeath.NeckHit;

		if (enemy.actor.transform.position.x < player.actor.transform.position.x)
		{
			enemy.script.DieStart(EnumSide.Left, 0f, false, true);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 0f, false, true);
		}

		AudioManager.audioManager.Play("power", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("bone", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("weapon medium (no metal)", 1f, false, false, -1, 0f);

		SetSlowTime(0f, 0.05f, 0.25f, 0.5f, 0.25f, false, false, false, false);

		// This routine assigns no attack stats, so the contact point is whatever attackStats held
		// when it started. Hand or elbow gives an arm shake and foot or knee gives a leg shake;
		// the two checks are independent.
		if (player.attackStats.contactPoint == EnumContactPoint.Hand || player.attackStats.contactPoint.ToString().Contains("Elbow"))
		{
			player.animator.Play("Shake Arm Right", 1, 0f);
		}
		
		if (player.attackStats.contactPoint == EnumContactPoint.Foot || player.attackStats.contactPoint == EnumContactPoint.Knee)
		{
			player.animator.Play("Shake Leg Right", 1, 0f);
		}

		// Camera shake is skipped when the option disables it. "HL" plays when the player is left
		// of the enemy, "HR" otherwise.
		if (!GameControl.control.optionSettings.noCameraShake)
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

		time = 0.2f;

		// For 0.2 s of scaled time, Heart Rip B is pinned to its last frame each frame.
		do
		{
			// perform attack animation until enemy is destoryed

			time -= Time.deltaTime;

			player.animator.Play("Heart Rip B", 0, 1f);

			yield return null;
		}
		while (time > 0f);

		enemy.script.DropAndTakeWeapons(false);

		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		SpecialEnd();
	}

	/// <summary>
	/// Turns on all four limb trails and clears them. TrailRenderer.Clear drops the stored points,
	/// so the trails start from the current pose instead of joining points left from earlier.
	/// </summary>
	void LimbTrailsEnable ()
	{
		player.trailHandLeft.enabled = true;
		player.trailHandRight.enabled = true;
		player.trailFootLeft.enabled = true;
		player.trailFootRight.enabled = true;

		player.trailHandLeft.Clear();
		player.trailHandRight.Clear();
		player.trailFootLeft.Clear();
		player.trailFootRight.Clear();
	}

	/// <summary>
	/// Only turns the trails off; their points are cleared on the next LimbTrailsEnable.
	/// </summary>
	void LimbTrailsDisable ()
	{
		player.trailHandLeft.enabled = false;
		player.trailHandRight.enabled = false;
		player.trailFootLeft.enabled = false;
		player.trailFootRight.enabled = false;
	}

	/// <summary>
	/// A two-hit combo. The player slides in playing the start of "Combo 1", the enemy reacts, a
	/// second shake lands at mid-clip, and the enemy dies with a flip-back death once the clip
	/// ends.
	/// </summary>
	IEnumerator SpecialCombo1 (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo1, EnumAttackType.Normal);

		if (player.scriptWeaponDropRight != null)
		{
			StickWeaponInGround();
		}

		LimbTrailsEnable();

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true, null);

		SpecialFaceEachOther(enemy);

		// The combos put the enemy on "enemy back", unlike the front layer used by the heart rip.
		SetZLayer(enemy.script, "enemy back");

		float time = 0f;

		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
		{
			endX = enemy.actor.transform.position.x + 0.7f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 0.7f;
		}

		do
		{
			time += 10f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The slide scrubs Combo 1 only up to 0.16666667, and the next Play pins it exactly
			// there for the first hit.
			player.animator.Play("Combo 1", 0, Mathf.Lerp(0f, 0.16666667f, time));

			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo 1", 0, 0.16666667f);

		enemy.script.animator.Play("Combo 1 (react)", 0, 0f);

		SpecialScreenShake(false);

		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);

		// The animator now plays on its own. The routine waits for normalized time 0.5, pins the
		// clip there for the second shake, and then waits for the clip to end.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.5f);

		player.animator.Play("Combo 1", 0, 0.5f);

		SpecialScreenShake(false);

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1f);

		AudioManager.audioManager.Play("attack dux ryu", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("power", 1f, false, false, -1, 0f);
		AudioManager.audioManager.Play("pain", 1f, false, false, -1, 0f);

		// FlipBack is set just before DieStart. A rotate target above 90 gives Left, otherwise
		// Right.
		forceDeath = EnumDeath.FlipBack;

		if (player.transformRotateTarget > 90f)
		{
			enemy.script.DieStart(EnumSide.Left, 10f);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 10f);
		}

		player.animator.Play("Combo 1", 0, 1f);

		SetSlowTime(0f, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();

		SpecialEnd();
	}

	/// <summary>
	/// A one-hit combo with a slower slide: time rises 5 per second, about 0.2 s or 12 frames at 60
	/// fps. After the enemy reacts, it dies with a face-grind death once the clip reaches its
	/// second mark.
	/// </summary>
	IEnumerator SpecialCombo2 (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo2, EnumAttackType.Normal);

		LimbTrailsEnable();

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true, null);

		SpecialFaceEachOther(enemy);

		SetZLayer(enemy.script, "enemy back");

		float time = 0f;

		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
		{
			endX = enemy.actor.transform.position.x + 0.7f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 0.7f;
		}

		do
		{
			time += 5f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			// The slide plays Combo 2 up to 0.44444445, where the hit lands.
			player.animator.Play("Combo 2", 0, Mathf.Lerp(0f, 0.44444445f, time));

			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo 2", 0, 0.44444445f);

		enemy.script.animator.Play("Combo 2 (react)", 0, 0f);

		SpecialScreenShake(false);

		// Blood comes from the lower right leg for this combo.
		CreateBloodEmitter(enemy.script.transformLegLowerRight, 0f, true);

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.7777778f);

		// The death is triggered at 0.7777778 of the clip, and the clip is then pinned at that
		// same point.
		forceDeath = EnumDeath.FaceGrind;
		
		if (player.transformRotateTarget > 90f)
		{
			enemy.script.DieStart(EnumSide.Left, 10f);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 10f);
		}

		player.animator.Play("Combo 2", 0, 0.7777778f);

		SetSlowTime(0f, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();

		SpecialEnd();
	}

	/// <summary>
	/// A single finishing hit. Like Combo 2 it uses the slower slide but stands 0.8 away, plays no
	/// enemy reaction clip, and kills the enemy with a half-flip death right at the end of the
	/// slide, followed by a strong screen shake and slow time.
	/// </summary>
	IEnumerator SpecialCombo3 (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialCombo3, EnumAttackType.Normal);

		LimbTrailsEnable();

		EnemyList enemy;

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
			// enemy two didn't make contact, we're cheating

			lockControls = false;
			specialType = EnumSpecialType.NotActive;

			yield break;
		}

		if (enemy.script.isBrawler)
		{
			// disable brawling mode until the enamy spawns and riseUp

			BrawlEnd();
		}

		if (enemy.script.isThrower)
		{
			// disable throwing mode until the enemy spawns and riseUp

			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true, null);

		SpecialFaceEachOther(enemy);

		SetZLayer(enemy.script, "enemy back");

		float time = 0f;

		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
		{
			endX = enemy.actor.transform.position.x + 0.8f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		}

		do
		{
			time += 5f * Time.deltaTime;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo 3", 0, Mathf.Lerp(0f, 0.63829786f, time));

			yield return null;
		}
		while (time < 1f);

		// The clip is pinned at the hit point both before and after DieStart, so the pose stays at
		// the hit frame through the death call.
		player.animator.Play("Combo 3", 0, 0.63829786f);

		forceDeath = EnumDeath.FlipHalf;
		
		if (player.transformRotateTarget > 90f)
		{
			enemy.script.DieStart(EnumSide.Left, 10f);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 10f);
		}

		player.animator.Play("Combo 3", 0, 0.63829786f);

		SetSlowTime(0f, 0.005f, 0f, 0.2f, 0.5f, false, false, false, false);

		SpecialScreenShake(true);

		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true);

		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
			{
				player.animator.Play("throw ready B", 0, 0f);
			}
			else
			{
				player.animator.Play("throw ready", 0, 0f);
			}

			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		LimbTrailsDisable();

		SpecialEnd();
	}
}
