	/*
	 * Each frame, sets whether one enemy shows its blind-mode trigger marker and its blind icon.
	 * The trigger shows only when blind is on, the enemy is alive and outside the Center zone, no
	 * special is running, and the enemy stands beyond the blind bar reach plus 0.6. The icon has
	 * its own checks, which include the player's option to hide blind icons.
	 */
	using UnityEngine;
	public class ScriptBlindTrigger : MonoBehaviour
	{
		public ScriptEnemy scriptEnemy;
		public SpriteRenderer spriteRendererTrigger;

		void Update()
		{
			if (PlayGlobal.blind)
			{
				// Requiring specialType to equal None already rules out the two specials named
				// after it.
				if (scriptEnemy.isDead == false && scriptEnemy.zone != EnumZone.Center && ScriptMain.SM.specialType == EnumSpecialType.None && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight && ScriptMain.SM.specialType != EnumSpecialType.SpecialBeamBattle)
				{
					// The 1.2 matches the blind multiplier in ExtendBars. With defaultLength 2,
					// the enemy must be more than 3.0 units away horizontally.
					if (Mathf.Abs(scriptEnemy.transform.position.x - ScriptMain.SM.player.actor.transform.position.x) > ScriptMain.SM.scriptBar.defaultLength * 1.2f + 0.6f)
					{
						scriptEnemy.showBlindTrigger = true;
					}
					else
					{
						scriptEnemy.showBlindTrigger = false;
					}
				}
				else
				{
					scriptEnemy.showBlindTrigger = false;
				}
			}
			else
			{
				scriptEnemy.showBlindTrigger = false;
			}

			if (scriptEnemy.showBlindTrigger)
			{
				spriteRendererTrigger.enabled = true;
			}
			else
			{
				spriteRendererTrigger.enabled = false;
			}

			if (PlayGlobal.blind == true && !scriptEnemy.isDead && !scriptEnemy.isThrower && !GameControl.control.optionSettings.hideBlindIcons && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight && !GameControl.control.trailerMode)
			{
				scriptEnemy.spriteRendererBlindIcon.enabled = true;
			}
			else
			{
				scriptEnemy.spriteRendererBlindIcon.enabled = false;
			}
		}
	}
