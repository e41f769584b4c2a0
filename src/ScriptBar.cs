	/*
	 * Draws the player's left and right reach bars and resizes them whenever ExtendBars is called.
	 * Awake stores the instance in the static SB and sets the starting scales. Update uses the
	 * round modifier and special type read off ScriptMain.SM to choose which scrolling lines and
	 * glow sprites show. LateUpdate runs after that, blacks the bars out while controls are locked
	 * or the player is in a Miss action, then applies the forced right-bar flags so they override
	 * the colour set before them. ExtendBars derives each side's length from defaultLength and the
	 * active modifiers, may start the Zone skill, and stretches each bar to reach the farthest
	 * target on its side.
	 */
	using UnityEngine;
	public class ScriptBar : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake, so if several ScriptBar objects wake, the last one to run Awake is
		/// the one held here.
		/// </summary>
		public static ScriptBar SB;
		/// <summary>
		/// Both flags are checked in every LateUpdate; when both are set, the Off block runs
		/// second, so its colour and the hidden line win.
		/// </summary>
		public bool forceBarRightOn;
		public bool forceBarRightOff;
		public GameObject blindnessArrow;
		public LineRenderer lineLeft;
		public LineRenderer lineRight;
		public Transform transformBarLeft;
		public Transform transformBarRite;
		public Transform transGlowLeft;
		public Transform transGlowRight;
		/// <summary>
		/// Lengths are in world units before the factor of 5 applied to the bar scale, and
		/// ExtendBars rewrites both on every call.
		/// </summary>
		public float lengthLeft;
		public float lengthRight;
		/// <summary>
		/// Every ExtendBars modifier starts from this value, and ScriptBlindTrigger reads it to
		/// decide where blind triggers appear.
		/// </summary>
		public float defaultLength;
		public float missTimer;
		public SpriteRenderer spriteRendererBarLeft;
		public SpriteRenderer spriteRendererBarRite;
		public SpriteRenderer missLeft;
		public SpriteRenderer missRight;
		public SpriteRenderer strokeLeft;
		public SpriteRenderer strokeRight;
		public SpriteRenderer glowLeft;
		public SpriteRenderer glowRight;
		Camera MainCamera;
		/// <summary>
		/// WingChun countdown that ExtendBars lowers by unscaled time and clamps at 0. Nothing else
		/// writes it, so the shrink happens once per component lifetime, and only its last second
		/// changes the length because Clamp01 holds the Lerp at full length while the value is
		/// above 1.
		/// </summary>
		float shrinkTime = 2f;

		void Awake()
		{

			SB = this;

			// Both sides start at 2 units, giving a scale x of 10. The left scale is negated so
			// that bar extends the other way from its pivot.
			lengthLeft = 2f;
			lengthRight = 2f;
			transformBarLeft.localScale = new Vector3(-lengthLeft * 5, 1, 1);
			transformBarRite.localScale = new Vector3(lengthRight * 5, 1, 1);
			// Order 4 on the Default layer decides where the lines sort among the sprites.
			lineLeft.sortingOrder = 4;
			lineRight.sortingOrder = 4;
			lineLeft.sortingLayerName = "Default";
			lineRight.sortingLayerName = "Default";
			// Only point 1 is set here, 0.2 units along local x; point 0 keeps the value from the
			// component.
			lineLeft.SetPosition(1, new Vector3(0.2f, 0, 0));
			lineRight.SetPosition(1, new Vector3(0.2f, 0, 0));
			// Cached so ExtendBars can compare weapon zones with the camera position without
			// looking up Camera.main on every call.
			MainCamera = Camera.main;
		}


		void Start()
		{
			// Checked once in Start, so a modifier that changes later in the scene does not hide
			// the strokes or show the arrow.
			if (ScriptMain.SM.roundMod == EnumRoundMod.WingChun)
			{
				strokeLeft.enabled = false;
				strokeRight.enabled = false;
			}

			if (ScriptMain.SM.roundMod == EnumRoundMod.TotalBlindness)
			{
				blindnessArrow.SetActive(true);
			}
		}

		void Update()
		{
			// Scrolls the line textures by 2 texture units per second of scaled time. Reading
			// .material gives each renderer its own material instance.
			lineLeft.material.mainTextureOffset = new Vector2(-Time.time * 2, 0);
			lineRight.material.mainTextureOffset = new Vector2(-Time.time * 2, 0);

			// Outside TotalBlindness and Ghost, each line shows only while its bar has its active
			// colour: blue on the left and red on the right. ExtendBars in brawl no-swap mode or
			// forceBarRightOn set those colours.
			if (ScriptMain.SM.roundMod != EnumRoundMod.TotalBlindness && ScriptMain.SM.roundMod != EnumRoundMod.Ghost)
			{
				if (spriteRendererBarLeft.color == Color.blue)
				{
					lineLeft.enabled = true;
				}
				else
				{
					lineLeft.enabled = false;
				}

				if (spriteRendererBarRite.color == Color.red)
				{
					lineRight.enabled = true;
				}
				else
				{
					lineRight.enabled = false;
				}
			}
			else
			{
				lineLeft.enabled = false;
				lineRight.enabled = false;
			}

			// The glows hide during SpecialHorse, where ExtendBars also scales both bars to zero.
			if (ScriptMain.SM.specialType == EnumSpecialType.SpecialHorse)
			{
				glowLeft.enabled = false;
				glowRight.enabled = false;
			}
			else
			{
				glowLeft.enabled = true;
				glowRight.enabled = true;
			}
		}

		void LateUpdate()
		{
			// && binds tighter than ||. A Miss action therefore blacks the bars out even during
			// the four battle specials, while locked controls alone do not. Running in LateUpdate
			// lets this override the line states Update set earlier in the same frame.
			if (ScriptMain.SM.lockControls && ScriptMain.SM.specialType != EnumSpecialType.SpecialBeamBattle && ScriptMain.SM.specialType != EnumSpecialType.SpecialKnifeStruggle && ScriptMain.SM.specialType != EnumSpecialType.SpecialLightSwordBattle && ScriptMain.SM.specialType != EnumSpecialType.SpecialChainsawBattle
				|| ScriptMain.SM.player.action == EnumCharacterAction.Miss)
			{
				spriteRendererBarLeft.color = Color.black;
				spriteRendererBarRite.color = Color.black;
				lineLeft.enabled = false;
				lineRight.enabled = false;
			}

			if (forceBarRightOn)
			{
				spriteRendererBarRite.color = Color.red;
				lineRight.enabled = true;
			}

			if (forceBarRightOff)
			{
				spriteRendererBarRite.color = ScriptMain.SM.scriptPlayStats.playerBarColor;
				lineRight.enabled = false;
			}
		}

		/// <summary>
		/// Its timers step by the frame delta, so their rate assumes one call per frame. Order of
		/// work: reset to defaultLength, colour brawl bars, then either fixed lengths or the
		/// modifier chain followed by the reach stretch, and finally the glow positions.
		/// </summary>
		public void ExtendBars()
		{
			lengthLeft = defaultLength;
			lengthRight = defaultLength;

			if (ScriptMain.SM.brawl.active)
			{
				if (GameControl.control.brawlStats.noSwapMode == true)
				{
					// On -1, both bars go black and both brawl texts hide. Otherwise the tap's
					// name picks the lit side. A name containing both letters ends with the X
					// setup because that check runs second.
					int lowestTap = ScriptMain.SM.BrawlFindLowestTap();
					if (lowestTap == -1)
					{
						spriteRendererBarLeft.color = Color.black;
						spriteRendererBarRite.color = Color.black;

						ScriptMain.SM.brawl.textLeft.enabled = false;
						ScriptMain.SM.brawl.textRight.enabled = false;
					}
					else 
					{
						if (ScriptMain.SM.brawl.taps[lowestTap].name.Contains("B"))
						{
							spriteRendererBarLeft.color = ScriptMain.SM.scriptPlayStats.playerBarColor;
							spriteRendererBarRite.color = Color.red;

							ScriptMain.SM.brawl.textLeft.enabled = false;
							ScriptMain.SM.brawl.textRight.enabled = true;
						}

						if (ScriptMain.SM.brawl.taps[lowestTap].name.Contains("X"))
						{
							spriteRendererBarLeft.color = Color.blue;
							spriteRendererBarRite.color = ScriptMain.SM.scriptPlayStats.playerBarColor;

							ScriptMain.SM.brawl.textLeft.enabled = true;
							ScriptMain.SM.brawl.textRight.enabled = false;
						}
					}
				}
			}

			// These cases pin both bars to defaultLength and skip the modifiers, the Zone skill
			// and the reach stretch below.
			if (ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle
			 || ScriptMain.SM.specialType == EnumSpecialType.SpecialChainsawBattle
			 || ScriptMain.SM.specialType == EnumSpecialType.SpecialLightSwordBattle
			 || ScriptMain.SM.specialType == EnumSpecialType.SpecialKnifeStruggle
			 || ScriptMain.SM.specialType == EnumSpecialType.SpecialThrowRound
			 || ScriptMain.SM.boss.active == true
			 || ScriptMain.SM.player.action == EnumCharacterAction.Miss)
			{
				lengthLeft = defaultLength;
				lengthRight = defaultLength;

				transformBarLeft.localScale = new Vector3(-lengthLeft * 5, 1, 1);
				transformBarRite.localScale = new Vector3(lengthRight * 5, 1, 1);
			}
			else
			{
				if (ScriptMain.SM.roundMod == EnumRoundMod.DrunkenMaster)
				{
					// The two sides sway in opposite directions with a period of about 6.28
					// seconds. At Time.time 1.57, left is defaultLength minus 1 and right is
					// defaultLength plus 1.
					lengthLeft = defaultLength - Mathf.Sin(Time.time);
					lengthRight = defaultLength + Mathf.Sin(Time.time);
				}
				else if (ScriptMain.SM.roundMod == EnumRoundMod.WingChun)
				{
					// Unscaled time keeps the shrink moving during slow motion. Example with
					// defaultLength 2: shrinkTime from 2 down to 1 keeps length 2, shrinkTime 0.5
					// gives Lerp(1, 2, 0.5) = 1.5, and from 0 onward the length stays 1.
					if (shrinkTime > 0)
					{
						shrinkTime -= Time.unscaledDeltaTime;
						if (shrinkTime < 0)
						{
							shrinkTime = 0;
						}
					}
					lengthLeft = Mathf.Lerp(defaultLength / 2f, defaultLength, Mathf.Clamp01(shrinkTime));
					lengthRight = Mathf.Lerp(defaultLength / 2f, defaultLength, Mathf.Clamp01(shrinkTime));
				}
				else if (ScriptMain.SM.roundMod == EnumRoundMod.Perfection)
				{
					lengthLeft = defaultLength * 1.5f;
					lengthRight = defaultLength * 1.5f;
				}
				else if (ScriptMain.SM.roundMod == EnumRoundMod.Ghost)
				{
					lengthLeft = defaultLength * 1.25f;
					lengthRight = defaultLength * 1.25f;
				}
				else
				{
					lengthLeft = defaultLength;
					lengthRight = defaultLength;
				}

				// The modifiers stack in this order. Example: defaultLength 2 under Perfection is
				// 3; a non-Normal style makes it 3.75; revenge adds 0.25 for 4; blind multiplies
				// to 4.8, which is a bar scale of 24.
				if (ScriptMain.SM.player.martialArtStyle != EnumMartialArt.Normal)
				{
					lengthLeft *= 1.25f;
					lengthRight *= 1.25f;
				}

				if (PlayGlobal.revenge == true)
				{
					lengthLeft += 0.25f;
					lengthRight += 0.25f;
				}

				if (PlayGlobal.blind == true)
				{
					lengthLeft *= 1.2f;
					lengthRight *= 1.2f;
				}

				// A mini fight throws away every modifier above, and the Zone block is skipped for
				// it.
				if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
				{
					lengthLeft = defaultLength;
					lengthRight = defaultLength;
				}

				if (ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight)
				{
					// While Zone runs, its timer drops by scaled time and both bars grow by 1.5.
					// On the call where the timer crosses below 0, both miss-forgive timers are
					// set to 2.
					if (ScriptMain.SM.skills.zoneTimer > 0)
					{
						ScriptMain.SM.skills.zoneTimer -= Time.deltaTime;
						if (ScriptMain.SM.skills.zoneTimer < 0)
						{
							ScriptMain.SM.player.missForgiveLeftTimer = 2;
							ScriptMain.SM.player.missForgiveRightTimer = 2;
						}
						lengthLeft *= 1.5f;
						lengthRight *= 1.5f;
					}
					else if (PlayerSave.skillStars[(int)EnumSkillName.Zone] > 0 && PlayGlobal.skillTimer[(int)EnumSkillName.Zone] < 0 && ScriptMain.SM.specialType != EnumSpecialType.SpecialHorse && ScriptMain.SM.specialType != EnumSpecialType.SpecialRunRound && ScriptMain.SM.specialType != EnumSpecialType.SpecialThrowRound && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight && ScriptMain.SM.SkillsCanBeUsed(EnumSkillName.Zone, false))
					{
						// Zone starts by itself here once the skill is owned and its cooldown in
						// skillTimer has fallen below 0. The special must also allow it, and
						// SkillsCanBeUsed must agree.
						GameControl.control.godZone.SetActive(true);
						GameControl.control.SetAchievements(EnumAchievementType.UseSkills);

						// The integer Range excludes 5, so the voice line plays on one roll in
						// five.
						int rand = Random.Range(0, 5);
						if (rand == 0)
						{
							AudioManager.audioManager.Play("voice2 24", 1, false, false, -1, 0);
						}

						// Star levels 1 to 3 pick the cooldown; any other star count leaves
						// skillTimer below 0.
						if (PlayerSave.skillStars[(int)EnumSkillName.Zone] == 1)
						{
							PlayGlobal.skillTimer[(int)EnumSkillName.Zone] = GameControl.control.skillStats.timer[(int)EnumSkillName.Zone].time1;
						}

						if (PlayerSave.skillStars[(int)EnumSkillName.Zone] == 2)
						{
							PlayGlobal.skillTimer[(int)EnumSkillName.Zone] = GameControl.control.skillStats.timer[(int)EnumSkillName.Zone].time2;
						}

						if (PlayerSave.skillStars[(int)EnumSkillName.Zone] == 3)
						{
							PlayGlobal.skillTimer[(int)EnumSkillName.Zone] = GameControl.control.skillStats.timer[(int)EnumSkillName.Zone].time3;
						}

						// skillTimerMax keeps the plain cooldown, while skillTimer starts 2.17
						// higher.
						PlayGlobal.skillTimerMax[(int)EnumSkillName.Zone] = PlayGlobal.skillTimer[(int)EnumSkillName.Zone];
						PlayGlobal.skillTimer[(int)EnumSkillName.Zone] += 2.17f;
						// An index past the end places the skill UI parent last among its
						// siblings, so it draws above them.
						ScriptMain.SM.scriptUIPlay.imageSkillTimer[(int)EnumSkillName.Zone].transform.parent.SetSiblingIndex(100);
						ScriptMain.SM.scriptUIPlay.animatorSkill[(int)EnumSkillName.Zone].Play("skill ui (right)", 0, 0);
						// Once zoneTimer is started, later calls go through the countdown branch
						// above instead of starting Zone again.
						ScriptMain.SM.skills.zoneTimer = ScriptMain.SM.skills.zoneTimerMax;
						ScriptMain.SM.BarIncrease("bar increase (big)");
					}
				}

				{
					// Left reach: tempLength stores a distance minus a margin (0.3 for enemies,
					// 0.2 for weapon zones), and each new distance is compared with that reduced
					// value. Example: enemies at 3.0 then 2.8 give 2.7 and then 2.5.
					float dist = 0;
					float tempLength = 0;

					for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
					{
						if (ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].script.isDead == false && ScriptMain.SM.enemyList[i].script.isThrower == false && ScriptMain.SM.enemyList[i].script.isTutorialStandIn == false && ScriptMain.SM.enemyList[i].script.zone == EnumZone.Left)
						{
							dist = Mathf.Abs(ScriptMain.SM.enemyList[i].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
							if (dist > tempLength)
							{
								tempLength = dist - 0.3f;
							}
						}
					}

					// Weapon zones count only when no boss is active, and only when their x is
					// greater than the camera x minus cameraWidth minus 0.5.
					if (ScriptMain.SM.boss.active == false)
					{
						for (int i = 0; i < ScriptMain.SM.weaponZoneList.Count; i++)
						{
							if (ScriptMain.SM.weaponZoneList[i].actor.activeSelf && ScriptMain.SM.weaponZoneList[i].script.zone == EnumZone.Left)
							{
								if (ScriptMain.SM.weaponZoneList[i].actor.transform.position.x > MainCamera.transform.position.x - PlayGlobal.cameraWidth - 0.5f)
								{
									dist = Mathf.Abs(ScriptMain.SM.weaponZoneList[i].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
									if (dist > tempLength)
									{
										tempLength = dist - 0.2f;
									}
								}
							}
						}
					}

					// Windmill uses a quarter of the length and ignores reach. For example,
					// lengthLeft 2 gives scale -2.5.
					if (ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill)
					{
						transformBarLeft.localScale = new Vector3(-(lengthLeft / 4) * 5, 1, 1);
					}
					else if (Mathf.Abs(tempLength) > lengthLeft)
					{
						// Reach replaces the length only when it is larger. The bar still takes
						// the negative sign.
						transformBarLeft.localScale = new Vector3(-tempLength * 5, 1, 1);
					}
					else
					{
						transformBarLeft.localScale = new Vector3(-lengthLeft * 5, 1, 1);
					}
				}

				{
					float dist = 0;
					float tempLength = 0;

					for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
					{
						if (ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].script.isDead == false && ScriptMain.SM.enemyList[i].script.isThrower == false && ScriptMain.SM.enemyList[i].script.isTutorialStandIn == false && ScriptMain.SM.enemyList[i].script.zone == EnumZone.Right)
						{
							dist = Mathf.Abs(ScriptMain.SM.enemyList[i].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
							if (dist > tempLength)
							{
								tempLength = dist - 0.3f;
							}
						}
					}

					if (ScriptMain.SM.boss.active == false)
					{
						for (int i = 0; i < ScriptMain.SM.weaponZoneList.Count; i++)
						{
							if (ScriptMain.SM.weaponZoneList[i].actor.activeSelf && ScriptMain.SM.weaponZoneList[i].script.zone == EnumZone.Right)
							{
								if (ScriptMain.SM.weaponZoneList[i].actor.transform.position.x < MainCamera.transform.position.x + PlayGlobal.cameraWidth + 0.5f)
								{
									dist = Mathf.Abs(ScriptMain.SM.weaponZoneList[i].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
									if (dist > tempLength)
									{
										tempLength = dist - 0.2f;
									}
								}
							}
						}
					}

					// Horse zeroes both bars, which overrides the left scale set just above.
					if (ScriptMain.SM.specialType == EnumSpecialType.SpecialHorse)
					{
						transformBarLeft.localScale = new Vector3(0, 1, 1);
						transformBarRite.localScale = new Vector3(0, 1, 1);
					}
					else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill)
					{
						transformBarRite.localScale = new Vector3((lengthRight / 4) * 5, 1, 1);
					}
					else
					{
						if (Mathf.Abs(tempLength) > lengthRight)
						{
							transformBarRite.localScale = new Vector3(tempLength * 5, 1, 1);
						}
						else
						{
							transformBarRite.localScale = new Vector3(lengthRight * 5, 1, 1);
						}

						if (ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound)
						{
							// RunRound overwrites the reach result with 1.5 times lengthRight, so
							// reach never stretches the right bar in that special.
							transformBarRite.localScale = new Vector3(lengthRight * 1.5f * 5, 1, 1);
						}
					}
				}
			}

			// This runs on every path. The glows follow the lengths, not the scales, so the reach
			// stretch and the Windmill quarter do not move them. Example: lengthLeft 3 puts the
			// left glow at -2.988.
			transGlowLeft.localPosition = new Vector3(-lengthLeft + 0.012f, 0, 0);
			transGlowRight.localPosition = new Vector3(-lengthRight + 0.012f, 0, 0);
		}

		/// <summary>
		/// Both miss methods share one missTimer, so a miss on either side sets it back to 0.25.
		/// </summary>
		public void MissLeft()
		{
			missLeft.enabled = true;
			missTimer = 0.25f;
		}

		public void MissRight()
		{
			missRight.enabled = true;
			missTimer = 0.25f;
		}
	}
