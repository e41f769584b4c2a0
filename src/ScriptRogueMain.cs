/*
 * Drives a 30-column by 3-row rogue-style map. It builds the tile UI, generates or restores a grid
 * of levels, barriers and heal pickups in PlayerSave, and moves a marker between tiles in response
 * to input or tile clicks. There are two independent maps, normal and blind, selected by
 * PlayerSave.rogueInNormalMode, and each keeps its own life, position, beaten, barrier, heal,
 * image and level arrays. Data is generated inside UpdateTiles and SetStartingData while the
 * current mode's map-exists flag is false; UpdateGrid then sets that flag and redraws from the
 * saved arrays. The move coroutines check barriers and lock state, animate the step, then persist
 * the new position through UpdateData and refresh reachability with Fade. ButtonPlay hands the
 * chosen level to GameControl, and on return Start animates any pending heal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake publishes the live instance in the static SRM field. Grid coordinates everywhere are
/// [column, row], with columns 0..29 and row 0 at the top of the screen.
/// </summary>
public class ScriptRogueMain : MonoBehaviour
{
	/// <summary>
	/// Registers the instance and wires the arrow button to the same quit confirmation that Escape
	/// opens from Update. FindGameObjectWithTag returns a single object, so only that one button
	/// receives the listener.
	/// </summary>
	private void Awake()
	{
		ScriptRogueMain.SRM = this;
		GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.ButtonEscape();
		});
	}

	/// <summary>
	/// Builds and lays out all 90 tiles, restores or generates the current mode's map, saves,
	/// starts music, and plays any pending heal. The order matters. Tiles must exist before
	/// UpdateGrid, which writes map data and reads tile lock images. SetStartingData must set
	/// playerPosition before the heal start point is read from the player's tile.
	/// </summary>
	private void Start()
	{
		// A life of 0 in the current mode ends the run. The map is marked missing and life is
		// refilled to 10, so the UpdateGrid call below generates a fresh grid instead of restoring
		// the old one.
		if ((PlayerSave.rogueInNormalMode && PlayerSave.rogueLifeNormal == 0) || (!PlayerSave.rogueInNormalMode && PlayerSave.rogueLifeBlind == 0))
		{
			if (PlayerSave.rogueInNormalMode)
			{
				PlayerSave.rogueNormalMapExists = false;
				PlayerSave.rogueLifeNormal = 10;
			}
			else
			{
				PlayerSave.rogueBlindMapExists = false;
				PlayerSave.rogueLifeBlind = 10;
			}
		}
		// Tile spacing in panel units: with scaleFactor 1, each tile is 160 wide and 160 tall.
		this.tileSize = 160f * this.scaleFactor;
		// i walks columns 0..29 and j runs from 2 down to 0, so the stored row index 2 - j goes 0,
		// 1, 2 in order.
		for (int i = 0; i < 30; i++)
		{
			for (int j = 2; j > -1; j--)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.prefabRogueTile, Vector3.zero, Quaternion.identity);
				gameObject.transform.SetParent(this.rectTilePanel, false);
				// Names read "Tile column row"; for example, "Tile 4 2" is the bottom tile of
				// column 4.
				gameObject.name = string.Concat(new object[]
				{
					"Tile ",
					i,
					" ",
					2 - j
				});
				this.rogueTileGrid[i, 2 - j] = new ScriptRogueMain.RogueTileGrid(gameObject, gameObject.GetComponent<ScriptRogueTile>());
				this.rogueTileGrid[i, 2 - j].script.rectTransform.localScale = new Vector3(this.scaleFactor, this.scaleFactor, 1f);
				// x is the panel's left edge plus half a tile plus one tile per column. y is j *
				// tileSize - tileSize, so with tileSize 160, row 0 (j = 2) sits at +160, row 1 at
				// 0 and row 2 at -160.
				this.rogueTileGrid[i, 2 - j].script.rectTransform.anchoredPosition = new Vector2(-this.rectTilePanel.sizeDelta.x / 2f + this.tileSize / 2f + (float)i * this.tileSize, (float)j * this.tileSize - this.tileSize);
				// The tile keeps its own [column, row] so that TileClicked can compare it directly
				// with playerPosition.
				this.rogueTileGrid[i, 2 - j].script.position = new Vector2((float)i, (float)(2 - j));
				// Tiles start fully faded with an opaque black shadow; Fade later lowers
				// targetFade around the player.
				this.rogueTileGrid[i, 2 - j].script.fade = 1f;
				this.rogueTileGrid[i, 2 - j].script.targetFade = 1f;
				this.rogueTileGrid[i, 2 - j].script.imageShadow.color = new Color(0f, 0f, 0f, 1f);
			}
		}
		// First pass of UpdateTiles. Its y argument is flipped (y = 2 means row 0), which matches
		// the 2 - y indexing inside it.
		for (int k = 0; k < 30; k++)
		{
			for (int l = 2; l > -1; l--)
			{
				this.UpdateTiles(k, l);
			}
		}
		// Moves the marker to the end of its parent's child list, so it is drawn after its earlier
		// siblings.
		this.rectMarker.SetAsLastSibling();
		// Runs UpdateTiles over every tile again, then SetStartingData, then marks the map as
		// existing, redraws and saves. The SetStartingData, FixGrid and Fade calls that follow
		// repeat this work now that the map exists.
		this.UpdateGrid(false);
		this.SetStartingData();
		this.FixGrid();
		this.Fade();
		GameControl.control.Save();
		AudioManager.audioManager.Play("music rogue", 1f, false, false, 0, 0f);
		// The voice line plays only on the first entry into this mode, tracked by a saved flag
		// that is set here.
		if (!PlayerSave.firstEnterRogueMode)
		{
			PlayerSave.firstEnterRogueMode = true;
			AudioManager.audioManager.Play("voice 62", 1f, false, false, -1, 0f);
		}
		// A heal is pending from the level just played, because ButtonPlay stored the tile's heal
		// value in rogueHealAmount. It is cleared right after the coroutine starts, so a later
		// load of the scene does not replay it.
		if (PlayGlobal.rogueHealConfirmed && PlayGlobal.rogueHealAmount > 0)
		{
			RectTransform component = this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y].actor.GetComponent<RectTransform>();
			RectTransform component2 = this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y].script.imageHeal.GetComponent<RectTransform>();
			// TransformPoint converts the heal icon's anchored position, treated as local to the
			// tile actor, into the world point where the boost sprite spawns.
			this.healStart = component.TransformPoint(component2.anchoredPosition);
			base.StartCoroutine("LifeBoost", PlayGlobal.rogueHealAmount);
			PlayGlobal.rogueHealAmount = 0;
			this.gameobjectParticleHeart.SetActive(true);
		}
		PlayGlobal.playingCombatMusic = false;
		// Applies the mode-dependent labels, life slider and background colour before the scene is
		// flagged as prepared.
		this.SetBackgroundAndButtons();
		GameControl.control.scenePrepared = true;
	}

	/// <summary>
	/// Polls input every frame unless the screen is being resized. Movement input is read only when
	/// no step is animating and neither the options panel nor a text panel is open. The else-if
	/// chain handles at most one action per frame.
	/// </summary>
	private void Update()
	{
		if (!GameControl.control.optionSettings.resizingScreen)
		{
			// Skips a single frame after the customize panel closes and clears the flag, so that
			// frame's input is not read here.
			if (PlayGlobal.customizePanelClosed)
			{
				PlayGlobal.customizePanelClosed = false;
			}
			else
			{
				if (!this.moving && !GameControl.control.optionsPanel.activeSelf && !GameControl.control.textPanel.active)
				{
					// Up passes +tileSize and Down passes -tileSize. MoveVertical reads the sign
					// as the direction, and negative means toward a higher row index, which is
					// lower on the screen.
					if (GameControl.control.player1.GetButtonDown("UI Up"))
					{
						base.StartCoroutine("MoveVertical", this.tileSize);
					}
					else if (GameControl.control.player1.GetButtonDown("UI Down"))
					{
						base.StartCoroutine("MoveVertical", -this.tileSize);
					}
					else if (GameControl.control.player1.GetButtonDown("UI Left"))
					{
						// Left passes +tileSize and Right passes -tileSize. MoveHorizontal
						// subtracts the amount from the marker's x and adds it to the panel's x,
						// so the panel scrolls opposite to the marker.
						base.StartCoroutine("MoveHorizontal", this.tileSize);
					}
					else if (GameControl.control.player1.GetButtonDown("UI Right"))
					{
						base.StartCoroutine("MoveHorizontal", -this.tileSize);
					}
					else if (GameControl.control.player1.GetButtonDown("UI Button Left"))
					{
						// Opens the same "reset grid" confirmation as ButtonReset, but without the
						// click sound.
						GameControl.control.CreateTextPanel(new List<string>
						{
							"text panel/reset grid?"
						}, "reset grid", 0f, "no", "yes", false, true, false, null, null);
					}
					else if (GameControl.control.player1.GetButtonDown("UI Button Up"))
					{
						this.ButtonNormalBlind();
					}
					else if (GameControl.control.player1.GetButtonDown("UI Accept"))
					{
						this.ButtonPlay();
					}
				}
				// The button-panel animation restarts from frame 0 every frame. A locked blind
				// mode takes precedence over the platform-specific layout.
				if (PlayerSave.rogueBlindLocked)
				{
					this.animatorButtonPanel.Play("locked", 0, 0f);
				}
				else if (GameControl.control.inputInControl == EnumPlatform.PC)
				{
					this.animatorButtonPanel.Play("pc", 0, 0f);
				}
				else if (GameControl.control.inputInControl == EnumPlatform.PS4)
				{
					this.animatorButtonPanel.Play("ps4", 0, 0f);
				}
				else if (GameControl.control.inputInControl == EnumPlatform.Switch)
				{
					this.animatorButtonPanel.Play("switch", 0, 0f);
				}
				else
				{
					this.animatorButtonPanel.Play("xbox", 0, 0f);
				}
				// Refreshed every frame so the start button follows the healing state and whether
				// the current tile is beaten.
				this.SetStartButton();
				// Escape is checked every frame, even while a step is animating, and it opens
				// ButtonEscape's confirmation.
				GameControl.control.EscapeOptions(new Action(this.ButtonEscape));
			}
		}
	}

	/// <summary>
	/// Tries to step one row. A positive amount targets row y - 1 (up) and a negative amount
	/// targets row y + 1 (down). The step is refused with feedback when the target is a barrier, or
	/// when the current tile is unbeaten and the target still shows its lock. At the grid edge
	/// nothing happens at all. On success the marker slides for 0.2 s, after which playerPosition,
	/// the saved data and the fading are updated.
	/// </summary>
	private IEnumerator MoveVertical(float amount)
	{
		bool edge = false;
		// A beaten tile can always be left; an unbeaten tile can only be left into a tile that is
		// already unlocked.
		bool thisLevelBeaten;
		if (PlayerSave.rogueInNormalMode)
		{
			thisLevelBeaten = PlayerSave.rogueGridNormalBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y];
		}
		else
		{
			thisLevelBeaten = PlayerSave.rogueGridBlindBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y];
		}
		// Lock state is read from the target tile's lock image, which UpdateTiles enables when no
		// orthogonal neighbour is beaten.
		bool nextLevelUnlocked = false;
		if (amount < 0f)
		{
			if ((int)this.playerPosition.y + 1 < 3)
			{
				nextLevelUnlocked = !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.imageLock.enabled;
			}
			else
			{
				edge = true;
			}
		}
		else if ((int)this.playerPosition.y - 1 > -1)
		{
			nextLevelUnlocked = !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.imageLock.enabled;
		}
		else
		{
			edge = true;
		}
		// Starts as true, so an edge, which skips the barrier lookup, is never treated as
		// passable. The edge flag keeps that case from being reported as blocked.
		bool barrier = true;
		if (amount < 0f)
		{
			if ((int)this.playerPosition.y + 1 < 3)
			{
				if (PlayerSave.rogueInNormalMode)
				{
					barrier = PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1];
				}
				else
				{
					barrier = PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1];
				}
				if (barrier)
				{
					// The target tile plays its "no" animation as soon as a barrier is found,
					// before the refusal panel appears.
					this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.animator.Play("no", 0, 0f);
				}
			}
			else
			{
				edge = true;
			}
		}
		else if ((int)this.playerPosition.y - 1 > -1)
		{
			if (PlayerSave.rogueInNormalMode)
			{
				barrier = PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1];
			}
			else
			{
				barrier = PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1];
			}
			if (barrier)
			{
				this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.animator.Play("no", 0, 0f);
			}
		}
		else
		{
			edge = true;
		}
		// Refusal case. Example: on an unbeaten tile in row 1, pressing Up toward a locked row 0
		// gives barrier false, thisLevelBeaten false and nextLevelUnlocked false, so the step is
		// refused.
		if (!edge && (barrier || (!thisLevelBeaten && !nextLevelUnlocked)))
		{
			if (barrier)
			{
				GameControl.control.CreateTextPanel(new List<string>
				{
					"text panel/this tile is blocked"
				}, "locked", 2f, string.Empty, string.Empty, false, true, false, null, null);
			}
			else
			{
				// Hints where the player may go: each unlocked, non-barrier, in-bounds orthogonal
				// neighbour of the current tile gets glowTime 2. The blind branch runs the same
				// checks on the blind arrays.
				if (PlayerSave.rogueInNormalMode)
				{
					if ((int)this.playerPosition.x - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.x + 1 < 30 && !this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y + 1 < 3 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.glowTime = 2f;
					}
				}
				else
				{
					if ((int)this.playerPosition.x - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.x + 1 < 30 && !this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y + 1 < 3 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.glowTime = 2f;
					}
				}
				// Plays the lock animation on the tile that was targeted, picked by the sign of
				// amount.
				if (amount > 0f && (int)this.playerPosition.y - 1 > -1)
				{
					this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.animator.Play("lock", 0, 0f);
				}
				if (amount < 0f && (int)this.playerPosition.y + 1 < 3)
				{
					this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.animator.Play("lock", 0, 0f);
				}
				AudioManager.audioManager.Play("UI wrong", 1f, false, false, -1, 0f);
				GameControl.control.CreateTextPanel(new List<string>
				{
					"text panel/you must defeat the tile you are on first"
				}, "locked", 2f, string.Empty, string.Empty, false, true, false, null, null);
			}
			AudioManager.audioManager.Play("UI wrong", 1f, false, false, -1, 0f);
			yield break;
		}
		// If this condition fails here, edge must be true, so the coroutine ends silently at the
		// border.
		if (!edge && !barrier)
		{
			// moving stays true for the whole slide, which blocks Update input and TileClicked
			// until the step finishes.
			this.moving = true;
			AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
			this.characterAnimator.Play("run", 0, 0f);
			float time = 0f;
			float start = this.rectMarker.anchoredPosition.y;
			float end = this.rectMarker.anchoredPosition.y + amount;
			do
			{
				// time advances by 5 per second, so the slide takes 0.2 s, and it is clamped to
				// exactly 1 on the last frame.
				time += Time.deltaTime * 5f;
				if (time > 1f)
				{
					time = 1f;
				}
				this.rectMarker.anchoredPosition = new Vector2(this.rectMarker.anchoredPosition.x, Mathf.Lerp(start, end, time));
				yield return null;
			}
			while (time < 1f);
			// playerPosition changes only after the animation; a negative amount (down) increments
			// the row. The int casts keep both coordinates whole numbers.
			if (amount < 0f)
			{
				this.playerPosition = new Vector2((float)((int)this.playerPosition.x), (float)((int)(this.playerPosition.y + 1f)));
			}
			else
			{
				this.playerPosition = new Vector2((float)((int)this.playerPosition.x), (float)((int)(this.playerPosition.y - 1f)));
			}
			// Persists the marker, position and panel scroll for the current mode, then recomputes
			// which tiles are reachable.
			this.UpdateData();
			this.Fade();
			this.characterAnimator.Play("idle", 0, 0f);
			this.moving = false;
		}
		yield break;
	}

	/// <summary>
	/// Horizontal counterpart of MoveVertical, over columns 0..29. A positive amount targets column
	/// x - 1 (left) and a negative amount targets x + 1 (right). Besides moving the marker, it may
	/// scroll the tile panel the opposite way so the view follows the player.
	/// </summary>
	private IEnumerator MoveHorizontal(float amount)
	{
		bool edge = false;
		bool thisLevelBeaten;
		if (PlayerSave.rogueInNormalMode)
		{
			thisLevelBeaten = PlayerSave.rogueGridNormalBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y];
		}
		else
		{
			thisLevelBeaten = PlayerSave.rogueGridBlindBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y];
		}
		bool nextLevelUnlocked = false;
		if (amount < 0f)
		{
			if ((int)this.playerPosition.x + 1 < 30)
			{
				nextLevelUnlocked = !this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.imageLock.enabled;
			}
			else
			{
				edge = true;
			}
		}
		else if ((int)this.playerPosition.x - 1 > -1)
		{
			nextLevelUnlocked = !this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.imageLock.enabled;
		}
		else
		{
			edge = true;
		}
		bool barrier = true;
		if (amount < 0f)
		{
			if ((int)this.playerPosition.x + 1 < 30)
			{
				if (PlayerSave.rogueInNormalMode)
				{
					barrier = PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y];
				}
				else
				{
					barrier = PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y];
				}
				if (barrier)
				{
					this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.animator.Play("no", 0, 0f);
				}
			}
			else
			{
				edge = true;
			}
		}
		else if ((int)this.playerPosition.x - 1 > -1)
		{
			if (PlayerSave.rogueInNormalMode)
			{
				barrier = PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y];
			}
			else
			{
				barrier = PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y];
			}
			if (barrier)
			{
				this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.animator.Play("no", 0, 0f);
			}
		}
		else
		{
			edge = true;
		}
		if (!edge && (barrier || (!thisLevelBeaten && !nextLevelUnlocked)))
		{
			if (barrier)
			{
				GameControl.control.CreateTextPanel(new List<string>
				{
					"text panel/this tile is blocked"
				}, "locked", 2f, string.Empty, string.Empty, false, true, false, null, null);
			}
			else
			{
				if (PlayerSave.rogueInNormalMode)
				{
					if ((int)this.playerPosition.x - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.x + 1 < 30 && !this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y + 1 < 3 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.imageLock.enabled && !PlayerSave.rogueGridNormalBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.glowTime = 2f;
					}
				}
				else
				{
					if ((int)this.playerPosition.x - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x - 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.x + 1 < 30 && !this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x + 1, (int)this.playerPosition.y])
					{
						this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y - 1 > -1 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y - 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.glowTime = 2f;
					}
					if ((int)this.playerPosition.y + 1 < 3 && !this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.imageLock.enabled && !PlayerSave.rogueGridBlindBarrier[(int)this.playerPosition.x, (int)this.playerPosition.y + 1])
					{
						this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.glowTime = 2f;
					}
				}
				if (amount > 0f && (int)this.playerPosition.x - 1 > -1)
				{
					this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.animator.Play("lock", 0, 0f);
				}
				if (amount < 0f && (int)this.playerPosition.x + 1 < 30)
				{
					this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.animator.Play("lock", 0, 0f);
				}
				AudioManager.audioManager.Play("UI wrong", 1f, false, false, -1, 0f);
				GameControl.control.CreateTextPanel(new List<string>
				{
					"text panel/you must defeat the tile you are on first"
				}, "locked", 2f, string.Empty, string.Empty, false, true, false, null, null);
			}
			AudioManager.audioManager.Play("UI wrong", 1f, false, false, -1, 0f);
			yield break;
		}
		if (!edge && !barrier)
		{
			this.moving = true;
			AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
			this.characterAnimator.Play("run", 0, 0f);
			float time = 0f;
			float startMarker = this.rectMarker.anchoredPosition.x;
			float endMarker = this.rectMarker.anchoredPosition.x - amount;
			float startTilePanel = this.rectTilePanel.anchoredPosition.x;
			float endTilePanel = this.rectTilePanel.anchoredPosition.x + amount;
			// Scrolling is skipped near both ends. Moving right, it is skipped from columns below
			// 3 or above 24; moving left, from columns below 4 or above 25. So only steps between
			// columns 3 and 25 scroll: 3 to 4 scrolls, 2 to 3 does not, and 26 to 25 does not.
			if ((amount < 0f && (this.playerPosition.x < 3f || this.playerPosition.x > 24f)) || (amount > 0f && (this.playerPosition.x < 4f || this.playerPosition.x > 25f)))
			{
				endTilePanel = startTilePanel;
			}
			do
			{
				time += Time.deltaTime * 5f;
				if (time > 1f)
				{
					time = 1f;
				}
				// The marker and the panel use the same time value, so both finish on the same
				// frame.
				this.rectMarker.anchoredPosition = new Vector2(Mathf.Lerp(startMarker, endMarker, time), this.rectMarker.anchoredPosition.y);
				this.rectTilePanel.anchoredPosition = new Vector2(Mathf.Lerp(startTilePanel, endTilePanel, time), this.rectTilePanel.anchoredPosition.y);
				yield return null;
			}
			while (time < 1f);
			// A negative amount (right) increments the column.
			if (amount < 0f)
			{
				this.playerPosition = new Vector2((float)((int)(this.playerPosition.x + 1f)), (float)((int)this.playerPosition.y));
			}
			else
			{
				this.playerPosition = new Vector2((float)((int)(this.playerPosition.x - 1f)), (float)((int)this.playerPosition.y));
			}
			this.UpdateData();
			this.Fade();
			this.characterAnimator.Play("idle", 0, 0f);
			this.moving = false;
		}
		yield break;
	}

	/// <summary>
	/// Turns a click on a tile into a single step. Only tiles with targetFade 0 react, and Fade
	/// gives that value to the player's tile and its orthogonal neighbours, so the clicked tile is
	/// at most one step away.
	/// </summary>
	public void TileClicked(ScriptRogueTile scriptRogueTile)
	{
		if (!this.moving && scriptRogueTile.targetFade == 0f)
		{
			// A click on the player's own tile only plays the start button animation, and only
			// while the start flare is on.
			if (scriptRogueTile.position == this.playerPosition)
			{
				if (this.imageFlare1.enabled)
				{
					this.animatorStartButton.Play("start button", 0, 0f);
					AudioManager.audioManager.Play("UI restart click", 1f, false, false, -1, 0f);
				}
			}
			else if (scriptRogueTile.position.y == this.playerPosition.y)
			{
				if (scriptRogueTile.position.x > this.playerPosition.x)
				{
					base.StartCoroutine("MoveHorizontal", -this.tileSize);
				}
				else
				{
					base.StartCoroutine("MoveHorizontal", this.tileSize);
				}
			}
			else if (scriptRogueTile.position.y > this.playerPosition.y)
			{
				base.StartCoroutine("MoveVertical", -this.tileSize);
			}
			else
			{
				base.StartCoroutine("MoveVertical", this.tileSize);
			}
		}
	}

	/// <summary>
	/// Sets every tile's targetFade to 0.78431374, then sets 0 on the player's tile and up to four
	/// in-bounds orthogonal neighbours. TileClicked treats 0 as reachable, so this must run after
	/// every change of playerPosition.
	/// </summary>
	public void Fade()
	{
		for (int i = 0; i < 30; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				this.rogueTileGrid[i, j].script.targetFade = 0.78431374f;
			}
		}
		// Example: at column 0, row 1, this clears the tile itself, column 1 row 1, and rows 0 and
		// 2 of column 0. The left neighbour is skipped because (int)(0 - 1f) is -1.
		this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y].script.targetFade = 0f;
		if ((int)(this.playerPosition.x + 1f) < 30)
		{
			this.rogueTileGrid[(int)this.playerPosition.x + 1, (int)this.playerPosition.y].script.targetFade = 0f;
		}
		if ((int)(this.playerPosition.x - 1f) >= 0)
		{
			this.rogueTileGrid[(int)this.playerPosition.x - 1, (int)this.playerPosition.y].script.targetFade = 0f;
		}
		if ((int)(this.playerPosition.y + 1f) < 3)
		{
			this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y + 1].script.targetFade = 0f;
		}
		if ((int)(this.playerPosition.y - 1f) >= 0)
		{
			this.rogueTileGrid[(int)this.playerPosition.x, (int)this.playerPosition.y - 1].script.targetFade = 0f;
		}
	}

	/// <summary>
	/// Switches between the normal and blind maps. Switching to blind is refused while blind is
	/// locked, but switching back to normal is always allowed. UpdateGrid(false) then restores the
	/// other mode's map, or generates one if it has none.
	/// </summary>
	public void ButtonNormalBlind()
	{
		if (PlayerSave.rogueInNormalMode && PlayerSave.rogueBlindLocked)
		{
			return;
		}
		if (PlayerSave.rogueInNormalMode)
		{
			PlayerSave.rogueInNormalMode = false;
		}
		else
		{
			PlayerSave.rogueInNormalMode = true;
		}
		this.SetBackgroundAndButtons();
		this.UpdateGrid(false);
		AudioManager.audioManager.Play("UI select", 1f, false, false, -1, 0f);
	}

	/// <summary>
	/// Only asks for confirmation; nothing in the grid changes here.
	/// </summary>
	public void ButtonReset()
	{
		GameControl.control.CreateTextPanel(new List<string>
		{
			"text panel/reset grid?"
		}, "reset grid", 0f, "no", "yes", false, true, false, null, null);
		AudioManager.audioManager.Play("UI select", 1f, false, false, -1, 0f);
	}

	/// <summary>
	/// Starts the level on the player's tile. imageFlare1.enabled, maintained by SetStartButton,
	/// serves as the playable flag: it is off on beaten tiles and while healing, and healing is
	/// also checked directly.
	/// </summary>
	public void ButtonPlay()
	{
		if (this.imageFlare1.enabled && !this.healing)
		{
			PlayGlobal.gameMode = EnumGameMode.Levels;
			PlayGlobal.subMode = EnumSubMode.Rogue;
			if (PlayerSave.rogueInNormalMode)
			{
				PlayGlobal.blind = false;
				// Column 29 always plays the fixed level 634 (635 in blind) instead of the tile's
				// stored level.
				if ((int)this.playerPosition.x == 29)
				{
					PlayGlobal.gameControlLevel = 634;
				}
				else
				{
					PlayGlobal.gameControlLevel = PlayerSave.rogueGridNormalGameControlLevel[(int)this.playerPosition.x, (int)this.playerPosition.y];
				}
				// The tile's heal value travels in PlayGlobal to the next load of this scene,
				// where Start animates it when rogueHealConfirmed is set.
				PlayGlobal.rogueHealAmount = PlayerSave.rogueGridNormalHeal[(int)this.playerPosition.x, (int)this.playerPosition.y];
			}
			else
			{
				PlayGlobal.blind = true;
				if ((int)this.playerPosition.x == 29)
				{
					PlayGlobal.gameControlLevel = 635;
				}
				else
				{
					PlayGlobal.gameControlLevel = PlayerSave.rogueGridBlindGameControlLevel[(int)this.playerPosition.x, (int)this.playerPosition.y];
				}
				PlayGlobal.rogueHealAmount = PlayerSave.rogueGridBlindHeal[(int)this.playerPosition.x, (int)this.playerPosition.y];
			}
			// The chosen level goes to RoundSetup before GameControl starts the "play" state
			// change.
			GameControl.control.RoundSetup(PlayGlobal.gameControlLevel);
			GameControl.control.StartCoroutine("GotoState", "play");
			AudioManager.audioManager.Play("UI select", 1f, false, false, -1, 0f);
		}
	}

	/// <summary>
	/// Rebuilds the current mode's map. With reset true, the map is marked missing and life
	/// refilled to 10, so the pass below generates new data. The order matters. The first
	/// UpdateTiles pass writes random levels, images and heals into PlayerSave while the map is
	/// missing. SetStartingData then places barriers, zeroing their heal, and the start position.
	/// Only once the exists flag is set does FixGrid redraw every tile, including barriers and
	/// locks, from the saved arrays.
	/// </summary>
	public void UpdateGrid(bool reset)
	{
		if (reset)
		{
			if (PlayerSave.rogueInNormalMode)
			{
				PlayerSave.rogueNormalMapExists = false;
				PlayerSave.rogueLifeNormal = 10;
			}
			else
			{
				PlayerSave.rogueBlindMapExists = false;
				PlayerSave.rogueLifeBlind = 10;
			}
		}
		for (int i = 0; i < 30; i++)
		{
			for (int j = 2; j > -1; j--)
			{
				this.UpdateTiles(i, j);
			}
		}
		this.SetStartingData();
		if (PlayerSave.rogueInNormalMode)
		{
			PlayerSave.rogueNormalMapExists = true;
		}
		else
		{
			PlayerSave.rogueBlindMapExists = true;
		}
		this.FixGrid();
		this.Fade();
		GameControl.control.Save();
	}

	/// <summary>
	/// Runs UpdateTiles over all tiles; once the map exists, this only redraws from the saved data.
	/// </summary>
	private void FixGrid()
	{
		for (int i = 0; i < 30; i++)
		{
			for (int j = 2; j > -1; j--)
			{
				this.UpdateTiles(i, j);
			}
		}
	}

	/// <summary>
	/// Draws one tile, and also generates its data when the map is missing. y is flipped: the tile
	/// drawn is [x, 2 - y], so y = 2 is the top row 0 and y = 0 the bottom row 2. A door is shown
	/// on each side that has a neighbour inside the 30 by 3 grid.
	/// </summary>
	private void UpdateTiles(int x, int y)
	{
		// y == 2 is row 0, the top row, so it has no door up; likewise y == 0 is the bottom row,
		// with no door down.
		if (y == 2)
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorUp.enabled = false;
		}
		else
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorUp.enabled = true;
		}
		if (y == 0)
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorDown.enabled = false;
		}
		else
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorDown.enabled = true;
		}
		if (x == 0)
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorLeft.enabled = false;
		}
		else
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorLeft.enabled = true;
		}
		if (x == 29)
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorRight.enabled = false;
		}
		else
		{
			this.rogueTileGrid[x, 2 - y].script.imageDoorRight.enabled = true;
		}
		// Normal-mode branch. The blind branch below repeats the same logic with the blind arrays,
		// sprites and level ranges.
		if (PlayerSave.rogueInNormalMode)
		{
			if (PlayerSave.rogueNormalMapExists)
			{
				// The heal icon is hidden first and shown again below only for unbeaten,
				// non-barrier tiles that hold a heal.
				this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
				// A barrier tile shows no doors, lock, heal, label or special effect.
				if (PlayerSave.rogueGridNormalBarrier[x, 2 - y])
				{
					this.RemoveDoors(x, 2 - y);
					this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteBarrier;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(false);
				}
				else
				{
					// A beaten tile loses its lock and heal and gets a yellow label: "start" on
					// the start tile [0, 1], and "complete" in columns below 29.
					if (PlayerSave.rogueGridNormalBeaten[x, 2 - y])
					{
						this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
						this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = true;
						if (x == 0 && y == 1)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("start");
						}
						else if (x < 29)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("complete");
						}
						this.SetTextColor(x, y, new Color(1f, 1f, 0f));
					}
					else
					{
						// A tile is unlocked when at least one in-bounds orthogonal neighbour is
						// beaten. Here 2 - y is the row, so the last two checks look at the rows
						// above and below.
						if ((x - 1 > -1 && PlayerSave.rogueGridNormalBeaten[x - 1, 2 - y]) || (x + 1 < 30 && PlayerSave.rogueGridNormalBeaten[x + 1, 2 - y]) || (2 - y - 1 > -1 && PlayerSave.rogueGridNormalBeaten[x, 2 - y - 1]) || (2 - y + 1 < 3 && PlayerSave.rogueGridNormalBeaten[x, 2 - y + 1]))
						{
							this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = true;
						}
						// Heal values 1 to 3 select the matching sprite and shift it further left
						// as the value grows (x 55, 48, 41, all at y 59). SetNativeSize then sizes
						// the icon to that sprite.
						if (PlayerSave.rogueGridNormalHeal[x, 2 - y] == 0)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
						}
						if (PlayerSave.rogueGridNormalHeal[x, 2 - y] == 1)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health1;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, 59f);
						}
						if (PlayerSave.rogueGridNormalHeal[x, 2 - y] == 2)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health2;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 59f);
						}
						if (PlayerSave.rogueGridNormalHeal[x, 2 - y] == 3)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health3;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(41f, 59f);
						}
						this.rogueTileGrid[x, 2 - y].script.imageHeal.SetNativeSize();
						this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = true;
						// Levels are stored as one flat index split into groups of 50; for
						// example, 437 reads group 8, entry 37.
						int level = PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y];
						string levelName = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].name;
						if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlow)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(false);
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							// The level name is reduced to a difficulty term and colour. A name
							// containing none of the three words is passed to SetTerm unchanged
							// and keeps the label's previous gradient.
							if (levelName.Contains("EASY"))
							{
								levelName = "easy";
								this.SetTextColor(x, y, new Color(0f, 1f, 0f));
							}
							else if (levelName.Contains("MEDIUM"))
							{
								levelName = "medium";
								this.SetTextColor(x, y, new Color(1f, 0.5f, 0f));
							}
							else if (levelName.Contains("HARD"))
							{
								levelName = "hard";
								this.SetTextColor(x, y, new Color(1f, 0f, 0f));
							}
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm(levelName);
						}
						// Every non-barrier tile in the last column is labelled "finish" in
						// yellow, overriding the difficulty label and the special-glow hiding
						// above.
						if (x == 29 && !PlayerSave.rogueGridNormalBarrier[x, 2 - y])
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("finish");
							this.SetTextColor(x, y, new Color(1f, 1f, 0f));
						}
						// Special levels show the special object, tinted with the level's glow
						// colour, instead of a text label.
						if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlow)
						{
							this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.imageGlow.color = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlowColor;
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(false);
						}
					}
					// Tile artwork comes from the saved image index, so it stays the same across
					// loads.
					this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteTileNormal[PlayerSave.rogueGridNormalImage[x, 2 - y]];
				}
			}
			else
			{
				// Missing map: this tile's data is generated here. Integer Random.Range excludes
				// its upper bound, so imageIndex covers every sprite in spriteTileNormal.
				int imageIndex = UnityEngine.Random.Range(0, this.spriteTileNormal.Length);
				this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteTileNormal[imageIndex];
				// Difficulty 0, 1 and 2 pick from 392..431, 432..471 and 472..511 respectively, 40
				// levels each.
				PlayerSave.rogueGridNormalDifficulty[x, 2 - y] = this.FindDifficulty(x);
				if (PlayerSave.rogueGridNormalDifficulty[x, 2 - y] == 0)
				{
					PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(392, 432);
				}
				else if (PlayerSave.rogueGridNormalDifficulty[x, 2 - y] == 1)
				{
					PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(432, 472);
				}
				else
				{
					PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(472, 512);
				}
				PlayerSave.rogueGridNormalBeaten[x, 2 - y] = false;
				PlayerSave.rogueGridNormalImage[x, 2 - y] = imageIndex;
				// Columns 0 and 1 never get a heal. Every other tile has a 1 in 6 chance (Range(0,
				// 6) == 0) of a heal worth 1 to 3.
				if (x > 1 && UnityEngine.Random.Range(0, 6) == 0)
				{
					int heal = UnityEngine.Random.Range(1, 4);
					PlayerSave.rogueGridNormalHeal[x, 2 - y] = heal;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
					if (heal == 1)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health1;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, 59f);
					}
					if (heal == 2)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health2;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 59f);
					}
					if (heal == 3)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health3;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(41f, 59f);
					}
					this.rogueTileGrid[x, 2 - y].script.imageHeal.SetNativeSize();
				}
				else
				{
					PlayerSave.rogueGridNormalHeal[x, 2 - y] = 0;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
				}
			}
			// Unbeaten, non-barrier tiles show a modifier icon chosen from the level's roundMod.
			if (!PlayerSave.rogueGridNormalBarrier[x, 2 - y] && !PlayerSave.rogueGridNormalBeaten[x, 2 - y])
			{
				this.rogueTileGrid[x, 2 - y].script.imageMod.enabled = true;
				EnumRoundMod roundMod = GameControl.control.levelDataGroup[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] % 50].roundMod;
				// A multiRound level first gets icon 16; the roundMod checks below overwrite it
				// whenever roundMod is one of the listed values.
				if (GameControl.control.levelDataGroup[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] % 50].multiRound > 0)
				{
					this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[16];
				}
				// PowerWeapon is split by weapon: icon 15 for Chainsaw and icon 14 for any other
				// weapon.
				if (roundMod == EnumRoundMod.PowerWeapon)
				{
					if (GameControl.control.levelDataGroup[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridNormalGameControlLevel[x, 2 - y] % 50].modStats.powerWeapon == EnumPowerWeapon.Chainsaw)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[15];
					}
					else
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[14];
					}
				}
				else
				{
					// Each remaining roundMod maps to one of icons 0 through 13, in the order
					// listed.
					if (roundMod == EnumRoundMod.None)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[0];
					}
					if (roundMod == EnumRoundMod.Acceleration)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[1];
					}
					if (roundMod == EnumRoundMod.WingChun)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[2];
					}
					if (roundMod == EnumRoundMod.Perfection)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[3];
					}
					if (roundMod == EnumRoundMod.DeathZone)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[4];
					}
					if (roundMod == EnumRoundMod.SawBlade)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[5];
					}
					if (roundMod == EnumRoundMod.TotalBlindness)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[6];
					}
					if (roundMod == EnumRoundMod.DrunkenMaster)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[7];
					}
					if (roundMod == EnumRoundMod.BladeStorm)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[8];
					}
					if (roundMod == EnumRoundMod.DeadlyTarget)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[9];
					}
					if (roundMod == EnumRoundMod.BallOfDeath)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[10];
					}
					if (roundMod == EnumRoundMod.HorrorShow)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[11];
					}
					if (roundMod == EnumRoundMod.Ghost)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[12];
					}
					if (roundMod == EnumRoundMod.Warlord)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[13];
					}
				}
			}
			else
			{
				this.rogueTileGrid[x, 2 - y].script.imageMod.enabled = false;
			}
		}
		else
		{
			// Blind-mode branch, mirroring the normal branch with the blind arrays and
			// spriteTileBlind.
			if (PlayerSave.rogueBlindMapExists)
			{
				this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
				if (PlayerSave.rogueGridBlindBarrier[x, 2 - y])
				{
					this.RemoveDoors(x, 2 - y);
					this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteBarrier;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = false;
					this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(false);
				}
				else
				{
					if (PlayerSave.rogueGridBlindBeaten[x, 2 - y])
					{
						this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
						this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = true;
						if (x == 0 && y == 1)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("start");
						}
						else if (x < 29)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("complete");
						}
						this.SetTextColor(x, y, new Color(1f, 1f, 0f));
					}
					else
					{
						// Same unlock rule as in normal mode: at least one in-bounds orthogonal
						// neighbour is beaten.
						if ((x - 1 > -1 && PlayerSave.rogueGridBlindBeaten[x - 1, 2 - y]) || (x + 1 < 30 && PlayerSave.rogueGridBlindBeaten[x + 1, 2 - y]) || (2 - y - 1 > -1 && PlayerSave.rogueGridBlindBeaten[x, 2 - y - 1]) || (2 - y + 1 < 3 && PlayerSave.rogueGridBlindBeaten[x, 2 - y + 1]))
						{
							this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = false;
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.imageLock.enabled = true;
						}
						if (PlayerSave.rogueGridBlindHeal[x, 2 - y] == 0)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
						}
						if (PlayerSave.rogueGridBlindHeal[x, 2 - y] == 1)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health1;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, 59f);
						}
						if (PlayerSave.rogueGridBlindHeal[x, 2 - y] == 2)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health2;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 59f);
						}
						if (PlayerSave.rogueGridBlindHeal[x, 2 - y] == 3)
						{
							this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health3;
							this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(41f, 59f);
						}
						this.rogueTileGrid[x, 2 - y].script.imageHeal.SetNativeSize();
						this.rogueTileGrid[x, 2 - y].script.textComplete.enabled = true;
						int level = PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y];
						string levelName = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].name;
						if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlow)
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(false);
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							if (levelName.Contains("EASY"))
							{
								levelName = "easy";
								this.SetTextColor(x, y, new Color(0f, 1f, 0f));
							}
							else if (levelName.Contains("MEDIUM"))
							{
								levelName = "medium";
								this.SetTextColor(x, y, new Color(1f, 0.5f, 0f));
							}
							else if (levelName.Contains("HARD"))
							{
								levelName = "hard";
								this.SetTextColor(x, y, new Color(1f, 0f, 0f));
							}
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm(levelName);
						}
						if (x == 29 && !PlayerSave.rogueGridBlindBarrier[x, 2 - y])
						{
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.gameObject.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.locTextComplete.SetTerm("finish");
							this.SetTextColor(x, y, new Color(1f, 1f, 0f));
						}
						if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlow)
						{
							this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(true);
							this.rogueTileGrid[x, 2 - y].script.imageGlow.color = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].specialGlowColor;
						}
						else
						{
							this.rogueTileGrid[x, 2 - y].script.gameobjectSpecial.SetActive(false);
						}
					}
					this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteTileBlind[PlayerSave.rogueGridBlindImage[x, 2 - y]];
				}
			}
			else
			{
				// Blind levels use 512..551, 552..591 and 592..631 for difficulty 0, 1 and 2.
				int imageIndex = UnityEngine.Random.Range(0, this.spriteTileBlind.Length);
				this.rogueTileGrid[x, 2 - y].script.image.sprite = this.spriteTileBlind[imageIndex];
				PlayerSave.rogueGridBlindDifficulty[x, 2 - y] = this.FindDifficulty(x);
				if (PlayerSave.rogueGridBlindDifficulty[x, 2 - y] == 0)
				{
					PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(512, 552);
				}
				else if (PlayerSave.rogueGridBlindDifficulty[x, 2 - y] == 1)
				{
					PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(552, 592);
				}
				else
				{
					PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] = UnityEngine.Random.Range(592, 632);
				}
				PlayerSave.rogueGridBlindBeaten[x, 2 - y] = false;
				PlayerSave.rogueGridBlindImage[x, 2 - y] = imageIndex;
				if (x > 1 && UnityEngine.Random.Range(0, 6) == 0)
				{
					int heal = UnityEngine.Random.Range(1, 4);
					PlayerSave.rogueGridBlindHeal[x, 2 - y] = heal;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = true;
					if (heal == 1)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health1;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, 59f);
					}
					if (heal == 2)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health2;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 59f);
					}
					if (heal == 3)
					{
						this.rogueTileGrid[x, 2 - y].script.imageHeal.sprite = this.health3;
						this.rogueTileGrid[x, 2 - y].script.imageHeal.GetComponent<RectTransform>().anchoredPosition = new Vector2(41f, 59f);
					}
					this.rogueTileGrid[x, 2 - y].script.imageHeal.SetNativeSize();
				}
				else
				{
					PlayerSave.rogueGridBlindHeal[x, 2 - y] = 0;
					this.rogueTileGrid[x, 2 - y].script.imageHeal.enabled = false;
				}
			}
			// Same modifier-icon mapping as in normal mode, read through the blind level index.
			if (!PlayerSave.rogueGridBlindBarrier[x, 2 - y] && !PlayerSave.rogueGridBlindBeaten[x, 2 - y])
			{
				this.rogueTileGrid[x, 2 - y].script.imageMod.enabled = true;
				EnumRoundMod roundMod2 = GameControl.control.levelDataGroup[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] % 50].roundMod;
				if (GameControl.control.levelDataGroup[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] % 50].multiRound > 0)
				{
					this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[16];
				}
				if (roundMod2 == EnumRoundMod.PowerWeapon)
				{
					if (GameControl.control.levelDataGroup[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] / 50].levelData[PlayerSave.rogueGridBlindGameControlLevel[x, 2 - y] % 50].modStats.powerWeapon == EnumPowerWeapon.Chainsaw)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[15];
					}
					else
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[14];
					}
				}
				else
				{
					if (roundMod2 == EnumRoundMod.None)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[0];
					}
					if (roundMod2 == EnumRoundMod.Acceleration)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[1];
					}
					if (roundMod2 == EnumRoundMod.WingChun)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[2];
					}
					if (roundMod2 == EnumRoundMod.Perfection)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[3];
					}
					if (roundMod2 == EnumRoundMod.DeathZone)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[4];
					}
					if (roundMod2 == EnumRoundMod.SawBlade)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[5];
					}
					if (roundMod2 == EnumRoundMod.TotalBlindness)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[6];
					}
					if (roundMod2 == EnumRoundMod.DrunkenMaster)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[7];
					}
					if (roundMod2 == EnumRoundMod.BladeStorm)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[8];
					}
					if (roundMod2 == EnumRoundMod.DeadlyTarget)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[9];
					}
					if (roundMod2 == EnumRoundMod.BallOfDeath)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[10];
					}
					if (roundMod2 == EnumRoundMod.HorrorShow)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[11];
					}
					if (roundMod2 == EnumRoundMod.Ghost)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[12];
					}
					if (roundMod2 == EnumRoundMod.Warlord)
					{
						this.rogueTileGrid[x, 2 - y].script.imageMod.sprite = this.warriorIcon[13];
					}
				}
			}
			else
			{
				this.rogueTileGrid[x, 2 - y].script.imageMod.enabled = false;
			}
		}
	}

	/// <summary>
	/// Restores the saved marker, player position and panel scroll when the current mode's map
	/// exists. Otherwise it places a fresh set of barriers, puts the player on the start tile [0,
	/// 1] marked as beaten, and saves those positions. Either way it ends by refreshing the
	/// mode-dependent labels and background.
	/// </summary>
	private void SetStartingData()
	{
		if (PlayerSave.rogueInNormalMode && PlayerSave.rogueNormalMapExists)
		{
			this.rectMarker.anchoredPosition = PlayerSave.rogueMarkerPositionNormal;
			this.playerPosition = PlayerSave.roguePlayerPositionNormal;
			this.rectTilePanel.anchoredPosition = PlayerSave.rogueTilePanelPositionNormal;
		}
		else if (!PlayerSave.rogueInNormalMode && PlayerSave.rogueBlindMapExists)
		{
			this.rectMarker.anchoredPosition = PlayerSave.rogueMarkerPositionBlind;
			this.playerPosition = PlayerSave.roguePlayerPositionBlind;
			this.rectTilePanel.anchoredPosition = PlayerSave.rogueTilePanelPositionBlind;
		}
		else
		{
			if (PlayerSave.rogueInNormalMode)
			{
				if (!PlayerSave.rogueNormalMapExists)
				{
					// Clears every old barrier of this mode before new ones are placed.
					for (int i = 0; i < 30; i++)
					{
						for (int j = 2; j > -1; j--)
						{
							PlayerSave.rogueGridNormalBarrier[i, j] = false;
						}
					}
					// Only odd columns 1, 3, ..., 29 receive barriers, 0 to 2 each, and column 29
					// always gets exactly 2. Since no column is ever fully blocked and even
					// columns have no barriers, a path from the start to the last column always
					// exists, and column 29 keeps one open finish tile.
					for (int k = 1; k < 30; k += 2)
					{
						int barrierCount = UnityEngine.Random.Range(0, 3);
						if (k == 29)
						{
							barrierCount = 2;
						}
						for (int l = 0; l < barrierCount; l++)
						{
							int row;
							// Re-rolls until a free row is found. The loop ends because at most
							// two of the three rows can already be taken.
							do
							{
								row = UnityEngine.Random.Range(0, 3);
							}
							while (PlayerSave.rogueGridNormalBarrier[k, row]);
							PlayerSave.rogueGridNormalBarrier[k, row] = true;
							this.rogueTileGrid[k, row].script.image.sprite = this.spriteBarrier;
							// k and row are direct [column, row] indices here, unlike the flipped
							// y of UpdateTiles.
							this.RemoveDoors(k, row);
							this.rogueTileGrid[k, row].script.imageLock.enabled = false;
							this.rogueTileGrid[k, row].script.imageHeal.enabled = false;
							PlayerSave.rogueGridNormalBarrier[k, row] = true;
							// A barrier tile never keeps a heal.
							PlayerSave.rogueGridNormalHeal[k, row] = 0;
						}
					}
				}
			}
			else if (!PlayerSave.rogueBlindMapExists)
			{
				for (int m = 0; m < 30; m++)
				{
					for (int n = 2; n > -1; n--)
					{
						PlayerSave.rogueGridBlindBarrier[m, n] = false;
					}
				}
				// Same barrier placement as in normal mode, applied to the blind arrays.
				for (int column = 1; column < 30; column += 2)
				{
					int barrierCount = UnityEngine.Random.Range(0, 3);
					if (column == 29)
					{
						barrierCount = 2;
					}
					for (int count = 0; count < barrierCount; count++)
					{
						int row;
						do
						{
							row = UnityEngine.Random.Range(0, 3);
						}
						while (PlayerSave.rogueGridBlindBarrier[column, row]);
						PlayerSave.rogueGridBlindBarrier[column, row] = true;
						this.rogueTileGrid[column, row].script.image.sprite = this.spriteBarrier;
						this.RemoveDoors(column, row);
						this.rogueTileGrid[column, row].script.imageLock.enabled = false;
						this.rogueTileGrid[column, row].script.imageHeal.enabled = false;
						PlayerSave.rogueGridBlindBarrier[column, row] = true;
						PlayerSave.rogueGridBlindHeal[column, row] = 0;
					}
				}
			}
			// The player starts at column 0, row 1, with the marker on that tile's anchored
			// position and the panel at x 1760.
			this.rectMarker.anchoredPosition = this.rogueTileGrid[0, 1].script.rectTransform.anchoredPosition;
			this.playerPosition = new Vector2(0f, 1f);
			this.rectTilePanel.anchoredPosition = new Vector2(1760f, 0f);
			if (PlayerSave.rogueInNormalMode)
			{
				// The start tile counts as beaten, which unlocks its neighbours the next time
				// UpdateTiles runs.
				PlayerSave.rogueGridNormalBeaten[0, 1] = true;
			}
			else
			{
				PlayerSave.rogueGridBlindBeaten[0, 1] = true;
			}
			this.rogueTileGrid[0, 1].script.imageLock.enabled = false;
			// Saves the new starting positions for this mode.
			this.UpdateData();
		}
		this.SetBackgroundAndButtons();
	}

	/// <summary>
	/// Copies the marker, player position and panel scroll into the current mode's saved fields;
	/// SetStartingData reads them back whenever the map exists.
	/// </summary>
	private void UpdateData()
	{
		if (PlayerSave.rogueInNormalMode)
		{
			PlayerSave.rogueMarkerPositionNormal = this.rectMarker.anchoredPosition;
			PlayerSave.roguePlayerPositionNormal = this.playerPosition;
			PlayerSave.rogueTilePanelPositionNormal = this.rectTilePanel.anchoredPosition;
		}
		else if (!PlayerSave.rogueInNormalMode)
		{
			PlayerSave.rogueMarkerPositionBlind = this.rectMarker.anchoredPosition;
			PlayerSave.roguePlayerPositionBlind = this.playerPosition;
			PlayerSave.rogueTilePanelPositionBlind = this.rectTilePanel.anchoredPosition;
		}
	}

	/// <summary>
	/// Hides all four door images of tile [x, y], using direct row indices.
	/// </summary>
	private void RemoveDoors(int x, int y)
	{
		this.rogueTileGrid[x, y].script.imageDoorUp.enabled = false;
		this.rogueTileGrid[x, y].script.imageDoorDown.enabled = false;
		this.rogueTileGrid[x, y].script.imageDoorLeft.enabled = false;
		this.rogueTileGrid[x, y].script.imageDoorRight.enabled = false;
	}

	/// <summary>
	/// Greys out the start button and turns its flares off while healing or when the current tile
	/// is already beaten; otherwise shows it in white with flares. imageFlare1.enabled is the flag
	/// that ButtonPlay and TileClicked test.
	/// </summary>
	private void SetStartButton()
	{
		if (this.healing || (PlayerSave.rogueInNormalMode && PlayerSave.rogueGridNormalBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y]) || (!PlayerSave.rogueInNormalMode && PlayerSave.rogueGridBlindBeaten[(int)this.playerPosition.x, (int)this.playerPosition.y]))
		{
			this.imageButtonBack.color = Color.gray;
			this.imageFlare1.enabled = false;
			this.imageFlare2.enabled = false;
			this.imageButtonFront.color = Color.gray;
		}
		else
		{
			this.imageButtonBack.color = Color.white;
			this.imageFlare1.enabled = true;
			this.imageFlare2.enabled = true;
			this.imageButtonFront.color = Color.white;
		}
	}

	/// <summary>
	/// Applies the current mode to the UI. The switch label names the other mode, the eye is closed
	/// in normal and open in blind, the slider shows that mode's saved life, and the background
	/// material receives that mode's colour through "_Color".
	/// </summary>
	private void SetBackgroundAndButtons()
	{
		if (PlayerSave.rogueInNormalMode)
		{
			this.locTextButtonModePC.SetTerm("to blind");
			this.locTextButtonModeXbox.SetTerm("to blind");
			this.locTextButtonModePS4.SetTerm("to blind");
			this.locTextButtonModeSwitch.SetTerm("to blind");
			this.imageEye.sprite = this.spriteEyeClosed;
			this.imageEye.SetNativeSize();
			this.sliderLife.value = (float)PlayerSave.rogueLifeNormal;
			this.backgroundRenderer.material.SetColor("_Color", this.colorNormal);
		}
		else
		{
			this.locTextButtonModePC.SetTerm("to normal");
			this.locTextButtonModeXbox.SetTerm("to normal");
			this.locTextButtonModePS4.SetTerm("to normal");
			this.locTextButtonModeSwitch.SetTerm("to normal");
			this.imageEye.sprite = this.spriteEyeOpen;
			this.imageEye.SetNativeSize();
			this.sliderLife.value = (float)PlayerSave.rogueLifeBlind;
			this.backgroundRenderer.material.SetColor("_Color", this.colorBlind);
		}
	}

	/// <summary>
	/// Maps a column to a difficulty from 0 to 2 that rises along the map. Integer Random.Range
	/// excludes its upper bound, so columns 0-4 give 0, 5-14 give 0 or 1, 15-19 give 1, 20-24 give
	/// 1 or 2, and 25 onward give 2.
	/// </summary>
	private int FindDifficulty(int x)
	{
		int result;
		if (x == 0)
		{
			result = UnityEngine.Random.Range(0, 1);
		}
		else if (x == 1)
		{
			result = UnityEngine.Random.Range(0, 1);
		}
		else if (x == 2)
		{
			result = UnityEngine.Random.Range(0, 1);
		}
		else if (x == 3)
		{
			result = UnityEngine.Random.Range(0, 1);
		}
		else if (x == 4)
		{
			result = UnityEngine.Random.Range(0, 1);
		}
		else if (x == 5)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 6)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 7)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 8)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 9)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 10)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 11)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 12)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 13)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 14)
		{
			result = UnityEngine.Random.Range(0, 2);
		}
		else if (x == 15)
		{
			result = UnityEngine.Random.Range(1, 2);
		}
		else if (x == 16)
		{
			result = UnityEngine.Random.Range(1, 2);
		}
		else if (x == 17)
		{
			result = UnityEngine.Random.Range(1, 2);
		}
		else if (x == 18)
		{
			result = UnityEngine.Random.Range(1, 2);
		}
		else if (x == 19)
		{
			result = UnityEngine.Random.Range(1, 2);
		}
		else if (x == 20)
		{
			result = UnityEngine.Random.Range(1, 3);
		}
		else if (x == 21)
		{
			result = UnityEngine.Random.Range(1, 3);
		}
		else if (x == 22)
		{
			result = UnityEngine.Random.Range(1, 3);
		}
		else if (x == 23)
		{
			result = UnityEngine.Random.Range(1, 3);
		}
		else if (x == 24)
		{
			result = UnityEngine.Random.Range(1, 3);
		}
		else if (x == 25)
		{
			result = UnityEngine.Random.Range(2, 3);
		}
		else if (x == 26)
		{
			result = UnityEngine.Random.Range(2, 3);
		}
		else if (x == 27)
		{
			result = UnityEngine.Random.Range(2, 3);
		}
		else if (x == 28)
		{
			result = UnityEngine.Random.Range(2, 3);
		}
		else
		{
			// Every column above 28, including 29, gets difficulty 2.
			result = UnityEngine.Random.Range(2, 3);
		}
		return result;
	}

	/// <summary>
	/// Gives the label of tile [x, 2 - y] a vertical gradient, white at the top and c at the
	/// bottom; y is flipped as in UpdateTiles. VertexGradient is a struct, so assigning the shared
	/// field v copies it, and reusing v for the next tile does not change this one.
	/// </summary>
	private void SetTextColor(int x, int y, Color c)
	{
		this.v.topLeft = new Color(1f, 1f, 1f);
		this.v.topRight = new Color(1f, 1f, 1f);
		this.v.bottomLeft = c;
		this.v.bottomRight = c;
		this.rogueTileGrid[x, 2 - y].script.textComplete.colorGradient = this.v;
	}

	/// <summary>
	/// Asks for confirmation to leave rogue mode, with a second line about saved progress; nothing
	/// is quit here.
	/// </summary>
	public void ButtonEscape()
	{
		GameControl.control.CreateTextPanel(new List<string>
		{
			"text panel/quit rogue mode?",
			"text panel/your progress is saved after the last beaten level"
		}, "rogue quit", 0f, "no", "yes", true, true, false, null, null);
	}

	/// <summary>
	/// Animates a heal pickup flying from the tile to a fixed point, then adds the heal to the
	/// current mode's life. healing stays true for the whole run, which keeps the start button off
	/// and ButtonPlay blocked.
	/// </summary>
	private IEnumerator LifeBoost(int heal)
	{
		this.healing = true;
		GameObject boost = UnityEngine.Object.Instantiate<GameObject>(this.prefabHealthBoost, this.healStart, Quaternion.identity);
		SpriteRenderer spriteRenderer = boost.GetComponent<SpriteRenderer>();
		int healAmount;
		// Heals of 1 and 2 map directly; any other value is treated as 3.
		if (heal == 1)
		{
			healAmount = 1;
			spriteRenderer.sprite = this.health1;
		}
		else if (heal == 2)
		{
			healAmount = 2;
			spriteRenderer.sprite = this.health2;
		}
		else
		{
			healAmount = 3;
			spriteRenderer.sprite = this.health3;
		}
		boost.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		// Waits one second of scaled time before animating; the phases below use unscaled time.
		yield return new WaitForSeconds(1f);
		float time = 1f;
		do
		{
			// Each phase lasts 0.5 s, since time falls by 2 per second from 1 to 0. Here the lerp
			// weight is time squared, so the scale grows from 0.5 at the start to 1 at the end.
			time -= Time.unscaledDeltaTime * 2f;
			if (time < 0f)
			{
				time = 0f;
			}
			boost.transform.localScale = Vector3.Lerp(new Vector3(1f, 1f, 1f), new Vector3(0.5f, 0.5f, 1f), Mathf.Pow(time, 2f));
			yield return null;
		}
		while (time > 0f);
		time = 1f;
		do
		{
			time -= Time.unscaledDeltaTime * 2f;
			if (time < 0f)
			{
				time = 0f;
			}
			// With weight sqrt(time), the sprite starts at healStart and ends at world point (0,
			// 2.7, 0), and most of the motion happens near the end.
			boost.transform.position = Vector3.Lerp(new Vector3(0f, 2.7f, 0f), this.healStart, Mathf.Pow(time, 0.5f));
			yield return null;
		}
		while (time > 0f);
		AudioManager.audioManager.Play("medic", 1f, false, false, -1, 0f);
		time = 1f;
		do
		{
			time -= Time.unscaledDeltaTime * 2f;
			if (time < 0f)
			{
				time = 0f;
			}
			// Shrinks from 1 back to 0.5 as time falls to 0.
			boost.transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f), new Vector3(1f, 1f, 1f), Mathf.Pow(time, 0.5f));
			yield return null;
		}
		while (time > 0f);
		// Life is raised only while it is below 10, and both the slider and the saved life are
		// clamped to 10. Example: life 9 with a heal of 3 gives 12, which is stored as 10.
		if (this.sliderLife.value < 10f)
		{
			this.sliderLife.value += (float)healAmount;
			if (this.sliderLife.value > 10f)
			{
				this.sliderLife.value = 10f;
			}
			if (PlayerSave.rogueInNormalMode)
			{
				PlayerSave.rogueLifeNormal += healAmount;
				if (PlayerSave.rogueLifeNormal > 10)
				{
					PlayerSave.rogueLifeNormal = 10;
				}
			}
			else
			{
				PlayerSave.rogueLifeBlind += healAmount;
				if (PlayerSave.rogueLifeBlind > 10)
				{
					PlayerSave.rogueLifeBlind = 10;
				}
			}
		}
		// The boost object is destroyed and healing cleared only after the whole animation has
		// played.
		UnityEngine.Object.Destroy(boost);
		this.healing = false;
		yield break;
	}

	/// <summary>
	/// Set to the current instance in Awake.
	/// </summary>
	public static ScriptRogueMain SRM;

	public GameObject prefabRogueTile;

	public GameObject prefabHealthBoost;

	public GameObject gameobjectParticleHeart;

	/// <summary>
	/// Parent of all tile objects. MoveHorizontal scrolls its anchored x, and the value is saved
	/// per mode.
	/// </summary>
	public RectTransform rectTilePanel;

	/// <summary>
	/// The player marker, moved by the move coroutines and saved per mode.
	/// </summary>
	public RectTransform rectMarker;

	public Color colorNormal;

	public Color colorBlind;

	public Renderer backgroundRenderer;

	public Localize locTextButtonModePC;

	public Localize locTextButtonModeXbox;

	public Localize locTextButtonModePS4;

	public Localize locTextButtonModeSwitch;

	public Animator characterAnimator;

	public Animator animatorButtonPanel;

	public Animator animatorStartButton;

	public Image imageButtonBack;

	/// <summary>
	/// Besides its visual role, its enabled state is read as the flag that allows starting a level.
	/// </summary>
	public Image imageFlare1;

	public Image imageFlare2;

	public Image imageButtonFront;

	public Image imageEye;

	public Sprite spriteBarrier;

	public Sprite spriteEyeClosed;

	public Sprite spriteEyeOpen;

	public Slider sliderLife;

	/// <summary>
	/// Indexed by the saved per-tile image index; generation may pick any index in range.
	/// </summary>
	public Sprite[] spriteTileNormal;

	public Sprite[] spriteTileBlind;

	/// <summary>
	/// Modifier icons; UpdateTiles uses indices 0 through 16.
	/// </summary>
	public Sprite[] warriorIcon;

	/// <summary>
	/// [column, row] of the current tile, always holding whole numbers; the row index grows
	/// downward.
	/// </summary>
	public Vector2 playerPosition;

	public Sprite health1;

	public Sprite health2;

	public Sprite health3;

	/// <summary>
	/// True while a move coroutine is animating; it blocks further steps.
	/// </summary>
	private bool moving;

	private bool healing;

	/// <summary>
	/// World position where the heal sprite spawns and where its flight begins.
	/// </summary>
	private Vector3 healStart;

	/// <summary>
	/// Tile scale; tileSize is 160 times this value.
	/// </summary>
	private float scaleFactor = 1f;

	private float tileSize;

	/// <summary>
	/// Indexed [column, row], 30 columns by 3 rows, and filled once in Start.
	/// </summary>
	public ScriptRogueMain.RogueTileGrid[,] rogueTileGrid = new ScriptRogueMain.RogueTileGrid[30, 3];

	/// <summary>
	/// Gradient buffer that SetTextColor reuses.
	/// </summary>
	private VertexGradient v = default(VertexGradient);

	/// <summary>
	/// Pairs a tile's GameObject with its ScriptRogueTile component.
	/// </summary>
	public class RogueTileGrid
	{
		public RogueTileGrid(GameObject a, ScriptRogueTile s)
		{
			this.actor = a;
			this.script = s;
		}

		public GameObject actor;

		public ScriptRogueTile script;
	}
}
