/*
 * Keeps a fighter's animated body parts drawing in the right order and plays the effects its
 * animations call for, acting on the player through ScriptMain.SM.player when scriptEnemy is null
 * and on that enemy otherwise. Each frame LateUpdate reads the three sorting float fields and
 * writes them as sorting orders on the eyes, the right hand sub-sprite and the right-hand weapon.
 * It also swaps the arm and leg sprites between normal and shaded versions. The public methods
 * play blood particles, weapon swing sounds, camera shake, ragdoll release and shell ejection. In
 * title-fight mode most of this is skipped and only the eye sorting is kept up.
 */
using UnityEngine;
using Rewired;

public class ScriptAnimator : MonoBehaviour
{
    /// <summary>
    /// When true, Start moves the eyes to the "FX" sorting layer and LateUpdate only sets their
    /// order. BloodLimb, Audio, Woosh and ComboDuxRyu also return at once.
    /// </summary>
    public bool isTitleFight;
    /// <summary>
    /// Only used in title-fight mode; otherwise the eye renderer of the player or the enemy is
    /// sorted instead.
    /// </summary>
    public MeshRenderer meshRendererEyes;
    /// <summary>
    /// Null means this component drives the player through ScriptMain.SM; non-null means it drives
    /// this enemy. BloodLimb, BloodWeapon, BloodWeaponAlt and ReleaseRagdoll only act in the player
    /// case.
    /// </summary>
    public ScriptEnemy scriptEnemy;
    /// <summary>
    /// True puts the normal leg sprites in renderer slots 6 and 7. False puts the shaded ones
    /// there, but only while the shading toggle is on.
    /// </summary>
    public bool legsSideView;

    /// <summary>
    /// Counts down in Update with no lower bound, so it keeps going negative once it passes zero;
    /// nothing else in this class reads it.
    /// </summary>
    public float screenShakeTimer;

    /// <summary>
    /// Starts at -1, which matches no limb index, so the first BloodLimb call always counts as a
    /// change of limb.
    /// </summary>
    int oldBloodLimb = -1;

    /// <summary>
    /// Floats that are cast with (int) before use, which truncates toward zero: 2.7 becomes 2 and
    /// -2.7 becomes -2.
    /// </summary>
    public float sortingLayerMain, sortingLayerSub, sortingLayerHead;

    void Start()
    {
        // Title-fight eyes go on the "FX" layer; the normal player and enemy paths leave the layer
        // as it is.
        if (isTitleFight)
        {
            meshRendererEyes.sortingLayerName = "FX";
            return;
        }
    }

    void Update()
    {
        // Frame time is subtracted unscaled by any clamp, e.g. at 60 fps a value of 0.5 reaches
        // zero after about 30 frames.
        screenShakeTimer -= Time.deltaTime;
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update and after the Animator has evaluated, so the values
        // the fields hold this frame are the ones written to the renderers.
        if(isTitleFight)
        {
            meshRendererEyes.sortingOrder = (int)sortingLayerHead;
            return;
        }

        if (scriptEnemy == null)
        {
            // The player's weapon is only re-sorted while one is held in the right hand and it is
            // not following the in-ground transform.
            if (ScriptMain.SM.player.scriptWeaponDropRight != null && ScriptMain.SM.player.scriptWeaponDropRight.followTarget != ScriptMain.SM.transformWeaponInGround)
            {
                // Each sorting order is only assigned when it differs from the target value.
                if (ScriptMain.SM.player.spriteRendererHandRightSub1.sortingOrder != (int)sortingLayerSub)
                {
                    ScriptMain.SM.player.spriteRendererHandRightSub1.sortingOrder = (int)sortingLayerSub;
                }
                if (ScriptMain.SM.player.scriptWeaponDropRight.imageMain.sortingOrder != (int)sortingLayerMain)
                {
                    // The impale special and a weapon stuck in the ground both keep the weapon's
                    // current order. The canvas goes one above the image so its content draws over
                    // it, e.g. Main 4 gives image 4 and canvas 5.
                    if(ScriptMain.SM.specialType != EnumSpecialType.SpecialImpaleHit && !ScriptMain.SM.player.weaponInGround)
                    {
                        ScriptMain.SM.player.scriptWeaponDropRight.imageMain.sortingOrder = (int)sortingLayerMain;
                        ScriptMain.SM.player.scriptWeaponDropRight.canvas.sortingOrder = (int)sortingLayerMain + 1;
                    }
                }
            }

            // A mirrored attack negates the head order, sending the eyes behind, e.g. head 3 gives
            // -3. The minus applies before the cast, so -3.9 becomes -3.
            if (ScriptMain.SM.player.mirroredAttack == true)
            {
                ScriptMain.SM.player.meshRendererEyes.sortingOrder = (int)-sortingLayerHead;
            }
            else
            {
                // Exact float equality: only 6.0 is mapped down to 3, while 5.9 truncates to 5 and
                // 6.5 to 6.
                if(sortingLayerHead == 6)
                {
                    ScriptMain.SM.player.meshRendererEyes.sortingOrder = 3;
                }
                else
                {
                    ScriptMain.SM.player.meshRendererEyes.sortingOrder = (int)sortingLayerHead;
                }
            }

            //this is to hide arms when head is hidden
            if ((int)sortingLayerHead != 0)
            {
                ScriptMain.SM.player.spriteRenderer[1].sprite = GameControl.control.spriteArmNormal;
                ScriptMain.SM.player.spriteRenderer[2].sprite = GameControl.control.spriteArmNormal;
            }
            else
            {
                if (GameControl.control.toggleShowShading.isOn)
                {
                    ScriptMain.SM.player.spriteRenderer[1].sprite = GameControl.control.spriteArmShade;
                    ScriptMain.SM.player.spriteRenderer[2].sprite = GameControl.control.spriteArmShade;
                }
            }

            //this is to hide legs during side view
            if (legsSideView)
            {
                ScriptMain.SM.player.spriteRenderer[6].sprite = GameControl.control.spriteLegNormal;
                ScriptMain.SM.player.spriteRenderer[7].sprite = GameControl.control.spriteLegNormal;
            }
            else
            {
                if (GameControl.control.toggleShowShading.isOn)
                {
                    ScriptMain.SM.player.spriteRenderer[6].sprite = GameControl.control.spriteLegShade;
                    ScriptMain.SM.player.spriteRenderer[7].sprite = GameControl.control.spriteLegShade;
                }
            }
        }
        else
        {
            // The enemy branch re-sorts a right-hand weapon whenever one exists. Unlike the player
            // branch, it has no follow-target, impale or weapon-in-ground checks.
            if (scriptEnemy.scriptWeaponDropRight != null)
            { 
                if(scriptEnemy.spriteRendererHandRightSub1.sortingOrder != (int)sortingLayerSub)
                {
                    scriptEnemy.spriteRendererHandRightSub1.sortingOrder = (int)sortingLayerSub;
                }
                if(scriptEnemy.scriptWeaponDropRight.imageMain.sortingOrder != (int)sortingLayerMain)
                {
                    scriptEnemy.scriptWeaponDropRight.imageMain.sortingOrder = (int)sortingLayerMain;
                    scriptEnemy.scriptWeaponDropRight.canvas.sortingOrder = (int)sortingLayerMain + 1;
                }
            }
            // Eye and limb sprite rules match the player branch, applied to the enemy's own
            // renderers.
            if (scriptEnemy.mirroredAttack == true)
            {
                scriptEnemy.meshRendererEyes.sortingOrder = (int) -sortingLayerHead;
            }
            else
            {
                if(sortingLayerHead == 6)
                {
                    scriptEnemy.meshRendererEyes.sortingOrder = 3;
                }
                else
                {
                    scriptEnemy.meshRendererEyes.sortingOrder = (int)sortingLayerHead;
                }
            }

            //this is to hide arms when head is hidden
            if ((int)sortingLayerHead != 0)
            {
                scriptEnemy.spriteRenderer[1].sprite = GameControl.control.spriteArmNormal;
                scriptEnemy.spriteRenderer[2].sprite = GameControl.control.spriteArmNormal;
            }
            else
            {
                if (GameControl.control.toggleShowShading.isOn)
                {
                    scriptEnemy.spriteRenderer[1].sprite = GameControl.control.spriteArmShade;
                    scriptEnemy.spriteRenderer[2].sprite = GameControl.control.spriteArmShade;
                }
            }

            //this is to hide legs during side view
            if (legsSideView)
            {
                scriptEnemy.spriteRenderer[6].sprite = GameControl.control.spriteLegNormal;
                scriptEnemy.spriteRenderer[7].sprite = GameControl.control.spriteLegNormal;
            }
            else
            {
                if (GameControl.control.toggleShowShading.isOn)
                {
                    scriptEnemy.spriteRenderer[6].sprite = GameControl.control.spriteLegShade;
                    scriptEnemy.spriteRenderer[7].sprite = GameControl.control.spriteLegShade;
                }
            }
        }
    }

    /// <summary>
    /// Limb selects an emitter and its pose. 0 to 5 use bloodHand or bloodFoot, and 6 to 11 repeat
    /// the same offsets and angles on the Alt emitters, e.g. 7 mirrors 1. Any other value passes
    /// every check but plays nothing.
    /// </summary>
    public void BloodLimb(int limb)
    {
        if (isTitleFight) return;
        //this is determined by the animation of the character action matching the normalized time
        bool enemyPresent = false;
        // Blood needs at least one enemy actor active in the scene; an empty enemy list counts as
        // none present.
        for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
        {
            if (ScriptMain.SM.enemyList[i].actor.activeSelf)
            {
                enemyPresent = true;
                break;
            }
        }

        // The player's animator time is read even for an enemy rig, but it only matters in the
        // player case below.
        float animationNormalized = ScriptMain.SM.player.animatorInfo.normalizedTime;

        // Blood is skipped for enemy rigs, when blood is hidden, on a miss, and when the target is
        // a weapon zone.
        if (enemyPresent == true && scriptEnemy == null && !GameControl.control.optionSettings.hideBlood && ScriptMain.SM.player.action != EnumCharacterAction.Miss && ScriptMain.SM.player.targetFound != EnumTargetFound.WeaponZone)
        {
            // The target is looked up by the player's targetNumber, so that index must be valid
            // for enemyList. Weapon targets and the BallOfDeath special bleed nothing.
            if (!ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.isWeapon)
            {
                if (ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                {
                    // Only a target that is being hit, idle, countering or moving left or right
                    // bleeds.
                    if (ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.GetHit || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.Idle || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.CounterAttack || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.MoveLeft || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.MoveRight)
                    {
                        // Repeat emissions are held back. The same limb only fires again once
                        // normalized time is more than 0.1 away from the last emission, e.g. last
                        // 0.40, now 0.45 skips and 0.55 plays. A different limb fires at once.
                        if (Mathf.Abs(animationNormalized - ScriptMain.SM.player.oldAnimationTime) > 0.1f || oldBloodLimb != limb)
                        {
                            // Poses pair up 180 degrees apart: 0 at 265 and 2 at 85 on the hand, 3
                            // at 175 on the hand and 5 at -5 on the foot. Each emission stores its
                            // time for the check above.
                            if (limb == 0)
                            {
                                ScriptMain.SM.player.bloodHand.transform.localPosition = new Vector3(0, -0.12f, 0);
                                ScriptMain.SM.player.bloodHand.transform.localEulerAngles = new Vector3(0, 0, 265);
                                ScriptMain.SM.player.bloodHand.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 1)
                            {
                                ScriptMain.SM.player.bloodFoot.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodFoot.transform.localEulerAngles = new Vector3(0, 0, 265);
                                ScriptMain.SM.player.bloodFoot.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 2)
                            {
                                ScriptMain.SM.player.bloodHand.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodHand.transform.localEulerAngles = new Vector3(0, 0, 85);
                                ScriptMain.SM.player.bloodHand.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 3)
                            {
                                ScriptMain.SM.player.bloodHand.transform.localPosition = Vector3.zero;
                                ScriptMain.SM.player.bloodHand.transform.localEulerAngles = new Vector3(0, 0, 175);
                                ScriptMain.SM.player.bloodHand.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 4)
                            {
                                ScriptMain.SM.player.bloodFoot.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodFoot.transform.localEulerAngles = new Vector3(0, 0, 85);
                                ScriptMain.SM.player.bloodFoot.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 5)
                            {
                                ScriptMain.SM.player.bloodFoot.transform.localPosition = Vector3.zero;
                                ScriptMain.SM.player.bloodFoot.transform.localEulerAngles = new Vector3(0, 0, -5);
                                ScriptMain.SM.player.bloodFoot.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }

                            // A separate chain for the Alt emitters; it cannot overlap with the
                            // first one because the ranges 0–5 and 6–11 do not meet.
                            if (limb == 6)
                            {
                                ScriptMain.SM.player.bloodHandAlt.transform.localPosition = new Vector3(0, -0.12f, 0);
                                ScriptMain.SM.player.bloodHandAlt.transform.localEulerAngles = new Vector3(0, 0, 265);
                                ScriptMain.SM.player.bloodHandAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 7)
                            {
                                ScriptMain.SM.player.bloodFootAlt.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodFootAlt.transform.localEulerAngles = new Vector3(0, 0, 265);
                                ScriptMain.SM.player.bloodFootAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 8)
                            {
                                ScriptMain.SM.player.bloodHandAlt.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodHandAlt.transform.localEulerAngles = new Vector3(0, 0, 85);
                                ScriptMain.SM.player.bloodHandAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 9)
                            {
                                ScriptMain.SM.player.bloodHandAlt.transform.localPosition = Vector3.zero;
                                ScriptMain.SM.player.bloodHandAlt.transform.localEulerAngles = new Vector3(0, 0, 175);
                                ScriptMain.SM.player.bloodHandAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 10)
                            {
                                ScriptMain.SM.player.bloodFootAlt.transform.localPosition = new Vector3(0, -0.2f, 0);
                                ScriptMain.SM.player.bloodFootAlt.transform.localEulerAngles = new Vector3(0, 0, 85);
                                ScriptMain.SM.player.bloodFootAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                            else if (limb == 11)
                            {
                                ScriptMain.SM.player.bloodFootAlt.transform.localPosition = Vector3.zero;
                                ScriptMain.SM.player.bloodFootAlt.transform.localEulerAngles = new Vector3(0, 0, -5);
                                ScriptMain.SM.player.bloodFootAlt.Play();
                                ScriptMain.SM.player.oldAnimationTime = animationNormalized;
                            }
                        }
                    }
                }
            }
        }

        //store which limb emitted the blood last, i.e. left arm or right arm
        oldBloodLimb = limb;
    }

    /// <summary>
    /// Blood from the right-hand weapon needs all of these: a player rig, blood shown, a right
    /// weapon held, no miss, an enemy target that is not a weapon, and that target hit or idle.
    /// </summary>
    public void BloodWeapon()
    {
        if (scriptEnemy == null && !GameControl.control.optionSettings.hideBlood)
        {
            if (ScriptMain.SM.player.scriptWeaponDropRight != null)
            {
                if (ScriptMain.SM.player.action != EnumCharacterAction.Miss)
                {
                    if (ScriptMain.SM.player.targetFound == EnumTargetFound.Enemy)
                    {
                        if (!ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.isWeapon)
                        {
                            if (ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.GetHit || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.Idle)
                            {
                                ScriptMain.SM.player.scriptWeaponDropRight.bloodSystem.Play();
                            }
                        }
                    }
                }
            }
        }
    }

    public void BloodWeaponAlt()
    {
        // The left-hand version checks the weapon, the miss and the hit-or-idle state, but not
        // targetFound or isWeapon. It still indexes enemyList by targetNumber.
        if (scriptEnemy == null && !GameControl.control.optionSettings.hideBlood)
        {
            if (ScriptMain.SM.player.scriptWeaponDropLeft != null)
            {
                if (ScriptMain.SM.player.action != EnumCharacterAction.Miss)
                {
                    if (ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.GetHit || ScriptMain.SM.enemyList[ScriptMain.SM.player.targetNumber].script.action == EnumCharacterAction.Idle)
                    {
                        ScriptMain.SM.player.scriptWeaponDropLeft.bloodSystem.Play();
                    }
                }
            }
        }
    }

    public void BloodSuffer(float angle)
    {
        // Uses scriptEnemy's head center, so this only works on an enemy rig; on the player rig
        // scriptEnemy is null.
        ScriptMain.SM.CreateBloodEmitter(scriptEnemy.transformHeadCenter, angle, true, false, false);
    }

    public void ReleaseRagdoll()
    {
        // Only the player rig during a grab attack releases the ragdoll, and it plays the thrown
        // sound in the same step.
        if(scriptEnemy == null)
        {
            if(ScriptMain.SM.player.attackType == EnumAttackType.Grab)
            {
                ScriptMain.SM.ReleaseRagdoll(true);
                AudioManager.audioManager.Play("enemy thrown");
            }
        }
    }

    public void ScreenShake()
    {
        if(!GameControl.control.optionSettings.noCameraShake)
        {
            // Plays the shake state on animator layer 1 of setAnimator, unless the player has
            // turned camera shake off in the options.
            ScriptMain.SM.setAnimator.Play("Camera Shake VD", 1);
        }
    }

    /// <summary>
    /// The int flag stands in for a bool: 1 shakes and any other value does not. The shake does not
    /// depend on whether ReleaseRagdoll acted.
    /// </summary>
    public void ThrowIntoGround(int shakeScreen)
    {
        ReleaseRagdoll();

        if(shakeScreen == 1)
        {
            ScreenShake();
        }
    }

    public void EjectShell()
    {
        // Sends the shell to the enemy's own handler or to ScriptMain's player handler, depending
        // on which fighter this rig drives.
        if(scriptEnemy != null)
        {
            scriptEnemy.EjectShell();
        }
        else
        {
            ScriptMain.SM.PlayerEjectShell();
        }
    }

    public void Audio(string clip)
    {
        if (isTitleFight) return;
        // Plays the named clip as given; only title-fight mode suppresses it.
        AudioManager.audioManager.Play(clip);
    }

    public void Woosh(string weapon)
    {
        if (isTitleFight) return;

        // Maps a weapon name to an impactTable entry from 0 to 16 and plays its miss sound. Names
        // must match exactly, including case, and an unknown name plays nothing. Since the names
        // differ, at most one branch fires.
        if (weapon == "dux ryu")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[0].missSound);
        }

        if (weapon == "sword")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[1].missSound);
        }

        if (weapon == "hook swords")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[2].missSound);
        }

        if (weapon == "staff")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[3].missSound);
        }

        // The light sword swing is silent once the round is over; no other weapon has this check.
        if (weapon == "light sword" && !ScriptMain.SM.roundOver)
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[4].missSound);
        }

        if (weapon == "katana")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[5].missSound);
        }

        if (weapon == "axe")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[6].missSound);
        }

        if (weapon == "chainsaw")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[7].missSound);
        }

        if (weapon == "nunchuck")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[8].missSound);
        }

        if (weapon == "scythe")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[9].missSound);
        }

        if (weapon == "club")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[10].missSound);
        }

        if (weapon == "tonfa")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[11].missSound);
        }

        if (weapon == "broad sword")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[12].missSound);
        }

        if (weapon == "great sword")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[13].missSound);
        }

        if (weapon == "spear")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[14].missSound);
        }

        if (weapon == "kama")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[15].missSound);
        }

        if (weapon == "flail")
        {
            AudioManager.audioManager.Play(AudioManager.audioManager.impactTable[16].missSound);
        }
    }

    public void ComboDuxRyu()
    {
        if (isTitleFight) return;
        // Both clips are started in the same call, so they overlap.
        AudioManager.audioManager.Play("attack dux ryu");
        AudioManager.audioManager.Play("pain");
    }

    public void ComboWeapon()
    {
        // Has no title-fight check, unlike the other sound methods. It passes the player's martial
        // art style even on an enemy rig.
        AudioManager.audioManager.Hit(ScriptMain.SM.player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
    }

    public void TornadoEnd()
    {
        // Only clears the flag on ScriptMain; nothing here sets it back to true.
        ScriptMain.SM.tornadoKick = false;
    }
}
