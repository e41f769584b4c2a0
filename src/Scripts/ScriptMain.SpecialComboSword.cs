/*
 * Runs weapon finishing moves as coroutines that lock one enemy into a scripted kill. It also
 * holds three helpers: a knife struggle kill, the struggle button prompt, and turning a brawler
 * back into an ordinary enemy. Every combo coroutine calls SpecialStart and takes its target from
 * a supplied enemyList index or from SpecialFindEnemyTarget; with no target it resets lockControls
 * and specialType and stops. Otherwise it detaches the target from brawl and thrower behaviour,
 * clears other enemies and slides the player in while scrubbing the weapon clip. It then waits for
 * player.animatorInfo.normalizedTime to pass set marks, firing shakes, blood, sounds and ragdoll
 * or death at each, and finishes by dropping the enemy's weapons, restoring the throw pose or
 * clearing "Special To Throw Ready", and calling SpecialEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TwitchChatter;

using Random = UnityEngine.Random;
using TMPro;

public partial class ScriptMain : MonoBehaviour
{
	#region Special Attacks
	/// <summary>
	/// Kills an enemy caught in a knife struggle. It hides the dagger, puts the enemy beside its
	/// transformBase on the side matching the player's facing, sets the player's pose, and starts a
	/// sitting death with a brief slow-down and a light zoom.
	/// </summary>
	private void SpecialKnifeStruggleKillEnemy(GameObject dagger, EnemyList enemy)
	{
		// Moves the dagger under transformEffects and deactivates it; the dagger is not destroyed,
		// so it stays there while inactive.
		dagger.transform.parent = transformEffects;
		dagger.SetActive(false);

		// spin around with knife
		if (player.transformRotateTarget > 90)
		{
			// A facing angle above 90 puts the enemy 0.5 units left of its base x; otherwise it
			// goes 0.5 units right. Only x is taken from the base, y is kept and z is forced to 0.
			enemy.actor.transform.position = new Vector3(enemy.script.transformBase.position.x - 0.5f, enemy.actor.transform.position.y, 0);
		}
		else
		{
			enemy.actor.transform.position = new Vector3(enemy.script.transformBase.position.x + 0.5f, enemy.actor.transform.position.y, 0);
		}

		// Jumps straight to a fixed normalized time in "Combo 14" on layer 0 instead of playing
		// the clip from its start.
		player.animator.Play("Combo 14", 0, 0.46153846f);

		forceDeath = EnumDeath.Sit;

		// lying on the floor chocking
		if (player.transformRotateTarget > 90)
		{
			// Uses the same facing test as the placement above, so above 90 gives Left. forceDeath
			// is assigned just before this call, the same order SpecialComboStaff uses.
			enemy.script.DieStart(EnumSide.Left, 10f, false, false);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 10f, false, false);
		}

		player.animator.Play("Combo 14", 0, 0.46153846f);

		SpecialScreenShake(false);
		SetSlowTime(0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false);
		// only a bit of a zoom
		scriptCamera.Zoom(MainCamera.orthographicSize, 2.5f, 0f);
	}
	/// <summary>
	/// Shows the struggle button prompt on layer 1 of the tutorial animator. The side comes from
	/// where the enemy stands and the glyph from the active input platform. An enemy strictly right
	/// of the player gets the right-hand prompt; an equal x falls to the left-hand set.
	/// </summary>
	private void StruggleUI(EnemyList enemy)
	{
		if (enemy.actor.transform.position.x > player.actor.transform.position.x)
		{
			// Any platform other than Windows, PS4 and Switch falls to the last branch, which is
			// "b" here and "x" on the other side.
			if (GameControl.control.inputInControl == EnumPlatform.Windows)
			{
				scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.PS4)
			{
				scriptUIPlay.animatorTutorial.Play("o", 1, 0f);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.Switch)
			{
				scriptUIPlay.animatorTutorial.Play("a", 1, 0f);
			}
			else
			{
				scriptUIPlay.animatorTutorial.Play("b", 1, 0f);
			}
		}
		else
		{
			if (GameControl.control.inputInControl == EnumPlatform.Windows)
			{
				scriptUIPlay.animatorTutorial.Play("mouse left", 1, 0f);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.PS4)
			{
				scriptUIPlay.animatorTutorial.Play("s", 1, 0f);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.Switch)
			{
				scriptUIPlay.animatorTutorial.Play("y", 1, 0f);
			}
			else
			{
				scriptUIPlay.animatorTutorial.Play("x", 1, 0f);
			}
		}
	}
	/// <summary>
	/// Turns a brawler into an ordinary enemy with a one-step combo. It clears the brawler flag and
	/// the hat, sets combo1 to o with no second combo, then rebuilds comboString and refreshes the
	/// trigger rotation and colour.
	/// </summary>
	private void TurnBrawlerIntoRegularEnemy(EnemyList enemy)
	{
		enemy.script.isBrawler = false;

		enemy.script.combo1 = EnumCombo.o;
		enemy.script.combo2 = EnumCombo.NONE;
		enemy.script.wearingHat = false;

		// comboString holds one entry per character of combo1's enum name, so EnumCombo.o becomes
		// the single entry "o"; combo2 adds nothing.
		char[] letters = enemy.script.combo1.ToString().ToCharArray();

		// Cleared first so that no letters from the old brawler combo remain alongside the new
		// one.
		enemy.script.comboString.Clear();

		for (int i = 0; i < letters.Length; i++)
		{
			enemy.script.comboString.Add(letters[i].ToString());
		}

		// Runs only after comboString is rebuilt; it gets the enemy's pool number, and
		// FindEnemyColor then gets the updated script.
		ActionUpdateTriggerComboRotation(enemy.script.poolNumber);
		FindEnemyColor(enemy.script);
	}

	// Specials ////////////////
	private IEnumerator SpecialComboSword(int suppliedEnemy)
	{
		// Sword finisher. The early exit below does not call SpecialEnd; it only clears
		// lockControls and sets specialType back to NotActive.
		SpecialStart(EnumSpecialType.SpecialComboSword);

		EnemyList enemy;

		// Any index of 0 or more is used directly as an enemyList position, so it must be in
		// range. -1 or lower means the target is picked by SpecialFindEnemyTarget.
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
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			// Stops every coroutine on that enemy's script, not only a throw timer.
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		// During the slide, time rises by 5 × deltaTime per frame and is clamped to 1, so the
		// approach takes about 0.2 s; at 60 fps that is about 12 frames. endX stops 1.2 units from
		// the enemy, and facing above 90 puts the player on its right.
		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.2f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			// The clip is scrubbed in step with the slide. At time 0.5 the player is halfway there
			// and the clip sits at 0.0625.
			player.animator.Play("Combo Sword", 0, Mathf.Lerp(0, 0.125f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Sword", 0, 0.125f);
		// The enemy's reaction clip starts at 0 on the same frame the player's clip is pinned, so
		// the two begin together.
		enemy.script.animator.Play("Combo Sword (react)", 0, 0);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// blood
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		// Waits frame by frame until the player's clip reaches 0.75. Nothing in this loop updates
		// player.animatorInfo, so the loop can only end if that value is refreshed while the
		// coroutine yields.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.75f);

		// sound effects
		AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false);

		AudioManager.audioManager.Play("power", 1, false);

		// Playing the same normalized time every frame holds the pose at 0.75 for 0.5 s of
		// accumulated deltaTime.
		time = 0;

		do
		{
			time += Time.deltaTime;

			// hold this frame
			player.animator.Play("Combo Sword", 0, 0.75f);

			yield return null;
        }
		while (time < 0.5f);

		// sound effects
		AudioManager.audioManager.Play("blood large", 1, false);
		AudioManager.audioManager.Play("hack", 1, false);

		// The ragdoll starts only after the hold, so the hit pose stays in place until this point.
		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		// start if facing wrong way
		player.animator.Play("Combo Sword", 0, 0.75f);

		// second blood
		CreateBloodEmitter(enemy.script.transformBodyUpper, 0f, true, false, false);
		// Two emitters on the upper body, at 0 and 180 degrees, spray blood both ways.
		CreateBloodEmitter(enemy.script.transformBodyUpper, 180f, true, false, false);

		// wait until thrown weapons drop
		if (enemy.script.attachedThrowingWeapons.Count > 0)
		{
			// Runs only when throwing weapons are stuck in the enemy. It waits 1 s before
			// DropAndTakeWeapons and pins the clip at 1 once normalizedTime passes 1, keeping the
			// last frame.
			float timer = 1f;

			do
			{
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f)
				{
					player.animator.Play("Combo Sword", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0);
		}

		enemy.script.DropAndTakeWeapons(false);

		// In throw mode the player goes to "throw ready B" when the throwing weapon's martial art
		// enum name contains "Throw", otherwise to "throw ready", and the action becomes
		// ThrowReady. Outside throw mode only the "Special To Throw Ready" flag is cleared.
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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		// The kill is counted before SpecialEnd.
		UpdateEnemiesKilled(enemy.script, false);

		SpecialEnd();

		yield break;
    }
	private IEnumerator SpecialComboKatana(int suppliedEnemy)
	{
		// Katana finisher. It has the same setup and slide as the sword, but the enemy is cut in
		// half at once. Unless specialApi is China, the head is also launched as a separate pooled
		// object.
		SpecialStart(EnumSpecialType.SpecialComboKatana);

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
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.2f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Katana", 0, Mathf.Lerp(0f, 0.16666667f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Katana", 0, 0.16666667f);

		// controller shake
		SpecialScreenShake(false);

		// cutInHalf is set before TurnIntoRagdoll, so it is already true when the ragdoll is made.
		enemy.script.cutInHalf = true;

		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		player.animator.Play("Combo Katana", 0, 0.16666667f);

		// Disabling the first hinge joint and moving the upper body under transformRotate
		// separates the two halves. rigidbodies[0] then gets an upward impulse of 60.
		enemy.script.hingeJoints[0].enabled = false;

		enemy.script.transformBodyUpper.parent = enemy.script.transformRotate;

		enemy.script.rigidbodies[0].AddForce(new Vector2(0, 1) * 60f, ForceMode2D.Impulse);

		// Blood goes at 90 degrees on the upper half and at -90 on the lower half, one each way
		// from the cut.
		CreateBloodEmitter(enemy.script.transformBodyUpper, 90f, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90f, true, false, false);

		// The second beat comes at normalized time 0.41666666 and adds a shake.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.41666666f);

		// controller shake
		SpecialScreenShake(false);

		// head
		if (GameControl.control.specialApi != EnumSpecialApi.China)
		{
			// The enemy's eyes and stroke[4] are hidden before a pooled head is looked for. If
			// headList has no inactive entry, they stay hidden and no head appears.
			enemy.script.meshRendererEyes.enabled = false;

			enemy.script.spriteRendererStroke[4].enabled = false;

			// find available head
			HeadList headPicked = null;

			// Takes the first inactive entry in headList and activates it at once; heads are
			// reused, not created.
			for (int i = 0; i < headList.Count; i++)
			{
				if (!headList[i].actor.activeSelf)
				{
					headList[i].actor.SetActive(true);

					headPicked = headList[i];

					break;
				}
			}

			if (headPicked != null)
			{
				headPicked.actor.transform.position = enemy.script.transformHeadCenter.position;

				// life and fadeOut are set again each time, since the head object is recycled from
				// the pool.
				headPicked.script.life = 2f;

				headPicked.script.fadeOut = false;

				// With skin-coloured heads on, the colour is Color.Lerp from (255,193,137) to
				// (40,31,22) by skinTone, which Unity clamps to 0..1. For example, skinTone 0.5
				// gives about (147.5,112,79.5)/255. Otherwise the enemy's own colour is used.
				if (GameControl.control.toggleSkinColoredHead.isOn) headPicked.script.eyes.material.SetColor("_Color", Color.Lerp(new Color(255f / 255f, 193f / 255f, 137f / 255f, 1f), new Color(40f / 255f, 31f / 255f, 22f / 255f, 1f), enemy.script.skinTone));
				else headPicked.script.eyes.material.SetColor("_Color", enemy.script.color);

				if (GameControl.control.toggleShowEyes.isOn) headPicked.script.eyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
				else headPicked.script.eyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesGone);

				// All three renderers go to "enemy front", the layer SetZLayer put the enemy on.
				headPicked.script.eyes.sortingLayerName = "enemy front";

				headPicked.script.spriteRenderer.sortingLayerName = "enemy front";

				headPicked.script.spriteRendererStroke.sortingLayerName = "enemy front";

				// A small spin of 0.25 and an upward impulse of 5 send the head up.
				headPicked.script.body2D.AddTorque(0.25f, ForceMode2D.Impulse);
				headPicked.script.body2D.AddForce(new Vector2(0, 1) * 5f, ForceMode2D.Impulse);

				CreateBloodEmitter(headPicked.actor.transform, 90f, true, false, false);
			}
		}

		// wait until thrown weapons drop
		if (enemy.script.attachedThrowingWeapons.Count > 0)
		{
			float timer = 1f;

			do
			{
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f)
				{
					player.animator.Play("Combo Katana", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0);
		}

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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		UpdateEnemiesKilled(enemy.script, false);

		SpecialEnd();

		yield break;
    }
	private IEnumerator SpecialComboBroadSword(int suppliedEnemy)
	{
		// Broad sword finisher. After the hit the player dashes past the enemy, and the ragdoll
		// comes after a short pinned wait.
		SpecialStart(EnumSpecialType.SpecialComboBroadSword);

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
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.2f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Broad Sword", 0, Mathf.Lerp(0, 0.24f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Broad Sword", 0, 0.24f);
		enemy.script.animator.Play("Combo Broad Sword (react)", 0, 0);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// blood
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		// The second dash covers 2 units. With facing above 90 the player started at enemy x +
		// 1.2, so startX - 2 ends 0.8 beyond the enemy on its far side; the other facing mirrors
		// this.
		time = 0;
		startX = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90)
		{
			endX = startX - 2f;
		}
		else
		{
			endX = startX + 2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			// Pow(time, 0.5) eases the dash out: at time 0.25 half the distance is already
			// covered. The dash uses the same 5× rate, so it takes about 0.2 s.
			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, Mathf.Pow(time, 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);

			yield return null;
		}
		while (time < 1f);

		// The clip runs on its own during and after the dash until it reaches 0.88.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.88f);

		// start if facing wrong way
		player.animator.Play("Combo Broad Sword", 0, 0.88f);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// third blood
		CreateBloodEmitter(enemy.script.transformBodyUpper, 180f, true, false, false);

		// force finish animation
		float timer = 1f;

		// Runs until timer falls from 1 to 0.75, about 0.25 s, pinning the clip at 1 if it passes
		// its end, before the ragdoll.
		do
		{
			timer -= Time.deltaTime;

			if (player.animatorInfo.normalizedTime > 1f)
			{
				player.animator.Play("Combo Broad Sword", 0, 1f);
			}

			yield return null;
		}
		while (timer > 0.75f);

		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		// wait until thrown weapons drop
		if (enemy.script.attachedThrowingWeapons.Count > 0)
		{
			// timer is reused here and reset to 1 for the thrown-weapon wait.
			timer = 1f;

			do
			{
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f)
				{
					player.animator.Play("Combo Broad Sword", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0);
		}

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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		UpdateEnemiesKilled(enemy.script, false);

		SpecialEnd();

		yield break;
    }
	private IEnumerator SpecialComboStaff(int suppliedEnemy)
	{
		// Staff finisher. The approach stops 1.6 units off, several timed strikes follow, and the
		// enemy then gets a sitting death through DieStart instead of a ragdoll, with a slow-down
		// and a heavy shake.
		SpecialStart(EnumSpecialType.SpecialComboStaff);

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
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.6f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.6f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Staff", 0, Mathf.Lerp(0f, 0.18f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Staff", 0, 0.18f);
		enemy.script.animator.Play("Combo Staff (react)", 0, 0);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// blood
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.36f);

		// start if facing wrong way
		player.animator.Play("Combo Staff", 0, 0.36f);
		// At the 0.36, 0.6 and 0.82 marks the enemy's reaction clip is jumped to a matching
		// normalized time, so both clips are realigned at each strike.
		enemy.script.animator.Play("Combo Staff (react)", 0, 0.21428572f);

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.6f);

		// start if facing wrong way
		player.animator.Play("Combo Staff", 0, 0.6f);
		enemy.script.animator.Play("Combo Staff (react)", 0, 0.5f);

		// controller shake, screenshake
		SpecialScreenShake(false);

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.82f);

		// start if facing wrong way
		player.animator.Play("Combo Staff", 0, 0.82f);
		enemy.script.animator.Play("Combo Staff (react)", 0, 0.7619048f);

		// Waits for the player's clip to reach 1 before the death starts.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1f);

		// force finish animation
		forceDeath = EnumDeath.Sit;

		// lying on floor
		if (player.transformRotateTarget > 90)
		{
			// Same facing rule as the knife kill: above 90 gives Left. Here DieStart gets 6f and
			// true.
			enemy.script.DieStart(EnumSide.Left, 6f, false, true);
		}
		else
		{
			enemy.script.DieStart(EnumSide.Right, 6f, false, true);
		}

		// The same slow-time call as the scythe finisher uses.
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f, false, false, false);

		// controller shake, screenshake
		SpecialScreenShake(true);

		// third blood
		CreateBloodEmitter(enemy.script.transformBodyUpper, 180f, true, false, false);

		// wait until thrown weapons drop
		if (enemy.script.attachedThrowingWeapons.Count > 0)
		{
			// playSounds makes "power" and the hit sound fire once, on the first frame the clip is
			// past its end. These sounds only play when throwing weapons are attached.
			bool playSounds = false;

			float timer = 1f;

			do
			{
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f)
				{
					if (playSounds == false)
					{
						playSounds = true;
						AudioManager.audioManager.Play("power", 1, false);
						AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false);
					}

					player.animator.Play("Combo Staff", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0);
		}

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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		SpecialEnd();

		yield break;
    }
	private IEnumerator SpecialComboSpear(int suppliedEnemy)
	{
		// Spear finisher. One strike runs to the end of the clip, blood goes on the lower body, a
		// fixed pause follows, then the ragdoll; there is no thrown-weapon wait.
		SpecialStart(EnumSpecialType.SpecialComboSpear);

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
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.2f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Spear", 0, Mathf.Lerp(0, 0.26666668f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Spear", 0, 0.26666668f);
		enemy.script.animator.Play("Combo Spear (react)", 0, 0);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// blood
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		// Waits for the full clip, normalized time 1.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1f);

		// controller shake
		SpecialScreenShake(false);

		// second blood
		CreateBloodEmitter(enemy.script.transformBodyLower, 0f, true, false, false);

		CreateBloodEmitter(enemy.script.transformBodyLower, 180f, true, false, false);

		// WaitForSeconds uses Unity's scaled time, so any slow-time still in effect lengthens this
		// pause.
		yield return new WaitForSeconds(0.75f);

		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		// Runs straight after the ragdoll; the pause above stands in for the thrown-weapon wait
		// the other finishers use.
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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		UpdateEnemiesKilled(enemy.script, false);

		SpecialEnd();

		yield break;
    }
	private IEnumerator SpecialComboScythe(int suppliedEnemy)
	{
		// Scythe finisher. The enemy is carried on the weapon during the swing, then cut in half
		// with diagonal impulses on two bodies.
		SpecialStart(EnumSpecialType.SpecialComboScythe);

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
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		// stop being a brawler
		else if (enemy.script.isBrawler)
		{
			BrawlEnd();
		}
		// stop being a thrower and turn off timer
		if (enemy.script.isThrower)
		{
			enemy.script.StopAllCoroutines();
		}

		enemy.script.transformBox.gameObject.SetActive(false);

		ClearEnemies(enemy.actor, 0f, true);

		// have them both face each other
		SpecialFaceEachOther(enemy, false);

		// take out in front of other enemies
		SetZLayer(enemy.script, "enemy front");

		float time = 0;

		float startX = player.actor.transform.position.x;

		float endX;

		if (player.transformRotateTarget > 90)
		{
			endX = enemy.actor.transform.position.x + 1.2f;
		}
		else
		{
			endX = enemy.actor.transform.position.x - 1.2f;
		}

		do
		{
			time += Time.deltaTime * 5;

			if (time > 1f)
			{
				time = 1f;
			}

			player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

			player.animator.Play("Combo Scythe", 0, Mathf.Lerp(0, 0.125f, time));

			// slide towards
			yield return null;
		}
		while (time < 1f);

		// start if facing wrong way
		player.animator.Play("Combo Scythe", 0, 0.125f);
		enemy.script.animator.Play("Combo Scythe (react)", 0, 0);

		// controller shake, screenshake
		SpecialScreenShake(false);

		// blood
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

		// parent enemy to weapon
		Transform originalParent = enemy.actor.transform.parent;
		// The original parent is saved first because the enemy is made a child of the player's
		// right weapon drop point and follows the swing; the parent is put back after the cut.
		enemy.actor.transform.parent = player.scriptWeaponDropRight.transform;

		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 0.4f);

		// start if facing wrong way
		player.animator.Play("Combo Scythe", 0, 0.4f);

		// controller shake
		SpecialScreenShake(false);

		// The second wait runs to the end of the clip at 1.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1f);

		enemy.script.cutInHalf = true;

		enemy.script.TurnIntoRagdoll();

		enemy.script.routineDie.DeadDropDown();

		enemy.script.hingeJoints[0].enabled = false;

		enemy.script.transformBodyUpper.parent = enemy.script.transformRotate;

		// rigidbodies[0] is pushed up-right and rigidbodies[6] up-left. Each impulse is 20 times a
		// (±1,1) vector, about 28.3 in magnitude.
		enemy.script.rigidbodies[0].AddForce(new Vector2(1, 1) * 20f, ForceMode2D.Impulse);
		enemy.script.rigidbodies[6].AddForce(new Vector2(-1, 1) * 20f, ForceMode2D.Impulse);

		CreateBloodEmitter(enemy.script.transformBodyUpper, 90f, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90f, true, false, false);

		// The parent is restored only after the ragdoll, hinge and impulses are set up.
		enemy.actor.transform.parent = originalParent;

		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f, false, false, false);

		// controller shake, screenshake
		SpecialScreenShake(true);

		// wait until thrown weapons drop
		if (enemy.script.attachedThrowingWeapons.Count > 0)
		{
			float timer = 1f;

			do
			{
				timer -= Time.deltaTime;

				if (player.animatorInfo.normalizedTime > 1f)
				{
					player.animator.Play("Combo Scythe", 0, 1f);
				}

				yield return null;
			}
			while (timer > 0);
		}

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
		// force finish animation
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}

		UpdateEnemiesKilled(enemy.script, false);

		SpecialEnd();

		yield break;
    }
    #endregion Special Attacks
}
