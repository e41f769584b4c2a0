/*
 * Runs a beam struggle between the player and one enemy as a coroutine, spread across frames. It
 * picks a target, slides the player into place, plays a charge-up animation and then spawns two
 * beams that meet at a clash point between the fighters. Each frame, attack input pushes that
 * point toward the enemy while it drifts back toward the player; whichever fighter it reaches
 * loses. A short wind-down then follows, both fighters are reset and SpecialEnd is called. It
 * shares ScriptMain state such as lockControls, specialType, specialTargetEnemy and forceDeath
 * with the rest of the partial class.
 */
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public partial class ScriptMain : MonoBehaviour
{
	#region Special
	//beam battle
	IEnumerator SpecialBeamBattle(int suppliedEnemy)
	{
		SpecialStart(EnumSpecialType.SpecialBeamBattle, EnumAttackType.Normal);
		gameobjectStruggle.SetActive(true);
		
		//define target
		EnemyList EL;
		// A non-negative argument is an index into enemyList; -1 or any lower value makes the
		// coroutine search for a target instead.
		if(suppliedEnemy > -1)
		{
			EL = enemyList[suppliedEnemy];
		}
		else
		{
			EL = SpecialFindEnemyTarget(EnumSide.None, false);
		}
		// SpecialStart has already run by this point, so the coroutine clears lockControls and
		// specialType itself before it exits early.
		if(EL == null){lockControls = false; specialType = EnumSpecialType.NotActive; yield break;}
		specialTargetEnemy = EL.actor;
		
		
		//additionals
		if(EL.script.isBrawler){BrawlEnd();}
		if(EL.script.isThrower){EL.script.StopAllCoroutines();}
		EL.script.transformBox.gameObject.SetActive(false);
		ClearEnemies(EL.actor, 7.5f, true, null);
		
		//make sure facing each other correctly
		SpecialFaceEachOther(EL, false);
		
		
		
		EL.script.hadASpecialStruggle = true;
		if(EL.script.specialEnemy != EnumSpecialEnemy.NotActive)
		{
			EL.script.canvasSign.enabled = false;
			EL.script.signEnabled = false;
		}
		
			
			
		//sound
		AudioManager.audioManager.Play("beam battle a");
		
		//move player next to the enemy
		float moveTarget = 0;
		// When transformRotateTarget is above 90, the player stands 0.6 to the right of the enemy
		// (higher x); otherwise the player stands 0.6 to the left.
		float playerX = player.actor.transform.position.x;
		if(player.transformRotateTarget > 90){
			moveTarget = EL.actor.transform.position.x + 0.6f;
		}else{
			moveTarget = EL.actor.transform.position.x - 0.6f;
		}
		// i grows by deltaTime * 10, so the slide takes about 0.1 s. It is clamped to 1 so the
		// last frame lands exactly on moveTarget, and the player and enemy body offsets (3.3 and
		// 2.7) reach full value at the same moment.
		float i = 0;
		do
		{
			i += Time.deltaTime * 10;
			if(i > 1){i = 1;}
			player.actor.transform.position = new Vector3(Mathf.Lerp(playerX, moveTarget, i), player.actor.transform.position.y, player.actor.transform.position.z);
			if(player.transformRotateTarget > 90)
			{
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, 3.3f, i), 0.7212f, 0);
				player.animatorShield.transform.localPosition = new Vector3(Mathf.Lerp(0, 3.3f, i), 0.732f, 0);
				EL.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, -2.7f, i), 0.7212f, 0);
			}
			else
			{
				player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, -3.3f, i), 0.7212f, 0);
				player.animatorShield.transform.localPosition = new Vector3(Mathf.Lerp(0, -3.3f, i), 0.732f, 0);
				EL.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0, 2.7f, i), 0.7212f, 0);
			}
			yield return null;
		}
		while(i < 1);
		
		//start animation and keep looping
		player.animator.Play("Beam Attack");
		EL.script.animator.Play("Beam Attack");
		beamBattlePreparePlayer.SetActive(true);
		beamBattlePreparePlayer.transform.parent = player.transformHandRight;
		beamBattlePreparePlayer.transform.localPosition = Vector3.zero;
		beamBattlePrepareEnemy.SetActive(true);
		beamBattlePrepareEnemy.transform.parent = EL.script.transformHandRight;
		beamBattlePrepareEnemy.transform.localPosition = Vector3.zero;
		ParticleSystem.MainModule main3 = scriptBeamBattlePreparePlayer.system1.main;
		ParticleSystem.MainModule main4 = scriptBeamBattlePreparePlayer.system2.main;
		main3.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		main4.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		ParticleSystem.MainModule main5 = scriptBeamBattlePrepareEnemy.system1.main;
		ParticleSystem.MainModule main6 = scriptBeamBattlePrepareEnemy.system2.main;
		main5.startColor = EL.script.colorBright;
		main6.startColor = EL.script.colorBright;
		// Holds here until the player's animatorInfo reports a normalized time of at least 1,
		// meaning the charge-up clip has played through once.
		do
		{
			yield return null;
		}
		while(player.animatorInfo.normalizedTime < 1f);
		
		//player chooses start point between two plants; 50% for now
		float playerPosition = 0;
		if(player.transformRotateTarget > 90){
			playerPosition = EL.script.transformRotate.position.x + ((player.transformRotate.position.x - EL.script.transformRotate.position.x) / 2);
		}else{
			playerPosition = player.transformRotate.position.x + ((EL.script.transformRotate.position.x - player.transformRotate.position.x) / 2);
		}

		
		
		beamBattlePreparePlayer.SetActive(false);
		beamBattlePrepareEnemy.SetActive(false);
		beamBattlePlayer.SetActive(true);
		beamBattlePlayer.transform.parent = player.transformHandRight;
		beamBattlePlayer.transform.localPosition = Vector3.zero;
		beamBattlePlayer.transform.localEulerAngles = new Vector3(0, 90, 0);
		beamBattleEnemy.SetActive(true);
		beamBattleEnemy.transform.parent = EL.script.transformHandRight;
		beamBattleEnemy.transform.localPosition = Vector3.zero;
		beamBattleEnemy.transform.localEulerAngles = new Vector3(0, 90, 0);
		
		ParticleSystem.MainModule main = scriptBeamBattlePlayer.system1.main;
		main.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		scriptBeamBattlePlayer.line1.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		scriptBeamBattlePlayer.line1.endColor = new Color(1f, 0.27058825f, 0.11764706f);
		scriptBeamBattlePlayer.line2.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		scriptBeamBattlePlayer.line2.endColor = new Color(1f, 0.27058825f, 0.11764706f);
		// Each beam is drawn as two lines running from the hand to the clash point's x. The lines
		// keep the hand's y and use z 0, and they are redrawn every frame below.
		scriptBeamBattlePlayer.line1.positionCount = 2;
		scriptBeamBattlePlayer.line1.SetPosition(0, beamBattlePlayer.transform.position);
		scriptBeamBattlePlayer.line1.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
		scriptBeamBattlePlayer.line1.sortingLayerName = "fragment front";
		scriptBeamBattlePlayer.line2.positionCount = 2;
		scriptBeamBattlePlayer.line2.SetPosition(0, beamBattlePlayer.transform.position);
		scriptBeamBattlePlayer.line2.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
		scriptBeamBattlePlayer.line2.sortingLayerName = "fragment front";
		ParticleSystem.MainModule main2 = scriptBeamBattleEnemy.system1.main;
		main2.startColor = EL.script.colorBright;
		scriptBeamBattleEnemy.line1.startColor = EL.script.colorBright;
		scriptBeamBattleEnemy.line1.endColor = EL.script.colorBright;
		scriptBeamBattleEnemy.line2.startColor = EL.script.colorBright;
		scriptBeamBattleEnemy.line2.endColor = EL.script.colorBright;
		scriptBeamBattleEnemy.line1.positionCount = 2;
		scriptBeamBattleEnemy.line1.SetPosition(0, beamBattleEnemy.transform.position);
		scriptBeamBattleEnemy.line1.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
		scriptBeamBattleEnemy.line1.sortingLayerName = "fragment front";
		scriptBeamBattleEnemy.line2.positionCount = 2;
		scriptBeamBattleEnemy.line2.SetPosition(0, beamBattleEnemy.transform.position);
		scriptBeamBattleEnemy.line2.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
		scriptBeamBattleEnemy.line2.sortingLayerName = "fragment front";
		
		beamBattleCenter.SetActive(true);
		ParticleSystem.MainModule main7 = scriptBeamBattleCenter.system1.main;
		ParticleSystem.MainModule main8 = scriptBeamBattleCenter.system2.main;
		// Which center particle system gets the player color and which gets the enemy color swaps
		// with the player's side, so each color stays on its own fighter's side.
		if(player.transformRotateTarget > 90)
		{
			main7.startColor = new Color(1f, 0.27058825f, 0.11764706f);
			main8.startColor = EL.script.colorBright;
		}
		else
		{
			main7.startColor = EL.script.colorBright;
			main8.startColor = new Color(1f, 0.27058825f, 0.11764706f);
		}
		beamBattleCenter.transform.position = new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0);
		
		AudioManager.audioManager.Play("power");
		AudioManager.audioManager.Play("beam battle b", 1f, true);
		// recentlyChosenAudioSource is read right after each Play, before the next Play replaces
		// it, so the looping beam sound and the riser can be stopped when the struggle ends.
		AudioSource audioBeamBattle = AudioManager.audioManager.recentlyChosenAudioSource;
		AudioManager.audioManager.Play("beam battle riser");
		AudioSource audioBeamBattleRiser = AudioManager.audioManager.recentlyChosenAudioSource;
		
		scriptUIPlay.gameobjectTutorial.SetActive(true);
		// The prompt points toward the enemy. Layer 1 of the tutorial animator shows the button
		// glyph for the current input platform.
		if(EL.actor.transform.position.x > player.actor.transform.position.x)
		{
			scriptUIPlay.animatorTutorial.Play("button rapid right");
			if(GameControl.control.inputInControl == EnumPlatform.PC){scriptUIPlay.animatorTutorial.Play("mouse right", 1);}
			else if(GameControl.control.inputInControl == EnumPlatform.PS4){scriptUIPlay.animatorTutorial.Play("o", 1);}
			else if(GameControl.control.inputInControl == EnumPlatform.Switch){scriptUIPlay.animatorTutorial.Play("a", 1);}
			else{scriptUIPlay.animatorTutorial.Play("b", 1);}
		}
		else
		{
			scriptUIPlay.animatorTutorial.Play("button rapid left");
			if(GameControl.control.inputInControl == EnumPlatform.PC){scriptUIPlay.animatorTutorial.Play("mouse left", 1);}
			else if(GameControl.control.inputInControl == EnumPlatform.PS4){scriptUIPlay.animatorTutorial.Play("s", 1);}
			else if(GameControl.control.inputInControl == EnumPlatform.Switch){scriptUIPlay.animatorTutorial.Play("y", 1);}
			else{scriptUIPlay.animatorTutorial.Play("x", 1);}
		}
		player.animator.Play("Beam Shake");
		EL.script.animator.Play("Beam Shake");
		bool ended = false;
		bool enemyDefends = false;
		bool playEnemyGetHit = false;
		float buttonAvg = 0;
		AudioSource audioScreamEnemy = null;
		forceDeath = EnumDeath.FlipBack;
		
		float enemySignTimer = 0;
		// On level 12 the enemy's drift is held off for the first 2 seconds.
		if(level == 12){enemySignTimer = 2;}
		
		if(player.transformRotateTarget > 90){StartCoroutine("SpecialFlashBar", true);
		}else{StartCoroutine("SpecialFlashBar", false);}
		while(!(ended))
		{
			// In normal mode each press counts; with easyStruggles a held attack counts every
			// frame. The side checked is the one facing the enemy. At exactly 90 neither side
			// matches, so no input counts.
			if((!GameControl.control.optionSettings.easyStruggles && ((player.transformRotateTarget > 90 && GameControl.control.IsAttack(EnumSide.Left)) || (player.transformRotateTarget < 90 && GameControl.control.IsAttack(EnumSide.Right)))) || (GameControl.control.optionSettings.easyStruggles && ((player.transformRotateTarget > 90 && GameControl.control.IsAttackHold(EnumSide.Left)) || (player.transformRotateTarget < 90 && GameControl.control.IsAttackHold(EnumSide.Right)))))
			{
				if(player.transformRotateTarget > 90)
				{
					// A press moves the point by buttonAvg * 1.5 * Perlin noise, which lies
					// roughly between 0 and 1. In easy mode the per-frame hold is also scaled by
					// deltaTime * 10. For example, buttonAvg 0.5 and noise 0.5 give 0.375 per
					// press, or about 0.0625 per frame at 60 fps when held.
					if(!GameControl.control.optionSettings.easyStruggles){playerPosition -= buttonAvg * 1.5f * Mathf.PerlinNoise(Time.time,0);}
					else{playerPosition -= buttonAvg * 1.5f * Mathf.PerlinNoise(Time.time,0) * Time.deltaTime * 10f;}
					
					//scream at high volume;
					if(Mathf.Abs(playerPosition - (EL.script.transformRotate.position.x + 0.3f)) < 2 && !playEnemyGetHit)
					{
						playEnemyGetHit = true;
						AudioManager.audioManager.Play("scream 4");
						audioScreamEnemy = AudioManager.audioManager.recentlyChosenAudioSource;
					}
					// Passing 0.3 beyond the enemy's body kills the enemy. The point is thrown 5
					// units past it so the player's beam overshoots. enemyDefends is set true on
					// this player win.
					if(playerPosition < EL.script.transformRotate.position.x + 0.3f)
					{
						EL.script.DieStart(EnumSide.Left, 5f, false, false);
						playerPosition = EL.script.transformRotate.position.x - 5;
						enemyDefends = true;
						ended = true;
					}
				}
				else
				{
					if(!GameControl.control.optionSettings.easyStruggles){playerPosition += buttonAvg * 1.5f * Mathf.PerlinNoise(Time.time,0);}
					else{playerPosition += buttonAvg * 1.5f * Mathf.PerlinNoise(Time.time,0) * Time.deltaTime * 10f;}
					
					//scream at high volume
					if(Mathf.Abs(playerPosition - (EL.script.transformRotate.position.x - 0.3f)) < 2 && !playEnemyGetHit)
					{
						playEnemyGetHit = true;
						AudioManager.audioManager.Play("scream 4");
						audioScreamEnemy = AudioManager.audioManager.recentlyChosenAudioSource;
					}
					if(playerPosition > EL.script.transformRotate.position.x - 0.3f)
					{
						EL.script.DieStart(EnumSide.Right, 5f, false, false);
						playerPosition = EL.script.transformRotate.position.x + 5;
						enemyDefends = true;
						ended = true;
					}
				}
				// On a player win, the player's beam is extended to the overshoot point, an impact
				// is placed at the enemy, and the enemy beam and center effect are hidden.
				if(ended)
				{
					scriptBeamBattlePlayer.line1.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
					scriptBeamBattlePlayer.line2.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
					CreateImpact(EnumImpactName.PowerAttack, EnumImpactAction.WorldPosition, null, 360, new Vector2(EL.script.transformRotate.position.x, PlayGlobal.groundY));
					SetSlowTime(0, .100f, .250f, .250f, .250f, false, false, false, false);
					beamBattleEnemy.SetActive(false);
					beamBattleCenter.SetActive(false);
				}
			}
			// The drift runs every frame after the grace timer, even on frames with input. It
			// moves deltaTime * buttonAvg * 4 toward the player, so it grows at the same rate as
			// the push does.
			if(enemySignTimer > 0)
			{
				enemySignTimer -= Time.deltaTime;
			}
			else
			{
				if(player.transformRotateTarget > 90){
					playerPosition += Time.deltaTime * buttonAvg * 4;
					// Reaching 0.3 from the player's body ends the struggle as a loss, and the
					// point is thrown 5 units past the player.
					if(playerPosition > player.transformRotate.position.x - .3f){playerPosition = player.transformRotate.position.x + 5; ended = true; enemyDefends = false;}
				}
				else{
					playerPosition -= Time.deltaTime * buttonAvg * 4;
					if(playerPosition < player.transformRotate.position.x + .3f){playerPosition = player.transformRotate.position.x - 5; ended = true; enemyDefends = false;}
				}
			}
			// On a loss, the player plays a random one of five high-hit clips. The camera twist
			// direction follows the player's side, and the enemy beam is extended past the player.
			if(ended && !enemyDefends)
			{
				player.animator.Play("get hit high " + UnityEngine.Random.Range(0,5));
				player.animator.Play("Shake Body Back", 1);
				if(player.transformRotateTarget > 90){
					setAnimator.Play("Camera Twist Clock", 1);
				}else{
					setAnimator.Play("Camera Twist Counter", 1);
				}
				PlayerGetHit(EL.script);
				scriptBeamBattleEnemy.line1.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
				scriptBeamBattleEnemy.line2.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
				CreateImpact(EnumImpactName.PowerAttack, EnumImpactAction.WorldPosition, null, 360, new Vector2(player.transformRotate.position.x, PlayGlobal.groundY));
				SetSlowTime(0, .100f, .250f, .250f, .250f, false, false, false, false);
				beamBattlePlayer.SetActive(false);
				beamBattleCenter.SetActive(false);
			}
			if(!ended)
			{
				// buttonAvg rises linearly by deltaTime / struggleTimeFactor; for example, a
				// factor of 2 gives buttonAvg 2 after 4 seconds. Both push and drift therefore
				// grow stronger the longer the struggle lasts.
				buttonAvg += Time.deltaTime / scriptPlayStats.minigameStats.struggleTimeFactor;
				scriptBeamBattlePlayer.line1.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
				scriptBeamBattlePlayer.line2.SetPosition(1, new Vector3(playerPosition, beamBattlePlayer.transform.position.y, 0));
				scriptBeamBattleEnemy.line1.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
				scriptBeamBattleEnemy.line2.SetPosition(1, new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0));
				beamBattleCenter.transform.position = new Vector3(playerPosition, beamBattleEnemy.transform.position.y, 0);
				// The scroll offsets use Time.time times 3 and times 5, so the two lines of each
				// beam move at different speeds.
				scriptBeamBattlePlayer.line1.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 3, 0));
				scriptBeamBattlePlayer.line2.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 5, 0));
				scriptBeamBattleEnemy.line1.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 3, 0));
				scriptBeamBattleEnemy.line2.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 5, 0));
			}
			// StruggleUI runs every frame, including the frame on which the struggle ends.
			StruggleUI(EL);
			yield return null;
		}
		
		
		
		// The string form of StopCoroutine matches the string form used to start SpecialFlashBar;
		// it would not stop a coroutine started by reference.
		StopCoroutine("SpecialFlashBar");
		scriptUIPlay.gameobjectTutorial.SetActive(false);
		if(audioBeamBattle != null){audioBeamBattle.Stop();}
		if(audioBeamBattleRiser != null){audioBeamBattleRiser.Stop();}
		if(audioScreamEnemy != null){audioScreamEnemy.Stop();}
		
		if(enemyDefends)
		{
			AudioManager.audioManager.Play("yell");
		}
		AudioManager.audioManager.Play("beam battle a");
		AudioManager.audioManager.Play("power");
		AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit);
		// i is reused for a 0.5 s hold (deltaTime * 2). During it only the winner's beam keeps
		// scrolling, since the loser's beam was already hidden.
		i = 0;
		do
		{
			i += Time.deltaTime * 2.0f;
			if(enemyDefends)
			{
				scriptBeamBattlePlayer.line1.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 3, 0));
				scriptBeamBattlePlayer.line2.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 5, 0));
			}
			else
			{
				scriptBeamBattleEnemy.line1.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 3, 0));
				scriptBeamBattleEnemy.line2.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 5, 0));
			}
			yield return null;
		}
		while(i < 1.0f);
		// enemyDefends true means the player won. Idle then gets null, because the enemy is dying;
		// otherwise it gets the surviving enemy's script.
		if(enemyDefends)
		{
			beamBattlePlayer.SetActive(false);
			Idle(null, true);
		}
		else
		{
			beamBattleEnemy.SetActive(false);
			Idle(EL.script, true);
		}
		
		//return EL.actor.transform.position to line up with the block
		EL.actor.transform.position = new Vector3(EL.script.transformRotate.position.x, EL.actor.transform.position.y, 0);
		EL.script.transformRotate.localPosition = new Vector3(0, 0.7212f, 0);
		
		
		//slide player back to original position
		float playerPositionX1 = player.transformRotate.localPosition.x;
		float playerPositionX2 = player.actor.transform.position.x;
		float playerPositionX3 = player.transformRotate.position.x;
		float i2 = 0;
		do
		{
			i2 += Time.deltaTime * 5;
			player.transformRotate.localPosition = new Vector3(Mathf.Lerp(playerPositionX1, 0, i2), 0.7212f, 0);
			player.animatorShield.transform.localPosition = new Vector3(Mathf.Lerp(playerPositionX1, 0, i2), 0.732f, 0);
			player.actor.transform.position = new Vector3(Mathf.Lerp(playerPositionX2, playerPositionX3, i2), PlayGlobal.groundY, 0);
			yield return null;
		}
		while(i2 < 1);

		// Signs come back only when the enemy survives, that is, when the player lost. The canvas
		// is shown only if the "hide signs" preference is 0, but signEnabled is restored either
		// way.
		if(!enemyDefends && EL.script.specialEnemy != EnumSpecialEnemy.NotActive)
		{
			if(PlayerPrefs.GetInt("hide signs") == 0){
			EL.script.canvasSign.enabled = true;}
			EL.script.signEnabled = true;
		}
		
		
		gameobjectStruggle.SetActive(false);
		SpecialEnd();
	} //specialbeambattle
	#endregion
}
