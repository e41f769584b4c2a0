/*
 * Drives one weapon sprite through three states. While held, MyLateUpdate blends it onto
 * followTarget and then glues it there. While flying, MyUpdate moves it under gravity and lets the
 * player or an enemy with no martial art style catch it. When it lands, it spawns a ground weapon
 * zone and disables itself. FlyOutOfHand starts a throw, and CancelWeaponDrop decides whether a
 * falling weapon may land or must fall through the ground and vanish. Neither update is a Unity
 * message: MyUpdate must run before MyLateUpdate each frame, because the rotation delta spans the
 * two calls.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class ScriptWeaponDrop : MonoBehaviour
{
    public EnumZone zone;
    public Canvas canvas;
    public UnityEngine.UI.Image imageSlash;
    public string sortingLayerName;
    /// <summary>
    /// Supplies sprites, colour, tip offsets, martial art and the instant-kill flag. MyUpdate reads
    /// it every frame, so it must be set before the first update.
    /// </summary>
    public WeaponStats weaponStats; 
    public SpriteRenderer imageMain;
    public GameObject transformTip2;
    public ParticleSystem bloodSystem;
    /// <summary>
    /// Velocity in world units per second while flying. FlyOutOfHand gives it length 20, and
    /// MyUpdate subtracts 75 units per second from its y every second.
    /// </summary>
    public Vector3 direction;
    /// <summary>
    /// Start of the catch-in blend: at catchTimer 1 the weapon sits here, and at 0 it sits on
    /// followTarget.
    /// </summary>
    public Vector3 startPosition;
    public TrailRenderer trailRenderer;
    public TrailRenderer trailRenderer2;
    /// <summary>
    /// Extra Z rotation in degrees, added to followTarget's rotation once the catch-in blend has
    /// finished.
    /// </summary>
    public float offsetAngle;
    /// <summary>
    /// Grace period after a throw. Catching and landing are only checked after it drops below zero,
    /// 0.25 s after FlyOutOfHand.
    /// </summary>
    public float flyTimer;
    /// <summary>
    /// Milliseconds accumulated toward the next whoosh sound.
    /// </summary>
    public float whooshTimer;
    /// <summary>
    /// Catch-in blend weight, counted down at 5 per real second, so a blend from 1 takes 0.2 s
    /// whatever the time scale.
    /// </summary>
    public float catchTimer;
    public bool flying;
    /// <summary>
    /// When set, the weapon is drawn at half alpha, makes no whoosh, cannot be caught, and falls to
    /// 2 units below ground before disabling instead of landing.
    /// </summary>
    public bool dontHitGround;
    /// <summary>
    /// When set, MyLateUpdate neither follows nor blends; the slash, tip and blood-emitter updates
    /// still run.
    /// </summary>
    public bool stopped;
    public bool specialComboAxe;

    public Transform transformCenter;
    public Transform transformSlash;
    public Transform transformMask;
    public Transform transformTip;

    public Transform followTarget;


    /// <summary>
    /// Recorded at the end of MyUpdate; Slash and FLipBloodEmitter compare against it in
    /// MyLateUpdate.
    /// </summary>
    private float oldAngle;
    /// <summary>
    /// -90 is the fully retracted slash; the slash grows toward 45 while the weapon swings.
    /// </summary>
    private float slashAngle = -90;
    private float oldMaskY;
    /// <summary>
    /// Time left before the next chainsaw sprite frame.
    /// </summary>
    private float chainsawTimer;

    // REFERENCES
    private Camera MainCamera;

    void Awake()
    {
        // GET CAMERA
        MainCamera = Camera.main;
    }

    // ON ENABLE
    void OnEnable()
    {
        flying = false;
        dontHitGround = false;
        imageMain.flipX = false;
        specialComboAxe = false;

        zone = EnumZone.None;
        offsetAngle = 0;

        trailRenderer.enabled = true;
        trailRenderer2.enabled = true;
        trailRenderer.Clear();
        trailRenderer2.Clear();

        transformTip2.SetActive(false);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void MyUpdate()
    {
        if (flying)
        {
            flyTimer -= Time.deltaTime;
            transform.Translate(direction * Time.deltaTime, Space.World);
            // Constant gravity of 75 units/s² pulls the throw into an arc.
            direction += Vector3.down * Time.deltaTime * 75f;

            // A combo axe always spins one way at 1350°/s; other weapons spin at 1000°/s in the
            // sense that matches their horizontal travel.
            if (specialComboAxe == true)
            {
                transformCenter.Rotate(Vector3.back * Time.deltaTime * 1350f);
            }
            else
            {
                if (direction.x > 0)
                {
                    transformCenter.Rotate(Vector3.back * Time.deltaTime * 1000f);
                }
                else
                {
                    transformCenter.Rotate(Vector3.forward * Time.deltaTime * 1000f);
                }
            }

            if (dontHitGround == false)
            {
                // Accumulates milliseconds and plays a whoosh every 180 ms, keeping the remainder.
                // At 60 fps, about 16.7 ms is added per frame, so one plays roughly every 11
                // frames.
                whooshTimer += Time.deltaTime * 1000;

                if (whooshTimer > 180)
                {
                    whooshTimer -= 180;
                    AudioManager.audioManager.Hit(weaponStats.martialArt, EnumMartialArt.Miss, false, false, false, false);
                }
            }

            if (flyTimer < 0)
            {
                if (dontHitGround == false)
                {
                    // Catches happen only after the grace period, only on the way down, and never
                    // during a beam battle.
                    if (direction.y < 0)
                    {
                        if (ScriptMain.SM.specialType != EnumSpecialType.SpecialBeamBattle)
                        {
                            bool hitPlayer = false;

                            // DETECTION FOR PLAYER CATCHING WEAPON

                            if (ScriptMain.SM.specialType == EnumSpecialType.None || specialComboAxe == true)
                            {
                                // The player can catch only when no special is active or the
                                // weapon is a combo axe. A combo axe counts as caught below y 0.35
                                // within 10 units of the player; it just stops flying and resets
                                // its spin, without disabling the object.
                                if (specialComboAxe == true && transformCenter.position.y < 0.35f && Mathf.Abs(ScriptMain.SM.player.actor.transform.position.x - transformCenter.position.x) < 10)
                                {
                                    flying = false;
                                    transformCenter.localRotation = Quaternion.identity;
                                    AudioManager.audioManager.Hit(ScriptMain.SM.player.martialArtStyleTarget, EnumMartialArt.GetHit, true, false, false, false);
                                }

                                // A normal weapon is caught only below y 0 and within 0.6 units of
                                // the player's x.
                                if (specialComboAxe == false && transformCenter.position.y < 0 && Mathf.Abs(ScriptMain.SM.player.actor.transform.position.x - transformCenter.position.x) < 0.6f)
                                {
                                    if (weaponStats.instantKill == true)
                                    {
                                        ScriptMain.SM.DeactivateWeaponZones(null, false);
                                    }

                                    // PlayerDisableWeapon runs first when the player still has a
                                    // linked prop, before the pickup below.
                                    if (ScriptMain.SM.player.linkedProp != null)
                                    {
                                        ScriptMain.SM.PlayerDisableWeapon();
                                    }

                                    hitPlayer = true;
                                    ScriptMain.SM.player.weaponHitCounter = 15;

                                    // PICKUP WEAPON
                                    ScriptMain.SM.player.martialArtStyleTarget = weaponStats.martialArt;
                                    ScriptMain.SM.PlayerPickupWeapon();

                                    // GET WEAPON ANIMATION
                                    if (ScriptMain.SM.player.animator.GetBool("Throw Mode") == false)
                                    {
                                        // In Throw Mode the grab animation, flare, crowd and
                                        // achievement are skipped, but the pickup above has
                                        // already happened.
                                        ScriptMain.SM.player.animator.Play("Grab Weapon", 0, 0);
                                        ScriptMain.SM.CreateImpact(EnumImpactName.Flare, EnumImpactAction.FollowPlayerAttack, null, 0, new Vector2(), false, 0, weaponStats.color, new Vector2(), ScriptMain.SM.player.transformHandRight);
                                        ScriptMain.SM.scriptUIPlay.gameobjectCrowd.SetActive(true);

                                        GameControl.control.SetAchievements(EnumAchievementType.CatchWeapon);
                                    }

                                    gameObject.SetActive(false);

                                    AudioManager.audioManager.Hit(ScriptMain.SM.player.martialArtStyleTarget, EnumMartialArt.GetHit, true, false, false, false);
                                }
                            }

                            // DETECTION FOR ENEMY CATCHING WEAPON

                            if (hitPlayer == false)
                            {
                                // Enemies are tried in list order, and the first eligible one in
                                // reach takes the weapon (break), so at most one enemy catches it.
                                // Eligible means active, alive, not itself a weapon or thrower,
                                // allowed to catch, unarmed, and with no chainsaw or light sword
                                // delivery in progress.
                                for (int a = 0; a < ScriptMain.SM.enemyList.Count; a++)
                                {
                                    if (ScriptMain.SM.enemyList[a].actor.activeSelf == true && ScriptMain.SM.enemyList[a].script.isDead == false && ScriptMain.SM.enemyList[a].script.isWeapon == false && ScriptMain.SM.enemyList[a].script.isThrower == false && ScriptMain.SM.enemyList[a].script.canCatchWeapon == true && ScriptMain.SM.skills.chainsawDelivering == false && ScriptMain.SM.skills.lightSwordDelivering == false && ScriptMain.SM.enemyList[a].script.martialArtStyle == EnumMartialArt.None)
                                    {
                                        if (transformCenter.position.y < 0)
                                        {
                                            if (Mathf.Abs(ScriptMain.SM.enemyList[a].actor.transform.position.x - transformCenter.position.x) < 0.6f)
                                            {
                                                ScriptMain.SM.enemyList[a].script.martialArtStyleTarget = weaponStats.martialArt;
                                                ScriptMain.SM.Idle(ScriptMain.SM.enemyList[a].script, true);

                                                // GET WEAPON ANIMATION
                                                if (ScriptMain.SM.enemyList[a].script.animator.gameObject.activeInHierarchy == true)
                                                {
                                                    // The grab animation is only played on an animator
                                                    // that is active in the hierarchy.
                                                    ScriptMain.SM.enemyList[a].script.animator.Play("Grab Weapon", 0, 0);
                                                }

                                                gameObject.SetActive(false);

                                                AudioManager.audioManager.Hit(ScriptMain.SM.enemyList[a].script.martialArtStyleTarget, EnumMartialArt.GetHit, true, false, false, false);

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (flyTimer < 0)
            {
                // Landing check: after the grace period, once the weapon is within 0.5 units above
                // ground level or lower.
                if (transformCenter.position.y < PlayGlobal.groundY + 0.5f)
                {
                    if (dontHitGround == true)
                    {
                        // A fall-through weapon keeps sinking until 2 units under the ground line
                        // before disabling.
                        if (transformCenter.position.y < PlayGlobal.groundY - 2f)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // IF CONDITIONS SAY DON'T DROP ON GROUND
                        if (CancelWeaponDrop() == true)
                        {
                            // CancelWeaponDrop is asked again here, so any change since the throw,
                            // plus a fresh random roll, applies. A cancel at this point turns the
                            // weapon into a fall-through.
                            dontHitGround = true;
                        }
                        else
                        {
                            // Landing: a weapon zone is created at this x, a blast and sound play,
                            // and the flying sprite disables.
                            flying = false;

                            // CREATE WEAPON ZONE ON GROUND
                            ScriptMain.SM.CreateWeaponZone(weaponStats, transformCenter.position.x, null, 0);

                            // play shockwave effect

                            if (weaponStats.martialArt == EnumMartialArt.LightSword)
                            {
                                // Only the base LightSword gets BlastA; its colour variants fall
                                // through to BlastC.
                                ScriptMain.SM.CreateImpact(EnumImpactName.BlastA, EnumImpactAction.WorldPosition, null, 360, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, 0, new Color());
                            }
                            else if (weaponStats.martialArt == EnumMartialArt.Chainsaw)
                            {
                                ScriptMain.SM.CreateImpact(EnumImpactName.BlastB, EnumImpactAction.WorldPosition, null, 360, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, 0, new Color());
                            }
                            else
                            {
                                ScriptMain.SM.CreateImpact(EnumImpactName.BlastC, EnumImpactAction.WorldPosition, null, 360, new Vector2(base.transform.position.x, PlayGlobal.groundY), false, 0, new Color());
                            }

                            AudioManager.audioManager.Hit(weaponStats.martialArt, EnumMartialArt.GetHit, false, false, true, false);

                            gameObject.SetActive(false);
                        }
                    }
                }
            }

            // Drifting more than one unit past cameraWidth on either side of the camera disables
            // the weapon, even during the grace period.
            if (transformCenter.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1 || transformCenter.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1)
            {
                gameObject.SetActive(false);
            }

            // Trails are cleared on every flying frame, so nothing accumulates in flight; the
            // second trail is cleared only for spears.
            trailRenderer.Clear();

            if (weaponStats.weaponType == EnumWeaponType.Spear)
            {
                trailRenderer2.Clear();
            }
        }

        // USED FOR DETECTING ROTATION DELTA
        oldAngle = transform.localEulerAngles.z;
        // These captures make the MyLateUpdate delta cover what changes between the two calls,
        // such as following the hand.
        oldMaskY = transformMask.localEulerAngles.y;

        if (dontHitGround == true)
        {
            // The alpha is only rewritten when it is not already 0.5.
            if (imageMain.color.a != 0.5f)
            {
                imageMain.color = new Color(imageMain.color.r, imageMain.color.g, imageMain.color.b, 0.5f);
            }
        }

        // ANIMATE CHAINSAW
        if (weaponStats.martialArt == EnumMartialArt.Chainsaw)
        {
            // The timer adds 0.02 s per frame change and keeps any overshoot. At 60 fps (about
            // 0.0167 s a frame), the sprite swaps on about five of every six frames.
            if (chainsawTimer > 0)
            {
                chainsawTimer -= Time.deltaTime;
            }
            else
            {
                chainsawTimer += 0.02f;

                // Cycles 1 → 2 → 3 → 1; any other sprite, such as the fly sprite, jumps to frame
                // 1.
                if (imageMain.sprite == ScriptMain.SM.spriteChainsaw1)
                {
                    imageMain.sprite = ScriptMain.SM.spriteChainsaw2;
                }
                else if (imageMain.sprite == ScriptMain.SM.spriteChainsaw2)
                {
                    imageMain.sprite = ScriptMain.SM.spriteChainsaw3;
                }
                else
                {
                    imageMain.sprite = ScriptMain.SM.spriteChainsaw1;
                }
            }
        }
    }

    public void MyLateUpdate()
    {
        if (flying == false && stopped == false)
        {
            if (catchTimer > 0)
            {
                // Unscaled time keeps the catch-in blend at real speed during slow motion.
                catchTimer -= Time.unscaledDeltaTime * 5f;

                // On the frame the timer crosses zero, it is clamped to 0 and the saved sorting
                // layer is restored. Nunchucks and flails also swap to their held sprite and set
                // the player's right-hand grip and chain sprites.
                if (catchTimer < 0)
                {
                    catchTimer = 0;
                    imageMain.sortingLayerName = sortingLayerName;

                    if (weaponStats.martialArt == EnumMartialArt.Nunchuck || weaponStats.martialArt == EnumMartialArt.Flail)
                    {
                        imageMain.sprite = weaponStats.imageMain;
                        ScriptMain.SM.player.spriteRendererHandRight.sprite = ScriptMain.SM.spriteNunchuckGripCenter;
                        ScriptMain.SM.player.spriteRendererHandRightSub1.sprite = ScriptMain.SM.spriteNunchuckChain;
                    }
                }

                // Position moves linearly from startPosition to the target as catchTimer falls.
                // Rotation uses catchTimer^0.2, which stays high longer: 0.5 gives about 0.87, so
                // the weapon stays close to unrotated until the blend is nearly done.
                transform.position = Vector3.Lerp(followTarget.position, startPosition, catchTimer);
                transform.rotation = Quaternion.Lerp(followTarget.rotation, Quaternion.identity, Mathf.Pow(catchTimer, .2f));
            }
            else
            {
                transform.position = followTarget.position;
                transform.rotation = followTarget.rotation * Quaternion.Euler(0, 0, offsetAngle);
            }

            // When the followed object goes inactive, the weapon disables with it.
            if (followTarget.gameObject.activeInHierarchy == false)
            {
                gameObject.SetActive(false);
            }
        }

        // SLASH EFFECT
        if (transformMask.gameObject.activeSelf == true)
        {
            Slash();
        }

        // FLIP TIP POSITION
        if (imageMain.flipX == true)
        {
            // The tip offset is mirrored on X so it stays on the blade side when the sprite is
            // flipped.
            transformTip.localPosition = new Vector3(-weaponStats.tipOffsetSide, weaponStats.tipOffset, 0);
        }
        else
        {
            transformTip.localPosition = new Vector3(weaponStats.tipOffsetSide, weaponStats.tipOffset, 0);
        }

        // FLIP SYSTEM
        FLipBloodEmitter();
    }

    /// <summary>
    /// angle is in degrees clockwise from straight up: 0 throws up, 90 right, -90 left. For
    /// example, 45 gives direction (14.1, 14.1). At 0 the vertical speed is still 20 − 75 × 0.25 =
    /// 1.25 upward when the grace period ends, so a catch waits until it starts falling.
    /// </summary>
    public void FlyOutOfHand(float angle, bool comboAxe = false)
    {
        flyTimer = 0.25f;
        flying = true;
        specialComboAxe = comboAxe;

        // LOOK AT CAMERA
        transform.LookAt(MainCamera.transform.position);

        // SET DIRECTION
        direction = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0) * 20;

        imageMain.sprite = weaponStats.imageFly;
        imageMain.color = weaponStats.color;

        // Decided at throw time; MyUpdate asks again when the weapon reaches the ground.
        if (CancelWeaponDrop() == true)
        {
            dontHitGround = true;
        }
        else
        {
            dontHitGround = false;
        }
    }

    // USED TO DETEREMINE IF DLYING WEAPON AS A PHYSICAL OBJECT ISN'T PLAUSIBLE
    private bool CancelWeaponDrop()
    {
        // Rules run in order and later ones override earlier ones. Cancel if the player is armed,
        // if any weapon zone is active, or on a zero random entry. Instant kill, or a weapon rack
        // delivery with an empty drop queue, lifts the cancel. Listed specials or the GlorySword
        // and GuanDao styles force it again, a combo axe lifts it, and PowerWeapon forces it last.
        bool cancel = false;

        if (ScriptMain.SM.player.martialArtStyle != EnumMartialArt.None)
        {
            cancel = true;
        }

        // CHECK WEAPON ZONES
        for (int a = 0; a < ScriptMain.SM.weaponZoneList.Count; a++)
        {
            // One active zone is enough, so the loop stops at the first.
            if (ScriptMain.SM.weaponZoneList[a].actor.activeSelf == true)
            {
                cancel = true;

                break;
            }
        }

        // CHECK PERCENT RANDOM
        if (ScriptMain.SM.weaponDropDropPercent[UnityEngine.Random.Range(0, 100)] == 0)
        {
            // Random.Range with int bounds returns 0 to 99, so weaponDropDropPercent needs at
            // least 100 entries. The roll is drawn on every call, even when a later rule overrides
            // its result.
            cancel = true;
        }

        // Example: an instant-kill weapon thrown while the player is armed is cancelled above,
        // then allowed to land here, unless a later rule cancels it again.
        if (weaponStats.instantKill == true)
        {
            cancel = false;
        }

        if (ScriptMain.SM.skills.weaponRackDelivering == true)
        {
            if (ScriptMain.SM.player.weaponDropCue.Count == 0)
            {
                cancel = false;
            }
        }

        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialChainsawBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialLightSwordBattle || ScriptMain.SM.specialType == EnumSpecialType.SpecialWindmill || ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.GlorySword || ScriptMain.SM.player.specificMartialArtStyle == EnumMartialArt.GuanDao)
        {
            cancel = true;
        }

        if (specialComboAxe == true)
        {
            cancel = false;
        }

        // Checked last, so PowerWeapon cancels even instant-kill and combo axe throws.
        if (ScriptMain.SM.roundMod == EnumRoundMod.PowerWeapon)
        {
            cancel = true;
        }

        // Cancelling a chainsaw or any light sword colour clears its delivery flag, which
        // otherwise blocks enemies from catching weapons in MyUpdate.
        if (cancel == true)
        {
            // DEACTIVATE GLOBALS
            if (weaponStats.martialArt == EnumMartialArt.Chainsaw)
            {
                if (ScriptMain.SM.skills.chainsawDelivering == true)
                {
                    ScriptMain.SM.skills.chainsawDelivering = false;
                }
            }

            if (weaponStats.martialArt == EnumMartialArt.LightSword || weaponStats.martialArt == EnumMartialArt.LightSwordBlue || weaponStats.martialArt == EnumMartialArt.LightSwordPurple || weaponStats.martialArt == EnumMartialArt.LightSwordRed)
            {
                if (ScriptMain.SM.skills.lightSwordDelivering == true)
                {
                    ScriptMain.SM.skills.lightSwordDelivering = false;
                }
            }
        }

        return cancel;
    }

    /// <summary>
    /// Points the slash mask along the swing and extends or retracts the slash arc from this
    /// frame's rotation delta.
    /// </summary>
    private void Slash()
    {
        float angle = transform.localEulerAngles.z - oldAngle;

        // localEulerAngles lies in 0..360, so a small turn across 0 reads as a big jump. Going
        // from 5 to 350 gives 345, and subtracting 360 yields -15.
        if (Mathf.Abs(angle) > 90)
        {
            angle -= 360;
        }

        // Turns of 2 degrees or less leave the mask as it is. Otherwise the mask faces forward for
        // negative turns and is mirrored about Y for positive ones.
        if (Mathf.Abs(angle) > 2)
        {
            // SWORD SLASH
            if (angle < 0)
            {
                transformMask.localRotation = Quaternion.Euler(0, 0, 0);
            }

            if (angle > 0)
            {
                transformMask.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }

        // A mask that just flipped across 90 on Y means the swing reversed, so the slash restarts
        // from -90.
        if ((oldMaskY > 90 && transformMask.localEulerAngles.y < 90) || (oldMaskY < 90 && transformMask.localEulerAngles.y > 90))
        {
            slashAngle = -90;
            transformSlash.localEulerAngles = new Vector3(0, 0, slashAngle);
        }

        // Turns between 2 and 45 degrees per frame extend the slash by that amount, capped at 45;
        // 10 degrees a frame reaches 45 from -90 in 14 frames. Anything else retracts it at 500
        // degrees per real second, about 0.27 s from 45 back to -90.
        if (Mathf.Abs(angle) > 2 && Mathf.Abs(angle) < 45)
        {
            slashAngle += Mathf.Abs(angle);
            slashAngle = Mathf.Clamp(slashAngle, -90, 45);
        }
        else
        {
            slashAngle -= Time.unscaledDeltaTime * 500;

            if (slashAngle < -90)
            {
                slashAngle = -90;
            }
        }

        transformSlash.localEulerAngles = new Vector3(0, 0, slashAngle);
    }

    // FLIP THE BLOOD EMITTER
    private void FLipBloodEmitter()
    {
        // Uses the same delta and wrap handling as Slash. The emitter turns to 175 degrees for
        // negative turns and -5 for positive ones, 180 apart, so it emits opposite ways for the
        // two swing directions.
        float angle = transform.localEulerAngles.z - oldAngle;

        if (Mathf.Abs(angle) > 90)
        {
            angle -= 360;
        }

        if (Mathf.Abs(angle) > 2)
        {
            // SWORD SLASH
            if (angle < 0)
            {
                bloodSystem.transform.localRotation = Quaternion.Euler(0, 0, 175);
            }

            if (angle > 0)
            {
                bloodSystem.transform.localRotation = Quaternion.Euler(0, 0, -5);
            }
        }
    }
}
