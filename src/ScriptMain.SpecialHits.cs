/*
 * Four coroutines run the player's scripted finishing moves on one enemy: an x-ray counter hit, a
 * slice that cuts the enemy sprite in two, an airborne hit that ends in a ragdoll, and an impale
 * followed by a second strike. Each follows the same path. It calls SpecialStart, picks the
 * target, detaches the target from brawl and throw behaviour, and clears the other enemies around
 * it. It then lerps the player into striking range while scrubbing the attack animation by hand,
 * plays the hit effects, and waits on the shared slow-time state. It finishes by restoring
 * throw-ready state and calling SpecialEnd. The specialType, lockControls, forceDeath, skeleton
 * and x-ray objects are shared scene state, so only one of these should run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;  
using UnityEngine.UI;                                                               
using UnityEngine.SceneManagement;
using TwitchChatter;

public partial class ScriptMain:MonoBehaviour
{
    /// <summary>
    /// A suppliedEnemy of -1 or less lets SpecialFindEnemyTarget choose the target; otherwise it is
    /// used directly as an index into enemyList.
    /// </summary>
    IEnumerator SpecialXrayHit(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialXrayHit, EnumAttackType.CounterAttack);
        EnemyList enemy;
        if(suppliedEnemy > -1)
            enemy = enemyList[suppliedEnemy];
        else
            enemy=SpecialFindEnemyTarget(EnumSide.None, false);
        // With no target, the special is cancelled by hand, unlocking controls and clearing
        // specialType, because SpecialEnd is never reached on this path.
        if(enemy == null)
        {
            lockControls=false;
            specialType=EnumSpecialType.NotActive;
            yield break;
        }

        // A brawl is ended, and a thrower's coroutines are stopped, so neither keeps driving the
        // enemy while the scripted sequence moves it.
        if(enemy.script.isBrawler)
            BrawlEnd();
        if(enemy.script.isThrower)
            enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        // Every other active, living enemy goes to the back sort layer and the target goes to the
        // front, so the x-ray overlay draws over the rest of the crowd.
        for(int a=0;a<enemyList.Count;a++)
        {
            if(enemyList[a].actor.activeSelf && !enemyList[a].script.isDead && enemyList[a].script!=enemy.script)
                SetZLayer(enemyList[a].script, "enemy back");
            else
                SetZLayer(enemy.script, "enemy front");
        }

        ClearEnemies(enemy.actor, 3f, true);

        SpecialFaceEachOther(enemy, false);

        // The integer overload excludes the upper bound, so this picks one of ten counter attacks,
        // 0 to 9.
        player.attackNumber = Random.Range(0, 10); ;
        player.animator.SetFloat("Attack", player.attackNumber);

        // The first stats entry named "Counter Attack N" for the chosen number is applied; if no
        // name matches, the player keeps the attack stats it already had.
        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++)
        {
            if (scriptPlayStats.attackStats[a].name == "Counter Attack " + player.attackNumber)
            {
                PlayerAssignAttackStats(a);
                break;
            }
        }
        player.attackAnimationName="Counter Attack";

        if(enemy.actor.transform.position.x > MainCamera.transform.position.x)
            scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0);
        else
            scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0);

        // At 60 fps, deltaTime times 10 adds about 0.167 per frame, so the lunge reaches time 1 in
        // about six frames, roughly 0.1 seconds.
        float time=0;
        float startX=player.actor.transform.position.x;
        float endX;

        // The lunge stops 0.6 units short of the enemy on the side the player is coming from,
        // which is read from the rotation target.
        if(player.transformRotateTarget > 90)
            endX = enemy.actor.transform.position.x + .6f;
        else
            endX = enemy.actor.transform.position.x - .6f;

        do
        {
            time += Time.deltaTime * 10f;
            if (time > 1) time = 1;
     
            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            // The animation is driven by setting its normalized time directly, so the strike pose
            // stays in step with the lunge distance and does not play on its own clock.
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, 1f, time));
            yield return null;
        }while (time < 1f);

        // The enemy reaction uses the same Attack value as the player, so the reaction clip
        // matches the counter attack that was chosen.
        enemy.script.animator.SetFloat("Attack", player.attackNumber);                              
        enemy.script.animator.Play("Counter Reaction", 0, 0);                                       
        gameobjectSkeleton.SetActive(true);                                                         
       // Sprites are reset to white before the skeleton overlay is shown, and the overlay takes
       // the enemy's sort layer so it draws in the same depth band.
       for(int a=0;a<enemy.script.spriteRenderer.Length;a++)                                       
            enemy.script.spriteRenderer[a].color=Color.white;                                       
        scriptSkeleton.scriptEnemy = enemy.script;
        scriptSkeleton.SetLayer(enemy.script.zLayer);
        scriptSkeleton.SetColor(Color.black);
        skeletonTimer=0f;
        scriptXray.enabled=true;

        CreateImpact(EnumImpactName.Bone, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), true);
        CreateImpact(EnumImpactName.OrangeHit, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), true);

        AudioManager.audioManager.Play("bone", .5f);
        AudioManager.audioManager.Play("attack dux ryu");
        AudioManager.audioManager.Play("power");
        AudioManager.audioManager.Play("pain");

        SetSlowTime(0, 0.05f, 0.25f, 1, 0.1f, false, false, false ,false);

        // The player is held on the final frame until the slow-time sequence started above reaches
        // its normal-speed-after-warp stage.
        do
        {
            player.animator.Play(player.attackAnimationName, 0, 1);

            // The x-ray effect is switched off while the pause or options panel is open and
            // switched back on when they close.
            if (GameControl.control.pausePanel.activeSelf || GameControl.control.optionsPanel.activeSelf)
                scriptXray.enabled = false;
            else
                scriptXray.enabled = true;

            yield return null;
        }while (slowTime.stage < (int)EnumTimeStage.NormalSpeedAfterWarp);                               

        // The death side is chosen from where the enemy stands relative to the player, so the body
        // falls away from the hit.
        if(enemy.actor.transform.position.x < player.actor.transform.position.x)
            enemy.script.DieStart(EnumSide.Left, 0, false, true);
        else
            enemy.script.DieStart(EnumSide.Right, 0, false, true);

        gameobjectSkeleton.SetActive(false);
        scriptXray.enabled=false;

        enemy.script.colorFadeCounter = 1f;
        // A speed of 4 or below gives a 2 second wait, and 9 or above gives 0.5 seconds.
        enemy.script.colorFadeWait = Mathf.Lerp(2f, 0.5f, ((Mathf.Clamp(FindSpeedNoHalt(), 4, 9)) - 4) / 5);	// Faster? Wait less and fade faster

        enemy.script.DropAndTakeWeapons(false);

        // In throw mode the player goes straight to a throw-ready pose: the "B" variant is used
        // when the held weapon's martial art name contains "Throw".
        if(player.animator.GetBool("Throw Mode") == true)
        {
            if(player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
                player.animator.Play("throw ready B", 0, 0);
            else
                player.animator.Play("throw ready", 0, 0);
                                
            player.action=EnumCharacterAction.ThrowReady;
        }
        else
        {
            // Outside throw mode the animator flag is cleared so the state machine does not move
            // into throw ready after the special.
            player.animator.SetBool("Special To Throw Ready", false);
        }

        SpecialEnd();
    }

    IEnumerator SpecialSliceHit(int suppliedEnemy)                                                  
    {                                                                                               
        SpecialStart(EnumSpecialType.SpecialSliceHit, EnumAttackType.Normal);                       
                                                                                                    
        EnemyList enemy;                                                                            
        if(suppliedEnemy > -1)                                                                      
            enemy = enemyList[suppliedEnemy];                                                       
        else                                                                                        
            enemy=SpecialFindEnemyTarget(EnumSide.None, false);                                     
                                                                                                    
        if(enemy == null)                                                                           
        {                                                                                           
            lockControls=false;                                                                     
            specialType=EnumSpecialType.NotActive;                                                  
            yield break;                                                                            
        }                                                                                           

        if(enemy.script.isBrawler)
            BrawlEnd();
        if(enemy.script.isThrower)
            enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        ClearEnemies(enemy.actor, 3f, true);

        SpecialFaceEachOther(enemy, false);

        // This picks one of fifteen attacks, 0 to 14. Stats are looked up by the style name plus
        // that number, for example "<style> 3".
        player.attackNumber = Random.Range(0, 15);
        player.animator.SetFloat("Attack", player.attackNumber);

        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++)
        {
            if (scriptPlayStats.attackStats[a].name == player.martialArtStyle + " " + player.attackNumber)
            {
                PlayerAssignAttackStats(a);
                break;
            }
        }
        player.attackAnimationName=player.martialArtStyle.ToString();

        if(enemy.actor.transform.position.x > MainCamera.transform.position.x)
            scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0f);
        else
            scriptCamera.Zoom(MainCamera.orthographicSize, 2f, 0);

        float time=0;
        float startX=player.actor.transform.position.x;
        float endX;

        // The slice keeps 1.2 units of distance, twice the gap the other specials use.
        if(player.transformRotateTarget > 90)
            endX = enemy.actor.transform.position.x + 1.2f;
        else
            endX = enemy.actor.transform.position.x - 1.2f;

        do
        {
            time += Time.deltaTime * 10f;
            if (time > 1) time = 1;
     
            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            // The lunge only scrubs up to the attack's hitPercent, so the blade reaches its
            // contact frame exactly as the player arrives.
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0, player.attackStats.hitPercent, time));
            yield return null;
        }while (time < 1f);

        // The enemy's x is captured before the actor is hidden, and every later left/right choice
        // compares it with the camera.
        float hitX=enemy.actor.transform.position.x;
        
        gameobjectSliceMan.SetActive(true);
        gameobjectSliceMan.transform.position=new Vector3(enemy.actor.transform.position.x, enemy.actor.transform.position.y, 0);                              
        scriptSliceMan.Setup(player.actor.transform.position.x , (int)enemy.script.combo1);
        List<SpriteSlicer2DSliceInfo> info=new List<SpriteSlicer2DSliceInfo>();

        Vector3 start;
        Vector3 end;
        // The cut runs two units across the enemy, in the direction away from the camera centre.
        // The start height is groundY+0.8 ±0.4, or 0.4 to 1.2 above ground. The end height is
        // ±0.8, or 0 to 1.6 above ground, so each cut slants differently.
        if (hitX > MainCamera.transform.position.x)
        {
            start = new Vector3(enemy.actor.transform.position.x - 1, Random.Range(PlayGlobal.groundY + .8f - .4f, PlayGlobal.groundY + .8f + .4f), 0);
            end = new Vector3(enemy.actor.transform.position.x + 1, Random.Range(PlayGlobal.groundY + .8f - .8f, PlayGlobal.groundY + .8f + .8f), 0);
        }
        else
        {
            start = new Vector3(enemy.actor.transform.position.x + 1, Random.Range(PlayGlobal.groundY + .8f - .4f, PlayGlobal.groundY + .8f + .4f), 0);
            end = new Vector3(enemy.actor.transform.position.x - 1, Random.Range(PlayGlobal.groundY + .8f - .8f, PlayGlobal.groundY + .8f + .8f), 0);
        }
        SpriteSlicer2D.SliceSprite(start, end, gameobjectSliceMan, false, ref info);

        // Both halves get the slice-child behaviour and are moved to layer 12 together.
        info[0].ChildObjects[0].AddComponent<ScriptSliceChild>();
        info[0].ChildObjects[1].AddComponent<ScriptSliceChild>();
        info[0].ChildObjects[0].layer = 12;
        info[0].ChildObjects[1].layer = 12;

        float angle0, angle1;

        if (hitX > MainCamera.transform.position.x)
        {
            angle0 = 45;
            angle1 = 25;
        }
        else
        {
            angle0 = -45;
            angle1 = -25;
        }
        // Angles are measured from straight up, with sin giving x and cos giving y. At 45° the
        // direction is about (0.71, 0.71), and at 25° it is about (0.42, 0.91). Negative angles
        // mirror these to the left.
        Vector2 direction0 = new Vector2(Mathf.Sin(angle0 * Mathf.Deg2Rad), Mathf.Cos(angle0 * Mathf.Deg2Rad));
        Vector2 direction1 = new Vector2(Mathf.Sin(angle1 * Mathf.Deg2Rad), Mathf.Cos(angle1 * Mathf.Deg2Rad));
        // The first half gets twice the impulse of the second, so the two halves separate instead
        // of moving together.
        info[0].ChildObjects[0].GetComponent<Rigidbody2D>().AddForce(direction0 * 2, ForceMode2D.Impulse);
        info[0].ChildObjects[1].GetComponent<Rigidbody2D>().AddForce(direction1, ForceMode2D.Impulse);

        // The halves get opposite torques so they spin apart; the signs swap with the side of the
        // screen.
        if (hitX > MainCamera.transform.position.x)
        {
            info[0].ChildObjects[0].GetComponent<Rigidbody2D>().AddTorque(-.25f, ForceMode2D.Impulse);
            info[0].ChildObjects[1].GetComponent<Rigidbody2D>().AddTorque(.25f, ForceMode2D.Impulse);
        }
        else
        {
            info[0].ChildObjects[0].GetComponent<Rigidbody2D>().AddTorque(.25f, ForceMode2D.Impulse);
            info[0].ChildObjects[1].GetComponent<Rigidbody2D>().AddTorque(-.25f, ForceMode2D.Impulse);
        }

        enemy.script.DropAndTakeWeapons(false);

        player.animator.Play(player.attackAnimationName, 0, player.attackStats.hitPercent);
        // The real enemy actor is hidden and the two physics halves stand in for it from here on.
        enemy.actor.SetActive(false);

        // Atan2 with x first gives the angle of the cut from the vertical. For example, enter
        // minus exit of (2, 0) gives 90°, negated to -90°, which orients the blood line along a
        // horizontal cut.
        Vector2 position = info[0].SliceEnterWorldPosition - info[0].SliceExitWorldPosition;
        Vector2 center = Vector2.Lerp(info[0].SliceEnterWorldPosition, info[0].SliceExitWorldPosition, 0.5f);
        angle0 = -(Mathf.Atan2(position.x, position.y) * 180 / Mathf.PI);               

        CreateImpact(EnumImpactName.Bloodline, EnumImpactAction.WorldPosition, null, angle0, center, false);
            
        // Each half gets a slice point at the cut centre, facing outward along the cut normal; the
        // two offsets differ by 180°. With angle0 = -90 on the right side, the rotations come out
        // as -90° and -270°.
        float angle2 = angle0 + 90;
        if(hitX < MainCamera.transform.position.x)
            angle2 = angle0 - 90;                            
        GameObject slicePoint = Instantiate(prefabSlicePoint, new Vector3(center.x, center.y, 0), Quaternion.Euler(0, 0, angle2 - 90)) as GameObject;
        // Parenting the slice points to the halves makes the blood emitters travel and spin with
        // each piece.
        slicePoint.transform.parent = info[0].ChildObjects[0].transform;
        CreateBloodEmitter(slicePoint.transform, 0f, true, false, false);

        angle2=angle0 - 90;
        if(hitX < MainCamera.transform.position.x)
            angle2=angle0 + 90;
        slicePoint = Instantiate(prefabSlicePoint, new Vector3(center.x, center.y, 0), Quaternion.Euler(0, 0, angle2 - 90)) as GameObject;
        slicePoint.transform.parent = info[0].ChildObjects[1].transform;
        CreateBloodEmitter(slicePoint.transform, 0f, true, false, false);

        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("blood large");
        AudioManager.audioManager.Play("power");

        SetSlowTime(0, 0.05f, 0.25f, 1, 0.1f, false, false, false ,false);

        // Once the clip runs past its end, it is pinned to the last frame while slow time plays
        // out.
        do
        {                                                                                      
            if (player.animatorInfo.normalizedTime > 1)
                player.animator.Play(player.attackAnimationName, 0, 1f);

            yield return null;
        }while (slowTime.stage < (int)EnumTimeStage.NormalSpeedAfterWarp);

        if(player.animator.GetBool("Throw Mode") == true)
        {
            // In throw mode, the throw-ready pose waits until the weapon's transferTime has run
            // down to zero or below.
            do
            {
                if (player.animatorInfo.normalizedTime > 1)
                    player.animator.Play(player.attackAnimationName, 0, 1);

                yield return null;
            }while(throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0);

            if(player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
                player.animator.Play("throw ready B", 0, 0);
            else
                player.animator.Play("throw ready", 0, 0);

            player.action=EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // No DieStart call is made on this path, so the kill is recorded directly here.
        UpdateEnemiesKilled(enemy.script, false);

        SpecialEnd();
    }

    IEnumerator SpecialFlyHit(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialFlyHit, EnumAttackType.Normal);
        
        EnemyList enemy;
        if(suppliedEnemy > -1)
            enemy = enemyList[suppliedEnemy];
        else
            enemy=SpecialFindEnemyTarget(EnumSide.None, false);

        if(enemy == null)
        {
            lockControls=false;
            specialType=EnumSpecialType.NotActive;
            yield break;
        }

        if(enemy.script.isBrawler)
            BrawlEnd();
        if(enemy.script.isThrower)
            enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        for(int a=0;a<enemyList.Count;a++)
        {
            if(enemyList[a].actor.activeSelf && !enemyList[a].script.isDead && enemyList[a].script!=enemy.script)
                SetZLayer(enemyList[a].script, "enemy back");
            else
                SetZLayer(enemy.script, "enemy front");
        }

        ClearEnemies(enemy.actor, 3f ,true);

        SpecialFaceEachOther(enemy, false);

        // The move is drawn at random from the airborne list, and Random.Range with ints never
        // returns Count.
        player.attackStats=duxRyuAirbourneMoves[Random.Range(0, duxRyuAirbourneMoves.Count)];

        int i, number;
        // The attack number is parsed from the last two characters of the stat name. A name ending
        // in "12" gives 12, and one ending in " 7" also parses to 7, because surrounding
        // whitespace is accepted. Anything non-numeric falls back to 0.
        if (int.TryParse(player.attackStats.name.Substring(player.attackStats.name.Length - 2), out i))
            number = i;
        else
            number = 0;
        player.attackNumber = number;
        player.animator.SetFloat("Attack", number);

        player.attackAnimationName= "DuxRyu";
        PlayerAssignContactPoint();

        float time=0;
        float startX=player.actor.transform.position.x;
        float endX;
        if(player.transformRotateTarget > 90)
            endX = enemy.actor.transform.position.x + .6f;
        else
            endX = enemy.actor.transform.position.x - .6f;

        do
        {
            time += Time.deltaTime * 10f;
            if (time > 1) time = 1f;

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, player.attackStats.hitPercent, time));
            yield return null;
        }while (time < 1f);

        // One of the seven death values 16 to 22 is forced for this kill; the upper bound 23 is
        // excluded.
        forceDeath=(EnumDeath)Random.Range(16,23);
        if(enemy.actor.transform.position.x < player.actor.transform.position.x)
        {
            // The zone is set to match the death side before DieStart is called.
            enemy.script.zone=EnumZone.Left;
            enemy.script.DieStart(EnumSide.Left, 0, false, false);
        }
        else
        {
            enemy.script.zone=EnumZone.Right;
            enemy.script.DieStart(EnumSide.Right, 0, false, false);
        }                                                                                                                                 

        SetSlowTime(0, 0.005f, 0.05f, 0.5f, 0.25f, false, false, false ,false);

        // After the lunge loop, time is exactly 1, so this holds the pose at hitPercent.
        player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, player.attackStats.hitPercent, time));

        SetZLayer(enemy.script, "enemy front");
        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power");
        CreateBloodEmitter(enemy.script.transformHeadCenter, 0f, true, false, false);

        if(player.animator.GetBool("Throw Mode") == true)
        {
            if(player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
                player.animator.Play("throw ready B", 0, 0);
            else
                player.animator.Play("throw ready", 0, 0);

            player.action=EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // The x-ray flash waits for the enemy to turn into a ragdoll. Meanwhile, a thrown weapon
        // that has finished transferring (transferTime below zero) is stuck in the ground once.
        do
        {
            if(player.animator.GetBool("Throw Mode") == true && throwingWeaponList[player.attachedThrowingWeapon].script.transferTime < 0 && player.weaponInGround == false)
                StickWeaponInGround();

            yield return null;
        }while (enemy.script.isRagdoll == false);

        // The skeleton overlay is set up as in the x-ray hit, but here it follows the falling
        // ragdoll.
        gameobjectSkeleton.SetActive(true);
        for(int a=0;a<enemy.script.spriteRenderer.Length;a++)
            enemy.script.spriteRenderer[a].color=Color.white;
        scriptSkeleton.scriptEnemy=enemy.script;
        scriptSkeleton.SetLayer(enemy.script.zLayer);
        scriptSkeleton.SetColor(Color.black);
        skeletonTimer=0;

        SetSlowTime(0, 0.005f, 0, 0.75f, 0.25f, false, false, false ,false);
        scriptXray.enabled=true;
        AudioManager.audioManager.Play("bone");
        AudioManager.audioManager.Play("thud");
        AudioManager.audioManager.Play("pain");    
        // WaitForSeconds uses scaled time, so the 0.1 second flash stretches under the slow time
        // set just above.
        yield return new WaitForSeconds(.1f);     
        scriptXray.enabled=false;

        enemy.script.colorFadeCounter = 1f;
        enemy.script.colorFadeWait=Mathf.Lerp(2f, 0.5f, ((Mathf.Clamp(FindSpeedNoHalt(), 4, 9)) - 4) / 5);	// Faster? Wait less and fade faster

        gameobjectSkeleton.SetActive(false);            

        gameobjectSkeleton.SetActive(false);            
        scriptXray.enabled=false;                       

        SpecialEnd();
    }

    IEnumerator SpecialImpaleHit(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialImpaleHit, EnumAttackType.Normal);

        EnemyList enemy;
        if(suppliedEnemy > -1)
            enemy = enemyList[suppliedEnemy];
        else
            enemy=SpecialFindEnemyTarget(EnumSide.None, false);

        if(enemy == null)
        {
            lockControls=false;
            specialType=EnumSpecialType.NotActive;
            yield break;
        }

        if(enemy.script.isBrawler)
            BrawlEnd();
        if(enemy.script.isThrower)
            enemy.script.StopAllCoroutines();

        enemy.script.transformBox.gameObject.SetActive(false);

        ClearEnemies(enemy.actor, 3f ,true);
        
        SpecialFaceEachOther(enemy, false);

        AudioManager.audioManager.Play("whoosh hand");

        // The first strike picks one of attacks 0 to 14 from the current style before the style is
        // switched.
        player.attackNumber = Random.Range(0, 15);
        player.animator.SetFloat("Attack", player.attackNumber);

        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++)
        {
            if (scriptPlayStats.attackStats[a].name == player.martialArtStyle + " " + player.attackNumber)
            {
                PlayerAssignAttackStats(a);
                break;
            }
        }
        player.attackAnimationName=player.martialArtStyle.ToString();

        if(enemy.actor.transform.position.x > MainCamera.transform.position.x)
            scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0f);
        else
            scriptCamera.Zoom(MainCamera.orthographicSize, 2, 0f);

        float time=0, startX=player.actor.transform.position.x, endX;
        if(player.transformRotateTarget > 90)
            endX = enemy.actor.transform.position.x + .6f;
        else
            endX = enemy.actor.transform.position.x - .6f;

        do
        {
            time += Time.deltaTime * 10f;
            if (time > 1) time = 1;
     
            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            // The first lunge scrubs the clip only to 75%, leaving the end for the stumble hold
            // below.
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, .75f, time));
            yield return null;
        }while (time < 1f);

        enemy.script.animator.Play("stumble", 0, 0);

        // The player's right-hand weapon is attached to the enemy's base at 90°. Sorting order -1
        // draws it just behind sprites at order 0 or above in the enemy's sort layer, so the blade
        // appears to pass through the body.
        player.scriptWeaponDropRight.offsetAngle=90;
        player.scriptWeaponDropRight.followTarget=enemy.script.transformBase;
        player.scriptWeaponDropRight.imageMain.sortingLayerName=enemy.script.zLayer;
        player.scriptWeaponDropRight.imageMain.sortingOrder=-1;
        player.scriptWeaponDropRight.transformCenter.localPosition=Vector3.zero;

        SetSlowTime(0, 0.005f, 1, 0.5f, 0.25f, false, false, false ,false);

        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("blood large");

        CreateBloodEmitter(enemy.script.transformBodyUpper, 0, false, false, false);
        CreateBloodEmitter(enemy.script.transformBodyUpper, 180, false, false, false);

        // end is the player's offset from its base. As time falls from 1 to 0 over about half a
        // second, transformRotate slides from 0 to that offset while the enemy is pushed away at
        // one unit per second.
        float end=player.actor.transform.position.x - player.transformBase.transform.position.x;

        time=1;
        do
        {
            time -= Time.deltaTime * 2;

            if(enemy.actor.transform.position.x > player.actor.transform.position.x)
                enemy.actor.transform.Translate (Vector3.right * Time.deltaTime, Space.World);
            else
                enemy.actor.transform.Translate (Vector3.left * Time.deltaTime, Space.World);

            player.animator.Play(player.attackAnimationName, 0, 1);
            player.transformRotate.localPosition=new Vector3(Mathf.Lerp(end, 0, time), player.transformRotate.localPosition.y, player.transformRotate.localPosition.z);

            yield return null;
        }while(time > 0);
        // transformRotate is reset afterwards because time can overshoot below zero on the last
        // frame.
        player.transformRotate.localPosition = Vector3.zero;

        if(enemy.actor.transform.position.x > MainCamera.transform.position.x)
            scriptCamera.Zoom(MainCamera.orthographicSize, 3, 0f);
        else
            scriptCamera.Zoom(MainCamera.orthographicSize, 3, 0f);

        // Change movement
        EnumMartialArt oldMartialArtStyle = player.specificMartialArtStyle;
        // The lookup below reads player.martialArtStyle, so the frame is allowed to end for the
        // new target style to take effect first.
        player.martialArtStyleTarget=EnumMartialArt.DuxRyu;
        yield return new WaitForEndOfFrame();

        AudioManager.audioManager.Play("whoosh hand");

        // The follow-up always uses attack 25 of the switched style.
        player.attackNumber = 25;
        player.animator.SetFloat("Attack", player.attackNumber);

        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++)
        {
            if (scriptPlayStats.attackStats[a].name == player.martialArtStyle + " " + player.attackNumber)
            {
                PlayerAssignAttackStats(a);
                break;
            }
        }
        player.attackAnimationName=player.martialArtStyle.ToString();

        time=0;
        startX=player.actor.transform.position.x;

        // The second lunge measures from the enemy's base transform, which it has drifted with,
        // and keeps 0.75 units of distance.
        if(player.transformRotateTarget > 90)
            endX = enemy.script.transformBase.position.x + .75f;
        else
            endX = enemy.script.transformBase.position.x - .75f;

        CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), false);

        do
        {
            time += Time.deltaTime * 10f;
            if (time > 1) time = 1;
     
            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0f, 1f, time));
            yield return null;
        }while (time < 1f);

        CreateImpact(EnumImpactName.Oval, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), true);
        CreateImpact(EnumImpactName.OrangeHit, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), true);

        yield return new WaitForEndOfFrame();
        // The attached weapon is hidden once the follow-up lands, and the player's original style
        // is restored after another frame end.
        player.scriptWeaponDropRight.gameObject.SetActive(false);

        player.martialArtStyleTarget=oldMartialArtStyle;
        yield return new WaitForEndOfFrame();

        momentBanner.dontDisplay=true;

        // The enemy is nudged 0.25 units off its base toward the player's facing side before the
        // sitting death starts.
        forceDeath=EnumDeath.Sit;                                                      
        if(player.transformRotateTarget > 90)                                          
        {                                                                              
            enemy.actor.transform.position=new Vector3(enemy.script.transformBase.position.x + -.25f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
            enemy.script.DieStart(EnumSide.Left, 0, false, false);

        }                                                                              
        else                                                                           
        {                                                                              
            enemy.actor.transform.position=new Vector3(enemy.script.transformBase.position.x + .25f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
            enemy.script.DieStart(EnumSide.Right, 0, false, false);
        }                                                                              

        SetSlowTime(0, 0.005f, 0.2f, 0.5f, 0.25f, false, false, false ,false);

        // An arm shake plays on animator layer 1 for hand or elbow contacts, and a leg shake for
        // foot or knee contacts.
        if(player.attackStats.contactPoint==EnumContactPoint.Hand || player.attackStats.contactPoint.ToString().Contains("Elbow"))
            player.animator.Play("Shake Arm Right", 1, 0.0f);
        if(player.attackStats.contactPoint==EnumContactPoint.Foot || player.attackStats.contactPoint==EnumContactPoint.Knee)
            player.animator.Play("Shake Leg Right", 1, 0.0f);
        if(GameControl.control.optionSettings.noCameraShake == false)
        {
            if(player.actor.transform.position.x < enemy.actor.transform.position.x)
                setAnimator.Play("Camera Shake HL", 1, 0.0f);
            else
                setAnimator.Play("Camera Shake HR", 1, 0.0f);
        }

        CreateBloodEmitter(enemy.script.transformBodyUpper, 0, true, false, false);
        CreateBloodEmitter(enemy.script.transformBodyUpper, 180, true, false, false);

        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power");

        // In throw mode, the inner loop waits for the weapon transfer to finish and then the outer
        // loop exits. Otherwise the inner loop runs once per frame and the outer loop holds for
        // about 0.5 seconds.
        time=.5f;
        do
        {
            do
            {
                time -= Time.deltaTime;
                if (player.animatorInfo.normalizedTime > 1)
                    player.animator.Play(player.attackAnimationName, 0, 1f);

                yield return null;
            }while(player.animator.GetBool("Throw Mode") == true && throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0);
        }while(player.animator.GetBool("Throw Mode") == false && time > 0);

        if(player.animator.GetBool("Throw Mode") == true)
        {
            if(player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
                player.animator.Play("throw ready B", 0, 0);
            else
                player.animator.Play("throw ready", 0, 0);

            player.action=EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        SpecialEnd();
    }
}
