/*
 * Per-enemy behaviour for a partial MonoBehaviour: picking an attack from the shared stats table
 * and playing it, walking, blinking, the colour flash and fade after a hit, eased movement curves,
 * backing off to a set distance from the player, keeping throwers spaced near the screen edge, and
 * setting the enemy up as a brawler or boss. Most methods read and write state through the
 * ScriptMain.SM singleton (player, enemy list, play stats, impact and weapon pools) along with
 * fields declared elsewhere in the class. FindAttack has to run before Attack, because Attack
 * plays attackAnimationName from attackStats.hitPercent, and both are set by FindAttack through
 * AssignAttackStats. Timers such as blinkTimer, colorFadeCounter and throwerBossX move by
 * Time.deltaTime only when their methods are called, so their pace depends on a once-per-frame
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ScriptEnemy : MonoBehaviour {
    
    public void FindAttack()
    {
        // The attack number comes from the style's move selection on SM. Test stats replace it
        // only when they are enabled and their attack is above -1, so -1 means no override.
        attackNumber = ScriptMain.SM.FindStyleMoves(martialArtStyle, this);
        
        if (ScriptMain.SM.scriptPlayStats.testStats.useTestStats && ScriptMain.SM.scriptPlayStats.testStats.attack > -1)
        {
            attackNumber = ScriptMain.SM.scriptPlayStats.testStats.attack;
        }
        
        // The clip name is the style name alone, but the stats entry is matched on "<style>
        // <number>". For example, style Unarmed with attack 3 looks for the entry named "Unarmed
        // 3".
        attackAnimationName = martialArtStyle.ToString();
        
        // This is a linear search that stops at the first match. If no entry matches, attackStats
        // and the contact point keep whatever values they had before.
        for (int i = 0; i < ScriptMain.SM.scriptPlayStats.attackStats.Length; i++) {
            if (ScriptMain.SM.scriptPlayStats.attackStats[i].name == martialArtStyle + " " + attackNumber) {
                AssignAttackStats (i);
                break;
            }
        }
    }
    
    public void Walk()
    {
        // Nothing plays during SpecialFreeze or while the animator's object is inactive in the
        // hierarchy. Holding a right-hand weapon picks a weapon walk clip (the heavy one for axes)
        // in place of walkStyle, and walkTime is the normalized start time of every clip.
        if (ScriptMain.SM.specialType != EnumSpecialType.SpecialFreeze && animator.gameObject.activeInHierarchy) {
            if (scriptWeaponDropRight != null) {

                if (scriptWeaponDropRight.weaponStats.weaponType == EnumWeaponType.Axe)
                    animator.Play("walk heavy weapon", 0, walkTime);
                else
                    animator.Play("walk weapon", 0, walkTime);

            } else {
                animator.Play(walkStyle, 0, walkTime);
            }
        }
    }
    
    public void Blink()
    {
        // The eyes stay closed for 0.5 s, and BlinkTimer reopens them. The timer is set even when
        // the eyes toggle is off; only the texture swap depends on the toggle.
        blinkTimer = 0.5f;
        
        if (GameControl.control.toggleShowEyes.isOn)
            meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesClosed);
    }
    
    public void BlinkTimer()
    {
        // Counting pauses while burning. The open-eye texture is set once, on the call where the
        // timer first drops below zero, because after that blinkTimer > 0 is false.
        if (blinkTimer > 0 && !isBurning) {
            
            blinkTimer -= Time.deltaTime;
            
            if (blinkTimer < 0) {
                
                if (GameControl.control.toggleShowEyes.isOn)
                    meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
            }
        }
    }
    
    public void Attack (EnumCharacterAction direction)
    {
        // Trails are cleared first so they don't streak from the previous pose into the attack
        // pose. Brawler attacks skip AttackSetup.
        ClearTrailRenderers();
        frame2WaitTimer = 0.5f;

        ScriptMain.SM.player.enemyReaction = EnumEnemyReaction.HitPlayer;
        
        if (action != EnumCharacterAction.BrawlerAttack)
            AttackSetup();
        
        // The clip starts at attackStats.hitPercent as normalized time, so the attack is shown
        // from that point rather than from its start.
        animator.Play(attackAnimationName, 0, attackStats.hitPercent);
        
        // Attacking toward the left turns the enemy to 180 and the player to 0, and knocks the
        // player left by bumpHitPlayer. For example, a player at x 5 with a bump of 1.5 gets a
        // GetHit curve to 3.5; any other direction mirrors this to 6.5.
        if (direction == EnumCharacterAction.MoveLeft) {
            transformRotateTarget = 180;
            ScriptMain.SM.player.transformRotateTarget = 0;
            ScriptMain.SM.SetCurve(EnumCharacterAction.GetHit, ScriptMain.SM.player.actor.transform.position.x-ScriptMain.SM.scriptPlayStats.distanceStats.bumpHitPlayer);
        }  else {
            transformRotateTarget = 0;
            ScriptMain.SM.player.transformRotateTarget = 180;
            ScriptMain.SM.SetCurve(EnumCharacterAction.GetHit, ScriptMain.SM.player.actor.transform.position.x+ScriptMain.SM.scriptPlayStats.distanceStats.bumpHitPlayer);
        }
        
        // Both rotations are applied at once instead of waiting for anything to turn toward the
        // targets, so the two fighters face each other on the hit frame.
        transformRotate.rotation = Quaternion.Euler(0, transformRotateTarget, 0);
        ScriptMain.SM.player.transformRotate.rotation = Quaternion.Euler(0, ScriptMain.SM.player.transformRotateTarget, 0);
        
        ScriptMain.SM.AnimateResponse(true, this, EnumAnimateResponse.PlayerLoseLife, false, EnumMartialArt.Other, false, false);
        
        // Unarmed hits make an Oval impact, plus a TearStatic one unless this is a brawler attack.
        // Every other style makes a Slash placed at the right weapon's tip, so that path reads
        // scriptWeaponDropRight.
        if (martialArtStyle == EnumMartialArt.Unarmed) {
            
            if (action != EnumCharacterAction.BrawlerAttack)
                ScriptMain.SM.CreateImpact (EnumImpactName.TearStatic, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, this, 360, new Vector2(), true, EnumColorScheme.None, new Color(), new Vector2(), null);
                
            ScriptMain.SM.CreateImpact(EnumImpactName.Oval, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, this, 360, new Vector2(), true, EnumColorScheme.None, new Color(), new Vector2(), null);
            
        } else {
            ScriptMain.SM.CreateImpact(EnumImpactName.Slash, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, this, 360, new Vector2(), true, EnumColorScheme.None, new Color(), new Vector2(), scriptWeaponDropRight.transformTip);
        }
    }
    
    
    public void SetCurve (EnumCharacterAction Action, float targetX)
    {
        // The swoosh curves are only flagged as started when the target differs from the current
        // x. The for loop is the body of this if.
        if (Mathf.Abs(transform.position.x - targetX) > 0)

            for (int i = 0; i < scriptSwoosh.Length; i++)
                scriptSwoosh[i].curveStarted = true;

                
        action = Action;
        
        // MiniFight uses a fixed 0.5 s. Otherwise the duration blends moveTime4 and moveTime12 by
        // game speed clamped to 4..12. For example, speed 8 gives t = 0.5, the midpoint, and speed
        // 2 clamps to 4 and gives moveTime4.
        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
        {
            curveMoveTime = 0.5f;
        }
        else
        {
            curveMoveTime = Mathf.Lerp(ScriptMain.SM.scriptPlayStats.curveStats.moveTime4, ScriptMain.SM.scriptPlayStats.curveStats.moveTime12, (Mathf.Clamp(ScriptMain.SM.FindSpeed(), 4, 12) -4) / 8);
        }
        
        // The maximum is kept next to the running time, and both are reset together by the later
        // cases.
        curveMoveTimeMax = curveMoveTime;
    
        curveStart = transform.position.x;
        curveEnd = targetX;
        
        // A curve that goes nowhere gets 1.25 times the duration, so a 0.4 s move becomes 0.5 s.
        if (Mathf.Approximately(Mathf.Abs(transform.position.x - targetX), 0)) {
            curveMoveTime *= 1.25f;
            curveMoveTimeMax = curveMoveTime;
        }
        
        // With nudgeReverse set, both times are zero, so the curve has no duration.
        if (nudgeReverse) {
            curveMoveTimeMax = 0;
            curveMoveTime = curveMoveTimeMax;
        }
    }
    
    public void SetZone(EnumZone z)
    {
        // Any value other than Left, including None, is stored as Right.
        if (z == EnumZone.Left) {
            zone = EnumZone.Left;
        } else {
            zone = EnumZone.Right;
        }
        
        spriteRendererBox.sprite = ScriptMain.SM.spriteTriggerLit;
        
        scriptTrigger.UpdateCombo(zone);
    }
    
    /// <summary>
    /// Brawlers get a one-entry "o" combo, and an empty custom combo is treated the same as none.
    /// </summary>
    public void SetBrawler(string[] customCombo = null, bool noSwap = false)
    {
        isBrawler = true;
        
        if (customCombo != null && customCombo.Length == 0)
            customCombo = null;

        noSwapMode = noSwap;

        customBrawlCombo = customCombo;

        comboString = new List<string>() { "o" };
        
        // All four combo slots are blanked, so the trigger needs at least four renderers in each
        // array. Slot 0 then shows the brawler icon.
        for (int i = 0; i < 4; i++) {
            scriptTrigger.spriteRendererCombo[i].sprite = null;
            scriptTrigger.lit_spriteRendererCombo[i].sprite = null;
        }
        
        scriptTrigger.spriteRendererCombo[0].sprite = ScriptMain.SM.triggerBrawler;
        
    }
    
    /// <summary>
    /// The boss is set up with life, allowed types and combo-length bounds. bossTypes holds the
    /// caller's list itself, so later changes to that list show up here.
    /// </summary>
    public void SetBoss (int life, List<int> types, int minComboNumber, int maxComboNumber)
    {
        isBoss = true;
        
        bossLife = life;
        
        bossTypes = types;
        
        bossMinComboNumber = minComboNumber;
        bossMaxComboNumber = maxComboNumber;
        
        combo1 = EnumCombo.o;
        // comboString must already exist. It is refilled with one entry per character of combo1's
        // enum name, so EnumCombo.o gives ["o"].
        comboString.Clear();
        
        char[] array = combo1.ToString().ToCharArray();
        
        for (int i = 0; i < array.Length; i++)
            comboString.Add (array[i].ToString());

        // The colour is chosen after the combo is reset, then the four slots are cleared, the boss
        // icon is shown and boss fire is created for enemyList.
        ScriptMain.SM.FindEnemyColor(this);
        
        for (int i = 0; i < 4; i++) {
            scriptTrigger.spriteRendererCombo[i].sprite = null;
            scriptTrigger.lit_spriteRendererCombo[i].sprite = null;
        }
        
        scriptTrigger.spriteRendererCombo[0].sprite = ScriptMain.SM.triggerBoss;
        
        ScriptMain.SM.CreateBossFire(enemyList);
    }
    
    public void SetThrowingWeapons(List<ThrowingWeaponCue> throwingWeapons)
    {
        // This stores the caller's list rather than copying it.
        equipThrowingWeapon = true;
        
        throwingWeaponCue = throwingWeapons;
    }
    
    public void Clearing()
    {
        // Clearing moves the enemy out to clearingDistance from the player on its side, then holds
        // that gap. Every call does nothing unless action is Clearing.
        if (action == EnumCharacterAction.Clearing) {
            
            // The distance is measured once, before any movement, so in the approach phase at most
            // one of the "too close" and "too far" blocks below runs on a call.
            float distanceOfEnemyToPlayer = Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x);
            
            // Once the target is reached, the enemy is pushed but not pulled. If the player closes
            // in, the enemy snaps back to the full gap. If the player moves away, clearingDistance
            // grows to match. For example, with a gap of 3, a player 2 away is pushed back to 3,
            // while a player 4 away makes the gap 4.
            if (reachedTargetDistance) {
                
                if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x) {
                    // A gap wider than camera width + 1 always snaps to the player.
                    if (distanceOfEnemyToPlayer < clearingDistance || clearingDistance > PlayGlobal.cameraWidth+1) {
                        transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - clearingDistance, transform.position.y, transform.position.z);
                    } else {
                        clearingDistance = distanceOfEnemyToPlayer;
                    }
                } else {
                    if (distanceOfEnemyToPlayer < clearingDistance || clearingDistance > PlayGlobal.cameraWidth+1) {
                        transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + clearingDistance, transform.position.y, transform.position.z);
                    } else {
                        clearingDistance = distanceOfEnemyToPlayer;
                    }
                }
                
            } else {
                
                // The side comes from oldZone, falling back to the enemy's current position when
                // oldZone is None. The enemy moves at 10 units per second in its own local space.
                if ((oldZone == EnumZone.Left) || (oldZone == EnumZone.None && transform.position.x < ScriptMain.SM.player.actor.transform.position.x)) {
                    
                    
                    if (distanceOfEnemyToPlayer < clearingDistance) {
                        
                        transform.Translate(Vector3.left * Time.deltaTime *10, Space.Self);
                        
                        // An overshoot snaps the enemy to exactly player.x minus clearingDistance
                        // and ends the approach.
                        if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) > clearingDistance) {
                            reachedTargetDistance = true;
                            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - clearingDistance, transform.position.y, transform.position.z);
                            
                        }
                        
                    } 
                    

                    if (distanceOfEnemyToPlayer > clearingDistance) {
                        transform.Translate(Vector3.right * Time.deltaTime*10, Space.Self);
                        if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < clearingDistance) {
                            reachedTargetDistance = true;
                            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - clearingDistance, transform.position.y, transform.position.z);

                        }
                    } 
                    
                    // This is an exact float comparison, so most approaches end through the
                    // overshoot snaps above.
                    if (distanceOfEnemyToPlayer == clearingDistance) {
                        reachedTargetDistance = true;
                    }
                }
                
                // This mirrors the left-side approach for enemies on the right, placing them at
                // player.x plus clearingDistance.
                if ((oldZone == EnumZone.Right) || (oldZone == EnumZone.None && transform.position.x > ScriptMain.SM.player.actor.transform.position.x)) {
                    
                    if (distanceOfEnemyToPlayer < clearingDistance) {
                        
                        transform.Translate(Vector3.right * Time.deltaTime*10, Space.Self);
                        
                        if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) > clearingDistance) {
                            reachedTargetDistance = true;
                            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + clearingDistance, transform.position.y, transform.position.z);
                        }
                        
                    }
                    
                    if (distanceOfEnemyToPlayer > clearingDistance) {
                        transform.Translate(Vector3.left * Time.deltaTime*10, Space.Self);
                        if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < clearingDistance) {
                            reachedTargetDistance = true;
                            transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + clearingDistance, transform.position.y, transform.position.z);
                        }
                    }
                    
                    if (distanceOfEnemyToPlayer == clearingDistance) {
                        reachedTargetDistance = true;
                    }
                }
            }

            // Weapon enemies don't walk. They carry their linked throwing weapon along at the same
            // x, with z forced to 0.
            if (isWeapon == false)
                Walk();
            else 
                linkedThrowingWeapon.actor.transform.position = new Vector3(transform.position.x, linkedThrowingWeapon.actor.transform.position.y, 0);
        }
    }
    
    /// <summary>
    /// The fade runs in three stages: a flash easing back to base colour, a wait, then a darkening
    /// to half brightness. Stage 1 clamps the counter to 0, so stage 2 can begin on the same call.
    /// Nothing runs while burning.
    /// </summary>
    public void ColorFadeCounter()
    {
        if (!isBurning)
        {
            // In stage 1, the counter falls at 5 per second and Lerp(base, white, counter) goes
            // from white at 1 to the base colour at 0. When the skeleton view is showing this
            // enemy, the flash is black instead.
            if (colorFadeCounter > 0 && colorFadeWait > 0) {
                colorFadeCounter -= Time.deltaTime * 5;

                if (colorFadeCounter < 0)
                    colorFadeCounter = 0;

                for (int i = 0; i < spriteRenderer.Length; i++)
                {
                    if ((ScriptMain.SM.scriptSkeleton.gameObject.activeSelf) && (ScriptMain.SM.scriptSkeleton.scriptEnemy == this))
                    {
                        spriteRenderer[i].color = Color.Lerp(new Color(color.r, color.g, color.b), Color.black, colorFadeCounter);
                    }
                    else
                    {
                        // Renderer 10 is never recoloured. Renderers 0–4 and 11 use colorCombo2
                        // when it differs from color.
                        if (i != 10) {
                            if (colorCombo2 != color && (i <= 4 || i == 11))
                                spriteRenderer[i].color = Color.Lerp(colorCombo2, Color.white, colorFadeCounter);
                            else
                                spriteRenderer[i].color = Color.Lerp(new Color(color.r, color.g, color.b), Color.white, colorFadeCounter);
                        }
                    }
                    
                    // The skin tone blends between a light and a dark colour by skinTone, and the
                    // flash is then laid over it.
                    if (GameControl.control.toggleSkinColoredHead.isOn)
                        meshRendererEyes.material.SetColor("_Color", Color.Lerp(Color.Lerp(new Color(255/255f, 193/255f, 137/255f), new Color(40/255f, 31/255f, 22/255f), skinTone), Color.white, colorFadeCounter));
                    else
                        if (colorCombo2 != color)
                        meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(colorCombo2.r, colorCombo2.g, colorCombo2.b), Color.white, colorFadeCounter));
                    else
                        meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(color.r, color.g, color.b), Color.white, colorFadeCounter));
                    
                }
                
                // Skin-coloured forearms override renderers 2, 4 and 11 after the loop, so the
                // array needs at least 12 entries.
                if (GameControl.control.toggleSkinColoredForearms.isOn) {
                    spriteRenderer[2].color = Color.Lerp(Color.Lerp(new Color(255/255f, 193/255f, 137/255f), new Color(40/255f, 31/255f, 22/255f), skinTone), Color.white, colorFadeCounter);
                    spriteRenderer[4].color = Color.Lerp(Color.Lerp(new Color(255/255f, 193/255f, 137/255f), new Color(40/255f, 31/255f, 22/255f), skinTone), Color.white, colorFadeCounter);
                    spriteRenderer[11].color = Color.Lerp(Color.Lerp(new Color(255/255f, 193/255f, 137/255f), new Color(40/255f, 31/255f, 22/255f), skinTone), Color.white, colorFadeCounter);
                }
            }
            
            // In stage 2, the wait falls at 2 per second, so a wait of 1 lasts 0.5 s. When it
            // drops below zero, the counter restarts from colorFadeCounterMax and the eyes switch
            // to the dead texture.
            if (colorFadeCounter == 0 && colorFadeWait > 0) {
            
                if (colorFadeWait > 0)
                    colorFadeWait -= Time.deltaTime * 2;
                
                if (colorFadeWait < 0) {
                    colorFadeWait = 0;
                    colorFadeCounter = colorFadeCounterMax;
                    
                    if (GameControl.control.toggleShowEyes.isOn)
                        meshRendererEyes.material.SetTexture ("_EyeTex", GameControl.control.textureEyesDead);
                }
            }
        
            // In stage 3, Lerp(half, full, counter) darkens from full colour at 1 to half
            // brightness at 0. The counter is not clamped here, and Color.Lerp clamps t, so a
            // negative counter stays at half brightness.
            if (colorFadeCounter > 0 && colorFadeWait == 0) {
                colorFadeCounter -= Time.deltaTime * 5;
                
                for (int i = 0; i < spriteRenderer.Length; i++)
                {
                    if (i != 10) {
                        if (colorCombo2 != color && (i <= 4 || i == 11))
                            spriteRenderer[i].color = Color.Lerp(new Color(colorCombo2.r/2,colorCombo2.g/2,colorCombo2.b/2), colorCombo2, colorFadeCounter);
                        else
                            spriteRenderer[i].color = Color.Lerp(new Color(color.r/2,color.g/2,color.b/2), color, colorFadeCounter);
                    }
           
                }
                
                // Here the forearms and head use the fixed light skin colour, halved at the end of
                // the fade.
                if (GameControl.control.toggleSkinColoredForearms.isOn) {
                    Color skinColor = new Color(255/255f, 193/255f, 137/255f);
                    
                    spriteRenderer[2].color = Color.Lerp(new Color(skinColor.r/2,skinColor.g/2,skinColor.b/2), skinColor, colorFadeCounter);
                    spriteRenderer[4].color = Color.Lerp(new Color(skinColor.r/2,skinColor.g/2,skinColor.b/2), skinColor, colorFadeCounter);
                    spriteRenderer[11].color = Color.Lerp(new Color(skinColor.r/2,skinColor.g/2,skinColor.b/2), skinColor, colorFadeCounter);
                }
                
                if (GameControl.control.toggleSkinColoredHead.isOn) {
                    Color skinColor = new Color(255/255f, 193/255f, 137/255f);
                    meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(skinColor.r/2,skinColor.g/2,skinColor.b/2), skinColor, colorFadeCounter));
                } else {
                    
                    if (colorCombo2 != color)
                        meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(colorCombo2.r/2,colorCombo2.g/2,colorCombo2.b/2), colorCombo2, colorFadeCounter));
                    else
                        meshRendererEyes.material.SetColor("_Color", Color.Lerp(new Color(color.r/2,color.g/2,color.b/2), color, colorFadeCounter));
                
                }
            
            
            
            
                // colorFadeCounter < 0 is only reachable in stage 3, and stage 3 needs a positive
                // counter on entry. So this check runs only on the call where the counter crosses
                // zero, and ranged kills become ragdolls only if the animator is in idle or Bounce
                // at that moment.
                if (isRagdoll == false && killedByRange && colorFadeCounter < 0) {
                    if (animator.gameObject.activeInHierarchy) {
                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle") || animator.GetCurrentAnimatorStateInfo(0).IsName("Bounce")) {
                            TurnIntoRagdoll();
                        }
                    }
                }
            }
        }
    }
    
    public void ChooseWeapon()
    {
        // A brawler gets a 1-in-4 chance to roll the 10000-entry weighted drop table. Inside that
        // chance, the Gauntlet tutorial below level 15 gets nothing. A brawler that misses the
        // 1-in-4 roll falls through to the normal path below.
        if (isBrawler == true && Random.Range(0, 4) == 0) {
            
            if (PlayGlobal.gameMode == EnumGameMode.Arcade && PlayGlobal.subMode == EnumSubMode.Gauntlet && PlayerSave.tutorialLevel < 15)
                return;
            
            martialArtStyleTarget = ScriptMain.SM.weaponDropPer10k[Random.Range(0, 10000)];
        }
        else {
            
            // The 100-entry table decides whether there is a drop at all. NoDrop leaves
            // martialArtStyleTarget unchanged.
            int random = Random.Range(0, 100);
            
            if (ScriptMain.SM.weaponDropHavePercent[random] == EnumWeaponDropType.NoDrop)
                return;

            // Bosses and the early Gauntlet tutorial reroll until the pick is not a chainsaw or
            // any light sword.
            if (isBoss == true || (PlayGlobal.gameMode == EnumGameMode.Arcade && PlayGlobal.subMode == EnumSubMode.Gauntlet && PlayerSave.tutorialLevel < 15)) {
                do {
                    martialArtStyleTarget = ScriptMain.SM.weaponDropPer10k[Random.Range(0, 10000)];
                }
                while (martialArtStyleTarget == EnumMartialArt.Chainsaw || martialArtStyleTarget == EnumMartialArt.LightSword || martialArtStyleTarget == EnumMartialArt.LightSwordBlue || martialArtStyleTarget == EnumMartialArt.LightSwordPurple || martialArtStyleTarget == EnumMartialArt.LightSwordRed);
            } else
                martialArtStyleTarget = ScriptMain.SM.weaponDropPer10k[Random.Range(0, 10000)];
        }
    }
    
    /// <summary>
    /// Both held weapons are hidden, the right-hand sprites are cleared, and the references are
    /// dropped, so code that checks scriptWeaponDropRight for null treats the enemy as unarmed.
    /// </summary>
    private void DisableWeapon()
    {
        if (scriptWeaponDropRight != null)
            scriptWeaponDropRight.gameObject.SetActive(false);

        if (scriptWeaponDropLeft != null)
            scriptWeaponDropLeft.gameObject.SetActive(false);

        spriteRendererHandRightSub1.sprite = null;
        spriteRendererHandRight.sprite = null;

        scriptWeaponDropRight = null;
        scriptWeaponDropLeft = null;
    }
    
    public void CurveFinished()
    {
        // After a curve, except for BallOfDeath or while clearing, the enemy moves toward the
        // player from its zone: Left moves right, Right moves left, and None decides by current
        // position. Facing then follows the action.
        if (specialEnemy != EnumSpecialEnemy.BallOfDeath && action != EnumCharacterAction.Clearing) {
            
            if (zone == EnumZone.Left) {
                action = EnumCharacterAction.MoveRight;
            } else {
                
                if (zone == EnumZone.Right) {
                    action = EnumCharacterAction.MoveLeft;
                } else {
                    
                    if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
                        action = EnumCharacterAction.MoveRight;
                    else
                        action = EnumCharacterAction.MoveLeft;
                }
            }
            
            if (action == EnumCharacterAction.MoveLeft)
                transformRotateTarget = 180;
            else
                transformRotateTarget = 0;
        }
    }
    
    public void ThrowerKeepDistance()
    {
        // Boss fights, MiniFight and BeamBattle push throwers 2 units further out than usual.
        if (ScriptMain.SM.boss.active || ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight || ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle)
            throwerBossXTarget = 2; // KEEP DISTANCE WHEN FIGHTING BOSS
        else
            throwerBossXTarget = 0;

        // throwerBossX eases toward its target at 5 units per second and is clamped so it never
        // overshoots.
        if (throwerBossX < throwerBossXTarget) {
            throwerBossX += Time.deltaTime * 5;
            if (throwerBossX > throwerBossXTarget)
                throwerBossX = throwerBossXTarget;
        }

        if (throwerBossX > throwerBossXTarget) {
            throwerBossX -= Time.deltaTime * 5;
            if (throwerBossX < throwerBossXTarget)
                throwerBossX = throwerBossXTarget;
        }

            
        // Throwers are anchored to the off-screen edge rather than to their own position. For
        // example, on the left with player x 0, camera width 8, throwerDistance 2 and throwerBossX
        // 2, x = 0 - 9 + 2 - 2 = -9.
        if (throwerSide == EnumSide.Left) {
            transform.position = new Vector3 (ScriptMain.SM.player.actor.transform.position.x - (PlayGlobal.cameraWidth+1) + throwerDistance - throwerBossX, transform.position.y, transform.position.z);
        } else {
            transform.position = new Vector3 (ScriptMain.SM.player.actor.transform.position.x + (PlayGlobal.cameraWidth+1) - throwerDistance + throwerBossX, transform.position.y, transform.position.z);
        }
         
        if (throwerLeavingScene == false) {   
            // Other live, active throwers that are not leaving are kept apart, with each body
            // treated as 0.6 wide (±0.3). Both side checks can apply to a thrower within 0.3 of
            // the player.
            for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++) {
    
                if (ScriptMain.SM.enemyList[i].script != this && !ScriptMain.SM.enemyList[i].script.isDead && ScriptMain.SM.enemyList[i].actor.activeSelf && ScriptMain.SM.enemyList[i].script.isThrower && !ScriptMain.SM.enemyList[i].script.throwerLeavingScene) {
                            
                    // On the left, if the other thrower is at or nearer the player and the gap is
                    // below distanceBetweenEnemies, throwerDistance shrinks by the overlap so the
                    // spacing carries into later calls. For example, with the other at -5, a
                    // spacing of 0.5 and this one at -5.5, the overlap is 0.6 and this one moves
                    // to -6.1.
                    if (transform.position.x - 0.3f < ScriptMain.SM.player.actor.transform.position.x) {
                        if (ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.3f < ScriptMain.SM.player.actor.transform.position.x) {
                            if (ScriptMain.SM.enemyList[i].actor.transform.position.x >= transform.position.x)
                            if (transform.position.x + 0.3f > ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.3f - ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies) {
                                float overlap = (transform.position.x + 0.3f) - (ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.3f - ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies);
                                throwerDistance -= overlap;   
                                transform.position = new Vector3(ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.6f - ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies, transform.position.y, 0);
                            }
                        }
                    }
                    
                    // This mirrors the left-side check for throwers on the right of the player,
                    // pushing this one further right.
                    if (transform.position.x + 0.3f > ScriptMain.SM.player.actor.transform.position.x) {
                        if (ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.3f > ScriptMain.SM.player.actor.transform.position.x) {
                            if (ScriptMain.SM.enemyList[i].actor.transform.position.x <= transform.position.x)
                            if (transform.position.x - 0.3f < ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.3f + ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies) {
                                float overlap = ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.3f + ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies - (transform.position.x - 0.3f);
                                throwerDistance -= overlap;      
                                transform.position = new Vector3(ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.6f + ScriptMain.SM.scriptPlayStats.distanceStats.distanceBetweenEnemies, transform.position.y, 0);
                            }
                        }
                    }
                }
            }
        }

    }
    
    public void ClearTrailRenderers()
    {
        // Trails are cleared only when a right-hand weapon exists, and the left weapon's trail is
        // only checked inside this branch. Spears also have a second trail.
        if (scriptWeaponDropRight != null) {
            scriptWeaponDropRight.trailRenderer.Clear();
            
            if (scriptWeaponDropRight.weaponStats.weaponType == EnumWeaponType.Spear)
                scriptWeaponDropRight.trailRenderer2.Clear();
            
            if (scriptWeaponDropLeft != null)
                scriptWeaponDropLeft.trailRenderer.Clear();
        }
    }
    
    private void RemoveThrowingWeapons()
    {
        // Each active throwing weapon's parent chain is walked up to the object named "Pool
        // (enemies)", or to the root if there is none. parent1 ends as the topmost object below
        // that point. A weapon is returned to the pool when that object's name equals this enemy's
        // name, so the match is by name, not by reference.
        for (int i = 0; i < ScriptMain.SM.throwingWeaponList.Count; i++)
        {
            if (ScriptMain.SM.throwingWeaponList[i].actor != null && ScriptMain.SM.throwingWeaponList[i].actor.activeSelf) {

                Transform parent1 = null;
                Transform parent2 = ScriptMain.SM.throwingWeaponList[i].actor.transform;

                do {
                    parent1 = parent2;
                    parent2 = parent2.parent;
                }
                while (parent2 != null && parent2.name != "Pool (enemies)");

                if (parent1 != null && parent1.name == name) {
                    ScriptMain.SM.throwingWeaponList[i].actor.transform.parent = ScriptMain.SM.transformThrowingWeaponPool;
                    ScriptMain.SM.throwingWeaponList[i].actor.gameObject.SetActive(false);
                }
            }
        }

        // Weapons that follow this enemy's head, upper body or head centre are flagged to
        // deactivate rather than being disabled here.
        for (int i = 0; i < ScriptMain.SM.throwingWeaponList.Count; i++)
        {     
            if (ScriptMain.SM.throwingWeaponList[i].actor.activeSelf && ScriptMain.SM.throwingWeaponList[i].script.followTarget != null) {
                if (ScriptMain.SM.throwingWeaponList[i].script.followTarget == transformHead || ScriptMain.SM.throwingWeaponList[i].script.followTarget == transformBodyUpper || ScriptMain.SM.throwingWeaponList[i].script.followTarget == transformHeadCenter) {
                    ScriptMain.SM.throwingWeaponList[i].script.deactivate = true;
                }
            }
        }
    }
    
    void AssignAttackStats (int i)
    {
        // The contact point is refreshed from the new stats.
        attackStats = ScriptMain.SM.scriptPlayStats.attackStats[i];
        
        AssignContactPoint();
    }
    
    public void AssignContactPoint()
    {
        // mirroredAttack switches each limb to the left side. A contact point not handled here
        // leaves transformContactPoint unchanged.
        if (attackStats.contactPoint == EnumContactPoint.Foot) {
            if (mirroredAttack)
                transformContactPoint = transformFootLeft;
            else
                transformContactPoint = transformFootRight;
        }
        
        if (attackStats.contactPoint == EnumContactPoint.Hand) {
            if (mirroredAttack)
                transformContactPoint = transformHandLeft;
            else
                transformContactPoint = transformHandRight;
        }
        
        if (attackStats.contactPoint == EnumContactPoint.Knee) {
            if (mirroredAttack)
                transformContactPoint = transformLegLowerLeft;
            else
                transformContactPoint = transformLegLowerRight;
        }
        
        // Elbow is matched by enum name, so every contact-point value whose name contains "Elbow"
        // uses the lower arm.
        if (attackStats.contactPoint.ToString().Contains("Elbow")) {
            if (mirroredAttack)
                transformContactPoint = transformArmLowerLeft;
            else
                transformContactPoint = transformArmLowerRight;
        }
        
        // The head has no left or right version, so mirroring is ignored.
        if (attackStats.contactPoint == EnumContactPoint.Head) {
            transformContactPoint = transformHeadCenter;
        }
    }
}
