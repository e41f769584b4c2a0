/*
 * Handles GameControl's per-frame menu input through Rewired for player1 and player2. While the
 * screen-resize mode in optionSettings is on, Update only adjusts and clamps
 * PlayGlobal.screenScale and waits for Accept. Otherwise it drives the customize panel or the
 * options panel, then works out which kind of device each player is using. On gamepads the options
 * panel tracks its selection in the integer selectedField, whose moves are hard-coded per
 * direction, and a highlight rect glides to the optionsPosition and optionsSize entries for that
 * index under selectorTimer. The detected inputInControl and inputCoopPlayer2 values choose the
 * glyphs shown in the options and pause panels, decide cursor visibility and decide which player
 * owns the mouse maps.
 */
using Rewired;
using Rewired.Data.Mapping;
using System;
using System.Collections.Generic;
using TMPro;
using TwitchChatter;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using BrilaDor;

public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Runs once per frame. The resize branch and the normal branch exclude each other, so while
	/// resizing there is no device detection, cursor, pause or unpause handling, and inputInControl
	/// keeps the value it had when resizing began.
	/// </summary>
	private void Update()
	{
		// Resize mode uses unscaled delta time throughout, so the scale still changes while the
		// game's time scale is zero.
		if (optionSettings.resizingScreen)
		{
			if (inputInControl == EnumPlatform.PC)
			{
				// GetButton is true on every frame the key is held, unlike GetButtonDown, which is
				// used below for single presses.
				if (player1.GetButton("UI Right"))
				{
					// A held key changes the scale by 0.2 per second, so sweeping the whole 3.6 to
					// 6 range takes 12 seconds.
					PlayGlobal.screenScale += Time.unscaledDeltaTime / 5f;
				}
				if (player1.GetButton("UI Left"))
				{
					PlayGlobal.screenScale -= Time.unscaledDeltaTime / 5f;
				}
			}
			else
			{
				// Any nonzero horizontal stick value counts. The product is subtracted, so a
				// positive axis lowers the scale; with the stick held at 0.5 the scale moves 0.1
				// per second.
				if (player1.GetAxis("UI Stick Horz Full") < 0f || player1.GetAxis("UI Stick Horz Full") > 0f)
				{
					PlayGlobal.screenScale -= player1.GetAxis("UI Stick Horz Full") * Time.unscaledDeltaTime / 5f;
				}
			}
			// The clamp runs after both key and stick input, so the value leaves this line within
			// 3.6 to 6 even if both inputs moved it in the same frame.
			PlayGlobal.screenScale = Mathf.Clamp(PlayGlobal.screenScale, 3.6f, 6f);
			// Applied every frame while resizing so the change shows live, always with the same
			// false argument.
			SetScreenScale(false);
			// Accept calls OptionsResizeScreen. The hint objects below are still updated later in
			// this same frame.
			if (player1.GetButtonDown("UI Accept"))
			{
				OptionsResizeScreen();
			}
			// Exactly one hint is visible: the key hint for keyboard and mouse, the stick hint for
			// every gamepad kind.
			if (inputInControl == EnumPlatform.PC)
			{
				gameobjectResizeStick.SetActive(false);
				gameobjectResizeKeys.SetActive(true);
			}
			else
			{
				gameobjectResizeStick.SetActive(true);
				gameobjectResizeKeys.SetActive(false);
			}
		}
		else
		{
			// The customize panel takes priority over the options panel. Its input is ignored
			// while textPanel is active, but the arrow visibility below still updates.
			if (customizePanel.activeSelf)
			{
				if (!textPanel.active)
				{
					// The arrow's y position is itself the selection state, compared with exact
					// float equality. Up moves 121 to 1 to 41 to 81 and back to 121, and any y
					// other than 121, 1 or 41 is treated as 81.
					if (player1.GetButtonDown("UI Up"))
					{
						if (rectArrowCustomize.anchoredPosition.y == 121f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 1f);
						}
						else if (rectArrowCustomize.anchoredPosition.y == 1f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 41f);
						}
						else if (rectArrowCustomize.anchoredPosition.y == 41f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 81f);
						}
						else
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 121f);
						}
					}
					// Down walks the same four positions the other way, 121 to 81 to 41 to 1 to
					// 121, and rewrites x to -88 each time.
					if (player1.GetButtonDown("UI Down"))
					{
						if (rectArrowCustomize.anchoredPosition.y == 121f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 81f);
						}
						else if (rectArrowCustomize.anchoredPosition.y == 1f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 121f);
						}
						else if (rectArrowCustomize.anchoredPosition.y == 41f)
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 1f);
						}
						else
						{
							rectArrowCustomize.anchoredPosition = new Vector2(-88f, 41f);
						}
					}
					// Holding Left or Right moves the tone slider by 0.2 per second, so the full 0
					// to 1 range takes 5 seconds; the checks pin the value at both ends.
					if (player1.GetButton("UI Left"))
					{
						sliderToneInOptions.value -= Time.unscaledDeltaTime / 5f;
						if (sliderToneInOptions.value < 0f)
						{
							sliderToneInOptions.value = 0f;
						}
					}
					if (player1.GetButton("UI Right"))
					{
						sliderToneInOptions.value += Time.unscaledDeltaTime / 5f;
						if (sliderToneInOptions.value > 1f)
						{
							sliderToneInOptions.value = 1f;
						}
					}
					// On gamepads the stick adds to any held buttons in the same frame, scaled by
					// the axis value. At full tilt it matches the button rate, so buttons and
					// stick together move the slider twice as fast.
					if (inputInControl != EnumPlatform.PC)
					{
						if (player1.GetAxis("UI Stick Horz Full") != 0f)
						{
							sliderToneInOptions.value += player1.GetAxis("UI Stick Horz Full") * Time.unscaledDeltaTime / 5f;
							if (sliderToneInOptions.value < 0f)
							{
								sliderToneInOptions.value = 0f;
							}
							if (sliderToneInOptions.value > 1f)
							{
								sliderToneInOptions.value = 1f;
							}
						}
					}
					// Button Up flips the enemy variation toggle whichever row the arrow is on.
					if (player1.GetButtonDown("UI Button Up"))
					{
						toggleEnemyVariationInOptions.isOn = !toggleEnemyVariationInOptions.isOn;
					}
					// Accept flips the toggle for the arrow's row: 121 is forearms, 81 is head, 41
					// is eyes, and any other y is shading.
					if (player1.GetButtonDown("UI Accept"))
					{
						if (rectArrowCustomize.anchoredPosition.y == 121f)
						{
							toggleSkinColoredForearmsInOptions.isOn = !toggleSkinColoredForearmsInOptions.isOn;
						}
						else if (rectArrowCustomize.anchoredPosition.y == 81f)
						{
							toggleSkinColoredHeadInOptions.isOn = !toggleSkinColoredHeadInOptions.isOn;
						}
						else if (rectArrowCustomize.anchoredPosition.y == 41f)
						{
							toggleShowEyesInOptions.isOn = !toggleShowEyesInOptions.isOn;
						}
						else
						{
							toggleShowShadingInOptions.isOn = !toggleShowShadingInOptions.isOn;
						}
					}
					// These checks run before customizePanelClosed is set, so the flag is still
					// set on the frame the panel is closed.
					if (player1.GetButtonDown("UI Start") || player1.GetButtonDown("UI Button Right"))
					{
						OptionsCustomize(false);
					}
					// Set to true on every frame the panel is open and no text panel is showing.
					PlayGlobal.customizePanelClosed = true;
				}
				// The selection arrow is drawn only when a gamepad is in control.
				if (inputInControl == EnumPlatform.PC)
				{
					imageArrowCustomize.enabled = false;
				}
				else
				{
					imageArrowCustomize.enabled = true;
				}
			}
			else if (optionsPanel.activeSelf)
			{
				// All of this options navigation is read only for gamepads. For keyboard and mouse
				// it is skipped, and the highlight is hidden near the end of Update.
				if (inputInControl != EnumPlatform.PC)
				{
					// fieldEdited is raised when a slider edit ends further down and cleared here
					// at the start of the next gamepad frame. It therefore stays true only until
					// the following options update.
					if (optionSettings.fieldEdited)
					{
						optionSettings.fieldEdited = false;
					}
					// Left Bumper walks the tabs Graphics, System, Customize, Controls, Audio and
					// back to Graphics, and Right Bumper walks the reverse.
					if (player1.GetButtonDown("UI Bumper Left"))
					{
						if (PlayGlobal.optionsTab == EnumOptionsTab.Graphics)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.System;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Audio)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Graphics;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Controls)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Audio;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Customize)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Controls;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.System)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Customize;
						}
						// ChangeTab is called after every bumper press, whichever tab results.
						ChangeTab();
					}
					if (player1.GetButtonDown("UI Bumper Right"))
					{
						if (PlayGlobal.optionsTab == EnumOptionsTab.Graphics)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Audio;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Audio)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Controls;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Controls)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Customize;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.Customize)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.System;
						}
						else if (PlayGlobal.optionsTab == EnumOptionsTab.System)
						{
							PlayGlobal.optionsTab = EnumOptionsTab.Graphics;
						}
						ChangeTab();
					}
					// Direction moves are read only while no field is being edited. The else-if
					// chain takes one direction per frame, checked in the order Up, Down, Left,
					// Right.
					if (!optionSettings.editingField)
					{
						if (player1.GetButtonDown("UI Up"))
						{
							// Restarting the timer at its maximum starts the highlight's glide
							// toward the newly chosen field.
							optionSettings.selectorTimer = optionSettings.selectorTimerMax;
							// Up moves within a group and wraps: 1, 6, 5, 4, 2 cycle; 7 to 12
							// cycle; 13 to 17 cycle; 18 to 21 cycle. In 22 to 44, most fields step
							// to the previous number and 22 wraps to 44. Fields 0 and 45 stay, and
							// 3 and 33 have no entry.
							if (optionSettings.selectedField == 0)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 1)
							{
								optionSettings.selectedField = 6;
							}
							else if (optionSettings.selectedField == 2)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 4)
							{
								optionSettings.selectedField = 2;
							}
							else if (optionSettings.selectedField == 5)
							{
								optionSettings.selectedField = 4;
							}
							else if (optionSettings.selectedField == 6)
							{
								optionSettings.selectedField = 5;
							}
							else if (optionSettings.selectedField == 7)
							{
								optionSettings.selectedField = 12;
							}
							else if (optionSettings.selectedField == 8)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 9)
							{
								optionSettings.selectedField = 8;
							}
							else if (optionSettings.selectedField == 10)
							{
								optionSettings.selectedField = 9;
							}
							else if (optionSettings.selectedField == 11)
							{
								optionSettings.selectedField = 10;
							}
							else if (optionSettings.selectedField == 12)
							{
								optionSettings.selectedField = 11;
							}
							else if (optionSettings.selectedField == 13)
							{
								optionSettings.selectedField = 17;
							}
							else if (optionSettings.selectedField == 14)
							{
								optionSettings.selectedField = 13;
							}
							else if (optionSettings.selectedField == 15)
							{
								optionSettings.selectedField = 14;
							}
							else if (optionSettings.selectedField == 16)
							{
								optionSettings.selectedField = 15;
							}
							else if (optionSettings.selectedField == 17)
							{
								optionSettings.selectedField = 16;
							}
							else if (optionSettings.selectedField == 18)
							{
								optionSettings.selectedField = 21;
							}
							else if (optionSettings.selectedField == 19)
							{
								optionSettings.selectedField = 18;
							}
							else if (optionSettings.selectedField == 20)
							{
								optionSettings.selectedField = 19;
							}
							else if (optionSettings.selectedField == 21)
							{
								optionSettings.selectedField = 20;
							}
							else if (optionSettings.selectedField == 22)
							{
								optionSettings.selectedField = 44;
							}
							else if (optionSettings.selectedField == 23)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 24)
							{
								optionSettings.selectedField = 23;
							}
							else if (optionSettings.selectedField == 25)
							{
								optionSettings.selectedField = 24;
							}
							else if (optionSettings.selectedField == 26)
							{
								optionSettings.selectedField = 25;
							}
							else if (optionSettings.selectedField == 27)
							{
								optionSettings.selectedField = 26;
							}
							else if (optionSettings.selectedField == 28)
							{
								optionSettings.selectedField = 27;
							}
							else if (optionSettings.selectedField == 29)
							{
								optionSettings.selectedField = 28;
							}
							else if (optionSettings.selectedField == 30)
							{
								optionSettings.selectedField = 29;
							}
							else if (optionSettings.selectedField == 31)
							{
								optionSettings.selectedField = 30;
							}
							else if (optionSettings.selectedField == 32)
							{
								optionSettings.selectedField = 30;
							}
							else if (optionSettings.selectedField == 34)
							{
								optionSettings.selectedField = 32;
							}
							else if (optionSettings.selectedField == 35)
							{
								optionSettings.selectedField = 34;
							}
							else if (optionSettings.selectedField == 36)
							{
								optionSettings.selectedField = 35;
							}
							else if (optionSettings.selectedField == 37)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 38)
							{
								optionSettings.selectedField = 37;
							}
							else if (optionSettings.selectedField == 39)
							{
								optionSettings.selectedField = 38;
							}
							else if (optionSettings.selectedField == 40)
							{
								optionSettings.selectedField = 39;
							}
							else if (optionSettings.selectedField == 41)
							{
								optionSettings.selectedField = 40;
							}
							else if (optionSettings.selectedField == 42)
							{
								optionSettings.selectedField = 41;
							}
							else if (optionSettings.selectedField == 43)
							{
								optionSettings.selectedField = 42;
							}
							else if (optionSettings.selectedField == 44)
							{
								optionSettings.selectedField = 43;
							}
							else if (optionSettings.selectedField == 45)
							{
								optionSettings.selectedField = 45;
							}
							// The highlight's current rect is taken as the glide's start after the
							// index has changed. If the previous glide was unfinished, the new one
							// starts from where it stopped.
							originalOptionsPosition = optionsGamepadSelection.anchoredPosition;
							originalOptionsSize = optionsGamepadSelection.sizeDelta;
						}
						else if (player1.GetButtonDown("UI Down"))
						{
							optionSettings.selectorTimer = optionSettings.selectorTimerMax;
							// Down is the reverse walk of the same groups: 1, 2, 4, 5, 6 back to
							// 1; 7 through 12 back to 7; 13 through 17 back to 13; 18 through 21
							// back to 18; and 22 through 44, skipping 33, back to 22. Fields 0 and
							// 45 do not move.
							if (optionSettings.selectedField == 0)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 1)
							{
								optionSettings.selectedField = 2;
							}
							else if (optionSettings.selectedField == 2)
							{
								optionSettings.selectedField = 4;
							}
							else if (optionSettings.selectedField == 4)
							{
								optionSettings.selectedField = 5;
							}
							else if (optionSettings.selectedField == 5)
							{
								optionSettings.selectedField = 6;
							}
							else if (optionSettings.selectedField == 6)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 7)
							{
								optionSettings.selectedField = 8;
							}
							else if (optionSettings.selectedField == 8)
							{
								optionSettings.selectedField = 9;
							}
							else if (optionSettings.selectedField == 9)
							{
								optionSettings.selectedField = 10;
							}
							else if (optionSettings.selectedField == 10)
							{
								optionSettings.selectedField = 11;
							}
							else if (optionSettings.selectedField == 11)
							{
								optionSettings.selectedField = 12;
							}
							else if (optionSettings.selectedField == 12)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 13)
							{
								optionSettings.selectedField = 14;
							}
							else if (optionSettings.selectedField == 14)
							{
								optionSettings.selectedField = 15;
							}
							else if (optionSettings.selectedField == 15)
							{
								optionSettings.selectedField = 16;
							}
							else if (optionSettings.selectedField == 16)
							{
								optionSettings.selectedField = 17;
							}
							else if (optionSettings.selectedField == 17)
							{
								optionSettings.selectedField = 13;
							}
							else if (optionSettings.selectedField == 18)
							{
								optionSettings.selectedField = 19;
							}
							else if (optionSettings.selectedField == 19)
							{
								optionSettings.selectedField = 20;
							}
							else if (optionSettings.selectedField == 20)
							{
								optionSettings.selectedField = 21;
							}
							else if (optionSettings.selectedField == 21)
							{
								optionSettings.selectedField = 18;
							}
							else if (optionSettings.selectedField == 22)
							{
								optionSettings.selectedField = 23;
							}
							else if (optionSettings.selectedField == 23)
							{
								optionSettings.selectedField = 24;
							}
							else if (optionSettings.selectedField == 24)
							{
								optionSettings.selectedField = 25;
							}
							else if (optionSettings.selectedField == 25)
							{
								optionSettings.selectedField = 26;
							}
							else if (optionSettings.selectedField == 26)
							{
								optionSettings.selectedField = 27;
							}
							else if (optionSettings.selectedField == 27)
							{
								optionSettings.selectedField = 28;
							}
							else if (optionSettings.selectedField == 28)
							{
								optionSettings.selectedField = 29;
							}
							else if (optionSettings.selectedField == 29)
							{
								optionSettings.selectedField = 30;
							}
							else if (optionSettings.selectedField == 30)
							{
								optionSettings.selectedField = 31;
							}
							else if (optionSettings.selectedField == 31)
							{
								optionSettings.selectedField = 32;
							}
							else if (optionSettings.selectedField == 32)
							{
								optionSettings.selectedField = 34;
							}
							else if (optionSettings.selectedField == 34)
							{
								optionSettings.selectedField = 35;
							}
							else if (optionSettings.selectedField == 35)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 36)
							{
								optionSettings.selectedField = 37;
							}
							else if (optionSettings.selectedField == 37)
							{
								optionSettings.selectedField = 38;
							}
							else if (optionSettings.selectedField == 38)
							{
								optionSettings.selectedField = 39;
							}
							else if (optionSettings.selectedField == 39)
							{
								optionSettings.selectedField = 40;
							}
							else if (optionSettings.selectedField == 40)
							{
								optionSettings.selectedField = 41;
							}
							else if (optionSettings.selectedField == 41)
							{
								optionSettings.selectedField = 42;
							}
							else if (optionSettings.selectedField == 42)
							{
								optionSettings.selectedField = 43;
							}
							else if (optionSettings.selectedField == 43)
							{
								optionSettings.selectedField = 44;
							}
							else if (optionSettings.selectedField == 44)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 45)
							{
								optionSettings.selectedField = 45;
							}
							originalOptionsPosition = optionsGamepadSelection.anchoredPosition;
							originalOptionsSize = optionsGamepadSelection.sizeDelta;
						}
						else if (player1.GetButtonDown("UI Left"))
						{
							optionSettings.selectorTimer = optionSettings.selectorTimerMax;
							// Left and Right jump between columns. In the first group, 0, 1 to 6
							// and 7 to 12 form three columns that wrap: Left from 0 lands on 7,
							// from 1 to 6 on 0, and from 7 to 12 on 1. Fields 13 to 21 and 45 map
							// to themselves. Fields 22 to 34 land on 36, 36 to 44 land on 22, and
							// 35 lands on 37.
							if (optionSettings.selectedField == 0)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 1)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 2)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 4)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 5)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 6)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 7)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 8)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 9)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 10)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 11)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 12)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 13)
							{
								optionSettings.selectedField = 13;
							}
							else if (optionSettings.selectedField == 14)
							{
								optionSettings.selectedField = 14;
							}
							else if (optionSettings.selectedField == 15)
							{
								optionSettings.selectedField = 15;
							}
							else if (optionSettings.selectedField == 16)
							{
								optionSettings.selectedField = 16;
							}
							else if (optionSettings.selectedField == 17)
							{
								optionSettings.selectedField = 17;
							}
							else if (optionSettings.selectedField == 18)
							{
								optionSettings.selectedField = 18;
							}
							else if (optionSettings.selectedField == 19)
							{
								optionSettings.selectedField = 19;
							}
							else if (optionSettings.selectedField == 20)
							{
								optionSettings.selectedField = 20;
							}
							else if (optionSettings.selectedField == 21)
							{
								optionSettings.selectedField = 21;
							}
							else if (optionSettings.selectedField == 22)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 23)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 24)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 25)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 26)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 27)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 28)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 29)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 30)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 31)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 32)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 34)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 35)
							{
								optionSettings.selectedField = 37;
							}
							else if (optionSettings.selectedField == 36)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 37)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 38)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 39)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 40)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 41)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 42)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 43)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 44)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 45)
							{
								optionSettings.selectedField = 45;
							}
							originalOptionsPosition = optionsGamepadSelection.anchoredPosition;
							originalOptionsSize = optionsGamepadSelection.sizeDelta;
						}
						else if (player1.GetButtonDown("UI Right"))
						{
							optionSettings.selectorTimer = optionSettings.selectorTimerMax;
							// Right goes the other way: 0 goes to 1, 1 to 6 go to 7, and 7 to 12
							// go to 0. Fields 22 to 35 land on 36 and 36 to 44 land on 22, while
							// 13 to 21 and 45 stay. Landing spots are fixed, so going back does
							// not return to the row that was left.
							if (optionSettings.selectedField == 0)
							{
								optionSettings.selectedField = 1;
							}
							else if (optionSettings.selectedField == 1)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 2)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 4)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 5)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 6)
							{
								optionSettings.selectedField = 7;
							}
							else if (optionSettings.selectedField == 7)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 8)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 9)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 10)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 11)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 12)
							{
								optionSettings.selectedField = 0;
							}
							else if (optionSettings.selectedField == 13)
							{
								optionSettings.selectedField = 13;
							}
							else if (optionSettings.selectedField == 14)
							{
								optionSettings.selectedField = 14;
							}
							else if (optionSettings.selectedField == 15)
							{
								optionSettings.selectedField = 15;
							}
							else if (optionSettings.selectedField == 16)
							{
								optionSettings.selectedField = 16;
							}
							else if (optionSettings.selectedField == 17)
							{
								optionSettings.selectedField = 17;
							}
							else if (optionSettings.selectedField == 18)
							{
								optionSettings.selectedField = 18;
							}
							else if (optionSettings.selectedField == 19)
							{
								optionSettings.selectedField = 19;
							}
							else if (optionSettings.selectedField == 20)
							{
								optionSettings.selectedField = 20;
							}
							else if (optionSettings.selectedField == 21)
							{
								optionSettings.selectedField = 21;
							}
							else if (optionSettings.selectedField == 22)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 23)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 24)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 25)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 26)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 27)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 28)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 29)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 30)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 31)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 32)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 34)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 35)
							{
								optionSettings.selectedField = 36;
							}
							else if (optionSettings.selectedField == 36)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 37)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 38)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 39)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 40)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 41)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 42)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 43)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 44)
							{
								optionSettings.selectedField = 22;
							}
							else if (optionSettings.selectedField == 45)
							{
								optionSettings.selectedField = 45;
							}
							originalOptionsPosition = optionsGamepadSelection.anchoredPosition;
							originalOptionsSize = optionsGamepadSelection.sizeDelta;
						}
					}
					// This check of editingField forms an if/else with the edit-mode branch. So
					// the frame in which Accept starts an edit does not also run the edit handling
					// and close it again at once.
					if (!optionSettings.editingField)
					{
						// On the Customize tab Left and Right also drive the tone slider.
						// Navigation maps Left and Right on fields 18 to 21 to the same field, so
						// there those presses only change the tone.
						if (PlayGlobal.optionsTab == EnumOptionsTab.Customize)
						{
							if (player1.GetButton("UI Left"))
							{
								sliderToneInOptions.value -= Time.unscaledDeltaTime / 5f;
								if (sliderToneInOptions.value < 0f)
								{
									sliderToneInOptions.value = 0f;
								}
							}
							if (player1.GetButton("UI Right"))
							{
								sliderToneInOptions.value += Time.unscaledDeltaTime / 5f;
								if (sliderToneInOptions.value > 1f)
								{
									sliderToneInOptions.value = 1f;
								}
							}
							// The stick adds its scaled value here too, on top of held buttons.
							// This is reached only on gamepads, because the whole block sits
							// inside the non-PC check.
							if (player1.GetAxis("UI Stick Horz Full") != 0f)
							{
								sliderToneInOptions.value += player1.GetAxis("UI Stick Horz Full") * Time.unscaledDeltaTime / 5f;
								if (sliderToneInOptions.value < 0f)
								{
									sliderToneInOptions.value = 0f;
								}
								if (sliderToneInOptions.value > 1f)
								{
									sliderToneInOptions.value = 1f;
								}
							}
							// Same enemy variation shortcut as on the customize panel.
							if (player1.GetButtonDown("UI Button Up"))
							{
								toggleEnemyVariationInOptions.isOn = !toggleEnemyVariationInOptions.isOn;
							}
						}
						// Accept acts on the selected field only while no text panel is active.
						// The checks are separate ifs, but each compares with a different number,
						// so at most one fires.
						if (!textPanel.active && player1.GetButtonDown("UI Accept"))
						{
							if (optionSettings.selectedField == 0)
							{
								// Field 0 enters resize mode through OptionsResizeScreen.
								OptionsResizeScreen();
							}
							// Fields 13, 14, 15 and 35 are sliders. Accept puts them in edit mode
							// instead of toggling, and the highlight's pulse animation restarts
							// from its first frame.
							if (optionSettings.selectedField == 13)
							{
								optionSettings.editingField = true;
								animatorGamepadSelection.Play("pulse", 0, 0f);
							}
							if (optionSettings.selectedField == 14)
							{
								optionSettings.editingField = true;
								animatorGamepadSelection.Play("pulse", 0, 0f);
							}
							if (optionSettings.selectedField == 15)
							{
								optionSettings.editingField = true;
								animatorGamepadSelection.Play("pulse", 0, 0f);
							}
							if (optionSettings.selectedField == 35)
							{
								optionSettings.editingField = true;
								animatorGamepadSelection.Play("pulse", 0, 0f);
							}
							// Most toggle fields flip on each press. A field with no entry here,
							// such as 3, 33 or 45, only produces the click sound.
							if (optionSettings.selectedField == 1)
							{
								toggleDisplayWindowed.isOn = !toggleDisplayWindowed.isOn;
							}
							if (optionSettings.selectedField == 2)
							{
								toggleDisplayFullScreen.isOn = !toggleDisplayFullScreen.isOn;
							}
							if (optionSettings.selectedField == 4)
							{
								toggleQualityHigh.isOn = !toggleQualityHigh.isOn;
							}
							if (optionSettings.selectedField == 5)
							{
								toggleQualityMedium.isOn = !toggleQualityMedium.isOn;
							}
							if (optionSettings.selectedField == 6)
							{
								toggleQualityLow.isOn = !toggleQualityLow.isOn;
							}
							if (optionSettings.selectedField == 7)
							{
								toggleRez1.isOn = !toggleRez1.isOn;
							}
							if (optionSettings.selectedField == 8)
							{
								toggleRez2.isOn = !toggleRez2.isOn;
							}
							if (optionSettings.selectedField == 9)
							{
								toggleRez3.isOn = !toggleRez3.isOn;
							}
							if (optionSettings.selectedField == 10)
							{
								toggleRez4.isOn = !toggleRez4.isOn;
							}
							if (optionSettings.selectedField == 11)
							{
								toggleRez5.isOn = !toggleRez5.isOn;
							}
							if (optionSettings.selectedField == 12)
							{
								toggleRez6.isOn = !toggleRez6.isOn;
							}
							if (optionSettings.selectedField == 16)
							{
								toggleFocusAudio.isOn = !toggleFocusAudio.isOn;
							}
							if (optionSettings.selectedField == 17)
							{
								toggleMuteVoice.isOn = !toggleMuteVoice.isOn;
							}
							if (optionSettings.selectedField == 18)
							{
								toggleSkinColoredForearmsInOptions.isOn = !toggleSkinColoredForearmsInOptions.isOn;
							}
							if (optionSettings.selectedField == 19)
							{
								toggleSkinColoredHeadInOptions.isOn = !toggleSkinColoredHeadInOptions.isOn;
							}
							if (optionSettings.selectedField == 20)
							{
								toggleShowEyesInOptions.isOn = !toggleShowEyesInOptions.isOn;
							}
							if (optionSettings.selectedField == 21)
							{
								toggleShowShadingInOptions.isOn = !toggleShowShadingInOptions.isOn;
							}
							if (optionSettings.selectedField == 22)
							{
								toggleCursorFade.isOn = !toggleCursorFade.isOn;
							}
							if (optionSettings.selectedField == 23)
							{
								toggleCursorHighlight.isOn = !toggleCursorHighlight.isOn;
							}
							if (optionSettings.selectedField == 24)
							{
								toggleTips.isOn = !toggleTips.isOn;
							}
							if (optionSettings.selectedField == 25)
							{
								toggleBlood.isOn = !toggleBlood.isOn;
							}
							if (optionSettings.selectedField == 26)
							{
								toggleSlowTime.isOn = !toggleSlowTime.isOn;
							}
							if (optionSettings.selectedField == 27)
							{
								toggleCameraShake.isOn = !toggleCameraShake.isOn;
							}
							if (optionSettings.selectedField == 28)
							{
								toggleSkills.isOn = !toggleSkills.isOn;
							}
							if (optionSettings.selectedField == 29)
							{
								toggleMisses.isOn = !toggleMisses.isOn;
							}
							if (optionSettings.selectedField == 30)
							{
								toggleSpeed.isOn = !toggleSpeed.isOn;
							}
							if (optionSettings.selectedField == 31)
							{
								toggleScores.isOn = !toggleScores.isOn;
							}
							if (optionSettings.selectedField == 32)
							{
								toggleAllUI.isOn = !toggleAllUI.isOn;
							}
							if (optionSettings.selectedField == 34)
							{
								toggleGamepadDiscovery.isOn = !toggleGamepadDiscovery.isOn;
							}
							if (optionSettings.selectedField == 36)
							{
								// Fields 36 to 39 set their toggle on instead of flipping it, so
								// pressing Accept on the frame-rate option already chosen leaves
								// it chosen.
								toggleUnlockFrameRate.isOn = true;
							}
							if (optionSettings.selectedField == 37)
							{
								toggleFrameLock60.isOn = true;
							}
							if (optionSettings.selectedField == 38)
							{
								toggleFrameLock120.isOn = true;
							}
							if (optionSettings.selectedField == 39)
							{
								toggleFrameLock240.isOn = true;
							}
							if (optionSettings.selectedField == 40)
							{
								toggleRunInBackground.isOn = !toggleRunInBackground.isOn;
							}
							if (optionSettings.selectedField == 41)
							{
								toggleHideSigns.isOn = !toggleHideSigns.isOn;
							}
							if (optionSettings.selectedField == 42)
							{
								toggleEasyStruggles.isOn = !toggleEasyStruggles.isOn;
							}
							if (optionSettings.selectedField == 43)
							{
								toggleBrawlerExpertMode.isOn = !toggleBrawlerExpertMode.isOn;
							}
							if (optionSettings.selectedField == 44)
							{
								toggleHideBlindIcons.isOn = !toggleHideBlindIcons.isOn;
							}
							// The click plays for every accepted press, whichever field is
							// selected.
							AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
						}
					}
					else
					{
						// In edit mode only the field that entered it responds. Accept or Button
						// Right leaves edit mode, raises fieldEdited for the next frame's reset,
						// returns the highlight to its idle animation and clicks.
						if (optionSettings.selectedField == 13)
						{
							if (player1.GetButtonDown("UI Accept") || player1.GetButtonDown("UI Button Right"))
							{
								optionSettings.fieldEdited = true;
								optionSettings.editingField = false;
								animatorGamepadSelection.Play("idle", 0, 0f);
								AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
							}
							// The volume sliders move 0.1 per press, not per held second, so going
							// from 0 to 1 takes ten presses. Unity's Slider clamps the value to
							// its own minimum and maximum.
							if (player1.GetButtonDown("UI Left"))
							{
								sliderMaster.value -= 0.1f;
							}
							else if (player1.GetButtonDown("UI Right"))
							{
								sliderMaster.value += 0.1f;
							}
						}
						if (optionSettings.selectedField == 14)
						{
							if (player1.GetButtonDown("UI Accept") || player1.GetButtonDown("UI Button Right"))
							{
								optionSettings.fieldEdited = true;
								optionSettings.editingField = false;
								animatorGamepadSelection.Play("idle", 0, 0f);
								AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
							}
							if (player1.GetButtonDown("UI Left"))
							{
								sliderMusic.value -= 0.1f;
							}
							else if (player1.GetButtonDown("UI Right"))
							{
								sliderMusic.value += 0.1f;
							}
						}
						if (optionSettings.selectedField == 15)
						{
							if (player1.GetButtonDown("UI Accept") || player1.GetButtonDown("UI Button Right"))
							{
								optionSettings.fieldEdited = true;
								optionSettings.editingField = false;
								animatorGamepadSelection.Play("idle", 0, 0f);
								AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
							}
							if (player1.GetButtonDown("UI Left"))
							{
								sliderFX.value -= 0.1f;
							}
							else if (player1.GetButtonDown("UI Right"))
							{
								sliderFX.value += 0.1f;
							}
						}
						if (optionSettings.selectedField == 35)
						{
							if (player1.GetButtonDown("UI Accept") || player1.GetButtonDown("UI Button Right"))
							{
								optionSettings.fieldEdited = true;
								optionSettings.editingField = false;
								animatorGamepadSelection.Play("idle", 0, 0f);
								AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
							}
							if (player1.GetButtonDown("UI Left"))
							{
								// The cursor slider steps by whole units of 1 per press, unlike
								// the 0.1 steps of the volume sliders.
								sliderCursor.value -= 1f;
							}
							else if (player1.GetButtonDown("UI Right"))
							{
								sliderCursor.value += 1f;
							}
						}
					}
					// On the Controls tab Button Up opens or closes the alternate controls view.
					// The else-if keeps one press from opening it and closing it in the same
					// frame.
					if (PlayGlobal.optionsTab == EnumOptionsTab.Controls)
					{
						if (optionsAlternateControls.activeSelf && player1.GetButtonDown("UI Button Up"))
						{
							OptionsAlternateControlsClose();
						}
						else if (!optionsAlternateControls.activeSelf && player1.GetButtonDown("UI Button Up"))
						{
							OptionsAlternateControls();
						}
					}
					// The timer drains ten times faster than real time. For example, with a
					// maximum of 1 a glide lasts 0.1 seconds. It may end slightly below zero, and
					// Vector2.Lerp clamps that to 0.
					if (optionSettings.selectorTimer > 0f)
					{
						optionSettings.selectorTimer -= Time.unscaledDeltaTime * 10f;
					}
					// t is 1 just after a move, which places the highlight at the recorded start,
					// and falls to 0, which places it at the entry for selectedField.
					// optionsPosition and optionsSize need an entry for every index navigation can
					// reach, up to 45.
					optionsGamepadSelection.anchoredPosition = Vector2.Lerp(optionsPosition[optionSettings.selectedField], originalOptionsPosition, optionSettings.selectorTimer / optionSettings.selectorTimerMax);
					optionsGamepadSelection.sizeDelta = Vector2.Lerp(optionsSize[optionSettings.selectedField], originalOptionsSize, optionSettings.selectorTimer / optionSettings.selectorTimerMax);
					// Back quits through ButtonQuit unless conferenceMode is set.
					if (player1.GetButtonDown("UI Back") && !conferenceMode)
					{
						ButtonQuit();
					}
				}
				// Glyph sets follow the two detected devices. With keyboard and mouse in control,
				// player 1's keyboard icon sits at x -100, and player 2 shows the icon for
				// whatever device it was detected as.
				if (inputInControl == EnumPlatform.PC)
				{
					player1Keyboard.SetActive(true);
					rectPlayer1Keyboard.anchoredPosition = new Vector2(-100f, 18f);
					player1Xbox.SetActive(false);
					player1Ps4.SetActive(false);
					player1Switch.SetActive(false);
					if (inputCoopPlayer2 == EnumPlatform.PC)
					{
						player2Keyboard.SetActive(true);
						gameobjectTurnOnGamepad.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.PS4)
					{
						player2Keyboard.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(true);
						player2Switch.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.Switch)
					{
						player2Keyboard.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(true);
					}
					else
					{
						player2Keyboard.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
						player2Xbox.SetActive(true);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
					}
					otherButtonsKeyboard.SetActive(true);
					otherButtonsXbox.SetActive(false);
					otherButtonsPs4.SetActive(false);
					otherButtonsSwitch.SetActive(false);
				}
				else if (inputInControl == EnumPlatform.PS4)
				{
					player1Xbox.SetActive(false);
					player1Ps4.SetActive(true);
					player1Switch.SetActive(false);
					// When player 1 uses a gamepad and player 2 has no joystick, Standalone shows
					// player 1's keyboard icon moved to x 290. Every other platform hides both
					// keyboard icons and shows the turn-on-gamepad prompt instead.
					if (inputCoopPlayer2 == EnumPlatform.PC)
					{
						if (PlayGlobal.platform != EnumPlatform.Standalone)
						{
							player1Keyboard.SetActive(false);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(true);
						}
						else
						{
							player1Keyboard.SetActive(true);
							rectPlayer1Keyboard.anchoredPosition = new Vector2(290f, 18f);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(false);
						}
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.PS4)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(true);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.Switch)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(true);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(true);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					// The shared button glyphs always match player 1's device, whatever player 2
					// uses.
					otherButtonsKeyboard.SetActive(false);
					otherButtonsXbox.SetActive(false);
					otherButtonsPs4.SetActive(true);
					otherButtonsSwitch.SetActive(false);
				}
				else if (inputInControl == EnumPlatform.Switch)
				{
					player1Xbox.SetActive(false);
					player1Ps4.SetActive(false);
					player1Switch.SetActive(true);
					if (inputCoopPlayer2 == EnumPlatform.PC)
					{
						if (PlayGlobal.platform != EnumPlatform.Standalone)
						{
							player1Keyboard.SetActive(false);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(true);
						}
						else
						{
							player1Keyboard.SetActive(true);
							rectPlayer1Keyboard.anchoredPosition = new Vector2(290f, 18f);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(false);
						}
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.PS4)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(true);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.Switch)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(true);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(true);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					otherButtonsKeyboard.SetActive(false);
					otherButtonsXbox.SetActive(false);
					otherButtonsPs4.SetActive(false);
					otherButtonsSwitch.SetActive(true);
				}
				else
				{
					// Any device kind other than PC, PS4 and Switch falls into this branch and
					// uses the Xbox glyphs.
					player1Xbox.SetActive(true);
					player1Ps4.SetActive(false);
					player1Switch.SetActive(false);
					if (inputCoopPlayer2 == EnumPlatform.PC)
					{
						if (PlayGlobal.platform != EnumPlatform.Standalone)
						{
							player1Keyboard.SetActive(false);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(true);
						}
						else
						{
							player1Keyboard.SetActive(true);
							rectPlayer1Keyboard.anchoredPosition = new Vector2(290f, 18f);
							player2Keyboard.SetActive(false);
							gameobjectTurnOnGamepad.SetActive(false);
						}
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.PS4)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(true);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else if (inputCoopPlayer2 == EnumPlatform.Switch)
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(false);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(true);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					else
					{
						player1Keyboard.SetActive(false);
						player2Keyboard.SetActive(false);
						player2Xbox.SetActive(true);
						player2Ps4.SetActive(false);
						player2Switch.SetActive(false);
						gameobjectTurnOnGamepad.SetActive(false);
					}
					otherButtonsKeyboard.SetActive(false);
					otherButtonsXbox.SetActive(true);
					otherButtonsPs4.SetActive(false);
					otherButtonsSwitch.SetActive(false);
				}
				// Each label adds the name of the player's first joystick in lower case. With no
				// joystick it shows only the player number.
				if (player1.controllers.Joysticks.Count == 0)
				{
					textPlayer1.text = "player 1";
				}
				else
				{
					// Indexing is reached only when the list has at least one entry, because of
					// the count check above.
					textPlayer1.text = "player 1 " + player1.controllers.Joysticks[0].name.ToLower();
				}
				if (player2.controllers.Joysticks.Count == 0)
				{
					textPlayer2.text = "player 2";
				}
				else
				{
					textPlayer2.text = "player 2 " + player2.controllers.Joysticks[0].name.ToLower();
				}
				// With keyboard and mouse, Cancel calls Options with the Graphics tab and sets
				// dontEscape.
				if (inputInControl == EnumPlatform.PC && player1.GetButtonDown("UI Cancel"))
				{
					Options(EnumOptionsTab.Graphics);
					dontEscape = true;
				}
				// Tab arrows are hidden for keyboard and mouse, where the bumper tab switching
				// above is not read.
				if (inputInControl == EnumPlatform.PC)
				{
					tabLeft.SetActive(false);
					tabRight.SetActive(false);
				}
				else
				{
					tabLeft.SetActive(true);
					tabRight.SetActive(true);
				}
			}
			// Player 1 device detection runs every frame outside resize mode, even with no panel
			// open. Keyboard and mouse win when there is no joystick or discovery is off.
			// Otherwise the first joystick's name is matched case-sensitively against Sony, then
			// Pro Controller, and any other joystick counts as Xbox1.
			if (player1.controllers.Joysticks.Count == 0 || !optionSettings.gamepadDiscovery)
			{
				// Work happens only when the device kind changes, so the notice and the mouse map
				// switch happen once per change, not every frame.
				if (inputInControl != EnumPlatform.PC)
				{
					inputInControl = EnumPlatform.PC;
					List<string> linesToSet = new List<string>
					{
						"text panel/keyboard and mouse is in control"
					};
					List<string> argumentsForTranslation = new List<string>
					{
						string.Empty
					};
					// Posts a text panel under the control key, with the keyboard-and-mouse line
					// and a single empty argument.
					CreateTextPanel(linesToSet, "control", 2f, string.Empty, string.Empty, false, true, false, argumentsForTranslation, null);
					// The mouse maps belong to player 1 while keyboard and mouse are in control.
					// They move to player 2 whenever player 1 switches to any gamepad.
					player1.controllers.maps.SetMapsEnabled(true, ControllerType.Mouse, 0);
					player2.controllers.maps.SetMapsEnabled(false, ControllerType.Mouse, 0);
				}
			}
			else if (player1.controllers.Joysticks.Count > 0 && player1.controllers.Joysticks[0].name.Contains("Sony"))
			{
				if (inputInControl != EnumPlatform.PS4)
				{
					inputInControl = EnumPlatform.PS4;
					List<string> argumentsForTranslation = new List<string>
					{
						"text panel/is in control"
					};
					List<string> linesToSet = new List<string>
					{
						player1.controllers.Joysticks[0].name + " "
					};
					// In every gamepad branch, the first list passed holds the is-in-control key
					// and the last holds the joystick name plus a trailing space, whatever the
					// local variables are called.
					CreateTextPanel(argumentsForTranslation, "control", 2f, string.Empty, string.Empty, false, true, false, linesToSet, null);
					player1.controllers.maps.SetMapsEnabled(false, ControllerType.Mouse, 0);
					player2.controllers.maps.SetMapsEnabled(true, ControllerType.Mouse, 0);
				}
			}
			else if (player1.controllers.Joysticks.Count > 0 && player1.controllers.Joysticks[0].name.Contains("Pro Controller"))
			{
				if (inputInControl != EnumPlatform.Switch)
				{
					inputInControl = EnumPlatform.Switch;
					List<string> linesToSet = new List<string>
					{
						"text panel/is in control"
					};
					List<string> argumentsForTranslation = new List<string>
					{
						player1.controllers.Joysticks[0].name + " "
					};
					CreateTextPanel(linesToSet, "control", 2f, string.Empty, string.Empty, false, true, false, argumentsForTranslation, null);
					player1.controllers.maps.SetMapsEnabled(false, ControllerType.Mouse, 0);
					player2.controllers.maps.SetMapsEnabled(true, ControllerType.Mouse, 0);
				}
			}
			else if (player1.controllers.Joysticks.Count > 0 && inputInControl != EnumPlatform.Xbox1)
			{
				// The change test sits in the condition here rather than in a nested if, which has
				// the same effect as the inner checks above.
				inputInControl = EnumPlatform.Xbox1;
				List<string> argumentsForTranslation = new List<string>
				{
					"text panel/is in control"
				};
				List<string> linesToSet = new List<string>
				{
					player1.controllers.Joysticks[0].name + " "
				};
				CreateTextPanel(argumentsForTranslation, "control", 2f, string.Empty, string.Empty, false, true, false, linesToSet, null);
				player1.controllers.maps.SetMapsEnabled(false, ControllerType.Mouse, 0);
				player2.controllers.maps.SetMapsEnabled(true, ControllerType.Mouse, 0);
			}
			// Player 2 follows the same name rules but ignores the gamepad discovery setting,
			// posts no notice and changes no mouse maps.
			if (player2.controllers.Joysticks.Count == 0)
			{
				if (inputCoopPlayer2 != EnumPlatform.PC)
				{
					inputCoopPlayer2 = EnumPlatform.PC;
				}
			}
			else if (player2.controllers.Joysticks.Count > 0 && player2.controllers.Joysticks[0].name.Contains("Sony"))
			{
				if (inputCoopPlayer2 != EnumPlatform.PS4)
				{
					inputCoopPlayer2 = EnumPlatform.PS4;
				}
			}
			else if (player2.controllers.Joysticks.Count > 0 && player2.controllers.Joysticks[0].name.Contains("Pro Controller"))
			{
				if (inputCoopPlayer2 != EnumPlatform.Switch)
				{
					inputCoopPlayer2 = EnumPlatform.Switch;
				}
			}
			else if (player2.controllers.Joysticks.Count > 0 && inputCoopPlayer2 != EnumPlatform.Xbox1)
			{
				inputCoopPlayer2 = EnumPlatform.Xbox1;
			}
			// The cursor is hidden for gamepads and always shown outside the play scene; inside
			// the play scene it fades out after the mouse stays idle.
			if (inputInControl != EnumPlatform.PC)
			{
				Cursor.visible = false;
			}
			else if (!isPlayScene)
			{
				Cursor.visible = true;
			}
			else
			{
				// In the play scene the cursor hides once the mouse has stayed still long enough
				// for mouseFadeTimer to drop below zero. The countdown uses scaled Time.deltaTime,
				// so it advances only while game time runs.
				if (Input.mousePosition == oldMousePosition)
				{
					if (mouseFadeTimer > 0f)
					{
						mouseFadeTimer -= Time.deltaTime;
					}
					if (mouseFadeTimer < 0f)
					{
						Cursor.visible = false;
					}
				}
				else
				{
					// Any movement restarts the 5 second countdown and shows the cursor again.
					mouseFadeTimer = 5f;
					Cursor.visible = true;
				}
				// The reference position is refreshed only every second frame, so each comparison
				// is against a position from one or two frames back.
				if (checkMousePosition)
				{
					checkMousePosition = false;
					oldMousePosition = Input.mousePosition;
				}
				else
				{
					checkMousePosition = true;
				}
			}
			// A pause glyph set is swapped in only when the one for the current device is not
			// already active. So the SetActive calls happen on a device change, not every frame.
			if (control.pausePanel.activeSelf)
			{
				if (control.inputInControl == EnumPlatform.PC && !control.pausePC.activeSelf)
				{
					control.pausePC.SetActive(true);
					control.pauseXbox.SetActive(false);
					control.pausePS4.SetActive(false);
					control.pauseSwitch.SetActive(false);
				}
				else if (control.inputInControl == EnumPlatform.PS4 && !control.pausePS4.activeSelf)
				{
					control.pausePC.SetActive(false);
					control.pauseXbox.SetActive(false);
					control.pausePS4.SetActive(true);
					control.pauseSwitch.SetActive(false);
				}
				else if (control.inputInControl == EnumPlatform.Switch && !control.pauseSwitch.activeSelf)
				{
					control.pausePC.SetActive(false);
					control.pauseXbox.SetActive(false);
					control.pausePS4.SetActive(false);
					control.pauseSwitch.SetActive(true);
				}
				else if (control.inputInControl == EnumPlatform.Xbox1 && !control.pauseXbox.activeSelf)
				{
					control.pausePC.SetActive(false);
					control.pauseXbox.SetActive(true);
					control.pausePS4.SetActive(false);
					control.pauseSwitch.SetActive(false);
				}
			}
			// unpause counts down in unscaled time because the game may be paused, and
			// PlayGlobal.paused clears on the frame the counter goes below zero. For example, 0.25
			// clears it about a quarter second later.
			if (unpause > 0f)
			{
				unpause -= Time.unscaledDeltaTime;
				if (unpause < 0f)
				{
					PlayGlobal.paused = false;
				}
			}
			// While a scene change is in progress, paused is forced off every frame, overriding
			// any pause in place.
			if (changingScene)
			{
				PlayGlobal.paused = false;
			}
			// The gamepad highlight shows only when a gamepad is in control. This runs after
			// detection, so a device change in this frame shows at once.
			if (optionsPanel.activeSelf)
			{
				if (inputInControl == EnumPlatform.PC)
				{
					optionsGamepadSelection.gameObject.SetActive(false);
				}
				else
				{
					optionsGamepadSelection.gameObject.SetActive(true);
				}
			}
			// Called last on every frame outside resize mode, after all the panel and device state
			// above has been updated.
			PanelButtonPressed();
		}
	}
}
