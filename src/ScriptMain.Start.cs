/*
 * Sets up a gameplay round once the scene loads, using the current level's data (or the survival
 * tier's stats in Survival mode) together with the static PlayGlobal and PlayerSave state and the
 * GameControl.control singleton. It resets the player's fighting style and input locks, applies
 * the round modifier, and picks and builds the visual themes. It then shows the title banner and
 * voice line, configures the life bar, speed readout and other UI, and fills the move, death,
 * prop, horse and attack lookup tables the rest of ScriptMain draws from. It finishes with music
 * and Twitch setup. Several steps depend on this order: test overrides of the game mode come
 * before any mode check, theme sets are built before the prop pool and theme are applied, and the
 * life bar is chosen after SwitchUI and before the modifiers that override it.
 */
using System;
using System.Collections.Generic;
using TwitchChatter;
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// Unity calls Start once per component instance before its first Update, so each value set
	/// here is the starting state for one round; GameControl.control.scenePrepared is set only if
	/// every step completes.
	/// </summary>
	private void Start()
	{
		// Clears attack locks and the co-op readiness flag left on the shared controller, so a new
		// round never begins with input blocked.
		GameControl.control.attackLeftLocked = false;
		GameControl.control.attackRightLocked = false;
		GameControl.control.coop.player1Ready = false;
		// All three style fields start as DuxRyu; only the PowerWeapon modifier below changes the
		// target style.
		this.player.martialArtStyle = EnumMartialArt.DuxRyu;
		this.player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
		this.player.specificMartialArtStyle = EnumMartialArt.DuxRyu;
		// On the China build each of the four blood particle systems gets a dark green start
		// colour, RGB (0, 0.353, 0). Unity's MainModule is a struct that writes through to its
		// particle system, so assigning startColor on the local copy takes effect and the variable
		// can be reused for the next system.
		if (GameControl.control.specialApi == EnumSpecialApi.China)
		{
			ParticleSystem.MainModule main = this.player.bloodHand.main;
			main.startColor = new Color(0f, 0.3529412f, 0f);
			main = this.player.bloodHandAlt.main;
			main.startColor = new Color(0f, 0.3529412f, 0f);
			main = this.player.bloodFoot.main;
			main.startColor = new Color(0f, 0.3529412f, 0f);
			main = this.player.bloodFootAlt.main;
			main.startColor = new Color(0f, 0.3529412f, 0f);
		}
		// The TotalBlindness modifier below makes a second call with "thrower".
		this.SetZLayer(null, "player");
		if (this.roundMod == EnumRoundMod.Acceleration)
		{
			// Level data is stored in groups of 50, so level / 50 picks the group and level % 50
			// the entry; for example, level 123 reads levelDataGroup[2].levelData[23]. The same
			// lookup recurs throughout this method.
			this.accelerationRoundSpeed = GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].speed;
		}
		if (this.roundMod == EnumRoundMod.DeathZone)
		{
			// The two barriers are placed as a mirrored pair at minus and plus distanceFromCenter
			// on x, at the same fixed height.
			this.gameobjectBarrierLeft.SetActive(true);
			this.gameobjectBarrierRight.SetActive(true);
			this.gameobjectBarrierLeft.transform.localPosition = new Vector3(-GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.distanceFromCenter, -1.4f, 0f);
			this.gameobjectBarrierRight.transform.localPosition = new Vector3(GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.distanceFromCenter, -1.4f, 0f);
		}
		if (this.roundMod == EnumRoundMod.SawBlade)
		{
			// Creates one saw blade per numberOfSawBlades; a count of zero or less creates none.
			// The instances are neither stored nor parented here.
			for (int i = 0; i < GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.numberOfSawBlades; i++)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.prefabSawBlade);
			}
		}
		if (this.roundMod == EnumRoundMod.TotalBlindness)
		{
			this.gameobjectTotalBlindness.SetActive(true);
			this.SetZLayer(null, "thrower");
			// TotalBlindness hides both bar sprites and both strokes, while DrunkenMaster below
			// hides only the strokes.
			this.scriptBar.spriteRendererBarLeft.enabled = false;
			this.scriptBar.spriteRendererBarRite.enabled = false;
			this.scriptBar.strokeLeft.enabled = false;
			this.scriptBar.strokeRight.enabled = false;
		}
		if (this.roundMod == EnumRoundMod.DrunkenMaster)
		{
			this.scriptBar.strokeLeft.enabled = false;
			this.scriptBar.strokeRight.enabled = false;
		}
		if (this.roundMod == EnumRoundMod.PowerWeapon)
		{
			// Any powerWeapon value other than the four light sword variants falls through to
			// Chainsaw. Only the target style changes; the current style stays DuxRyu.
			if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.powerWeapon == EnumPowerWeapon.LightSword)
			{
				this.player.martialArtStyleTarget = EnumMartialArt.LightSword;
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.powerWeapon == EnumPowerWeapon.LightSwordRed)
			{
				this.player.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.powerWeapon == EnumPowerWeapon.LightSwordBlue)
			{
				this.player.martialArtStyleTarget = EnumMartialArt.LightSwordBlue;
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.powerWeapon == EnumPowerWeapon.LightSwordPurple)
			{
				this.player.martialArtStyleTarget = EnumMartialArt.LightSwordPurple;
			}
			else
			{
				this.player.martialArtStyleTarget = EnumMartialArt.Chainsaw;
			}
		}
		if (this.roundMod == EnumRoundMod.Ghost)
		{
			// Starting a coroutine by name needs a method called "Ghost" on this component;
			// renaming the method without changing the string makes it silently fail to start.
			base.StartCoroutine("Ghost");
		}
		if (this.roundMod == EnumRoundMod.Warlord)
		{
			this.gameobjectWarlord = UnityEngine.Object.Instantiate<GameObject>(this.prefabWarlord);
			this.scriptWarlord = this.gameobjectWarlord.GetComponent<ScriptWarlord>();
			// The warlord's life is taken from the level's specialKills value.
			this.scriptWarlord.life = GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.specialKills;
		}
		if (this.roundMod == EnumRoundMod.Perfection)
		{
			// The warning object is shown only in Perfection rounds and is hidden explicitly
			// otherwise, so it never carries over its state from the scene.
			this.scriptUIPlay.gameobjectMissingWillKillYou.SetActive(true);
		}
		else
		{
			this.scriptUIPlay.gameobjectMissingWillKillYou.SetActive(false);
		}
		// Test stats replace the game mode and sub-mode here, before any PlayGlobal.gameMode check
		// below reads them. The roundMod checks above have already run.
		if (this.scriptPlayStats.testStats.useTestStats)
		{
			PlayGlobal.gameMode = this.scriptPlayStats.testStats.gameMode;
			PlayGlobal.subMode = this.scriptPlayStats.testStats.subMode;
		}
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			// Choosing the tier: the show-off game always uses tier 27; otherwise a test tier of 0
			// or more is used; otherwise the tier comes from the saved level of the current
			// survival tower.
			if (PlayGlobal.showOffGame)
			{
				this.survivalStage = 27;
			}
			else if (this.scriptPlayStats.testStats.useTestStats && this.scriptPlayStats.testStats.survivalTier > -1)
			{
				this.survivalStage = this.scriptPlayStats.testStats.survivalTier;
			}
			else
			{
				this.survivalStage = this.scriptPlayStats.survivalTower[(int)PlayerSave.survivalMode].level[PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]].targetTier;
			}
			// Records the saved tower level this run starts from.
			PlayGlobal.startingSurvivalTier = PlayerSave.survivalLevel[(int)PlayerSave.survivalMode];
			// First-time voice lines follow one pattern: the PlayerSave flag is set before the
			// line plays, so the line plays only while the flag is still false.
			if (PlayGlobal.subMode == EnumSubMode.CoopSurvival && !PlayerSave.firstEnterCoopSurvival)
			{
				PlayerSave.firstEnterCoopSurvival = true;
				AudioManager.audioManager.Play("voice 61", 1f, false, false, -1, 0f);
			}
		}
		if (PlayGlobal.blind && !PlayerSave.firstBlindRound)
		{
			PlayerSave.firstBlindRound = true;
			AudioManager.audioManager.Play("voice 64", 1f, false, false, -1, 0f);
		}
		if (PlayGlobal.playRevengeVoiceOver)
		{
			// This flag is cleared as soon as it is read, so the revenge voice-over plays on one
			// round start only.
			PlayGlobal.playRevengeVoiceOver = false;
			AudioManager.audioManager.Play("voice 67", 1f, false, false, -1, 0f);
		}
		if (PlayGlobal.gameMode == EnumGameMode.Levels)
		{
			// A single-round level plays voice 68 unless it is level 2. A multi-round level plays
			// voice 73 only when level > 1 and multiRound equals multiRoundMax.
			if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].multiRound == 0)
			{
				if (this.level != 2)
				{
					AudioManager.audioManager.Play("voice 68", 1f, false, false, -1, 0f);
				}
			}
			else if (this.level > 1 && PlayGlobal.multiRound == PlayGlobal.multiRoundMax)
			{
				AudioManager.audioManager.Play("voice 73", 1f, false, false, -1, 0f);
			}
			if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].epicRound)
			{
				AudioManager.audioManager.Play("voice 74", 1f, false, false, -1, 0f);
			}
			if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].bossRound || GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].epicRound)
			{
				AudioManager.audioManager.Play("boss fire", 1f, false, false, -1, 0f);
				AudioManager.audioManager.Play("boss level", 1f, false, false, -1, 0f);
				this.gameobjectBoss.SetActive(true);
				// Random.Range with int arguments excludes the upper bound, so num is 0, 1 or 2,
				// and each of the three boss animations is equally likely.
				int num = UnityEngine.Random.Range(0, 3);
				if (num == 0)
				{
					this.scriptBoss.animator.Play("boss 1", 0, 0f);
				}
				else if (num == 1)
				{
					this.scriptBoss.animator.Play("boss 2", 0, 0f);
				}
				else
				{
					this.scriptBoss.animator.Play("boss 3", 0, 0f);
				}
				// Parenting the boss to the main camera makes it follow the camera's transform
				// from then on.
				this.scriptBoss.transform.parent = this.MainCamera.transform;
			}
		}
		// Campaign tutorials are keyed by level - 1 from 0 to 15, that is levels 1 to 16. Level 1
		// chooses its variant from multiRound: 3 gives 1a, 2 gives 1b, 1 gives 1c. Each coroutine
		// runs on GameControl.control, so a method of that exact name must exist on that
		// component.
		if (PlayGlobal.gameMode == EnumGameMode.Levels && PlayGlobal.subMode == EnumSubMode.Campaign)
		{
			if (this.level - 1 == 0 && PlayGlobal.multiRound == 3)
			{
				GameControl.control.StartCoroutine("TutorialLevel1a");
			}
			if (this.level - 1 == 0 && PlayGlobal.multiRound == 2)
			{
				GameControl.control.StartCoroutine("TutorialLevel1b");
			}
			if (this.level - 1 == 0 && PlayGlobal.multiRound == 1)
			{
				GameControl.control.StartCoroutine("TutorialLevel1c");
			}
			if (this.level - 1 == 1)
			{
				GameControl.control.StartCoroutine("TutorialLevel2");
			}
			if (this.level - 1 == 2)
			{
				GameControl.control.StartCoroutine("TutorialLevel3");
			}
			if (this.level - 1 == 3)
			{
				GameControl.control.StartCoroutine("TutorialLevel4");
			}
			if (this.level - 1 == 4)
			{
				GameControl.control.StartCoroutine("TutorialLevel5");
			}
			if (this.level - 1 == 5)
			{
				GameControl.control.StartCoroutine("TutorialLevel6");
			}
			if (this.level - 1 == 6)
			{
				GameControl.control.StartCoroutine("TutorialLevel7");
			}
			if (this.level - 1 == 7)
			{
				GameControl.control.StartCoroutine("TutorialLevel8");
			}
			if (this.level - 1 == 8)
			{
				GameControl.control.StartCoroutine("TutorialLevel9");
			}
			if (this.level - 1 == 9)
			{
				GameControl.control.StartCoroutine("TutorialLevel10");
			}
			if (this.level - 1 == 10)
			{
				GameControl.control.StartCoroutine("TutorialLevel11");
			}
			if (this.level - 1 == 11)
			{
				GameControl.control.StartCoroutine("TutorialLevel12");
			}
			if (this.level - 1 == 12)
			{
				GameControl.control.StartCoroutine("TutorialLevel13");
			}
			if (this.level - 1 == 13)
			{
				GameControl.control.StartCoroutine("TutorialLevel14");
			}
			if (this.level - 1 == 14)
			{
				GameControl.control.StartCoroutine("TutorialLevel15");
			}
			if (this.level - 1 == 15)
			{
				GameControl.control.StartCoroutine("TutorialLevel16");
			}
		}
		// Candidate theme indices for Survival, which are drawn at random below.
		List<int> list = new List<int>
		{
					0,
					1,
					2,
					3,
					4,
					5,
					6,
					8,
					9,
					10,
					11,
					13
		};
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			for (int j = 0; j < list.Count; j++)
			{
				// Each pick removes the chosen index from the list, so a theme cannot be added
				// twice in one pass.
				int index = UnityEngine.Random.Range(0, list.Count);
				this.themes.Add(list[index]);
				list.RemoveAt(index);
			}
			// Theme 19 is always appended after the randomly chosen themes.
			this.themes.Add(19);
		}
		else if (this.scriptPlayStats.testStats.useTestStats && this.scriptPlayStats.testStats.levelName == string.Empty && this.scriptPlayStats.testStats.levelNumber == -1)
		{
			this.themes.Add((int)this.scriptPlayStats.testStats.theme);
		}
		else
		{
			this.themes.Add((int)GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].theme);
			if (!PlayerSave.firstEnterBonusRound && (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].theme == EnumTheme.BonusCloud || GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].theme == EnumTheme.BonusPixel))
			{
				PlayerSave.firstEnterBonusRound = true;
				AudioManager.audioManager.Play("voice 59", 1f, false, false, -1, 0f);
			}
			if (!PlayerSave.firstEnterFAQLevel && GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].theme == EnumTheme.BonusEpic)
			{
				PlayerSave.firstEnterFAQLevel = true;
				AudioManager.audioManager.Play("voice 60", 1f, false, false, -1, 0f);
			}
		}
		// themeSet is cleared and rebuilt with one entry per entry of themes, in the same order.
		this.themeSet.Clear();
		for (int k = 0; k < this.themes.Count; k++)
		{
			this.themeSet.Add(new ThemeSet());
			this.themeSet[k].theme = (EnumTheme)this.themes[k];
			// Scroller slots 0 to 7 map in order to foreground A, foreground B, ground, and
			// backgrounds A to E, so themeStats[...].scroller needs at least eight entries.
			this.themeSet[k].foreground_A_Material = GameControl.control.themeStats[this.themes[k]].scroller[0].material;
			this.themeSet[k].foreground_B_Material = GameControl.control.themeStats[this.themes[k]].scroller[1].material;
			this.themeSet[k].groundMaterial = GameControl.control.themeStats[this.themes[k]].scroller[2].material;
			this.themeSet[k].background_A_Material = GameControl.control.themeStats[this.themes[k]].scroller[3].material;
			this.themeSet[k].background_B_Material = GameControl.control.themeStats[this.themes[k]].scroller[4].material;
			this.themeSet[k].background_C_Material = GameControl.control.themeStats[this.themes[k]].scroller[5].material;
			this.themeSet[k].background_D_Material = GameControl.control.themeStats[this.themes[k]].scroller[6].material;
			this.themeSet[k].background_E_Material = GameControl.control.themeStats[this.themes[k]].scroller[7].material;
			// A new array is allocated and filled one element at a time, so themeSet holds its own
			// array with the same GameObject references. Changing this array does not alter
			// themeStats.
			this.themeSet[k].sceneProps = new GameObject[GameControl.control.themeStats[this.themes[k]].sceneProps.Length];
			for (int l = 0; l < GameControl.control.themeStats[this.themes[k]].sceneProps.Length; l++)
			{
				this.themeSet[k].sceneProps[l] = GameControl.control.themeStats[this.themes[k]].sceneProps[l];
			}
		}
		// The prop pool and the theme are applied only after themeSet has been fully rebuilt.
		this.CreatePropPool();
		this.SetTheme();
		if (PlayGlobal.gameMode != EnumGameMode.Survival)
		{
			// When the multi-round banner is enabled and multiRoundMax > 0, this branch is taken
			// even if its inner condition fails; in that case no title and no modifier title is
			// shown.
			if (this.showMultiRoundBanner && PlayGlobal.multiRoundMax > 0)
			{
				if (this.level > 1 && PlayGlobal.multiRound == PlayGlobal.multiRoundMax)
				{
					this.CreateModTitle("Multiround Mod Title");
					this.showRoundModInstructions = true;
				}
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].ballOfDeathRound)
			{
				this.CreateModTitle("Ball Of Death Title");
			}
			else
			{
				if (this.roundMod == EnumRoundMod.WingChun)
				{
					this.CreateModTitle("Wing Chun Title");
					AudioManager.audioManager.Play("voice3 14", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.Acceleration)
				{
					this.CreateModTitle("Acceleration Title");
					AudioManager.audioManager.Play("voice3 13", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.Perfection)
				{
					this.CreateModTitle("Perfection Title");
					AudioManager.audioManager.Play("voice3 15", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.SawBlade)
				{
					this.CreateModTitle("Saw Blade Title");
					AudioManager.audioManager.Play("voice3 17", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.TotalBlindness)
				{
					this.CreateModTitle("Total Blindness Title");
					AudioManager.audioManager.Play("voice3 18", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.DeathZone)
				{
					this.CreateModTitle("Death Zone Title");
					AudioManager.audioManager.Play("voice3 16", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.PowerWeapon)
				{
					this.CreateModTitle("Power Weapon Title");
					AudioManager.audioManager.Play("voice3 21", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.BladeStorm)
				{
					this.CreateModTitle("Blade Storm Title");
					AudioManager.audioManager.Play("voice3 20", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.DeadlyTarget)
				{
					this.CreateModTitle("Deadly Target Title");
					AudioManager.audioManager.Play("voice3 22", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.DrunkenMaster)
				{
					this.CreateModTitle("Drunken Master Title");
					AudioManager.audioManager.Play("voice3 19", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.HorrorShow)
				{
					this.CreateModTitle("Horror Show Title");
					AudioManager.audioManager.Play("voice3 23", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.Warlord)
				{
					this.CreateModTitle("Warlord Title");
					AudioManager.audioManager.Play("voice3 25", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.Ghost)
				{
					this.CreateModTitle("Ghost Title");
					AudioManager.audioManager.Play("voice3 24", 1f, false, false, -1, 0f);
				}
				else if (this.roundMod == EnumRoundMod.BallOfDeath)
				{
					this.CreateModTitle("Ball Of Death Title");
					AudioManager.audioManager.Play("voice3 26", 1f, false, false, -1, 0f);
				}
				else
				{
					// Any modifier not listed above gets the mob round title. Its voice line is
					// skipped in Levels Campaign only.
					this.CreateModTitle("Mob Round Title");
					if (PlayGlobal.gameMode != EnumGameMode.Levels || PlayGlobal.subMode != EnumSubMode.Campaign)
					{
						AudioManager.audioManager.Play("voice3 12", 1f, false, false, -1, 0f);
					}
				}
				// Every title path in this branch asks for the round modifier instructions to be
				// shown.
				this.showRoundModInstructions = true;
			}
		}
		else
		{
			// Survival titles depend on the sub-mode and the blind flag. Sub-modes other than Luca
			// and Co-op use the normal tower titles, and the show-off game gets the regular title
			// with no voice.
			if (PlayGlobal.subMode == EnumSubMode.LucaSurvival)
			{
				if (PlayGlobal.blind)
				{
					this.CreateModTitle("Baby Survival Tower Title");
					AudioManager.audioManager.Play("voice3 27", 1f, false, false, -1, 0f);
				}
				else
				{
					this.CreateModTitle("No Luca No Survival Tower");
					AudioManager.audioManager.Play("voice3 32", 1f, false, false, -1, 0f);
				}
			}
			else if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
			{
				if (PlayGlobal.blind)
				{
					this.CreateModTitle("Blind Co-op Survival");
					AudioManager.audioManager.Play("voice3 28", 1f, false, false, -1, 0f);
				}
				else
				{
					this.CreateModTitle("Coop Survival Title");
					AudioManager.audioManager.Play("voice3 30", 1f, false, false, -1, 0f);
				}
			}
			else if (PlayGlobal.blind)
			{
				this.CreateModTitle("Blind Survival Tower Title");
				AudioManager.audioManager.Play("voice3 29", 1f, false, false, -1, 0f);
			}
			else
			{
				this.CreateModTitle("Survival Tower Regular Title");
				if (!PlayGlobal.showOffGame)
				{
					AudioManager.audioManager.Play("voice3 33", 1f, false, false, -1, 0f);
				}
			}
			this.showRoundModInstructions = true;
		}
		// Places the player at this object's x and z, on the shared ground height.
		this.player.actor.position = new Vector3(base.transform.position.x, PlayGlobal.groundY, base.transform.position.z);
		this.player.weaponHitCounter = -1;
		// The miss count is carried over from PlayGlobal and mirrored into the misses slider
		// below.
		this.player.misses = PlayGlobal.misses;
		// The plinko shield is applied once and then cleared, so it lasts for a single round
		// start.
		if (PlayGlobal.plinkoShield)
		{
			this.PlayerShieldOn();
			PlayGlobal.plinkoShield = false;
		}
		this.scriptUIPlay.sliderMisses.value = (float)this.player.misses;
		this.Idle(null, true);
		this.EnemyStreamInit();
		this.SetTimeScale(1f);
		this.player.propStats = new Player.PropStats();
		this.minigameCooldown = this.scriptPlayStats.minigameStats.cooldown;
		// The theme switch timer starts at 60 for every mode.
		this.enemyStream.themeSwitchTimer = 60f;
		PlayGlobal.newHighscore = false;
		PlayGlobal.firstTutorialBrawler = false;
		PlayGlobal.rogueHealConfirmed = false;
		if (PlayGlobal.twitchEnabled)
		{
			this.gameobjectTwitch.SetActive(true);
		}
		this.cursorInZone = false;
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			if (!PlayGlobal.showOffGame)
			{
				// Survival runs, except the show-off game, start with both miss-forgive timers at
				// 2. BladeStorm and WingChun rounds get the same values below.
				this.player.missForgiveLeftTimer = 2f;
				this.player.missForgiveRightTimer = 2f;
				// Leaderboard choice: Normal and Luca each pick by the blind flag. Any other
				// sub-mode uses the co-op names.
				if (PlayGlobal.subMode == EnumSubMode.NormalSurvival)
				{
					if (PlayGlobal.blind)
					{
						this.leaderboardName = "Survival Blind";
					}
					else
					{
						this.leaderboardName = "Survival Normal";
					}
				}
				else if (PlayGlobal.subMode == EnumSubMode.LucaSurvival)
				{
					if (PlayGlobal.blind)
					{
						this.leaderboardName = "Survival Baby";
					}
					else
					{
						this.leaderboardName = "Survival Luca";
					}
				}
				else if (PlayGlobal.blind)
				{
					this.leaderboardName = "Survival Coop Blind";
				}
				else
				{
					this.leaderboardName = "Survival Coop";
				}
				if (GameControl.control.specialApi == EnumSpecialApi.Steam)
				{
					// The rival search runs only on the Steam build, and receives the leaderboard
					// name chosen above.
					base.StartCoroutine("FindRivals", this.leaderboardName);
				}
				// Adds one attempt for the current survival mode at its saved tower level; for
				// example, mode 1 at saved level 4 increments attempts[1, 4]. The count is taken
				// when the round starts, not when it ends.
				int[,] attempts = PlayerSave.attempts;
				int survivalMode = (int)PlayerSave.survivalMode;
				int[] array = PlayerSave.survivalLevel;
				int survivalMode2 = (int)PlayerSave.survivalMode;
				int num2 = array[survivalMode2];
				attempts[survivalMode, num2]++;
			}
		}
		else if (GameControl.control.specialApi == EnumSpecialApi.Steam)
		{
			// On Steam outside Survival, reaching one of these specific level numbers sets its
			// matching achievement.
			if (this.level == 250)
			{
				GameControl.control.SetAchievements(EnumAchievementType.BonusPixel);
			}
			if (this.level == 274)
			{
				GameControl.control.SetAchievements(EnumAchievementType.BonusCloud);
			}
			if (this.level == 632)
			{
				GameControl.control.SetAchievements(EnumAchievementType.BonusEpic);
			}
			if (this.level == 633)
			{
				GameControl.control.SetAchievements(EnumAchievementType.BonusSDG);
			}
		}
		if (this.roundMod == EnumRoundMod.BladeStorm || this.roundMod == EnumRoundMod.WingChun)
		{
			this.player.missForgiveLeftTimer = 2f;
			this.player.missForgiveRightTimer = 2f;
		}
		GameControl.control.optionSettings.changeUI = true;
		if (PlayGlobal.gameMode == EnumGameMode.Levels)
		{
			// The life bar size comes from the sub-mode or the level's playerLife. Rogue always
			// uses 10. A playerLife value other than Ten, Five or Three makes no SwitchUI call.
			// Survival uses 3 for co-op and 10 otherwise.
			if (PlayGlobal.subMode == EnumSubMode.Rogue)
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Levels, 10);
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].playerLife == EnumPlayerLife.Ten)
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Levels, 10);
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].playerLife == EnumPlayerLife.Five)
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Levels, 5);
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].playerLife == EnumPlayerLife.Three)
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Levels, 3);
			}
		}
		else
		{
			if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Survival, 3);
			}
			else
			{
				this.scriptUIPlay.SwitchUI(EnumGameMode.Survival, 10);
			}
			this.scriptUIPlay.UpdateKillCounter(0, false);
			this.scriptUIPlay.textTopScore.text = PlayerSave.highScore[(int)PlayerSave.survivalMode].ToString();
		}
		// The life slider is the first bar found active, checking 10 and then 5, with 3 as the
		// fallback. These checks therefore depend on the SwitchUI calls just above.
		if (this.scriptUIPlay.sliderLifeBar10.gameObject.activeSelf)
		{
			this.player.lifeSlider = this.scriptUIPlay.sliderLifeBar10;
		}
		else if (this.scriptUIPlay.sliderLifeBar5.gameObject.activeSelf)
		{
			this.player.lifeSlider = this.scriptUIPlay.sliderLifeBar5;
		}
		else
		{
			this.player.lifeSlider = this.scriptUIPlay.sliderLifeBar3;
		}
		// The restart image is shown only when input is on PC.
		if (GameControl.control.inputInControl != EnumPlatform.PC)
		{
			this.scriptUIPlay.imageRestart.enabled = false;
		}
		else
		{
			this.scriptUIPlay.imageRestart.enabled = true;
		}
		// Bonus speed grows with the number of rounds between multiRound and multiRoundMax. Level
		// 1 uses 0.175 per step and other levels use 0.06; for example, on level 1 with max 3 and
		// round 1, 2 × 0.175 gives 0.35. Single-round play gets 0.
		if (PlayGlobal.multiRound > 0)
		{
			if (this.level == 1)
			{
				this.bonusSpeed = (float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound) * 0.175f;
			}
			else
			{
				this.bonusSpeed = (float)(PlayGlobal.multiRoundMax - PlayGlobal.multiRound) * 0.06f;
			}
		}
		else
		{
			this.bonusSpeed = 0f;
		}
		// Clamped to 1 so the slider and the Lerp below stay within 0 to 1 for bonusSpeed alone.
		if (this.bonusSpeed > 1f)
		{
			this.bonusSpeed = 1f;
		}
		this.scriptUIPlay.sliderAutoSpeed.value = this.bonusSpeed;
		// The displayed multiplier is Lerp(1, 3, bonusSpeed × skills.speed), rounded to two
		// decimals. Unity's Lerp clamps its factor to 0..1; for example, 0.35 with skills.speed 1
		// shows 1.7.
		this.scriptUIPlay.textBonusSpeedPercent.text = Math.Round((double)Mathf.Lerp(1f, 3f, this.bonusSpeed * this.skills.speed), 2).ToString();
		if (PlayGlobal.revenge)
		{
			this.scriptUIPlay.scriptRevengeToken.gameObject.SetActive(true);
			this.scriptUIPlay.scriptRevengeToken.rect.anchoredPosition = new Vector2(474f, 309f);
			this.scriptUIPlay.scriptRevengeToken.text.text = "revenge token active";
		}
		else
		{
			this.scriptUIPlay.scriptRevengeToken.gameObject.SetActive(false);
		}
		// Acceleration and TotalBlindness rounds force a single life and hide the bar. This uses
		// the lifeSlider chosen above, so it must stay after that choice.
		if (this.roundMod == EnumRoundMod.Acceleration || this.roundMod == EnumRoundMod.TotalBlindness)
		{
			this.player.lifeSlider.value = 1f;
			this.scriptUIPlay.textLife.text = "1";
			this.player.lifeSlider.gameObject.SetActive(false);
		}
		this.scriptUIPlay.HideOrShowUI();
		// These hides run after HideOrShowUI, so in the show-off game they take precedence over
		// it.
		if (PlayGlobal.showOffGame)
		{
			this.scriptUIPlay.gameobjectShowOff.SetActive(true);
			this.scriptUIPlay.rectKillCount.gameObject.SetActive(false);
			this.scriptUIPlay.gameobjectButtonArrow.SetActive(false);
			this.scriptUIPlay.gameobjectButtonGear.SetActive(false);
			this.scriptUIPlay.gameobjectStreak.SetActive(false);
		}
		if (GameControl.control.trailerMode || PlayGlobal.gameMode == EnumGameMode.Levels)
		{
			this.scriptUIPlay.gameobjectStreak.SetActive(false);
		}
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			ScriptStreak.S.textBest.text = "best: " + PlayGlobal.bestStreak;
		}
		for (int m = 0; m < this.scriptPlayStats.weaponStats.Length; m++)
		{
			// Each weapon's upper and lower move lists are recreated from scratch. They hold every
			// attack whose martial art matches the weapon's useMoveSetFrom, at that height, in
			// attackStats order.
			this.scriptPlayStats.weaponStats[m].weaponUpperMoves = new List<AttackStats>();
			for (int n = 0; n < this.scriptPlayStats.attackStats.Length; n++)
			{
				if (this.scriptPlayStats.attackStats[n].martialArt == this.scriptPlayStats.weaponStats[m].useMoveSetFrom && this.scriptPlayStats.attackStats[n].attackTarget == EnumAttackHeight.Upper)
				{
					this.scriptPlayStats.weaponStats[m].weaponUpperMoves.Add(this.scriptPlayStats.attackStats[n]);
				}
			}
			this.scriptPlayStats.weaponStats[m].weaponLowerMoves = new List<AttackStats>();
			for (int num3 = 0; num3 < this.scriptPlayStats.attackStats.Length; num3++)
			{
				if (this.scriptPlayStats.attackStats[num3].martialArt == this.scriptPlayStats.weaponStats[m].useMoveSetFrom && this.scriptPlayStats.attackStats[num3].attackTarget == EnumAttackHeight.Lower)
				{
					this.scriptPlayStats.weaponStats[m].weaponLowerMoves.Add(this.scriptPlayStats.attackStats[num3]);
				}
			}
		}
		for (int num4 = 0; num4 < this.scriptPlayStats.attackStats.Length; num4++)
		{
			// The DuxRyu lists are filled by name match. The airborne list takes any DuxRyu attack
			// with angle <= 45 regardless of height, so an attack can be in both the airborne list
			// and a height list.
			if (this.scriptPlayStats.attackStats[num4].name.Contains("DuxRyu") && this.scriptPlayStats.attackStats[num4].attackTarget == EnumAttackHeight.Upper)
			{
				this.duxRyuUpperMoves.Add(this.scriptPlayStats.attackStats[num4]);
			}
		}
		for (int num5 = 0; num5 < this.scriptPlayStats.attackStats.Length; num5++)
		{
			if (this.scriptPlayStats.attackStats[num5].name.Contains("DuxRyu") && this.scriptPlayStats.attackStats[num5].attackTarget == EnumAttackHeight.Lower)
			{
				this.duxRyuLowerMoves.Add(this.scriptPlayStats.attackStats[num5]);
			}
		}
		for (int num6 = 0; num6 < this.scriptPlayStats.attackStats.Length; num6++)
		{
			if (this.scriptPlayStats.attackStats[num6].name.Contains("DuxRyu") && this.scriptPlayStats.attackStats[num6].angle <= 45f)
			{
				this.duxRyuAirbourneMoves.Add(this.scriptPlayStats.attackStats[num6]);
			}
		}
		// num7 is a running slot index shared by the generic and physics loops. For example, 30
		// generic and 20 physics fill slots 0–29 with Generic and 30–49 with Physics; later slots
		// are not written here.
		int num7 = 0;
		if (PlayGlobal.gameMode == EnumGameMode.Levels)
		{
			for (int num8 = 0; num8 < GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].chanceOfGenericProp; num8++)
			{
				this.frontPropTypePercent[num7] = EnumPropType.Generic;
				num7++;
			}
			for (int num9 = 0; num9 < GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].chanceOfPhysicsProp; num9++)
			{
				this.frontPropTypePercent[num7] = EnumPropType.Physics;
				num7++;
			}
		}
		else
		{
			// Survival reads the same two chances from the stats of the current survival tier.
			for (int num10 = 0; num10 < this.scriptPlayStats.survivalStats[this.survivalStage].chanceOfGenericProp; num10++)
			{
				this.frontPropTypePercent[num7] = EnumPropType.Generic;
				num7++;
			}
			for (int num11 = 0; num11 < this.scriptPlayStats.survivalStats[this.survivalStage].chanceOfPhysicsProp; num11++)
			{
				this.frontPropTypePercent[num7] = EnumPropType.Physics;
				num7++;
			}
		}
		for (int num12 = 0; num12 < this.scriptPlayStats.attackStats.Length; num12++)
		{
			// Only attacks whose names match one of these patterns get death animations added.
			// Lower attacks get eight, all others get eleven, attacks with angle <= 45 get seven
			// more Fly deaths, and DuxRyu attacks get one more.
			if (this.scriptPlayStats.attackStats[num12].name == "Tornado Kick" || this.scriptPlayStats.attackStats[num12].name.Contains("DuxRyu") || this.scriptPlayStats.attackStats[num12].name.Contains("Staff") || this.scriptPlayStats.attackStats[num12].name.Contains("LightSword") || this.scriptPlayStats.attackStats[num12].name.Contains("Sword") || this.scriptPlayStats.attackStats[num12].name.Contains("Axe") || this.scriptPlayStats.attackStats[num12].name.Contains("Prop") || this.scriptPlayStats.attackStats[num12].name.Contains("Nunchuck") || this.scriptPlayStats.attackStats[num12].name.Contains("Tonfa"))
			{
				if (this.scriptPlayStats.attackStats[num12].attackTarget == EnumAttackHeight.Lower)
				{
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.TummyAche1);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.HalfSpin);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Roll);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Sit);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Stumble);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.TummyAche2);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FacePlant);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FallBack);
				}
				else
				{
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.NeckHit);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.ThreeSixty);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Stun);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FlipHalf);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.HalfSpin);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Roll);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Dive);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FaceGrind);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FlipBack);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Stumble);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.FallBack);
				}
				if (this.scriptPlayStats.attackStats[num12].angle <= 45f)
				{
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly1);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly2);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly3);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly4);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly5);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly6);
					this.scriptPlayStats.attackStats[num12].deaths.Add(EnumDeath.Fly7);
				}
				if (this.scriptPlayStats.attackStats[num12].name.Contains("DuxRyu"))
				{
					// The extra DuxRyu death is the attack's array index plus 23, cast to
					// EnumDeath; an attack at index 5 adds enum value 28. This ties the value to
					// the order of attackStats.
					this.scriptPlayStats.attackStats[num12].deaths.Add((EnumDeath)(num12 + 23));
				}
			}
		}
		if (PlayGlobal.gameMode == EnumGameMode.Levels)
		{
			// One timer per special enemy entry, starting at its timerMax, so the timers list
			// lines up by index with specialEnemyStats.
			for (int num13 = 0; num13 < GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].specialEnemyStats.Length; num13++)
			{
				this.specialEnemyTimers.Add(GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].specialEnemyStats[num13].timerMax);
			}
		}
		else
		{
			for (int num14 = 0; num14 < this.scriptPlayStats.survivalStats[this.survivalStage].specialEnemyStats.Length; num14++)
			{
				this.specialEnemyTimers.Add(this.scriptPlayStats.survivalStats[this.survivalStage].specialEnemyStats[num14].timerMax);
			}
		}
		num7 = 0;
		// Every slot starts as Common. Then the first horseMythicChance slots become Mythic and
		// the next horseRareChance slots become Rare; for example, 2 and 10 give Mythic at 0–1,
		// Rare at 2–11 and Common after.
		for (int num15 = 0; num15 < this.horseRarityPercent.Length; num15++)
		{
			this.horseRarityPercent[num15] = EnumHorse.Common;
		}
		for (int num16 = 0; num16 < this.scriptPlayStats.minigameStats.horseMythicChance; num16++)
		{
			this.horseRarityPercent[num7] = EnumHorse.Mythic;
			num7++;
		}
		for (int num17 = 0; num17 < this.scriptPlayStats.minigameStats.horseRareChance; num17++)
		{
			this.horseRarityPercent[num7] = EnumHorse.Rare;
			num7++;
		}
		List<int> list2 = new List<int>();
		List<int> list3 = new List<int>();
		for (int num18 = 0; num18 < 100; num18++)
		{
			list2.Add(num18);
		}
		for (int num19 = 0; num19 < 15; num19++)
		{
			list3.Add(num19);
		}
		// Builds ten blocks of shuffled indices: block b holds a permutation of 0–99 at
		// attackListNormal[b × 100 .. b × 100 + 99] and of 0–14 at attackListWeapon[b × 15 .. b ×
		// 15 + 14]. Each block reshuffles the previous order, and the arrays must hold at least
		// 1000 and 150 entries.
		for (int num20 = 0; num20 < 10; num20++)
		{
			list2 = GameControl.control.Shuffle<int>(list2);
			list3 = GameControl.control.Shuffle<int>(list3);
			for (int num21 = 0; num21 < 100; num21++)
			{
				this.player.attackListNormal[num20 * 100 + num21] = list2[num21];
			}
			for (int num22 = 0; num22 < 15; num22++)
			{
				this.player.attackListWeapon[num20 * 15 + num22] = list3[num22];
			}
		}
		// Fills 100 slots: 0–9 get 2, 10–19 get 8, 20–59 get 4 and 60–99 get 6, so brawlerSpaces
		// needs at least 100 entries.
		for (int num23 = 0; num23 < 10; num23++)
		{
			this.brawlerSpaces[num23] = 2;
		}
		for (int num24 = 10; num24 < 20; num24++)
		{
			this.brawlerSpaces[num24] = 8;
		}
		for (int num25 = 20; num25 < 60; num25++)
		{
			this.brawlerSpaces[num25] = 4;
		}
		for (int num26 = 60; num26 < 100; num26++)
		{
			this.brawlerSpaces[num26] = 6;
		}
		this.enemiesKilled = 0;
		// The first enemy gap is twice the value FindSpeed returns.
		this.enemyStream.gapTimer = this.FindSpeed() * 2f;
		this.buttonTimescale = 1f;
		this.auto.zone = EnumZone.None;
		if (this.scriptPlayStats.testStats.useTestStats)
		{
			// Auto-play is on only when test stats enable it. The reaction time below is read from
			// test stats even when they are not in use, except in the show-off game, which fixes
			// it at 0.2.
			this.auto.active = this.scriptPlayStats.testStats.autoOn;
		}
		else
		{
			this.auto.active = false;
		}
		if (PlayGlobal.showOffGame)
		{
			this.auto.reactionTimeMax = 0.2f;
		}
		else
		{
			this.auto.reactionTimeMax = this.scriptPlayStats.testStats.autoReactionTime;
		}
		this.SetTimeScale(1f);
		// The player bar is shown unless the round is DrunkenMaster or WingChun, or the run is
		// blind.
		if (this.roundMod != EnumRoundMod.DrunkenMaster && this.roundMod != EnumRoundMod.WingChun && !PlayGlobal.blind)
		{
			this.gameobjectPlayerBar.SetActive(true);
		}
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			if (PlayGlobal.subMode == EnumSubMode.CoopSurvival)
			{
				// Co-op Survival starts player 2 with 3 lives and player 1 active, and shows the
				// co-op controls after half a second.
				GameControl.control.coop.coopPlayer2Life = 3f;
				GameControl.control.coop.coopPlayer1Active = true;
				base.Invoke("ShowCoopControls", 0.5f);
			}
			if (PlayGlobal.subMode == EnumSubMode.LucaSurvival)
			{
				if (PlayGlobal.blind)
				{
					this.scriptUIPlay.scriptNoLucaNo.imageMain.sprite = this.scriptUIPlay.scriptNoLucaNo.spriteBaby;
				}
				else
				{
					this.scriptUIPlay.scriptNoLucaNo.imageMain.sprite = this.scriptUIPlay.scriptNoLucaNo.spriteLuca;
				}
				this.scriptUIPlay.gameobjectNoLucaNo.SetActive(true);
			}
		}
		// Music restarts on a reset request, or in Levels mode on a single-round level or when the
		// multi-round start flag is set. The flag is cleared right away, so later rounds of the
		// same multi-round level keep their music.
		if (PlayGlobal.resetCombatMusic || (PlayGlobal.gameMode == EnumGameMode.Levels && (PlayGlobal.multiRound == 0 || PlayGlobal.multiRoundMusicStart)))
		{
			PlayGlobal.multiRoundMusicStart = false;
			// Indexed by the integer value of the level's musicPlaylist, so the entries must stay
			// in step with that enum's order.
			string[] array2 = new string[]
			{
						string.Empty,
						"epic boss",
						"futuristic boss",
						"rap boss pc",
						"rap boss console",
						"epic bonus level",
						"bonus pixel level",
						"bonus cloud level",
						"generic boss",
						"music night club",
						"music tropical beach"
			};
			if (PlayGlobal.revenge)
			{
				AudioManager.audioManager.Play("music revenge token", 1f, false, false, 0, 0f);
			}
			else if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].musicPlaylist != EnumMusicPlaylist.Generic)
			{
				AudioManager.audioManager.Play(array2[(int)GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].musicPlaylist], 1f, false, false, 0, 0f);
			}
			else if (this.roundMod == EnumRoundMod.WingChun)
			{
				AudioManager.audioManager.Play("music wing chun", 1f, false, false, 0, 0f);
			}
			else if (this.roundMod == EnumRoundMod.HorrorShow)
			{
				AudioManager.audioManager.Play("music horror show", 1f, false, false, 0, 0f);
			}
			else if (this.roundMod == EnumRoundMod.BladeStorm)
			{
				AudioManager.audioManager.Play("music blade storm", 1f, false, false, 0, 0f);
			}
			else if (this.roundMod == EnumRoundMod.PowerWeapon)
			{
				if (GameControl.control.levelDataGroup[this.level / 50].levelData[this.level % 50].modStats.powerWeapon == EnumPowerWeapon.Chainsaw)
				{
					AudioManager.audioManager.Play("music horror show", 1f, false, false, 0, 0f);
				}
				else
				{
					AudioManager.audioManager.Play("music power sword mod", 1f, false, false, 0, 0f);
				}
			}
			else if (!PlayGlobal.playingCombatMusic || PlayGlobal.resetCombatMusic)
			{
				AudioManager.audioManager.audioSources[1].source.Stop();
				AudioManager.audioManager.Play("music combat", 1f, false, false, 0, 0f);
			}
			// The reset request is consumed here, so it applies to this round start only.
			PlayGlobal.resetCombatMusic = false;
		}
		if (PlayGlobal.twitchEnabled)
		{
			// Clears the chat group state and sets a random group timer between 30 and 60, then
			// shows the scoreboard with the carried-over challenger and hit counts.
			TwitchChatClient.singleton.group = string.Empty;
			TwitchChatClient.singleton.nameList.Clear();
			TwitchChatClient.singleton.emoteList.Clear();
			TwitchChatClient.singleton.groupTimer = UnityEngine.Random.Range(30f, 60f);
			this.scriptUIPlay.gameobjectTwitchScoreboard.SetActive(true);
			this.scriptUIPlay.textTwitchChallengers.text = PlayGlobal.chatChallengers.ToString();
			this.scriptUIPlay.textTwitchHitsOnPlayer.text = PlayGlobal.hitsOnPlayer.ToString();
		}
		// Set as the final step, so it reads true only after every setup step above has run
		// without an exception.
		GameControl.control.scenePrepared = true;
	}
}
