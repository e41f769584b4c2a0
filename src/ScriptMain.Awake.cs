/*
 * Awake chooses the level index for this play session from test settings, a pending bonus stage,
 * tutorial progress or the global level, then reads that level's data for the round modifier,
 * blind flag and tutorial image. Level indexes pack a group and a slot as group * 50 + slot, so
 * every lookup splits them again with / 50 and % 50. It then instantiates inactive pools of
 * enemies, taps, drops, effects and projectiles under their pool transforms, recording each object
 * with its component in a list wrapper for reuse during play. Last, it hooks the pause button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
	// Main Script to Controls Aspects Of the Game Play.

	void Awake()
	{
		// Assigned first, ahead of all the setup and instantiation below.
		SM = this;

		// Used as a found flag, so the outer group loop can stop once the inner loop matches a
		// name.
		bool debug = false;

		if (scriptPlayStats.testStats.useTestStats)
		{
			if (scriptPlayStats.testStats.levelName != "")
			{
				// Get level number.
				for (int a = 0; a < GameControl.control.levelDataGroup.Length; a++)
				{
					for (int b = 0; b < GameControl.control.levelDataGroup[a].levelData.Length; b++)
					{
						if (GameControl.control.levelDataGroup[a].levelData[b].name == scriptPlayStats.testStats.levelName)
						{
							// Packs group and slot, e.g. group 2, slot 7 gives 107; later reads
							// decode this with level / 50 and level % 50, which matches only while
							// a group holds at most 50 entries.
							level = (a * 50) + b;
							debug = true;
							break;
						}
					}

					// The inner break only leaves the slot loop, so this ends the group loop as
					// well.
					if (debug) { break; }
				}

				// If no name matched, level keeps whatever value it already held and that level's
				// data is checked here; round setup runs only when PlayGlobal.multiRound is 0 and
				// the level defines a positive multiRound.
				if (PlayGlobal.multiRound == 0 && GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound > 0)
				{
					// Setup a multi round game.
					GameControl.control.RoundSetup(level);
				}
			}
			else if (PlayGlobal.testLevelNumber > -1)
			{
				// Test a Specific Level number.
				level = PlayGlobal.testLevelNumber;
			}
			else if (scriptPlayStats.testStats.levelNumber > -1)
			{
				level = scriptPlayStats.testStats.levelNumber;
				// Copies the number into PlayGlobal.testLevelNumber, so the branch above takes it
				// on later loads.
				PlayGlobal.testLevelNumber = scriptPlayStats.testStats.levelNumber;
			}
		}
		else if (PlayGlobal.bonusStage > -1)
		{
			level = PlayGlobal.bonusStage;
			// Cleared so the bonus stage is consumed once and later loads fall through to the
			// other branches.
			PlayGlobal.bonusStage = -1;
		}
		else if (PlayGlobal.subMode == EnumSubMode.Tutorial)
		{
			// Plays the level one past the saved tutorial progress.
			level = PlayerSave.tutorialLevel + 1;
		}
		else
		{
			level = PlayGlobal.gameControlLevel;
		}

        // Cached so the help box animator isn't looked up again later.
        animatorBrawlerZoneHelpBox = scriptUIPlay.gameobjectBrawlerZoneHelpBox.GetComponent<Animator>();
		
		// The level's own round modifier applies unless show-off play or Survival mode forces
		// Normal.
		roundMod = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].roundMod;
		if (PlayGlobal.showOffGame || PlayGlobal.gameMode == EnumGameMode.Survival)
		{
			roundMod = EnumRoundMod.Normal;
		}

		if (PlayGlobal.gameMode == EnumGameMode.Adventure)
		{
			// Matched as a substring of the level name; outside Adventure mode PlayGlobal.blind is
			// left as it was.
			if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].name.Contains("BLIND"))
			{
				PlayGlobal.blind = true;
			}
			else
			{
				PlayGlobal.blind = false;
			}
		}

		// Setup the Brawler Tutorial Image.
		if (level == 3)
		{
			// Only level index 3 sets this.
			showBrawlerTutorialImage = true;
		}

		GameObject tapObject;

		// Create Enemy Pool.
		for (int a = 0; a < 50; a++)
		{
			GameObject enemy = Instantiate(prefabEnemy, Vector3.zero, Quaternion.identity);
			ScriptEnemy scriptEnemy = enemy.GetComponent<ScriptEnemy>();
			enemy.transform.parent = transformEnemyPool;
			enemy.SetActive(false);
			// poolNumber is 0-based while the object name is 1-based, so pool 0 is named "Enemy
			// 1".
			scriptEnemy.poolNumber = a;
			enemy.name = "Enemy " + (a + 1);
			enemyList.Add(new EnemyList(enemy, scriptEnemy));
		}

		// Create Tap Pools.
		for (int a = 0; a < 16; a++)
		{
			// Tap B Pool
			tapObject = Instantiate(brawl.prefabTapB, Vector3.zero, Quaternion.identity);
			// Each pass adds one B then one X, so taps alternates B at even and X at odd indexes,
			// 32 objects in all, with scriptTap filled in the same order.
			tapObject.transform.parent = brawl.transformBrawl;
			tapObject.SetActive(false);
			tapObject.name = "Tap B";
			brawl.taps.Add(tapObject);
			brawl.scriptTap.Add(tapObject.GetComponent<ScriptTap>());

			// Tap X Pool
			tapObject = Instantiate(brawl.prefabTapX, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = brawl.transformBrawl;
			tapObject.SetActive(false);
			tapObject.name = "Tap X";
			brawl.taps.Add(tapObject);
			brawl.scriptTap.Add(tapObject.GetComponent<ScriptTap>());
		}

		// Create Weapon Drop Pool.
		for (int a = 0; a < 20; a++)
		{
			// The China variant swaps in green prefabs here, for blood emitters and for the blood
			// line impact.
			if (GameControl.control.specialApi == EnumSpecialApi.China)
			{
				tapObject = Instantiate(prefabSwordGreen, Vector3.zero, Quaternion.identity);
			}
			else
			{
				tapObject = Instantiate(prefabSword, Vector3.zero, Quaternion.identity);
			}
			tapObject.transform.SetParent(transformWeaponDropPool);
			tapObject.SetActive(false);
			tapObject.name = "Weapon Drop " + a;
			weaponDropList.Add(new WeaponDropList(tapObject, tapObject.GetComponent<ScriptWeaponDrop>()));
		}

		// Create Throwing Weapon Pool.
		for (int a = 0; a < 50; a++)
		{
			tapObject = Instantiate(prefabThrowingWeapon, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformThrowingWeaponPool;
			tapObject.SetActive(false);
			tapObject.name = "Throwing Weapon";
			throwingWeaponList.Add(new ThrowingWeaponList(tapObject, tapObject.GetComponent<ScriptThrowingWeapon>()));
		}

		// Create Blood Emitter Pool.
		for (int a = 0; a < 20; a++)
		{
			if (GameControl.control.specialApi == EnumSpecialApi.China)
			{
				tapObject = Instantiate(prefabBloodEmitterGreen, Vector3.zero, Quaternion.identity);
			}
			else
			{
				tapObject = Instantiate(prefabBloodEmitter, Vector3.zero, Quaternion.identity);
			}
			tapObject.transform.parent = transformBloodEmitterPool;
			tapObject.SetActive(false);
			tapObject.name = "Blood Emitter";
			bloodEmitterList.Add(new BloodEmitterList(tapObject, tapObject.GetComponent<ScriptBloodEmitter>()));
		}

		// Create Impact Pools.
		List<string> usedType = new List<string>();
		// One pool is built per distinct prefab name; a later impact type sharing a name already
		// built is skipped, so two types using one prefab with a poolNumber of 8 yield 8 objects,
		// not 16.
		for (int a = 0; a < scriptPlayStats.impactType.Length; a++)
		{
			bool create = true;
			for (int b = 0; b < usedType.Count; b++)
			{
				if (scriptPlayStats.impactType[a].prefab.name == usedType[b])
				{
					create = false;
					break;
				}
			}

			if (create)
			{
				int psn = -1;
				for (int b = 0; b < scriptPlayStats.impactPrefabStats.Length; b++)
				{
					// Takes the first stats entry whose name is contained in the prefab's string
					// form; with no match the pool size stays at 5.
					if (scriptPlayStats.impactType[a].prefab.ToString().Contains(scriptPlayStats.impactPrefabStats[b].name))
					{
						psn = b;
						break;
					}
				}
				int createNumber = 5;
				if (psn > -1) { createNumber = scriptPlayStats.impactPrefabStats[psn].poolNumber; }

				for (int b = 0; b < createNumber; b++)
				{
					if (GameControl.control.specialApi == EnumSpecialApi.China && scriptPlayStats.impactType[a].prefab.name == "Prefab Impact Blood Line")
					{
						tapObject = Instantiate(prefabImpactBloodLineGreen, Vector3.zero, Quaternion.identity);
					}
					else
					{
						tapObject = Instantiate(scriptPlayStats.impactType[a].prefab, Vector3.zero, Quaternion.identity);
					}
					tapObject.transform.parent = transformImpactPool;
					tapObject.SetActive(false);
					// Named after the listed prefab even when the green substitute was
					// instantiated, so name lookups find either variant.
					tapObject.name = scriptPlayStats.impactType[a].prefab.name;
					impactList.Add(new ImpactList(tapObject, tapObject.GetComponent<ScriptImpact>()));
					// The name is added once per created object, so usedType can repeat names;
					// only membership is checked.
					usedType.Add(scriptPlayStats.impactType[a].prefab.name);
				}
			}
		}

		// Create Weapon Beam Pool.
		for (int a = 0; a < 8; a++)
		{
			tapObject = Instantiate(prefabWeaponBeam, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformWeaponBeamPool;
			tapObject.SetActive(false);
			tapObject.name = "WeaponBeam";
			weaponBeamList.Add(new WeaponBeamList(tapObject, tapObject.GetComponent<ScriptWeaponBeam>()));
		}

		// Create Framgnet Pools.
		for (int a = 0; a < 2; a++)
		{
			tapObject = Instantiate(prefabFragmentHandGun, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformFragmentPool;
			tapObject.SetActive(false);
			tapObject.name = "Hand Gun";
			fragmentList.Add(new FragmentList(tapObject, tapObject.GetComponent<ScriptFragment>()));
		}
		// fragmentList ends up ordered as 2 hand gun, 2 shotgun, 2 sniper rifle and 6 shell
		// fragments, 12 in all, told apart by name.
		for (int a = 0; a < 2; a++)
		{
			tapObject = Instantiate(prefabFragmentShotgun, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformFragmentPool;
			tapObject.SetActive(false);
			tapObject.name = "Shotgun";
			fragmentList.Add(new FragmentList(tapObject, tapObject.GetComponent<ScriptFragment>()));
		}
		for (int a = 0; a < 2; a++)
		{
			tapObject = Instantiate(prefabFragmentSniperRifle, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformFragmentPool;
			tapObject.SetActive(false);
			tapObject.name = "Sniper Rifle";
			fragmentList.Add(new FragmentList(tapObject, tapObject.GetComponent<ScriptFragment>()));
		}
		for (int a = 0; a < 6; a++)
		{
			tapObject = Instantiate(prefabFragmentShell, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformFragmentPool;
			tapObject.SetActive(false);
			tapObject.name = "Shell";
			fragmentList.Add(new FragmentList(tapObject, tapObject.GetComponent<ScriptFragment>()));
		}

		// Create Weapon Zone Pool.
		for (int a = 0; a < 10; a++)
		{
			tapObject = Instantiate(prefabWeaponZone, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformWeaponZonePool;
			tapObject.SetActive(false);
			tapObject.name = "Weapon Zone";
			weaponZoneList.Add(new WeaponZoneList(tapObject, tapObject.GetComponent<ScriptWeaponZone>()));
		}

		// Create Boost Pool.
		for (int a = 0; a < 4; a++)
		{
			GameObject tapGameObject = Instantiate(prefabBoost, Vector3.zero, Quaternion.identity);
			tapGameObject.transform.parent = transformPoolBoost;
			tapGameObject.SetActive(false);
			tapGameObject.name = "Boost";
			boostList.Add(new BoostList(tapGameObject, tapGameObject.GetComponent<ScriptBoost>()));
		}

		// Create Head Pool.
		for (int a = 0; a < 10; a++)
		{
			tapObject = Instantiate(prefabSeveredHead, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformHeadPool;
			tapObject.SetActive(false);
			tapObject.name = "Head";
			// Severed heads use ScriptFragment, the same component as the weapon fragments.
			headList.Add(new HeadList(tapObject, tapObject.GetComponent<ScriptFragment>()));
		}

		// Create Ball Pool.
		for (int a = 0; a < 5; a++)
		{
			tapObject = Instantiate(prefabBallOfDeath, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformBallPool;
			tapObject.SetActive(false);
			tapObject.name = "Ball Of Death";
			ballList.Add(new BallList(tapObject, tapObject.GetComponent<ScriptBallOfDeath>()));
		}

		// Create Boss Fire Pool.
		for (int a = 0; a < 5; a++)
		{
			tapObject = Instantiate(prefabBossFire, Vector3.zero, Quaternion.identity);
			tapObject.transform.parent = transformBossFirePool;
			tapObject.SetActive(false);
			tapObject.name = "Boss Fire";
			bossFireList.Add(new BossFireList(tapObject, tapObject.GetComponent<ScriptBossFire>()));
		}

		// Hook Pause button
        UnityEngine.GameObject pauseArrow = GameObject.FindGameObjectWithTag("Button Arrow");
		// The pause button is found by its tag rather than through a serialized reference.
		Button pauseArrowButton = pauseArrow.GetComponent<Button>();
		// The lambda reads GameControl.control at click time, so it calls whichever instance is
		// current then.
		pauseArrowButton.onClick.AddListener(() => GameControl.control.ButtonPause());
	}

}
