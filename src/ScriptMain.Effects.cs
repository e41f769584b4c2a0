/*
 * Sets up pooled combat visuals and tracks how long the player keeps a weapon. weaponZoneList,
 * weaponDropList, throwingWeaponList and bloodEmitterList are fixed pools, and each create or
 * attach method takes the first inactive entry, configures it and stops, so it does nothing when
 * every entry is busy. Player weapons follow a loop: WeaponHitCounterDown lowers
 * player.weaponHitCounter. At zero, WeaponHitDropWeapon takes the next style from
 * player.weaponDropCue, WeaponFillRack redraws the rack UI and rolls a new count, and
 * weaponCameFromRack is set for AttachWeaponDrop to read. StickWeaponInGround and
 * PullWeaponFromGround move the held weapon between the hands and transformWeaponInGround.
 * CreateImpact only queues requests into impactSetup.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Places a weapon pickup zone on the ground at world x. With a scriptProp, the zone shows that
    /// prop's colour and width instead of the weapon sprite. If every zone in the pool is already
    /// active, the call has no effect.
    /// </summary>
    public void CreateWeaponZone(WeaponStats weaponStats, float x, ScriptProp scriptProp = null, float fixedSize = 0)
    {
        for (int i = 0; i < weaponZoneList.Count; ++i)
        {
            if (!weaponZoneList[i].actor.activeSelf)
            {
                weaponZoneList[i].actor.SetActive(true);

                // && binds tighter than ||, so this reads as: no prop, no glory sword and not an
                // instant-kill weapon, and then either a rack delivery is pending or (Survival
                // mode or any non-Training submode) and a 0–99 roll beats the curve. The curve is
                // sampled at the speed clamped to 4..9, so a curve value of 30 passes for rolls 0
                // to 29.
                if (scriptProp == null && !glorySwordActive && !weaponStats.instantKill && ((PlayGlobal.gameMode == EnumGameMode.Survival || PlayGlobal.subMode != EnumSubMode.Training) && Random.Range(0, 100) < scriptPlayStats.chanceStats.multiWeaponCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(), 4, 9)) || skills.weaponRackDelivering))
                {
                    // The pending rack delivery is used up only when this branch runs. If a prop,
                    // the glory sword or an instant-kill weapon blocks the branch, the flag stays
                    // set for a later zone.
                    skills.weaponRackDelivering = false;
                    weaponZoneList[i].script.gameobjectMulti.SetActive(true);
                    // The integer overload of Random.Range excludes its upper bound, so a multi
                    // zone holds 4 to 8 weapons.
                    weaponZoneList[i].script.weapons = Random.Range(4, 9);
                    weaponZoneList[i].script.numberText.text = weaponZoneList[i].script.weapons.ToString();
                }
                else
                {
                    weaponZoneList[i].script.gameobjectMulti.SetActive(false);
                }

                weaponZoneList[i].script.weaponStats = weaponStats;
                weaponZoneList[i].actor.transform.position = new Vector3(x, PlayGlobal.groundY, 0);

                if (scriptProp != null)
                {
                    weaponZoneList[i].script.linkedProp = scriptProp;
                    weaponZoneList[i].script.weaponRenderer.enabled = false;
                    // Only the RGB channels come from the prop. The beam keeps its own current
                    // alpha.
                    weaponZoneList[i].script.beamRenderer.color = new Color(scriptProp.color.r, scriptProp.color.g, scriptProp.color.b, weaponZoneList[i].script.beamRenderer.color.a);
                }
                else
                {
                    weaponZoneList[i].script.weaponRenderer.enabled = true;
                    weaponZoneList[i].script.weaponRenderer.color = weaponStats.color;
                    weaponZoneList[i].script.weaponRenderer.sprite = weaponStats.imageFly;
                    weaponZoneList[i].script.beamRenderer.color = new Color(weaponStats.color.r, weaponStats.color.g, weaponStats.color.b, weaponZoneList[i].script.beamRenderer.color.a);
                }

                if (scriptProp != null)
                {
                    // A prop's beam target is twice the prop's width, for example width 0.75 gives
                    // 1.5. A plain weapon zone always targets 1.
                    weaponZoneList[i].script.beamScaleTarget = scriptProp.width * 2;
                }
                else
                {
                    weaponZoneList[i].script.beamScaleTarget = 1;
                }

                // The x scale is reset to zero, so a reused pooled zone starts with a collapsed
                // beam whatever width it reached before.
                weaponZoneList[i].script.transformBeam.localScale = new Vector3(0, 1, 1);

                // The Energy burst is placed 3.31 units above the zone's ground position. It still
                // passes through CreateImpact's filters, so SpecialMultiHit or noImpacts can
                // suppress it.
                if (weaponZoneList[i].script.weapons > 0)
                {
                    CreateImpact(EnumImpactName.Energy, EnumImpactAction.WorldPosition, null, 360, new Vector2(weaponZoneList[i].actor.transform.position.x, weaponZoneList[i].actor.transform.position.y + 3.31f), false, EnumColorScheme.None, default(Color), Vector2.zero);
                }

                // Stops after the first free zone, so each call activates at most one.
                break;
            }
        }
    }

    /// <summary>
    /// Handles the end of a non-physics prop weapon once its hit counter has reached zero. Physics
    /// props are handled by WeaponHitDropWeapon instead. The player then returns to bare-handed
    /// DuxRyu.
    /// </summary>
    private void PropKill(EnemyList enemy)
    {
        if (player.martialArtStyle == EnumMartialArt.Prop && player.weaponHitCounter == 0 && player.linkedProp.type != EnumPropType.Physics)
        {
            for (int i = 0; i < player.linkedProp.scriptBreakable.Length; ++i)
            {
                // Each breakable piece flies away from the enemy. An enemy left of the player
                // gives EnumSide.Left, otherwise Right, including when both share the same x.
                player.linkedProp.scriptBreakable[i].BreakApart(enemy.actor.transform.position.x < player.actor.transform.position.x ? EnumSide.Left : EnumSide.Right);
            }

            player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
            player.boxRenderer.color = Color.white;
            // The prop is deactivated before the link is cleared, because the next line drops the
            // only reference this method holds.
            player.linkedProp.Deactivate();
            player.linkedProp = null;

            Idle();
        }
    }

    /// <summary>
    /// Shuts down only active zones that carry a prop, deactivating the prop and then the zone.
    /// Plain weapon zones are left alone.
    /// </summary>
    public void DeactivateAllPropWeapons()
    {
        for (int i = 0; i < weaponZoneList.Count; ++i)
        {
            if (weaponZoneList[i].actor.activeSelf && weaponZoneList[i].script.linkedProp != null)
            {
                weaponZoneList[i].script.linkedProp.Deactivate();
                weaponZoneList[i].actor.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every active zone except ignoreWeaponZone. With excludeInstantKillWeapons set, zones
    /// whose weapon is an instant kill also stay visible. Any linked prop is deactivated together
    /// with its zone.
    /// </summary>
    public void DeactivateWeaponZones(ScriptWeaponZone ignoreWeaponZone = null, bool excludeInstantKillWeapons = false)
    {
        for (int i = 0; i < weaponZoneList.Count; ++i)
        {
            if (weaponZoneList[i].script != ignoreWeaponZone && weaponZoneList[i].actor.activeSelf)
            {
                if (!excludeInstantKillWeapons || !weaponZoneList[i].script.weaponStats.instantKill)
                {
                    if (weaponZoneList[i].script.linkedProp != null)
                    {
                        weaponZoneList[i].script.linkedProp.Deactivate();
                    }

                    weaponZoneList[i].actor.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Spawns a visible weapon that follows a hand transform, for either the player (scriptEnemy
    /// null) or an enemy. It looks the weapon up by martial-art style and sets up tips, mask,
    /// sorting and trails. A weapon that came from the rack starts with a catch animation at a
    /// point tied to the camera.
    /// </summary>
    public void AttachWeaponDrop(EnumMartialArt martialArtsStyle, Transform followTarget, string sortingLayerName, int sortingOrder, ScriptEnemy scriptEnemy)
    {
        for (int i = 0; i < weaponDropList.Count; ++i)
        {
            if (!weaponDropList[i].actor.activeSelf)
            {
                weaponDropList[i].actor.SetActive(true);

                WeaponStats tempWeaponStats = FindWeaponStats(martialArtsStyle);

                weaponDropList[i].script.weaponStats = tempWeaponStats;

                weaponDropList[i].script.transformCenter.localRotation = Quaternion.identity;
                // tipOffsetSide sets the sideways tip position and tipOffset the position along
                // the blade. Only spears place a second tip, below.
                weaponDropList[i].script.transformTip.localPosition = new Vector3(tempWeaponStats.tipOffsetSide, tempWeaponStats.tipOffset, 0);

                if (tempWeaponStats.weaponType == EnumWeaponType.Spear)
                {
                    weaponDropList[i].script.transformTip2.transform.localPosition = new Vector3(0, tempWeaponStats.tipOffset2, 0);
                }

                if (martialArtsStyle == EnumMartialArt.Nunchuck || martialArtsStyle == EnumMartialArt.Flail)
                {
                    // Nunchucks and flails pivot at the hand itself. All other weapons shift the
                    // centre along y by handOffset and keep the current x and z.
                    weaponDropList[i].script.transformCenter.localPosition = Vector3.zero;
                }
                else
                {
                    weaponDropList[i].script.transformCenter.localPosition = new Vector3(weaponDropList[i].script.transformCenter.localPosition.x, tempWeaponStats.handOffset, weaponDropList[i].script.transformCenter.localPosition.z);
                }

                weaponDropList[i].script.imageMain.enabled = true;
                weaponDropList[i].script.imageMain.color = tempWeaponStats.color;
                weaponDropList[i].script.imageMain.sortingOrder = sortingOrder;
                weaponDropList[i].script.imageMain.sprite = tempWeaponStats.imageMain;
                weaponDropList[i].script.imageMain.sortingLayerName = sortingLayerName;
                weaponDropList[i].script.sortingLayerName = sortingLayerName;
                weaponDropList[i].script.trailRenderer.material.SetColor("_TintColor", tempWeaponStats.trailColor);
                weaponDropList[i].script.canvas.sortingLayerName = sortingLayerName;

                // This matches any style whose enum name contains "Light", such as LightSword and
                // its coloured variants. Renaming or adding enum members can change which weapons
                // get the mask and slash look.
                if (weaponDropList[i].script.weaponStats.martialArt.ToString().Contains("Light"))
                {
                    // Reading activeSelf before SetActive means each object is switched only when
                    // its state actually changes. The same pattern is used for the mask and the
                    // second tip below.
                    if (weaponDropList[i].script.transformTip.gameObject.activeSelf)
                    {
                        weaponDropList[i].script.transformTip.gameObject.SetActive(false);
                    }

                    if (!weaponDropList[i].script.transformMask.gameObject.activeSelf)
                    {
                        weaponDropList[i].script.transformMask.gameObject.SetActive(true);
                    }

                    weaponDropList[i].script.transformMask.localPosition = new Vector3(0, tempWeaponStats.maskPosY, 0);
                    weaponDropList[i].script.transformMask.localScale = new Vector3(tempWeaponStats.maskScale, tempWeaponStats.maskScale, tempWeaponStats.maskScale);
                    weaponDropList[i].script.imageSlash.sprite = tempWeaponStats.imageSlash;
                    // The slash canvas draws one order above the main image so the slash stays on
                    // top of the blade.
                    weaponDropList[i].script.canvas.sortingOrder = sortingOrder + 1;
                }
                else
                {
                    if (!weaponDropList[i].script.transformTip.gameObject.activeSelf)
                    {
                        weaponDropList[i].script.transformTip.gameObject.SetActive(true);
                    }

                    if (weaponDropList[i].script.transformMask.gameObject.activeSelf)
                    {
                        weaponDropList[i].script.transformMask.gameObject.SetActive(false);
                    }
                }

                if (tempWeaponStats.weaponType == EnumWeaponType.Spear)
                {
                    if (!weaponDropList[i].script.transformTip2.activeSelf)
                    {
                        weaponDropList[i].script.transformTip2.SetActive(true);
                    }

                    weaponDropList[i].script.trailRenderer2.material.SetColor("_TintColor", tempWeaponStats.trailColor);
                }
                else
                {
                    if (weaponDropList[i].script.transformTip2.activeSelf)
                    {
                        weaponDropList[i].script.transformTip2.SetActive(false);
                    }
                }

                weaponDropList[i].script.followTarget = followTarget;
                weaponDropList[i].actor.transform.position = followTarget.position;
                weaponDropList[i].actor.transform.rotation = followTarget.rotation;

                if (weaponCameFromRack)
                {
                    // weaponCameFromRack is the flag set by WeaponHitDropWeapon. It is read here
                    // for any caller, including enemies. catchTimer 1 appears to begin the catch
                    // from startPosition, which is 0.9 units left of and 2.94 units below the
                    // camera centre.
                    weaponDropList[i].script.catchTimer = 1;

                    weaponDropList[i].script.startPosition = new Vector3(MainCamera.transform.position.x - 0.9f, MainCamera.transform.position.y - 2.94f, 0);
                    weaponDropList[i].script.imageMain.sortingLayerName = "FX";

                    if (tempWeaponStats.martialArt == EnumMartialArt.Nunchuck || tempWeaponStats.martialArt == EnumMartialArt.Flail)
                    {
                        weaponDropList[i].script.imageMain.sprite = tempWeaponStats.imageFly;

                        // A flying nunchuck or flail shows its fly sprite, so the grip and chain
                        // sprites drawn on the player's hand are cleared to avoid showing the
                        // weapon twice.
                        player.spriteRendererHandRight.sprite = null;
                        player.spriteRendererHandRightSub1.sprite = null;
                    }
                }
                else
                {
                    weaponDropList[i].script.catchTimer = 0;
                }

                if (scriptEnemy == null)
                {
                    // The owning side is chosen by the follow target's name: any name containing
                    // "Left" fills the left slot, and every other name fills the right slot.
                    if (followTarget.name.Contains("Left"))
                    {
                        player.scriptWeaponDropLeft = weaponDropList[i].script;
                    }
                    else
                    {
                        player.scriptWeaponDropRight = weaponDropList[i].script;
                    }

                    // The weapon-name banner shows only for the player, and only when no banner is
                    // already on screen.
                    if (!momentBanner.active)
                    {
                        CreateMomentBanner("weapon/" + tempWeaponStats.name, 200, tempWeaponStats.trailColor, 2);
                    }
                }
                else
                {
                    if (followTarget.name.Contains("Left"))
                    {
                        scriptEnemy.scriptWeaponDropLeft = weaponDropList[i].script;
                    }
                    else
                    {
                        scriptEnemy.scriptWeaponDropRight = weaponDropList[i].script;
                    }
                }

                // The trails are cleared after the object has moved to the hand, so the pooled
                // trail does not draw a streak from wherever it was last used.
                weaponDropList[i].script.trailRenderer.Clear();
                weaponDropList[i].script.trailRenderer2.Clear();

                break;
            }
        }
    }

    /// <summary>
    /// Attaches a pooled throwing weapon to followTarget. The weapon's sprite is drawn at order 5
    /// over its backdrop at order 4 on the given layer. snapToDestination sets transferTime to 0,
    /// and otherwise it is 1.
    /// </summary>
    public void AttachThrowingWeapon(EnumMartialArt martialArt, Transform followTarget, string sortingLayerName, bool snapToDestination, Vector3 originalPosition)
    {
        for (int i = 0; i < throwingWeaponList.Count; ++i)
        {
            if (!throwingWeaponList[i].actor.activeSelf)
            {
                throwingWeaponList[i].actor.SetActive(true);

                WeaponStats tempWeaponStats = FindWeaponStats(martialArt);

                throwingWeaponList[i].script.weaponStats = tempWeaponStats;

                throwingWeaponList[i].script.followingTarget = true;

                throwingWeaponList[i].script.SetFollowTarget(followTarget);

                throwingWeaponList[i].script.weaponRenderer.sortingLayerName = sortingLayerName;
                throwingWeaponList[i].script.backdropRenderer.sortingLayerName = sortingLayerName;
                throwingWeaponList[i].script.weaponRenderer.sortingOrder = 5;
                throwingWeaponList[i].script.backdropRenderer.sortingOrder = 4;

                throwingWeaponList[i].script.weaponRenderer.sprite = tempWeaponStats.imageMain;

                throwingWeaponList[i].script.weaponRenderer.color = tempWeaponStats.color;
                throwingWeaponList[i].script.backdropRenderer.color = tempWeaponStats.color;

                throwingWeaponList[i].script.transformCenter.localPosition = new Vector3(0, tempWeaponStats.handOffset, 0);

                throwingWeaponList[i].script.originalPostion = originalPosition;

                throwingWeaponList[i].script.transformCenter.localRotation = Quaternion.identity;
                throwingWeaponList[i].script.addAngle = tempWeaponStats.addAngle;

                throwingWeaponList[i].script.trailRenderer.transform.localPosition = new Vector3(tempWeaponStats.trailOffset.x, tempWeaponStats.trailOffset.y, 0);
                throwingWeaponList[i].script.trailRenderer.material.SetColor("_TintColor", tempWeaponStats.trailColor);

                if (snapToDestination)
                {
                    throwingWeaponList[i].script.transferTime = 0;
                }
                else
                {
                    throwingWeaponList[i].script.transferTime = 1;
                }

                throwingWeaponList[i].actor.transform.position = followTarget.position;
                throwingWeaponList[i].actor.transform.rotation = followTarget.rotation;

                // The script gets a back-reference to its own pool entry, so it can reach its
                // actor and itself later.
                throwingWeaponList[i].script.throwingWeaponList = throwingWeaponList[i];

                // Callers can read this index right after the call to find the weapon just
                // attached. If every slot is active, nothing is attached and the index keeps its
                // earlier value.
                recentlyAttachedThrowingWeapon = i;

                break;
            }
        }
    }

    /// <summary>
    /// Knocks every throwing weapon on this enemy out of the air. attachedThrowingWeapons holds
    /// indices into throwingWeaponList. The knock pushes +2 on x when transformRotateTarget is
    /// above 90, otherwise −2.
    /// </summary>
    public void RemoveAllThrowingWeapons(EnemyList enemy)
    {
        for (int i = 0; i < enemy.script.attachedThrowingWeapons.Count; ++i)
        {
            // Losing a sniper rifle this way cancels any pending sniper rifle delivery.
            if (throwingWeaponList[enemy.script.attachedThrowingWeapons[i]].script.weaponStats.martialArt == EnumMartialArt.SniperRifle && skills.sniperRifleDelivering)
            {
                skills.sniperRifleDelivering = false;
            }

            if (enemy.script.transformRotateTarget > 90)
            {
                throwingWeaponList[enemy.script.attachedThrowingWeapons[i]].script.KnockOutOfAir(new Vector2(2, 0));
            }
            else
            {
                throwingWeaponList[enemy.script.attachedThrowingWeapons[i]].script.KnockOutOfAir(new Vector2(-2, 0));
            }
        }

        // Both per-enemy lists are emptied only after the loop, because the loop reads indices
        // from attachedThrowingWeapons.
        enemy.script.throwingWeaponCue.Clear();
        enemy.script.attachedThrowingWeapons.Clear();

        // A second pass catches active throwing weapons that follow the enemy's right hand,
        // whether or not they were recorded in attachedThrowingWeapons. It uses the same sniper
        // and direction rules.
        for (int i = 0; i < throwingWeaponList.Count; ++i)
        {
            if (throwingWeaponList[i].actor.activeSelf)
            {
                if (throwingWeaponList[i].script.followTarget != null && throwingWeaponList[i].script.followTarget == enemy.script.transformHandRight)
                {
                    if (throwingWeaponList[i].script.weaponStats.martialArt == EnumMartialArt.SniperRifle && skills.sniperRifleDelivering)
                    {
                        skills.sniperRifleDelivering = false;
                    }

                    if (enemy.script.transformRotateTarget > 90)
                    {
                        throwingWeaponList[i].script.KnockOutOfAir(new Vector2(2, 0));
                    }
                    else
                    {
                        throwingWeaponList[i].script.KnockOutOfAir(new Vector2(-2, 0));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plants the held weapon in the ground. It runs only while player.weaponInGround is false and
    /// does not set that flag itself. A linked prop takes priority over hand weapons. Otherwise the
    /// right-hand weapon is planted and the left one is just hidden.
    /// </summary>
    public void StickWeaponInGround()
    {
        if (!player.weaponInGround)
        {
            if (player.linkedProp != null)
            {
                player.linkedProp.isPickedUp = false;
                player.linkedProp.followTarget = transformWeaponInGround;
                // The prop stops counting as picked up and follows transformWeaponInGround on the
                // "prop front" layer. The animation restarts from time 0 on layer 0.
                player.linkedProp.ChangeLayer("prop front");

                transformWeaponInGround.localPosition = new Vector3(0, 0.295f, 0);

                weaponInGroundAnimator.Play("weapon in ground", 0, 0);
            }
            else
            {
                if (player.scriptWeaponDropRight != null)
                {
                    player.scriptWeaponDropRight.followTarget = transformWeaponInGround;
                    player.scriptWeaponDropRight.imageMain.sortingLayerName = "Default";
                    player.scriptWeaponDropRight.imageMain.sortingOrder = -1;
                    player.scriptWeaponDropRight.imageMain.sprite = player.scriptWeaponDropRight.weaponStats.imageFly;
                    // A random 170–190° turn leaves the blade roughly upside down, tip into the
                    // ground. Together with sorting order −1 on Default, this keeps it behind
                    // other sprites.
                    player.scriptWeaponDropRight.transformCenter.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(170f, 190f)));

                    // Chain and short weapons clear the hand sprites and sit higher, at 0.55, than
                    // other weapons at 0.25.
                    if (player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Nunchuck || player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Flail || player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Tonfa || player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Kama)
                    {
                        player.spriteRendererHandRight.sprite = null;
                        player.spriteRendererHandRightSub1.sprite = null;

                        transformWeaponInGround.localPosition = new Vector3(0, 0.55f, 0);
                    }
                    else
                    {
                        transformWeaponInGround.localPosition = new Vector3(0, 0.25f, 0);
                    }

                    // The ground animation plays only when a right-hand weapon exists. With only a
                    // left weapon, that weapon is just hidden.
                    weaponInGroundAnimator.Play("weapon in ground", 0, 0);
                }

                if (player.scriptWeaponDropLeft != null)
                {
                    player.scriptWeaponDropLeft.imageMain.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Reverses StickWeaponInGround while player.weaponInGround is true. A prop gets a pickup
    /// request. Otherwise both hand weapons reattach to the player's hands on layer player.zLayer.
    /// </summary>
    public void PullWeaponFromGround()
    {
        if (player.weaponInGround)
        {
            if (player.linkedProp != null)
            {
                player.linkedProp.CuePickup();
            }
            else
            {
                if (player.scriptWeaponDropRight != null)
                {
                    if (player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Nunchuck || player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Flail)
                    {
                        // Nunchucks and flails hang from the hand's second sub-transform, matching
                        // the grip and chain sprites restored a few lines below.
                        player.scriptWeaponDropRight.followTarget = player.transformHandRightSub2;
                    }
                    else
                    {
                        player.scriptWeaponDropRight.followTarget = player.transformHandRight;
                    }

                    player.scriptWeaponDropRight.imageMain.sortingLayerName = player.zLayer;
                    // The right weapon draws at order 5 and the left at order 0, so the right-hand
                    // weapon appears in front.
                    player.scriptWeaponDropRight.imageMain.sortingOrder = 5;
                    player.scriptWeaponDropRight.imageMain.sprite = player.scriptWeaponDropRight.weaponStats.imageMain;
                    player.scriptWeaponDropRight.transformCenter.transform.localRotation = Quaternion.identity;

                    if (player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Nunchuck || player.scriptWeaponDropRight.weaponStats.martialArt == EnumMartialArt.Flail)
                    {
                        player.spriteRendererHandRight.sprite = spriteNunchuckGripCenter;
                        player.spriteRendererHandRightSub1.sprite = spriteNunchuckChain;
                    }
                }

                if (player.scriptWeaponDropLeft != null)
                {
                    player.scriptWeaponDropLeft.imageMain.enabled = true;
                    player.scriptWeaponDropLeft.followTarget = player.transformHandLeft;
                    player.scriptWeaponDropLeft.imageMain.sortingLayerName = player.zLayer;
                    player.scriptWeaponDropLeft.imageMain.sortingOrder = 0;
                    player.scriptWeaponDropLeft.transformCenter.transform.localRotation = Quaternion.identity;
                }
            }
        }
    }

    /// <summary>
    /// Spends one use of the player's weapon, with the count floored at 0, so 1 becomes 0 and 0
    /// stays 0. Nothing is spent in a PowerWeapon round, a SpecialMiniFight, or with GlorySword or
    /// GuanDao. During a brawl, chainsaws and light swords are also exempt.
    /// </summary>
    private void WeaponHitCounterDown()
    {
        if (roundMod != EnumRoundMod.PowerWeapon && specialType != EnumSpecialType.SpecialMiniFight && player.specificMartialArtStyle != EnumMartialArt.GlorySword && player.specificMartialArtStyle != EnumMartialArt.GuanDao)
        {
            if (!brawl.active || (player.specificMartialArtStyle != EnumMartialArt.Chainsaw && player.specificMartialArtStyle != EnumMartialArt.LightSword && player.specificMartialArtStyle != EnumMartialArt.LightSwordBlue && player.specificMartialArtStyle != EnumMartialArt.LightSwordPurple && player.specificMartialArtStyle != EnumMartialArt.LightSwordRed))
            {
                player.weaponHitCounter--;

                if (player.weaponHitCounter < 0)
                {
                    player.weaponHitCounter = 0;
                }
            }
        }
    }

    /// <summary>
    /// Drops the player's weapon once its count is exactly 0. A brawl, a boss, or already being
    /// bare-handed prevents the drop. A prop drops here only if it is a physics prop. The next
    /// style comes from the front of weaponDropCue, or is DuxRyu when the queue is empty.
    /// </summary>
    private void WeaponHitDropWeapon()
    {
        if (player.weaponHitCounter == 0 && !brawl.active && !boss.active && player.martialArtStyle != EnumMartialArt.DuxRyu)
        {
            if (player.martialArtStyle != EnumMartialArt.Prop || player.linkedProp.type == EnumPropType.Physics)
            {
                if (player.weaponDropCue.Count > 0)
                {
                    player.martialArtStyleTarget = player.weaponDropCue[0];
                    player.weaponDropCue.RemoveAt(0);

                    // Once the last queued weapon is taken, the rack animator plays "Off".
                    if (player.weaponDropCue.Count == 0)
                    {
                        weaponRackAnimator.Play("Off", 0, 0);
                    }

                    // WeaponFillRack redraws the rack from the shortened queue and rolls a new hit
                    // count. It must come after RemoveAt so the weapon just taken no longer shows.
                    WeaponFillRack();

                    // AttachWeaponDrop reads this flag to start the catch from the rack.
                    weaponCameFromRack = true;

                    if (specialType != EnumSpecialType.SpecialRunRound)
                    {
                        SetSlowTime(0, 0.5f, 0.25f, 0.5f, 0);
                    }
                }
                else
                {
                    player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
                }

                PlayerDisableWeapon();

                // The glory sword overrides whatever was picked above. Its weapon becomes the
                // target, the hit count is set to −1 so the == 0 check cannot trigger a drop, and
                // Idle gets true as its second argument.
                if (glorySwordActive)
                {
                    player.martialArtStyleTarget = player.gloryWeapon;
                    player.weaponHitCounter = -1;
                    Idle(null, true);
                }
                else
                {
                    Idle();
                }

                player.justDroppedWeapon = true;
            }
        }
    }

    /// <summary>
    /// Rolls the next weapon's durability at 2 to 8 hits, since the upper bound 9 is excluded. It
    /// then fills the 8 rack slots from weaponDropCue in order, hides slots past the queue's end,
    /// and leaves queued entries beyond the eighth off the rack.
    /// </summary>
    private void WeaponFillRack()
    {
        player.weaponHitCounter = Random.Range(2, 9);

        for (int i = 0; i < 8; ++i)
        {
            if (i < player.weaponDropCue.Count)
            {
                // Uses the first weaponStats entry whose martialArt matches. If none matches, that
                // slot keeps whatever sprite and visibility it had before.
                for (int j = 0; j < scriptPlayStats.weaponStats.Length; ++j)
                {
                    if (player.weaponDropCue[i] == scriptPlayStats.weaponStats[j].martialArt)
                    {
                        scriptUIPlay.weaponRack[i].enabled = true;
                        scriptUIPlay.weaponRack[i].sprite = scriptPlayStats.weaponStats[j].imageFly;
                        scriptUIPlay.weaponRack[i].color = scriptPlayStats.weaponStats[j].color;
                        scriptUIPlay.weaponRack[i].SetNativeSize();
                        break;
                    }
                }
            }
            else
            {
                scriptUIPlay.weaponRack[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Spawns a pooled blood spray that follows followTarget, or nothing when the hideBlood option
    /// is on. saliva switches the colours to cyan. The China API setting uses dark green and
    /// everything else uses red.
    /// </summary>
    public void CreateBloodEmitter(Transform followTarget, float angle = 0, bool showSwath = false, bool distance = false, bool saliva = false)
    {
        if (!GameControl.control.optionSettings.hideBlood)
        {
            for (int i = 0; i < bloodEmitterList.Count; ++i)
            {
                if (!bloodEmitterList[i].actor.activeSelf)
                {
                    bloodEmitterList[i].script.angle = angle;
                    bloodEmitterList[i].script.saliva = saliva;
                    bloodEmitterList[i].script.followTarget = followTarget;
                    bloodEmitterList[i].actor.transform.position = followTarget.position;
                    // Vector3.back is (0,0,−1), so the spray is turned clockwise by angle relative
                    // to the target. For example, angle 90 adds −90° around z.
                    bloodEmitterList[i].actor.transform.rotation = followTarget.rotation * Quaternion.Euler(Vector3.back * angle);

                    // Head hits start the spray 0.165 units along local x. Any other target starts
                    // it at 0.08.
                    if (followTarget.name == "Head Center")
                    {
                        bloodEmitterList[i].script.transformTime.localPosition = new Vector3(0.165f, 0, 0);
                    }
                    else
                    {
                        bloodEmitterList[i].script.transformTime.localPosition = new Vector3(0.08f, 0, 0);
                    }

                    bloodEmitterList[i].actor.SetActive(true);

                    // The distance effect shows only when distance is true and showSwath is false.
                    // showSwath takes precedence.
                    if (showSwath || !distance)
                    {
                        bloodEmitterList[i].script.distance.SetActive(false);
                    }
                    else if (distance)
                    {
                        bloodEmitterList[i].script.distance.SetActive(true);
                    }

                    if (showSwath)
                    {
                        bloodEmitterList[i].script.swath.SetActive(true);
                    }

                    if (saliva)
                    {
                        // MainModule is a struct, but Unity writes its property setters straight
                        // through to the particle system. Reassigning tempMain therefore moves the
                        // edit on to the next system.
                        ParticleSystem.MainModule tempMain = bloodEmitterList[i].script.timeBig.main;
                        tempMain.startColor = new Color(0, 1, 1);
                        tempMain = bloodEmitterList[i].script.timeSmall.main;
                        tempMain.startColor = new Color(0, 1, 1);
                        tempMain = bloodEmitterList[i].script.timeSub.main;
                        // The sub-emitter uses the same hue at an alpha of 100/255, about 0.39.
                        tempMain.startColor = new Color(0, 1, 1, 100 / 255f);

                        bloodEmitterList[i].script.lineRenderer.startColor = new Color(0, 1, 1);
                        bloodEmitterList[i].script.lineRenderer.endColor = new Color(0, 1, 1);
                    }
                    else
                    {
                        ParticleSystem.MainModule tempMain = bloodEmitterList[i].script.timeBig.main;

                        if (GameControl.control.specialApi == EnumSpecialApi.China)
                        {
                            tempMain.startColor = new Color(0, 90 / 255f, 0);
                            tempMain = bloodEmitterList[i].script.timeSmall.main;
                            tempMain.startColor = new Color(0, 90 / 255f, 0);
                            tempMain = bloodEmitterList[i].script.timeSub.main;
                            tempMain.startColor = new Color(0, 90 / 255f, 0, 100 / 255f);
                        }
                        else
                        {
                            tempMain.startColor = new Color(200 / 255f, 0, 0);
                            tempMain = bloodEmitterList[i].script.timeSmall.main;
                            tempMain.startColor = new Color(200 / 255f, 0, 0);
                            tempMain = bloodEmitterList[i].script.timeSub.main;
                            tempMain.startColor = new Color(200 / 255f, 0, 0, 100 / 255f);
                        }

                        if (GameControl.control.specialApi == EnumSpecialApi.China)
                        {
                            bloodEmitterList[i].script.lineRenderer.startColor = new Color(0, 90 / 255f, 0);
                            bloodEmitterList[i].script.lineRenderer.endColor = new Color(0, 90 / 255f, 0);
                        }
                        else
                        {
                            bloodEmitterList[i].script.lineRenderer.startColor = new Color(200 / 255f, 0, 0);
                            bloodEmitterList[i].script.lineRenderer.endColor = new Color(200 / 255f, 0, 0);
                        }
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks where the player's current hit bleeds from. The spray angle is 180 − (angle + 90),
    /// which is 90 − angle, so an attack angle of 30 gives 60. Grabs, counterattacks and a null
    /// attackStats produce no blood.
    /// </summary>
    private void ShowStandardBlood(ScriptEnemy enemy, bool showSwath = false)
    {
        if (player.attackStats != null)
        {
            if (player.attackType != EnumAttackType.Grab && player.attackType != EnumAttackType.CounterAttack)
            {
                if (player.martialArtStyleTarget != EnumMartialArt.DuxRyu)
                {
                    // Armed hits bleed from the head on Upper attacks and from the upper body
                    // otherwise. They get either a swath or, with distance passed as true, the
                    // distance spray.
                    if (showSwath)
                    {
                        if (player.attackStats.attackTarget == EnumAttackHeight.Upper)
                        {
                            CreateBloodEmitter(enemy.transformHeadCenter, 180 - (player.attackStats.angle + 90), true);
                        }
                        else
                        {
                            CreateBloodEmitter(enemy.transformBodyUpper, 180 - (player.attackStats.angle + 90), true);
                        }
                    }
                    else
                    {
                        if (player.attackStats.attackTarget == EnumAttackHeight.Upper)
                        {
                            CreateBloodEmitter(enemy.transformHeadCenter, 180 - (player.attackStats.angle + 90), false, true);
                        }
                        else
                        {
                            CreateBloodEmitter(enemy.transformBodyUpper, 180 - (player.attackStats.angle + 90), false, true);
                        }
                    }
                }
                else
                {
                    // Bare-handed hits bleed only on Upper attacks, from the head, and never with
                    // the distance effect. The check uses martialArtStyleTarget, the style being
                    // switched to, not the current style.
                    if (player.attackStats.attackTarget == EnumAttackHeight.Upper)
                    {
                        CreateBloodEmitter(enemy.transformHeadCenter, 180 - (player.attackStats.angle + 90), showSwath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues an impact request into impactSetup rather than spawning anything immediately. Energy
    /// impacts are dropped during SpecialMultiHit, and all impacts are dropped while noImpacts is
    /// set.
    /// </summary>
    public void CreateImpact(EnumImpactName impactName, EnumImpactAction impactAction, ScriptEnemy scriptEnemy = null, float impactAngle = 360, Vector2 worldPosition = default, bool immediateRelease = false, EnumColorScheme colorScheme = EnumColorScheme.None, Color customColor = default, Vector2 flip = default, Transform customFollowTarget = null)
    {
        if (specialType == EnumSpecialType.SpecialMultiHit && impactName == EnumImpactName.Energy)
        {
            return;
        }

        if (!noImpacts)
        {
            impactSetup.Add(new ImpactSetup(impactName, impactAction, scriptEnemy, impactAngle, worldPosition, immediateRelease, colorScheme, customColor, flip, customFollowTarget));
        }
    }
}
