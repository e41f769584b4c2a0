/*
 * Runs two scripted tutorial levels as per-frame coroutines and turns saved progress counters into
 * Steam achievements. TutorialLevel15 waits on game state such as weapon zones, enemy styles and
 * the player's style, setting attack-lock flags and UI animations between steps. SetAchievements
 * is called with one event type to bump that event's counter and test its thresholds, or with None
 * to re-test every category without counting anything. TestAchievement raises the shared
 * storeAchievement flag whenever it changes a Steam achievement, and SetAchievements sends the
 * stats once at its end. A leaderboard-search callback and a unix-time helper complete the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Scripted sequence for tutorial level 15, advanced one frame per yield. It runs three
	/// weapon-pickup rounds, the last two waiting for Staff and then Axe enemies, and then a
	/// locked-attack lesson against the mini-fight target enemy. It ends by hiding the tutorial
	/// object.
	/// </summary>
	public IEnumerator TutorialLevel15()
	{
		// Polls until the play scene is active, since every later step reads ScriptMain.SM
		// objects.
		do
		{
			yield return null;
		}
		while (!this.isPlayScene);
		// Holds the x of the first active weapon zone. If the loop below ends only because the
		// player already has a style, x keeps its old value, which is 0 on this first pass.
		float x = 0f;
		bool pass;
		// Waits until any weapon zone actor is active, or the player already has a target style.
		do
		{
			pass = false;
			for (int i = 0; i < ScriptMain.SM.weaponZoneList.Count; i++)
			{
				if (ScriptMain.SM.weaponZoneList[i].actor.activeSelf)
				{
					pass = true;
					x = ScriptMain.SM.weaponZoneList[i].actor.transform.position.x;
					break;
				}
			}
			if (ScriptMain.SM.player.martialArtStyleTarget != EnumMartialArt.None)
			{
				pass = true;
			}
			yield return null;
		}
		while (!pass);
		// Locks the side facing away from the weapon zone. For example, a zone at x=4 with the
		// player at x=1 is to the right, so the left attack is locked.
		if (x > ScriptMain.SM.player.actor.transform.position.x)
		{
			this.attackLeftLocked = true;
		}
		else
		{
			this.attackRightLocked = true;
		}
		// Pins the stream gap timer at 1 every frame until the player takes a style, then both
		// locks are released.
		do
		{
			ScriptMain.SM.enemyStream.gapTimer = 1f;
			yield return null;
		}
		while (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.None);
		this.attackLeftLocked = false;
		this.attackRightLocked = false;
		ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
		ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
		ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);
		ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show bar", 0, 0f);
		AudioManager.audioManager.Play("voice 33", 1f, false, false, -1, 0f);
		// Waits for an active enemy whose target style is Staff.
		do
		{
			pass = false;
			for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
			{
				if (ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].script.martialArtStyleTarget == EnumMartialArt.Staff)
				{
					pass = true;
					break;
				}
			}
			yield return null;
		}
		while (!pass);
		// Resets the hit counter once the Staff enemy shows up, then waits until the player's
		// style returns to None before the next round.
		ScriptMain.SM.player.weaponHitCounter = 0;
		do
		{
			yield return null;
		}
		while (ScriptMain.SM.player.martialArtStyleTarget != EnumMartialArt.None);
		// Second pickup round. Its steps are the same as the first, and it carries x over from
		// that round.
		do
		{
			pass = false;
			for (int i = 0; i < ScriptMain.SM.weaponZoneList.Count; i++)
			{
				if (ScriptMain.SM.weaponZoneList[i].actor.activeSelf)
				{
					pass = true;
					x = ScriptMain.SM.weaponZoneList[i].actor.transform.position.x;
					break;
				}
			}
			if (ScriptMain.SM.player.martialArtStyleTarget != EnumMartialArt.None)
			{
				pass = true;
			}
			yield return null;
		}
		while (!pass);
		if (x > ScriptMain.SM.player.actor.transform.position.x)
		{
			this.attackLeftLocked = true;
		}
		else
		{
			this.attackRightLocked = true;
		}
		do
		{
			ScriptMain.SM.enemyStream.gapTimer = 1f;
			yield return null;
		}
		while (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.None);
		this.attackLeftLocked = false;
		this.attackRightLocked = false;
		AudioManager.audioManager.Play("voice 34", 1f, false, false, -1, 0f);
		// Same wait as before, this time for an Axe-style enemy.
		do
		{
			pass = false;
			for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
			{
				if (ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].script.martialArtStyleTarget == EnumMartialArt.Axe)
				{
					pass = true;
					break;
				}
			}
			yield return null;
		}
		while (!pass);
		ScriptMain.SM.player.weaponHitCounter = 0;
		do
		{
			yield return null;
		}
		while (ScriptMain.SM.player.martialArtStyleTarget != EnumMartialArt.None);
		// Raised before the third pickup round. Nothing else in this file reads it.
		ScriptMain.SM.skills.weaponRackDelivering = true;
		do
		{
			pass = false;
			for (int i = 0; i < ScriptMain.SM.weaponZoneList.Count; i++)
			{
				if (ScriptMain.SM.weaponZoneList[i].actor.activeSelf)
				{
					pass = true;
					x = ScriptMain.SM.weaponZoneList[i].actor.transform.position.x;
					break;
				}
			}
			if (ScriptMain.SM.player.martialArtStyleTarget != EnumMartialArt.None)
			{
				pass = true;
			}
			yield return null;
		}
		while (!pass);
		if (x > ScriptMain.SM.player.actor.transform.position.x)
		{
			this.attackLeftLocked = true;
		}
		else
		{
			this.attackRightLocked = true;
		}
		do
		{
			ScriptMain.SM.enemyStream.gapTimer = 1f;
			yield return null;
		}
		while (ScriptMain.SM.player.martialArtStyleTarget == EnumMartialArt.None);
		this.attackLeftLocked = false;
		this.attackRightLocked = false;
		AudioManager.audioManager.Play("voice 35", 1f, false, false, -1, 0f);
		// Waits until the game enters the mini-fight special state.
		do
		{
			yield return null;
		}
		while (ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight);
		// Finds the script of the active enemy whose actor is the special target. If no match is
		// found, it stays null.
		ScriptEnemy scriptEnemy = null;
		for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
		{
			if (ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].actor == ScriptMain.SM.specialTargetEnemy)
			{
				scriptEnemy = ScriptMain.SM.enemyList[i].script;
				break;
			}
		}
		yield return new WaitForSeconds(0.75f);
		List<string> list = new List<string>();
		list.Add("text panel/patience!  the attack bar is locked");
		this.CreateTextPanel(list, "mini fight 1", 0f, string.Empty, "ok", true, true, false, null, null);
		AudioManager.audioManager.Play("voice 36", 1f, false, false, -1, 0f);
		ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show locked (right)", 0, 0f);
		// Yields to the frame's end so the new animator state is in place before the loop reads
		// normalizedTime.
		yield return new WaitForEndOfFrame();
		// The locked-bar animation plays freely until it is halfway through. From then on it is
		// restarted at 0.5 every frame, which holds it on its midpoint while the panel stays open.
		bool stopAnimating = false;
		do
		{
			if (stopAnimating)
			{
				ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show locked (right)", 0, 0.5f);
			}
			else if (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
			{
				stopAnimating = true;
			}
			yield return null;
		}
		while (this.textPanel.active);
		list = new List<string>();
		list.Add("text panel/if you attack when locked you'll take damage");
		this.CreateTextPanel(list, "mini fight 2", 0f, string.Empty, "ok", true, true, false, null, null);
		// Second panel. The animation is held at the midpoint from the first frame, because it has
		// already reached it.
		do
		{
			ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show locked (right)", 0, 0.5f);
			yield return null;
		}
		while (this.textPanel.active);
		// Locks both attack sides until the target enemy can be hit.
		this.attackLeftLocked = true;
		this.attackRightLocked = true;
		do
		{
			yield return null;
		}
		while (!scriptEnemy.canBeHit);
		yield return new WaitForSeconds(0.5f);
		// Shows the arrow for the side the enemy stands on relative to the player.
		if (scriptEnemy.transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
		{
			ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show attack (left)", 0, 0f);
		}
		else
		{
			ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show attack (right)", 0, 0f);
		}
		yield return new WaitForEndOfFrame();
		list = new List<string>();
		list.Add("text panel/attack now!");
		// An empty button label is passed here, unlike the earlier "ok" panels. The panel is
		// closed by the attack below.
		this.CreateTextPanel(list, "attack now", 0f, string.Empty, string.Empty, true, true, false, null, null);
		AudioManager.audioManager.Play("voice 37", 1f, false, false, -1, 0f);
		stopAnimating = false;
		// Uses the same half-way freeze as above, re-choosing left or right each frame because the
		// enemy may move.
		do
		{
			if (stopAnimating)
			{
				if (scriptEnemy.transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
				{
					ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show attack (left)", 0, 0.5f);
				}
				else
				{
					ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show attack (right)", 0, 0.5f);
				}
			}
			else if (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
			{
				stopAnimating = true;
			}
			yield return null;
			// Checked after the yield. It passes only when the attack is on the side where the
			// enemy is. For example, an enemy at x=3 with the player at x=0 needs IsAttack(Right).
			pass = (this.IsAttack(EnumSide.Right) && scriptEnemy.transform.position.x > ScriptMain.SM.player.actor.transform.position.x)
				|| (this.IsAttack(EnumSide.Left) && scriptEnemy.transform.position.x < ScriptMain.SM.player.actor.transform.position.x);
		}
		while (!pass);
		this.RemoveTextPanel(1f);
		this.attackLeftLocked = false;
		this.attackRightLocked = false;
		// Records which side was used by re-reading IsAttack(Left). If it is false, the attack is
		// taken as a right attack.
		if (this.IsAttack(EnumSide.Left))
		{
			this.tutorialAttackLeft = true;
		}
		else
		{
			this.tutorialAttackRight = true;
		}
		AnimatorStateInfo currentAnimatorStateInfo;
		// Lets the tutorial animation run to normalizedTime 1 before hiding the tutorial object.
		do
		{
			yield return null;
			currentAnimatorStateInfo = ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0);
		}
		while (currentAnimatorStateInfo.normalizedTime < 1f);
		ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);
	}

	/// <summary>
	/// Level 16's tutorial only waits for the play scene and plays one voice line.
	/// </summary>
	public IEnumerator TutorialLevel16()
	{
		do
		{
			yield return null;
		}
		while (!this.isPlayScene);
		AudioManager.audioManager.Play("voice 40", 1f, false, false, -1, 0f);
		yield break;
	}

	/// <summary>
	/// Stops each tutorial coroutine by name. Unity's string overload only stops coroutines started
	/// with the method name as a string, so any started from an IEnumerator are not affected.
	/// </summary>
	public void StopAllTutorialCoroutines()
	{
		base.StopCoroutine("TutorialLevel1a");
		base.StopCoroutine("TutorialLevel1b");
		base.StopCoroutine("TutorialLevel1c");
		base.StopCoroutine("TutorialLevel2");
		base.StopCoroutine("TutorialLevel3");
		base.StopCoroutine("TutorialLevel4");
		base.StopCoroutine("TutorialLevel5");
		base.StopCoroutine("TutorialLevel6");
		base.StopCoroutine("TutorialLevel7");
		base.StopCoroutine("TutorialLevel8");
		base.StopCoroutine("TutorialLevel9");
		base.StopCoroutine("TutorialLevel10");
		base.StopCoroutine("TutorialLevel11");
		base.StopCoroutine("TutorialLevel12");
		base.StopCoroutine("TutorialLevel13");
		base.StopCoroutine("TutorialLevel14");
		base.StopCoroutine("TutorialLevel15");
		base.StopCoroutine("TutorialLevel16");
	}

	/// <summary>
	/// Checks Steam achievements for one event type. A specific type first updates its saved
	/// counter or record where the category has one, then tests the thresholds. None skips every
	/// update and tests all categories except the four bonus stages, and it then marks
	/// achievementsChecked. Nothing happens outside the Steam API.
	/// </summary>
	public void SetAchievements(EnumAchievementType type)
	{
		if (this.specialApi != EnumSpecialApi.Steam)
		{
			return;
		}
		// Reset here; TestAchievement sets it when any achievement changes, so StoreStats runs at
		// most once per call.
		this.storeAchievement = false;
		if (type == EnumAchievementType.None || type == EnumAchievementType.CompleteLevel)
		{
			// Counts every beaten map level across both dimensions, then tests each multiple of 5
			// up to 150. For example, 23 beaten levels unlock "Complete 5 levels" through
			// "Complete 20 levels".
			int count = 0;
			for (int i = 0; i < PlayerSave.mapLevelBeaten.GetLength(0); i++)
			{
				for (int j = 0; j < PlayerSave.mapLevelBeaten.GetLength(1); j++)
				{
					if (PlayerSave.mapLevelBeaten[i, j])
					{
						count++;
					}
				}
			}
			for (int k = 5; k <= 150; k += 5)
			{
				if (count >= k)
				{
					this.TestAchievement("Complete " + k + " levels");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.SurvivalTowerTier)
		{
			// The second index is the tier minus one, so [mode, 4] is tier 5 and [mode, 9] is tier
			// 10. The first index runs through the six survival modes named in each string.
			if (PlayerSave.survivalTowerUnlocked[0, 4])
			{
				this.TestAchievement("Unlock tier 5 in Normal Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[0, 9])
			{
				this.TestAchievement("Unlock tier 10 in Normal Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[1, 4])
			{
				this.TestAchievement("Unlock tier 5 in Blind Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[1, 9])
			{
				this.TestAchievement("Unlock tier 10 in Blind Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[2, 4])
			{
				this.TestAchievement("Unlock tier 5 in No Luca No Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[2, 9])
			{
				this.TestAchievement("Unlock tier 10 in No Luca No Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[3, 4])
			{
				this.TestAchievement("Unlock tier 5 in Baby Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[3, 9])
			{
				this.TestAchievement("Unlock tier 10 in Baby Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[4, 4])
			{
				this.TestAchievement("Unlock tier 5 in Co-op Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[4, 9])
			{
				this.TestAchievement("Unlock tier 10 in Co-op Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[5, 4])
			{
				this.TestAchievement("Unlock tier 5 in Co-op Blind Survival");
			}
			if (PlayerSave.survivalTowerUnlocked[5, 9])
			{
				this.TestAchievement("Unlock tier 10 in Co-op Blind Survival");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillCount)
		{
			// Twenty thresholds from 500 to 10000 in steps of 500.
			for (int l = 500; l <= 10000; l += 500)
			{
				if (PlayerSave.totalKills >= l)
				{
					this.TestAchievement("Achieve " + l + " kill count");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.UnlockTrophy)
		{
			// An entry counts as unlocked when trophyLocked is false. The singular name is used
			// for 1 and plural names for 2 to 20.
			int count = 0;
			for (int m = 0; m < PlayerSave.trophyLocked.Length; m++)
			{
				if (!PlayerSave.trophyLocked[m])
				{
					count++;
				}
			}
			for (int n = 1; n <= 20; n++)
			{
				if (count >= n)
				{
					if (n == 1)
					{
						this.TestAchievement("Unlock 1 trophy");
					}
					else
					{
						this.TestAchievement("Unlock " + n + " trophies");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.CompleteLevel)
		{
			// Array indices 0 to 15 map to tutorial levels 1 to 16, so tutorialLevelBeaten needs
			// at least 16 entries.
			for (int level = 0; level <= 15; level++)
			{
				if (PlayerSave.tutorialLevelBeaten[level])
				{
					this.TestAchievement("Complete tutorial level " + (level + 1));
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.CompleteLevel)
		{
			// Each region's achievement hangs on one specific [region, level] entry being beaten.
			// The swamps and lava lands each have two entries that can unlock the same name.
			if (PlayerSave.mapLevelBeaten[0, 13])
			{
				this.TestAchievement("Complete the forest");
			}
			if (PlayerSave.mapLevelBeaten[1, 13])
			{
				this.TestAchievement("Complete the swamps");
			}
			if (PlayerSave.mapLevelBeaten[1, 27])
			{
				this.TestAchievement("Complete the swamps");
			}
			if (PlayerSave.mapLevelBeaten[2, 13])
			{
				this.TestAchievement("Complete the lava lands");
			}
			if (PlayerSave.mapLevelBeaten[2, 28])
			{
				this.TestAchievement("Complete the lava lands");
			}
			if (PlayerSave.mapLevelBeaten[3, 14])
			{
				this.TestAchievement("Complete the ice lands");
			}
			if (PlayerSave.mapLevelBeaten[4, 14])
			{
				this.TestAchievement("Complete the alien crash site");
			}
			if (PlayerSave.mapLevelBeaten[5, 13])
			{
				this.TestAchievement("Complete the sky lands");
			}
			if (PlayerSave.mapLevelBeaten[6, 13])
			{
				this.TestAchievement("Complete the wastelands");
			}
			if (PlayerSave.mapLevelBeaten[7, 12])
			{
				this.TestAchievement("Complete the land of temples");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.Combo)
		{
			// Keeps the best combo seen. The current streak replaces the record only when it is
			// higher and showOffGame is off. Thresholds run from 10 to 150 in steps of 5.
			if (type != EnumAchievementType.None && ScriptMain.SM.streak > PlayerSave.a_highestCombo && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_highestCombo = ScriptMain.SM.streak;
			}
			for (int target = 10; target <= 150; target += 5)
			{
				if (PlayerSave.a_highestCombo >= target)
				{
					this.TestAchievement("Achieve a " + target + " hit combo");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.ManualSpeed)
		{
			// These flags are set by TestManualSpeed, so this block only reports them.
			if (PlayerSave.a_manualSpeed20)
			{
				this.TestAchievement("Play at 20% manual speed");
			}
			if (PlayerSave.a_manualSpeed40)
			{
				this.TestAchievement("Play at 40% manual speed");
			}
			if (PlayerSave.a_manualSpeed60)
			{
				this.TestAchievement("Play at 60% manual speed");
			}
			if (PlayerSave.a_manualSpeed80)
			{
				this.TestAchievement("Play at 80% manual speed");
			}
			if (PlayerSave.a_manualSpeed100)
			{
				this.TestAchievement("Play at 100% manual speed");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.RevengeToken)
		{
			// Counted on every non-None RevengeToken call. This block has no showOffGame check.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_revengeTokensGained++;
			}
			for (int target = 1; target <= 10; target++)
			{
				if (PlayerSave.a_revengeTokensGained >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Get a revenge token");
					}
					else
					{
						this.TestAchievement("Get " + target + " revenge tokens");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.SkillPoint)
		{
			// One skill point is added per SkillPoint call, and 1 to 35 points are tested.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_skillPointsGained++;
			}
			for (int target = 1; target <= 35; target++)
			{
				if (PlayerSave.a_skillPointsGained >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Get a skill point");
					}
					else
					{
						this.TestAchievement("Get " + target + " skill points");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.MaxOutSkill)
		{
			int count = 0;
			// A skill counts as maxed when it has exactly 3 stars.
			for (int skill = 0; skill < PlayerSave.skillStars.Length; skill++)
			{
				if (PlayerSave.skillStars[skill] == 3)
				{
					count++;
				}
			}
			for (int target = 1; target <= 10; target++)
			{
				if (count >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Max out a skill");
					}
					else
					{
						this.TestAchievement("Max out " + target + " skills");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.TornadoKick)
		{
			// The record takes the current run's tornado-kick counter when that is higher, as with
			// the combo. Only 5, 10 and 15 are tested.
			if (type != EnumAchievementType.None && ScriptMain.SM.player.tornadoKickCounter > PlayerSave.a_tornadoKick && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_tornadoKick = ScriptMain.SM.player.tornadoKickCounter;
			}
			for (int target = 5; target <= 15; target += 5)
			{
				if (PlayerSave.a_tornadoKick >= target)
				{
					this.TestAchievement("Tornado kick " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.DanceParty)
		{
			// A one-time flag. Once it is true, every later sweep reports the achievement again.
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_getADanceParty = true;
			}
			if (PlayerSave.a_getADanceParty)
			{
				this.TestAchievement("Get a dance party");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.Perfect)
		{
			// Perfect rounds are counted on every Perfect call; 1 to 5 are tested.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_perfectRounds++;
			}
			for (int target = 1; target <= 5; target++)
			{
				if (PlayerSave.a_perfectRounds >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Get perfect 1 time");
					}
					else
					{
						this.TestAchievement("Get perfect " + target + " times");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.GetStars)
		{
			// Only tests the counters kept elsewhere. That is 33 thresholds for 3 stars (3 to 99),
			// 25 for 4 stars (2 to 50) and 25 for 5 stars (1 to 25).
			for (int target = 3; target <= 99; target += 3)
			{
				if (PlayerSave.a_3StarRounds >= target)
				{
					this.TestAchievement("Get 3 stars " + target + " times");
				}
			}
			for (int target = 2; target <= 50; target += 2)
			{
				if (PlayerSave.a_4StarRounds >= target)
				{
					this.TestAchievement("Get 4 stars " + target + " times");
				}
			}
			for (int target = 1; target <= 25; target++)
			{
				if (PlayerSave.a_5StarRounds >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Get 5 stars 1 time");
					}
					else
					{
						this.TestAchievement("Get 5 stars " + target + " times");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.UseSkills)
		{
			// Each kill and usage counter from here through the chainsaw block uses the same
			// pattern. It is incremented by one per matching call unless showOffGame is on, and
			// then tested against fixed steps.
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_timesSkillUsed++;
			}
			for (int target = 20; target <= 500; target += 20)
			{
				if (PlayerSave.a_timesSkillUsed >= target)
				{
					this.TestAchievement("Use skills " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillBrawlers)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_brawlersKilled++;
			}
			for (int target = 20; target <= 1000; target += 20)
			{
				if (PlayerSave.a_brawlersKilled >= target)
				{
					this.TestAchievement("Kill " + target + " brawlers");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillBosses)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_bossesKilled++;
			}
			for (int target = 10; target <= 250; target += 10)
			{
				if (PlayerSave.a_bossesKilled >= target)
				{
					this.TestAchievement("Kill " + target + " bosses");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillGreys)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_greysKilled++;
			}
			// Twenty-five steps of 200, from 200 to 5000.
			for (int target = 200; target <= 5000; target += 200)
			{
				if (PlayerSave.a_greysKilled >= target)
				{
					this.TestAchievement("Kill " + target + " grey enemies");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillGreens)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_greensKilled++;
			}
			for (int target = 25; target <= 1000; target += 25)
			{
				if (PlayerSave.a_greensKilled >= target)
				{
					this.TestAchievement("Kill " + target + " green enemies");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillBlues)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_bluesKilled++;
			}
			for (int target = 25; target <= 1000; target += 25)
			{
				if (PlayerSave.a_bluesKilled >= target)
				{
					this.TestAchievement("Kill " + target + " blue enemies");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.Lose)
		{
			// Losses are counted on every Lose call, with no showOffGame check.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_timesLostRound++;
			}
			for (int target = 1; target <= 10; target++)
			{
				if (PlayerSave.a_timesLostRound >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Lose 1 time");
					}
					else
					{
						this.TestAchievement("Lose " + target + " times");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.SpiritAttack)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_spiritAttacks++;
			}
			for (int target = 20; target <= 500; target += 20)
			{
				if (PlayerSave.a_spiritAttacks >= target)
				{
					this.TestAchievement("Spirit attack " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillNemesis)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_nemesisKilled++;
			}
			for (int target = 1; target <= 10; target++)
			{
				if (PlayerSave.a_nemesisKilled >= target)
				{
					this.TestAchievement("Defeat " + target + " nemesis");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.CatchWeapon)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_weaponsCaught++;
			}
			for (int target = 5; target <= 100; target += 5)
			{
				if (PlayerSave.a_weaponsCaught >= target)
				{
					this.TestAchievement("Catch a weapon " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.TakeDamage)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_damageTaken++;
			}
			for (int target = 10; target <= 500; target += 10)
			{
				if (PlayerSave.a_damageTaken >= target)
				{
					this.TestAchievement("Take damage " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.Miss)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_timesMissed++;
			}
			for (int target = 10; target <= 500; target += 10)
			{
				if (PlayerSave.a_timesMissed >= target)
				{
					this.TestAchievement("Miss " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.BallOfDeath)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_ballOfDeathKills++;
			}
			// Only five thresholds here: 50, 100, 150, 200 and 250.
			for (int target = 50; target <= 250; target += 50)
			{
				if (PlayerSave.a_ballOfDeathKills >= target)
				{
					this.TestAchievement("Kill with ball of death " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillRegularWeapon)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_regularWeaponKills++;
			}
			for (int target = 50; target <= 2000; target += 50)
			{
				if (PlayerSave.a_regularWeaponKills >= target)
				{
					this.TestAchievement("Kill using a weapon " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillPowerWeapon)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_powerWeaponKills++;
			}
			for (int target = 50; target <= 1000; target += 50)
			{
				if (PlayerSave.a_powerWeaponKills >= target)
				{
					this.TestAchievement("Kill using a power weapon " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.KillChainsaw)
		{
			if (type != EnumAchievementType.None && !PlayGlobal.showOffGame)
			{
				PlayerSave.a_chainsawKills++;
			}
			for (int target = 50; target <= 1000; target += 50)
			{
				if (PlayerSave.a_chainsawKills >= target)
				{
					this.TestAchievement("Kill using a chainsaw " + target + " times");
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.PlaySurvival)
		{
			// Adds one play, then sums the attempts over 6 modes and 10 tiers on top of it. For
			// example, 7 recorded attempts plus 3 counted plays reach the 10 needed.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_survivalModePlays++;
			}
			int plays = 0;
			for (int mode = 0; mode < 6; mode++)
			{
				for (int tier = 0; tier < 10; tier++)
				{
					plays += PlayerSave.attempts[mode, tier];
				}
			}
			plays += PlayerSave.a_survivalModePlays;
			if (plays >= 10)
			{
				this.TestAchievement("Play survival mode 10 times");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.MinefieldStage)
		{
			// Keeps the highest level reached in the minefield mode's main script, read from
			// ScriptMinefieldMain.M, and tests stages 1 to 10.
			if (type != EnumAchievementType.None && ScriptMinefieldMain.M.level > PlayerSave.a_minefieldStagesComplete)
			{
				PlayerSave.a_minefieldStagesComplete = ScriptMinefieldMain.M.level;
			}
			for (int target = 1; target <= 10; target++)
			{
				if (PlayerSave.a_minefieldStagesComplete >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Complete a stage in Johnny's Minefield");
					}
					else
					{
						this.TestAchievement("Complete " + target + " stages in Johnny's Minefield");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.Boogers)
		{
			// Keeps the highest boogersDiscovered value seen in the Flick or Eat main script and
			// tests 1 to 10.
			if (type != EnumAchievementType.None && ScriptFlickOrEatMain.M.boogersDiscovered > PlayerSave.a_boogersCollected)
			{
				PlayerSave.a_boogersCollected = ScriptFlickOrEatMain.M.boogersDiscovered;
			}
			for (int target = 1; target <= 10; target++)
			{
				if (PlayerSave.a_boogersCollected >= target)
				{
					if (target == 1)
					{
						this.TestAchievement("Collect a booger in Flick or Eat");
					}
					else
					{
						this.TestAchievement("Collect " + target + " boogers in Flick or Eat");
					}
				}
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.EnterMusic)
		{
			// This block and the three after it set a one-time flag on their own event and report
			// it on every later sweep.
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_enterMusicTest = true;
			}
			if (PlayerSave.a_enterMusicTest)
			{
				this.TestAchievement("Enter the background music test");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.EnterComputer)
		{
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_enterComputerRoom = true;
			}
			if (PlayerSave.a_enterComputerRoom)
			{
				this.TestAchievement("Enter the computer room");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.SummonMan)
		{
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_summonMan = true;
			}
			if (PlayerSave.a_summonMan)
			{
				this.TestAchievement("Summon the Who's The Daddy guy");
			}
		}
		if (type == EnumAchievementType.None || type == EnumAchievementType.UseRevengeToken)
		{
			if (type != EnumAchievementType.None)
			{
				PlayerSave.a_useRevengeToken = true;
			}
			if (PlayerSave.a_useRevengeToken)
			{
				this.TestAchievement("Use a revenge token");
			}
		}
		// The bonus-stage achievements have no saved flag, so they are only tested when their own
		// type is passed, never in a None sweep.
		if (type == EnumAchievementType.BonusSDG)
		{
			this.TestAchievement("Enter the SDG Bonus Stage");
		}
		if (type == EnumAchievementType.BonusEpic)
		{
			this.TestAchievement("Enter the Epic Bonus Stage");
		}
		if (type == EnumAchievementType.BonusPixel)
		{
			this.TestAchievement("Enter the Pixel Bonus Stage");
		}
		if (type == EnumAchievementType.BonusCloud)
		{
			this.TestAchievement("Enter the Cloud Bonus Stage");
		}
		// SetAchievement and ClearAchievement only change Steam's local copy. StoreStats sends the
		// changes, once per call and only when something changed.
		if (this.storeAchievement)
		{
			SteamUserStats.StoreStats();
		}
		if (type == EnumAchievementType.None)
		{
			this.achievementsChecked = true;
		}
	}

	/// <summary>
	/// Unlocks the named achievement if Steam reports it as not yet achieved. If it is already
	/// achieved and the SteamManager clearAchievements flag is on, it clears it instead, so with
	/// that flag on each test flips the achievement's state. Either change raises storeAchievement
	/// for SetAchievements to send.
	/// </summary>
	public void TestAchievement(string name)
	{
		bool achieved;
		SteamUserStats.GetAchievement(name, out achieved);
		if (!achieved)
		{
			this.storeAchievement = true;
			SteamUserStats.SetAchievement(name);
		}
		else if (SteamManager.s_instance.clearAchievements)
		{
			this.storeAchievement = true;
			SteamUserStats.ClearAchievement(name);
		}
	}

	/// <summary>
	/// Converts the saved speed into percent above 1.0 and sets each milestone flag reached. For
	/// example, 1.45 gives 45, which sets the 20 and 40 flags. Flags are only ever set, never
	/// cleared, and the ManualSpeed check then reports them. When showOffGame is on, nothing is set
	/// and no check runs.
	/// </summary>
	public void TestManualSpeed()
	{
		if (PlayGlobal.showOffGame)
		{
			return;
		}
		if ((PlayerSave.manualSpeed - 1f) * 100f >= 20f)
		{
			PlayerSave.a_manualSpeed20 = true;
		}
		if ((PlayerSave.manualSpeed - 1f) * 100f >= 40f)
		{
			PlayerSave.a_manualSpeed40 = true;
		}
		if ((PlayerSave.manualSpeed - 1f) * 100f >= 60f)
		{
			PlayerSave.a_manualSpeed60 = true;
		}
		if ((PlayerSave.manualSpeed - 1f) * 100f >= 80f)
		{
			PlayerSave.a_manualSpeed80 = true;
		}
		if ((PlayerSave.manualSpeed - 1f) * 100f >= 100f)
		{
			PlayerSave.a_manualSpeed100 = true;
		}
		this.SetAchievements(EnumAchievementType.ManualSpeed);
	}

	/// <summary>
	/// Adds the given seconds to the epoch field and returns the resulting DateTime.
	/// </summary>
	public static DateTime FromUnixTime(long unixTime)
	{
		return GameControl.epoch.AddSeconds((double)unixTime);
	}

	/// <summary>
	/// Steam callback for a leaderboard search. Clearing waitForData lets code that waits on it
	/// continue. The found flag is reset first, so a failed search leaves it false while
	/// m_SteamLeaderboard keeps whatever handle it held before.
	/// </summary>
	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		this.waitForData = false;
		this.leaderboardFound = false;
		if (pCallback.m_bLeaderboardFound != 0)
		{
			this.leaderboardFound = true;
			this.m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
		}
	}
}
