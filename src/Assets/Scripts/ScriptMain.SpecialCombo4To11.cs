/*
 * Eight coroutines on the partial ScriptMain class each play one scripted finishing combo against
 * a single enemy. Every one calls SpecialStart, then takes the target from enemyList by the
 * supplied index or from SpecialFindEnemyTarget. If no target is found it clears lockControls and
 * specialType and stops. Otherwise it ends any brawl, halts a thrower's coroutines, hides the
 * target's box, calls ClearEnemies and faces the two actors together, then slides the player to a
 * fixed x offset beside the enemy while stepping the player's animation by hand. Past that point
 * the coroutine sets the shared forceDeath field, calls DieStart on the target and SetSlowTime,
 * and finishes with the throw-ready handoff, LimbTrailsDisable and SpecialEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public partial class ScriptMain : MonoBehaviour
{
    // SPECIAL SPARRING COMBO 4 TO THROW ATTACK
    IEnumerator SpecialCombo4(int suppliedEnemy)
    {
		// SpecialStart runs before a target is known, so the no-target exit below has to undo
		// lockControls and specialType itself.
		SpecialStart (EnumSpecialType.SpecialCombo4, EnumAttackType.Normal);

		LimbTrailsEnable ();

		EnemyList enemy;
		// Any index of 0 or more reads enemyList directly with no bounds check here; a negative
		// index means "find one" and searches with EnumSide.None.
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		// With no target the coroutine ends on its first step: no animation plays and SpecialEnd
		// is not reached.
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
 
		// A brawling target has its brawl ended, and a throwing target has every coroutine on its
		// script stopped, before the scripted sequence takes it over.
		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		// The target's transformBox object is switched off, and ClearEnemies is then given the
		// target actor before the two are turned to face each other.
		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		// transformRotateTarget above 90 places the player 0.6 to the right of the enemy,
		// otherwise 0.6 to the left. For example, an enemy at x = 3 with a target angle of 180
		// gives endX = 3.6.
		if (player.transformRotateTarget > 90) 
		{
			endX = enemy.actor.transform.position.x + 0.6f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.6f;
		} 
		// time grows by five times deltaTime and is clamped to 1, so the slide lasts about 0.2 s
		// (about 12 frames at 60 fps) and the last frame lands exactly on endX. The clip is
		// scrubbed in step, from 0 to 0.2857143 normalized.
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			player.animator.Play ("Combo 4", 0, Mathf.Lerp (0.000f, 0.2857143f, time));

			yield return null;
		} 
		while (time < 1);

		// The player is snapped to the contact frame, and only then does the enemy's reaction clip
		// start from 0.
		player.animator.Play ("Combo 4", 0, 0.2857143f);
		enemy.script.animator.Play ("Combo 4 (react)", 0, 0);
		SpecialScreenShake (false);

		// From here the animator runs on its own, and the coroutine polls
		// animatorInfo.normalizedTime until the player clip passes 0.4.
		do 
		{
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 0.4f);

		SpecialScreenShake (false);

		// forceDeath is set right before DieStart. The side passed is Left when the target angle
		// is above 90, else Right, matching the side the player stands on.
		forceDeath = EnumDeath.FaceGrind;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		// The player clip is set back to exactly 0.4 after the death starts, and only then is slow
		// time applied.
		player.animator.Play ("Combo 4", 0, 0.4f);
		SetSlowTime (0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

        // In this combo the blood emitter fires at the kill; Combo5, 6, 7, 8 and 10 fire it at
        // first contact instead.
        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		// In Throw Mode, the martialArt name of the throwing weapon picks the clip: a name
		// containing "Throw" plays "throw ready B", any other plays "throw ready", and the action
		// becomes ThrowReady. Outside Throw Mode, the "Special To Throw Ready" flag is cleared.
		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

        // Trails are turned off before SpecialEnd, on every path that got past the target check.
        LimbTrailsDisable();

		SpecialEnd ();
	}

    // SPECIAL SPARRING COMBO 5 TO WAVE KICK ATTACK
	IEnumerator SpecialCombo5(int suppliedEnemy)
    {
		SpecialStart (EnumSpecialType.SpecialCombo5, EnumAttackType.Normal);

		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			// The stopping offset is 0.8 here, which is wider than the 0.6 used by Combo4.
			endX = enemy.actor.transform.position.x + 0.8f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			// During the slide the clip is scrubbed to 0.3333333, the first contact frame of this
			// combo.
			player.animator.Play ("Combo 5", 0, Mathf.Lerp (0.000f, 0.3333333f, time));

			yield return null;
		} 
		while (time < 1);

		player.animator.Play ("Combo 5", 0, 0.3333333f);
		enemy.script.animator.Play ("Combo 5 (react)", 0, 0);
		SpecialScreenShake (false);

        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		// Both actors move the same distance each frame, 2 units per second, so the gap between
		// them stays fixed. They travel in the direction from the player toward the enemy. For
		// example, a player at x = 4 and an enemy at x = 3.2 both move left.
		do 
		{
			if (player.actor.transform.position.x > enemy.actor.transform.position.x) 
			{
				player.actor.transform.Translate (Vector3.left * Time.deltaTime * 2, Space.World);
				enemy.actor.transform.Translate (Vector3.left * Time.deltaTime * 2, Space.World);
			} 
			else 
			{
				player.actor.transform.Translate (Vector3.right * Time.deltaTime * 2, Space.World);
				enemy.actor.transform.Translate (Vector3.right * Time.deltaTime * 2, Space.World);
			}
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 0.6666667f);

		// At the second contact frame the clip is snapped to 0.6666667 and the screen shakes
		// again. The same joint push then continues until the clip ends.
		player.animator.Play ("Combo 5", 0, 0.6666667f);
		SpecialScreenShake (false);

		do 
		{
			if (player.actor.transform.position.x > enemy.actor.transform.position.x) 
			{
				player.actor.transform.Translate (Vector3.left * Time.deltaTime * 2, Space.World);
				enemy.actor.transform.Translate (Vector3.left * Time.deltaTime * 2, Space.World);
			} 
			else 
			{
				player.actor.transform.Translate (Vector3.right * Time.deltaTime * 2, Space.World);
				enemy.actor.transform.Translate (Vector3.right * Time.deltaTime * 2, Space.World);
			}
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 1.000f);

		// The final hit has no reaction clip of its own. It plays the strike and pain sounds and
		// then kills the target with FallBack.
		SpecialScreenShake (false);
		AudioManager.audioManager.Play ("attack dux ryu", 1, false, false, -1, 0);
		AudioManager.audioManager.Play ("pain", 1, false, false, -1, 0);

		forceDeath = EnumDeath.FallBack;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		// The player clip is held at its end while the slow time starts.
		player.animator.Play ("Combo 5", 0, 1.000f);
		SetSlowTime (0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

		//update so the player moves sideways against knockback
		time = 0;
		// The player moves 0.5 toward the side the enemy was pushed, eased by sqrt(time), so most
		// of the move comes early. For example, at time 0.25 the factor is 0.5, which is 0.25
		// units.
		startX = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90) 
		{
			endX = startX - 0.5f;
		} 
		else 
		{
			endX = startX + 0.5f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, Mathf.Pow (time, 0.5f)), player.actor.transform.position.y,
				player.actor.transform.position.z);
			yield return null;
		} 
		while (time < 1);

		// This is the same throw-ready handoff as Combo4, done after the recoil slide has
		// finished.
		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

        LimbTrailsDisable();

		SpecialEnd ();
	}

    // SPECIAL SPARRING COMBO 6 TO KNIFE ARM PUNCH
	IEnumerator SpecialCombo6(int suppliedEnemy)
    {
		// Unlike Combo4, 5, 8 and 11, this combo also sticks the right-hand weapon in the ground
		// before it picks a target.
		SpecialStart (EnumSpecialType.SpecialCombo6, EnumAttackType.Normal);

		//Need to drop weapon in the player right hand
		if (player.scriptWeaponDropRight != null) 
		{
			StickWeaponInGround ();
		}
		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			endX = enemy.actor.transform.position.x + 0.8f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			// The slide scrubs the clip to 0.25 with the same 0.2 s timing as Combo4.
			player.animator.Play ("Combo 6", 0, Mathf.Lerp (0.000f, 0.25f, time));

			yield return null;
		} 
		while (time < 1);

		player.animator.Play ("Combo 6", 0, 0.25f);
		enemy.script.animator.Play ("Combo 6 (react)", 0, 0);
		SpecialScreenShake (false);

        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		// There is no movement after contact; the coroutine only waits for the whole player clip
		// to reach 1.
		do 
		{
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 1.000f);

		// Three sounds mark the finishing blow, and then the Sit death is forced.
		AudioManager.audioManager.Play ("attack dux ryu", 1, false, false, -1, 0);
		AudioManager.audioManager.Play ("power", 1, false, false, -1, 0);
		AudioManager.audioManager.Play ("pain", 1, false, false, -1, 0);

		forceDeath = EnumDeath.Sit;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		player.animator.Play ("Combo 6", 0, 1.000f);
		// These are the same slow-time values as Combo4, 5, 7 and 9.
		SetSlowTime (0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

		LimbTrailsDisable ();
		SpecialEnd ();
	}

    // SPECIAL SPARRING COMBO 7 TO BACK GRAB
	IEnumerator SpecialCombo7(int suppliedEnemy)
    {
		// Combo7 has the same opening as Combo6, including sticking the right-hand weapon in the
		// ground.
		SpecialStart (EnumSpecialType.SpecialCombo7, EnumAttackType.Normal);

		if (player.scriptWeaponDropRight != null) 
		{
			StickWeaponInGround ();
		}
		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");
 
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			endX = enemy.actor.transform.position.x + 0.8f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		} 
		do 
		{
			// time rises by ten times deltaTime, which halves the slide to about 0.1 s, and the
			// clip only reaches 0.1 before contact.
			time += Time.deltaTime * 10;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			player.animator.Play ("Combo 7", 0, Mathf.Lerp (0.000f, 0.100f, time));

			yield return null;
		} 
		while (time < 1);

		player.animator.Play ("Combo 7", 0, 0.100f);
		enemy.script.animator.Play ("Combo 7 (react)", 0, 0);
		SpecialScreenShake (false);

        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		// The coroutine waits until 0.8666667 of the player clip, then forces FlipBack.
		do 
		{
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 0.8666667f);

		forceDeath = EnumDeath.FlipBack;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		player.animator.Play ("Combo 7", 0, 0.8666667f);
		SetSlowTime (0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

		LimbTrailsDisable ();
		SpecialEnd ();
	}

    // SPECIAL SPARRING COMBO 8 TO WIND SOFT TOSS
	IEnumerator SpecialCombo8(int suppliedEnemy)
    {
		// Combo8 skips the enemy reaction clip and any wait on the animator. The target dies right
		// after the slide.
		SpecialStart (EnumSpecialType.SpecialCombo8, EnumAttackType.Normal);

		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
 
		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
 
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);
 
		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			endX = enemy.actor.transform.position.x + 0.8f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			player.animator.Play ("Combo 8", 0, Mathf.Lerp (0.000f, 0.44444445f, time));

			yield return null;
		} 
		while (time < 1);

		player.animator.Play ("Combo 8", 0, 0.44444445f);

		// The second DieStart argument is 0.1 here, as in Combo11; the other combos pass 10.
		forceDeath = EnumDeath.FallBack;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 0.1f, false, false);
		} 
		else
		{
			enemy.script.DieStart (EnumSide.Right, 0.1f, false, false);
		}

		player.animator.Play ("Combo 8", 0, 0.44444445f);

		// These slow-time values differ from those in Combo4 through 7. The shake is called with
		// true, where earlier calls pass false.
		SetSlowTime (0, 0.005f, 0, 0.2f, 0.5f, false, false, false, false);
		SpecialScreenShake (true);

        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		//update so the player moves sideways against knockback
		time = 0;
		// The player is pushed 2 units after the kill, toward the same side as the sideways move
		// in Combo5, with the same sqrt easing. For example, at time 0.5 the factor is about
		// 0.707, which is about 1.41 units.
		startX = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90) 
		{
			endX = startX - 2;
		} 
		else 
		{
			endX = startX + 2;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, Mathf.Pow (time, 0.5f)), player.actor.transform.position.y,
				player.actor.transform.position.z);
			yield return null;
		} 
		while (time < 1);

		// The throw-ready handoff runs only after the 2-unit push is done.
		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

		LimbTrailsDisable ();
		SpecialEnd ();
	}

    //Crouch Front Kick and Grab Handle
	IEnumerator SpecialCombo9(int suppliedEnemy)
    {
		// Combo9 has the same opening as Combo6, including sticking the right-hand weapon in the
		// ground.
		SpecialStart (EnumSpecialType.SpecialCombo9, EnumAttackType.Normal);

		if (player.scriptWeaponDropRight != null) 
		{
			StickWeaponInGround ();
		}
		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}

		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			endX = enemy.actor.transform.position.x + 0.8f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.8f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			// Here the enemy reaction is scrubbed together with the player. The player clip goes
			// to 0.44444445 while the enemy clip goes to 0.5714286, so the reaction is already
			// under way at contact.
			player.animator.Play ("Combo 9", 0, Mathf.Lerp (0.000f, 0.44444445f, time));
			enemy.script.animator.Play ("Combo 9 (react)", 0, Mathf.Lerp (0.000f, 0.5714286f, time));

			yield return null;
		} 
		while (time < 1);

		// Both clips are snapped to their contact frames so the animators resume in sync.
		player.animator.Play ("Combo 9", 0, 0.44444445f);
		enemy.script.animator.Play ("Combo 9 (react)", 0, 0.5714286f);
		SpecialScreenShake (false);

		// The coroutine waits until the player clip passes 0.9111111, then forces the Roll death.
		do 
		{
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 0.9111111f);

		forceDeath = EnumDeath.Roll;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		player.animator.Play ("Combo 9", 0, 0.9111111f);
		SetSlowTime (0, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);

        // The blood emitter fires after the kill, as in Combo4.
        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

		LimbTrailsDisable ();
		SpecialEnd ();
	}

    //Crouch Back Spin Kick
	IEnumerator SpecialCombo10(int suppliedEnemy)
    {
		// Combo10 has the same opening as Combo6, including sticking the right-hand weapon in the
		// ground.
		SpecialStart (EnumSpecialType.SpecialCombo10, EnumAttackType.Normal);

		if (player.scriptWeaponDropRight != null) 
		{
			StickWeaponInGround ();
		}
		LimbTrailsEnable ();

		EnemyList enemy;
		if (suppliedEnemy > -1) 
		{
			enemy = enemyList [suppliedEnemy];
		} 
		else 
		{
			enemy = SpecialFindEnemyTarget (EnumSide.None, false);
		}
		if (enemy == null) 
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
 
		if (enemy.script.isBrawler) 
		{
			BrawlEnd ();
		}
		if (enemy.script.isThrower) 
		{
			enemy.script.StopAllCoroutines ();
		}

		enemy.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemy.actor, 0, true, null);

		SpecialFaceEachOther (enemy, false);
		SetZLayer (enemy.script, "enemy back");

		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90) 
		{
			// This combo uses the 0.6 stopping offset, as Combo4 does.
			endX = enemy.actor.transform.position.x + 0.6f;
		} 
		else 
		{
			endX = enemy.actor.transform.position.x - 0.6f;
		} 
		do 
		{
			time += Time.deltaTime * 5;
			if (time > 1) 
			{
				time = 1;
			}
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y,
				player.actor.transform.position.z);
			// The player clip is scrubbed to 0.2 and the enemy reaction to 0.5714286, paired as in
			// Combo9.
			player.animator.Play ("Combo 10", 0, Mathf.Lerp (0.000f, 0.200f, time));
			enemy.script.animator.Play ("Combo 10 (react)", 0, Mathf.Lerp (0.000f, 0.5714286f, time));

			yield return null;
		} 
		while (time < 1);

		player.animator.Play ("Combo 10", 0, 0.200f);
		enemy.script.animator.Play ("Combo 10 (react)", 0, 0.5714286f);
		SpecialScreenShake (false);

        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

		// The coroutine waits until the player clip passes 0.45, then forces FlipBack.
		do 
		{
			yield return null;
		} 
		while(player.animatorInfo.normalizedTime < 0.450f);

		forceDeath = EnumDeath.FlipBack;
		if (player.transformRotateTarget > 90) 
		{
			enemy.script.DieStart (EnumSide.Left, 10, false, false);
		} 
		else 
		{
			enemy.script.DieStart (EnumSide.Right, 10, false, false);
		} 

		player.animator.Play ("Combo 10", 0, 0.450f);
		// The third SetSlowTime argument is 0.25 here, where every other 0.1-start call in these
		// combos passes 0.1.
		SetSlowTime (0, 0.1f, 0.25f, 0.25f, 0.25f, false, false, false, false);

		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

		LimbTrailsDisable ();
		SpecialEnd ();
	}

    //Dux Ryu High
    IEnumerator SpecialCombo11(int suppliedEnemy)
    {
        // Combo11 has no separate wait phase: the whole player clip plays inside the slide.
        SpecialStart (EnumSpecialType.SpecialCombo11, EnumAttackType.Normal);

        LimbTrailsEnable ();

        EnemyList enemy;
        if (suppliedEnemy > -1) 
        {
            enemy = enemyList [suppliedEnemy];
        }
        else
        {
            enemy = SpecialFindEnemyTarget (EnumSide.None, false);
        }
        if (enemy == null) 
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        if (enemy.script.isBrawler) 
        {
            BrawlEnd ();
        }
        if (enemy.script.isThrower) 
        {
            enemy.script.StopAllCoroutines ();
        }

        enemy.script.transformBox.gameObject.SetActive (false);
        ClearEnemies (enemy.actor, 0, true, null);

        SpecialFaceEachOther (enemy, false);
        SetZLayer (enemy.script, "enemy back");
		 
        float time = 0;
        float startX = player.actor.transform.position.x;
        float endX;
        if (player.transformRotateTarget > 90)
        {
            endX = enemy.actor.transform.position.x + 0.8f;
        } 
        else 
        {
            endX = enemy.actor.transform.position.x - 0.8f;
        } 
        do 
        {
            time += Time.deltaTime * 5;
            if (time > 1) 
            {
                time = 1;
            }
            player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, time), player.actor.transform.position.y, 
				player.actor.transform.position.z);
            // The slide scrubs the clip from 0 to 1, so the animation ends exactly when the player
            // reaches endX, about 0.2 s later.
            player.animator.Play ("Combo 11", 0, Mathf.Lerp (0.000f, 1.000f, time));

            yield return null;
        } 
        while (time < 1);

        // The FlipHalf death uses the 0.1 second argument and the same slow time and shake as
        // Combo8. This combo creates no blood emitter.
        forceDeath = EnumDeath.FlipHalf;
        if (player.transformRotateTarget > 90)
        {
            enemy.script.DieStart (EnumSide.Left, 0.1f, false, false);
        } 
        else 
        {
            enemy.script.DieStart (EnumSide.Right, 0.1f, false, false);
        }

        player.animator.Play ("Combo 11", 0, 1.000f);

        SetSlowTime (0, 0.005f, 0, 0.2f, 0.5f, false, false, false, false);
        SpecialScreenShake (true);

		// The strike, power and pain sounds start together with the slow time.
		AudioManager.audioManager.Play ("attack dux ryu", 1, false, false, -1, 0);
		AudioManager.audioManager.Play ("power", 1, false, false, -1, 0);
		AudioManager.audioManager.Play ("pain", 1, false, false, -1, 0);

        //update so the player moves forward against the wind
        time = 0;
        // The push mirrors Combo8: 2 units toward the side the knockback moves, eased by
        // sqrt(time).
        startX = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90) 
		{
			endX = startX - 2;
		} 
		else 
		{
			endX = startX + 2;
		} 
        do 
        {
            time += Time.deltaTime * 5;
            if (time > 1) 
            {
                time = 1;
            }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (startX, endX, Mathf.Pow(time, 0.5f)), player.actor.transform.position.y,
				player.actor.transform.position.z);
            // The last frame is replayed each step so the pose stays fixed while the player moves.
            player.animator.Play ("Combo 11", 0, 1.000f);
            yield return null;
        } 
        while (time < 1);

		if (player.animator.GetBool ("Throw Mode")) 
		{
			if (player.throwingWeaponStats.martialArt.ToString ().Contains ("Throw")) 
			{
				player.animator.Play ("throw ready B", 0, 0);
			} 
			else 
			{
				player.animator.Play ("throw ready", 0, 0);
			}
			player.action = EnumCharacterAction.ThrowReady;
		} 
		else 
		{
			player.animator.SetBool ("Special To Throw Ready", false);
		}

        // Trails are turned off and SpecialEnd runs only after the push and the throw-ready
        // handoff are done.
        LimbTrailsDisable ();
        SpecialEnd ();
    }
}
