/*
 * Applies the selected theme to the stage, cycles themes on a timer in survival mode, steers the
 * automatic player, and handles local co-op recoloring and player swaps, the headband cape and the
 * cursor image. It also chooses which special death routine plays when an enemy dies. Per-theme
 * materials and prop prefabs come from themeSet[theme], while scroll, scale, collider and grass
 * settings come from GameControl.control.themeStats, indexed by the theme enum cast to int.
 * SetTheme runs the per-layer methods in a fixed order, and NextTheme changes the theme index and
 * plays the "Set Takedown" animation. SpecialDeath builds candidate lists of coroutine names in
 * the shared tempDeaths list and starts the chosen routine by name, remembering the last fast and
 * slow picks in lastFastDeath and lastSlowDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using TwitchChatter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class ScriptMain : MonoBehaviour
{
	public void ThemeBackgroundD()
	{
		// When the theme has no material for layer D, the renderer is only switched off; the
		// scroller keeps the values it had before.
		if (themeSet[theme].background_D_Material == null)
		{
			background_D_Renderer.enabled = false;
		}
		else
		{
			background_D_Renderer.enabled = true;
			background_D_Renderer.material = themeSet[theme].background_D_Material;
			// Layer D reads scroller slot 6 of the theme stats. In this file the ground uses slot
			// 2 and layer E uses slot 7. The slot is found by the theme enum value, not by the
			// position in themeSet.
			scrollBackD_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].speed;
			scrollBackD_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].auto;
			scrollBackD_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].vertical;
			scrollBackD_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].percent;
			scrollBackD_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].offsetY;
			// UpdatePosition runs only after all five scroller values are written, so the layer is
			// placed with the new theme's settings rather than a mix of old and new.
			scrollBackD_Script.UpdatePosition();
			// Only x and y come from the theme stats; z is fixed at 1.
			background_D_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].scale.x,
			                                                         GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[6].scale.y, 1F);
			// In blind play the material's _Percent is raised by a fifth, e.g. 0.5 becomes 0.6.
			if (PlayGlobal.blind)
			{
				background_D_Renderer.material.SetFloat("_Percent", background_D_Renderer.material.GetFloat("_Percent") * 1.2F);
			}
		}
	}

	public void ThemeBackgroundE()
	{
		// Unlike layer D there is no null branch here: the theme's material is assigned as is, and
		// the renderer's enabled state is left unchanged.
		background_E_Renderer.material = themeSet[theme].background_E_Material;
		scrollBackE_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].speed;
		scrollBackE_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].auto;
		scrollBackE_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].vertical;
		scrollBackE_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].percent;
		scrollBackE_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].offsetY;
		scrollBackE_Script.UpdatePosition();
		background_E_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].scale.x,
		                                                         GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[7].scale.y, 1F);
		if (PlayGlobal.blind)
		{
			background_E_Renderer.material.SetFloat("_Percent", background_E_Renderer.material.GetFloat("_Percent") * 1.2F);
		}
	}

	public void ThemeGround()
	{
		groundRenderer.material = themeSet[theme].groundMaterial;
		scrollGround_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].speed;
		scrollGround_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].auto;
		scrollGround_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].vertical;
		scrollGround_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].percent;
		scrollGround_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].offsetY;
		scrollGround_Script.UpdatePosition();
		groundRenderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].scale.x,
		                                                  GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[2].scale.y, 1f);
		// The Vector4 groundCollider packs offset and size: x,y become the offset and z,w the
		// size. For example, (0, -1.5, 20, 1) gives an offset of (0, -1.5) and a 20 by 1 box.
		groundCollider.offset = new Vector2(GameControl.control.themeStats[(int)themeSet[theme].theme].groundCollider.x,
		                                    GameControl.control.themeStats[(int)themeSet[theme].theme].groundCollider.y);
		groundCollider.size = new Vector2(GameControl.control.themeStats[(int)themeSet[theme].theme].groundCollider.z,
		                                  GameControl.control.themeStats[(int)themeSet[theme].theme].groundCollider.w);
		// The previous theme's grass is destroyed and the list is cleared before new blades spawn,
		// so grass does not pile up across theme changes.
		for (int i = 0; i < grass.Count; i++)
		{
			Destroy(grass[i]);
		}

		grass.Clear();
		for (int i = 0; i < GameControl.control.themeStats[(int)themeSet[theme].theme].grassStats.number; i++)
		{
			GameObject grassObject = Instantiate(prefabGrass);

			grassObject.transform.parent = transformSet;
			// x is drawn between -7 and 7 relative to transformSet. The next line then forces
			// world y to -1.25 and z to 0, so every blade sits at the same height whatever the
			// parent's offset.
			grassObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(-7f, 7f), 0f, 0f);
			grassObject.transform.position = new Vector3(grassObject.transform.position.x, -1.25f, 0F);
			grass.Add(grassObject);
		}
	}

	/// <summary>
	/// Only removes the current theme props. ThemePropsB adds the new ones, so A must run before B;
	/// run the other way round, A would destroy the props B just made.
	/// </summary>
	public void ThemePropsA()
	{
		for (int i = 0; i < themePropList.Count; i++)
		{
			Destroy(themePropList[i]);
		}

		themePropList.Clear();
	}

	public void ThemePropsB()
	{
		// Under TotalBlindness no scene props are spawned, so the list stays empty after
		// ThemePropsA.
		if (roundMod != EnumRoundMod.TotalBlindness)
		{
			for (int i = 0; i < themeSet[theme].sceneProps.Length; i++)
			{
				GameObject prop = Instantiate(themeSet[theme].sceneProps[i]);

				// Props are parented to the main camera, so they move with it instead of with the
				// set.
				prop.transform.parent = MainCamera.transform;
				themePropList.Add(prop);
			}
		}
	}

	public void ThemeBreakables()
	{
		for (int i = 0; i < propList.Count; i++)
		{
			// Every prop that is neither Generic nor a weapon is set to fall. CreatePropPool is
			// then called once, after the whole list has been marked.
			if (propList[i].script.type != EnumPropType.Generic && propList[i].script.isWeapon == false)
			{
				propList[i].script.stage = EnumPropStage.Falling;
			}
		}

		CreatePropPool();
	}

	private void SetTheme()
	{
		// The props steps run after the layers, and the clear step (A) runs before the spawn step
		// (B).
		ThemeForegroundA();
		ThemeForegroundB();
		ThemeBackgroundA();
		ThemeBackgroundB();
		ThemeBackgroundC();
		ThemeBackgroundD();
		ThemeBackgroundE();
		ThemeGround();
		ThemePropsA();
		ThemePropsB();
		// Five themes zero the current level's back props and four of them zero its front props;
		// HorrorShow keeps its front props. Level data is found by level / 50 for the group and
		// level % 50 for the entry, e.g. level 123 gives group 2, entry 23. The value is written
		// into the shared level data, so later reads of that level see zero.
		if (themeSet[theme].theme == EnumTheme.WingChun || themeSet[theme].theme == EnumTheme.HorrorShow || themeSet[theme].theme == EnumTheme.PowerSword ||
		    themeSet[theme].theme == EnumTheme.BonusCloud || themeSet[theme].theme == EnumTheme.TournamentSciFi)
		{
			GameControl.control.levelDataGroup[level / 50].levelData[level % 50].numberOfBackProps = 0;
		}

		if (themeSet[theme].theme == EnumTheme.WingChun || themeSet[theme].theme == EnumTheme.PowerSword ||
		    themeSet[theme].theme == EnumTheme.BonusCloud || themeSet[theme].theme == EnumTheme.TournamentSciFi)
		{
			GameControl.control.levelDataGroup[level / 50].levelData[level % 50].numberOfFrontProps = 0;
		}
	}

	private void NextTheme(bool highScore = false)
	{
		// Nothing happens while "Set Takedown" is already playing, so calls made during the
		// animation cannot advance the theme twice.
		if (setAnimator.GetCurrentAnimatorStateInfo(0).IsName("Set Takedown") == false)
		{
			if (highScore == true)
			{
				// The last entry of themeSet is the high score scene. The flags set here let the
				// normal branch below restore the combat music when leaving it.
				theme = themeSet.Count - 1;
				survivalMode.playedHighScoreScene = true;
				survivalMode.returnToCombatPlaylist = true;
				AudioManager.audioManager.Play("voice 71", 1f, false, false, -1, 0f);
				AudioManager.audioManager.Play("music high score", 1f, false, false, 0, 0f);

				gameobjectHighscore.SetActive(true);

				// The high score scene is held for 120 seconds, against 60 for a normal theme.
				enemyStream.themeSwitchTimer = 120f;

				PlayGlobal.newHighscore = true;
			}
			else
			{
				// Trace with five themes, where index 4 is the high score scene. From 3, theme++
				// gives 4, which equals Count - 1, so it wraps to 0. From 4, theme++ gives 5,
				// which equals Count, so it wraps to 0 and combat music resumes if flagged. The
				// normal cycle therefore never lands on the high score scene.
				theme++;
				if (theme == themeSet.Count)
				{
					// Came from highscore scene, switch back to combat playlist.
					if (survivalMode.returnToCombatPlaylist == true)
					{
						survivalMode.returnToCombatPlaylist = false;
						AudioManager.audioManager.Play("music combat", 1f, false, false, 0, 0f);
					}

					theme = 0;
				}
				// This is the highscore theme, skip it.
				else if (theme == themeSet.Count - 1)
				{
					theme = 0;
				}

				enemyStream.themeSwitchTimer = 60f;
			}

			// Starting the takedown animation also arms the guard above against further calls
			// until the animator leaves that state.
			setAnimator.Play("Set Takedown");
		}
	}

	private void SwitchThemes()
	{
		if (PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			// Unscaled time is used, so slow motion does not stretch the countdown. While
			// NextTheme is blocked by the takedown animation, the timer stays below zero and
			// NextTheme is tried again on every call.
			enemyStream.themeSwitchTimer -= Time.unscaledDeltaTime;

			if (enemyStream.themeSwitchTimer < 0f)
			{
				NextTheme();
			}
		}
	}

	private void AutoMove()
	{
		if (auto.active == true || PlayGlobal.showOffGame == true)
		{
			// zone is reset to None on every call, so it holds Left or Right only on the call in
			// which a reaction fires.
			auto.zone = EnumZone.None;
			auto.reactionTime -= Time.unscaledDeltaTime;

			// React if enough time has passed.
			if (auto.reactionTime <= 0f)
			{
				// A bar whose color differs from playerBarColor marks that side as needing a hit.
				// The reaction timer is reset only when such a bar exists; otherwise it stays at
				// or below zero, and the player reacts on the first call after a bar changes.
				if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor ||
				    scriptBar.spriteRendererBarRite.color != scriptPlayStats.playerBarColor)
				{
					// Set new reaction time.
					auto.reactionTime = auto.reactionTimeMax;

					// Both zones.
					if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor &&
					    scriptBar.spriteRendererBarRite.color != scriptPlayStats.playerBarColor)
					{
						// 50% chance of Left.
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							// When both bars qualify, half the draws choose Left and the other
							// half leave zone at None rather than choosing Right.
							auto.zone = EnumZone.Left;
						}
					}
					// Left zone.
					else if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor)
					{
						auto.zone = EnumZone.Left;
					}
					// Right zone.
					else
					{
						auto.zone = EnumZone.Right;
					}
				}
			}
		}
	}

	// Local co-op.
	public void CoopColor(Color color)
	{
		// Renderers 2, 4 and 11 are set below, depending on the forearm toggle.
		player.spriteRenderer[0].color = color;
		player.spriteRenderer[1].color = color;
		player.spriteRenderer[3].color = color;
		player.spriteRenderer[5].color = color;
		player.spriteRenderer[6].color = color;
		player.spriteRenderer[7].color = color;
		player.spriteRenderer[8].color = color;
		player.spriteRenderer[9].color = color;
		if (GameControl.control.toggleSkinColoredForearms.isOn == true)
		{
			// With the toggle on, the forearms get a fixed skin tone instead of the player's
			// color.
			player.spriteRenderer[2].color = new Color(1.0F, 0.75686276F, 0.5372549F);
			player.spriteRenderer[4].color = new Color(1.0F, 0.75686276F, 0.5372549F);
			player.spriteRenderer[11].color = new Color(1.0F, 0.75686276F, 0.5372549F);
		}
		else
		{
			player.spriteRenderer[2].color = color;
			player.spriteRenderer[4].color = color;
			player.spriteRenderer[11].color = color;
		}
		if (GameControl.control.toggleSkinColoredHead.isOn == true)
		{
			// The head toggle decides whether the eyes material tints with the same fixed skin
			// tone or with the player's color.
			player.meshRendererEyes.material.SetColor("_Color", new Color(1.0F, 0.75686276F, 0.5372549F));
		}
		else
		{
			player.meshRendererEyes.material.SetColor("_Color", color);
		}
		if (GameControl.control.toggleShowEyes.isOn == true)
		{
			player.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
		}
		else
		{
			player.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesGone);
		}
		// The shading toggle swaps the sprites on the arm renderers (1, 2) and leg renderers (6,
		// 7) between shaded and plain versions.
		if (GameControl.control.toggleShowShading.isOn == true)
		{
			player.spriteRenderer[1].sprite = GameControl.control.spriteArmShade;
			player.spriteRenderer[2].sprite = GameControl.control.spriteArmShade;
			player.spriteRenderer[6].sprite = GameControl.control.spriteLegShade;
			player.spriteRenderer[7].sprite = GameControl.control.spriteLegShade;
		}
		else
		{
			player.spriteRenderer[1].sprite = GameControl.control.spriteArmNormal;
			player.spriteRenderer[2].sprite = GameControl.control.spriteArmNormal;
			player.spriteRenderer[6].sprite = GameControl.control.spriteLegNormal;
			player.spriteRenderer[7].sprite = GameControl.control.spriteLegNormal;
		}

		// Only RGB comes from the co-op color. The alpha for all three swooshes is read from the
		// first swoosh's renderer.
		player.scriptSwoosh[0].spriteRenderer.color = new Color(color.r, color.g, color.b, player.scriptSwoosh[0].spriteRenderer.color.a);
		player.scriptSwoosh[1].spriteRenderer.color = new Color(color.r, color.g, color.b, player.scriptSwoosh[0].spriteRenderer.color.a);
		player.scriptSwoosh[2].spriteRenderer.color = new Color(color.r, color.g, color.b, player.scriptSwoosh[0].spriteRenderer.color.a);

		player.rendererSwooshHandLeft.color = color;
		player.rendererSwooshHandRight.color = color;
		player.rendererSwooshFootLeft.color = color;
		player.rendererSwooshFootRight.color = color;
	}

	private IEnumerator SwapPlayers()
	{
		// This flag stays true for the whole coroutine and is cleared only on its last line,
		// across all the frames it yields.
		GameControl.control.coop.coopPlayersSwapping = true;

		AudioManager.audioManager.Play("flip", 1f, false, false, -1, 0f);

		// Turning the effect off and on again restarts it even if it was already active.
		gameobjectSwapEffect.SetActive(false);
		gameobjectSwapEffect.SetActive(true);

		// The active player is flipped before the animation, so every branch below refers to the
		// incoming player.
		GameControl.control.coop.coopPlayer1Active = !GameControl.control.coop.coopPlayer1Active;

		// Both regen images are filled to life / 3; for example, life 2 gives about 0.667.
		scriptUIPlay.imagePlayer1Regen3.fillAmount = player.lifeSlider.value / 3f;
		scriptUIPlay.imagePlayer2Regen.fillAmount = scriptUIPlay.sliderLifeBar3CoopPlayer2.value / 3f;

		do
		{
			// The swap transform moves down at 25 units per second with x and z pinned to 0. The
			// do-while always takes at least one step and stops once transformRotate's world y
			// reaches -3 or lower.
			player.transformCoopSwap.Translate(Vector3.down * Time.deltaTime * 25f);
			player.transformCoopSwap.localPosition = new Vector3(0f, player.transformCoopSwap.localPosition.y, 0f);

			yield return null;
		} while (player.transformRotate.position.y > -3f);

		// While the figure is off screen, its colors and life text are switched to the incoming
		// player.
		if (GameControl.control.coop.coopPlayer1Active == true)
		{
			CoopColor(scriptPlayStats.coopStats.coopPlayer1Color);

			scriptUIPlay.textLife.text = ((int)player.lifeSlider.value).ToString();
		}
		else
		{
			CoopColor(scriptPlayStats.coopStats.coopPlayer2Color);

			scriptUIPlay.textLife.text = ((int)scriptUIPlay.sliderLifeBar3CoopPlayer2.value).ToString();
		}

		// The life text holds the value truncated to int, so any life from 1 up to just under 2
		// shows the blood frame.
		if (scriptUIPlay.textLife.text == "1")
		{
			gameobjectBloodFrame.SetActive(true);
		}
		else
		{
			gameobjectBloodFrame.SetActive(false);
		}

		// If the outgoing player had died, the figure is returned to idle so the incoming player
		// can act.
		if (player.action == EnumCharacterAction.Dead)
		{
			player.action = EnumCharacterAction.None;
			Idle(null, true);
		}

		do
		{
			// The figure rises at the same speed until its local y reaches 0.
			player.transformCoopSwap.Translate(Vector3.up * Time.deltaTime * 25f);
			player.transformCoopSwap.localPosition = new Vector3(0f, player.transformCoopSwap.localPosition.y, 0f);

			yield return null;
		} while (player.transformCoopSwap.localPosition.y < 0f);

		// The last upward step can overshoot above zero, so the position is snapped back exactly.
		player.transformCoopSwap.localPosition = Vector3.zero;

		if (GameControl.control.coop.coopPlayer1Active == true)
		{
			CreateMomentBanner("player 1", 200f, scriptPlayStats.coopStats.coopPlayer1Color, 2f, false, true, 1f, string.Empty, string.Empty);
		}
		else
		{
			CreateMomentBanner("player 2", 200f, scriptPlayStats.coopStats.coopPlayer2Color, 2f, false, true, 1f, string.Empty, string.Empty);
		}

		GameControl.control.coop.coopPlayersSwapping = false;
	}

	private void ShowCoopControls()
	{
		// These are parallel lists: each text key in lines is paired with the suffix at the same
		// index, and a joystick name is appended with a leading space.
		List<string> lines = new List<string>();
		List<string> suffixes = new List<string>();

		// A player with no joysticks is reported as using keyboard and mouse; otherwise only the
		// first joystick's name is shown.
		if (GameControl.control.player1.controllers.Joysticks.Count == 0)
		{
			lines.Add("text panel/player one is using keyboard mouse");
			suffixes.Add(string.Empty);
		}
		else
		{
			lines.Add("text panel/player one is using");
			suffixes.Add(" " + GameControl.control.player1.controllers.Joysticks[0].name);
		}

		if (GameControl.control.player2.controllers.Joysticks.Count == 0)
		{
			lines.Add("text panel/player two is using keyboard mouse");
			suffixes.Add(string.Empty);
		}
		else
		{
			lines.Add("text panel/player two is using");
			suffixes.Add(" " + GameControl.control.player2.controllers.Joysticks[0].name);
		}

		lines.Add("text panel/see options for control layout");
		suffixes.Add(string.Empty);

		GameControl.control.CreateTextPanel(lines, "text panel/coop controls", 0f, string.Empty, "ok", false, true, false, null, suffixes);
	}

	// Headband.
	private void HeadBandStart(ScriptEnemy scriptEnemy, string sortingLayerName, Color color)
	{
		// The cape follows the enemy's headband transform and is first moved to its position. Both
		// ends of the line get the same color, on the given sorting layer. HeadBandEnd disables
		// both the script and the renderer.
		capeRenderer.enabled = true;

		scriptCape.head = scriptEnemy.transformHeadBand;
		scriptCape.transform.position = scriptEnemy.transformHeadBand.position;
		scriptCape.lineRenderer.sortingLayerName = sortingLayerName;
		scriptCape.lineRenderer.startColor = color;
		scriptCape.lineRenderer.endColor = color;
		scriptCape.enabled = true;
		scriptCape.scriptEnemy = scriptEnemy;
	}

	public void HeadBandEnd()
	{
		scriptCape.enabled = false;
		capeRenderer.enabled = false;
	}

	public void CursorEnterZone()
	{
		// Slider values 0, 1 and 2 pick the small, medium or large cursor; any other value leaves
		// the cursor unchanged. Enter uses the T textures and exit uses the S textures.
		if (GameControl.control.sliderCursor.value == 0f)
		{
			Cursor.SetCursor(GameControl.control.cursorSmallT, Vector2.zero, CursorMode.ForceSoftware);
		}

		if (GameControl.control.sliderCursor.value == 1f)
		{
			Cursor.SetCursor(GameControl.control.cursorMediumT, Vector2.zero, CursorMode.ForceSoftware);
		}

		if (GameControl.control.sliderCursor.value == 2f)
		{
			Cursor.SetCursor(GameControl.control.cursorLargeT, Vector2.zero, CursorMode.ForceSoftware);
		}
	}

	public void CursorExitZone()
	{
		if (GameControl.control.sliderCursor.value == 0f)
		{
			Cursor.SetCursor(GameControl.control.cursorSmallS, Vector2.zero, CursorMode.ForceSoftware);
		}

		if (GameControl.control.sliderCursor.value == 1f)
		{
			Cursor.SetCursor(GameControl.control.cursorMediumS, Vector2.zero, CursorMode.ForceSoftware);
		}

		if (GameControl.control.sliderCursor.value == 2f)
		{
			Cursor.SetCursor(GameControl.control.cursorLargeS, Vector2.zero, CursorMode.ForceSoftware);
		}
	}

	private void SpecialDeath(int enemy, bool forceFast = false, bool forceSlow = false)
	{
		// No special death is played for an enemy that already struggled, for a special enemy, or
		// under DeathZone, SawBlade or Warlord.
		if (enemyList[enemy].script.hadASpecialStruggle == true || enemyList[enemy].script.specialEnemy != EnumSpecialEnemy.None ||
		    roundMod == EnumRoundMod.DeathZone || roundMod == EnumRoundMod.SawBlade || roundMod == EnumRoundMod.Warlord)
		{
			return;
		}

		// deathDurationPermill is a lookup table of at least 1000 entries, and each entry is one
		// chance in a thousand. For example, 50 Fast entries give a 5% chance of a fast death.
		EnumDeathDuration deathDuration = deathDurationPermill[UnityEngine.Random.Range(0, 1000)];

		if (forceFast == true)
		{
			deathDuration = EnumDeathDuration.Fast;
		}

		// forceSlow is checked after forceFast, so slow wins if both are set.
		if (forceSlow == true)
		{
			deathDuration = EnumDeathDuration.Slow;
		}

		// Struggle replaces the roll only on the last enemy of a single-round level with no round
		// mod, and only in a tutorial sub mode. Speed is clamped to 4–9 and fed into the curve to
		// get a percentage; for example, a result of 30 gives a 30% chance.
		if (roundMod == EnumRoundMod.None && numberOfEnemies - enemiesKilled == 1 && PlayGlobal.gameMode == EnumGameMode.Tutorial &&
		    PlayGlobal.subMode != EnumSubMode.None && GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound == 0 &&
		    UnityEngine.Random.Range(0, 100) < scriptPlayStats.chanceStats.specialDeathLastEnemyCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4f, 9f)))
		{
			deathDuration = EnumDeathDuration.Struggle;
		}

		// summonSpiritMulti takes precedence over whatever duration was rolled.
		if (summonSpiritMulti == true ||
		    deathDuration != EnumDeathDuration.None)
		{
			if (summonSpiritMulti == true)
			{
				StartCoroutine("SpecialSpiritMulti", enemy);
			}
			// Fast kill.
			else if (deathDuration == EnumDeathDuration.Fast)
			{
				// With a weapon in the right hand, half of the fast kills go to the weapon combo
				// instead of the list.
				if (player.scriptWeaponDropRight != null && UnityEngine.Random.Range(0, 2) == 0)
				{
					SpecialWeaponKill(enemy);
				}
				else
				{
					// The last fast death is left out of the candidates, so the same one is not
					// picked twice in a row.
					tempDeaths.Clear();

					for (int i = 0; i < fastDeaths.Count; i++)
					{
						if (fastDeaths[i] != lastFastDeath)
						{
							tempDeaths.Add(fastDeaths[i]);
						}
					}

					int deathIndex;
					bool valid;
					do
					{
						valid = true;

						// Each pass draws a candidate. An invalid one is removed and another is
						// drawn; if every candidate is removed, the loop ends without starting
						// anything.
						deathIndex = UnityEngine.Random.Range(0, tempDeaths.Count);

						// Make sure the specific fatal move can be engaged.
						if (tempDeaths[deathIndex] == "SpecialSliceHit")
						{
							if (GameControl.control.toggleSkinColoredForearms.isOn == false ||
							    GameControl.control.toggleSkinColoredHead.isOn == false || GameControl.control.toggleShowEyes.isOn == false ||
							    GameControl.control.toggleShowShading.isOn == false || player.scriptWeaponDropRight == null ||
							    player.martialArtStyleTarget == EnumMartialArt.Club || player.martialArtStyleTarget == EnumMartialArt.Flail ||
							    player.martialArtStyleTarget == EnumMartialArt.Guitar || player.martialArtStyleTarget == EnumMartialArt.Nunchuck ||
							    player.martialArtStyleTarget == EnumMartialArt.Parasol || player.martialArtStyleTarget == EnumMartialArt.Spear ||
							    player.martialArtStyleTarget == EnumMartialArt.Staff || player.martialArtStyleTarget == EnumMartialArt.Tonfa)
							{
								valid = false;
							}
						}
						else if (tempDeaths[deathIndex] == "SpecialPillarHit")
						{
							// The pillar routine is started during validation. It counts as valid
							// only if specialType is no longer None afterwards, which is why it is
							// not started again below.
							StartCoroutine(tempDeaths[deathIndex], enemy);

							if (specialType == EnumSpecialType.None)
							{
								valid = false;
							}
						}
						else if (tempDeaths[deathIndex] == "SpecialSpirit" && routineSlowMotion.active == false)
						{
							valid = false;
						}

						// Special not valid.
						if (valid == false)
						{
							tempDeaths.RemoveAt(deathIndex);

							// There are none left that are valid.
							if (tempDeaths.Count == 0)
							{
								valid = true;
							}
						}
						// Special is valid.
						else
						{
							// Pillar hit are self triggered.
							if (tempDeaths[deathIndex] != "SpecialPillarHit")
							{
								StartCoroutine(tempDeaths[deathIndex], enemy);
							}
						}

						// Valid move was found.
					} while (valid == false);

					if (tempDeaths.Count > 0)
					{
						// deathIndex still points at the chosen entry, because removals happen
						// only on invalid draws. When the list emptied, nothing is recorded.
						lastFastDeath = tempDeaths[deathIndex];
					}
				}
			}
			// Slow kill.
			else if (deathDuration == EnumDeathDuration.Slow)
			{
				tempDeaths.Clear();

				// Same exclusion as the fast list, tracked separately through lastSlowDeath.
				for (int i = 0; i < slowDeaths.Count; i++)
				{
					if (slowDeaths[i] != lastSlowDeath)
					{
						tempDeaths.Add(slowDeaths[i]);
					}
				}

				int deathIndex;
				bool valid;
				do
				{
					valid = true;

					deathIndex = UnityEngine.Random.Range(0, tempDeaths.Count);

					// Make sure the specific fatal move can be engaged.
					if (tempDeaths[deathIndex] == "SpecialImpaleHit")
					{
						// Weapon not compatible.
						if (player.scriptWeaponDropRight == null || player.specificMartialArtStyle == EnumMartialArt.Axe ||
						    player.specificMartialArtStyle == EnumMartialArt.Club || player.specificMartialArtStyle == EnumMartialArt.Flail ||
						    player.specificMartialArtStyle == EnumMartialArt.Kama || player.specificMartialArtStyle == EnumMartialArt.Nunchuck ||
						    player.specificMartialArtStyle == EnumMartialArt.Scythe || player.specificMartialArtStyle == EnumMartialArt.Tonfa ||
						    player.specificMartialArtStyle == EnumMartialArt.HookSwords)
						{
							valid = false;
						}
					}
					else if (tempDeaths[deathIndex] == "SpecialSkullSmash" && enemyList[enemy].script.wearingHat == true)
					{
						valid = false;
					}

					// Special not valid.
					if (valid == false)
					{
						tempDeaths.RemoveAt(deathIndex);

						// There are none left that are valid.
						if (tempDeaths.Count == 0)
						{
							valid = true;
						}
					}
					// Special is valid.
					else
					{
						StartCoroutine(tempDeaths[deathIndex], enemy);
					}

					// Valid move was found.
				} while (valid == false);

				if (tempDeaths.Count > 0)
				{
					lastSlowDeath = tempDeaths[deathIndex];
				}
			}
			// Struggle kill.
			else if (deathDuration == EnumDeathDuration.Struggle)
			{
				// Player or enemy can't participate.
				if ((PlayGlobal.gameMode == EnumGameMode.Tutorial && PlayGlobal.subMode == EnumSubMode.None) || PlayGlobal.showOffGame == true || roundMod == EnumRoundMod.TotalBlindness)
				{
					return;
				}

				tempDeaths.Clear();

				// The struggle list is copied in full; unlike fast and slow deaths, the last pick
				// is not excluded.
				for (int i = 0; i < struggleDeaths.Count; i++)
				{
					tempDeaths.Add(struggleDeaths[i]);
				}

				bool valid;
				do
				{
					valid = true;

					int deathIndex = UnityEngine.Random.Range(0, tempDeaths.Count);

					// Check for Ball of Death.
					bool ballOfDeathActive = false;

					// The Ball of Death scan runs again on every pass, although its result does
					// not depend on the draw.
					for (int i = 0; i < enemyList.Count; i++)
					{
						if (enemyList[i].actor.activeSelf == true && enemyList[i].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
						{
							ballOfDeathActive = true;
							break;
						}
					}

					if (tempDeaths[deathIndex] == "SpecialMiniFight")
					{
						if (enemyList[enemy].script.isBrawler == true || enemyList[enemy].script.wasBoss == true || ballOfDeathActive == true || roundMod == EnumRoundMod.Ghost)
						{
							valid = false;
						}
					}
					// Make sure the player and enemy each have a knife.
					else if (tempDeaths[deathIndex] == "SpecialKnifeStruggle")
					{
						// Only the player's style is checked here, while the beam battle below
						// requires a knife for both player and enemy.
						if (player.martialArtStyle != EnumMartialArt.Knife)
						{
							valid = false;
						}
					}
					else if (tempDeaths[deathIndex] == "SpecialBeamBattle")
					{
						if (player.martialArtStyle != EnumMartialArt.Knife || enemyList[enemy].script.martialArtStyle != EnumMartialArt.Knife)
						{
							valid = false;
						}
					}

					// Special not valid.
					if (valid == false)
					{
						tempDeaths.RemoveAt(deathIndex);

						// There are none left that are valid.
						if (tempDeaths.Count == 0)
						{
							valid = true;
						}
					}
					// Special is valid.
					else
					{
						StartCoroutine(tempDeaths[deathIndex], enemy);
					}

					// Valid move was found.
				} while (valid == false);
			}
		}
	}

	private void SpecialWeaponKill(int enemy)
	{
		// Each style maps to one combo coroutine. Several styles share a routine, such as Club and
		// Guitar, the four light swords, Spear and GuanDao, and Sword and Parasol. A style with no
		// match starts nothing.
		if (player.specificMartialArtStyle == EnumMartialArt.Axe)
		{
			StartCoroutine("SpecialComboAxe", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.BroadSword || player.specificMartialArtStyle == EnumMartialArt.GlorySword)
		{
			StartCoroutine("SpecialComboBroadSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Chainsaw)
		{
			StartCoroutine("SpecialComboChainsaw", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Club || player.specificMartialArtStyle == EnumMartialArt.Guitar)
		{
			StartCoroutine("SpecialComboClub", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Flail)
		{
			StartCoroutine("SpecialComboFlail", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.GreatSword)
		{
			StartCoroutine("SpecialComboGreatSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.HookSwords)
		{
			StartCoroutine("SpecialComboHookSwords", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Kama)
		{
			StartCoroutine("SpecialComboKama", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Katana)
		{
			StartCoroutine("SpecialComboKatana", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.LightSword)
		{
			StartCoroutine("SpecialComboLightSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple)
		{
			StartCoroutine("SpecialComboLightSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.LightSwordRed)
		{
			StartCoroutine("SpecialComboLightSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue)
		{
			StartCoroutine("SpecialComboLightSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Nunchuck)
		{
			StartCoroutine("SpecialComboNunchucks", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Scythe)
		{
			StartCoroutine("SpecialComboScythe", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Spear || player.specificMartialArtStyle == EnumMartialArt.GuanDao)
		{
			StartCoroutine("SpecialComboSpear", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Staff)
		{
			StartCoroutine("SpecialComboStaff", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Sword || player.specificMartialArtStyle == EnumMartialArt.Parasol)
		{
			StartCoroutine("SpecialComboSword", enemy);
		}

		if (player.specificMartialArtStyle == EnumMartialArt.Tonfa)
		{
			StartCoroutine("SpecialComboTonfa", enemy);
		}
	}

	// Special coroutines and functions.
	private void SpecialStart(EnumSpecialType ST, EnumAttackType attackType = EnumAttackType.Normal)
	{
		// Lock controls unless the special is going to move the player.
		if (ST != EnumSpecialType.SpecialBeamBattle && ST != EnumSpecialType.SpecialRunRound && ST != EnumSpecialType.SpecialWindmill &&
		    ST != EnumSpecialType.SpecialMiniFight)
		{
			// The four listed specials move the player, so they leave the controls unlocked.
			lockControls = true;
		}

		specialType = ST;
		player.attackType = attackType;

		if (specialType != EnumSpecialType.SpecialHorse && specialType != EnumSpecialType.SpecialThrowRound && specialType != EnumSpecialType.SpecialRunRound &&
		    specialType != EnumSpecialType.SpecialSpirit && specialType != EnumSpecialType.SpecialEarthquake && specialType != EnumSpecialType.SpecialFreeze &&
		    specialType != EnumSpecialType.SpecialBurn && specialType != EnumSpecialType.SpecialFlyHit)
		{
			// Most specials zoom the camera from its current size with 2.5 as the second argument,
			// or 2 for the glory sword during a brawl. The eight listed types skip the zoom.
			if (brawl.active == true && specialType == EnumSpecialType.SpecialGlorySword)
			{
				scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0f);
			}
			else
			{
				scriptCamera.Zoom(MainCamera.orthographicSize, 2.5f, 0f);
			}
		}

		// Before the special runs, the halt speed is reset, the target and action are cleared, the
		// ragdoll is released and slow time is cancelled.
		haltSpeed = 1f;

		player.targetFound = EnumTargetFound.None;

		player.action = EnumCharacterAction.None;

		ReleaseRagdoll(false);

		SlowTimeCancel(true);
	}
}
