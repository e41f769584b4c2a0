/*
 * Drives the weapon-specific combo finishers as Unity coroutines, each run on the shared player
 * and one enemy from enemyList. Every combo follows the same path. It starts the special and picks
 * a target, then frees that enemy from its other behaviour and slides the player into range. After
 * that it steps the player's clip through fixed normalized-time checkpoints, firing hits, blood
 * and shakes at each one. Finally it kills the enemy, slows time, drops the enemy's weapons,
 * restores throw-ready state and calls SpecialEnd. SpecialStart must run first and SpecialEnd
 * last. The no-target exit skips SpecialEnd and resets lockControls and specialType directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.Events;

public partial class ScriptMain : MonoBehaviour {
    /// <summary>
    /// Axe finisher: a single hit, after which the player's right-hand weapon is flung out and the
    /// enemy dies in a sitting pose. Limb trails are switched on here and switched off again just
    /// before SpecialEnd.
    /// </summary>
    IEnumerator SpecialComboAxe(int suppliedEnemy) {		
		SpecialStart(EnumSpecialType.SpecialComboAxe, EnumAttackType.Normal);		
		LimbTrailsEnable();

		EnemyList enemy;

		// A non-negative suppliedEnemy indexes enemyList directly. Any negative value asks
		// SpecialFindEnemyTarget for a target instead.
		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		// With no target, the special is abandoned by undoing by hand the lockControls and
		// specialType state. SpecialEnd is never reached on this path.
		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		// The target is pulled out of a brawl, and a thrower has all its own coroutines stopped,
		// so nothing else drives it during the combo.
		if (enemy.script.isBrawler) {
			BrawlEnd();
		}

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}		

		// Hides the enemy's box object and clears the other enemies relative to this one. Both are
		// set up before the two fighters are turned to face each other and drawn on the front
		// layer.
		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);		
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		// The player stops 1.2 units from the enemy, on whichever side matches the facing.
		// Example: with the target facing angle above 90, the enemy at x=5 and the player at x=8,
		// endX is 6.2.
		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + 1.2f;
		else
			endX = enemy.actor.transform.position.x - 1.2f;

		// time grows by deltaTime*5 and is clamped to 1, so the slide takes about 0.2 s. At 60 fps
		// that is roughly 12 frames of 0.083 each. The same fraction scrubs the clip from 0 to
		// 0.2222, so walking and wind-up finish together.
		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Axe", 0, Mathf.Lerp(0f, .22222222f, time));
			yield return null;
		}
		while (time < 1f);
		
		// Pins the clip exactly on the impact frame, because the last loop step may not land
		// there. The enemy's reaction clip starts at the same moment.
		player.animator.Play("Combo Axe", 0, 0.22222222f);
		enemy.script.animator.Play("Combo Axe (react)", 0, 0f);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);
		CreateBloodEmitter(enemy.script.transformHeadCenter, 180f, true, false, false);

		// The right-hand weapon drop is held stopped during the swing. It is released at the death
		// below, after FlyOutOfHand has been called.
		player.scriptWeaponDropRight.stopped = true;

		// Waits one frame at a time until the player's clip reaches 0.6667. The clip is then
		// snapped back onto that exact value, which cuts off any overshoot from frame granularity.
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .6666667f);			

		player.animator.Play("Combo Axe", 0, 0.6666667f);

		// The weapon is thrown with -1.65 or +1.65 depending on facing. The sign follows the same
		// >90 test used for endX.
		if (player.transformRotateTarget > 90f)
			player.scriptWeaponDropRight.FlyOutOfHand(-1.65f, true);
		else
			player.scriptWeaponDropRight.FlyOutOfHand(1.65f, true);

		// forceDeath is assigned just before DieStart, so it is already set when that call runs.
		// The side passed to DieStart also follows the facing test.
		forceDeath = EnumDeath.Sit;

		if (player.transformRotateTarget > 90f)			
			enemy.script.DieStart(EnumSide.Left, 6f);
		else
			enemy.script.DieStart(EnumSide.Right, 6f);	

		player.animator.Play("Combo Axe", 0, 0.6666667f);
		player.scriptWeaponDropRight.stopped = false;

		// Slow motion and a screen shake with the flag set mark the kill. The 1 s wait that
		// follows lets the death play out before specialComboAxe is cleared on the weapon drop.
		SetSlowTime(0f, 0.005f, 0f, .2f, 0.5f);
		SpecialScreenShake(true);

		yield return new WaitForSeconds(1f);	
		player.scriptWeaponDropRight.specialComboAxe = false;
		enemy.script.DropAndTakeWeapons(false);	

		// In throw mode the player returns to a throw-ready clip. The "B" variant is chosen when
		// the martial-art name contains "Throw", and action becomes ThrowReady. Outside throw mode
		// only the "Special To Throw Ready" flag is cleared.
		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		LimbTrailsDisable();
		SpecialEnd();
	}

	/// <summary>
	/// Club finisher: two hits at 0.0909 and 0.4545 of the clip, then a backwards death at 0.8182.
	/// The approach stops 0.6 units from the enemy.
	/// </summary>
	IEnumerator SpecialComboClub(int suppliedEnemy) {		
		SpecialStart(EnumSpecialType.SpecialComboClub, EnumAttackType.Normal);

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}	

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);

		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + .6f;
		else
			endX = enemy.actor.transform.position.x - .6f;
		
		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Club", 0, Mathf.Lerp(0f, .09090909f, time));
			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo Club", 0, .09090909f);
		enemy.script.animator.Play("Combo Club (react)", 0, 0f);
		SpecialScreenShake();

		CreateBloodEmitter(enemy.script.transformHeadCenter, 180f, true, false, false);

		// The first checkpoint adds a second shake and a blood burst at 0 degrees. That burst
		// takes false as its third argument, where the opening one at 180 degrees takes true.
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .45454547f);
		player.animator.Play("Combo Club", 0, .45454547f);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, false, false, false);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .8181818f);
		player.animator.Play("Combo Club", 0, .8181818f);

		// This combo passes -6 to DieStart, where the other DieStart combos here pass 6, and pairs
		// it with a Backwards forced death.
		forceDeath = EnumDeath.Backwards;

		if (player.transformRotateTarget > 90f)			
			enemy.script.DieStart(EnumSide.Left, -6f);
		else
			enemy.script.DieStart(EnumSide.Right, -6f);			

		SetSlowTime(0f, .1f, .1f, .25f, 0.25f);
		SpecialScreenShake(true);
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);		

		// Only when throwing weapons are stuck in the enemy does the combo wait 1 s before
		// DropAndTakeWeapons. During that wait the player's clip is held at its end whenever it
		// runs past 1. With nothing attached, the weapons drop on the same frame as the kill.
		if (enemy.script.attachedThrowingWeapons.Count > 0) {
			float timer = 1f;

			do {
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f) {
					player.animator.Play("Combo Club", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0f);
		}

		enemy.script.DropAndTakeWeapons(false);	

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		SpecialEnd();
	}

	/// <summary>
	/// Great-sword finisher: a slower approach, a cut at 0.65, then a ragdoll death launched
	/// upward. This variant and the hook-swords variant record the kill through UpdateEnemiesKilled
	/// themselves.
	/// </summary>
	IEnumerator SpecialComboGreatSword(int suppliedEnemy) {		
		SpecialStart(EnumSpecialType.SpecialComboGreatSword, EnumAttackType.Normal);		

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}				

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + .6f;
		else
			endX = enemy.actor.transform.position.x - .6f;

		do {
			// The rate here is 2 instead of 5, so the slide to 0.6 units from the enemy and the
			// scrub to 0.18 take about 0.5 s.
			time += Time.deltaTime * 2f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Great Sword", 0, Mathf.Lerp(0f, .18f, time));
			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo Great Sword", 0, 0.18f);
		enemy.script.animator.Play("Combo Great Sword (react)", 0, 0f);
		SpecialScreenShake();

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, false, false, false);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .65f);

		player.animator.Play("Combo Great Sword", 0, 0.65f);
		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, false, false, false);

		// Slow time is started before the ragdoll, so the upward launch is seen slowed.
		SetSlowTime(.1f, 0.005f, 0f, .2f, 0.0f);

		// Unless camera shake is turned off in the options, one of two shake clips plays on layer
		// 1. Random.Range(0, 2) returns 0 or 1, which gives HL and HR an even chance.
		if (!GameControl.control.optionSettings.noCameraShake) {
			if (UnityEngine.Random.Range(0, 2) == 1)
				setAnimator.Play("Camera Shake HL", 1, 0f);
			else
				setAnimator.Play("Camera Shake HR", 1, 0f);	
		}

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, true, false, false);

		// No DieStart call is made here. The enemy is turned into a ragdoll and dropped through
		// its die routine, and then impulses of 20 straight up are applied to rigidbodies 0 and 6.
		enemy.script.TurnIntoRagdoll();			
		enemy.script.routineDie.DeadDropDown();	
		
		player.animator.Play("Combo Great Sword", 0, 0.65f);
		enemy.script.rigidbodies[0].AddForce(new Vector2(0f, 1f) * 20f, ForceMode2D.Impulse);
		enemy.script.rigidbodies[6].AddForce(new Vector2(0f, 1f) * 20f, ForceMode2D.Impulse);		

		yield return new WaitForSeconds(1f);		
		enemy.script.DropAndTakeWeapons(false);	

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		UpdateEnemiesKilled(enemy.script, false);
		SpecialEnd();
	}

	/// <summary>
	/// Hook-swords finisher: a single hit, then at 0.8182 the enemy is cut in half and the two
	/// parts are thrown apart as a ragdoll.
	/// </summary>
	IEnumerator SpecialComboHookSwords(int suppliedEnemy) {		
		SpecialStart(EnumSpecialType.SpecialComboHookSwords, EnumAttackType.Normal);		

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + 1.2f;
		else
			endX = enemy.actor.transform.position.x - 1.2f;

		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Hook Swords", 0, Mathf.Lerp(0f, .18181819f, time));
			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo Hook Swords", 0, 0.18181819f);
		enemy.script.animator.Play("Combo Hook Swords (react)", 0, 0f);
		SpecialScreenShake();

		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, false, false, false);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .8181818f);

		player.animator.Play("Combo Hook Swords", 0, 0.8181818f);

		// cutInHalf is set before the ragdoll conversion.
		enemy.script.cutInHalf = true;
		enemy.script.TurnIntoRagdoll();			
		enemy.script.routineDie.DeadDropDown();		
		
		player.animator.Play("Combo Hook Swords", 0, 0.8181818f);
		// Disabling hinge joint 0 and reparenting the upper body to transformRotate lets the upper
		// half move on its own. Rigidbody 0 then gets an upward impulse of 50.
		enemy.script.hingeJoints[0].enabled = false;
		enemy.script.transformBodyUpper.parent = enemy.script.transformRotate;
		enemy.script.rigidbodies[0].AddForce(new Vector2(0f, 1f) * 50f, ForceMode2D.Impulse);
		
		// Rigidbody 6 is pushed 20 units sideways, left when the facing angle is above 90 and
		// right otherwise.
		if (player.transformRotateTarget > 90f)
			enemy.script.rigidbodies[6].AddForce(new Vector2(-1f, 0f) * 20f, ForceMode2D.Impulse);		
		else
			enemy.script.rigidbodies[6].AddForce(new Vector2(1f, 0f) * 20f, ForceMode2D.Impulse);		

		// Blood sprays at 90 degrees from the upper half and at -90 from the lower half.
		CreateBloodEmitter(enemy.script.transformBodyUpper, 90f, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90f, true, false, false);

		yield return new WaitForSeconds(1f);		
		enemy.script.DropAndTakeWeapons(false);

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		UpdateEnemiesKilled(enemy.script, false);
		SpecialEnd();
	}

	/// <summary>
	/// Tonfa finisher: strikes at five checkpoints, which are 2/13 through 10/13 of the clip,
	/// followed by a FlipHalf death.
	/// </summary>
	IEnumerator SpecialComboTonfa(int suppliedEnemy) {		

		SpecialStart(EnumSpecialType.SpecialComboTonfa, EnumAttackType.Normal);

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}		

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + .6f;
		else
			endX = enemy.actor.transform.position.x - .6f;	

		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Tonfa", 0, Mathf.Lerp(0f, .15384616f, time));
			yield return null;
		}
		while (time < 1f);
		
		player.animator.Play("Combo Tonfa", 0, 0.15384616f);
		enemy.script.animator.Play("Combo Tonfa (react)", 0, 0f);		
		SpecialScreenShake();

		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		// Each checkpoint wait ends by snapping the clip onto its exact value. Only some
		// checkpoints add a shake, so the 0.3077 and 0.6154 steps resync timing without any
		// effect.
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .30769232f);
		player.animator.Play("Combo Tonfa", 0, .30769232f);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .46153846f);
		player.animator.Play("Combo Tonfa", 0, .46153846f);
		SpecialScreenShake();

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .61538464f);
		player.animator.Play("Combo Tonfa", 0, .61538464f);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .7692308f);
		player.animator.Play("Combo Tonfa", 0, .7692308f);

		// The kill falls on the last checkpoint, 0.7692. The shake afterwards is the plain kind,
		// where the axe and club combos pass true.
		forceDeath = EnumDeath.FlipHalf;

		if (player.transformRotateTarget > 90f)
			enemy.script.DieStart(EnumSide.Left, 6f);
		else
			enemy.script.DieStart(EnumSide.Right, 6f);

		player.animator.Play("Combo Tonfa", 0, .7692308f);		
		SetSlowTime(0f, .1f, .1f, .25f, 0.25f);
		SpecialScreenShake();

		yield return new WaitForSeconds(1f);		
		enemy.script.DropAndTakeWeapons(false);	

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		SpecialEnd();
	}

	/// <summary>
	/// Kama finisher: a chain of strikes that drags both fighters forward together. The enemy's
	/// reaction clip is resynced at every checkpoint, and the kill comes when the player's clip
	/// reaches its end.
	/// </summary>
	IEnumerator SpecialComboKama(int suppliedEnemy) {		

		SpecialStart(EnumSpecialType.SpecialComboKama, EnumAttackType.Normal);

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}		

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + 1.2f;
		else
			endX = enemy.actor.transform.position.x - 1.2f;

		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Kama", 0, Mathf.Lerp(0f, .16666667f, time));
			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo Kama", 0, 0.16666667f);
		enemy.script.animator.Play("Combo Kama (react)", 0, 0f);		
		SpecialScreenShake();

		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);
	
		// SpecialKamaMove runs on every frame of every wait, so both actors keep moving throughout
		// the combo and not only between hits.
		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .31666666f);
		player.animator.Play("Combo Kama", 0, .31666666f);

		// The reaction clip is set to its own matching time, because its checkpoint fractions
		// differ from the player's. For example, 0.3167 on the player pairs with 0.1731 on the
		// enemy.
		enemy.script.animator.Play("Combo Kama (react)", 0, .17307693f);
		SpecialScreenShake();

		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .45f);
		player.animator.Play("Combo Kama", 0, .45f);

		enemy.script.animator.Play("Combo Kama (react)", 0, .32692307f);
		SpecialScreenShake();

		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .6f);
		player.animator.Play("Combo Kama", 0, .6f);

		enemy.script.animator.Play("Combo Kama (react)", 0, .5f);

		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .73333335f);
		player.animator.Play("Combo Kama", 0, .73333335f);

		enemy.script.animator.Play("Combo Kama (react)", 0, .65384614f);

		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .8666667f);
		player.animator.Play("Combo Kama", 0, .8666667f);

		enemy.script.animator.Play("Combo Kama (react)", 0, .8269231f);
		SpecialScreenShake();

		// The final wait runs until normalizedTime reaches 1. The clip is then pinned at 1 while
		// the FallBack death starts.
		do {
			SpecialKamaMove(enemy);
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < 1f);		

		forceDeath = EnumDeath.FallBack;

		if (player.transformRotateTarget > 90f)
			enemy.script.DieStart(EnumSide.Left, 6f);
		else
			enemy.script.DieStart(EnumSide.Right, 6f);

		player.animator.Play("Combo Kama", 0, 1f);		
		SetSlowTime(0f, .1f, .1f, .25f, 0.25f);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		yield return new WaitForSeconds(1f);		
		enemy.script.DropAndTakeWeapons(false);	

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		SpecialEnd();
	}

	/// <summary>
	/// Moves the player and the enemy by the same world-space step, so the gap between them stays
	/// as it was. At 3 units per second and 60 fps, each frame moves both by 0.05, leftward when
	/// the facing angle is above 90 and rightward otherwise.
	/// </summary>
	void SpecialKamaMove(EnemyList enemy) {
		if (player.transformRotateTarget > 90f) {
			player.actor.transform.Translate(Vector3.left * Time.deltaTime * 3f, Space.World);				
			enemy.actor.transform.Translate(Vector3.left * Time.deltaTime * 3f, Space.World);
		}
		else {
			player.actor.transform.Translate(Vector3.right * Time.deltaTime * 3f, Space.World);
			enemy.actor.transform.Translate(Vector3.right * Time.deltaTime * 3f, Space.World);
		}
	}

	/// <summary>
	/// Nunchucks finisher: seven checkpoints, each resyncing both the player clip and the enemy
	/// reaction clip, then a FlipHalf death at 0.9182. The approach stops 1.5 units from the enemy.
	/// </summary>
	IEnumerator SpecialComboNunchucks(int suppliedEnemy) {		

		SpecialStart(EnumSpecialType.SpecialComboNunchucks, EnumAttackType.Normal);

		EnemyList enemy;

		if (suppliedEnemy > -1) {			
			enemy = enemyList[suppliedEnemy];
		}
		else {						
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		}

		if (enemy == null) {
			this.lockControls = false;
			this.specialType = EnumSpecialType.NotActive;
			yield break;
		}	

		if (enemy.script.isBrawler) {
			BrawlEnd();
		}

		if (enemy.script.isThrower) {
			enemy.script.StopAllCoroutines();			
		}

		enemy.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(enemy.actor);
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");

		float time = 0f;
		float startX = player.actor.transform.position.x;
		float endX;

		if (player.transformRotateTarget > 90f)
			endX = enemy.actor.transform.position.x + 1.5f;
		else
			endX = enemy.actor.transform.position.x - 1.5f;

		do {
			time += Time.deltaTime * 5f;
			if (time > 1f)
				time = 1f;

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play("Combo Nunchucks", 0, Mathf.Lerp(0f, .09090909f, time));
			yield return null;
		}
		while (time < 1f);

		player.animator.Play("Combo Nunchucks", 0, .09090909f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, 0f);
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);
		SpecialScreenShake();

		// The two clips have different step fractions. The player's checkpoint at 0.2 maps to
		// 0.125 on the reaction clip, and 0.6273 maps to 0.6146, so each pair is set together to
		// keep the hits lined up.
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .2f);

		player.animator.Play("Combo Nunchucks", 0, .2f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .125f);
		SpecialScreenShake();

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .3909091f);

		player.animator.Play("Combo Nunchucks", 0, .3909091f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .34375f);
		
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .48181817f);

		player.animator.Play("Combo Nunchucks", 0, .48181817f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .44791666f);
		SpecialScreenShake();

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .6272727f);

		player.animator.Play("Combo Nunchucks", 0, .6272727f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .6145833f);
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, false, false, false);
		SpecialScreenShake();

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .76363635f);

		player.animator.Play("Combo Nunchucks", 0, .76363635f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .7708333f);

		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .8545455f);

		player.animator.Play("Combo Nunchucks", 0, .8545455f);
		enemy.script.animator.Play("Combo Nunchucks (react)", 0, .875f);

		// The last wait has no resync of its own. The death starts as soon as the clip reaches
		// 0.9182, and only then is the player clip pinned there.
		do {
			yield return null; 
		}
		while (player.animatorInfo.normalizedTime < .91818184f);	

		forceDeath = EnumDeath.FlipHalf;

		if (player.transformRotateTarget > 90f)
			enemy.script.DieStart(EnumSide.Left, 6f);
		else
			enemy.script.DieStart(EnumSide.Right, 6f);

		player.animator.Play("Combo Nunchucks", 0, .91818184f);		
		SetSlowTime(0f, .1f, .1f, .25f, 0.25f);
		SpecialScreenShake();
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		yield return new WaitForSeconds(1f);		
		enemy.script.DropAndTakeWeapons(false);	

		if (player.animator.GetBool("Throw Mode")) {
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0f);
			else
				player.animator.Play("throw ready", 0, 0f);

			player.action = EnumCharacterAction.ThrowReady;
		}
		else {
			player.animator.SetBool("Special To Throw Ready", false);			
		}

		SpecialEnd();
	}

}
