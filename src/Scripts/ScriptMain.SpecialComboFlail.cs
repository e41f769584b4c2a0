/*
 * Runs four scripted finishing moves, each as a coroutine against one enemy. Each move starts the
 * special, takes the enemy from enemyList or from SpecialFindEnemyTarget, stops that enemy's brawl
 * or throwing routines, hides its box, clears the scene around it and turns the pair to face each
 * other. It then slides the player into range while scrubbing the attack clip by hand. Loops keyed
 * to animator normalized times or elapsed time stage the blood, sound, shake and ragdoll effects.
 * All four share the class's player, enemyList and effect objects, and must open with SpecialStart
 * and close with SpecialEnd; the missing-target exit resets lockControls and specialType itself.
 */
using System.Collections;
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// Runs the flail finisher in four phases: a half-second approach, a wait until the player's
	/// clip passes 16/24, the skull-crush hit with its launch impulses, then one second of the
	/// skull piece drifting before cleanup.
	/// </summary>
	IEnumerator SpecialComboFlail (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialComboFlail, EnumAttackType.Normal);
		
		EnemyList enemy;
		// Any index of 0 or above is read straight from enemyList; only a negative value makes
		// SpecialFindEnemyTarget pick the target.
		if (suppliedEnemy > -1)
			enemy = enemyList[suppliedEnemy];
		else
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		
		// This path leaves by yield break before SpecialEnd, so it undoes the control lock and the
		// special type by hand.
		if (enemy == null)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		
		//Stop brawler / thrower routines
		if (enemy.script.isBrawler)
			BrawlEnd();
		// StopAllCoroutines acts on every coroutine started on the enemy's script, not only its
		// throwing routine.
		if (enemy.script.isThrower)
			enemy.script.StopAllCoroutines();
		
		enemy.script.transformBox.gameObject.SetActive(false);
		
		ClearEnemies(enemy.actor, 0, true, null);
		
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");
		
		float time = 0;
		// The player stops 1.7 units from the enemy, on the side chosen by transformRotateTarget.
		// For an enemy at x = 4 with a target above 90, endX is 5.7; otherwise it is 2.3.
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90)
			endX = enemy.actor.transform.position.x + 1.7f;
		else
			endX = enemy.actor.transform.position.x - 1.7f;
		// time grows at twice frame time and is clamped to 1, so the approach takes about 0.5 s.
		// Position and clip are driven from the same value, so the player reaches endX just as the
		// clip reaches 6/23. After 0.25 s, time is 0.5: the player is halfway there and the clip
		// is at 3/23.
		do
		{
			time += Time.deltaTime * 2;
			if (time > 1)
				time = 1;
			
			player.actor.transform.position = new Vector3(
				Mathf.Lerp(startX, endX, time), 
				player.actor.transform.position.y, 
				player.actor.transform.position.z);
			
			player.animator.Play("Combo Flail", 0, Mathf.Lerp(0f, 6f/23f, time));
			
			yield return null;
		}
		while (time < 1);
		// From this pose the clip advances on its own, and the next loop only waits for it.
		player.animator.Play("Combo Flail", 0, 6f/23f);
		
		enemy.script.animator.Play("Combo Flail (react)", 0, 0);
		
		CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);
		
		SpecialScreenShake(false);
		
		// Nothing in this loop reads the animator directly, so it ends only when
		// player.animatorInfo is refreshed elsewhere and reports at least 16/24.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 16f/24f);
		AudioManager.audioManager.Play("bone", 0.5f, false, false, -1, 0);
		
		enemy.script.meshRendererEyes.enabled = false;
		enemy.script.spriteRendererStroke[4].enabled = false;
		
		gameobjectSkullCrush.SetActive(true);
		gameobjectSkullCrush.transform.position = enemy.script.transformHeadCenter.position;
		// The effect is tilted 45 degrees when the enemy is to the player's right and 135 degrees
		// when it is to the left. The same left/right test later sets which way the piece drifts.
		if (enemy.actor.transform.position.x > player.actor.transform.position.x)
			gameobjectSkullCrush.transform.rotation = Quaternion.Euler(0, 0, 45);
		else
			gameobjectSkullCrush.transform.rotation = Quaternion.Euler(0, 0, 135);
		
		ScriptSkullCrush scriptSkullCrush = gameobjectSkullCrush.GetComponent<ScriptSkullCrush>();
		// Every sprite of the skull-crush object gets one colour: a fixed colour while
		// toggleSkinColoredHead is on, otherwise the enemy's own color.
		for (int i = 0; i < scriptSkullCrush.spriteRenderer.Length; i++)
		{
			if (GameControl.control.toggleSkinColoredHead.isOn)
				scriptSkullCrush.spriteRenderer[i].color = new Color(1, 0.7568628f, 0.5372549f);
			else
				scriptSkullCrush.spriteRenderer[i].color = enemy.script.color;
		}
		
		CreateBloodEmitter(gameobjectSkullCrush.transform, 0f, false, false, false);
		CreateBloodEmitter(enemy.script.transformHead, -90f, true, false, false);
		SpecialScreenShake(false);
		
		enemy.script.TurnIntoRagdoll();
		enemy.script.routineDie.DeadDropDown();
		player.animator.Play("Combo Flail", 0, 0.6666667f);
		
		// A target above 90 pushes rigidbodies 0 and 6 with (-20, 20), up and to the left;
		// otherwise with (20, 20). No other rigidbody gets an impulse.
		if (player.transformRotateTarget > 90)
		{
			enemy.script.rigidbodies[0].AddForce(new Vector2(-1, 1) * 20, ForceMode2D.Impulse);
			enemy.script.rigidbodies[6].AddForce(new Vector2(-1, 1) * 20, ForceMode2D.Impulse);
		}
		else
		{
			enemy.script.rigidbodies[0].AddForce(new Vector2(1, 1) * 20, ForceMode2D.Impulse);
			enemy.script.rigidbodies[6].AddForce(new Vector2(1, 1) * 20, ForceMode2D.Impulse);
		}
		
		// For one second the skull piece moves one unit per second on each axis, upward and away
		// from the player, ending about one unit up and one aside. The player's clip is pinned to
		// its last frame once it runs past the end.
		time = 0f;
		do
		{
			time +=  Time.deltaTime;
			if (enemy.actor.transform.position.x > player.actor.transform.position.x)
				gameobjectSkullCrush.transform.position += new Vector3(Time.deltaTime, Time.deltaTime);
			else
				gameobjectSkullCrush.transform.position += new Vector3(-Time.deltaTime, Time.deltaTime);
			if (player.animatorInfo.normalizedTime > 1)
				player.animator.Play("Combo Flail", 0, 1);
			
			yield return null;
		}
		while (time < 1f);
		
		enemy.script.DropAndTakeWeapons(false);
		
		//Make Duxio's throwing knives appear again if applicable
		if (player.animator.GetBool("Throw Mode"))
		{
			// The stance is picked by matching text in the enum name: a martialArt whose name
			// contains "Throw" plays "throw ready B", any other plays "throw ready". Either way,
			// action becomes ThrowReady.
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0);
			else
				player.animator.Play("throw ready", 0, 0);
			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}
		
		// The kill is counted before SpecialEnd closes the special opened by SpecialStart.
		UpdateEnemiesKilled(enemy.script, false);
		
		SpecialEnd();
		
		yield break;
	}
	
	/// <summary>
	/// Runs the chainsaw finisher. The approach runs at five times frame speed, about 0.2 s, and
	/// stops 1.2 units from the enemy with the clip scrubbed to 0.35. The enemy then rides on the
	/// player's weapon transform until both clips finish, and finally splits into two halves.
	/// </summary>
	IEnumerator SpecialComboChainsaw (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialComboChainsaw, EnumAttackType.Normal);
		
		EnemyList enemy;
		if (suppliedEnemy > -1)
			enemy = enemyList[suppliedEnemy];
		else
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		
		if (enemy == null)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		
		//Stop brawler / thrower routines
		if (enemy.script.isBrawler)
			BrawlEnd();
		if (enemy.script.isThrower)
			enemy.script.StopAllCoroutines();
		
		enemy.script.transformBox.gameObject.SetActive(false);
		
		ClearEnemies(enemy.actor, 0, true, null);
		
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");
		
		// Layer 1 runs the shake clip from before the approach until "Shake Stop" replaces it
		// after the split.
		player.animator.Play("Chainsaw Shake", 1, 0);
		
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90)
			endX = enemy.actor.transform.position.x + 1.2f;
		else
			endX = enemy.actor.transform.position.x - 1.2f;
		do
		{
			time += Time.deltaTime * 5;
			if (time > 1)
				time = 1;
			
			player.actor.transform.position = new Vector3(
				Mathf.Lerp(startX, endX, time), 
				player.actor.transform.position.y, 
				player.actor.transform.position.z);
			
			player.animator.Play("Combo Chainsaw", 0, Mathf.Lerp(0f, 0.35f, time));
			
			yield return null;
		}
		while (time < 1);
		player.animator.Play("Combo Chainsaw", 0, 0.35f);
		
		enemy.script.animator.Play("Combo Chainsaw (react)", 0, 0);
		
		AudioManager.audioManager.Play("blood large", 1, false, false, -1, 0);
		
		CreateBloodEmitter(enemy.script.transformBodyUpper, -20, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyUpper, 160, true, false, false);
		
		SpecialScreenShake(false);
		
		// The enemy is reparented so it follows scriptWeaponDropRight while the clips play.
		// originalParent is kept so the enemy can be put back before it becomes a ragdoll.
		Transform originalParent = enemy.actor.transform.parent;
		enemy.actor.transform.parent = player.scriptWeaponDropRight.transform;
		
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 1);
		AudioManager.audioManager.Play("blood and guts", 1, false, false, -1, 0);
		AudioManager.audioManager.Play("scream 1", 1, false, false, -1, 0);
		// recentlyChosenAudioSource is read right after Play, so it refers to the scream's source,
		// which is cut off when the body splits.
		AudioSource sourceScream = AudioManager.audioManager.recentlyChosenAudioSource;
		// The player's clip is held at its end while the enemy's layer-0 clip is read directly
		// from its animator until that clip completes.
		do
		{
			player.animator.Play("Combo Chainsaw", 0, 1f);
			yield return null;
		}
		while (enemy.script.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
		
		enemy.actor.transform.SetParent(originalParent);
		
		// cutInHalf is set before TurnIntoRagdoll. Then hinge 0 is disabled and the upper body is
		// moved under transformRotate. The two horizontal impulses of 20 point in opposite
		// directions, and which one goes which way flips with the facing.
		enemy.script.cutInHalf = true;
		enemy.script.TurnIntoRagdoll();
		enemy.script.routineDie.DeadDropDown();
		player.animator.Play("Combo Chainsaw", 0, 1);
		
		enemy.script.hingeJoints[0].enabled = false;
		enemy.script.transformBodyUpper.parent = enemy.script.transformRotate;
		if (player.transformRotateTarget > 90)
		{
			enemy.script.rigidbodies[0].AddForce(new Vector2(1, 0) * 20, ForceMode2D.Impulse);
			enemy.script.rigidbodies[6].AddForce(new Vector2(-1, 0) * 20, ForceMode2D.Impulse);
		}
		else
		{
			enemy.script.rigidbodies[0].AddForce(new Vector2(-1, 0) * 20, ForceMode2D.Impulse);
			enemy.script.rigidbodies[6].AddForce(new Vector2(1, 0) * 20, ForceMode2D.Impulse);
		}
		
		CreateBloodEmitter(enemy.script.transformBodyUpper, 90, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90, true, false, false);
		
		AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
		AudioManager.audioManager.Play("blood large", 1, false, false, -1, 0);
		AudioManager.audioManager.Play("power", 1, false, false, -1, 0);
		
		// The null check covers the case where Play left no source to record.
		if (sourceScream != null)
			sourceScream.Stop();
		
		player.animator.Play("Shake Stop", 1, 0);
		
		SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f, false, false, false, false);
		SpecialScreenShake(true);
		
		// Holds the player's last frame for half a second of summed Time.deltaTime before the
		// weapon and kill cleanup.
		time = 0;
		do
		{
			time += Time.deltaTime;
			player.animator.Play("Combo Chainsaw", 0, 1f);
			yield return null;
		}
		while (time < 0.5f);
		
		enemy.script.DropAndTakeWeapons(false);
		
		//Make Duxio's throwing knives appear again if applicable
		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0);
			else
				player.animator.Play("throw ready", 0, 0);
			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}
		
		UpdateEnemiesKilled(enemy.script, false);
		
		SpecialEnd();
		
		yield break;
	}
	
	/// <summary>
	/// Runs the light-sword finisher. A one-second approach to 1.2 units scrubs the clip to 62/65.
	/// The enemy then stumbles and slides away until its clip is half done, is split in two, and is
	/// pushed for one more second.
	/// </summary>
	IEnumerator SpecialComboLightSword (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialComboLightSword, EnumAttackType.Normal);
		
		EnemyList enemy;
		if (suppliedEnemy > -1)
			enemy = enemyList[suppliedEnemy];
		else
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		
		if (enemy == null)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		
		//Stop brawler / thrower routines
		if (enemy.script.isBrawler)
			BrawlEnd();
		if (enemy.script.isThrower)
			enemy.script.StopAllCoroutines();
		
		enemy.script.transformBox.gameObject.SetActive(false);
		
		ClearEnemies(enemy.actor, 0, true, null);
		
		SpecialFaceEachOther(enemy, false);
		SetZLayer(enemy.script, "enemy front");
		
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90)
			endX = enemy.actor.transform.position.x + 1.2f;
		else
			endX = enemy.actor.transform.position.x - 1.2f;
		do
		{
			time += Time.deltaTime * 1;
			if (time > 1)
				time = 1;
			
			player.actor.transform.position = new Vector3(
				Mathf.Lerp(startX, endX, time), 
				player.actor.transform.position.y, 
				player.actor.transform.position.z);
			
			player.animator.Play("Combo Light Sword", 0, Mathf.Lerp(0f, 62f/65f, time));
			
			yield return null;
		}
		while (time < 1);
		player.animator.Play("Combo Light Sword", 0, 62f/65f);
		
		enemy.script.animator.Play("stumble");
		
		SpecialScreenShake(false);
		
		CreateBloodEmitter(enemy.script.transformBodyUpper, 90, false, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90, false, false, false);
		
		// The enemy moves 2 units per second in world space, leftward when the target is above 90,
		// until its current layer-0 state reaches 0.5. The player's clip is pinned to its end once
		// it passes 1.
		do
		{
			if (player.animatorInfo.normalizedTime > 1)
				player.animator.Play("Combo Light Sword", 0, 1);
				
			if (player.transformRotateTarget > 90)
				enemy.actor.transform.Translate(Vector3.left * Time.deltaTime * 2, Space.World);
			else
				enemy.actor.transform.Translate(Vector3.right * Time.deltaTime * 2, Space.World);

			if (player.animatorInfo.normalizedTime > 1)
				player.animator.Play("Combo Light Sword", 0, 1);
			
			yield return null;
		}
		while (enemy.script.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f);
		
		enemy.script.cutInHalf = true;
		enemy.script.TurnIntoRagdoll();
		enemy.script.routineDie.DeadDropDown();
		
		enemy.script.hingeJoints[0].enabled = false;
		enemy.script.transformBodyUpper.parent = enemy.script.transformRotate;
		
		CreateBloodEmitter(enemy.script.transformBodyUpper, 90, true, false, false);
		CreateBloodEmitter(enemy.script.transformBodyLower, -90, true, false, false);
		
		time = 0f;
		// ForceMode2D.Force is applied every frame for one second, so this is a steady push, not a
		// single impulse. Its magnitude is 15 in the branch above 90 and 20 in the other.
		do
		{
			time +=  Time.deltaTime;
				
			if (player.transformRotateTarget > 90)
				enemy.script.rigidbodies[0].AddForce(new Vector2(-1, 1) * 15, ForceMode2D.Force);
			else
				enemy.script.rigidbodies[0].AddForce(new Vector2(1, 1) * 20, ForceMode2D.Force);

			if (player.animatorInfo.normalizedTime > 1)
				player.animator.Play("Combo Light Sword", 0, 1);
			
			yield return null;
		}
		while (time < 1);
		
		enemy.script.DropAndTakeWeapons(false);
		
		//Make Duxio's throwing knives appear again if applicable
		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
				player.animator.Play("throw ready B", 0, 0);
			else
				player.animator.Play("throw ready", 0, 0);
			player.action = EnumCharacterAction.ThrowReady;
		}
		else
		{
			player.animator.SetBool("Special To Throw Ready", false);
		}
		
		UpdateEnemiesKilled(enemy.script, false);
		
		SpecialEnd();
		
		yield break;
	}
	
	/// <summary>
	/// Runs the lightning finisher. A 0.2 s dash stops 0.6 units from the enemy and hits it,
	/// knocking it back 3 units over one second. After the full "Lightning Attack" clip, about 1.5
	/// s of flickering bolts play. The body is then ragdolled, lifted and spun.
	/// </summary>
	IEnumerator SpecialLightning (int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialLightning, EnumAttackType.Normal);
		
		EnemyList enemy;
		if (suppliedEnemy > -1)
			enemy = enemyList[suppliedEnemy];
		else
			enemy = SpecialFindEnemyTarget(EnumSide.None, false);
		
		if (enemy == null)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		
		//Stop brawler / thrower routines
		if (enemy.script.isBrawler)
			BrawlEnd();
		if (enemy.script.isThrower)
			enemy.script.StopAllCoroutines();

		enemy.script.transformBox.gameObject.SetActive(false);
		
		ClearEnemies(enemy.actor, 5f, true, null);
			
		SpecialFaceEachOther(enemy, false);
			
		AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.Miss, false, false, false, false);
		
		float time = 0;
		float startX = player.actor.transform.position.x;
		float endX;
		if (player.transformRotateTarget > 90)
			endX = enemy.actor.transform.position.x + 0.6f;
		else
			endX = enemy.actor.transform.position.x - 0.6f;
		
		player.animator.SetFloat("Attack", 23f);
		
		do
		{
			time += Time.deltaTime * 5;
			if (time > 1)
				time = 1;
			
			// Unlike the other moves, the player's y and z are copied from the enemy, so the two
			// line up in height and depth.
			player.actor.transform.position = new Vector3(
				Mathf.Lerp(startX, endX, time), 
				enemy.actor.transform.position.y, 
				enemy.actor.transform.position.z);
			
			player.animator.Play("DuxRyu", 0, Mathf.Lerp(0f, 7f/60f, time));
			
			yield return null;
		}
		while (time < 1);
		AudioManager.audioManager.Play("bone", 1, false, false, -1, 0);
		AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
		
		enemy.script.animator.Play("fall back", 0, 0);
		
		SpecialScreenShake(false);
		
		time = 0;
		
		startX = enemy.actor.transform.position.x;
		if (player.transformRotateTarget > 90)
			endX = startX - 3;
		else
			endX = startX + 3;
		
		bool stopAnimating = false;
		// Mathf.Pow(time, 0.5) front-loads the knockback: at time 0.25 the enemy has already
		// covered 1.5 of the 3 units. Mathf.Lerp clamps t, so overshooting 1 on the last frame
		// stays at endX, and z is forced to 0.
		do
		{
			time +=  Time.deltaTime;
			enemy.actor.transform.position = new Vector3(
				Mathf.Lerp(startX, endX, Mathf.Pow(time, 0.5f)), 
				enemy.actor.transform.position.y, 
				0);
			
			// stopAnimating latches the first time the clip reaches its end, and from then on it
			// pins the last frame for the rest of the loop.
			if (stopAnimating == false)
				if (player.animatorInfo.normalizedTime >= 1)
					stopAnimating = true;
			if (stopAnimating)
				player.animator.Play("DuxRyu", 0, 1);
			
			yield return null;
		}
		while (time < 1);
		
		player.animator.Play("Lightning Attack", 0, 0);
		player.animator.Play("Knife Struggle Arm Shake", 1, 0);
		
		// The threshold works out to 1, so this waits for the whole "Lightning Attack" clip.
		do
		{
			yield return null;
		}
		while (player.animatorInfo.normalizedTime < 102f/102f);
		
		enemy.script.animator.Play("Lightning Shake", 0, 0);
		
		yield return new WaitForEndOfFrame();
		
		gameobjectLightning.SetActive(true);
		
		// The bolt is attached to the right hand when mirroredAttack is true and to the left hand
		// otherwise. It is then zeroed onto that hand and turned 90 degrees on Y.
		if (player.mirroredAttack == true)
			gameobjectLightning.transform.parent = player.transformHandRight;
		else
			gameobjectLightning.transform.parent = player.transformHandLeft;
		gameobjectLightning.transform.localPosition = Vector3.zero;
		gameobjectLightning.transform.localEulerAngles = new Vector3(0, 90, 0);
		
		// line1 is a 10-point beam from the hand to the upper body, and line2 is a 20-point
		// scatter around the lower body. Their base points are stored so each jitter is drawn
		// around a fixed shape rather than added onto the last one.
		scriptLightning.line1.startWidth = 0.2f;
		scriptLightning.line1.endWidth = 0.2f;
		scriptLightning.line2.startWidth = 0.1f;
		scriptLightning.line2.endWidth = 0.1f;
		scriptLightning.system1.Stop();
		scriptLightning.line1.startColor = new Color(50/255f, 200/255f, 200/255f);
		scriptLightning.line1.endColor = new Color(50/255f, 200/255f, 200/255f);
		scriptLightning.line2.startColor = new Color(50/255f, 200/255f, 200/255f);
		scriptLightning.line2.endColor = new Color(50/255f, 200/255f, 200/255f);
		scriptLightning.line1.positionCount = 10;
		scriptLightning.line2.positionCount = 20;
		
		Vector3[] originalPostions1 = new Vector3[10];
		Vector3[] originalPostions2 = new Vector3[20];
		
		scriptLightning.line1.SetPosition(0, gameobjectLightning.transform.position);
		scriptLightning.line1.SetPosition(9, enemy.script.transformBodyUpper.position);
		
		scriptLightning.line1.sortingLayerName = "Default";
		scriptLightning.line2.sortingLayerName = "Default";
		
		originalPostions1[0] = gameobjectLightning.transform.position;
		originalPostions1[1] = enemy.script.transformBodyUpper.position;
		// Points 1 to 8 sit at i/9 along the hand-to-upper-body segment; i = 3 lies one third of
		// the way. The jitter loop also touches only 1 to 8, so the two ends never move.
		for (int i = 1; i < 9; i++)
		{
			scriptLightning.line1.SetPosition(i, Vector3.Lerp(gameobjectLightning.transform.position, enemy.script.transformBodyUpper.position, i / 9f));
			originalPostions1[i] = Vector3.Lerp(gameobjectLightning.transform.position, enemy.script.transformBodyUpper.position, i / 9f);
		}
		
		// Each scatter point lies within ±0.5 of the lower body's x and y, with z 0.
		for (int i = 0; i < originalPostions2.Length; i++)
		{
			Vector3 position = new Vector3
			(
				enemy.script.transformBodyLower.position.x + UnityEngine.Random.Range(-.5f, .5f), 
				enemy.script.transformBodyLower.position.y + UnityEngine.Random.Range(-.5f, .5f),
				0
			);
			scriptLightning.line2.SetPosition(i, position);
			originalPostions2[i] = position;
		}
		
		AudioManager.audioManager.Play("electricute", 1, true, false, -1, 0);
		// The spark source is kept so it can be stopped once the electrocution loop ends.
		AudioSource sourceSpark = AudioManager.audioManager.recentlyChosenAudioSource;
		
		AudioManager.audioManager.Play("scream 3", 1, false, false, -1, 0);
		
		// time is a 0.05 s countdown that is reset whenever it goes negative, so the bolts are
		// redrawn about 20 times a second, at most once per frame. killTime grows at
		// deltaTime/1.5, so the loop lasts about 1.5 s.
		time = 0.05f;
		float killTime = 0;
		do
		{
			time -= Time.deltaTime;
			killTime += Time.deltaTime / 1.5f;
			if (time < 0)
			{
				time = 0.05f;
				
				for (int i = 1; i < 9; i++)
				{
					scriptLightning.line1.SetPosition
					(
						i, 
						originalPostions1[i] + new Vector3(UnityEngine.Random.Range(-.1f, .1f), UnityEngine.Random.Range(-.5f, .5f), 0)
					);
				}
				for (int i = 0; i < originalPostions2.Length; i++)
				{
					scriptLightning.line2.SetPosition
					(
						i,
						originalPostions2[i] + new Vector3(UnityEngine.Random.Range(-.5f, .5f), UnityEngine.Random.Range(-.5f, .5f), 0)
					);
				}
				
				// The integer Range(0, 2) returns 0 or 1, so each redraw has an even chance of
				// showing the skeleton object, bound to this enemy and its zLayer, with a shake.
				// Otherwise the skeleton is hidden.
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					enemy.script.colorFadeCounter = 1;
					// FindSpeedNoHalt is clamped to 4..9 and mapped onto a wait from 2 down to
					// 0.5. A speed of 4 or less gives 2, and 9 or more gives 0.5.
					enemy.script.colorFadeWait = Mathf.Lerp(2f, 0.5f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5);
					
					gameobjectSkeleton.SetActive(true);
					scriptSkeleton.scriptEnemy = enemy.script;
					scriptSkeleton.SetLayer(enemy.script.zLayer);
					
					//Shake screen
					SpecialScreenShake(true);
				}
				else
				{
					gameobjectSkeleton.SetActive(false);
				}
			}
			
			player.animator.Play("Lightning Attack", 0, 1f);
			
			yield return null;
		}
		while (killTime < 1);
		
		if (sourceSpark != null)
			sourceSpark.Stop();
		
		AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);
		AudioManager.audioManager.Play("sizzle", 1, false, false, -1, 0);
		
		player.animator.Play("Shake Stop", 1, 0);
		
		//Remove skeleton effect
		enemy.script.colorFadeCounter = 1;
		enemy.script.colorFadeWait = Mathf.Lerp(2f, 0.5f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5);
		
		// The same fade values are set once more just before the skeleton and the bolt are hidden.
		gameobjectSkeleton.SetActive(false);
		gameobjectLightning.SetActive(false);

		enemy.script.TurnIntoRagdoll();
		enemy.script.routineDie.DeadDropDown();
		enemy.script.DropAndTakeWeapons(true);
		
		// Every rigidbody gets an upward impulse of 10. Then only indices 0 and 6 get torque of
		// 300, with its sign set by the facing.
		for (int i = 0; i < enemy.script.rigidbodies.Length; i++)
		{
			enemy.script.rigidbodies[i].AddForce(new Vector2(0, 1) * 10, ForceMode2D.Impulse);
		}
		
		if (player.transformRotateTarget > 90)
		{
			enemy.script.rigidbodies[0].AddTorque(300f);
			enemy.script.rigidbodies[6].AddTorque(300f);
		}
		else
		{
			enemy.script.rigidbodies[0].AddTorque(-300f);
			enemy.script.rigidbodies[6].AddTorque(-300f);
		}
		
		SpecialScreenShake(false);
		
		UpdateEnemiesKilled(enemy.script, false);
		
		SpecialEnd();
		
		yield break;
	}
}
