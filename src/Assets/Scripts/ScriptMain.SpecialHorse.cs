/*
 * Runs the horse-riding minigame as a coroutine on ScriptMain. It hides the normal play UI and
 * weapon zones and mounts the player on the horse. Each frame it then reads attack input, releases
 * pooled enemies from the right edge, and kills any enemy the sword reaches in the middle of a
 * slash. HorseLosePoint spends one of the misses held in the shared horseMisses field, and its
 * result decides whether the round loop continues. The round also ends after the round timer, one
 * final enemy and one extra second have run out. The player then dismounts, the weapon and UI are
 * restored, and SpecialEnd is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FullInspector;
using Kartridge.Achievements;
using Kartridge.Credits;

using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// Must be run with StartCoroutine. Its local timers all advance by Time.deltaTime, so the
	/// round length follows real frame time.
	/// </summary>
	private IEnumerator SpecialHorse()
	{
		// When specialType already equals SpecialHorse, a second start returns at once without
		// touching any state.
		if (specialType == EnumSpecialType.SpecialHorse)
		{
			yield break;
		}

		SpecialStart(EnumSpecialType.SpecialHorse, EnumAttackType.Normal);

		// The current kill counter colour is saved before it is turned white, so the last line of
		// the coroutine can put it back.
		Color killCounterOriginalColor = scriptUIPlay.killCountDigit[0].color;
		scriptUIPlay.SetKillCounterColor(Color.white);

		// On level 11 only, the do-not-button-mash hint is moved to y = -265 and shown. It is
		// hidden again once the round loop ends.
		if (level == 11)
		{
			scriptUIPlay.gameobjectDoNotButtonMash.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -265f);
			scriptUIPlay.gameobjectDoNotButtonMash.SetActive(true);
		}

		// Weapon zone beams and backdrops are hidden here and again on every round frame. The same
		// active zones get them re-enabled after the dismount.
		for (int i = 0; i < weaponZoneList.Count; i++)
		{
			if (weaponZoneList[i].actor.activeSelf)
			{
				weaponZoneList[i].script.beamRenderer.enabled = false;
				weaponZoneList[i].script.backdropRenderer.enabled = false;
			}
		}
		ClearEnemies(null, 8f, true, null);

		// The player starts with four misses. HorseLosePoint hides icon horseMiss[horseMisses]
		// after decrementing, so the icons are turned off from index 3 down to 0.
		horseMisses = 4;
		for (int i = 0; i < scriptUIPlay.horseMiss.Length; i++)
		{
			scriptUIPlay.horseMiss[i].enabled = true;
		}

		gameobjectHorse.SetActive(true);
		gameobjectHorse.transform.position = new Vector3(player.actor.transform.position.x, -0.9f, 0f);
		scriptHorse.animator.Play("jump", 0, 0f);
		scriptHorse.animator.speed = 1f;

		// The integer Random.Range returns 0 to 99, so horseRarityPercent is read as a 100-entry
		// table. How many entries hold each EnumHorse sets that horse's chance in percent.
		EnumHorse horseType = horseRarityPercent[Random.Range(0, 100)];
		if (horseType == EnumHorse.Dark)
		{
			scriptHorse.SetColor(new Color(134f / 255f, 47f / 255f, 23f / 255f, 1f));
			scriptHorse.particleFire.SetActive(false);
			scriptHorse.particleMagic.SetActive(false);
			scriptHorse.eye.SetActive(false);
			scriptHorse.horn.SetActive(false);
		}
		else if (horseType == EnumHorse.Rare)
		{
			scriptHorse.SetColor(new Color(0f, 0f, 0f, 1f));
			scriptHorse.particleFire.SetActive(true);
			scriptHorse.particleMagic.SetActive(false);
			scriptHorse.eye.SetActive(true);
			scriptHorse.horn.SetActive(false);
			AudioManager.audioManager.Play("fire burn");
		}
		else
		{
			scriptHorse.SetColor(new Color(1f, 230f / 255f, 254f / 255f, 1f));
			scriptHorse.particleFire.SetActive(false);
			scriptHorse.particleMagic.SetActive(true);
			scriptHorse.eye.SetActive(false);
			scriptHorse.horn.SetActive(true);
			AudioManager.audioManager.Play("unicorn");
		}

		// The throwing queue is emptied and throw mode is dropped. Thrown weapons that still
		// follow the right hand and the bow are hidden, so only the slashing sword is seen while
		// riding.
		player.throwingWeaponCue.Clear();
		ThrowingCueSlots();
		player.animator.SetBool("Throw Mode", false);

		for (int i = 0; i < throwingWeaponList.Count; i++)
		{
			if (throwingWeaponList[i].actor.activeSelf && throwingWeaponList[i].script.followingTarget && throwingWeaponList[i].script.followTarget.name == "Hand Right")
			{
				throwingWeaponList[i].actor.SetActive(false);
			}
		}
		player.bowStats.bow.SetActive(false);

		player.actor.transform.parent = scriptHorse.transformBase;
		player.animator.Play("Horse To Slash", 0, 0f);

		// The current style is kept so the broadsword target can be reverted after the round. When
		// the player already uses a broadsword, PullWeaponFromGround is called.
		EnumMartialArt originalWeapon = player.specificMartialArtStyle;
		player.martialArtStyleTarget = EnumMartialArt.BroadSword;
		if (originalWeapon == player.martialArtStyleTarget)
		{
			PullWeaponFromGround();
		}

		momentBanner.dontDisplay = true;

		player.transformRotateTarget = 0f;
		player.transformRotate.eulerAngles = Vector3.zero;
		player.action = EnumCharacterAction.None;

		scriptUIPlay.gameobjectHorseBar.SetActive(true);
		// Whichever life bar is showing is remembered: the 10 bar if active, else the 5 bar, else
		// the 3 bar. That same bar is re-shown after SpecialEnd.
		GameObject playerLifeBar;
		if (scriptUIPlay.sliderLifeBar10.gameObject.activeSelf)
		{
			playerLifeBar = scriptUIPlay.sliderLifeBar10.gameObject;
		}
		else if (scriptUIPlay.sliderLifeBar5.gameObject.activeSelf)
		{
			playerLifeBar = scriptUIPlay.sliderLifeBar5.gameObject;
		}
		else
		{
			playerLifeBar = scriptUIPlay.sliderLifeBar3.gameObject;
		}
		playerLifeBar.SetActive(false);

		if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
		{
			scriptUIPlay.sliderLifeBar3CoopPlayer2.gameObject.SetActive(false);
		}

		scriptUIPlay.gameobjectHeart.SetActive(false);

		// The special kill count is zeroed and the counter moves to (-180, 300) for the round. Its
		// normal position is restored at the end.
		specialEnemiesKilled = 0;
		scriptUIPlay.UpdateKillCounter(0);
		scriptUIPlay.rectKillCount.anchoredPosition = new Vector2(-180f, 300f);

		AudioManager.audioManager.Play("slash");
		AudioManager.audioManager.Play("horse whinny");

		scriptHorse.lineRenderer.enabled = true;

		// Over about one second the horse rises from y -0.9 to 0 while its forward speed ramps
		// from 0 to 4. Each frame the line renderer draws the rein from the horse to the player's
		// left hand.
		float timer = 0f;
		do
		{
			gameobjectHorse.transform.position = new Vector3(gameobjectHorse.transform.position.x, Mathf.Lerp(-0.9f, 0f, timer), 0f);
			timer += Time.deltaTime;

			gameobjectHorse.transform.Translate(Vector3.right * Time.deltaTime * Mathf.Lerp(0f, 4f, timer), Space.World);

			scriptHorse.lineRenderer.SetPosition(0, scriptHorse.transformReign.position);
			scriptHorse.lineRenderer.SetPosition(1, player.transformHandLeft.position);

			yield return null;
		}
		while (timer < 1f);

		// lastEnemy stays true until one extra enemy has been released after the round timer
		// reaches zero. That enemy can become a medic.
		bool horseRound = true;
		bool lastEnemy = true;
		float roundTimer = scriptPlayStats.minigameStats.roundTime;
		float roundTimerMax = scriptPlayStats.minigameStats.roundTime;
		float roundOverTimer = 1f;
		float enemyReleaseTimer = 2f;
		
		// Speed from FindSpeedNoHalt is clamped to 4..9 and mapped to 0..1. For example, 6.5 gives
		// 0.5, which puts minSpeed halfway between horseSpeed4min and horseSpeed9min. maxSpeed is
		// mapped the same way.
		float minSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.horseSpeed4min, scriptPlayStats.minigameStats.horseSpeed9min, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
		float maxSpeed = Mathf.Lerp(scriptPlayStats.minigameStats.horseSpeed4max, scriptPlayStats.minigameStats.horseSpeed9max, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);

		float minRelease = scriptPlayStats.minigameStats.horseReleaseMin;
		float maxRelease = scriptPlayStats.minigameStats.horseReleaseMax;

		// Both flags start true so the first swing of the round cannot be counted as a miss.
		bool enemyHit = true;
		bool swingFinished = true;
		float swingTimer = 0f;

		int released = 0;
		int killed = 0;
		do
		{
			for (int i = 0; i < weaponZoneList.Count; i++)
			{
				if (weaponZoneList[i].actor.activeSelf)
				{
					weaponZoneList[i].script.beamRenderer.enabled = false;
					weaponZoneList[i].script.backdropRenderer.enabled = false;
				}
			}

			if (roundTimer > 0f)
			{
				roundTimer -= Time.deltaTime;

				if (roundTimer < 0f)
				{
					roundTimer = 0f;
				}
			}

			// Each attack press alternates between the forward and backward slash. A press that
			// comes while the previous swing is still open and has hit nothing costs a miss at
			// once, so mashing is punished. Each swing opens a 1/6 s window.
			if (GameControl.control.IsAttack(EnumSide.Left) || GameControl.control.IsAttack(EnumSide.Right))
			{
				if (player.animatorInfo.IsName("Horse Slash Forward"))
				{
					player.animator.Play("Horse Slash Backward", 0, 0f);
				}
				else
				{
					player.animator.Play("Horse Slash Forward", 0, 0f);
				}

				if (!enemyHit && !swingFinished)
				{
					horseRound = HorseLosePoint();
				}
				swingTimer = 1f / 6f;
				swingFinished = false;

				enemyHit = false;
				AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false);
			}

			// The swing window only counts down while scriptWeaponDropRight exists. A window that
			// closes with no hit costs exactly one miss, because swingFinished is then set.
			if (player.scriptWeaponDropRight != null)
			{
				swingTimer -= Time.deltaTime;
				if (swingTimer < 0f)
				{
					if (!swingFinished)
					{
						// Post sword swing
						if (!enemyHit)
						{
							horseRound = HorseLosePoint();
						}
						swingFinished = true;
					}
				}
			}

			// The release countdown is scaled by FindSpeed, so faster play releases enemies
			// sooner.
			enemyReleaseTimer -= Time.deltaTime * FindSpeed();
			if (enemyReleaseTimer < 0f)
			{
				// Once the round timer is zero, only the single lastEnemy release is still
				// allowed.
				if (roundTimer > 0f || lastEnemy)
				{
					// Set release timer
					enemyReleaseTimer = Random.Range(Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) / 2f, Mathf.Lerp(maxRelease, minRelease, roundTimer / roundTimerMax) * 2f);

					// The first inactive pooled enemy is reused. It is placed one unit past the
					// right camera edge on the ground, facing left with a single 'o' combo, its
					// box hidden and marked special. If none is free, nothing is released this
					// time.
					for (int i = 0; i < enemyList.Count; i++)
					{
						if (!enemyList[i].actor.activeSelf)
						{
							EnemyList tempEnemy = enemyList[i];
							tempEnemy.actor.SetActive(true);
							tempEnemy.actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, PlayGlobal.groundY, 0f);

							tempEnemy.script.combo1 = EnumCombo.o;
							tempEnemy.script.combo2 = EnumCombo.NONE;
							tempEnemy.script.transformRotateTarget = 180f;
							tempEnemy.script.transformRotate.eulerAngles = new Vector3(0f, 180f, 0f);
							tempEnemy.script.isSpecial = true;
							tempEnemy.script.transformBox.gameObject.SetActive(false);

							// The final enemy is a medic when at least 40% of released enemies
							// were killed, for example 4 of 10. With nothing released, 0/0 is NaN
							// and the test fails.
							if (roundTimer == 0f && lastEnemy)
							{
								lastEnemy = false;
								if (((float)killed / (float)released) >= 0.4f)
								{
									tempEnemy.script.specialEnemy = EnumSpecialEnemy.Medic;
									CreateSpecialEnemyEffect(tempEnemy);
								}
							}

							// Set up ragdolls to be correct color
							FindEnemyColor(tempEnemy.script);

							// Set up sorting layers
							SetZLayer(tempEnemy.script, "enemy front");

							Idle(tempEnemy.script);

							released++;
							break;
						}
					}
				}
			}

			// Only living special enemies are checked. Any that pass one unit beyond the left
			// camera edge are deactivated.
			for (int i = 0; i < enemyList.Count; i++)
			{
				if (enemyList[i].actor.activeSelf && enemyList[i].script.isSpecial && !enemyList[i].script.isDead)
				{
					if (enemyList[i].actor.transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f)
					{
						enemyList[i].actor.SetActive(false);
					}

					// A kill needs the enemy within 1.2 units of the player and on the far side of
					// the sword tip for the slash direction. For the backward slash the tip must
					// be to its right, for the forward slash to its left. The animation must also
					// be between 30% and 70% of its normalized time.
					if (((player.animatorInfo.IsName("Horse Slash Backward") && player.scriptWeaponDropRight.transformTip.position.x > enemyList[i].actor.transform.position.x && enemyList[i].actor.transform.position.x < player.actor.transform.position.x + 1.2f && enemyList[i].actor.transform.position.x > player.actor.transform.position.x - 1.2f) ||
						(player.animatorInfo.IsName("Horse Slash Forward") && player.scriptWeaponDropRight.transformTip.position.x < enemyList[i].actor.transform.position.x && enemyList[i].actor.transform.position.x < player.actor.transform.position.x + 1.2f && enemyList[i].actor.transform.position.x > player.actor.transform.position.x - 1.2f)) &&
						(player.animatorInfo.normalizedTime > 0.3f && player.animatorInfo.normalizedTime < 0.7f))
					{
						// Except under the China specialApi, the body's eyes and one stroke
						// renderer are hidden and a free pooled head is launched. With no free
						// head, only the body effects play.
						if (GameControl.control.specialApi != EnumSpecialApi.China)
						{
							enemyList[i].script.meshRendererEyes.enabled = false;
							enemyList[i].script.spriteRendererStroke[4].enabled = false;

							HeadList ragdollHead = null;
							for (int n = 0; n < headList.Count; n++)
							{
								if (!headList[n].actor.activeSelf)
								{
									headList[n].actor.SetActive(true);
									ragdollHead = headList[n];
									break;
								}
							}

							if (ragdollHead != null)
							{
								ragdollHead.actor.transform.position = enemyList[i].script.transformHeadCenter.position;
								ragdollHead.script.life = 2f;
								ragdollHead.script.fadeOut = false;
								if (GameControl.control.toggleSkinColoredHead.isOn)
								{
									// With skin-coloured heads on, the eye material colour is
									// blended between a light and a dark tone by the enemy's
									// skinTone, where 0 gives the light end.
									ragdollHead.script.eyes.material.SetColor("_Color", Color.Lerp(new Color(1f, 193f / 255f, 137f / 255f, 1f), new Color(40f / 255f, 31f / 255f, 22f / 255f, 1f), enemyList[i].script.skinTone));
								}
								else
								{
									ragdollHead.script.eyes.material.SetColor("_Color", enemyList[i].script.color);
								}
								if (GameControl.control.toggleShowEyes.isOn)
								{
									ragdollHead.script.eyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
								}
								else
								{
									ragdollHead.script.eyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesGone);
								}
								ragdollHead.script.eyes.sortingLayerName = "enemy front";
								ragdollHead.script.spriteRenderer.sortingLayerName = "enemy front";
								ragdollHead.script.spriteRendererStroke.sortingLayerName = "enemy front";
								
								// The head flies at a random 0 to 80 degrees from vertical. It
								// leans left with impulse 5 on a forward slash, or right with
								// impulse 5 to 10 on a backward slash.
								float angle = Random.Range(0f, 80f);
								if (player.animatorInfo.IsName("Horse Slash Forward"))
								{
									ragdollHead.script.body2D.AddForce(new Vector2(Mathf.Sin(-angle * Mathf.Deg2Rad), Mathf.Cos(-angle * Mathf.Deg2Rad)) * 5, ForceMode2D.Impulse);
								}
								else
								{
									ragdollHead.script.body2D.AddForce(new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)) * Random.Range(5f, 10f), ForceMode2D.Impulse);
								}
								ragdollHead.script.body2D.AddTorque(0.25f, ForceMode2D.Impulse);

								CreateBloodEmitter(ragdollHead.actor.transform, 90f, true);
							}
						}
						CreateBloodEmitter(enemyList[i].script.transformHead, -90f, true);
						enemyList[i].script.TurnIntoRagdoll();
						enemyList[i].script.routineDie.DeadDropDown();
						// Rigidbodies 0 and 6 are knocked up-left at 25 on a forward slash and
						// up-right at 50 on a backward slash.
						if (player.animatorInfo.IsName("Horse Slash Forward"))
						{
							enemyList[i].script.rigidbodies[0].AddForce(new Vector2(-1f, 1f) * 25f, ForceMode2D.Impulse);
							enemyList[i].script.rigidbodies[6].AddForce(new Vector2(-1f, 1f) * 25f, ForceMode2D.Impulse);
						}
						else
						{
							enemyList[i].script.rigidbodies[0].AddForce(new Vector2(1f, 1f) * 50f, ForceMode2D.Impulse);
							enemyList[i].script.rigidbodies[6].AddForce(new Vector2(1f, 1f) * 50f, ForceMode2D.Impulse);
						}

						player.boxRenderer.color = Color.white;

						// The local killed count drives the round counter and the medic check. The
						// saved total grows only outside showOffGame.
						killed++;

						scriptUIPlay.UpdateKillCounter(killed, true);
						if (!PlayGlobal.showOffGame)
						{
							PlayerSave.totalKills++;
						}
						GameControl.control.SetAchievements(EnumAchievementType.KillCount);

						enemyHit = true;
						AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false);

						// Killing the medic starts LifeBoost above this object and shows the
						// health-up banner.
						if (enemyList[i].script.specialEnemy == EnumSpecialEnemy.Medic)
						{
							StartCoroutine("LifeBoost", new Vector3(this.transform.position.x, this.transform.position.y + 1f));
							CreateMomentBanner("banner/health up", 200f, Color.red, 2f);
						}
					}
				}
			}

			// As roundTimer falls, the horse speeds up from minSpeed to maxSpeed, and its
			// animation runs at one fifth of that value.
			gameobjectHorse.transform.Translate(Vector3.right * Time.deltaTime * Mathf.Lerp(maxSpeed, minSpeed, roundTimer / roundTimerMax), Space.World);
			scriptHorse.animator.speed = Mathf.Lerp(maxSpeed * 2f / 10f, minSpeed * 2f / 10f, roundTimer / roundTimerMax);
			scriptHorse.lineRenderer.SetPosition(0, scriptHorse.transformReign.position);
			scriptHorse.lineRenderer.SetPosition(1, player.transformHandLeft.position);

			PropStreamMove();

			// After the final enemy has been released, the ride lasts one more second before the
			// loop ends.
			if (roundTimer == 0f && !lastEnemy)
			{
				roundOverTimer -= Time.deltaTime;
				if (roundOverTimer < 0f)
				{
					horseRound = false;
				}
			}

			yield return null;
		}
		while (horseRound);

		// Every remaining special enemy is hidden, and the same sweep is repeated after the
		// end-of-frame wait.
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].actor.activeSelf && enemyList[i].script.isSpecial)
			{
				enemyList[i].actor.SetActive(false);
			}
		}

		scriptHorse.lineRenderer.enabled = false;
		scriptUIPlay.gameobjectDoNotButtonMash.SetActive(false);
		player.martialArtStyleTarget = originalWeapon;

		yield return new WaitForEndOfFrame();

		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].actor.activeSelf && enemyList[i].script.isSpecial)
			{
				enemyList[i].actor.SetActive(false);
			}
		}

		// The dismount animation is chosen to match whichever slash is currently playing.
		if (player.animatorInfo.IsName("Horse Slash Forward"))
		{
			player.animator.Play("Horse Slash Forward To Idle", 0, 0f);
		}
		else
		{
			player.animator.Play("Horse Slash Backward To Idle", 0, 0f);
		}

		// Over one second the horse sinks to y -0.9 while its speed falls from the last round
		// speed to zero, with the player still riding.
		timer = 0f;
		do
		{
			timer += Time.deltaTime;

			gameobjectHorse.transform.position = new Vector3(gameobjectHorse.transform.position.x, Mathf.Lerp(0f, -0.9f, timer), 0f);

			gameobjectHorse.transform.Translate(Vector3.right * Time.deltaTime * Mathf.Lerp(Mathf.Lerp(maxSpeed, minSpeed, roundTimer / roundTimerMax), 0f, timer), Space.World);

			yield return null;
		}
		while (timer < 1f);

		// After unparenting, the horse sinks to -2.5 while the player drifts toward groundY at one
		// unit per second. The player is then snapped exactly onto groundY.
		player.actor.transform.parent = null;

		timer = 0f;
		do
		{
			timer += Time.deltaTime;

			gameobjectHorse.transform.position = new Vector3(gameobjectHorse.transform.position.x, Mathf.Lerp(-0.9f, -2.5f, timer), 0f);

			if (player.actor.transform.position.y > PlayGlobal.groundY)
			{
				player.actor.transform.Translate(Vector3.down * Time.deltaTime, Space.World);
			}
			if (player.actor.transform.position.y < PlayGlobal.groundY)
			{
				player.actor.transform.Translate(Vector3.up * Time.deltaTime, Space.World);
			}

			yield return null;
		}
		while (timer < 1f);

		player.actor.transform.parent = null;
		player.actor.transform.position = new Vector3(player.actor.transform.position.x, PlayGlobal.groundY, 0f);

		CreateMomentBanner("banner/horse round over", 200f, Color.red, 2f);

		gameobjectHorse.SetActive(false);

		for (int i = 0; i < weaponZoneList.Count; i++)
		{
			if (weaponZoneList[i].actor.activeSelf)
			{
				weaponZoneList[i].script.beamRenderer.enabled = true;
				weaponZoneList[i].script.backdropRenderer.enabled = true;
			}
		}

		Idle();

		// A two-second pause comes before SpecialEnd and the UI restore.
		yield return new WaitForSeconds(2f);

		SpecialEnd();

		scriptUIPlay.gameobjectHorseBar.SetActive(false);
		playerLifeBar.SetActive(true);

		if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
		{
			scriptUIPlay.sliderLifeBar3CoopPlayer2.gameObject.SetActive(true);
		}

		scriptUIPlay.gameobjectHeart.SetActive(true);

		// The counter is refreshed for normal play and returned to (0, 275). The prop stream timer
		// is reset.
		UpdateEnemiesKilled(null, true);
		scriptUIPlay.rectKillCount.anchoredPosition = new Vector2(0f, 275f);

		propStream.timer = 0f;
		scriptUIPlay.SetKillCounterColor(killCounterOriginalColor);
	}

	/// <summary>
	/// The miss count is decremented before it is used as the icon index, so 4 becomes 3 and hides
	/// horseMiss[3]. The call that reaches zero plays the fail sound and returns false, and callers
	/// store that result in horseRound to end the round loop.
	/// </summary>
	bool HorseLosePoint()
	{
		horseMisses--;
		AudioManager.audioManager.Play("voice miss");

		scriptUIPlay.horseMiss[horseMisses].enabled = false;

		CreateMomentBanner("banner/miss", -200f, Color.red, 1f);

		if (horseMisses == 0)
		{
			AudioManager.audioManager.Play("mini game fail");
			return false;
		}

		return true;
	}
}
