/*
 * Spawns pooled combat effects (impacts, weapon beams, fragments, boss fire), drives the on-screen
 * moment banner, and sets up player movement curves, thrown-weapon launches and block or hit
 * animations. Every Create method scans its pool list of actor/script pairs for the first inactive
 * actor, fills in the script's fields, activates the actor and stops, so one call uses at most one
 * pooled object and does nothing when none is free. ApplyImpact works out an ImpactType, a contact
 * transform and an angle from the player's or enemy's attack stats before it configures the pooled
 * impact. The banner is shared state: CreateMomentBanner arms it, MomentBannerUpdate counts its
 * timer down, and RemoveMomentBanner or MomentBannerKill take it off screen. SetCurve writes the
 * player's curve start, end and duration, and AnimateResponse picks animator states, audio and a
 * camera twist from who is responding and how.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;
using RTLTMPro;
using I2.Loc;
using static UICustomizationNumbers;
using TwitchChatter;

public partial class ScriptMain : MonoBehaviour
{
    #region Create Impact
    //main create
    public void ApplyImpact(EnumImpactName impactName, EnumImpactAction impactAction, ScriptEnemy scriptEnemy = null,
        float impactAngle = 360, Vector2 worldPosition = new Vector2(), bool immediateRelease = false, EnumColorScheme colorScheme = EnumColorScheme.None, Color customColor = new Color(), Vector2 flip = new Vector2(),
        Transform customFollowTarget = null)
    {
        //find impactType to use, impactType has all parameters
        ImpactType impactType = null;

        // Linear search by name. The first matching entry wins and any later entry with the same
        // name is ignored.
        for (int i = 0; i < scriptPlayStats.impactType.Length; i++)
        {
            if (scriptPlayStats.impactType[i].name == impactName)
            {
                impactType = scriptPlayStats.impactType[i];
                break;
            }
        }

        // Set when the caller passes an angle other than the 360 default. The pooled impact then
        // starts from identity rotation instead of inheriting the contact point's rotation.
        bool overrideAngle = false;

        //find transform contact point
        Transform transformContactPoint = null;
        //find impactAngle
        AttackStats impactStats = null;
        // These defaults are used when the action matches neither branch below. Because martialArt
        // stays DuxRyu in that case, the weapon-tip step is skipped.
        ScriptWeaponDrop scriptWeaponDrop = null;
        EnumMartialArt martialArt = EnumMartialArt.DuxRyu;

        // A zero vector means no world position was given, so the impact is anchored to a contact
        // point on the player or enemy.
        if (worldPosition == new Vector2())
        {
            // Enemy-attack and attach-to-player actions read the enemy's style, stats, weapon and
            // contact point. Player-attack and attach-to-enemy actions read the player's.
            if (impactAction == EnumImpactAction.AttachToPlayerNEEDENEMYSCRIPT || impactAction == EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT)
            {
                martialArt = scriptEnemy.martialArtStyle;
                impactStats = scriptEnemy.attackStats;
                scriptWeaponDrop = scriptEnemy.scriptWeaponDropRight;
                transformContactPoint = scriptEnemy.transformContactPoint;
            }
            else if (impactAction == EnumImpactAction.FollowPlayerAttack || impactAction == EnumImpactAction.AttachToEnemyNEEDENEMYSCRIPT)
            {
                martialArt = player.martialArtStyle;
                impactStats = player.attackStats;
                scriptWeaponDrop = player.scriptWeaponDropRight;
                transformContactPoint = player.transformContactPoint;
            }

            // 360 acts as "use the attacker's own angle". For example, passing 45 keeps 45 and
            // sets overrideAngle, while passing 360 takes impactStats.impactAngle.
            if (impactAngle == 360)
            {
                impactAngle = impactStats.impactAngle;
            }
            else
            {
                overrideAngle = true;
            }

            // An unarmed DuxRyu strike with an Elbow90 contact point is turned a further quarter
            // turn. For example, a stat angle of 30 becomes 120.
            if (martialArt == EnumMartialArt.DuxRyu && impactStats.contactPoint == EnumContactPoint.Elbow90)
            {
                impactAngle += 90;
            }

            // Any style other than DuxRyu and Prop uses the weapon tip as the contact point.
            // Without a weapon drop the method returns before touching the pool.
            if (martialArt != EnumMartialArt.DuxRyu && martialArt != EnumMartialArt.Prop)
            {
                if (scriptWeaponDrop == null)
                {
                    return;
                }

                transformContactPoint = scriptWeaponDrop.transformTip;
            }

            // A custom follow target replaces every contact point chosen above, the weapon tip
            // included.
            if (customFollowTarget != null)
            {
                transformContactPoint = customFollowTarget;
            }

            // Without a contact point there is nowhere to place the impact, so nothing is spawned.
            if (transformContactPoint == null)
            {
                return;
            }
        }

        //find impact from holder to use
        for (int i = 0; i < impactList.Count; i++)
        {
            // Only inactive pooled actors are candidates. An actor is matched to the type when the
            // prefab's string form contains the actor's name.
            if (!impactList[i].actor.activeSelf)
            {
                if (impactType.prefab.ToString().Contains(impactList[i].actor.name))
                {
                    // Pooled scripts keep the values from their previous use, so every per-type
                    // parameter is copied in again here.
                    impactList[i].script.impactType = impactType;

                    impactList[i].script.impactAngle = impactAngle;

                    impactList[i].script.followTarget = transformContactPoint;

                    impactList[i].script.powScale = impactType.powScale;
                    impactList[i].script.fadeSpeed = impactType.fadeSpeed;

                    impactList[i].script.startScaleX = impactType.startScaleX;
                    impactList[i].script.endScaleX = impactType.endScaleX;

                    impactList[i].script.startScaleY = impactType.startScaleY;
                    impactList[i].script.endScaleY = impactType.endScaleY;

                    impactList[i].script.impactAction = impactAction;
                    impactList[i].script.scriptEnemy = scriptEnemy;

                    impactList[i].script.myAnimation = impactType.animationName;

                    //transform
                    if (worldPosition != new Vector2())
                    {
                        // A world position puts the impact at z 0 with no inherited rotation. The
                        // angle is applied afterwards.
                        impactList[i].actor.transform.rotation = Quaternion.identity;

                        impactList[i].actor.transform.position = new Vector3(worldPosition.x, worldPosition.y, 0);
                    }
                    else
                    {
                        // The impact sits on the contact point and, unless the angle was
                        // overridden, takes its rotation as the base.
                        impactList[i].actor.transform.position = transformContactPoint.position;

                        if (overrideAngle)
                        {
                            impactList[i].actor.transform.rotation = Quaternion.identity;
                        }
                        else
                        {
                            impactList[i].actor.transform.rotation = transformContactPoint.rotation;
                        }
                    }

                    // The impact angle is added about the z axis on top of the base rotation. For
                    // example, a contact rotation of 10° plus an angle of 120 gives 130°.
                    impactList[i].actor.transform.rotation *= Quaternion.Euler(Vector3.forward * impactAngle);
                    // Scale is reset because the same pooled actor may have been mirrored on an
                    // earlier use.
                    impactList[i].actor.transform.localScale = new Vector3(1, 1, 1);

                    //check flip scale
                    if (impactAction == EnumImpactAction.FollowPlayerAttack)
                    {
                        // transformRotateTarget above 90 is the same test that
                        // SetThrowingWeaponPositionAndDirection uses to throw leftward. Here it
                        // mirrors the impact on x and negates the starting x scale so the scale
                        // animation runs mirrored too.
                        if (player.transformRotateTarget > 90)
                        {
                            impactList[i].actor.transform.localScale = new Vector3(-1, 1, 1);

                            impactList[i].script.startScaleX = -impactType.startScaleX;
                        }
                    }
                    else if (impactAction == EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT)
                    {
                        if (scriptEnemy.transformRotateTarget > 90)
                        {
                            impactList[i].actor.transform.localScale = new Vector3(-1, 1, 1);

                            impactList[i].script.startScaleX = -impactType.startScaleX;
                        }
                    }

                    // A zero flip means none was given, and Vector3.one is stored instead.
                    if (flip != new Vector2())
                    {
                        impactList[i].script.flip = flip;
                    }
                    else
                    {
                        impactList[i].script.flip = Vector3.one;
                    }

                    //bring impact forward from body so it doesnt look like click bait
                    if (impactType.forwardMomentum)
                    {
                        if (!immediateRelease)
                        {
                            // Translate uses the actor's local axes, so after rotation this shifts
                            // the impact 2 units along its own down direction. Immediately
                            // released impacts are not shifted.
                            impactList[i].actor.transform.Translate(Vector3.down * 2);
                        }
                    }

                    //color
                    if (customColor != new Color())
                    {
                        impactList[i].script.spriteColorOutside = customColor;
                        impactList[i].script.spriteColorInside = customColor;
                        impactList[i].script.particleColor = customColor;
                    }
                    else if (impactAction == EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT || impactAction == EnumImpactAction.AttachToPlayerNEEDENEMYSCRIPT || colorScheme == EnumColorScheme.UseEnemy)
                    {
                        // Enemy-driven impacts take the enemy's color. For any enemy style other
                        // than DuxRyu, both sprite colors switch to the enemy weapon's trail color
                        // while the particles keep the enemy color.
                        impactList[i].script.spriteColorOutside = scriptEnemy.color;
                        impactList[i].script.spriteColorInside = scriptEnemy.color;
                        impactList[i].script.particleColor = scriptEnemy.color;
                        if (scriptEnemy.martialArtStyle != EnumMartialArt.DuxRyu)
                        {
                            impactList[i].script.spriteColorOutside = scriptEnemy.scriptWeaponDropRight.weaponStats.trailColor;
                            impactList[i].script.spriteColorInside = scriptEnemy.scriptWeaponDropRight.weaponStats.trailColor;
                        }

                        // PowBurst and Squash impacts are sorted behind on "enemy back" at -20 for
                        // mirrored attacks and on "FX" at 0 otherwise. Both branches set the
                        // values because pooled renderers keep whatever layer they had last.
                        if (impactName == EnumImpactName.PowBurst || impactName == EnumImpactName.Squash)
                        {
                            
                            if (scriptEnemy.mirroredAttack)
                            {
                                for (int i2 = 0; i2 < impactList[i].script.impactRenderer.Length; i2++)
                                {
                                    impactList[i].script.impactRenderer[i2].sortingLayerName = "enemy back";
                                    impactList[i].script.impactRenderer[i2].sortingOrder = -20;
                                }
                            }
                            else
                            {
                                for (int i2 = 0; i2 < impactList[i].script.impactRenderer.Length; i2++)
                                {
                                    impactList[i].script.impactRenderer[i2].sortingLayerName = "FX";
                                    impactList[i].script.impactRenderer[i2].sortingOrder = 0;
                                }
                            }
                        }
                    }
                    //default
                    else
                    {
                        // Player-driven and other impacts start from the type's own colors. Unlike
                        // the enemy branch, the player's weapon trail color is used only when a
                        // weapon drop exists and the style is neither DuxRyu nor Prop.
                        impactList[i].script.spriteColorOutside = impactType.spriteColorOutside;
                        impactList[i].script.spriteColorInside = impactType.spriteColorInside;
                        impactList[i].script.particleColor = impactType.particleColor;
                        if (player.scriptWeaponDropRight != null)
                        {
                            if (player.martialArtStyle != EnumMartialArt.DuxRyu && player.martialArtStyle != EnumMartialArt.Prop)
                            {
                                impactList[i].script.spriteColorOutside = player.scriptWeaponDropRight.weaponStats.trailColor;
                                impactList[i].script.spriteColorInside = player.scriptWeaponDropRight.weaponStats.trailColor;
                            }
                        }

                        if (impactName == EnumImpactName.PowBurst || impactName == EnumImpactName.Squash)
                        {
                            if (player.mirroredAttack)
                            {
                                for (int i2 = 0; i2 < impactList[i].script.impactRenderer.Length; i2++)
                                {
                                    impactList[i].script.impactRenderer[i2].sortingLayerName = "enemy back";
                                    impactList[i].script.impactRenderer[i2].sortingOrder = -20;
                                }
                            }
                            else
                            {
                                for (int i2 = 0; i2 < impactList[i].script.impactRenderer.Length; i2++)
                                {
                                    impactList[i].script.impactRenderer[i2].sortingLayerName = "FX";
                                    impactList[i].script.impactRenderer[i2].sortingOrder = 0;
                                }
                            }
                        }
                    }

                    //follow target
                    if (impactAction == EnumImpactAction.AttachToPlayerNEEDENEMYSCRIPT)
                    {
                        // Attach actions replace the contact point assigned earlier with the upper
                        // body of the character that was hit.
                        impactList[i].script.followTarget = player.transformBodyUpper;
                    }
                    else if (impactAction == EnumImpactAction.AttachToEnemyNEEDENEMYSCRIPT)
                    {
                        impactList[i].script.followTarget = scriptEnemy.transformBodyUpper;
                    }

                    if (immediateRelease)
                    {
                        // This runs after the attach choices, so immediate release always leaves
                        // the impact with no follow target.
                        impactList[i].script.followTarget = null;
                    }

                    //activate and init
                    impactList[i].actor.SetActive(true);

                    // Init runs after activation and after every field above has been assigned for
                    // this use.
                    impactList[i].script.Init();

                    // One impact per call; the first matching free actor is used.
                    break;
                }
            }
        }
    }
    #endregion

    #region Create Smoke
    //my helper for enemies
    public EnumImpactName FindSmokeImpact()
    {
        // The integer Range excludes its upper bound, so this yields 0 to 4 and each of the five
        // smoke variants is equally likely.
        int randomize = UnityEngine.Random.Range(0, 5);

        if (randomize == 0)
        {
            return EnumImpactName.SmokeA;
        }
        else if (randomize == 1)
        {
            return EnumImpactName.SmokeB;
        }
        else if (randomize == 2)
        {
            return EnumImpactName.SmokeC;
        }
        else if (randomize == 3)
        {
            return EnumImpactName.SmokeD;
        }
        else
        {
            return EnumImpactName.SmokeE;
        }
    }
    #endregion

    #region Create Weapon Beam
    /// <summary>
    /// Takes the first free beam, sets its localization term, color and linked weapon, and records
    /// it in recentlyCreatedWeaponBeam. When no beam is free, that field keeps its previous value.
    /// </summary>
    public void CreateWeaponBeam(Transform throwingWeapon, Color colorBeam, string text)
    {
        //find weapon beam from holder
        for (int i = 0; i < weaponBeamList.Count; i++)
        {
            if (!weaponBeamList[i].actor.activeSelf)
            {
                weaponBeamList[i].actor.SetActive(true);
                weaponBeamList[i].script.loc.SetTerm(text);
                weaponBeamList[i].script.imageSign.color = colorBeam;
                weaponBeamList[i].script.linkedThrowingWeapon = throwingWeapon;

                recentlyCreatedWeaponBeam = weaponBeamList[i];

                break;
            }
        }
    }
    #endregion

    #region Create Fragment
    public void CreateFragment(string name, Vector3 position, Quaternion rotation, Vector2 direction, float force, float torque, Color color)
    {
        //find fragment from holder
        for (int i = 0; i < fragmentList.Count; i++)
        {
            // Fragments are matched by their actor name containing the requested name, and only
            // inactive ones are used.
            if (!fragmentList[i].actor.activeSelf)
            {
                if (fragmentList[i].actor.name.Contains(name))
                {
                    //activate
                    fragmentList[i].actor.SetActive(true);

                    fragmentList[i].actor.transform.position = position;
                    fragmentList[i].actor.transform.rotation = rotation;

                    // life and fadeOut are reset because a recycled fragment may have been fading
                    // when it was last disabled.
                    fragmentList[i].script.life = 2;
                    fragmentList[i].script.fadeOut = false;

                    fragmentList[i].script.spriteRenderer.color = color;

                    // Impulse mode applies the whole push at once. For example, direction (1, 0.5)
                    // with force 4 adds a velocity change proportional to (4, 2), scaled by the
                    // body's mass.
                    fragmentList[i].script.body2D.AddForce(direction * force, ForceMode2D.Impulse);

                    // Positive 2D torque turns counterclockwise, so leftward fragments spin
                    // counterclockwise and rightward ones clockwise. A direction with x of exactly
                    // 0 takes the clockwise branch.
                    if (direction.x < 0)
                    {
                        fragmentList[i].script.body2D.AddTorque(torque, ForceMode2D.Impulse);
                    }
                    else
                    {
                        fragmentList[i].script.body2D.AddTorque(-torque, ForceMode2D.Impulse);
                    }

                    break;
                }
            }
        }
    }
    #endregion

    #region Moment Banner
    public void CreateMomentBanner(string text, float y, Color colorBackground, float timer = 0, bool quick = false, bool upDown = false, float scale = 1f, string prefix = "", string suffix = "")
    {
        // No banner is shown during the show-off game or while the round-over or survival panel is
        // open.
        if (PlayGlobal.showOffGame || scriptUIPlay.gameobjectRoundOverPanel.activeSelf || scriptUIPlay.gameobjectSurvivalPanel.activeSelf)
        {
            return;
        }

        // dontDisplay is a one-shot flag: it swallows exactly the next banner request and then
        // clears itself.
        if (momentBanner.dontDisplay)
        {
            momentBanner.dontDisplay = false;
        }
        else
        {
            momentBanner.active = true;

            #region All Strings
            // The first three Localize components all get the same prefix, suffix, lowercasing and
            // term, so every text layer of the banner shows the same string.
            for (int i = 0; i < 3; i++)
            {
                momentBanner.loc[i].TermPrefix = prefix;
                momentBanner.loc[i].TermSuffix = suffix;
                momentBanner.loc[i].PrimaryTermModifier = Localize.TermModification.ToLower;
                momentBanner.loc[i].SetTerm(text);
            }
            #endregion

            momentBanner.imageRight.color = colorBackground;

            // A timer of 0 (the default) is never counted down by MomentBannerUpdate. Such a
            // banner stays up until it is removed or killed.
            momentBanner.timer = timer;

            momentBanner.rect.localScale = new Vector3(scale, scale, 1);

            if (upDown)
            {
                momentBanner.upDown = true;
            }
            else
            {
                momentBanner.upDown = false;
            }

            // A quick banner starts the "In" clip one thirtieth of the way through its normalized
            // time instead of at the start.
            if (quick)
            {
                momentBanner.quick = true;
                //start first frame
                momentBannerAnimator.Play("Moment Banner In", 0, 1f / 30f);
            }
            else
            {
                momentBanner.quick = false;
                momentBannerAnimator.Play("Moment Banner In", 0, 0);
            }

            //set rect
            momentBanner.rect.anchoredPosition = new Vector2(0, y);
        }
    }

    /// <summary>
    /// Acts only while layer 0 is in "Moment Banner In", so a call during the Out or Idle state
    /// does nothing and does not restart the Out clip.
    /// </summary>
    public void RemoveMomentBanner()
    {
        if (momentBannerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Moment Banner In"))
        {
            momentBanner.active = false;

            momentBannerAnimator.Play("Moment Banner Out", 0, 0);
        }
    }

    /// <summary>
    /// Counts the banner timer down and closes the banner when it runs out. Nothing happens while
    /// the timer is 0 or below.
    /// </summary>
    void MomentBannerUpdate()
    {
        if (momentBanner.timer > 0)
        {
            //following player or enemy
            if (momentBanner.upDown)
            {
                // upDown banners are placed at a fixed height each run: -275 during a brawl, 75
                // for the miss and too-early terms, and 200 otherwise.
                if (brawl.active)
                {
                    momentBanner.rect.anchoredPosition = new Vector2(0, -275);
                }
                else if (momentBanner.loc[0].Term == "banner/miss" || momentBanner.loc[0].Term == "banner/too early")
                {
                    momentBanner.rect.anchoredPosition = new Vector2(0, 75);
                }
                else
                {
                    momentBanner.rect.anchoredPosition = new Vector2(0, 200);
                }
            }

            // Unscaled time keeps the countdown in real seconds. For example, a 1.5 timer ends
            // after 1.5 seconds even when time scale is slowed.
            momentBanner.timer -= Time.unscaledDeltaTime;

            if (momentBanner.timer <= 0)
            {
                // On expiry, quick banners cut straight to Idle and hide the banner object, while
                // normal banners go through RemoveMomentBanner and its Out clip.
                if (momentBanner.quick)
                {
                    momentBanner.active = false;
                    momentBannerAnimator.Play("Idle", 0, 0);
                    scriptUIPlay.gameobjectMomentBanner.SetActive(false);
                }
                else
                {
                    RemoveMomentBanner();
                }
            }
        }
    }

    /// <summary>
    /// Hides the banner at once whatever animator state it is in, with no Out animation.
    /// </summary>
    void MomentBannerKill()
    {
        momentBanner.active = false;

        momentBannerAnimator.Play("Idle", 0, 0);

        scriptUIPlay.gameobjectMomentBanner.SetActive(false);
    }
    #endregion

    #region Create Boss Fire
    /// <summary>
    /// Takes the first free boss fire and binds it to the given enemy.
    /// </summary>
    public void CreateBossFire(EnemyList enemyList)
    {
        //find
        for (int i = 0; i < bossFireList.Count; i++)
        {
            if (!bossFireList[i].actor.activeSelf)
            {
                //activate
                bossFireList[i].actor.SetActive(true);

                bossFireList[i].actor.transform.position = enemyList.actor.transform.position;

                // Setting transform.parent keeps the world position. Because the fire was first
                // moved onto the enemy, it ends up at the enemy's origin and then moves with it.
                bossFireList[i].actor.transform.parent = enemyList.actor.transform;

                bossFireList[i].script.enemyList = enemyList;

                break;
            }
        }
    }
    #endregion

    #region Create Mod Title
    /// <summary>
    /// Finds a sprite by exact name and puts it on both the renderer and its sprite mask so the two
    /// stay in step. With no match, the previous sprites remain.
    /// </summary>
    void CreateModTitle(string title)
    {
        Sprite theModTitle;

        for (int i = 0; i < GameControl.control.spriteModTitles.Length; i++)
        {
            if (GameControl.control.spriteModTitles[i].name == title)
            {
                theModTitle = GameControl.control.spriteModTitles[i];

                scriptModTitle.mainRenderer.sprite = theModTitle;

                scriptModTitle.spriteMask.sprite = theModTitle;

                break;
            }
        }
    }
    #endregion

    #region Player Character Animation Functions
    public void SetCurve(EnumCharacterAction Action, float targetX)
    {
        // Speed is clamped to 4 through 12 and mapped to 0 through 1, which blends the 4-speed and
        // 12-speed move times. For example, speed 8 gives (8-4)/8 = 0.5, halfway between the two,
        // and speed 2 gives moveTime4.
        float standardMove = Mathf.Lerp(scriptPlayStats.curveStats.moveTime4, scriptPlayStats.curveStats.moveTime12, (Mathf.Clamp(FindSpeedNoHalt(), 4f, 12f) - 4f) / 8f);

        // In no-swap brawls, a move toward a side whose bar is not the player's color becomes a
        // brawler attack. The enemy is sent the opposite way to the player's x, and the player's
        // own target becomes its current x.
        if (brawl.active && GameControl.control.brawlStats.noSwapMode)
        {
            //reset enemy nudge back here since they don't star curve right away
            brawl.enemy.script.nudgeReverse = false;

            if (Action == EnumCharacterAction.MoveRight)
            {
                if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor)
                {
                    Action = EnumCharacterAction.BrawlerAttack;
                    brawl.enemy.script.SetCurve(EnumCharacterAction.MoveLeft, player.actor.transform.position.x);
                    targetX = player.actor.transform.position.x;
                }
            }
            else if (Action == EnumCharacterAction.MoveLeft)
            {
                if (scriptBar.spriteRendererBarRite.color != scriptPlayStats.playerBarColor)
                {
                    Action = EnumCharacterAction.BrawlerAttack;
                    brawl.enemy.script.SetCurve(EnumCharacterAction.MoveRight, player.actor.transform.position.x);
                    targetX = player.actor.transform.position.x;
                }
            }
        }

        //swoosh must have a curve to start
        if (Mathf.Abs(player.actor.transform.position.x - targetX) > 0)
        {
            for (int i = 0; i < player.scriptSwoosh.Length; i++)
            {
                player.scriptSwoosh[i].curveStarted = true;
            }
        }

        player.action = Action;

        if (Action == EnumCharacterAction.BrawlerAttack)
        {
            // Brawler attacks use a fixed duration of 1.
            player.curveMoveTime = 1;
        }
        else if (Action == EnumCharacterAction.Miss)
        {
            // In slow motion a miss moves only half a unit toward the target side. A target
            // exactly at the player's x counts as rightward and gives +0.5.
            if (routineSlowMotion.active)
            {
                if (targetX < player.actor.transform.position.x)
                {
                    targetX = player.actor.transform.position.x - 0.5f;
                }
                else
                {
                    targetX = player.actor.transform.position.x + 0.5f;
                }
            }

            player.curveMoveTime = standardMove;
        }
        else if (Action == EnumCharacterAction.CounterAttack)
        {
            // Counterattacks get a zero duration.
            player.curveMoveTime = 0;
        }
        else
        {
            float distance = Mathf.Abs(player.actor.transform.position.x - targetX);

            // Beyond a camera width of travel, the extra distance blends the time toward
            // standardMove times the offscreen multiplier, reaching it at the clamp maximum. For
            // example, width 10, distance 13 and clamp 6 give t = 3/6 = 0.5.
            if (distance > PlayGlobal.cameraWidth)
            {
                player.curveMoveTime = Mathf.Lerp(standardMove, standardMove * scriptPlayStats.curveStats.offscreenMultiplier, Mathf.Clamp(distance - PlayGlobal.cameraWidth, 0, scriptPlayStats.curveStats.offscreenClampMax) / scriptPlayStats.curveStats.offscreenClampMax);
            }
            else
            {
                // These fixed times apply only within one camera width. A GetHit beyond that range
                // uses the offscreen blend instead of 0.2.
                if (Action == EnumCharacterAction.GetHit)
                {
                    player.curveMoveTime = 0.2f;
                }
                else if (specialType == EnumSpecialType.SpecialMiniFight)
                {
                    player.curveMoveTime = 0.5f;
                }
                else
                {
                    player.curveMoveTime = standardMove;
                }
            }
        }

        // The max keeps the starting duration so progress can be measured as curveMoveTime counts
        // against it. The curve always starts from the player's current x.
        player.curveMoveTimeMax = player.curveMoveTime;
        player.curveStart = player.actor.transform.position.x;
        player.curveEnd = targetX;
    }

    /// <summary>
    /// Launches the weapon at index player.attachedThrowingWeapon in throwingWeaponList. It is
    /// marked thrown, stops following, and gets a left or right direction from the same above-90
    /// test used elsewhere.
    /// </summary>
    public void SetThrowingWeaponPositionAndDirection(bool frameSkipped)
    {
        player.releasedThrowingWeapon = true;
        throwingWeaponList[player.attachedThrowingWeapon].script.wasThrown = true;
        throwingWeaponList[player.attachedThrowingWeapon].script.followingTarget = false;

        if (player.transformRotateTarget > 90)
        {
            throwingWeaponList[player.attachedThrowingWeapon].script.direction = Vector3.left;
        }
        else
        {
            throwingWeaponList[player.attachedThrowingWeapon].script.direction = Vector3.right;
        }

        // The weapon's center child is re-centred so the release position below is not offset by
        // its held pose.
        throwingWeaponList[player.attachedThrowingWeapon].script.transformCenter.localPosition = Vector3.zero;

        ////find launch direction
        float throwWeaponX;
        // Leftward throws start handOffset behind the current x, one more unit further when a
        // frame was skipped. The rotation keeps its x angle with y 180 and z -90, except arrows,
        // which are set to z 90. A 0.5 left-side miss-forgive timer is also started.
        if (player.transformRotateTarget > 90)
        {
            throwWeaponX = throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position.x - player.throwingWeaponStats.handOffset;

            if (frameSkipped)
            {
                throwWeaponX -= 1;
            }

            throwingWeaponList[player.attachedThrowingWeapon].actor.transform.rotation = Quaternion.Euler(throwingWeaponList[player.attachedThrowingWeapon].actor.transform.eulerAngles.x, 180, -90);

            player.missForgiveLeftTimer = 0.5f;

            if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.Arrow)
            {
                throwingWeaponList[player.attachedThrowingWeapon].actor.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
        }
        else
        {
            // Rightward throws mirror this, adding handOffset (plus 1 on a skipped frame),
            // starting the right-side forgive timer and facing z -90.
            throwWeaponX = throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position.x + player.throwingWeaponStats.handOffset;

            if (frameSkipped)
            {
                throwWeaponX += 1;
            }

            player.missForgiveRightTimer = 0.5f;

            throwingWeaponList[player.attachedThrowingWeapon].actor.transform.rotation = Quaternion.Euler(0, 0, -90);
        }

        // Handgun, shotgun and sniper bullets start at the gun flare. Every other weapon starts at
        // the computed x and its own release height, so throwWeaponX is not used for bullets.
        if (throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletHandGun ||
            throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletShotgun ||
            throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.martialArt == EnumMartialArt.BulletSniperRifle)
        {
            throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position = new Vector3(player.transformGunFlare.position.x, player.transformGunFlare.position.y, 0);
        }
        else
        {
            throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position = new Vector3(throwWeaponX,
                throwingWeaponList[player.attachedThrowingWeapon].script.weaponStats.releaseHeight, 0);
        }

        //get spinOffset
        if (throwingWeaponList[player.attachedThrowingWeapon].script.direction.x > 0)
        {
            throwingWeaponList[player.attachedThrowingWeapon].script.spinOffset = throwingWeaponList[player.attachedThrowingWeapon].actor.transform.
            eulerAngles.z - Quaternion.Euler(0, 0, throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position.x *
            -75f).eulerAngles.z;
        }
        else
        {
            throwingWeaponList[player.attachedThrowingWeapon].script.spinOffset = throwingWeaponList[player.attachedThrowingWeapon].actor.transform.
            eulerAngles.z - Quaternion.Euler(0, 0, throwingWeaponList[player.attachedThrowingWeapon].actor.transform.position.x *
            75f).eulerAngles.z;
        }

        // The weapon goes back to the Default layer with its backdrop one order below it,
        // replacing whatever layer it had while held.
        throwingWeaponList[player.attachedThrowingWeapon].script.weaponRenderer.sortingLayerName = "Default";
        throwingWeaponList[player.attachedThrowingWeapon].script.weaponRenderer.sortingOrder = 0;
        throwingWeaponList[player.attachedThrowingWeapon].script.backdropRenderer.sortingLayerName = "Default";
        throwingWeaponList[player.attachedThrowingWeapon].script.backdropRenderer.sortingOrder = -1;

        // The ignore list is emptied so the new throw can hit enemies that the previous throw had
        // ignored.
        throwingWeaponList[player.attachedThrowingWeapon].script.enemyIgnoreList.Clear();
    }
    #endregion

    #region Animate Block & Hit
    /// <summary>
    /// When playerResponse is true the player reacts to scriptEnemy, and when it is false the enemy
    /// reacts to the player. player.shieldOn forces the block branch even when a hit was requested.
    /// </summary>
    public void AnimateResponse(bool playerResponse, ScriptEnemy scriptEnemy, EnumAnimateResponse animateResponse, bool isSwapping = false, EnumMartialArt throwingWeapon = EnumMartialArt.Other, bool noAudio = false, bool noPitchShift = false)
    {
        // aHorL stays empty on block paths and on mirrored deaths, and the camera twist below
        // treats empty the same as "low".
        string aHorL = string.Empty;

        #region Block & Dodge
        if (animateResponse == EnumAnimateResponse.Block || player.shieldOn)
        {
            if (playerResponse)
            {
                #region Enemy is Unarmed
                if (scriptEnemy.martialArtStyle == EnumMartialArt.DuxRyu)
                {
                    if (player.martialArtStyle != EnumMartialArt.DuxRyu)
                    {
                        player.animator.SetFloat("Attack", UnityEngine.Random.Range(0, 10));
                        player.animator.Play("Weapon Block", 0, 0);
                    }
                    else
                    {
                        string enemyAttack = string.Empty;

                        // The last two characters of the attack name are parsed as the block
                        // index. For example, a name ending in "07" gives 7, while names ending in
                        // letters or shorter than two characters give 0.
                        if (scriptEnemy.attackStats.name.Length >= 2)
                        {
                            enemyAttack = scriptEnemy.attackStats.name.Substring(scriptEnemy.attackStats.name.Length - 2);
                        }

                        if (int.TryParse(enemyAttack, out int result))
                        {
                            player.animator.SetFloat("Attack", result);
                        }
                        else
                        {
                            player.animator.SetFloat("Attack", 0);
                        }

                        player.animator.Play("Unarmed Block", 0, 0);

                        // Layer 1 plays the blockDodge entry chosen by the Attack value that was
                        // just written to the animator.
                        player.animator.Play(scriptPlayStats.blockDodge[(int)player.animator.GetFloat("Attack")].ToString(), 1, 0);
                    }
                }
                #endregion
                #region Player is Unarmed
                else if (player.martialArtStyle == EnumMartialArt.DuxRyu)
                {
                    // Rerolls until a non-Block entry is drawn, so an unarmed character facing a
                    // weapon always dodges. blockDodge needs at least one non-Block entry for this
                    // loop to end.
                    int dodgeResponse;
                    do
                    {
                        dodgeResponse = UnityEngine.Random.Range(0, scriptPlayStats.blockDodge.Length);
                    }
                    while (scriptPlayStats.blockDodge[dodgeResponse] == EnumBlockDodge.Block);

                    player.animator.SetFloat("Attack", dodgeResponse);

                    player.animator.Play("Unarmed Block", 0, 0);

                    player.animator.Play(scriptPlayStats.blockDodge[(int)player.animator.GetFloat("Attack")].ToString(), 1, 0);
                }
                #endregion
                #region Both are Weapon Fighters
                else
                {
                    player.animator.SetFloat("Attack", UnityEngine.Random.Range(0, 10));
                    player.animator.Play("Weapon Block", 0, 0);
                }
                #endregion

                if (!noAudio)
                {
                    if (scriptEnemy.animator.gameObject.activeInHierarchy)
                    {
                        // The sound depends on the enemy's current Attack entry: a non-Block entry
                        // plays the miss sound and a Block entry plays both styles clashing.
                        // Nothing is heard while the enemy animator is inactive.
                        if (scriptPlayStats.blockDodge[(int)scriptEnemy.animator.GetFloat("Attack")] != EnumBlockDodge.Block)
                        {
                            AudioManager.audioManager.Hit(scriptEnemy.specificMartialArtStyle, EnumMartialArt.Miss, noPitchShift: noPitchShift);
                        }
                        else
                        {
                            AudioManager.audioManager.Hit(scriptEnemy.specificMartialArtStyle, player.specificMartialArtStyle, noPitchShift: noPitchShift);
                        }
                    }
                }
            }
            else
            {
                #region Enemy is Unarmed
                // During a tornado kick the player does not count as unarmed here, so the enemy's
                // response falls to the dodge or weapon-block branches.
                if (player.martialArtStyle == EnumMartialArt.DuxRyu && tornadoKick == false)
                {
                    if (scriptEnemy.martialArtStyle != EnumMartialArt.DuxRyu)
                    {
                        scriptEnemy.animator.SetFloat("Attack", UnityEngine.Random.Range(0, 10));
                        scriptEnemy.animator.Play("Weapon Block", 0, 0);
                    }
                    else
                    {
                        if (scriptEnemy.animator.gameObject.activeInHierarchy)
                        {
                            string playerAttack = string.Empty;

                            if (player.attackStats.name.Length >= 2)
                            {
                                playerAttack = player.attackStats.name.Substring(player.attackStats.name.Length - 2);
                            }

                            if (int.TryParse(playerAttack, out int result))
                            {
                                scriptEnemy.animator.SetFloat("Attack", result);
                            }
                            else
                            {
                                scriptEnemy.animator.SetFloat("Attack", 0);
                            }

                            scriptEnemy.animator.Play("Unarmed Block", 0, 0);

                            scriptEnemy.animator.Play(scriptPlayStats.blockDodge[(int)scriptEnemy.animator.GetFloat("Attack")].ToString(), 1, 0);
                        }
                    }
                }
                #endregion
                #region Player is Unarmed
                else if (scriptEnemy.martialArtStyle == EnumMartialArt.DuxRyu)
                {
                    int dodgeResponse;
                    do
                    {
                        dodgeResponse = UnityEngine.Random.Range(0, scriptPlayStats.blockDodge.Length);
                    }
                    while (scriptPlayStats.blockDodge[dodgeResponse] == EnumBlockDodge.Block);

                    scriptEnemy.animator.SetFloat("Attack", dodgeResponse);

                    scriptEnemy.animator.Play("Unarmed Block", 0, 0);

                    scriptEnemy.animator.Play(scriptPlayStats.blockDodge[(int)scriptEnemy.animator.GetFloat("Attack")].ToString(), 1, 0);
                }
                #endregion
                #region Both are Weapon Fighters
                else
                {
                    scriptEnemy.animator.SetFloat("Attack", UnityEngine.Random.Range(0, 10));
                    scriptEnemy.animator.Play("Weapon Block", 0, 0);
                }
                #endregion

                #region Audio
                if (!noAudio)
                {
                    // While swapping, the block sound is replaced by a plain hand whoosh.
                    if (!isSwapping)
                    {
                        if (scriptPlayStats.blockDodge[(int)player.animator.GetFloat("Attack")] != EnumBlockDodge.Block)
                        {
                            AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.Miss, noPitchShift: noPitchShift);
                        }
                        else
                        {
                            AudioManager.audioManager.Hit(player.specificMartialArtStyle, scriptEnemy.specificMartialArtStyle, noPitchShift: noPitchShift);
                        }
                    }
                    else
                    {
                        AudioManager.audioManager.Play("whoosh hand", noPitchShift: noPitchShift);
                    }
                }
                #endregion
            }
        }
        #endregion
        #region Get Hit
        else
        {
            if (playerResponse)
            {
                #region Mirror Death or Animation
                // An unarmed enemy's melee hit makes the player mirror the enemy's Attack value
                // and play "death 100".
                if (scriptEnemy != null && scriptEnemy.martialArtStyle == EnumMartialArt.DuxRyu && throwingWeapon == EnumMartialArt.Other)
                {
                    player.animator.SetFloat("Attack", scriptEnemy.animator.GetFloat("Attack"));

                    player.animator.Play("death 100", 0, 0);
                }
                else
                {
                    // Hits default to "low" and become "high" when there is no enemy, when a
                    // thrown weapon struck, or when the enemy attack targets Upper. With a random
                    // 0 to 4 this builds a state such as "get hit high 3", which is also stored in
                    // recentAnimationName.
                    aHorL = "low";

                    if (scriptEnemy == null)
                    {
                        aHorL = "high";
                    }
                    else
                    {
                        if (throwingWeapon != EnumMartialArt.Other)
                        {
                            aHorL = "high";
                        }
                        else
                        {
                            if (scriptEnemy.attackStats.attackTarget == EnumAttackHeight.Upper)
                            {
                                aHorL = "high";
                            }
                        }
                    }

                    int randomize = UnityEngine.Random.Range(0, 5); //0-4

                    player.animator.Play("get hit " + aHorL + " " + randomize, 0, 0);

                    recentAnimationName = "get hit " + aHorL + " " + randomize;

                    // High hits shake the body backward on layer 1 and low hits shake it forward.
                    if (aHorL == "high")
                    {
                        player.animator.Play("Shake Body Back", 1, 0);
                    }
                    else
                    {
                        player.animator.Play("Shake Body Front", 1, 0);
                    }
                }
                #endregion

                if (!noAudio)
                {
                    // Thrown hits use the weapon's style for the sound and melee hits use the
                    // enemy's. A hit with neither an enemy nor a weapon plays no sound.
                    if (throwingWeapon == EnumMartialArt.Other)
                    {
                        if (scriptEnemy != null)
                        {
                            AudioManager.audioManager.Hit(scriptEnemy.specificMartialArtStyle, EnumMartialArt.GetHit, noPitchShift: noPitchShift);
                        }
                    }
                    else
                    {
                        AudioManager.audioManager.Hit(throwingWeapon, EnumMartialArt.GetHit, noPitchShift: noPitchShift);
                    }
                }
            }
            else
            {
                #region Mirror Death or Animation
                // An unarmed player who is not tornado kicking makes the enemy mirror the player's
                // Attack value and die with "death 100". Unlike the player-side mirror, this path
                // also records the name.
                if (player.martialArtStyle == EnumMartialArt.DuxRyu && tornadoKick == false)
                {
                    scriptEnemy.animator.SetFloat("Attack", player.animator.GetFloat("Attack"));

                    scriptEnemy.animator.Play("death 100", 0, 0);

                    recentAnimationName = "death 100";
                }
                else
                {
                    aHorL = "low";

                    // Enemy hit height depends only on whether the player's attack targets Upper.
                    if (player.attackStats.attackTarget == EnumAttackHeight.Upper)
                    {
                        aHorL = "high";
                    }

                    int randomize = UnityEngine.Random.Range(0, 5); //0-4

                    scriptEnemy.animator.Play("get hit " + aHorL + " " + randomize, 0, 0);

                    recentAnimationName = "get hit " + aHorL + " " + randomize;

                    if (aHorL == "high")
                    {
                        scriptEnemy.animator.Play("Shake Body Back", 1, 0);
                    }
                    else
                    {
                        scriptEnemy.animator.Play("Shake Body Front", 1, 0);
                    }
                }
                #endregion

                if (!noAudio)
                {
                    // Tornado kicks play the DuxRyu hit sound whatever the player's actual style
                    // is.
                    if (tornadoKick)
                    {
                        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, noPitchShift: noPitchShift);
                    }
                    else
                    {
                        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, noPitchShift: noPitchShift);
                    }
                }
            }
        }
        #endregion

        #region Twist Camera
        // The camera twists only when the player loses a life. Facing above 90 flips the mapping:
        // high hits twist clockwise and low hits counter, and otherwise the reverse.
        if (playerResponse && animateResponse == EnumAnimateResponse.PlayerLoseLife)
        {
            if (player.transformRotateTarget > 90)
            {
                if (aHorL == "high")
                {
                    setAnimator.Play("Camera Twist Clock", 1, 0);
                }
                else
                {
                    setAnimator.Play("Camera Twist Counter", 1, 0);
                }
            }
            else
            {
                if (aHorL == "high")
                {
                    setAnimator.Play("Camera Twist Counter", 1, 0);
                }
                else
                {
                    setAnimator.Play("Camera Twist Clock", 1, 0);
                }
            }

            // Outside the mini fight the normal PlayerGetHit path runs. Inside it, only high hits
            // spawn a blood emitter at the head center.
            if (specialType != EnumSpecialType.SpecialMiniFight)
            {
                PlayerGetHit(scriptEnemy);
            }
            else
            {
                if (aHorL == "high")
                {
                    CreateBloodEmitter(player.transformHeadCenter);
                }
            }
        }
        #endregion
    }
    #endregion
}
