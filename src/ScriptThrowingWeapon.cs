/*
 * Runs one pooled thrown weapon or projectile through its states: flying straight, following a
 * transform such as a hand, a cue slot or the player's body, tumbling under physics after being
 * knocked loose, or stuck in the player. MyUpdate is not a Unity message, so it runs only when
 * another script calls it. It moves the weapon, spins blades and thrown guns, plays whoosh or shot
 * sounds, resolves hits on the nearest enemy ahead and flags deactivate. LateUpdate then places
 * followers, toggles the backdrop and trail, and disables the object once deactivate is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptThrowingWeapon : MonoBehaviour
{
    /// <summary>
    /// martialArt picks the spin, sound and collider branches below. speed sets flight speed and
    /// whoosh rate. ammoNotShown drives AmmoNotShown and one backdrop rule.
    /// </summary>
    public WeaponStats weaponStats;
    private ScriptEnemy target;
    private Camera MainCamera;
    /// <summary>
    /// Extra Z rotation that LateUpdate adds, together with addAngle, on top of the follow target's
    /// rotation. HitPlayer sets it to -90 for daggers and 90 for everything else.
    /// </summary>
    public float offsetAngle;
    public float addAngle;
    /// <summary>
    /// Blend weight from followTarget (0) to originalPostion (1). LateUpdate lowers it by 5 per
    /// unscaled second, so a transfer starting at 1 takes 0.2s.
    /// </summary>
    public float transferTime;
    /// <summary>
    /// Seconds left before a knocked-loose weapon deactivates. KnockOutOfAir sets it to 3.
    /// </summary>
    public float airTimer;
    /// <summary>
    /// Added to the position-based Z angle of spinning weapons, shifting their orientation without
    /// changing the spin rate.
    /// </summary>
    public float spinOffset;
    public float spinCounter;
    public float scaleCounter;
    /// <summary>
    /// Countdown to the next whoosh. OnEnable zeroes it so the first sound plays at once.
    /// Single-shot sounds set it to 1000000 so they play once per use.
    /// </summary>
    public float swooshTimer;
    public bool followingTarget;
    public bool deactivate;
    public bool targetPlayer;
    public bool knockedOutOfTheAir;
    public bool inPlayer;
    /// <summary>
    /// True while followTarget is one of ScriptMain.SM.throwingCueSlots, as set by SetFollowTarget.
    /// In-cue ammo weapons stay visible and keep their backdrop.
    /// </summary>
    public bool inCue;
    public bool hitEnemy;
    public bool deflected;
    public bool ducked;
    public bool parented;
    /// <summary>
    /// Cleared at the start of every MyUpdate and set again while a player weapon checks for enemy
    /// hits. LateUpdate hides the backdrop while it is true.
    /// </summary>
    public bool isAttackingEnemy;
    public bool wasThrown;
    public Transform followTarget;
    public Transform transformCenter;
    public Vector3 direction;
    public Vector3 originalCenterPosition;
    /// <summary>
    /// Start point of a transfer. While transferTime is 1, LateUpdate places the weapon here.
    /// </summary>
    public Vector3 originalPostion;
    public BoxCollider2D boxCollider;
    public TrailRenderer trailRenderer;
    public SpriteRenderer weaponRenderer;
    public SpriteRenderer backdropRenderer;
    public ScriptEnemy scriptEnemy;
    public Rigidbody2D myRigidBody;
    /// <summary>
    /// Non-null while the weapon belongs to an enemy's throw. Such weapons are not translated by
    /// MyUpdate, skip the off-screen checks, and are read by HitPlayer.
    /// </summary>
    public ScriptMain.EnemyList linkedEnemy;
    public ScriptMain.WeaponBeamList linkedWeaponBeam;
    public ScriptMain.ThrowingWeaponList throwingWeaponList;
    /// <summary>
    /// Seconds the weapon stays stuck in the player. HitPlayer sets it to 3, and it counts down in
    /// scaled time.
    /// </summary>
    public float inPlayerCounter;
    /// <summary>
    /// Enemies that HitEnemy skips when picking a target. OnEnable clears it for each reuse.
    /// </summary>
    public List<ScriptEnemy> enemyIgnoreList;

    /// <summary>
    /// Runs once per object, unlike OnEnable, so the camera and the center's starting local
    /// position are cached only here.
    /// </summary>
    void Awake()
    {
        trailRenderer.sortingLayerName = "fragment back";
        originalCenterPosition = transformCenter.localPosition;
        MainCamera = Camera.main;
    }

    /// <summary>
    /// Resets the state flags for reuse from the pool. followingTarget, direction, weaponStats and
    /// the renderers' sorting are not touched here, so they keep their last values until set again.
    /// </summary>
    void OnEnable()
    {
        ducked = false;
        inPlayer = false;
        hitEnemy = false;
        parented = false;
        deflected = false;
        wasThrown = false;
        deactivate = false;
        targetPlayer = false;
        knockedOutOfTheAir = false;
        target = null;
        linkedEnemy = null;
        scriptEnemy = null;
        linkedWeaponBeam = null;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // Physics stays off, so flight comes from Translate until KnockOutOfAir turns simulation
        // on.
        myRigidBody.simulated = false;
        trailRenderer.enabled = false;
        trailRenderer.time = 0.5f;
        enemyIgnoreList.Clear();
        offsetAngle = 0f;
        swooshTimer = 0f;
    }

    /// <summary>
    /// executeAmmoNotShown set to false skips the AmmoNotShown visibility toggle for this call.
    /// Nothing happens while parented, apart from resetting isAttackingEnemy.
    /// </summary>
    public void MyUpdate(bool executeAmmoNotShown = true)
    {
        isAttackingEnemy = false;

        if (!parented) {

            if (inPlayer) {

                // Uses scaled time, so the 3 seconds stretch when the game is slowed.
                inPlayerCounter -= Time.deltaTime;
                if (inPlayerCounter <= 0f) deactivate = true;

            } else if (knockedOutOfTheAir) {

                airTimer -= Time.deltaTime;
                // A knocked-loose weapon ends when its rigidbody falls asleep, or after the 3
                // seconds set by KnockOutOfAir.
                if (myRigidBody.IsSleeping() || airTimer <= 0f) deactivate = true;

            } else if (!followingTarget) {

                // Flight, spin, sounds and hit checks freeze while the player is in GetHit. The
                // off-screen checks further down still run.
                if (ScriptMain.SM.player.action != EnumCharacterAction.GetHit) {

                    // Flight uses unscaledDeltaTime, so it ignores Time.timeScale. Ducked weapons
                    // move at FindSpeedNoHalt, deflected ones at a fixed 10 units per second, and
                    // others at weaponStats.speed.
                    if (linkedEnemy == null) {
                        if (ducked) {
                            transform.Translate(direction * Time.unscaledDeltaTime * ScriptMain.SM.FindSpeedNoHalt(), Space.World);
                        } else if (deflected) {
                            transform.Translate(direction * Time.unscaledDeltaTime * 10f, Space.World);
                        } else {
                            transform.Translate(direction * Time.unscaledDeltaTime * weaponStats.speed, Space.World);
                        }
                    }

                    // Blades, thrown guns and anything deflected spin and whoosh repeatedly. Every
                    // other type plays one shot sound in the else branch.
                    if (deflected || weaponStats.martialArt == EnumMartialArt.Dagger
                        || weaponStats.martialArt == EnumMartialArt.HandGunThrow || weaponStats.martialArt == EnumMartialArt.ShotgunThrow
                        || weaponStats.martialArt == EnumMartialArt.SniperRifleThrow || weaponStats.martialArt == EnumMartialArt.Shuriken) {
                        // The angle is x times ±75 plus spinOffset, so the weapon turns 75 degrees
                        // per unit moved rather than per second. The signs make a normal throw's
                        // angle always fall as it travels in either direction, and a deflected
                        // one's always rise.
                        if (deflected) {
                            if (direction.x > 0f) {
                                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, (transform.position.x * 75f) + spinOffset);
                            } else {
                                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, (transform.position.x * -75f) + spinOffset);
                            }
                        } else if (direction.x > 0f) {
                            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, (transform.position.x * -75f) + spinOffset);
                        } else {
                            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, (transform.position.x * 75f) + spinOffset);
                        }

                        // Dividing by 15 with a 0.1 reset means speed 15 whooshes every 0.1s and
                        // speed 30 every 0.05s. Deflected weapons use 15/15, one per 0.1s.
                        if (linkedEnemy == null) {
                            if (ducked) {
                                swooshTimer -= Time.unscaledDeltaTime * ScriptMain.SM.FindSpeed() / 15f;
                            } else if (deflected) {
                                swooshTimer -= Time.unscaledDeltaTime * 15f / 15f;
                            } else {
                                swooshTimer -= Time.unscaledDeltaTime * weaponStats.speed / 15f;
                            }
                        } else {
                            swooshTimer -= Time.deltaTime * ScriptMain.SM.FindSpeed() / 15f;
                        }

                        // A linked weapon whose enemy is Clearing stays silent.
                        if (linkedEnemy == null || linkedEnemy.script.action != EnumCharacterAction.Clearing) {
                            if (swooshTimer <= 0f) {
                                swooshTimer = 0.1f;
                                if (weaponStats.martialArt == EnumMartialArt.HandGunThrow) {
                                    AudioManager.audioManager.Play("whoosh medium high");
                                } else if (weaponStats.martialArt == EnumMartialArt.ShotgunThrow || weaponStats.martialArt == EnumMartialArt.SniperRifleThrow) {
                                    AudioManager.audioManager.Play("whoosh medium low");
                                } else {
                                    AudioManager.audioManager.Play("dagger whoosh");
                                }
                            }
                        }
                    } else {
                        // The 1000000 reset makes the shot sound play only once per use. Types not
                        // listed here play nothing.
                        if (swooshTimer <= 0f) {
                            swooshTimer = 1000000f;
                            if (weaponStats.martialArt == EnumMartialArt.Arrow) {
                                AudioManager.audioManager.Play("arrow shoot");
                            } else if (weaponStats.martialArt == EnumMartialArt.BulletHandGun) {
                                AudioManager.audioManager.Play("handgun shot");
                            } else if (weaponStats.martialArt == EnumMartialArt.BulletShotgun) {
                                AudioManager.audioManager.Play("shotgun shot");
                            } else if (weaponStats.martialArt == EnumMartialArt.BulletSniperRifle) {
                                AudioManager.audioManager.Play("rifle shot");
                            }
                        }
                    }

                    // Only weapons not aimed at the player look for enemies. isAttackingEnemy is
                    // still set after the round ends, which keeps the backdrop hidden.
                    if (!targetPlayer) {
                        isAttackingEnemy = true;
                        if (!ScriptMain.SM.roundOver) {
                            HitEnemy();
                        }
                    }
                }

                // Only unlinked weapons can leave the screen this way. In the Warlord mod, passing
                // 5 units left of the camera counts as hitting the warlord: one life off, "die" at
                // zero and otherwise "hit" on layer 1, plus sound, counter and blood. Otherwise
                // the weapon is dropped once it is more than cameraWidth + 4 to the right of the
                // camera x, or cameraWidth + 4 to its left.
                if (linkedEnemy == null) {
                    if (ScriptMain.SM.roundMod == EnumRoundMod.Warlord && transform.position.x < MainCamera.transform.position.x - 5f) {
                        ScriptMain.SM.scriptWarlord.life -= 1;
                        if (ScriptMain.SM.scriptWarlord.life == 0) {
                            ScriptMain.SM.scriptWarlord.animator.Play("die", 0, 0f);
                        } else {
                            ScriptMain.SM.scriptWarlord.animator.Play("hit", 1, 0f);
                        }
                        AudioManager.audioManager.Hit(weaponStats.martialArt, EnumMartialArt.GetHit);
                        AudioManager.audioManager.Play("voice3 57");
                        ScriptMain.SM.scriptUIPlay.UpdateKillCounter(ScriptMain.SM.scriptWarlord.life);
                        ScriptMain.SM.CreateBloodEmitter(ScriptMain.SM.scriptWarlord.transformBlood, 0f, true);
                        deactivate = true;
                    } else if (transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 4f
                        || transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 4f) {
                        deactivate = true;
                    }
                }

            }

            // Runs in every unparented state, including following and stuck in the player.
            if (executeAmmoNotShown) {
                AmmoNotShown();
            }

            // Matches the target by its object name, so only a transform named "Hand Right" spins
            // the backdrop, at 200 degrees per second.
            if (followingTarget && followTarget != null && followTarget.name == "Hand Right") {
                backdropRenderer.transform.Rotate(0f, 0f, Time.deltaTime * 200f);
            }
        }
    }

    /// <summary>
    /// Runs after every Update and after animation in the frame, so followers snap to their
    /// target's final pose. Deactivation and the trail are also handled here.
    /// </summary>
    private void LateUpdate()
    {
        if (!parented) {   

            if (followingTarget) {
                // Lerp(followTarget, originalPostion, t) starts at the origin when t is 1 and is
                // halfway at 0.5. Once t drops to 0 or below, the weapon sits exactly on the
                // target.
                if (transferTime > 0f) {
                    transform.position = Vector3.Lerp(followTarget.position, originalPostion, transferTime);
                    transferTime -= Time.unscaledDeltaTime * 5f;
                } else {
                    transform.position = followTarget.position;
                }
                transform.rotation = followTarget.rotation;
                // Copies the target's rotation first, then adds offsetAngle + addAngle about Z.
                transform.rotation *= Quaternion.Euler(Vector3.forward * (offsetAngle + addAngle));
            }

            // During SpecialKnifeStruggle the backdrop is left exactly as it was.
            if (ScriptMain.SM.specialType != EnumSpecialType.SpecialKnifeStruggle) {
                bool turnOffBackdrop = false;
                if (ducked || hitEnemy || inPlayer || deflected || isAttackingEnemy || knockedOutOfTheAir || ScriptMain.SM.boss.active ||
                    ScriptMain.SM.brawl.active || (weaponStats.ammoNotShown && followingTarget && !inCue) || ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight) {
                    turnOffBackdrop = true;
                }
                // Writes enabled only when it changes. The backdrop shows only when none of the
                // conditions above hold.
                if (turnOffBackdrop && backdropRenderer.enabled) backdropRenderer.enabled = false;
                if (!turnOffBackdrop && !backdropRenderer.enabled) backdropRenderer.enabled = true;
            }
        }

        // Parented weapons are moved back under the pool transform before being disabled. This
        // runs even while parented.
        if (deactivate) {
            if (parented) transform.parent = ScriptMain.SM.transformThrowingWeaponPool;
            gameObject.SetActive(false);
        }

        // The trail is off while following, tumbling, or during SpecialHorse.
        if (followingTarget || knockedOutOfTheAir || ScriptMain.SM.specialType == EnumSpecialType.SpecialHorse) {
                trailRenderer.enabled = false;
        } else {
            // Clearing before re-enabling stops the trail from streaking from where it last drew.
            if (!trailRenderer.enabled) trailRenderer.Clear();
            trailRenderer.enabled = true;
        }
    }

    /// <summary>
    /// Compares references against each cue slot, so inCue is true only for the exact slot
    /// transforms.
    /// </summary>
    public void SetFollowTarget(Transform target)
    {
        followTarget = target;
        inCue = false;
        for (int i = 0; i < ScriptMain.SM.throwingCueSlots.Length; i++) {
            if (followTarget == ScriptMain.SM.throwingCueSlots[i]) {
                inCue = true;
                break;
            }
        }
    }

    /// <summary>
    /// Picks the enemy nearest the player along X on the side the weapon flies toward, measured
    /// from the player and not from the weapon. Candidates must be active, alive, not BallOfDeath,
    /// special during SpecialThrowRound, and absent from enemyIgnoreList. With direction.x at 0 no
    /// target is chosen.
    /// </summary>
    private void HitEnemy()
    {
        target = null;
        float minimalDistance = float.MaxValue;
        for (int k = 0; k < ScriptMain.SM.enemyList.Count; k++) {

            if (ScriptMain.SM.enemyList[k].actor.activeSelf && !ScriptMain.SM.enemyList[k].script.isDead && ScriptMain.SM.enemyList[k].script.specialEnemy != EnumSpecialEnemy.BallOfDeath) {

                if (ScriptMain.SM.specialType != EnumSpecialType.SpecialThrowRound || ScriptMain.SM.enemyList[k].script.isSpecial) {

                    bool shouldCheckEnemy = true;
                    for (int i = 0; i < enemyIgnoreList.Count; i++) {
                        if (ScriptMain.SM.enemyList[k].script == enemyIgnoreList[i]) {
                            shouldCheckEnemy = false;
                            break;
                        }
                    }

                    if (shouldCheckEnemy) {

                        if (direction.x < 0f) {
                            if (ScriptMain.SM.enemyList[k].actor.transform.position.x < ScriptMain.SM.player.actor.transform.position.x) {
                                float distance = Mathf.Abs(ScriptMain.SM.enemyList[k].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
                                if (distance < minimalDistance) {
                                    minimalDistance = distance;
                                    target = ScriptMain.SM.enemyList[k].script;
                                }
                            }
                        }

                        if (direction.x > 0f) {
                            if (ScriptMain.SM.enemyList[k].actor.transform.position.x > ScriptMain.SM.player.actor.transform.position.x) {
                                float distance = Mathf.Abs(ScriptMain.SM.enemyList[k].actor.transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
                                if (distance < minimalDistance) {
                                    minimalDistance = distance;
                                    target = ScriptMain.SM.enemyList[k].script;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Relies on target.poolNumber being the enemy's index in enemyList. Flying right at an
        // enemy at x=5, the warning flag sets once the weapon passes 4.7, and the hit fires once
        // it passes 5.
        if (target != null) {
            if ((direction.x < 0f && transform.position.x < ScriptMain.SM.enemyList[target.poolNumber].actor.transform.position.x + 0.3f)
                || (direction.x > 0f && transform.position.x > ScriptMain.SM.enemyList[target.poolNumber].actor.transform.position.x - 0.3f)) {
                target.aboutToBeHitByThrowingWeapon = true;
            }
            if ((direction.x < 0f && transform.position.x < ScriptMain.SM.enemyList[target.poolNumber].actor.transform.position.x)
                || (direction.x > 0f && transform.position.x > ScriptMain.SM.enemyList[target.poolNumber].actor.transform.position.x)) {

                ScriptMain.SM.PlayerThrowingWeaponHitEnemy(ScriptMain.SM.enemyList[target.poolNumber], throwingWeaponList, EnumCharacterAction.None);
                // A player's sniper bullet skips this block, so it keeps flying and spinning
                // physics stays off. Any other hit stops the center's rotation.
                if (weaponStats.martialArt != EnumMartialArt.BulletSniperRifle || targetPlayer) {
                    transformCenter.localRotation = Quaternion.identity;
                    myRigidBody.simulated = false;
                    if (!target.isWeapon) hitEnemy = true;
                }

                // Weapon targets get the alternate hit sound and sparks at the weapon's position.
                if (!target.isWeapon) {
                    AudioManager.audioManager.Hit(weaponStats.martialArt, EnumMartialArt.GetHit);
                } else {
                    AudioManager.audioManager.Hit(weaponStats.martialArt, EnumMartialArt.GetHit, true, true);
                    ScriptMain.SM.CreateImpact(EnumImpactName.Sparks, EnumImpactAction.WorldPosition, null, 360f, 
                        new Vector2(transform.position.x, transform.position.y));
                }

                // Clearing the target lets a sniper bullet pick a new enemy on later frames.
                if (weaponStats.martialArt == EnumMartialArt.BulletSniperRifle) target = null;

                // Sets a 0.5 miss-forgive timer on the side of the player where the hit landed.
                if (transform.position.x > ScriptMain.SM.player.actor.transform.position.x) {
                    ScriptMain.SM.player.missForgiveRightTimer = 0.5f;
                } else {
                    ScriptMain.SM.player.missForgiveLeftTimer = 0.5f;
                }
            }
        }
    }

    /// <summary>
    /// Needs linkedEnemy to be non-null. The throwing enemy's actor and any linked beam are hidden
    /// before the outcome is resolved.
    /// </summary>
    public void HitPlayer()
    {
        linkedEnemy.actor.SetActive(false);
        if (linkedWeaponBeam != null) linkedWeaponBeam.actor.SetActive(false);

        // With the shield on, the hit is still reported, and then the weapon bounces back opposite
        // to its flight with an impulse of 3. PlayerGetHit must run first, because KnockOutOfAir
        // clears linkedEnemy.
        if (ScriptMain.SM.player.shieldOn) {

            if (ScriptMain.SM.roundMod == EnumRoundMod.BladeStorm) {
                ScriptMain.SM.UpdateEnemiesKilled(linkedEnemy.script, false);
            }

            ScriptMain.SM.PlayerGetHit(linkedEnemy.script);
            if (direction.x < 0f) KnockOutOfAir(new Vector2(3f, 0f));
            else KnockOutOfAir(new Vector2(-3f, 0f));

        } else {

            // Without a shield, the weapon sticks in the player's upper body for 3 seconds.
            inPlayer = true;
            inPlayerCounter = 3f;

            if (weaponStats.martialArt == EnumMartialArt.Dagger) offsetAngle = -90f;
            else offsetAngle = 90f;

            followingTarget = true;
            SetFollowTarget(ScriptMain.SM.player.transformBodyUpper);

            // Weapon and backdrop move to the player's layer at orders -1 and -2, so they draw
            // behind the player.
            weaponRenderer.sortingLayerName = ScriptMain.SM.player.zLayer;
            weaponRenderer.sortingOrder = -1;
            backdropRenderer.sortingLayerName = ScriptMain.SM.player.zLayer;
            backdropRenderer.sortingOrder = -2;

            ScriptMain.SM.AnimateResponse(true, linkedEnemy.script, EnumAnimateResponse.PlayerLoseLife, false, weaponStats.martialArt);

            if (ScriptMain.SM.roundMod == EnumRoundMod.BladeStorm) {
                ScriptMain.SM.UpdateEnemiesKilled(linkedEnemy.script, false);
            }

            // The player is knocked bumpHitPlayer units along the weapon's flight direction and
            // turned to face where it came from (0 or 180).
            if (direction.x < 0f) {
                ScriptMain.SM.player.transformRotateTarget = 0f;
                ScriptMain.SM.SetCurve(EnumCharacterAction.GetHit, ScriptMain.SM.player.actor.transform.position.x - ScriptMain.SM.scriptPlayStats.distanceStats.bumpHitPlayer);
            } else {
                ScriptMain.SM.player.transformRotateTarget = 180f;
                ScriptMain.SM.SetCurve(EnumCharacterAction.GetHit, ScriptMain.SM.player.actor.transform.position.x + ScriptMain.SM.scriptPlayStats.distanceStats.bumpHitPlayer);
            }
        }
    }

    /// <summary>
    /// Switches to the physics-driven state, with a 3 second timeout, no linked enemy, no following
    /// and simulation on. Each type gets a collider fitted to its sprite and a spin whose sign
    /// follows direction.x.
    /// </summary>
    public void KnockOutOfAir(Vector2 force)
    {
        airTimer = 3f;
        linkedEnemy = null;
        followingTarget = false;
        knockedOutOfTheAir = true;
        myRigidBody.simulated = true;

        if (weaponStats.martialArt == EnumMartialArt.Arrow) {
            boxCollider.offset = Vector2.zero;
            boxCollider.size = new Vector2(0.04f, 1f);
            if (direction.x < 0f) myRigidBody.AddTorque(-1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(1f, ForceMode2D.Impulse);
        }

        if (weaponStats.martialArt == EnumMartialArt.Bow) {
            boxCollider.offset = new Vector2(-0.04f, 0f);
            boxCollider.size = new Vector2(0.05f, 1.27f);
            if (direction.x < 0f) myRigidBody.AddTorque(-1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(1f, ForceMode2D.Impulse);
        }

        if (weaponStats.martialArt == EnumMartialArt.HandGun) {
            boxCollider.offset = new Vector2(0f, 0.06f);
            boxCollider.size = new Vector2(0.44f, 0.2f);
            if (direction.x < 0f) myRigidBody.AddTorque(-1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(1f, ForceMode2D.Impulse);
        }

        // BulletShotgun also matches the bullet block below, so it ends with the bullet collider
        // and a total torque of 1.1.
        if (weaponStats.martialArt == EnumMartialArt.Shotgun || weaponStats.martialArt == EnumMartialArt.BulletShotgun) {
            boxCollider.offset = new Vector2(0.02f, 0.09f);
            boxCollider.size = new Vector2(1.51f, 0.11f);
            if (direction.x < 0f) myRigidBody.AddTorque(-1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(1f, ForceMode2D.Impulse);
        }

        if (weaponStats.martialArt == EnumMartialArt.SniperRifle) {
            boxCollider.offset = Vector2.zero;
            boxCollider.size = new Vector2(2.06f, 0.11f);
            if (direction.x < 0f) myRigidBody.AddTorque(-1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(1f, ForceMode2D.Impulse);
        }

        if (weaponStats.martialArt == EnumMartialArt.Dagger) {
            boxCollider.offset = Vector2.zero;
            boxCollider.size = new Vector2(0.1f, 0.75f);
            if (direction.x < 0f) myRigidBody.AddTorque(-0.5f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(0.5f, ForceMode2D.Impulse);
        }

        // Shuriken keeps its existing collider and only gets a smaller spin.
        if (weaponStats.martialArt == EnumMartialArt.Shuriken) {
            if (direction.x < 0f) myRigidBody.AddTorque(-0.25f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(0.25f, ForceMode2D.Impulse);
        }

        if (weaponStats.martialArt == EnumMartialArt.BulletHandGun || weaponStats.martialArt == EnumMartialArt.BulletShotgun || weaponStats.martialArt == EnumMartialArt.BulletSniperRifle) {
            boxCollider.offset = Vector2.zero;
            boxCollider.size = new Vector2(0.1f, 0.3f);
            if (direction.x < 0f) myRigidBody.AddTorque(-0.1f, ForceMode2D.Impulse);
            else myRigidBody.AddTorque(0.1f, ForceMode2D.Impulse);
        }

        // The caller's impulse is applied last, after the collider and torque are set.
        myRigidBody.AddForce(force, ForceMode2D.Impulse);
    }

    /// <summary>
    /// For ammoNotShown weapons, the sprite is hidden while it sits within 0.1 units of a follow
    /// target that is not a cue slot. In all other cases the sprite is shown.
    /// </summary>
    public void AmmoNotShown()
    {
        if (weaponStats.ammoNotShown) {
            if (!inCue && followTarget != null) {
                // Compares only X and Y, so depth differences are ignored.
                if (Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(followTarget.position.x, followTarget.position.y)) < 0.1f) {
                    weaponRenderer.enabled = false;
                } else {
                    weaponRenderer.enabled = true;
                }
            } else {
                weaponRenderer.enabled = true;
            }
        } else {
            weaponRenderer.enabled = true;
        }
    }
}
