/*
 * Handlers for the options, customize, resize and alternate-controls panels of GameControl. Most
 * toggle and slider handlers write the control's current state to PlayerPrefs under a fixed key,
 * then mirror it into optionSettings or a Unity engine setting, and some also restyle objects
 * already on screen. Scene-dependent work branches on sceneName: "play" walks ScriptMain.SM's
 * player and enemyList, while "title" touches the two figures held by ScriptMainTitle.M. The
 * customize preview images are updated whatever the scene. The "InOptions" handlers copy their
 * duplicate control into the main control and then call the main handler, because the main
 * handlers read only the main toggles and slider.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Rewired;
using Rewired.Integration.UnityUI;
using System.Security.Cryptography;

public partial class GameControl : MonoBehaviour {
	// Options Panel //
	public void OptionsSlowTime() {
		// isOn is read after the user changed it, so a stored 1 means the option is now on.
		// PlayerPrefs keeps the choice across sessions, while optionSettings holds it for the
		// running game.
		if (toggleSlowTime.isOn) {
			PlayerPrefs.SetInt("no slow time", 1);
			optionSettings.noSlowTime = true;
		} else {
			PlayerPrefs.SetInt("no slow time", 0);
			optionSettings.noSlowTime = false;
		}
	}


	public void OptionsCameraShake() {
		if (toggleCameraShake.isOn) {
			PlayerPrefs.SetInt("no camera shake", 1);
			optionSettings.noCameraShake = true;
		} else {
			PlayerPrefs.SetInt("no camera shake", 0);
			optionSettings.noCameraShake = false;
		}
	}


	public void OptionsSkills() {
		if (toggleSkills.isOn) {
			PlayerPrefs.SetInt("hide skills", 1);
			optionSettings.hideSkills = true;
			// changeUI is raised in both branches; only the hide flag differs between them. No
			// handler in this file clears it again.
			optionSettings.changeUI = true;
		} else {
			PlayerPrefs.SetInt("hide skills", 0);
			optionSettings.hideSkills = false;
			optionSettings.changeUI = true;
		}
	}


	public void OptionsMisses() {
		if (toggleMisses.isOn) {
			PlayerPrefs.SetInt("hide misses", 1);
			optionSettings.hideMisses = true;
			optionSettings.changeUI = true;
		} else {
			PlayerPrefs.SetInt("hide misses", 0);
			optionSettings.hideMisses = false;
			optionSettings.changeUI = true;
		}
	}


	public void OptionsSpeed() {
		if (toggleSpeed.isOn) {
			PlayerPrefs.SetInt("hide speed", 1);
			optionSettings.hideSpeed = true;
			optionSettings.changeUI = true;
		} else {
			PlayerPrefs.SetInt("hide speed", 0);
			optionSettings.hideSpeed = false;
			optionSettings.changeUI = true;
		}
	}


	public void OptionsScores() {
		if (toggleScores.isOn) {
			PlayerPrefs.SetInt("hide scores", 1);
			optionSettings.hideScores = true;
			optionSettings.changeUI = true;
		} else {
			PlayerPrefs.SetInt("hide scores", 0);
			optionSettings.hideScores = false;
			optionSettings.changeUI = true;
		}
	}


	public void OptionsAllUI() {
		if (toggleAllUI.isOn) {
			PlayerPrefs.SetInt("hide all UI", 1);
			optionSettings.hideAllUI = true;
			optionSettings.changeUI = true;
		} else {
			PlayerPrefs.SetInt("hide all UI", 0);
			optionSettings.hideAllUI = false;
			optionSettings.changeUI = true;
		}
	}


	public void OptionsCursor() {
		// The slider value is stored as an int before the checks below. Only 0, 1 and 2 match a
		// branch; any other value is saved but leaves the cursor, scale and label unchanged.
		// Example: value 1 selects cursorMediumS, scale 0.75 on x and y, and the "medium" term.
		PlayerPrefs.SetInt("cursor scale", (int)sliderCursor.value);

		if (sliderCursor.value == 0) {
			// A hotspot of Vector2.zero makes the texture's top-left corner the click point, and
			// ForceSoftware draws the cursor in software rather than through the hardware cursor.
			Cursor.SetCursor(cursorSmallS, Vector2.zero, CursorMode.ForceSoftware);
			optionSettings.cursorScale = new Vector3(0.5F, 0.5F, 1.0F);
			locTextCursor.SetTerm("small");
		}

		if (sliderCursor.value == 1) {
			Cursor.SetCursor(cursorMediumS, Vector2.zero, CursorMode.ForceSoftware);
			optionSettings.cursorScale = new Vector3(0.75F, 0.75F, 1.0F);
			locTextCursor.SetTerm("medium");
		}

		if (sliderCursor.value == 2) {
			Cursor.SetCursor(cursorLargeS, Vector2.zero, CursorMode.ForceSoftware);
			optionSettings.cursorScale = new Vector3(1.00F, 1.00F, 1.0F);
			locTextCursor.SetTerm("large");
		}
	}


	public void OptionsGamepadDiscovery() {
		if (toggleGamepadDiscovery.isOn) {
			PlayerPrefs.SetInt("gamepad discovery", 1);
			optionSettings.gamepadDiscovery = true;
		} else {
			PlayerPrefs.SetInt("gamepad discovery", 0);
			optionSettings.gamepadDiscovery = false;
		}
	}


	public void OptionsUnlockFrameRate() {
		// In Unity, a targetFrameRate of -1 means the platform's default rate rather than a fixed
		// cap; the same value is saved so it can be restored later.
		PlayerPrefs.SetInt("frame rate", -1);
		Application.targetFrameRate = -1;
	}


	public void OptionsFrameLock60() {
		PlayerPrefs.SetInt("frame rate", 60);
		Application.targetFrameRate = 60;
	}


	public void OptionsFrameLock120() {
		PlayerPrefs.SetInt("frame rate", 120);
		Application.targetFrameRate = 120;
	}


	public void OptionsFrameLock240() {
		PlayerPrefs.SetInt("frame rate", 240);
		Application.targetFrameRate = 240;
	}


	public void OptionsRunInBackground() {
		if (toggleRunInBackground.isOn) {
			PlayerPrefs.SetInt("run in background", 1);
			// runInBackground keeps the player updating while the application window does not have
			// focus.
			Application.runInBackground = true;
		} else {
			PlayerPrefs.SetInt("run in background", 0);
			Application.runInBackground = false;
		}
	}


	public void OptionsHideSigns() {
		if (toggleHideSigns.isOn) {
			PlayerPrefs.SetInt("hide signs", 1);

			// Live signs exist only in the play scene; in any other scene only the preference is
			// stored.
			if (sceneName == "play") {
				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.canvasSign.enabled = false;
				}

				for (int i = 0; i < ScriptMain.SM.weaponBeamList.Count; i++) {
					ScriptMain.SM.weaponBeamList[i].script.canvasSign.enabled = false;
				}
			}
		} else {
			PlayerPrefs.SetInt("hide signs", 0);

			if (sceneName == "play") {
				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					// Turning signs back on respects each enemy's own signEnabled, so signs that
					// were off stay hidden. Beam signs depend instead on trailerMode, which gives
					// the same answer for every beam.
					if (ScriptMain.SM.enemyList[i].script.signEnabled) {
						ScriptMain.SM.enemyList[i].script.canvasSign.enabled = true;
					}
				}

				for (int i = 0; i < ScriptMain.SM.weaponBeamList.Count; i++) {
					if (!trailerMode) {
						ScriptMain.SM.weaponBeamList[i].script.canvasSign.enabled = true;
					}
				}
			}
		}
	}


	public void OptionsEasyStruggles() {
		if (toggleEasyStruggles.isOn) {
			PlayerPrefs.SetInt("easy struggles", 1);
			optionSettings.easyStruggles = true;
		} else {
			PlayerPrefs.SetInt("easy struggles", 0);
			optionSettings.easyStruggles = false;
		}
	}


	public void OptionsBrawlerExpertMode() {
		if (toggleBrawlerExpertMode.isOn) {
			PlayerPrefs.SetInt("brawler expert mode", 1);
			optionSettings.brawlerExpertMode = true;
		} else {
			PlayerPrefs.SetInt("brawler expert mode", 0);
			optionSettings.brawlerExpertMode = false;
		}
	}


	public void OptionsHideBlindIcons() {
		if (toggleHideBlindIcons.isOn) {
			PlayerPrefs.SetInt("hide blind icons", 1);
			optionSettings.hideBlindIcons = true;
		} else {
			PlayerPrefs.SetInt("hide blind icons", 0);
			optionSettings.hideBlindIcons = false;
		}
	}


	public void OptionsSkinColoredForearms() {
		if (toggleSkinColoredForearms.isOn) {
			PlayerPrefs.SetInt("skin colored forearms", 1);

			if (sceneName == "play") {
				// Skin colour is Color.Lerp from a light tone to a dark tone by sliderTone.value,
				// which Lerp clamps to 0..1. A value of 0 gives the light tone, 1 the dark. For
				// example, 0.5 gives about (0.578, 0.439, 0.312). The player's forearm renderers
				// sit at indices 2, 4 and 11.
				ScriptMain.SM.player.spriteRenderer[2].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
				ScriptMain.SM.player.spriteRenderer[4].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
				ScriptMain.SM.player.spriteRenderer[11].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
				ScriptMain.SM.player.rendererSwooshHandLeft.color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
				ScriptMain.SM.player.rendererSwooshHandRight.color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
				// The foot swooshes are set to white in both branches; only the hand swooshes take
				// the skin tone.
				ScriptMain.SM.player.rendererSwooshFootLeft.color = Color.white;
				ScriptMain.SM.player.rendererSwooshFootRight.color = Color.white;

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					// Each enemy is tinted by its own skinTone, not by the slider, so the values
					// assigned in OptionsEnemyVariation show up here.
					ScriptMain.SM.enemyList[i].script.spriteRenderer[2].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), ScriptMain.SM.enemyList[i].script.skinTone);
					ScriptMain.SM.enemyList[i].script.spriteRenderer[4].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), ScriptMain.SM.enemyList[i].script.skinTone);
					ScriptMain.SM.enemyList[i].script.spriteRenderer[11].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), ScriptMain.SM.enemyList[i].script.skinTone);
				}
			}

			if (sceneName == "title") {
				// The title figures always get the light end of the range, not the slider's tone.
				// They use renderer indices 2, 4 and 5 rather than the play scene's 2, 4 and 11.
				ScriptMainTitle.M.spriteRendererEnemyLeft[2].color = new Color(1F, 0.75686276F, 0.5372549F);
				ScriptMainTitle.M.spriteRendererEnemyLeft[4].color = new Color(1F, 0.75686276F, 0.5372549F);
				ScriptMainTitle.M.spriteRendererEnemyLeft[5].color = new Color(1F, 0.75686276F, 0.5372549F);
				ScriptMainTitle.M.spriteRendererEnemyRight[2].color = new Color(1F, 0.75686276F, 0.5372549F);
				ScriptMainTitle.M.spriteRendererEnemyRight[4].color = new Color(1F, 0.75686276F, 0.5372549F);
				ScriptMainTitle.M.spriteRendererEnemyRight[5].color = new Color(1F, 0.75686276F, 0.5372549F);
			}

			// Both customize previews, the main panel and the copy inside options, are recoloured
			// in every scene at image indices 1, 9 and 12.
			imageCustomize[1].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomize[9].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomize[12].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomizeInOptions[1].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomizeInOptions[9].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomizeInOptions[12].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
		} else {
			PlayerPrefs.SetInt("skin colored forearms", 0);

			if (sceneName == "play") {
				ScriptMain.SM.player.spriteRenderer[2].color = Color.white;
				ScriptMain.SM.player.spriteRenderer[4].color = Color.white;
				ScriptMain.SM.player.spriteRenderer[11].color = Color.white;
				ScriptMain.SM.player.rendererSwooshHandLeft.color = Color.white;
				ScriptMain.SM.player.rendererSwooshHandRight.color = Color.white;
				ScriptMain.SM.player.rendererSwooshFootLeft.color = Color.white;
				ScriptMain.SM.player.rendererSwooshFootRight.color = Color.white;

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					// When the option is off, player forearms go back to white, but each enemy
					// goes back to its own color field.
					ScriptMain.SM.enemyList[i].script.spriteRenderer[2].color = ScriptMain.SM.enemyList[i].script.color;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[4].color = ScriptMain.SM.enemyList[i].script.color;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[11].color = ScriptMain.SM.enemyList[i].script.color;
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.spriteRendererEnemyLeft[2].color = Color.white;
				ScriptMainTitle.M.spriteRendererEnemyLeft[4].color = Color.white;
				ScriptMainTitle.M.spriteRendererEnemyLeft[5].color = Color.white;
				// The right title figure reverts to a fixed non-white tint while the left one
				// reverts to white, so the two figures stay distinct.
				ScriptMainTitle.M.spriteRendererEnemyRight[2].color = new Color(0.43529412F, 0.5882353F, 0F);
				ScriptMainTitle.M.spriteRendererEnemyRight[4].color = new Color(0.43529412F, 0.5882353F, 0F);
				ScriptMainTitle.M.spriteRendererEnemyRight[5].color = new Color(0.43529412F, 0.5882353F, 0F);
			}

			imageCustomize[1].color = Color.white;
			imageCustomize[9].color = Color.white;
			imageCustomize[12].color = Color.white;
			imageCustomizeInOptions[1].color = Color.white;
			imageCustomizeInOptions[9].color = Color.white;
			imageCustomizeInOptions[12].color = Color.white;
		}
	}


	public void OptionsSkinColoredHead() {
		if (toggleSkinColoredHead.isOn) {
			PlayerPrefs.SetInt("skin colored head", 1);

			if (sceneName == "play") {
				// Head colour is applied through the "_Color" property of the eye mesh's material.
				// Reading Renderer.material gives that renderer its own material instance, so
				// other renderers are not affected.
				ScriptMain.SM.player.meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value));

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					// As with the forearms, enemies lerp by their own skinTone rather than by the
					// player's slider.
					ScriptMain.SM.enemyList[i].script.meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), ScriptMain.SM.enemyList[i].script.skinTone));
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.meshRendererEnemyLeft.material.SetColor("_Color", new Color(1F, 0.75686276F, 0.5372549F));
				ScriptMainTitle.M.meshRendererEnemyRight.material.SetColor("_Color", new Color(1F, 0.75686276F, 0.5372549F));
			}

			imageCustomize[4].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
			imageCustomizeInOptions[4].color = Color.Lerp(new Color(1F, 0.75686276F, 0.5372549F), new Color(0.15686275F, 0.12156863F, 0.08627451F), sliderTone.value);
		} else {
			PlayerPrefs.SetInt("skin colored head", 0);

			if (sceneName == "play") {
				ScriptMain.SM.player.meshRendererEyes.material.SetColor("_Color", Color.white);

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.meshRendererEyes.material.SetColor("_Color", ScriptMain.SM.enemyList[i].script.color);
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.meshRendererEnemyLeft.material.SetColor("_Color", Color.white);
				// The right title figure's head reverts to the same fixed tint used for its
				// forearms, keeping it matched when both options are off.
				ScriptMainTitle.M.meshRendererEnemyRight.material.SetColor("_Color", new Color(0.43529412F, 0.5882353F, 0F));
			}

			imageCustomize[4].color = Color.white;
			imageCustomizeInOptions[4].color = Color.white;
		}
	}


	public void OptionsShowEyes() {
		if (toggleShowEyes.isOn) {
			PlayerPrefs.SetInt("show eyes", 1);

			if (sceneName == "play") {
				// Eyes are shown or hidden by swapping the "_EyeTex" texture between
				// textureEyesOpen and textureEyesGone, not by disabling a renderer.
				ScriptMain.SM.player.meshRendererEyes.material.SetTexture("_EyeTex", textureEyesOpen);

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.meshRendererEyes.material.SetTexture("_EyeTex", textureEyesOpen);
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.meshRendererEnemyLeft.material.SetTexture("_EyeTex", textureEyesOpen);
				ScriptMainTitle.M.meshRendererEnemyRight.material.SetTexture("_EyeTex", textureEyesOpen);
			}

			// The preview eye image at index 5 is enabled or disabled rather than retextured.
			imageCustomize[5].enabled = true;
			imageCustomizeInOptions[5].enabled = true;
		} else {
			PlayerPrefs.SetInt("show eyes", 0);

			if (sceneName == "play") {
				ScriptMain.SM.player.meshRendererEyes.material.SetTexture("_EyeTex", textureEyesGone);

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.meshRendererEyes.material.SetTexture("_EyeTex", textureEyesGone);
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.meshRendererEnemyLeft.material.SetTexture("_EyeTex", textureEyesGone);
				ScriptMainTitle.M.meshRendererEnemyRight.material.SetTexture("_EyeTex", textureEyesGone);
			}

			imageCustomize[5].enabled = false;
			imageCustomizeInOptions[5].enabled = false;
		}
	}


	public void OptionsShowShading() {
		if (toggleShowShading.isOn) {
			PlayerPrefs.SetInt("show shading", 1);

			if (sceneName == "play") {
				// Shading swaps the arm sprites at indices 1 and 2 and the leg sprites at 6 and 7
				// in play. The title figures use 7 and 8 for legs, and the previews use 0 to 3.
				ScriptMain.SM.player.spriteRenderer[1].sprite = spriteArmShade;
				ScriptMain.SM.player.spriteRenderer[2].sprite = spriteArmShade;
				ScriptMain.SM.player.spriteRenderer[6].sprite = spriteLegShade;
				ScriptMain.SM.player.spriteRenderer[7].sprite = spriteLegShade;

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.spriteRenderer[1].sprite = spriteArmShade;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[2].sprite = spriteArmShade;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[6].sprite = spriteLegShade;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[7].sprite = spriteLegShade;
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.spriteRendererEnemyLeft[1].sprite = spriteArmShade;
				ScriptMainTitle.M.spriteRendererEnemyLeft[2].sprite = spriteArmShade;
				ScriptMainTitle.M.spriteRendererEnemyLeft[7].sprite = spriteLegShade;
				ScriptMainTitle.M.spriteRendererEnemyLeft[8].sprite = spriteLegShade;
				ScriptMainTitle.M.spriteRendererEnemyRight[1].sprite = spriteArmShade;
				ScriptMainTitle.M.spriteRendererEnemyRight[2].sprite = spriteArmShade;
				ScriptMainTitle.M.spriteRendererEnemyRight[7].sprite = spriteLegShade;
				ScriptMainTitle.M.spriteRendererEnemyRight[8].sprite = spriteLegShade;
			}

			imageCustomize[0].sprite = spriteArmShade;
			imageCustomize[1].sprite = spriteArmShade;
			imageCustomize[2].sprite = spriteLegShade;
			imageCustomize[3].sprite = spriteLegShade;
			imageCustomizeInOptions[0].sprite = spriteArmShade;
			imageCustomizeInOptions[1].sprite = spriteArmShade;
			imageCustomizeInOptions[2].sprite = spriteLegShade;
			imageCustomizeInOptions[3].sprite = spriteLegShade;
		} else {
			PlayerPrefs.SetInt("show shading", 0);

			if (sceneName == "play") {
				ScriptMain.SM.player.spriteRenderer[1].sprite = spriteArmNormal;
				ScriptMain.SM.player.spriteRenderer[2].sprite = spriteArmNormal;
				ScriptMain.SM.player.spriteRenderer[6].sprite = spriteLegNormal;
				ScriptMain.SM.player.spriteRenderer[7].sprite = spriteLegNormal;

				for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
					ScriptMain.SM.enemyList[i].script.spriteRenderer[1].sprite = spriteArmNormal;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[2].sprite = spriteArmNormal;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[6].sprite = spriteLegNormal;
					ScriptMain.SM.enemyList[i].script.spriteRenderer[7].sprite = spriteLegNormal;
				}
			}

			if (sceneName == "title") {
				ScriptMainTitle.M.spriteRendererEnemyLeft[1].sprite = spriteArmNormal;
				ScriptMainTitle.M.spriteRendererEnemyLeft[2].sprite = spriteArmNormal;
				ScriptMainTitle.M.spriteRendererEnemyLeft[7].sprite = spriteLegNormal;
				ScriptMainTitle.M.spriteRendererEnemyLeft[8].sprite = spriteLegNormal;
				ScriptMainTitle.M.spriteRendererEnemyRight[1].sprite = spriteArmNormal;
				ScriptMainTitle.M.spriteRendererEnemyRight[2].sprite = spriteArmNormal;
				ScriptMainTitle.M.spriteRendererEnemyRight[7].sprite = spriteLegNormal;
				ScriptMainTitle.M.spriteRendererEnemyRight[8].sprite = spriteLegNormal;
			}

			imageCustomize[0].sprite = spriteArmNormal;
			imageCustomize[1].sprite = spriteArmNormal;
			imageCustomize[2].sprite = spriteLegNormal;
			imageCustomize[3].sprite = spriteLegNormal;
			imageCustomizeInOptions[0].sprite = spriteArmNormal;
			imageCustomizeInOptions[1].sprite = spriteArmNormal;
			imageCustomizeInOptions[2].sprite = spriteLegNormal;
			imageCustomizeInOptions[3].sprite = spriteLegNormal;
		}
	}


	public void OptionsSkinTone() {
		// Only the tone is saved here. Recolouring happens in OptionsSkinToneInOptions, which
		// calls the forearm and head handlers right after this one.
		PlayerPrefs.SetFloat("tone", sliderTone.value);
	}


	public void OptionsEnemyVariation() {
		float toneVar;

		if (toggleEnemyVariation.isOn) {
			PlayerPrefs.SetInt("variation", 1);
			// The product of two uniform values lies in 0..1 and is weighted toward 0, with a mean
			// of 0.25. For example, 0.5 × 0.4 gives 0.2. It is drawn once per call, so every enemy
			// receives the same tone.
			toneVar = UnityEngine.Random.value * UnityEngine.Random.value;
		} else {
			PlayerPrefs.SetInt("variation", 0);
			// With variation off, every enemy gets tone 0, the light end of the range.
			toneVar = 0F;
		}

		if (sceneName == "play") {
			for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
				ScriptMain.SM.enemyList[i].script.skinTone = toneVar;
			}

			// The recolour handlers re-read their own toggles. The new enemy tones therefore
			// appear only where skin colouring is on; otherwise the enemies keep their color
			// field.
			OptionsSkinColoredForearms();
			OptionsSkinColoredHead();
		}
	}


	// Customize Panel //
	public void OptionsSkinColoredForearmsInOptions() {
		// The main toggle is updated first because OptionsSkinColoredForearms reads
		// toggleSkinColoredForearms, not this duplicate.
		toggleSkinColoredForearms.isOn = toggleSkinColoredForearmsInOptions.isOn;
		OptionsSkinColoredForearms();
	}


	public void OptionsSkinColoredHeadInOptions() {
		toggleSkinColoredHead.isOn = toggleSkinColoredHeadInOptions.isOn;
		OptionsSkinColoredHead();
	}


	public void OptionsShowEyesInOptions() {
		toggleShowEyes.isOn = toggleShowEyesInOptions.isOn;
		OptionsShowEyes();
	}


	public void OptionsShowShadingInOptions() {
		toggleShowShading.isOn = toggleShowShadingInOptions.isOn;
		OptionsShowShading();
	}
		
	
	public void OptionsSkinToneInOptions() {
		// Setting Slider.value clamps to the main slider's range. The three calls then save the
		// tone and apply it to forearms and head, in that order.
		sliderTone.value = sliderToneInOptions.value;
		OptionsSkinTone();
		OptionsSkinColoredForearms();
		OptionsSkinColoredHead();
	}

	
	public void OptionsEnemyVariationInOptions() {
		// The main toggle must hold the new state before OptionsEnemyVariation runs, since that
		// handler reads only toggleEnemyVariation.
		toggleEnemyVariation.isOn = toggleEnemyVariationInOptions.isOn;
		OptionsEnemyVariation();
	}


	// Customize Panel //
	public void OptionsCustomize(bool selectEyes = false) {
		// Each call flips the panel's visibility, so the same handler both opens and closes it.
		customizePanel.SetActive(!customizePanel.activeSelf);

		if (!optionsPanel.activeSelf) {
			// unpause is set to 0.10F only when the options panel is not open, that is, when
			// customize was toggled from outside options.
			unpause = 0.10F;
		}

		// selectEyes forces eyes on and applies the change, whether this call opened or closed the
		// panel.
		if (selectEyes) {
			toggleShowEyes.isOn = true;
			OptionsShowEyes();
		}
	}


	// Resize Panel //
	public void OptionsResizeScreen() {
		// The scale is saved before the panel is toggled, so the stored value is whatever
		// PlayGlobal.screenScale was when the button was pressed, both on opening and on closing.
		PlayerPrefs.SetFloat("screen scale", PlayGlobal.screenScale);
		optionSettings.resizingScreen = !optionSettings.resizingScreen;
		// resizingScreen and the panel's visibility are flipped together, so they stay in step
		// only as long as both start in the same state.
		gameobjectResizePanel.SetActive(!gameobjectResizePanel.activeSelf);

		// Canvases are reassigned and the scale reapplied only when the panel has just opened, not
		// when it closes.
		if (gameobjectResizePanel.activeSelf) {
			AssignMainCanvases();
			SetScreenScale(true);
		}
	}


	// Alternate Controls Panel //
	public void OptionsAlternateControls() {
		// The alternate controls panel has separate open and close handlers instead of a single
		// toggle.
		optionsAlternateControls.SetActive(true);
	}


	public void OptionsAlternateControlsClose() {
		optionsAlternateControls.SetActive(false);
	}


	// Common Panel Controls //
	public void EscapeOptions(Action escape) {
		// dontEscape is a one-shot skip: it consumes exactly one call and resets itself.
		if (dontEscape) {
			dontEscape = false;
			return;
		}

		// No escape handling of any kind happens while the text panel is active.
		if (!textPanel.active) {
			// On PC only "UI Cancel" triggers the escape action, and only while the options panel
			// is closed.
			if (inputInControl == EnumPlatform.PC) {
				if (!optionsPanel.activeSelf) {
					if (player1.GetButtonDown("UI Cancel")) {
						escape();
					}
				}
			} else {
				if (!optionsPanel.activeSelf) {
					// On other input platforms, "UI Back" escapes, and so does "UI Button Right"
					// outside the play scene and outside the rogue, minefield and "flick or eat"
					// scenes. Both are blocked while a field is being edited. The return stops the
					// Start check below from running in the same call.
					if (!optionSettings.fieldEdited && (player1.GetButtonDown("UI Back") || (!isPlayScene && sceneName != "rogue" && sceneName != "minefield" && sceneName != "flick or eat" && player1.GetButtonDown("UI Button Right")))) {
						escape();
						return;
					}
				}

				// "UI Start", or "UI Button Right" while options are open, calls Options with the
				// Graphics tab when options are open. Otherwise it calls Pause in the play scene.
				// Outside play, it always calls Options.
				if (!optionSettings.fieldEdited && (player1.GetButtonDown("UI Start") || (optionsPanel.activeSelf && player1.GetButtonDown("UI Button Right")))) {
					if (isPlayScene) {
						if (optionsPanel.activeSelf) {
							Options(EnumOptionsTab.Graphics);
						} else {
							Pause();
						}
					} else {
						Options(EnumOptionsTab.Graphics);
					}
				}
			}
		}
	}


	// Return Panel //
	public void CreateReturnTextPanel() {
		// An open pause panel is dismissed through ButtonPause before the confirmation panel is
		// created.
		if (pausePanel.activeSelf) {
			ButtonPause();
		}

		// The first matching check wins, so Survival mode takes priority over the tutorial and
		// rogue sub-modes, then map 9, then levels 632 and 633. Every branch uses the "return" key
		// with "no" and "yes" buttons; only the prompt term differs.
		if (PlayGlobal.gameMode == EnumGameMode.Survival) {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to tower?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		} else if (PlayGlobal.subMode == EnumSubMode.Tutorial) {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to tutorial?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		} else if (PlayGlobal.subMode == EnumSubMode.Rogue) {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to grid?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		} else if (PlayerSave.mapNumber == 9) {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to plinko?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		} else if (ScriptMain.SM.level == 632 || ScriptMain.SM.level == 633) {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to title?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		} else {
			List<string> strings = new List<string>();
			strings.Add("text panel/return to map?");
			CreateTextPanel(strings, "return", 0F, "no", "yes");
		}

		// The click sound plays once after the panel is created, whichever prompt was chosen.
		AudioManager.audioManager.Play("UI click");
	}
}
