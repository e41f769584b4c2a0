/*
 * Spawns and dresses enemies for the play scene. It creates thrower enemies paired with a thrown
 * weapon, picks special-enemy roles from the player's skills, copies playlist nodes, colours enemy
 * bodies, and moves enemies on contact. Weapons, enemies and balls come from the pooled lists
 * throwingWeaponList, enemyList and ballList, where an inactive actor marks a free slot that is
 * reactivated and fully re-initialised. enemyStream is shared state: playListIndex selects the
 * node being spawned and gapTimer holds the wait before the next spawn. Order matters in a few
 * places: a weapon slot is claimed before an enemy, and the beam link reads
 * recentlyCreatedWeaponBeam after CreateWeaponBeam runs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Spawns a thrown weapon and a carrier enemy linked to it. The weapon type comes from the
    /// current playlist node when fromPlaylist is set; otherwise it is picked at random among
    /// three. The first free weapon slot is claimed first, then the first free enemy. playListIndex
    /// and gapTimer are only updated once an enemy has been claimed.
    /// </summary>
    private void CreateBladeStormEnemy(bool fromPlaylist)
    {
        // Starts at the enum's default value; the random branch below always overwrites it.
        EnumMartialArt weapon = new EnumMartialArt();

        if (fromPlaylist)
        {
            // Only the first entry of thrower.weapon is read, so a playlist thrower needs at least
            // one weapon entry.
            weapon = enemyStream.playlist[enemyStream.playListIndex].thrower.weapon[0].weapon;
        }
        else
        {
            // Unity's integer Random.Range excludes the upper bound, so ran is 0, 1 or 2 and
            // exactly one of the three branches runs.
            int ran = UnityEngine.Random.Range(0, 3);

            if (ran == 0)
            {
                weapon = EnumMartialArt.Dagger;
            }
            if (ran == 1)
            {
                weapon = EnumMartialArt.Shuriken;
            }
            if (ran == 2)
            {
                weapon = EnumMartialArt.Arrow;
            }
        }


        //THROWING WEAPON  /////////////////
        //--- Create Throwing Weapon ---
        int tw;
        // tw is declared outside the loop so it keeps the claimed slot after the break; if no slot
        // is free, tw ends equal to Count, which the check below catches.
        for (tw = 0; tw < throwingWeaponList.Count; tw++)
        {
            if (throwingWeaponList[tw].actor.activeSelf == false)
            {
                throwingWeaponList[tw].actor.SetActive(true);

                //Weapon Stats
                WeaponStats weaponStats = FindWeaponStats(weapon);
                // The same stats object drives the visuals, angle and trail set below.
                throwingWeaponList[tw].script.weaponStats = weaponStats;
                // Layer and order are reset on every reuse, so the weapon (order 3) always draws
                // in front of its backdrop (order 2).
                throwingWeaponList[tw].script.weaponRenderer.sortingLayerName = "Default";
                throwingWeaponList[tw].script.backdropRenderer.sortingLayerName = "Default";
                throwingWeaponList[tw].script.weaponRenderer.sortingOrder = 3;
                throwingWeaponList[tw].script.backdropRenderer.sortingOrder = 2;

                //Weapon Visuals
                throwingWeaponList[tw].script.weaponRenderer.sprite = weaponStats.imageMain;
                throwingWeaponList[tw].script.weaponRenderer.color = weaponStats.color;
                throwingWeaponList[tw].script.backdropRenderer.color = weaponStats.color;
                // Clears any offset or rotation left on the centre transform by the slot's
                // previous use.
                throwingWeaponList[tw].script.transformCenter.localPosition = Vector3.zero;
                throwingWeaponList[tw].script.transformCenter.localRotation = Quaternion.identity;
                throwingWeaponList[tw].script.addAngle = weaponStats.addAngle;
                throwingWeaponList[tw].script.trailRenderer.transform.localPosition = new Vector3(weaponStats.trailOffset.x, weaponStats.trailOffset.y, 0);
                // Reading Renderer.material gives this renderer its own material instance, so the
                // tint does not spread to other trails.
                throwingWeaponList[tw].script.trailRenderer.material.SetColor("_TintColor", weaponStats.trailColor);

                // Throw
                throwingWeaponList[tw].script.transferTime = 0;
                //--- Side ---
                EnumSide thisSide = new EnumSide();

                // Playlist nodes fix the side. Otherwise the test settings force a side only when
                // useTestStats is on, and a coin flip decides in all other cases.
                if (fromPlaylist)
                {
                    thisSide = enemyStream.playlist[enemyStream.playListIndex].thrower.side;
                }
                else
                {
                    if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Left)
                    {
                        thisSide = EnumSide.Left;
                    }
                    else if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.enemySide == EnumSide.Right)
                    {
                        thisSide = EnumSide.Right;
                    }
                    else
                    {
                        // Range(0, 2) yields 0 or 1, giving each side an even chance.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            thisSide = EnumSide.Left;
                        }
                        else
                        {
                            thisSide = EnumSide.Right;
                        }
                    }
                }


                // Left spawns sit one unit beyond camera x minus cameraWidth and travel right.
                // Right spawns mirror this; for example, with camera x 10 and cameraWidth 5, left
                // gives x 4 and right gives x 16.
                if (thisSide == EnumSide.Left)
                {
                    throwingWeaponList[tw].actor.transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1, -0.3424642f, 0);
                    throwingWeaponList[tw].actor.transform.rotation = Quaternion.Euler(throwingWeaponList[tw].actor.transform.eulerAngles.x, 0, -90);
                    throwingWeaponList[tw].script.direction = Vector3.right;
                    // Stores the gap between the actor's current z angle and a z angle of 75
                    // degrees per unit of spawn x. The right side uses -75 for the mirrored case.
                    throwingWeaponList[tw].script.spinOffset = throwingWeaponList[tw].actor.transform.eulerAngles.z - Quaternion.Euler(0, 0, throwingWeaponList[tw].actor.transform.position.x * 75f).eulerAngles.z;

                }
                else
                {
                    throwingWeaponList[tw].actor.transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1, -0.3424642f, 0);
                    // A Y rotation of 180 flips the weapon to face left for right-side spawns.
                    throwingWeaponList[tw].actor.transform.rotation = Quaternion.Euler(throwingWeaponList[tw].actor.transform.eulerAngles.x, 180, -90);
                    throwingWeaponList[tw].script.direction = Vector3.left;
                    throwingWeaponList[tw].script.spinOffset = throwingWeaponList[tw].actor.transform.eulerAngles.z - Quaternion.Euler(0, 0, throwingWeaponList[tw].actor.transform.position.x * -75f).eulerAngles.z;
                }
                // Gives the weapon a reference back to its own pool entry.
                throwingWeaponList[tw].script.throwingWeaponList = throwingWeaponList[tw];
                recentlyAttachedThrowingWeapon = tw;
                //Recycling
                throwingWeaponList[tw].script.followTarget = null;
                throwingWeaponList[tw].script.followingTarget = false;
                throwingWeaponList[tw].script.targetPlayer = true;

                break;
            }
        }


        // With no free weapon slot, no enemy is created and playListIndex is not advanced, so a
        // later playlist call reads the same node again.
        if (tw >= throwingWeaponList.Count)
        {
            return;
        }

        //ENEMY /////////////////////
        // Get Enemy //

        for (int x = 0; x < enemyList.Count; x++)
        {
            // The first inactive enemy becomes the carrier; the rest of the loop is skipped by the
            // break.
            if (enemyList[x].actor.activeSelf == false)
            {
                EnemyList recentlyCreatedEnemy = enemyList[x];

                //Enemy Reset
                recentlyCreatedEnemy.actor.SetActive(true);

                //Enemy->Set Weapon
                throwingWeaponList[tw].script.linkedEnemy = recentlyCreatedEnemy;
                // The link runs both ways, so weapon and enemy can each reach the other. The enemy
                // is marked as a weapon carrier and its rotating child object is switched off.
                recentlyCreatedEnemy.script.linkedThrowingWeapon = throwingWeaponList[tw];
                recentlyCreatedEnemy.script.isWeapon = true;
                recentlyCreatedEnemy.script.transformRotate.gameObject.SetActive(false);

                //Enemy Set
                recentlyCreatedEnemy.actor.transform.position = new Vector3(throwingWeaponList[tw].actor.transform.position.x, PlayGlobal.groundY, 0);

                if (fromPlaylist)
                {
                    recentlyCreatedEnemy.script.weaponReaction = enemyStream.playlist[enemyStream.playListIndex].thrower.weapon[0].reaction;
                }
                else
                {
                    // The reaction is drawn from a table indexed 0 to 99, so the table needs at
                    // least 100 entries. Each reaction's chance equals the share of entries
                    // holding it; for example, 25 Block entries give Block a 25 percent chance.
                    recentlyCreatedEnemy.script.weaponReaction = weaponReactionPercent[UnityEngine.Random.Range(0, 100)];
                }

                //--- Purple O ---
                recentlyCreatedEnemy.script.combo1 = EnumCombo.o;
                recentlyCreatedEnemy.script.combo2 = EnumCombo.NONE;
                recentlyCreatedEnemy.script.comboString.Clear();
                recentlyCreatedEnemy.script.comboString.Add("o");
                //Button Turn Position
                if (throwingWeaponList[tw].actor.transform.position.x < player.actor.transform.position.x)
                {
                    recentlyCreatedEnemy.script.action = EnumCharacterAction.MoveRight;
                    recentlyCreatedEnemy.script.scriptTrigger.UpdateCombo(EnumZone.Left);
                }
                else
                {
                    recentlyCreatedEnemy.script.action = EnumCharacterAction.MoveLeft;
                    recentlyCreatedEnemy.script.scriptTrigger.UpdateCombo(EnumZone.Right);
                }

                //Create new EnemyWeapon if needed
                if (recentlyCreatedEnemy.script.weaponReaction == EnumWeaponReaction.Block) { CreateWeaponBeam(throwingWeaponList[tw].actor.transform, new Color(217f / 255f, 223f / 255f, 49f / 255f, 1), "block"); }
                if (recentlyCreatedEnemy.script.weaponReaction == EnumWeaponReaction.Catch) { CreateWeaponBeam(throwingWeaponList[tw].actor.transform, new Color(116f / 255f, 212f / 255f, 90f / 255f, 1), "catch"); }
                if (recentlyCreatedEnemy.script.weaponReaction == EnumWeaponReaction.Deflect) { CreateWeaponBeam(throwingWeaponList[tw].actor.transform, new Color(209f / 255f, 166f / 255f, 75f / 255f, 1), "deflect"); }
                if (recentlyCreatedEnemy.script.weaponReaction == EnumWeaponReaction.Duck) { CreateWeaponBeam(throwingWeaponList[tw].actor.transform, new Color(201f / 255f, 86f / 255f, 190f / 255f, 1), "dodge"); }
                //Link new Weapon
                throwingWeaponList[tw].script.linkedWeaponBeam = recentlyCreatedWeaponBeam;

                // The beam is placed at the weapon's x on the ground line.
                throwingWeaponList[tw].script.linkedWeaponBeam.actor.transform.position = new Vector3(throwingWeaponList[tw].actor.transform.position.x, PlayGlobal.groundY, 0);

                //END SCENE
                if (clearingActive)
                {
                    recentlyCreatedEnemy.script.reachedTargetDistance = true;
                    recentlyCreatedEnemy.script.action = EnumCharacterAction.Clearing;
                    recentlyCreatedEnemy.script.clearingDistance = Mathf.Abs(player.actor.transform.position.x - recentlyCreatedEnemy.actor.transform.position.x);
                }

                // The level index is split into a group of 50 and an entry inside it; for example,
                // level 123 reads group 2, entry 23. The gap is drawn from a range that starts at
                // a third of that level's density, so a density of 6 gives a lower bound of 2.
                enemyStream.gapTimer = UnityEngine.Random.Range(GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density / 3, GameControl.control.levelDataGroup[level / 50].levelData[level % 50].density);

                // randomGroup counts down toward zero and never goes below it.
                if (enemyStream.randomGroup > 0)
                {
                    enemyStream.randomGroup -= 1;
                }

                // The index advances on every successful spawn, including random ones.
                enemyStream.playListIndex += 1;

                break;
            }
        }
    }

    /// <summary>
    /// Returns true when a special role would do nothing for the player right now. Those cases are:
    /// Speed while bonusSpeed equals 1; Medic at full life or in coop survival; Time unless more
    /// than one living non-thrower enemy is active; Shield while the shield is on. Every other role
    /// returns false.
    /// </summary>
    private bool CancelSpecialEnemy(int enemy)
    {
        if (
            (enemyList[enemy].script.specialEnemy == EnumSpecialEnemy.Speed && bonusSpeed == 1)
            || 
            (enemyList[enemy].script.specialEnemy == EnumSpecialEnemy.Medic && (player.lifeSlider.value == player.lifeSlider.maxValue || (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival)))
            ||
            (enemyList[enemy].script.specialEnemy == EnumSpecialEnemy.Time && !CheckTimeEnemyIsValid(1))
            ||
            (enemyList[enemy].script.specialEnemy == EnumSpecialEnemy.Shield && player.shieldOn)
            )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tries to give the enemy one special role, in a fixed priority: Medic, Shield, SlowEnemies,
    /// BallOfDeath, then Time. The first role that passes its checks is assigned and the method
    /// returns. Each role needs the matching skill owned (skillStars above 0) and SkillsCanBeUsed
    /// to pass. Medic, Shield and SlowEnemies also need cooldown below 0 and their showGod slot
    /// still false. This code only ever sets those showGod slots to true.
    /// </summary>
    private void SpecialEnemySkills(int enemy)
    {
        //------MEDIC------

        if (showGod[8] == false && PlayerSave.skillStars[8] > 0 && PlayGlobal.skillTimer[8] < 0 && player.lifeSlider.value < player.lifeSlider.maxValue)
        {
            // Medic is never offered in coop survival, matching the Medic case in
            // CancelSpecialEnemy.
            if (!(PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival))
            {
                if (SkillsCanBeUsed(EnumSkillName.Heal))
                {
                    showGod[8] = true;
                    enemyList[enemy].script.specialEnemy = EnumSpecialEnemy.Medic;
                    CreateSpecialEnemyEffect(enemyList[enemy]);
                    return;
                }
            }
        }
        //------SHIELD-----

        if (player.shieldOn == false && showGod[9] == false && PlayerSave.skillStars[9] > 0 && PlayGlobal.skillTimer[9] < 0)
        {
            if (SkillsCanBeUsed(EnumSkillName.Shield))
            {
                showGod[9] = true;
                enemyList[enemy].script.specialEnemy = EnumSpecialEnemy.Shield;
                CreateSpecialEnemyEffect(enemyList[enemy]);
                return;
            }
        }
        //------SLOWDOWN FOR ENEMIES-----
        if (showGod[10] == false && PlayerSave.skillStars[10] > 0 && PlayGlobal.skillTimer[10] < 0)
        {
            if (SkillsCanBeUsed(EnumSkillName.SlowEnemies))
            {
                showGod[10] = true;
                enemyList[enemy].script.specialEnemy = EnumSpecialEnemy.SlowEnemies;
                CreateSpecialEnemyEffect(enemyList[enemy]);
                return;
            }
        }
        //------BALL OF DEATH-----
        if (PlayerSave.skillStars[21] > 0 && PlayGlobal.skillTimer[21] < 0)
        {
            if (SkillsCanBeUsed(EnumSkillName.BallOfDeath))
            {
                // BallOfDeath enables the global ball object and records skill use. A voice line
                // plays one time in five, since Range(0, 5) yields 0 to 4.
                GameControl.control.godBall.SetActive(true);
                GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    AudioManager.audioManager.Play("voice2 22", 1);
                }

                // Cooldown length depends on the star level, 1 to 3.
                if (PlayerSave.skillStars[21] == 1) { PlayGlobal.skillTimer[21] = GameControl.control.skillStats.timer[21].time1; }
                if (PlayerSave.skillStars[21] == 2) { PlayGlobal.skillTimer[21] = GameControl.control.skillStats.timer[21].time2; }
                if (PlayerSave.skillStars[21] == 3) { PlayGlobal.skillTimer[21] = GameControl.control.skillStats.timer[21].time3; }
                // The max is stored before 2.17 is added, so the running timer starts above its
                // max; for example, a time of 20 gives max 20 and timer 22.17.
                PlayGlobal.skillTimerMax[21] = PlayGlobal.skillTimer[21];
                PlayGlobal.skillTimer[21] += 2.17f;

                // Moves the skill icon toward the end of its siblings so it draws over them, then
                // restarts its animation from the first frame.
                scriptUIPlay.imageSkillTimer[21].transform.parent.SetSiblingIndex(100);
                scriptUIPlay.animatorSkill[21].Play("skill ui (right)", 0, 0);

                // BallOfDeath enemies drop brawler and boss status. No effect is created here, and
                // CreateSpecialEnemyEffect skips this role anyway.
                enemyList[enemy].script.specialEnemy = EnumSpecialEnemy.BallOfDeath;
                enemyList[enemy].script.isBrawler = false;
                enemyList[enemy].script.isBoss = false;
                return;
            }
        }
        //------SLOWDOWN FOR TIME ENEMIES-----
        if (PlayerSave.skillStars[23] > 0 && (PlayGlobal.skillTimer[23] < 0 || skills.timeSlowRepeats > 0))
        {
            if (SkillsCanBeUsed(EnumSkillName.SlowTimeEnemies)) //moved condition so skill can be charged
            {
                bool timeEnemySpawn = false;
                // No new Time enemy is made while slow motion runs or a living Time enemy is
                // already active.
                if (routineSlowMotion.active)
                {
                    timeEnemySpawn = true;
                }
                else
                {
                    for (int x = 0; x < enemyList.Count; x++)
                    {
                        if (enemyList[x].actor.activeSelf && !enemyList[x].script.isDead && enemyList[x].script.specialEnemy == EnumSpecialEnemy.Time)
                        {
                            timeEnemySpawn = true;
                            break;
                        }
                    }
                }

                if (!timeEnemySpawn)
                {
                    // A series length follows the star level. With 3 stars, the first spawn sets
                    // repeats to 2, the next two spawns count it down, and cooldown starts on the
                    // third. With 2 stars, cooldown starts on the second spawn; with 1 star, it
                    // starts on the first.
                    if (skills.timeSlowRepeats > 0)
                    {
                        skills.timeSlowRepeats -= 1;
                    }
                    else
                    {
                        if (PlayerSave.skillStars[23] == 2)
                        {
                            skills.timeSlowRepeats = 1;
                        }

                        if (PlayerSave.skillStars[23] == 3)
                        {
                            skills.timeSlowRepeats = 2;
                        }
                    }

                    // The first Time enemy of a series sets showGod[23], and the series end
                    // re-arms firstTimeEnemy for the next series.
                    if (skills.firstTimeEnemy)
                    {
                        skills.firstTimeEnemy = false;
                        showGod[23] = true;
                    }

                    if (skills.timeSlowRepeats == 0)
                    {
                        skills.firstTimeEnemy = true;

                        //Cool Down
                        if (showGod[23]) { PlayGlobal.skillTimer[23] = GameControl.control.skillStats.timer[23].time1 / 2; }
                        else { PlayGlobal.skillTimer[23] = GameControl.control.skillStats.timer[23].time1; }
                        PlayGlobal.skillTimerMax[23] = PlayGlobal.skillTimer[23];
                        PlayGlobal.skillTimer[23] += 2.17f;

                        //Skill UI
                        scriptUIPlay.imageSkillTimer[23].transform.parent.SetSiblingIndex(100);
                        scriptUIPlay.animatorSkill[23].Play("skill ui (right)", 0, 0);
                    }

                    enemyList[enemy].script.specialEnemy = EnumSpecialEnemy.Time;
                    CreateSpecialEnemyEffect(enemyList[enemy]);
                }
            }
        }
    }


    /// <summary>
    /// Whenever a living Time enemy is active, forces the next spawn gap to 1.5 and otherwise
    /// leaves gapTimer alone.
    /// </summary>
    private void CheckForTimeEnemy()
    {
        for (int x = 0; x < enemyList.Count; x++)
        {
            if (enemyList[x].actor.activeSelf && !enemyList[x].script.isDead && enemyList[x].script.specialEnemy == EnumSpecialEnemy.Time)
            {
                enemyStream.gapTimer = 1.5f;
                break;
            }
        }
    }


    /// <summary>
    /// Copies the node 'from' field by field into the playlist's last entry, so the caller must
    /// have appended that entry first. Arrays, the boss type list and the thrower, brawler and boss
    /// detail objects are rebuilt, so later edits to one node's arrays or details do not reach the
    /// other. The source's arrays and lists must be non-null.
    /// </summary>
    private void CreateNewNode(EnemyNode from)
    {
        EnemyNode node = enemyStream.playlist[enemyStream.playlist.Count - 1];
        node.name = from.name;
        node.combo1 = from.combo1;
        node.combo2 = from.combo2;
        node.side = from.side;
        node.specialEnemy = from.specialEnemy;
        node.weapon = from.weapon;
        node.special = from.special;
        node.overrideDensity = from.overrideDensity;

        node.throwingWeapons = new EnumMartialArt[from.throwingWeapons.Length];
        for (int x = 0; x < from.throwingWeapons.Length; x++)
        {
            node.throwingWeapons[x] = from.throwingWeapons[x];
        }
 
        node.thrower = new ThrowerDetails();
        node.thrower.isThrower = from.thrower.isThrower;
        node.thrower.side = from.thrower.side;
        node.thrower.waitBetweenThrows = from.thrower.waitBetweenThrows;

        node.thrower.weapon = new ThrowerDetails.ThrowerDetailsWeapon[from.thrower.weapon.Length];
        // Each weapon entry is a new object, so changing a reaction in the copy leaves 'from'
        // unchanged.
        for (int x = 0; x < node.thrower.weapon.Length; x++)
        {
            node.thrower.weapon[x] = new ThrowerDetails.ThrowerDetailsWeapon();
            node.thrower.weapon[x].weapon = from.thrower.weapon[x].weapon;
            node.thrower.weapon[x].reaction = from.thrower.weapon[x].reaction;
        }

        node.brawler = new BrawlerDetails();
        node.brawler.isBrawler = from.brawler.isBrawler;
        node.brawler.noSwap = from.brawler.noSwap;
        node.brawler.ignoreGreyOut = from.brawler.ignoreGreyOut;

        node.brawler.combo = new string[from.brawler.combo.Length];
        for (int x = 0; x < node.brawler.combo.Length; x++)
        {
            node.brawler.combo[x] = from.brawler.combo[x];
        }

        node.boss = new BossDetails();
        node.boss.isBoss = from.boss.isBoss;
        node.boss.life = from.boss.life;
        node.boss.minComboNumber = from.boss.minComboNumber;
        node.boss.maxComboNumber = from.boss.maxComboNumber;
        node.boss.types = new List<int>();
        for (int x = 0; x < from.boss.types.Count; x++)
        {
            node.boss.types.Add(from.boss.types[x]);
        }

        //Number of Enemies
        float x1;
        // Nodes whose name parses as a number, equals "all dead" or contains "random", and
        // BallOfDeath nodes, are not counted as enemies. For example, "2.5" is skipped while any
        // non-numeric plain name adds one.
        if (!float.TryParse(node.name, out x1) && node.name != "all dead" && !node.name.Contains("random") && node.specialEnemy != EnumSpecialEnemy.BallOfDeath)
        {
            numberOfEnemies += 1;
        }
    }

    /// <summary>
    /// Sets every colour on an enemy. The base colour comes first: the brawler or boss colour,
    /// otherwise the enemyColors entry matching combo2 if set, else combo1. BallOfDeath keeps
    /// white. Special roles then repaint the body from their table row, two-combo enemies tint
    /// renderers 0 to 4, and the skin, eye and brightness settings are applied last.
    /// </summary>
    public void FindEnemyColor(ScriptEnemy scriptEnemy)
    {
        Color color = Color.white;

        if (scriptEnemy.isBrawler)
        {
            color = scriptPlayStats.brawlerColor;
            scriptEnemy.spriteRendererBlindIcon.sprite = triggerBrawler;
        }
        else if (scriptEnemy.isBoss)
        {
            color = scriptPlayStats.bossColor;
            scriptEnemy.spriteRendererBlindIcon.sprite = triggerBoss;
        }
        else if (scriptEnemy.specialEnemy != EnumSpecialEnemy.BallOfDeath)
        {
            // The first matching entry wins. With no match, colour stays white and the blind icon
            // sprite is left unchanged.
            for (int i = 0; i < scriptPlayStats.enemyColors.Length; i++)
            {
                if (
                        (scriptEnemy.combo2 != EnumCombo.NONE && scriptEnemy.combo2 == scriptPlayStats.enemyColors[i].combo)
                        ||
                        ((scriptEnemy.combo2 == EnumCombo.NONE) && (scriptEnemy.combo1 == scriptPlayStats.enemyColors[i].combo))
                    )
                {
                    color = scriptPlayStats.enemyColors[i].color;
                    scriptEnemy.spriteRendererBlindIcon.sprite = spriteBlindIcon[i];
                    scriptEnemy.spriteRendererBlindIcon.color = color;
                    break;
                }
            }
        }

        /////
        if (scriptEnemy.specialEnemy != EnumSpecialEnemy.None)
        {
            // Renderers 0 to 9 and 11 take the special body colour; renderer 10 is forced to white
            // further down. The array therefore needs at least 12 renderers.
            scriptEnemy.spriteRenderer[0].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[5].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[1].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[3].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[2].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[4].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[6].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[8].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[7].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[9].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
            scriptEnemy.spriteRenderer[11].color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;

            // MysteryCombo enemies get no sign. For the others, signEnabled is set regardless of
            // the preference, which only controls the canvas; a missing "hide signs" key reads as
            // 0, so the canvas shows.
            if (scriptEnemy.specialEnemy != EnumSpecialEnemy.MysteryCombo)
            {
                if (PlayerPrefs.GetInt("hide signs") == 0)
                {
                    scriptEnemy.canvasSign.enabled = true;
                }
                scriptEnemy.signEnabled = true;
            }

            scriptEnemy.imageSign.color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].sign;

            scriptEnemy.loc.SetTerm(scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].signText);

            scriptEnemy.scriptTrigger.spriteRendererCombo[0].sprite = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].boxImage;

			// For special enemies, the stored colour becomes the special body colour rather than
			// the combo colour.
			color = scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].body;
        }
        else
        {
            for (int f = 0; f < scriptEnemy.spriteRenderer.Length; f++)
            {
                scriptEnemy.spriteRenderer[f].color = color;
            }
        }

        // Two-combo enemies paint renderers 0 to 4 with combo1's colour, even on special enemies,
        // and keep it in colorCombo2. The base colour from combo2 stays on the rest. A multi-enemy
        // effect is attached on each such call.
        if (scriptEnemy.combo2 != EnumCombo.NONE)
        {
            for (int i = 0; i < scriptPlayStats.enemyColors.Length; i++)
            {
                if (scriptEnemy.combo1 == scriptPlayStats.enemyColors[i].combo)
                {
                    for (int k = 0; k <= 4; k++)
                    {
                        scriptEnemy.spriteRenderer[k].color = scriptPlayStats.enemyColors[i].color;
                    }

                    scriptEnemy.colorCombo2 = scriptPlayStats.enemyColors[i].color;
                    break;
                }
            }

            CreateMultiEnemyEffect(scriptEnemy.enemyList);
        }
        else
        {
            scriptEnemy.colorCombo2 = color;
        }
        /////
        scriptEnemy.spriteRenderer[10].color = Color.white;

        if (GameControl.control.toggleSkinColoredForearms.isOn)
        {
            // skinTone blends from a light skin colour at 0 to a dark one at 1; Color.Lerp clamps
            // the blend to that range. Renderers 2, 4 and 11 are overridden after all body
            // colouring.
            scriptEnemy.spriteRenderer[2].color = Color.Lerp(new Color(255f / 255f, 193f / 255f, 137f / 255f), new Color(40f / 255f, 31f / 255f, 22f / 255f), scriptEnemy.skinTone);
            scriptEnemy.spriteRenderer[4].color = Color.Lerp(new Color(255f / 255f, 193f / 255f, 137f / 255f), new Color(40f / 255f, 31f / 255f, 22f / 255f), scriptEnemy.skinTone);
            scriptEnemy.spriteRenderer[11].color = Color.Lerp(new Color(255f / 255f, 193f / 255f, 137f / 255f), new Color(40f / 255f, 31f / 255f, 22f / 255f), scriptEnemy.skinTone);
        }

        // The eye mesh colour is chosen in order: skin tone when the head toggle is on, then
        // colorCombo2 for two-combo enemies, otherwise the base colour. For two-combo enemies,
        // renderer 11 also takes colorCombo2 unless forearms are skin coloured.
        if (GameControl.control.toggleSkinColoredHead.isOn)
        {
            scriptEnemy.meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(255f / 255f, 193f / 255f, 137f / 255f), new Color(40f / 255f, 31f / 255f, 22f / 255f), scriptEnemy.skinTone));
        }
        else if (scriptEnemy.combo2 != EnumCombo.NONE)
        {
            scriptEnemy.meshRendererEyes.material.SetColor("_Color", scriptEnemy.colorCombo2);

            if (!GameControl.control.toggleSkinColoredForearms.isOn)
            {
                scriptEnemy.spriteRenderer[11].color = scriptEnemy.colorCombo2;
            }
        }
        else
        {
            scriptEnemy.meshRendererEyes.material.SetColor("_Color", color);
        }

        // Swaps the eye texture on the enemy's own material instance.
        if (GameControl.control.toggleShowEyes.isOn)
        {
            scriptEnemy.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
        }
        else
        {
            scriptEnemy.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesGone);
        }

        scriptEnemy.color = color;

        // colorBright raises each channel to at least 0.31 and keeps brighter channels; for
        // example, (0.1, 0.5, 0.2) becomes (0.31, 0.5, 0.31) with alpha 1.
        float r = color.r;
        float g = color.g;
        float b = color.b;

        if (r < 0.31f) { r = 0.31f; }
        if (g < 0.31f) { g = 0.31f; }
        if (b < 0.31f) { b = 0.31f; }

        scriptEnemy.colorBright = new Color(r, g, b);
    }


    /// <summary>
    /// Turns the enemy toward the player and sets its combo trigger zone to match. A Clearing
    /// action is left untouched, and the rotation is applied at once rather than eased.
    /// </summary>
    public void ActionUpdateTriggerComboRotation(int enemy)
    {
        if (enemyList[enemy].actor.transform.position.x < player.actor.transform.position.x)
        {
            if (enemyList[enemy].script.action != EnumCharacterAction.Clearing)
            {
                enemyList[enemy].script.action = EnumCharacterAction.MoveRight;
            }

            enemyList[enemy].script.scriptTrigger.UpdateCombo(EnumZone.Left);
            enemyList[enemy].script.transformRotateTarget = 0;
        }
        else
        {
            if (enemyList[enemy].script.action != EnumCharacterAction.Clearing)
            {
                enemyList[enemy].script.action = EnumCharacterAction.MoveLeft;
            }

            enemyList[enemy].script.scriptTrigger.UpdateCombo(EnumZone.Right);
            enemyList[enemy].script.transformRotateTarget = 180;
        }

        enemyList[enemy].script.transformRotate.rotation = Quaternion.Euler(0, enemyList[enemy].script.transformRotateTarget, 0);
    }


    /// <summary>
    /// Rebuilds comboString with one entry per character of the combo's enum name; for example,
    /// EnumCombo.o yields the single entry "o". The trigger is refreshed for the enemy's side,
    /// GetHit runs unless getHit is false, and combo2 is cleared last, so GetHit still sees the old
    /// combo2.
    /// </summary>
    private void EnemyCreateCombo(EnumCombo combo, EnemyList enemy, bool getHit = true)
    {
        char[] c = combo.ToString().ToCharArray();
        enemy.script.comboString.Clear();
        for (int x = 0; x < c.Length; x++)
        {
            enemy.script.comboString.Add(c[x].ToString());
        }

        if (enemy.actor.transform.position.x < player.actor.transform.position.x)
        {
            enemy.script.scriptTrigger.UpdateCombo(EnumZone.Left);
        }
        else
        {
            enemy.script.scriptTrigger.UpdateCombo(EnumZone.Right);
        }

        if (getHit)
        {
            enemy.script.GetHit();
        }

        enemy.script.combo2 = EnumCombo.NONE;
    }




    /// <summary>
    /// Throwers never get hats. Each call instantiates a new hat parented to the head centre. The
    /// prefab named "Prefab Hat" takes the enemy's stored colour, so FindEnemyColor must run first
    /// for that colour to be current; other hats use the colour passed in.
    /// </summary>
    private void AttachHat(ScriptEnemy scriptEnemy, GameObject hat, float y, Color color)
    {
        if (scriptEnemy.isThrower)
        {
            return;
        }

        scriptEnemy.wearingHat = true;
        GameObject hatInstance = Instantiate(hat, Vector3.zero, Quaternion.identity);
        ScriptHat scriptHat = hatInstance.GetComponent<ScriptHat>();
        scriptHat.scriptEnemy = scriptEnemy;
        if (hat.name == "Prefab Hat") { scriptHat.spriteRenderer.color = scriptEnemy.color; }
        else { scriptHat.spriteRenderer.color = color; }
        // Assigning parent keeps the world position, so the local position and rotation are set
        // afterwards to place the hat y units above the head centre.
        hatInstance.transform.parent = scriptEnemy.transformHeadCenter;
        hatInstance.transform.localPosition = new Vector3(0.0f, y, 0);
        hatInstance.transform.localRotation = Quaternion.identity;
    }



    /// <summary>
    /// Counts active, living, non-thrower enemies and returns true only when the count is strictly
    /// greater than the argument; called with 1, it needs at least two. The parameter hides the
    /// numberOfEnemies field that CreateNewNode increments.
    /// </summary>
    private bool CheckTimeEnemyIsValid(int numberOfEnemies)
    {
        int counter = 0;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower)
            {
                counter += 1;
            }
        }

        if (counter > numberOfEnemies)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// When the player is within 0.65 of the current target, every other active, living,
    /// non-thrower, non-BallOfDeath enemy is pushed 0.6 further out on its side. The player and
    /// target then each step 0.6 apart, 1.2 in total. player.targetNumber must be a valid index
    /// into enemyList.
    /// </summary>
    private void ClashMoveApart()
    {
        if (Mathf.Abs(player.actor.transform.position.x - enemyList[player.targetNumber].actor.transform.position.x) <= 0.65f)
        {
            for (int x = 0; x < enemyList.Count; x++)
            {
                if (x != player.targetNumber && enemyList[x].actor.activeSelf && !enemyList[x].script.isDead && !enemyList[x].script.isThrower && enemyList[x].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                {
                    // A Left or Right zone decides the push. With zone None, the position relative
                    // to the player decides; an enemy at exactly the player's x with zone None is
                    // not moved.
                    if ((enemyList[x].script.zone == EnumZone.Left) || (enemyList[x].script.zone == EnumZone.None && enemyList[x].actor.transform.position.x < player.actor.transform.position.x))
                    {
                        // Translate moves in the object's local space by default.
                        enemyList[x].actor.transform.Translate(Vector3.left * 0.6f);
                    }

                    if ((enemyList[x].script.zone == EnumZone.Right) || (enemyList[x].script.zone == EnumZone.None && enemyList[x].actor.transform.position.x > player.actor.transform.position.x))
                    {
                        enemyList[x].actor.transform.Translate(Vector3.right * 0.6f);
                    }
                }
            }

            // If the player and target share the same x, the else branch runs, moving the player
            // right and the target left.
            if (player.actor.transform.position.x < enemyList[player.targetNumber].actor.transform.position.x)
            {
                player.actor.transform.Translate(Vector3.left * 0.6f);
                enemyList[player.targetNumber].actor.transform.Translate(Vector3.right * 0.6f);
            }
            else
            {
                player.actor.transform.Translate(Vector3.right * 0.6f);
                enemyList[player.targetNumber].actor.transform.Translate(Vector3.left * 0.6f);
            }

            //Update button position after moving
            SetCurve(player.action, enemyList[player.targetNumber].actor.transform.position.x);
        }
    }




    /// <summary>
    /// Only BallOfDeath enemies are handled. The enemy gets a timer of 10, its sign is hidden and
    /// its rotating child is switched off, then the first free ball is linked to it both ways. If
    /// no ball is free, the enemy keeps no ball.
    /// </summary>
    private void CreateBallOfDeath(int enemy)
    {
        if (enemyList[enemy].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
        {
            //Enemy God
            enemyList[enemy].script.timerBallOfDeath = 10;
            enemyList[enemy].script.canvasSign.enabled = false;
            enemyList[enemy].script.signEnabled = false;
            enemyList[enemy].script.transformRotate.gameObject.SetActive(false);

            //Ball of Death
            for (int j = 0; j < ballList.Count; j++)
            {
                if (!ballList[j].actor.activeSelf)
                {
                    ballList[j].actor.SetActive(true);
                    ballList[j].script.scriptEnemy = enemyList[enemy].script;
                    enemyList[enemy].script.scriptBallOfDeath = ballList[j].script;

                    break;
                }
            }
        }
    }


    /// <summary>
    /// Adds a coloured aura for each special role except BallOfDeath and MysteryCombo. A new
    /// instance is parented at the enemy's origin and takes its colour from the role's sign colour.
    /// </summary>
    private void CreateSpecialEnemyEffect(EnemyList enemy)
    {
        if (enemy.script.specialEnemy != EnumSpecialEnemy.BallOfDeath && enemy.script.specialEnemy != EnumSpecialEnemy.MysteryCombo)
        {
            GameObject create = Instantiate(prefabSpecialEnemyEffect);
            create.transform.parent = enemy.actor.transform;
            create.transform.localPosition = Vector3.zero;

            ScriptSpecialEnemyEffect script = create.GetComponent<ScriptSpecialEnemyEffect>();
            script.color = scriptPlayStats.specialEnemy[(int)enemy.script.specialEnemy].sign;
            script.enemyList = enemy;
        }
    }


    /// <summary>
    /// Uses the same effect component as special enemies but sets no colour, so the prefab's own
    /// value stays.
    /// </summary>
    private void CreateMultiEnemyEffect(EnemyList enemy)
    {
        GameObject create = Instantiate(prefabMultiEnemyEffect);
        create.transform.parent = enemy.actor.transform;
        create.transform.localPosition = Vector3.zero;

        ScriptSpecialEnemyEffect script = create.GetComponent<ScriptSpecialEnemyEffect>();
        script.enemyList = enemy;
    }
}
