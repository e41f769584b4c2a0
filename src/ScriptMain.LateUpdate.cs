/*
 * Runs the player's per-frame work after animation and handles attack presses, all through shared
 * ScriptMain state. LateUpdate caches the animator state, runs each active enemy's own late
 * update, then overwrites bones the animator has just posed: it mirrors limbs for mirrored
 * attacks, adds twirl and shake rotations, and eases the base toward a stored pose. It then
 * applies any pending weapon switch, counts down the attack-end timer that drives the animator's
 * "Attack Finished" flag, flushes queued impacts, sets animator speed against time scale and
 * finally moves the camera to the player's x. OnEnable binds the leaderboard call results and
 * OnDisable stops the slow-motion loop. PlayerAttackClick passes an attack press through a chain
 * of state checks, resets swap and target state, then makes a throw or a left/right attack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public partial class ScriptMain : MonoBehaviour 
{
	/// <summary>
	/// Unity runs LateUpdate after Update and after the animators are evaluated, so transform
	/// writes below replace this frame's animated pose; done in Update they would be overwritten.
	/// </summary>
	void LateUpdate ()
	{
		// Read once from layer 0 per frame; the Throw tag, idle, normalizedTime and prop-name
		// checks below all use this copy, so it must come first.
		player.animatorInfo = player.animator.GetCurrentAnimatorStateInfo(0);
				
		// Enemies run their late update before the player's bone edits; inactive pooled actors are
		// skipped.
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].actor.activeSelf)
			{
				enemyList[i].script.MyLateUpdate();
			}
		}

		// Mirroring is allowed only in the DuxRyu style and outside throws and the freeze and
		// glory-sword specials; clearing the flag here overrides anything that set it this frame.
		if ((player.martialArtStyle != EnumMartialArt.DuxRyu) || (player.animatorInfo.IsTag("Throw")) || (specialType == EnumSpecialType.SpecialFreeze) || (specialType == EnumSpecialType.SpecialGlorySword))
		{
			player.mirroredAttack = false;
		}
		
		// Swaps the left and right limb rotations and swoosh scales and rotations after the
		// animator wrote them, so one side's clip plays as its mirror; each pair goes through
		// vector3 so the first side's value is not lost before the second is written.
		if (player.mirroredAttack)
		{
			Vector3 vector3;
		
			vector3 = player.transformArmUpperLeft.localEulerAngles;
			player.transformArmUpperLeft.localEulerAngles = player.transformArmUpperRight.localEulerAngles;
			player.transformArmUpperRight.localEulerAngles = vector3;
			
			vector3 = player.transformArmLowerLeft.localEulerAngles;
			player.transformArmLowerLeft.localEulerAngles = player.transformArmLowerRight.localEulerAngles;
			player.transformArmLowerRight.localEulerAngles = vector3;

			vector3 = player.transformLegUpperLeft.localEulerAngles;
			player.transformLegUpperLeft.localEulerAngles = player.transformLegUpperRight.localEulerAngles;
			player.transformLegUpperRight.localEulerAngles = vector3;
			
			vector3 = player.transformLegLowerLeft.localEulerAngles;
			player.transformLegLowerLeft.localEulerAngles = player.transformLegLowerRight.localEulerAngles;
			player.transformLegLowerRight.localEulerAngles = vector3;

			vector3 = player.transformSwooshHandLeft.localScale;
			player.transformSwooshHandLeft.localScale = player.transformSwooshHandRight.localScale;
			player.transformSwooshHandRight.localScale = vector3;

			vector3 = player.transformSwooshHandLeft.localEulerAngles;
			player.transformSwooshHandLeft.localEulerAngles = player.transformSwooshHandRight.localEulerAngles;
			player.transformSwooshHandRight.localEulerAngles = vector3;

			vector3 = player.transformSwooshFootLeft.localScale;
			player.transformSwooshFootLeft.localScale = player.transformSwooshFootRight.localScale;
			player.transformSwooshFootRight.localScale = vector3;

			vector3 = player.transformSwooshFootLeft.localEulerAngles;
			player.transformSwooshFootLeft.localEulerAngles = player.transformSwooshFootRight.localEulerAngles;
			player.transformSwooshFootRight.localEulerAngles = vector3;
		}
		
		
		// Reflects the eye yaw about 90 when mirroring and transformRotateTarget disagree (below
		// 90 while mirrored, above 90 while not): y becomes 180 - y and z is negated, e.g. y = 70
		// becomes 110.
		if (player.mirroredAttack)
		{
			if (player.transformRotateTarget < 90)
			{
				player.transformEyes.eulerAngles = new Vector3(player.transformEyes.eulerAngles.x, (90 - (player.transformEyes.eulerAngles.y - 90)), -player.transformEyes.eulerAngles.z);
			}
		}
		else
		{
			if (player.transformRotateTarget > 90)
			{
				player.transformEyes.eulerAngles = new Vector3(player.transformEyes.eulerAngles.x, (90 - (player.transformEyes.eulerAngles.y - 90)), -player.transformEyes.eulerAngles.z);
			}
		}
		
		// mirrorTimer runs on unscaled time, so slow motion does not stretch it; it falls 10 per
		// second in the mini-fight special and 15 otherwise, so 1 reaches 0 in about 0.067 s at
		// 15.
		if (specialType == EnumSpecialType.SpecialMiniFight)
		{
			player.mirrorTimer -= Time.unscaledDeltaTime * 10;
		}
		else
		{
			player.mirrorTimer -= Time.unscaledDeltaTime * 15;
		}
		
		// Clamped at zero and forced to zero outside DuxRyu, so the lerps below leave the base
		// where the animator put it.
		if ((player.mirrorTimer < 0) || (player.martialArtStyle != EnumMartialArt.DuxRyu))
		{
			player.mirrorTimer = 0;
		}
		
		
		// Pulls the base toward oldBaseRotation and oldBasePosition by mirrorTimer; both Lerps
		// clamp t to 1, so any mirrorTimer of 1 or more snaps fully to the stored pose.
		player.transformBase.localRotation = Quaternion.Lerp(player.transformBase.localRotation, player.oldBaseRotation, Mathf.Pow(player.mirrorTimer, 1));
		player.transformBase.localPosition = Vector3.Lerp(player.transformBase.localPosition, player.oldBasePosition, Mathf.Pow(player.mirrorTimer, 1));
		
		
		// twirlTimer counts down in scaled time at a rate picked from the right hand's curve only:
		// 4 per second for the 1 variants, 2 per second for the 2 and 3 variants.
		if (player.twirlTimer > 0)
		{
			if ((player.twirlCurveRight == EnumTwirlCurve.Right1) || (player.twirlCurveRight == EnumTwirlCurve.Left1))
			{
				player.twirlTimer -= Time.deltaTime * 4;
			}
			if ((player.twirlCurveRight == EnumTwirlCurve.Right2) || (player.twirlCurveRight == EnumTwirlCurve.Left2))
			{
				player.twirlTimer -= Time.deltaTime * 2;
			}
			if ((player.twirlCurveRight == EnumTwirlCurve.Right3) || (player.twirlCurveRight == EnumTwirlCurve.Left3))
			{
				player.twirlTimer -= Time.deltaTime * 2;
			}
			if (player.twirlTimer < 0)
			{
				player.twirlTimer = 0;
			}
		}

		// Adds the chosen curve's value at twirlTimer to the right hand's world z rotation, on top
		// of the animated pose; exactly one of the six enum checks can match.
		if (player.twirlCurveRight != EnumTwirlCurve.None)
		{
			if (player.twirlCurveRight == EnumTwirlCurve.Right1)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlR1.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveRight == EnumTwirlCurve.Right2)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlR2.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveRight == EnumTwirlCurve.Right3)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlR3.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveRight == EnumTwirlCurve.Left1)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlL1.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveRight == EnumTwirlCurve.Left2)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlL2.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveRight == EnumTwirlCurve.Left3)
			{
				player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + scriptPlayStats.animationCurves.twirlL3.Evaluate(player.twirlTimer));
			}
		}

		// Same as the right hand but picked by twirlCurveLeft; both hands sample the same
		// twirlTimer, so they stay in step.
		if (player.twirlCurveLeft != EnumTwirlCurve.None)
		{
			if (player.twirlCurveLeft == EnumTwirlCurve.Right1)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlR1.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveLeft == EnumTwirlCurve.Right2)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlR2.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveLeft == EnumTwirlCurve.Right3)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlR3.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveLeft == EnumTwirlCurve.Left1)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlL1.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveLeft == EnumTwirlCurve.Left2)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlL2.Evaluate(player.twirlTimer));
			}
			if (player.twirlCurveLeft == EnumTwirlCurve.Left3)
			{
				player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + scriptPlayStats.animationCurves.twirlL3.Evaluate(player.twirlTimer));
			}
		}
		
		
		// A shake of 1 lasts about half a second at 2 per second; the curve is sampled at 1 -
		// weaponShake so it plays forward from 0, and its value times 10 is added to both hands' z
		// rotation.
		if (player.weaponShake > 0)
		{
			player.weaponShake -= Time.deltaTime * 2;
			
			player.transformHandLeft.eulerAngles = new Vector3(player.transformHandLeft.eulerAngles.x, player.transformHandLeft.eulerAngles.y, player.transformHandLeft.eulerAngles.z + (scriptPlayStats.animationCurves.weaponShake.Evaluate(1 - player.weaponShake) * 10));
			
			player.transformHandRight.eulerAngles = new Vector3(player.transformHandRight.eulerAngles.x, player.transformHandRight.eulerAngles.y, player.transformHandRight.eulerAngles.z + (scriptPlayStats.animationCurves.weaponShake.Evaluate(1 - player.weaponShake) * 10));
		}
		
		
		// Plays a miss swing sound at set points of the clip's normalizedTime, each once, since
		// the twirlA to twirlD flags latch after firing. normalizedTime keeps counting past 1 on
		// looping clips, so 1.33 is a third into the second loop: type 1 fires at 0.5, type 2 at
		// 0.66 and 1.33, type 3 at 0.5, 1, 2 and 3.
		if ((player.twirlCurveRight != EnumTwirlCurve.None) || (player.twirlCurveLeft != EnumTwirlCurve.None))
		{
			if ((player.twirlCurveRight == EnumTwirlCurve.Right1) || (player.twirlCurveRight == EnumTwirlCurve.Left1) || (player.twirlCurveLeft == EnumTwirlCurve.Right1) || (player.twirlCurveLeft == EnumTwirlCurve.Left1))
			{
				if ((player.animatorInfo.normalizedTime > 0.5f) && (player.twirlA == false))
				{
					player.twirlA = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
			}
			if ((player.twirlCurveRight == EnumTwirlCurve.Right2) || (player.twirlCurveRight == EnumTwirlCurve.Left2) || (player.twirlCurveLeft == EnumTwirlCurve.Right2) || (player.twirlCurveLeft == EnumTwirlCurve.Left2))
			{
				if ((player.animatorInfo.normalizedTime > 0.66f) && (player.twirlA == false))
				{
					player.twirlA = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
				if ((player.animatorInfo.normalizedTime > 1.33f) && (player.twirlB == false))
				{
					player.twirlB = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
			}
			if ((player.twirlCurveRight == EnumTwirlCurve.Right3) || (player.twirlCurveRight == EnumTwirlCurve.Left3) || (player.twirlCurveLeft == EnumTwirlCurve.Right3) || (player.twirlCurveLeft == EnumTwirlCurve.Left3))
			{
				if ((player.animatorInfo.normalizedTime > 0.5f) && (player.twirlA == false))
				{
					player.twirlA = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
				if ((player.animatorInfo.normalizedTime > 1) && (player.twirlB == false))
				{
					player.twirlB = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
				if ((player.animatorInfo.normalizedTime > 2) && (player.twirlC == false))
				{
					player.twirlC = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
				if ((player.animatorInfo.normalizedTime > 3) && (player.twirlD == false))
				{
					player.twirlD = true;
					AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
				}
			}
		}
		
		// Adds shadowStrikeRotation to the base's local z after the mirror lerp, so the lerp does
		// not undo it this frame.
		if (specialType == EnumSpecialType.SpecialShadowStrike)
		{
			player.transformBase.localEulerAngles = new Vector3(player.transformBase.localEulerAngles.x, player.transformBase.localEulerAngles.y, player.transformBase.localEulerAngles.z + shadowStrikeRotation);
		}
		
		// A weapon change is pending when martialArtStyleTarget differs from
		// specificMartialArtStyle. Every branch below sets specificMartialArtStyle to the target,
		// so this runs once per change; the held weapon is removed first except during the
		// impale-hit special.
		if (player.martialArtStyleTarget != player.specificMartialArtStyle)
		{
			if (specialType != EnumSpecialType.SpecialImpaleHit)
			{
				PlayerDisableWeapon();
			}
			
			if (player.martialArtStyleTarget != EnumMartialArt.DuxRyu)
			{
				if (player.martialArtStyleTarget == EnumMartialArt.Prop)
				{
					player.martialArtStyle = EnumMartialArt.Prop;
					player.specificMartialArtStyle = EnumMartialArt.Prop;
				}
				else
				{
					// weaponStats gives dualHand, handOffset, colour and useMoveSetFrom;
					// martialArtStyle takes the move set to reuse while specificMartialArtStyle
					// keeps the exact weapon.
					WeaponStats weaponStats = FindWeaponStats(player.martialArtStyleTarget);
					
					// Nunchuck and flail use a grip sprite and a chain on the right hand and hang
					// the weapon from the second sub-transform; every other weapon attaches
					// straight to the right hand.
					if ((player.martialArtStyleTarget == EnumMartialArt.Nunchuck) || (player.martialArtStyleTarget == EnumMartialArt.Flail))
					{
						player.spriteRendererHandRight.sprite = spriteNunchuckGripCenter;
						player.spriteRendererHandRightSub1.sprite = spriteNunchuckChain;
						AttachWeaponDrop(player.martialArtStyleTarget, player.transformHandRightSub2, player.zLayer, sortingOrder:5, scriptEnemy:null);
					}
					else
					{
						AttachWeaponDrop(player.martialArtStyleTarget, player.transformHandRight, player.zLayer, sortingOrder:5, scriptEnemy:null);				
					}
					
					// Dual-hand weapons get a second copy in the left hand at sorting order -3
					// against the right's 5, so it draws behind the right-hand copy.
					if (weaponStats.dualHand)
					{
						AttachWeaponDrop(player.martialArtStyleTarget, player.transformHandLeft, player.zLayer, sortingOrder:-3, scriptEnemy:null);
					}
					
					// Both sub-transforms take handOffset on local y, and the grip and chain get
					// the weapon's colour and the player's sorting layer.
					if ((weaponStats.martialArt == EnumMartialArt.Nunchuck) || (weaponStats.martialArt == EnumMartialArt.Flail))
					{
						player.transformHandRightSub1.localPosition = new Vector3(0, weaponStats.handOffset, 0);
						player.transformHandRightSub2.localPosition = new Vector3(0, weaponStats.handOffset, 0);
						player.spriteRendererHandRight.color = weaponStats.color;
						player.spriteRendererHandRightSub1.color = weaponStats.color;
						player.spriteRendererHandRightSub1.sortingLayerName = player.zLayer;
					}
					
					player.martialArtStyle = weaponStats.useMoveSetFrom;
					player.specificMartialArtStyle = player.martialArtStyleTarget;
					weaponCameFromRack = false;
				}
			}
			else
			{
				player.martialArtStyle = EnumMartialArt.DuxRyu;
				player.specificMartialArtStyle = EnumMartialArt.DuxRyu;
			}

			// On a chainsaw delivered by its skill: show the god chainsaw, award the achievement,
			// play a voice line one time in five (Random.Range with ints excludes 5, so 0 is one
			// of five results), clear both delivering flags and start skill timer 6.
			if (player.specificMartialArtStyle == EnumMartialArt.Chainsaw)
			{
				if (skills.chainsawDelivering)
				{
					GameControl.control.godChainsaw.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 7");
					}
					skills.chainsawDelivering = false;
					skills.lightSwordDelivering = false;
					// The timer is taken from the saved star count; counts other than 1 to 3 leave
					// it unchanged. The max is stored before 2.17 is added, so time1 = 10 gives a
					// max of 10 and a start of 12.17.
					if (PlayerSave.skillStars[6] == 1){PlayGlobal.skillTimer[6] = GameControl.control.skillStats.timer[6].time1;}
					if (PlayerSave.skillStars[6] == 2){PlayGlobal.skillTimer[6] = GameControl.control.skillStats.timer[6].time2;}
					if (PlayerSave.skillStars[6] == 3){PlayGlobal.skillTimer[6] = GameControl.control.skillStats.timer[6].time3;}
					PlayGlobal.skillTimerMax[6] = PlayGlobal.skillTimer[6];
					PlayGlobal.skillTimer[6] += 2.17f * 1;
					// A sibling index past the end moves the icon's parent last among its
					// siblings, so it draws over the other skill UI, and its animation restarts
					// from time 0.
					scriptUIPlay.imageSkillTimer[6].transform.parent.SetSiblingIndex(100);
					scriptUIPlay.animatorSkill[6].Play("skill ui (left)", 0, 0);
				}
			}
			
			// The same delivery for all four light-sword colours, using skill slot 7 and clearing
			// both delivering flags.
			if ((player.specificMartialArtStyle == EnumMartialArt.LightSword) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordRed))
			{
				if (skills.lightSwordDelivering)
				{
					GameControl.control.godSword.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
					if (UnityEngine.Random.Range(0, 5) == 0)
					{
						AudioManager.audioManager.Play("voice2 8");
					}
					skills.lightSwordDelivering = false;
					skills.chainsawDelivering = false;
					if (PlayerSave.skillStars[7] == 1){PlayGlobal.skillTimer[7] = GameControl.control.skillStats.timer[7].time1;}
					if (PlayerSave.skillStars[7] == 2){PlayGlobal.skillTimer[7] = GameControl.control.skillStats.timer[7].time2;}
					if (PlayerSave.skillStars[7] == 3){PlayGlobal.skillTimer[7] = GameControl.control.skillStats.timer[7].time3;}
					PlayGlobal.skillTimerMax[7] = PlayGlobal.skillTimer[7];
					PlayGlobal.skillTimer[7] += 2.17f * 1;
					scriptUIPlay.imageSkillTimer[7].transform.parent.SetSiblingIndex(100);
					scriptUIPlay.animatorSkill[7].Play("skill ui (left)", 0, 0);
				}
			}
			
			// Every light-sword pickup, by skill or not, spawns its colour's impact at the
			// camera's x and height 0.1 and plays the pickup sound.
			if ((player.specificMartialArtStyle == EnumMartialArt.LightSword) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple) || (player.specificMartialArtStyle == EnumMartialArt.LightSwordRed))
			{
				if (player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue){CreateImpact(impactName:EnumImpactName.PowerSwordBlue, impactAction:EnumImpactAction.WorldPosition, worldPosition:new Vector2(MainCamera.transform.position.x, 0.1f), immediateRelease:true, colorScheme:EnumColorScheme.White);}
				if (player.specificMartialArtStyle == EnumMartialArt.LightSword){CreateImpact(impactName:EnumImpactName.PowerSwordGreen, impactAction:EnumImpactAction.WorldPosition, worldPosition:new Vector2(MainCamera.transform.position.x, 0.1f), immediateRelease:true, colorScheme:EnumColorScheme.White);}
				if (player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple){CreateImpact(impactName:EnumImpactName.PowerSwordPurple, impactAction:EnumImpactAction.WorldPosition, worldPosition:new Vector2(MainCamera.transform.position.x, 0.1f), immediateRelease:true, colorScheme:EnumColorScheme.White);}
				if (player.specificMartialArtStyle == EnumMartialArt.LightSwordRed){CreateImpact(impactName:EnumImpactName.PowerSwordRed, impactAction:EnumImpactAction.WorldPosition, worldPosition:new Vector2(MainCamera.transform.position.x, 0.1f), immediateRelease:true, colorScheme:EnumColorScheme.White);}
				
				AudioManager.audioManager.Play("pick up light sword");
			}
		}
		
		// frame2WaitTimer counts down only after curveMoveTime has run out; in slow motion it uses
		// unscaled time so the wait lasts the same real time.
		if ((player.curveMoveTime <= 0) && (player.frame2WaitTimer > 0))
		{
			if (routineSlowMotion.active)
			{
				player.frame2WaitTimer -= Time.unscaledDeltaTime;
			}
			else
			{
				player.frame2WaitTimer -= Time.deltaTime;
			}
		}	
		
		// On returning to idle, a right-hand weapon left flipped is set back to unflipped.
		if (player.animatorInfo.IsName("idle"))
		{
			if ((player.scriptWeaponDropRight != null) && (player.scriptWeaponDropRight.imageMain.flipX == true))
			{
				player.scriptWeaponDropRight.imageMain.flipX = false;
			}
		}

		// Attack Finished follows frame2WaitTimer; once it reaches zero the twirl curves are
		// cleared, which stops the twirl rotations and swing sounds from the next frame.
		if (player.frame2WaitTimer > 0)
		{		
			player.animator.SetBool("Attack Finished", false);
		}
		else
		{
			player.twirlCurveLeft = EnumTwirlCurve.None;
			player.twirlCurveRight = EnumTwirlCurve.None;
			player.animator.SetBool("Attack Finished", true);
		}
		
		// Active weapon drops run their own late update after the player's hand transforms are
		// final for this frame.
		for (int i = 0; i < weaponDropList.Count; i++)
		{
			if (weaponDropList[i].actor.activeSelf)
			{
				weaponDropList[i].script.MyLateUpdate();
			}
		}
		
		// While a prop's clip plays outside a transition, the target height is 0.7212 plus the
		// prop's height; otherwise it drops back to 0.7212 and a tilted breakable prop is set to
		// rotate from its current rotation back to identity.
		if ((player.propStats.active == true) && (player.animatorInfo.IsName(player.propStats.name)) && (player.animator.IsInTransition(0) == false))
		{
			player.propStats.targetY = 0.7212f + player.propStats.height;
		}
		else
		{	
			if (player.propStats.scriptBreakable != null)
			{
				if (player.propStats.scriptBreakable.scriptProp.tilted == true)
				{
					player.propStats.scriptBreakable.scriptProp.tilted = false;
					player.propStats.scriptBreakable.scriptProp.rotationTimer = 1;
					player.propStats.scriptBreakable.scriptProp.originalRotation = player.propStats.scriptBreakable.scriptProp.transform.rotation;
					player.propStats.scriptBreakable.scriptProp.targetRotation = Quaternion.identity;
				}
			}
			
			player.propStats.targetY = 0.7212f;
		}
		
		// Moves toward targetY without overshooting: up at 100 units per second, down at 10, each
		// clamped at the target; x and z of the local position are reset to 0.
		if (player.transformRotate.localPosition.y < player.propStats.targetY)
		{
			float localHeight = player.transformRotate.localPosition.y;
			localHeight += Time.deltaTime * 100;
			if (localHeight > player.propStats.targetY){localHeight = player.propStats.targetY;}
			player.transformRotate.localPosition = new Vector3(0, localHeight, 0);
		}

		if (player.transformRotate.localPosition.y > player.propStats.targetY)
		{
			float localHeight = player.transformRotate.localPosition.y;
			localHeight -= Time.deltaTime * 10;
			if (localHeight < player.propStats.targetY){localHeight = player.propStats.targetY;}
			player.transformRotate.localPosition = new Vector3(0, localHeight, 0);
		}
		
		// Impacts queued during the frame are applied in queue order, then the queue is cleared so
		// none is applied twice.
		for (int i = 0; i < impactSetup.Count; i++)
		{
			ApplyImpact(impactSetup[i].impactName, impactSetup[i].impactAction, impactSetup[i].scriptEnemy, impactSetup[i].impactAngle, impactSetup[i].worldPosition, impactSetup[i].immediateRelease, impactSetup[i].colorScheme, impactSetup[i].customColor, impactSetup[i].flip, impactSetup[i].customFollowTarget);
		}
		impactSetup.Clear();
				
		// In these specials, active throwing weapons flagged to deactivate are switched off here.
		if ((specialType == EnumSpecialType.SpecialRunRound) || (specialType == EnumSpecialType.SpecialHorse) || (specialType == EnumSpecialType.SpecialThrowRound))
		{
			for (int i = 0; i < throwingWeaponList.Count; i++)
			{
				if (throwingWeaponList[i].actor.activeSelf)
				{
					if (throwingWeaponList[i].script.deactivate){throwingWeaponList[i].actor.SetActive(false);}
				}
			}
		}
		
		// windmillPerlin advances with scaled time; noise near 0 to 1 maps to an x tilt of (n *
		// 100 - 50) * 2, so n = 0.75 gives 50 and n = 0.25 gives -50.
		if (specialType == EnumSpecialType.SpecialWindmill)
		{
			windmillPerlin += Time.deltaTime;
			player.transformRotate.eulerAngles = new Vector3((Mathf.PerlinNoise(windmillPerlin / 3, 0) * 100 - 50) * 2, player.transformRotate.eulerAngles.y, player.transformRotate.eulerAngles.z);
		}
		
		// Throw clips, and the tornado kick in slow motion outside transitions, play at 1 /
		// timeScale so they keep real-time speed while the world slows, e.g. timeScale 0.25 gives
		// speed 4; all else plays at 1.
		if (player.animatorInfo.IsTag("Throw") == false)
		{
			if ((routineSlowMotion.active == false) || (player.animator.IsInTransition(0)) || (tornadoKick == false))
			{
				player.animator.speed = 1;
			}
			else
			{
				player.animator.speed = 1 / Time.timeScale;
			}
		}
		else
		{
			player.animator.speed = 1 / Time.timeScale;
		}
		
		// On level 3 brawls with the tutorial flag set, the one-attack-per-bar hint shows only
		// while the other two hints and the moment banner are hidden.
		if ((level == 3) && (brawl.active) && (PlayGlobal.tutorialBrawlerOneAttack == true))
		{
			if ((scriptUIPlay.gameobjectDoNotButtonMash.activeSelf == false) && (scriptUIPlay.gameobjectLookAtBars.activeSelf == false) && (momentBanner.active == false))
			{
				scriptUIPlay.gameobjectOneAttackPerBar.SetActive(true);
			}
			else
			{
				scriptUIPlay.gameobjectOneAttackPerBar.SetActive(false);
			}
		}
		
		// The bar moves to y = -10 when blind or in the windmill special, except in the mini-fight
		// special, which keeps the usual -1.495.
		if ((PlayGlobal.blind == true) || (specialType == EnumSpecialType.SpecialWindmill))
		{
			if (specialType != EnumSpecialType.SpecialMiniFight)
			{
				player.bar.transform.localPosition = new Vector3(0, -10, 8);
			}
			else
			{
				player.bar.transform.localPosition = new Vector3(0, -1.495f, 8);
			}
		}
		else
		{
			player.bar.transform.localPosition = new Vector3(0, -1.495f, 8);
		}

		// The camera takes the player's x and keeps its own y and z; set last so it uses the
		// player's final position this frame.
		MainCamera.transform.position = new Vector3(player.actor.transform.position.x, MainCamera.transform.position.y, MainCamera.transform.position.z);
	}
	
	/// <summary>
	/// Binds each leaderboard result type (find, scores downloaded, score uploaded) to its handler
	/// method through Steamworks call results.
	/// </summary>
	void OnEnable()
	{
		OnLeaderboardFindResultCallResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		OnLeaderboardScoresDownloadedCallResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
		OnLeaderboardScoreUploadedCallResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
	}
	
	/// <summary>
	/// Stops the slow-motion loop if one exists, so it does not keep running while this component
	/// is disabled.
	/// </summary>
	void OnDisable()
	{
		if (routineSlowMotion.timeslowLoop != null)
		{
			routineSlowMotion.timeslowLoop.Stop();
		}
	}
	
	/// <summary>
	/// Attack-press entry point. Every nested check must pass: round running, controls unlocked, no
	/// throwing-weapon grab timer, no text, pause or options panel, not the windmill special, not a
	/// brawl move-back, and for mouse input the pointer not over a button.
	/// </summary>
	public void PlayerAttackClick()
	{	
		if (roundOver == false)
		{
			if (lockControls == false)
			{
				if (player.grabThrowingWeaponTimer <= 0)
				{
					if (GameControl.control.textPanel.active == false)
					{
						if (GameControl.control.pausePanel.activeSelf == false)
						{
							if (GameControl.control.optionsPanel.activeSelf == false)
							{
								if (specialType != EnumSpecialType.SpecialWindmill)
								{
									if (brawl.active == false || brawl.moveBackUp == false)
									{
										if ((GameControl.control.inputInControl != EnumPlatform.Mouse) || (mouseOverButton == false))
										{
											// Accepted when no curve move is running or the player
											// has no action; AutoMove is called for every press
											// that gets this far, even if no side below qualifies.
											if (player.curveMoveTime <= 0 || player.action == EnumCharacterAction.None)
											{
												AutoMove();
												
												// A press counts if the left side is unlocked and
												// pressed outside run-round and mini-fight, the
												// right side is unlocked and pressed outside
												// mini-fight, or auto.zone is set.
												if ((GameControl.control.attackLeftLocked == false && GameControl.control.IsAttack(EnumSide.Left) && (specialType != EnumSpecialType.SpecialRunRound) && (specialType != EnumSpecialType.SpecialMiniFight)) ||
												(GameControl.control.attackRightLocked == false && GameControl.control.IsAttack(EnumSide.Right) && (specialType != EnumSpecialType.SpecialMiniFight)) ||
												(auto.zone != EnumZone.None))
												{
													// In co-op survival the first valid press only marks
													// player one ready and removes the banner; no attack
													// starts.
													if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival && !GameControl.control.coop.player1Ready)
													{
														if (GameControl.control.textPanel.active == false)
														{
															GameControl.control.coop.player1Ready = true;
															RemoveMomentBanner();
														}
													}
													else
													{
														// Clears slow time, ragdoll, swap, target and
														// reaction state before the new attack so nothing
														// from the previous one carries over.
														haltSpeed = 1;
														SlowTimeCancel(false);
														ReleaseRagdoll(false);
														player.swapAnimated = false;
														player.swapType = EnumSwapType.Nothing;
														player.targetFound = EnumTargetFound.None;
														player.enemyReaction = EnumEnemyReaction.None;
														player.animator.SetBool("Special To Throw Ready", false);
														// Cancelling a slow swap restores the music volume
														// from the slider, lerping -80 to -3 by slider^0.25,
														// e.g. 0.5 gives about -15.25, and turns motion blur
														// off.
														if (slowSwapTimer > 0)
														{
															slowSwapTimer = 0;
															AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));
															scriptMotionBlur.enabled = false;
														}
														// Active dead enemies at death stage 8 get their die
														// timer set to -1.
														for (int i = 0; i < enemyList.Count; i++)
														{
															if (enemyList[i].actor.activeSelf)
															{
																if (enemyList[i].script.isDead)
																{
																	if (enemyList[i].script.routineDie.stage == 8)
																	{
																		enemyList[i].script.routineDie.timer = -1;
																	}
																}
															}
														}
														// In throw mode a throw is made unless auto mode is
														// active with no zone and neither side is pressed,
														// in which case a left/right attack is made instead.
														if (player.animator.GetBool("Throw Mode"))
														{
															if ((auto.active == false) || (auto.zone != EnumZone.None) || (GameControl.control.IsAttack(EnumSide.Left)) || (GameControl.control.IsAttack(EnumSide.Right)))
															{
																PlayerThrow();
															}
															else
															{
																AttackLeftRight();
															}
														}
														else
														{
															AttackLeftRight();
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
