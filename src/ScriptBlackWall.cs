	/*
	 * Switches a backdrop sprite between several looks chosen from game state. Sprite, material,
	 * colour and glow are applied again only when the chosen look differs from the cached wall
	 * value. Each Update first sets sorting from slowSwapTimer. It then walks a priority chain:
	 * slow-motion routine, chainsaw style, god mode, slow swap, shadow strike, won round, a
	 * general special or weapon case, and finally hidden.
	 */
	using UnityEngine;
	public class ScriptBlackWall : MonoBehaviour
	{
		public GameObject gameobjectGlow;
		public Sprite spriteWhite;
		public Sprite spriteFinal;
		public Material defaultMaterial;
		public Material multiplyMaterial;
		SpriteRenderer spriteRenderer;
		/// <summary>
		/// Holds the look last applied and starts at the enum's zero value. Comparing against it
		/// limits the setters to one run per change instead of every frame.
		/// </summary>
		EnumWall wall;
		/// <summary>
		/// The two black tints are 75% and 50% opaque, and the white is 75% opaque.
		/// </summary>
		Color color75 = new Color(0, 0, 0, 0.75f);
		Color color50 = new Color(0, 0, 0, 0.5f);
		Color colorWhite = new Color(1, 1, 1, 0.75f);

		void Awake()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			// Sorting depends only on slowSwapTimer, separate from the look chain, so slow-swap
			// sorting can apply under a different look. Checking sortingOrder first avoids setting
			// the layer name every frame.
			if (ScriptMain.SM.slowSwapTimer > 0)
			{
				if (spriteRenderer.sortingOrder != 10)
				{
					spriteRenderer.sortingLayerName = "enemy back";
					spriteRenderer.sortingOrder = 10;
				}
			}
			else
			{
				if (spriteRenderer.sortingOrder != 1)
				{
					spriteRenderer.sortingLayerName = "prop back";
					spriteRenderer.sortingOrder = 1;
				}
			}

			if (ScriptMain.SM.routineSlowMotion.active)
			{
				if (wall != EnumWall.SlowMotionRoutine)
				{
					wall = EnumWall.SlowMotionRoutine;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = colorWhite;
					spriteRenderer.enabled = true;
				}
			}
			else if (ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.Chainsaw)
			{
				// Chainsaw is the only look that uses multiplyMaterial, together with a red tint.
				if (wall != EnumWall.Chainsaw)
				{
					wall = EnumWall.Chainsaw;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = multiplyMaterial;
					spriteRenderer.color = Color.red;
					spriteRenderer.enabled = true;
				}
			}
			else if (PlayGlobal.GodIsActive())
			{
				if (wall != EnumWall.God)
				{
					wall = EnumWall.God;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = color75;
					spriteRenderer.enabled = true;
				}
			}
			else if (ScriptMain.SM.slowSwapTimer > 0)
			{
				// Slow swap gets its own look only when the routine, chainsaw and god cases are
				// all off.
				if (wall != EnumWall.SlowSwap)
				{
					wall = EnumWall.SlowSwap;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = color75;
					spriteRenderer.enabled = true;
				}
			}
			else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialShadowStrike)
			{
				if (wall != EnumWall.ShadowStrike)
				{
					wall = EnumWall.ShadowStrike;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = color75;
					spriteRenderer.enabled = true;
				}
			}
			else if (ScriptMain.SM.roundOver == true && ScriptMain.SM.roundWon == true)
			{
				if (wall != EnumWall.Final)
				{
					wall = EnumWall.Final;
					// Final is the only look that switches the glow on and uses spriteFinal at
					// full white.
					gameobjectGlow.SetActive(true);
					spriteRenderer.sprite = spriteFinal;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = Color.white;
					spriteRenderer.enabled = true;
				}
			}
			else if (ScriptMain.SM.specialType != EnumSpecialType.None
			 && ScriptMain.SM.specialType != EnumSpecialType.SpecialHorse
			 && (ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill || ScriptMain.SM.windmillDance == false)
			 || ScriptMain.SM.roundMod != EnumRoundMod.PowerWeapon
			 && (ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.LightSword
			 || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.LightSwordBlue
			 || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.LightSwordPurple
			 || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.LightSwordRed)
			 || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.Prop)
			{
				// The condition groups as follows, since && binds tighter than ||: a special other
				// than None, Horse or a Windmill with windmillDance set; or a light sword style
				// outside PowerWeapon; or the Prop style.
				if (wall != EnumWall.Default)
				{
					wall = EnumWall.Default;
					gameobjectGlow.SetActive(false);
					spriteRenderer.sprite = spriteWhite;
					spriteRenderer.material = defaultMaterial;
					spriteRenderer.color = color50;
					spriteRenderer.enabled = true;
				}
			}
			else if (wall != EnumWall.None)
			{
				// Only the renderer is disabled here; sprite, material, colour and glow keep their
				// last values until the next look applies them again.
				wall = EnumWall.None;
				spriteRenderer.enabled = false;
			}
		}
	}
