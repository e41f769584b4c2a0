/*
 * Starts an enemy's death by marking it dead, granting kill achievements, ending an active boss
 * fight, handing over or removing its throwing weapons, dropping any held weapon and updating the
 * kill count. It then takes one of several paths and stores the chosen stage number, timer, force
 * and direction in routineDie. An enemy bound to a throwing weapon deflects, knocks down or gives
 * that weapon to the player, firing ammo skills on a catch, and is then deactivated at once. A
 * body either returns early for grabs and face smashes, splits into two ragdoll halves, plays a
 * counter reaction, or gets a death type whose stats drive its animation, launch velocity, spin
 * and ground smoke. Most of the state it touches is shared, held on ScriptMain.SM, the player,
 * GameControl, PlayGlobal and PlayerSave.
 */
using System;
using UnityEngine;

public partial class ScriptEnemy : MonoBehaviour
{
	/// <summary>
	/// deathDirection picks which way the body faces. A non-zero force becomes the launch speed.
	/// hitByRangeWeapon turns off the melee-only branches. dontTakeThrowingWeapons stops the player
	/// from picking up this enemy's queued weapons.
	/// </summary>
	public void DieStart(EnumSide deathDirection, float force = 0f, bool hitByRangeWeapon = false, bool dontTakeThrowingWeapons = false)
	{
		// Both dead flags are set first and boss life is zeroed, so that later checks in this call
		// and elsewhere see the enemy as finished. colorFadeCounterMax starts at 1 and is replaced
		// once a death type is found.
		this.isDead = true;
		this.isDeadFinal = true;
		this.Blink();
		this.bossLife = 0;
		this.bossEngaged = false;
		this.colorFadeCounterMax = 1f;
		// The queue is read on entry, before the weapon hand-over further down, so later branches
		// see what the enemy held when it died, whatever those calls do to the queue.
		bool hasThrowingWeapons = false;
		if (this.throwingWeaponCue.Count > 0)
		{
			hasThrowingWeapons = true;
		}
		// Only one enemy-type achievement is granted, because the branches are chained with else.
		// A brawler counts as a nemesis or a plain brawler, a boss comes next, and only an enemy
		// with one combo (combo2 NONE) counts toward a colour kill.
		if (this.isBrawler)
		{
			if (this.isNemesis)
			{
				GameControl.control.SetAchievements(EnumAchievementType.KillNemesis);
			}
			else
			{
				GameControl.control.SetAchievements(EnumAchievementType.KillBrawlers);
			}
		}
		else if (this.isBoss)
		{
			GameControl.control.SetAchievements(EnumAchievementType.KillBosses);
		}
		else if (this.combo2 == EnumCombo.NONE)
		{
			if (this.combo1 == EnumCombo.xx)
			{
				GameControl.control.SetAchievements(EnumAchievementType.KillGreys);
			}
			if (this.combo1 == EnumCombo.oo)
			{
				GameControl.control.SetAchievements(EnumAchievementType.KillGreens);
			}
			if (this.combo1 == EnumCombo.xo)
			{
				GameControl.control.SetAchievements(EnumAchievementType.KillBlues);
			}
		}
		// The weapon-type achievements depend on the player's target martial-art style, not on the
		// enemy. They are checked on their own, so they can fire alongside the enemy-type
		// achievement above.
		if (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Axe || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.BroadSword || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Broom || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Club || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Flail || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.GlorySword || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.GreatSword || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.GuanDao || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Guitar || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.HookSwords || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Kama || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Katana || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Nunchuck || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Parasol || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Scythe || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Spear || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Staff || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Sword || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Tonfa)
		{
			GameControl.control.SetAchievements(EnumAchievementType.KillRegularWeapon);
		}
		if (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.LightSword || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.LightSwordBlue || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.LightSwordPurple || ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.LightSwordRed)
		{
			GameControl.control.SetAchievements(EnumAchievementType.KillPowerWeapon);
		}
		if (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.Chainsaw)
		{
			GameControl.control.SetAchievements(EnumAchievementType.KillChainsaw);
		}
		// The boss fight ends only while it is still active, so a second boss death does not call
		// BossEnd again.
		if (this.isBoss && ScriptMain.SM.boss.active)
		{
			ScriptMain.SM.BossEnd();
		}
		// Force and direction are saved on routineDie so that the later death stages can use them.
		// Throw is stopped by name, which in Unity halts only coroutines that were started with
		// the string overload.
		this.routineDie.rangeForce = force;
		this.routineDie.deathDirection = deathDirection;
		base.StopCoroutine("Throw");
		// Weapon hand-over happens only for an ordinary body killed without a ranged hit. During
		// the windmill and beam-battle specials every throwing weapon is removed, and otherwise
		// the player takes them unless the caller opted out.
		if (!this.isWeapon && !this.wasWeapon && !hitByRangeWeapon)
		{
			if (ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill || ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle)
			{
				ScriptMain.SM.RemoveAllThrowingWeapons(this.enemyList);
			}
			else if (!dontTakeThrowingWeapons)
			{
				ScriptMain.SM.PlayerTakeEnemyThrowingWeapons(this.enemyList);
			}
		}
		if (this.scriptWeaponDropRight != null)
		{
			// For nunchucks and flails the hand sprites are cleared before the drop, so the weapon
			// does not stay drawn in the hand while it flies off.
			if (this.martialArtStyle == EnumMartialArt.Nunchuck || this.martialArtStyle == EnumMartialArt.Flail)
			{
				this.spriteRendererHandRight.sprite = null;
				this.spriteRendererHandRightSub1.sprite = null;
			}
			// The sign of the fly-out value comes from which side of the player the enemy stands
			// on and whether it is within 3 units. For example, an enemy 2 units left of the
			// player gets a value in [-20, 0], and one 5 units left gets a value in [0, 20].
			// Standing right of the player flips both cases.
			if (base.transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
			{
				if (Mathf.Abs(base.transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < 3f)
				{
					this.scriptWeaponDropRight.FlyOutOfHand(UnityEngine.Random.Range(0f, -20f), false);
				}
				else
				{
					this.scriptWeaponDropRight.FlyOutOfHand(UnityEngine.Random.Range(0f, 20f), false);
				}
			}
			else if (Mathf.Abs(base.transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < 3f)
			{
				this.scriptWeaponDropRight.FlyOutOfHand(UnityEngine.Random.Range(0f, 20f), false);
			}
			else
			{
				this.scriptWeaponDropRight.FlyOutOfHand(UnityEngine.Random.Range(0f, -20f), false);
			}
			// The left-hand drop is only hidden. Both references are then cleared, so a second
			// death call cannot drop the weapons again.
			if (this.scriptWeaponDropLeft != null)
			{
				this.scriptWeaponDropLeft.gameObject.SetActive(false);
			}
			this.scriptWeaponDropRight = null;
			this.scriptWeaponDropLeft = null;
		}
		if (ScriptMain.SM.specialType != EnumSpecialType.SpecialFlyHit)
		{
			// The fade wait shrinks as game speed rises. The speed is clamped to the range 4–9 and
			// mapped linearly onto 2–0.5 seconds, so a speed of 6.5 gives t = 0.5 and a wait of
			// 1.25. The FlyHit special skips the fade setup.
			this.colorFadeCounter = 1f;
			this.colorFadeWait = Mathf.Lerp(2f, 0.5f, (Mathf.Clamp(ScriptMain.SM.FindSpeedNoHalt(), 4f, 9f) - 4f) / 5f);
		}
		// Weapon-bound enemies count as kills only in the BladeStorm round mod. Every ordinary
		// enemy always counts.
		if ((!this.isWeapon && !this.wasWeapon) || ScriptMain.SM.roundMod == EnumRoundMod.BladeStorm)
		{
			ScriptMain.SM.UpdateEnemiesKilled(this, false);
		}
		// The action is reset and the sign is hidden, so the dead enemy shows no prompt.
		this.action = EnumCharacterAction.None;
		this.canvasSign.enabled = false;
		this.signEnabled = false;
		// Under TotalBlindness the body goes to the thrower layer instead of the ragdoll layer.
		if (ScriptMain.SM.roundMod == EnumRoundMod.TotalBlindness)
		{
			ScriptMain.SM.SetZLayer(this, "thrower");
		}
		else
		{
			ScriptMain.SM.SetZLayer(this, "ragdoll");
		}
		// Enemies are halted on each death except during the windmill special.
		if (ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill)
		{
			ScriptMain.SM.HaltEnemies(0f);
		}
		// Every swoosh effect has its curve marked as started.
		for (int i = 0; i < this.scriptSwoosh.Length; i++)
		{
			this.scriptSwoosh[i].curveStarted = true;
		}
		this.SpecialEnemy();
		// A weapon-bound enemy skips the body paths entirely. It settles the linked throwing
		// weapon and then deactivates itself with stage 0 before returning.
		if (this.isWeapon || this.wasWeapon)
		{
			bool caught = false;
			// A catch needs a melee hit together with the Catch reaction. It turns isWeapon into
			// wasWeapon, so the deflect and knock-down step below is skipped for caught weapons.
			if (!hitByRangeWeapon && this.weaponReaction == EnumWeaponReaction.Catch)
			{
				caught = true;
				this.isWeapon = false;
				this.wasWeapon = true;
			}
			if (this.isWeapon)
			{
				this.linkedThrowingWeapon.script.targetPlayer = false;
				// A Block reaction or a ranged hit knocks the weapon down with five times its
				// reversed direction. Any other reaction reverses the weapon in flight, unlinks it
				// from this enemy and marks it as deflected.
				if (this.weaponReaction == EnumWeaponReaction.Block || hitByRangeWeapon)
				{
					this.linkedThrowingWeapon.script.KnockOutOfAir(-this.linkedThrowingWeapon.script.direction * 5f);
				}
				else
				{
					this.linkedThrowingWeapon.script.direction = -this.linkedThrowingWeapon.script.direction;
					this.linkedThrowingWeapon.script.linkedEnemy = null;
					this.linkedThrowingWeapon.script.deflected = true;
				}
			}
			if (this.linkedThrowingWeapon.script.linkedWeaponBeam != null)
			{
				this.linkedThrowingWeapon.script.linkedWeaponBeam.actor.SetActive(false);
			}
			// A caught weapon is deactivated and one matching entry is put at the front of the
			// player's throw queue. Each ammo skill that triggers below adds two more entries,
			// giving three in total.
			if (caught)
			{
				this.linkedThrowingWeapon.script.deactivate = true;
				ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
				if (this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.BulletHandGun || this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.BulletShotgun || this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.BulletSniperRifle)
				{
					// An ammo skill fires only if it has at least one star, its timer is below
					// zero and SkillsCanBeUsed allows it. All three handgun, shotgun and sniper
					// bullet types share skill slot 0.
					if (PlayerSave.skillStars[0] > 0 && PlayGlobal.skillTimer[0] < 0f && ScriptMain.SM.SkillsCanBeUsed(EnumSkillName.GunAmmo, false))
					{
						GameControl.control.godBullet.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
						if (UnityEngine.Random.Range(0, 5) == 0)
						{
							AudioManager.audioManager.Play("voice2 1", 1f, false, false, -1, 0f);
						}
						// The star count selects time1, time2 or time3. skillTimerMax keeps that
						// base value before 2.17 is added to the running timer, so the timer
						// starts 2.17 above its max.
						if (PlayerSave.skillStars[0] == 1)
						{
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time1;
						}
						if (PlayerSave.skillStars[0] == 2)
						{
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time2;
						}
						if (PlayerSave.skillStars[0] == 3)
						{
							PlayGlobal.skillTimer[0] = GameControl.control.skillStats.timer[0].time3;
						}
						PlayGlobal.skillTimerMax[0] = PlayGlobal.skillTimer[0];
						PlayGlobal.skillTimer[0] += 2.17f;
						// A sibling index of 100 moves the skill icon's parent to the end of its
						// sibling list (Unity clamps the index), so it draws above the other skill
						// icons. The skill UI animation then restarts from its first frame.
						ScriptMain.SM.scriptUIPlay.imageSkillTimer[0].transform.parent.SetSiblingIndex(100);
						ScriptMain.SM.scriptUIPlay.animatorSkill[0].Play("skill ui (left)", 0, 0f);
						ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
						ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
					}
				}
				// The arrow skill uses slot 1 with the same gate, timer and queue steps as the
				// bullet skill.
				if (this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.Arrow && PlayerSave.skillStars[1] > 0 && PlayGlobal.skillTimer[1] < 0f && ScriptMain.SM.SkillsCanBeUsed(EnumSkillName.ArrowAmmo, false))
				{
					GameControl.control.godArrow.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 2", 1f, false, false, -1, 0f);
					}
					if (PlayerSave.skillStars[1] == 1)
					{
						PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time1;
					}
					if (PlayerSave.skillStars[1] == 2)
					{
						PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time2;
					}
					if (PlayerSave.skillStars[1] == 3)
					{
						PlayGlobal.skillTimer[1] = GameControl.control.skillStats.timer[1].time3;
					}
					PlayGlobal.skillTimerMax[1] = PlayGlobal.skillTimer[1];
					PlayGlobal.skillTimer[1] += 2.17f;
					ScriptMain.SM.scriptUIPlay.imageSkillTimer[1].transform.parent.SetSiblingIndex(100);
					ScriptMain.SM.scriptUIPlay.animatorSkill[1].Play("skill ui (left)", 0, 0f);
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
				}
				// The shuriken skill uses slot 2 in the same way.
				if (this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.Shuriken && PlayerSave.skillStars[2] > 0 && PlayGlobal.skillTimer[2] < 0f && ScriptMain.SM.SkillsCanBeUsed(EnumSkillName.NinjaStarAmmo, false))
				{
					GameControl.control.godShuriken.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 3", 1f, false, false, -1, 0f);
					}
					if (PlayerSave.skillStars[2] == 1)
					{
						PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time1;
					}
					if (PlayerSave.skillStars[2] == 2)
					{
						PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time2;
					}
					if (PlayerSave.skillStars[2] == 3)
					{
						PlayGlobal.skillTimer[2] = GameControl.control.skillStats.timer[2].time3;
					}
					PlayGlobal.skillTimerMax[2] = PlayGlobal.skillTimer[2];
					PlayGlobal.skillTimer[2] += 2.17f;
					ScriptMain.SM.scriptUIPlay.imageSkillTimer[2].transform.parent.SetSiblingIndex(100);
					ScriptMain.SM.scriptUIPlay.animatorSkill[2].Play("skill ui (left)", 0, 0f);
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
				}
				// The dagger skill uses slot 3 in the same way.
				if (this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.Dagger && PlayerSave.skillStars[3] > 0 && PlayGlobal.skillTimer[3] < 0f && ScriptMain.SM.SkillsCanBeUsed(EnumSkillName.DaggerAmmo, false))
				{
					GameControl.control.godDagger.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 4", 1f, false, false, -1, 0f);
					}
					if (PlayerSave.skillStars[3] == 1)
					{
						PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time1;
					}
					if (PlayerSave.skillStars[3] == 2)
					{
						PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time2;
					}
					if (PlayerSave.skillStars[3] == 3)
					{
						PlayGlobal.skillTimer[3] = GameControl.control.skillStats.timer[3].time3;
					}
					PlayGlobal.skillTimerMax[3] = PlayGlobal.skillTimer[3];
					PlayGlobal.skillTimer[3] += 2.17f;
					ScriptMain.SM.scriptUIPlay.imageSkillTimer[3].transform.parent.SetSiblingIndex(100);
					ScriptMain.SM.scriptUIPlay.animatorSkill[3].Play("skill ui (left)", 0, 0f);
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
					ScriptMain.SM.player.throwingWeaponCue.Insert(0, new ThrowingWeaponCue(this.linkedThrowingWeapon.script.weaponStats.martialArt, Vector3.zero));
				}
				// The sniper skill in slot 4 is gated only by the sniperRifleDelivering flag,
				// which is cleared right away so it fires once. Unlike the other slots it checks
				// no stars or cooldown and adds no extra queue entries.
				if (ScriptMain.SM.skills.sniperRifleDelivering && this.linkedThrowingWeapon.script.weaponStats.martialArt == EnumMartialArt.BulletSniperRifle)
				{
					ScriptMain.SM.skills.sniperRifleDelivering = false;
					GameControl.control.godSniper.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 5", 1f, false, false, -1, 0f);
					}
					if (PlayerSave.skillStars[4] == 1)
					{
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time1;
					}
					if (PlayerSave.skillStars[4] == 2)
					{
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time2;
					}
					if (PlayerSave.skillStars[4] == 3)
					{
						PlayGlobal.skillTimer[4] = GameControl.control.skillStats.timer[4].time3;
					}
					PlayGlobal.skillTimerMax[4] = PlayGlobal.skillTimer[4];
					PlayGlobal.skillTimer[4] += 2.17f;
					ScriptMain.SM.scriptUIPlay.imageSkillTimer[4].transform.parent.SetSiblingIndex(100);
					ScriptMain.SM.scriptUIPlay.animatorSkill[4].Play("skill ui (left)", 0, 0f);
				}
				// The player is switched into throw mode. The weapon at index
				// attachedThrowingWeapon then gets its transfer time reset and one fixed tint
				// applied to its weapon, backdrop and trail, and any nudge is cleared.
				ScriptMain.SM.player.animator.SetBool("Throw Mode", true);
				ScriptMain.SM.PlayerSetThrow();
				ScriptMain.SM.throwingWeaponList[ScriptMain.SM.player.attachedThrowingWeapon].script.transferTime = 0f;
				ScriptMain.SM.throwingWeaponList[ScriptMain.SM.player.attachedThrowingWeapon].script.weaponRenderer.color = new Color(0.45490196f, 0.83137256f, 0.3529412f);
				ScriptMain.SM.throwingWeaponList[ScriptMain.SM.player.attachedThrowingWeapon].script.backdropRenderer.color = new Color(0.45490196f, 0.83137256f, 0.3529412f);
				ScriptMain.SM.throwingWeaponList[ScriptMain.SM.player.attachedThrowingWeapon].script.trailRenderer.material.SetColor("_TintColor", new Color(0.45490196f, 0.83137256f, 0.3529412f));
				ScriptMain.SM.ClearNudge();
			}
			// Stage 0 is stored on routineDie as the object is deactivated.
			base.gameObject.SetActive(false);
			this.routineDie.stage = 0;
			return;
		}
		// From here on the enemy is a normal body. Its transformBox is hidden on every body path.
		this.transformBox.gameObject.SetActive(false);
		// A melee grab returns here with no death stage set, leaving routineDie.stage as it was. A
		// face smash sets stage 1 with a one-second timer.
		if (ScriptMain.SM.player.attackType == EnumAttackType.Grab && !hitByRangeWeapon)
		{
			return;
		}
		if (ScriptMain.SM.player.attackType == EnumAttackType.FaceSmash && !hitByRangeWeapon)
		{
			this.routineDie.stage = 1;
			this.routineDie.timer = 1f;
			return;
		}
		// The body is cut in half either by a saw blade or by a melee hit with an instant-kill
		// weapon, but the weapon only counts when no special is running or during the light-sword
		// battle, chainsaw battle or run-round specials.
		if (this.killedBySawBlade || (!hitByRangeWeapon && ScriptMain.SM.player.scriptWeaponDropRight != null && ScriptMain.SM.player.scriptWeaponDropRight.weaponStats.instantKill && (ScriptMain.SM.specialType == EnumSpecialType.None || ScriptMain.SM.specialType == EnumSpecialType.SpecialLightSwordBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialChainsawBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound)))
		{
			this.cutInHalf = true;
			this.routineDie.stage = 6;
			this.routineDie.timer = 3f;
			this.TurnIntoRagdoll();
			// Turning off the first hinge joint separates the two halves. The upper body is
			// reparented to transformRotate so it can move on its own.
			this.hingeJoints[0].enabled = false;
			this.transformBodyUpper.parent = this.transformRotate;
			float forceAmount = 0f;
			Vector2 upperDirection = Vector2.zero;
			// Each half gets its own random angle in [attack angle − 90, attack angle]. Sin and
			// cos of the angle in radians give a direction where 0° points straight up and 90°
			// points sideways, and the angle is negated when the player's rotate target is above
			// 90.
			float angle = ScriptMain.SM.player.attackStats.angle + UnityEngine.Random.Range(-90f, 0f);
			if (ScriptMain.SM.player.transformRotateTarget > 90f)
			{
				upperDirection = new Vector2(Mathf.Sin(-angle * 0.017453292f), Mathf.Cos(-angle * 0.017453292f));
			}
			else
			{
				upperDirection = new Vector2(Mathf.Sin(angle * 0.017453292f), Mathf.Cos(angle * 0.017453292f));
			}
			Vector2 lowerDirection = Vector2.zero;
			angle = ScriptMain.SM.player.attackStats.angle + UnityEngine.Random.Range(-90f, 0f);
			if (ScriptMain.SM.player.transformRotateTarget > 90f)
			{
				lowerDirection = new Vector2(Mathf.Sin(-angle * 0.017453292f), Mathf.Cos(-angle * 0.017453292f));
			}
			else
			{
				lowerDirection = new Vector2(Mathf.Sin(angle * 0.017453292f), Mathf.Cos(angle * 0.017453292f));
			}
			// The force uses the second angle only. Above 90° it is a random value in 25–50. In
			// the light-sword and chainsaw battles it lerps from 50 down to 25, so 45° gives 37.5.
			// Lerp clamps t, so a negative angle gives the full 50.
			if (angle > 90f)
			{
				forceAmount = UnityEngine.Random.Range(25f, 50f);
			}
			else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialLightSwordBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialChainsawBattle)
			{
				forceAmount = Mathf.Lerp(50f, 25f, angle / 90f);
			}
			else
			{
				forceAmount = Mathf.Lerp(UnityEngine.Random.Range(50f, 75f), UnityEngine.Random.Range(25f, 50f), angle / 90f);
			}
			// Rigidbodies 0 and 6 get impulses along their own directions, and blood emitters are
			// placed on the upper and lower body, facing 90° and −90°.
			this.rigidbodies[0].AddForce(upperDirection * forceAmount, ForceMode2D.Impulse);
			this.rigidbodies[6].AddForce(lowerDirection * forceAmount, ForceMode2D.Impulse);
			ScriptMain.SM.CreateBloodEmitter(this.transformBodyUpper, 90f, true, false, false);
			ScriptMain.SM.CreateBloodEmitter(this.transformBodyLower, -90f, true, false, false);
		}
		else if (ScriptMain.SM.player.attackType == EnumAttackType.CounterAttack && !hitByRangeWeapon)
		{
			// A melee counter-attack sets stage 2. Outside the X-ray special it also restarts the
			// Counter Reaction animation and sets a counter-attack curve from the current x.
			this.routineDie.stage = 2;
			if (ScriptMain.SM.specialType != EnumSpecialType.SpecialXrayHit)
			{
				this.animator.Play("Counter Reaction", 0, 0f);
				this.SetCurve(EnumCharacterAction.CounterAttack, base.transform.position.x);
			}
		}
		else
		{
			// Stage 4 picks a death type. deathStats is cleared first and is filled only from a
			// matching entry in the table below.
			this.routineDie.stage = 4;
			this.deathStats = null;
			EnumDeath enumDeath;
			// The death type is chosen in this order: a forced death set on ScriptMain.SM wins,
			// then ranged-hit rules, then melee rules.
			if (ScriptMain.SM.forceDeath != EnumDeath.None)
			{
				enumDeath = ScriptMain.SM.forceDeath;
			}
			else if (hitByRangeWeapon)
			{
				// A ranged hit rolls against chanceSufferRange out of 100. On a success one of ten
				// suffer deaths is picked, since Random.Range with ints excludes its upper bound,
				// so the final else covers only index 9. On a failure the death comes from
				// deathStats indices 0–21.
				if (UnityEngine.Random.Range(0, 100) < ScriptMain.SM.scriptPlayStats.chanceStats.chanceSufferRange)
				{
					int sufferIndex = UnityEngine.Random.Range(0, 10);
					if (sufferIndex == 0)
					{
						enumDeath = EnumDeath.sufferBack;
					}
					else if (sufferIndex == 1)
					{
						enumDeath = EnumDeath.sufferChest;
					}
					else if (sufferIndex == 2)
					{
						enumDeath = EnumDeath.sufferCrawl;
					}
					else if (sufferIndex == 3)
					{
						enumDeath = EnumDeath.sufferFace;
					}
					else if (sufferIndex == 4)
					{
						enumDeath = EnumDeath.sufferCrab;
					}
					else if (sufferIndex == 5)
					{
						enumDeath = EnumDeath.sufferGetUp;
					}
					else if (sufferIndex == 6)
					{
						enumDeath = EnumDeath.sufferParalyze;
					}
					else if (sufferIndex == 7)
					{
						enumDeath = EnumDeath.sufferSpin;
					}
					else if (sufferIndex == 8)
					{
						enumDeath = EnumDeath.sufferStagger;
					}
					else
					{
						enumDeath = EnumDeath.sufferGroin;
					}
					AudioManager.audioManager.Play("suffer", 1f, false, false, -1, 0f);
				}
				else
				{
					enumDeath = ScriptMain.SM.scriptPlayStats.deathStats[UnityEngine.Random.Range(0, 22)].death;
				}
			}
			else
			{
				// A 1-in-30 roll can start the delayed finisher (delayed100). It needs an unarmed
				// player, no queued throwing weapons on this enemy, no tornado kick and no
				// windmill special, and it plays a sound and an impact.
				if (!hasThrowingWeapons && !ScriptMain.SM.tornadoKick && UnityEngine.Random.Range(0, 30) == 0 && ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill && ScriptMain.SM.player.martialArtStyle == EnumMartialArt.None)
				{
					this.delayed100 = true;
					AudioManager.audioManager.Play("dragon", 1f, false, false, -1, 0f);
					ScriptMain.SM.CreateImpact(EnumImpactName.dragonUp, EnumImpactAction.None, null, 360f, Vector2.zero, true, EnumColorScheme.None, default(Color), new Vector2(), null);
				}
				// The "death 100" route is taken for the delayed finisher, or half the time when
				// the player is unarmed and has no active prop. It uses the last death in the
				// attack's list.
				if (!ScriptMain.SM.tornadoKick && ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill && (this.delayed100 || (ScriptMain.SM.player.martialArtStyle == EnumMartialArt.None && !ScriptMain.SM.player.propStats.active && UnityEngine.Random.Range(0, 2) == 0)))
				{
					// An attack with no listed deaths is swapped for the first duxRyuUpperMoves
					// entry, and the contact point is reassigned, before the FallBack death is
					// used. The same fallback appears on the ordinary melee path further down.
					if (ScriptMain.SM.player.attackStats.deaths.Count == 0)
					{
						ScriptMain.SM.player.attackStats = ScriptMain.SM.duxRyuUpperMoves[0];
						ScriptMain.SM.PlayerAssignContactPoint();
						enumDeath = EnumDeath.FallBack;
					}
					else
					{
						enumDeath = ScriptMain.SM.player.attackStats.deaths[ScriptMain.SM.player.attackStats.deaths.Count - 1];
					}
					// The player's current Attack animator value is copied, so the death animation
					// matches the blow that was dealt.
					this.animator.SetFloat("Attack", ScriptMain.SM.player.animator.GetFloat("Attack"));
					this.death100 = true;
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill)
				{
					// During the windmill special one of 21 deaths is drawn uniformly. Indices
					// 0–19 are listed and 20 falls through to the else.
					int windmillIndex = UnityEngine.Random.Range(0, 21);
					if (windmillIndex == 0)
					{
						enumDeath = EnumDeath.Dive;
					}
					else if (windmillIndex == 1)
					{
						enumDeath = EnumDeath.FaceGrind;
					}
					else if (windmillIndex == 2)
					{
						enumDeath = EnumDeath.FacePlant;
					}
					else if (windmillIndex == 3)
					{
						enumDeath = EnumDeath.FallBack;
					}
					else if (windmillIndex == 4)
					{
						enumDeath = EnumDeath.FlipBack;
					}
					else if (windmillIndex == 5)
					{
						enumDeath = EnumDeath.FlipHalf;
					}
					else if (windmillIndex == 6)
					{
						enumDeath = EnumDeath.Fly1;
					}
					else if (windmillIndex == 7)
					{
						enumDeath = EnumDeath.Fly2;
					}
					else if (windmillIndex == 8)
					{
						enumDeath = EnumDeath.Fly3;
					}
					else if (windmillIndex == 9)
					{
						enumDeath = EnumDeath.Fly4;
					}
					else if (windmillIndex == 10)
					{
						enumDeath = EnumDeath.Fly5;
					}
					else if (windmillIndex == 11)
					{
						enumDeath = EnumDeath.Fly6;
					}
					else if (windmillIndex == 12)
					{
						enumDeath = EnumDeath.Fly7;
					}
					else if (windmillIndex == 13)
					{
						enumDeath = EnumDeath.HalfSpin;
					}
					else if (windmillIndex == 14)
					{
						enumDeath = EnumDeath.NeckHit;
					}
					else if (windmillIndex == 15)
					{
						enumDeath = EnumDeath.Roll;
					}
					else if (windmillIndex == 16)
					{
						enumDeath = EnumDeath.Stumble;
					}
					else if (windmillIndex == 17)
					{
						enumDeath = EnumDeath.Stun;
					}
					else if (windmillIndex == 18)
					{
						enumDeath = EnumDeath.ThreeSixty;
					}
					else if (windmillIndex == 19)
					{
						enumDeath = EnumDeath.TummyAche1;
					}
					else
					{
						enumDeath = EnumDeath.TummyAche2;
					}
				}
				else if (UnityEngine.Random.Range(0, 100) < ScriptMain.SM.scriptPlayStats.chanceStats.chanceSufferClose)
				{
					// A melee suffer death uses the same ten-way pick as the ranged one, but rolls
					// against chanceSufferClose instead.
					int sufferIndex = UnityEngine.Random.Range(0, 10);
					if (sufferIndex == 0)
					{
						enumDeath = EnumDeath.sufferBack;
					}
					else if (sufferIndex == 1)
					{
						enumDeath = EnumDeath.sufferChest;
					}
					else if (sufferIndex == 2)
					{
						enumDeath = EnumDeath.sufferCrawl;
					}
					else if (sufferIndex == 3)
					{
						enumDeath = EnumDeath.sufferFace;
					}
					else if (sufferIndex == 4)
					{
						enumDeath = EnumDeath.sufferCrab;
					}
					else if (sufferIndex == 5)
					{
						enumDeath = EnumDeath.sufferGetUp;
					}
					else if (sufferIndex == 6)
					{
						enumDeath = EnumDeath.sufferParalyze;
					}
					else if (sufferIndex == 7)
					{
						enumDeath = EnumDeath.sufferSpin;
					}
					else if (sufferIndex == 8)
					{
						enumDeath = EnumDeath.sufferStagger;
					}
					else
					{
						enumDeath = EnumDeath.sufferGroin;
					}
					AudioManager.audioManager.Play("suffer", 1f, false, false, -1, 0f);
				}
				else if (ScriptMain.SM.player.attackStats.deaths.Count == 0)
				{
					ScriptMain.SM.player.attackStats = ScriptMain.SM.duxRyuUpperMoves[0];
					ScriptMain.SM.PlayerAssignContactPoint();
					enumDeath = EnumDeath.FallBack;
				}
				else
				{
					// The int Range excludes its max, so this draws from every death except the
					// last one, which the death-100 route uses. A list with one entry returns
					// index 0.
					enumDeath = ScriptMain.SM.player.attackStats.deaths[UnityEngine.Random.Range(0, ScriptMain.SM.player.attackStats.deaths.Count - 1)];
				}
			}
			// The first table entry whose death matches wins. Its colour-fade length replaces the
			// default of 1.
			for (int i = 0; i < ScriptMain.SM.scriptPlayStats.deathStats.Length; i++)
			{
				if (ScriptMain.SM.scriptPlayStats.deathStats[i].death == enumDeath)
				{
					this.deathStats = ScriptMain.SM.scriptPlayStats.deathStats[i];
					this.colorFadeCounterMax = this.deathStats.colorFadeCounter;
					break;
				}
			}
			// The delayed finisher only stores its launch direction and spin for later and does
			// not set a velocity now. The direction uses the attack angle, mirrored when the
			// player's rotate target is above 90, and an upward y is flattened when ignoreY is
			// set.
			if (this.delayed100)
			{
				ScriptMain.SM.player.frame2WaitTimer = 1f;
				float delayedAngle = ScriptMain.SM.player.attackStats.angle;
				if (ScriptMain.SM.player.transformRotateTarget > 90f)
				{
					delayedAngle = -delayedAngle;
				}
				this.delayedDirection = new Vector2(Mathf.Sin(delayedAngle * 0.017453292f), Mathf.Cos(delayedAngle * 0.017453292f));
				if (this.delayedDirection.y > 0f && this.deathStats.ignoreY)
				{
					this.delayedDirection = new Vector2(this.delayedDirection.x, 0f);
				}
				// The spin is +1 for upper attacks and −1 otherwise, then multiplied by the
				// negated sign of x. For example, an upper hit heading right (x > 0) gets a spin
				// of −1.
				if (ScriptMain.SM.player.attackStats.attackTarget == EnumAttackHeight.Upper)
				{
					this.delayedSpin = 1f;
				}
				else
				{
					this.delayedSpin = -1f;
				}
				this.delayedSpin *= -Mathf.Sign(this.delayedDirection.x);
				this.animator.Play("Shake Stop", 1, 0f);
			}
			// For a death whose name contains "death", its last two characters are parsed as the
			// Attack animator value. A name ending in 12 gives 12, and a non-numeric ending gives
			// 0. Either way the death-100 animation is used.
			if (this.deathStats.name.Contains("death"))
			{
				int attackNumber;
				if (int.TryParse(this.deathStats.name.Substring(this.deathStats.name.Length - 2), out attackNumber))
				{
					this.animator.SetFloat("Attack", (float)attackNumber);
				}
				else
				{
					this.animator.SetFloat("Attack", 0f);
				}
				this.death100 = true;
			}
			if (this.death100)
			{
				this.animator.Play("death 100", 0, 0f);
			}
			else
			{
				this.animator.Play(this.deathStats.name, 0, 0f);
			}
			// The ragdoll blend and gravity come from the death stats. The rotating body's physics
			// turns on now except for the delayed finisher.
			this.ragDollPercent = this.deathStats.ragdollPercentMax;
			if (!this.delayed100)
			{
				this.rigidbodyRotate.simulated = true;
			}
			this.rigidbodyRotate.gravityScale = this.deathStats.gravityScale;
			// The body snaps to face its death direction, but only when it is currently turned the
			// other way. Left needs a rotate target of 0, and any other side needs 180 with a Y
			// rotation of 180.
			if (this.routineDie.deathDirection == EnumSide.Left)
			{
				if (this.transformRotateTarget > 90f)
				{
					this.transformRotateTarget = 0f;
					this.transformRotate.rotation = Quaternion.Euler(0f, 0f, 0f);
				}
			}
			else if (this.transformRotateTarget < 90f)
			{
				this.transformRotateTarget = 180f;
				this.transformRotate.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			if (this.delayed100)
			{
				// The delayed finisher sets stage 8 with both timers at 1 and plays a power sound.
				// It then activates the shared skeleton object, binds it to this enemy on the same
				// z-layer and starts skeletonTimer.
				this.routineDie.timer = 1f;
				this.routineDie.timer2 = 1f;
				this.routineDie.stage = 8;
				AudioManager.audioManager.Play("power", 1f, false, false, -1, 0f);
				ScriptMain.SM.gameobjectSkeleton.SetActive(true);
				ScriptMain.SM.scriptSkeleton.scriptEnemy = this;
				ScriptMain.SM.scriptSkeleton.SetLayer(this.zLayer);
				ScriptMain.SM.skeletonTimer = 1f;
			}
			else
			{
				Vector2 direction = Vector2.zero;
				float angle;
				// The checks run in order and the first match sets the launch angle. For example,
				// an airborne death during FlyHit still gets 10°, and the ranged and combo case
				// gives a flat 90° sideways launch.
				if (ScriptMain.SM.specialType == EnumSpecialType.SpecialFlyHit)
				{
					angle = 10f;
				}
				else if (this.deathStats.airbourne)
				{
					angle = UnityEngine.Random.Range(10f, 45f);
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialComboStaff || ScriptMain.SM.player.spirit != EnumSpirit.None)
				{
					angle = 70f;
				}
				else if (hitByRangeWeapon || ScriptMain.SM.specialType == EnumSpecialType.SpecialHeartRip || ScriptMain.SM.specialType == EnumSpecialType.SpecialKnifeStruggle || ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialComboClub || ScriptMain.SM.specialType == EnumSpecialType.SpecialComboAxe || ScriptMain.SM.specialType == EnumSpecialType.SpecialComboStaff || ScriptMain.SM.specialType == EnumSpecialType.SpecialComboTonfa || ScriptMain.SM.specialType == EnumSpecialType.SpecialComboNunchucks || ScriptMain.SM.specialType == EnumSpecialType.SpecialDoubleKick || ScriptMain.SM.specialType == EnumSpecialType.SpecialDoubleKick2 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo1 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo2 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo3 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo4 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo5 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo6 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo7 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo8 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo9 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo10 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo11 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo12 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo13 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo14 || ScriptMain.SM.specialType == EnumSpecialType.SpecialCombo15)
				{
					angle = 90f;
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill)
				{
					angle = UnityEngine.Random.Range(-90f, 90f);
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound)
				{
					angle = UnityEngine.Random.Range(45f, 90f);
				}
				else
				{
					angle = ScriptMain.SM.player.attackStats.angle;
				}
				// The angle is mirrored when the player faces the other way, except during
				// DoubleKick. At 10° the direction is about (0.17, 0.98), almost straight up. Only
				// an upward y is removed for ignoreY deaths.
				if (ScriptMain.SM.specialType != EnumSpecialType.SpecialDoubleKick && ScriptMain.SM.player.transformRotateTarget > 90f)
				{
					angle = -angle;
				}
				direction = new Vector2(Mathf.Sin(angle * 0.017453292f), Mathf.Cos(angle * 0.017453292f));
				if (direction.y > 0f && this.deathStats.ignoreY)
				{
					direction = new Vector2(direction.x, 0f);
				}
				// The launch speed comes from the first matching rule: a ranged hit uses the
				// stored force, Burn uses 1, FlyHit a random 15–19, a spirit 20, then any non-zero
				// stored force, and finally the death's own force.
				if (hitByRangeWeapon)
				{
					this.rigidbodyRotate.velocity = direction.normalized * this.routineDie.rangeForce;
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialBurn)
				{
					this.rigidbodyRotate.velocity = direction.normalized;
				}
				else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialFlyHit)
				{
					this.rigidbodyRotate.velocity = direction.normalized * UnityEngine.Random.Range(15f, 19f);
				}
				else if (ScriptMain.SM.player.spirit != EnumSpirit.None)
				{
					this.rigidbodyRotate.velocity = direction.normalized * 20f;
				}
				else if (this.routineDie.rangeForce != 0f)
				{
					this.rigidbodyRotate.velocity = direction.normalized * this.routineDie.rangeForce;
				}
				else
				{
					this.rigidbodyRotate.velocity = direction.normalized * this.deathStats.force;
				}
				// Melee kills get a 1.5 times boost when the player is armed, in the run-round
				// special or during slow motion, so a death force of 10 becomes 15.
				if (!hitByRangeWeapon && (ScriptMain.SM.player.martialArtStyle != EnumMartialArt.None || ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound || ScriptMain.SM.routineSlowMotion.active))
				{
					this.rigidbodyRotate.velocity = this.rigidbodyRotate.velocity * 1.5f;
				}
				// Spin sign follows the same rule as the delayed finisher. Rotation is unfrozen
				// only when a spin is set: 1500 for PreHit, 1000 for a spirit melee hit, a random
				// 500–1000 for the Fly deaths, or the death's own angular velocity when it is
				// non-zero.
				float spinSign;
				if (ScriptMain.SM.player.attackStats.attackTarget == EnumAttackHeight.Upper)
				{
					spinSign = 1f;
				}
				else
				{
					spinSign = -1f;
				}
				spinSign *= -Mathf.Sign(direction.x);
				if (ScriptMain.SM.specialType == EnumSpecialType.SpecialPreHit)
				{
					this.rigidbodyRotate.freezeRotation = false;
					this.rigidbodyRotate.angularVelocity = 1500f * spinSign;
				}
				else if (!hitByRangeWeapon && ScriptMain.SM.player.spirit != EnumSpirit.None)
				{
					this.rigidbodyRotate.freezeRotation = false;
					this.rigidbodyRotate.angularVelocity = 1000f * spinSign;
				}
				else if (this.deathStats.death == EnumDeath.Fly1 || this.deathStats.death == EnumDeath.Fly2 || this.deathStats.death == EnumDeath.Fly3 || this.deathStats.death == EnumDeath.Fly4 || this.deathStats.death == EnumDeath.Fly5 || this.deathStats.death == EnumDeath.Fly6 || this.deathStats.death == EnumDeath.Fly7)
				{
					this.rigidbodyRotate.freezeRotation = false;
					this.rigidbodyRotate.angularVelocity = UnityEngine.Random.Range(500f, 1000f) * spinSign;
				}
				else if (this.deathStats.angularVelocity != 0f)
				{
					this.rigidbodyRotate.freezeRotation = false;
					this.rigidbodyRotate.angularVelocity = this.deathStats.angularVelocity * spinSign;
				}
				// Airborne deaths turn off the box collider. Outside FlyHit, one in four also
				// turns every part into a trigger, stops simulating the ragdoll bodies and moves
				// the enemy to the fall-off layer, with a fall sound flagged for later.
				if (this.deathStats.airbourne)
				{
					this.boxColliderRotate.enabled = false;
					if (ScriptMain.SM.specialType != EnumSpecialType.SpecialFlyHit && UnityEngine.Random.Range(0, 4) == 0)
					{
						this.playFallSound = true;
						this.airbourneNotHitGround = true;
						this.boxColliderRotate.isTrigger = true;
						this.circleCollider2DHead.isTrigger = true;
						for (int j = 0; j < this.rigidbodies.Length; j++)
						{
							this.rigidbodies[j].simulated = false;
						}
						for (int k = 0; k < this.boxColliders.Length; k++)
						{
							this.boxColliders[k].isTrigger = true;
						}
						ScriptMain.SM.SetZLayer(this, "fall off");
					}
					else
					{
						this.airbourneNotHitGround = false;
					}
				}
				else
				{
					// A grounded death places smoke at ground height under the enemy, using (-1,
					// 1) to mirror it. The facing that gets mirrored is reversed for the
					// "backwards" death compared with all other deaths.
					EnumImpactName smokeImpact = ScriptMain.SM.FindSmokeImpact();
					if (this.deathStats.name == "backwards")
					{
						if (this.transformRotateTarget < 90f)
						{
							ScriptMain.SM.CreateImpact(smokeImpact, EnumImpactAction.WorldPosition, null, 360f, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2(), null);
						}
						else
						{
							ScriptMain.SM.CreateImpact(smokeImpact, EnumImpactAction.WorldPosition, null, 360f, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2(-1f, 1f), null);
						}
					}
					else if (this.transformRotateTarget > 90f)
					{
						ScriptMain.SM.CreateImpact(smokeImpact, EnumImpactAction.WorldPosition, null, 360f, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2(), null);
					}
					else
					{
						ScriptMain.SM.CreateImpact(smokeImpact, EnumImpactAction.WorldPosition, null, 360f, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2(-1f, 1f), null);
					}
				}
			}
			// The tornado kick is cleared only on this stage-4 path, and only for an enemy that
			// had queued throwing weapons when it died.
			if (hasThrowingWeapons)
			{
				ScriptMain.SM.tornadoKick = false;
			}
		}
	}
}
