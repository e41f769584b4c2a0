/*
 * Runs two scripted one-on-one struggle minigames between the player and a single enemy: a
 * light-sword clash and a knife struggle. Each coroutine calls SpecialStart, takes its target from
 * enemyList by index or from SpecialFindEnemyTarget, clears the other enemies and stages an
 * approach. It then loops once per frame: a struggle value drifts toward the player's defeat, and
 * attack input on the side given by player.transformRotateTarget pushes it back. Both share the
 * same input test, force growth, StruggleUI and SpecialFlashBar feedback. Once the struggle
 * resolves, both stop their captured audio sources, restore the throw-ready state, hide
 * gameobjectStruggle and call SpecialEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using Rewired;

using Debug = UnityEngine.Debug;
using System;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Light-sword clash against one enemy. A suppliedEnemy of zero or more indexes enemyList
    /// directly, and any negative value asks SpecialFindEnemyTarget for a target. Both fighters are
    /// pulled together, given light swords and locked blade to blade. Struggle starts at the
    /// midpoint 0.5: the player wins at 0 and loses at 1.
    /// </summary>
    IEnumerator SpecialLightSwordBattle(int suppliedEnemy)
    {
        // Holds the player's style from before the swap to a light sword, so it can be restored
        // after either outcome.
        EnumMartialArt originalWeapon;
        SpecialStart(EnumSpecialType.SpecialLightSwordBattle, EnumAttackType.Normal);

        // Set Up Text
        gameobjectStruggle.SetActive(true);

        // Find Enemy
        EnemyList enemy;
        // Any negative index means no enemy was chosen by the caller, so the nearest suitable
        // target is searched for.
        if (suppliedEnemy > -1)
        {
            enemy = enemyList[suppliedEnemy];
        }
        else
        {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }
        // With no target, only lockControls and specialType are reset before leaving, and
        // SpecialEnd is not called on this path.
        if (enemy == null)
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        // Turn off Brawler
        if (enemy.script.isBrawler)
        {
            // A brawling enemy leaves brawl mode, and a thrower's coroutines are stopped so it
            // can't keep acting during the scripted scene.
            BrawlEnd();
        }
        if (enemy.script.isThrower)
        {
            enemy.script.StopAllCoroutines();
        }
        // Hides the enemy's transformBox object for the duration of the special.
        enemy.script.transformBox.gameObject.SetActive(false);

        // Clear everyone (but the enemy target)
        ClearEnemies(enemy.actor, 5.0f, true);

        // Turns both fighters toward each other. The hadASpecialStruggle flag then marks this
        // enemy as having been through a struggle.
        SpecialFaceEachOther( enemy, false );
        enemy.script.hadASpecialStruggle = true;

        AudioManager.audioManager.Hit(EnumMartialArt.LightSword, EnumMartialArt.Miss, false, false, false, false);

        // Walk two characters towards each other
        float time = 0;
        float startX = player.actor.transform.position.x;
        float endX;

        // A rotate target above 90 degrees puts the stopping point 0.6 to the right of the enemy,
        // otherwise 0.6 to the left. For example, an enemy at x = 10 gives endX = 10.6 or 9.4.
        if (player.transformRotateTarget > 90)
        {
            endX = ( enemy.actor.transform.position.x + 0.6f );
        }
        else
        {
            endX = ( enemy.actor.transform.position.x - 0.6f );
        }

        do
        {
            // Time advances ten times faster than real time, so this slide lasts about 0.1 s.
            // Clamping to 1 makes the last frame land exactly on endX and ends the loop.
            time += Time.deltaTime * 10.0f;

            if (time > 1.0f)
            {
                time = 1.0f;
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

            // The rotate pivots are offset in opposite directions, 1.3 for the player and 0.7 for
            // the enemy, with the sign mirrored by facing. The height 0.7212 stays fixed
            // throughout.
            if ( player.transformRotateTarget > 90.0f )
            {
                player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0.0f, 1.3f, time), 0.7212f, 0.0f);
                enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0.0f, -0.7f, time), 0.7212f, 0.0f);
            }
            else
            {
                player.transformRotate.localPosition = new Vector3(Mathf.Lerp(0.0f, -1.3f, time), 0.7212f, 0.0f);
                enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(0.0f, 0.7f, time), 0.7212f, 0.0f);
            }

            yield return null;
        }
        while (time < 1.0f);
    
        AudioManager.audioManager.Hit(EnumMartialArt.LightSword, EnumMartialArt.Miss, false, false, false, false);

        // Set Martial Art to Light Sword
        originalWeapon = player.specificMartialArtStyle;
        // A Prop style is not kept. DuxRyu is remembered in its place, so the player never gets
        // the prop back from this struggle.
        if (originalWeapon == EnumMartialArt.Prop)
        {
            originalWeapon = EnumMartialArt.DuxRyu;
        }
        // The style is swapped only when its enum name lacks "Light". The integer Random.Range(0,
        // 4) yields 0 to 3, giving each of the four light-sword colours an equal chance. Only the
        // player's swap sets momentBanner.dontDisplay.
        if (!player.specificMartialArtStyle.ToString().Contains("Light"))
        {
            int a = UnityEngine.Random.Range(0, 4);
            if (a == 0)
            {
                player.martialArtStyleTarget = EnumMartialArt.LightSword;
            }
            else if (a == 1)
            {
                player.martialArtStyleTarget = EnumMartialArt.LightSwordBlue;
            }
            else if (a == 2)
            {
                player.martialArtStyleTarget = EnumMartialArt.LightSwordPurple;
            }
            else
            {
                player.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
            }
            momentBanner.dontDisplay = true;
        }
        // The enemy rolls its own colour independently, so the two blades may differ in colour.
        if (!(enemy.script.specificMartialArtStyle.ToString().Contains("Light")))
        {
            int a = UnityEngine.Random.Range(0, 4);
            if (a == 0)
            {
                enemy.script.martialArtStyleTarget = EnumMartialArt.LightSword;
            }
            else if (a == 1)
            {
                enemy.script.martialArtStyleTarget = EnumMartialArt.LightSwordBlue;
            }
            else if (a == 2)
            {
                enemy.script.martialArtStyleTarget = EnumMartialArt.LightSwordPurple;
            }
            else
            {
                enemy.script.martialArtStyleTarget = EnumMartialArt.LightSwordRed;
            }
        }

        player.animator.Play("Lightsword Shake", 1, 0.0f);
        enemy.script.animator.Play("Lightsword Shake", 1, 0.0f);

        // For about a third of a second (time × 3), both animators are held on the first frame of
        // "Lightsword Approach" while the shake layer plays. Time isn't clamped here because it
        // only ends the loop.
        time = 0;
        do
        {
            time += Time.deltaTime * 3.0f;
            player.animator.Play("Lightsword Approach", 0, 0);

            enemy.script.animator.Play("Lightsword Approach", 0, 0);

            yield return null;
        }
        while (time < 1.0f);

        // Places the second trail renderer of each right-hand weapon at the same local height
        // before the blades meet.
        player.scriptWeaponDropRight.trailRenderer2.transform.localPosition = new Vector3(0, 0.57f, 0);
        enemy.script.scriptWeaponDropRight.trailRenderer2.transform.localPosition = new Vector3(0, 0.57f, 0);
        AudioManager.audioManager.Hit(EnumMartialArt.LightSword, EnumMartialArt.GetHit, false, false, false, false);
        // Special Light Sword Battle
        
        AudioManager.audioManager.Play("light sword hum", 1, true, false, -1, 0);
        // recentlyChosenAudioSource must be read right after each Play, since the next Play
        // replaces it. These handles are what get paused and stopped later.
        AudioSource sourceHum = AudioManager.audioManager.recentlyChosenAudioSource;
        AudioManager.audioManager.Play("light sword spark", 1, true, false, -1, 0);
        AudioSource sourceSpark = AudioManager.audioManager.recentlyChosenAudioSource;

        time = 0;
        // This stage starts from wherever the first slide left each pivot. Over about 0.2 s (time
        // × 5), it brings the player pivot back to 0 and the enemy pivot to ±0.6, while scrubbing
        // "Lightsword Approach" from 0 to 1 in step.
        float startPlayer = player.transformRotate.localPosition.x;
        float startEnemy = enemy.script.transformRotate.localPosition.x;

        // The camera is zoomed with 2.0 here and with 3.6 once the clash resolves.
        scriptCamera.Zoom(MainCamera.orthographicSize, 2.0f);
        do
        {
            time += Time.deltaTime * 5.0f;
            if (time > 1.0f)
            {
                time = 1.0f;
            }

            if (player.transformRotateTarget > 90.0f)
            {
                player.transformRotate.localPosition = new Vector3(Mathf.Lerp(startPlayer, 0.0f, time), 0.7212f, 0.0f);

                enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(startEnemy, 0.6f, time), 0.7212f, 0.0f);
            }
            else
            {
                player.transformRotate.localPosition = new Vector3(Mathf.Lerp(startPlayer, 0.0f, time), 0.7212f, 0.0f);

                enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(startEnemy, -0.6f, time), 0.7212f, 0.0f);
            }

            player.animator.Play("Lightsword Approach", 0, Mathf.Lerp(0, 1, time));

            enemy.script.animator.Play("Lightsword Approach", 0, Mathf.Lerp(0, 1, time));

            yield return null;
        }
        while (time < 1.0f);

        // The shake is skipped whenever the noCameraShake option is on.
        if (!GameControl.control.optionSettings.noCameraShake)
        {
            if (player.transformRotateTarget > 90.0f)
            {
                setAnimator.Play("Camera Shake HL", 1, 0);
            }
            else
            {
                setAnimator.Play("Camera Shake HL", 1, 0);
            }
        }
        // The spark effect is switched on here and moved each frame to the midpoint of the two
        // blade tips.
        gameobjectChainsawSparks.SetActive(true);

        AudioManager.audioManager.Play("light sword clash tension", 1, false, false, -1, 0);
        AudioSource sourceTension = AudioManager.audioManager.recentlyChosenAudioSource;
        AudioManager.audioManager.Play("heartbeat", 1, true, false, -1, 0);
        AudioSource sourceHeartbeat = AudioManager.audioManager.recentlyChosenAudioSource;

        scriptUIPlay.gameobjectTutorial.SetActive(true);
        // The prompt shows "button rapid right" when the enemy stands to the player's right, and
        // "button rapid left" otherwise. Layer 1 shows the glyph for the active input: mouse on
        // Computer, PS4 and Switch buttons, and a fallback for any other platform.
        if ( enemy.actor.transform.position.x > player.actor.transform.position.x )
        {
            scriptUIPlay.animatorTutorial.Play("button rapid right", 0, 0);
            if (GameControl.control.inputInControl == EnumPlatform.Computer)
            {
                scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                scriptUIPlay.animatorTutorial.Play("o", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                scriptUIPlay.animatorTutorial.Play("a", 1, 0);
            }
            else
            {
                scriptUIPlay.animatorTutorial.Play("b", 1, 0);
            }
        }
        else
        {
            scriptUIPlay.animatorTutorial.Play("button rapid left", 0, 0);
            if (GameControl.control.inputInControl == EnumPlatform.Computer)
            {
                scriptUIPlay.animatorTutorial.Play("mouse left", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                scriptUIPlay.animatorTutorial.Play("s", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                scriptUIPlay.animatorTutorial.Play("y", 1, 0);
            }
            else
            {
                scriptUIPlay.animatorTutorial.Play("x", 1, 0);
            }
        }

        // Struggle starts at the midpoint 0.5, and force starts at 0 so the early drift is gentle.
        // The shout flag makes the scream play at most once.
        bool someoneLost = false;
        bool enemyLost = false;
        bool shout = false;

        float force = 0.0f;
        float struggle = 0.5f;

        float sparkTimer = 0.0f;
        bool sparkPaused = false;

        AudioSource sourceScream = default(AudioSource);
        // SpecialFlashBar is started by name so that the string form of StopCoroutine can end it
        // after the loop. Its argument comes from the player's facing.
        if ( player.transformRotateTarget > 90 )
        {
            StartCoroutine("SpecialFlashBar", true);
        }
        else
        {
            StartCoroutine("SpecialFlashBar", false);
        }
        do
        {
            // Normal mode needs discrete IsAttack presses, while easyStruggles accepts
            // IsAttackHold. A rotate target above 90 reads the left side, and below 90 reads the
            // right. A value of exactly 90 matches neither, so no input counts.
            if((!GameControl.control.optionSettings.easyStruggles && ((
                 player.transformRotateTarget > 90.0f && GameControl.control.IsAttack(EnumSide.Left) )
                || ( player.transformRotateTarget < 90.0f && GameControl.control.IsAttack(EnumSide.Right) )
                ) )
                || (GameControl.control.optionSettings.easyStruggles && ((
                player.transformRotateTarget > 90.0f && GameControl.control.IsAttackHold(EnumSide.Left) )
                || ( player.transformRotateTarget < 90.0f && GameControl.control.IsAttackHold(EnumSide.Right) )
                ) ) )
            {
                if (!GameControl.control.optionSettings.easyStruggles)
                {
                    // Each press pushes struggle down by force / 3 × Perlin noise × a speed
                    // factor. FindSpeedNoHalt is clamped to 4–9 and mapped to 0–1, and the factor
                    // then runs from 2.0 down to 1.25. Example: force 0.6, noise 0.5, speed 4
                    // gives 0.6 / 3 × 0.5 × 2 = 0.2.
                    struggle -= force / 3.0f * Mathf.PerlinNoise(Time.time, 0) * Mathf.Lerp(2.0f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5.0f );
                }
                else
                {
                    // Holding fires every frame, so the push is scaled by deltaTime × 10. At 60
                    // fps, that is about a sixth of a single press per frame.
                    struggle -= force / 3.0f * Mathf.PerlinNoise(Time.time, 0) * Mathf.Lerp(2.0f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5.0f ) * Time.deltaTime * 10.0f;
                }

                // Falling below 0.25 triggers one scream. Its source is kept so the scream can be
                // cut off when the struggle ends.
                if(struggle < 0.25f && !shout)
                {
                    shout = true;
                    AudioManager.audioManager.Play("scream 4", 1, false, false, -1, 0);
                    sourceScream = AudioManager.audioManager.recentlyChosenAudioSource;
                }

                // Reaching zero kills the enemy at once and marks the player as the winner. The
                // player's "Lightsword Cut" and the slow-down that follow run only on that frame.
                if (struggle <= 0)
                {
                    enemy.script.DieStart(EnumSide.Left, 0, false, true);
                    someoneLost = true;
                    enemyLost = true;
                }

                if (someoneLost)
                {
                    player.animator.Play("Lightsword Cut", 0, 0);
                    
                    SetSlowTime(0.0f, 0.1f, 0.1f, 0.25f, 0.25f, false, false, false, false);
                }
            }
            // Struggle always drifts upward at force per second, and force grows by 1 /
            // struggleTimeFactor each second. Example: with a factor of 2, after 3 s the drift is
            // 1.5 per second, so presses must come faster as the clash goes on.
            struggle += Time.deltaTime * force;
            // Reaching 1 ends the clash as a player loss. The same frame's other branches read
            // someoneLost and enemyLost.
            if (struggle >= 1)
            {
                struggle = 5 + player.transformRotate.position.x;
                someoneLost = true;
                enemyLost = false;
            }

            // On a player loss, the pre-clash style is restored. In a PowerWeapon round, only a
            // light sword or Chainsaw is given back, and any other style becomes DuxRyu.
            if (someoneLost && !enemyLost)
            {
                if (roundMod != EnumRoundMod.PowerWeapon || originalWeapon == EnumMartialArt.LightSword || originalWeapon == EnumMartialArt.LightSwordBlue ||
                    originalWeapon == EnumMartialArt.LightSwordPurple || originalWeapon == EnumMartialArt.LightSwordRed || originalWeapon == EnumMartialArt.Chainsaw)
                {
                    player.martialArtStyleTarget = originalWeapon;
                }
                else
                {
                    player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
                }

                // Random.Range(0, 5) picks one of the hit states "get hit high 0" to "get hit high
                // 4".
                player.animator.Play("get hit high " + UnityEngine.Random.Range(0, 5), 0, 0);
                player.animator.Play("Shake Body Back", 1, 0);
                // The camera twist follows facing. SetCurve aims the player one unit away, and the
                // outro loop below plays that move back.
                if (player.transformRotateTarget > 90.0f)
                {
                    setAnimator.Play("Camera Twist Clock", 1, 0);
                    SetCurve(EnumCharacterAction.None, player.actor.transform.position.x + 1.0f);
                }
                else
                {
                    setAnimator.Play("Camera Twist Counter", 1, 0);
                    SetCurve(EnumCharacterAction.None, player.actor.transform.position.x - 1.0f);
                }

                Idle(null, false);

                PlayerGetHit(enemy.script);

                enemy.script.animator.Play("Lightsword Cut", 0, 0);
            }

            // While the clash runs, the "Attack" parameter is struggle for the player and 1 −
            // struggle for the enemy. This keeps the two blend poses mirrored around the meeting
            // point.
            if (!someoneLost)
            {
                force += Time.deltaTime / scriptPlayStats.minigameStats.struggleTimeFactor;
                player.animator.SetFloat("Attack", struggle);
                enemy.script.animator.SetFloat("Attack", 1 - struggle);
                player.animator.Play("Lightsword", 0, 0);
                enemy.script.animator.Play("Lightsword", 0, 0);

                gameobjectChainsawSparks.transform.position = Vector3.Lerp(
                    player.scriptWeaponDropRight.transformTip2.transform.position,
                    enemy.script.scriptWeaponDropRight.transformTip2.transform.position,
                    0.5f );
            }

            // The spark sound alternates between playing for 0–0.2 s and pausing for 0–0.25 s,
            // both chosen at random, so it crackles instead of looping steadily.
            sparkTimer -= Time.deltaTime;
            if (sparkTimer < 0)
            {
                if (sparkPaused == true)
                {
                    sparkTimer = UnityEngine.Random.Range(0, 0.2f);
                    sourceSpark.UnPause();
                    sparkPaused = false;
                }
                else
                {
                    sparkTimer = UnityEngine.Random.Range(0, 0.25f);
                    sourceSpark.Pause();
                    sparkPaused = true;
                }
            }
            
            StruggleUI(enemy);

            yield return null;
        }
        while (!someoneLost);
        // The flash bar, sparks, arm shakes and prompt are all turned off before the outcome plays
        // out.
        StopCoroutine("SpecialFlashBar");

        gameobjectChainsawSparks.SetActive(false);

        player.animator.Play("Shake Stop", 1, 0);
        enemy.script.animator.Play("Shake Stop", 1, 0);

        scriptUIPlay.gameobjectTutorial.SetActive(false);

        // Each captured source is stopped only if Play returned one.
        if (sourceHum != null)
        {
            sourceHum.Stop();
        }
        if (sourceSpark != null)
        {
            sourceSpark.Stop();
        }
        if (sourceTension != null)
        {
            sourceTension.Stop();
        }
        if (sourceScream != null)
        {
            sourceScream.Stop();
        }
        if (sourceHeartbeat != null)
        {
            sourceHeartbeat.Stop();
        }

        if(enemyLost)
        {
            AudioManager.audioManager.Play("yell", 1.0f, false, false, -1, 0);
        }

        AudioManager.audioManager.Hit(EnumMartialArt.LightSword, EnumMartialArt.GetHit, false, false, false, false);

        scriptCamera.Zoom(MainCamera.orthographicSize, 3.6f);

        // This one-second outro advances any pending curve move. The x position lerps from
        // curveEnd to curveStart by (remaining / max)^curvePower, so it starts at curveStart and
        // arrives at curveEnd as curveMoveTime reaches 0.
        time = 1;
        do
        {
            time -= Time.deltaTime;
            if (player.curveMoveTime > 0)
            {
                player.curveMoveTime -= Time.deltaTime;
                player.actor.transform.position = new Vector3(Mathf.Lerp(player.curveEnd, player.curveStart, Mathf.Pow(player.curveMoveTime / player.curveMoveTimeMax, scriptPlayStats.curveStats.curvePower)),
                    player.actor.transform.position.y,
                    player.actor.transform.position.z);
            }

            if (enemyLost)
            {
                // After a win, the player's "Lightsword Cut" is held on its final frame once it
                // passes the end.
                if (player.animatorInfo.normalizedTime > 1.0f)
                {
                    player.animator.Play("Lightsword Cut", 0, 1.0f);

                }
            }
            yield return null;
        }
        while (time > 0);

        // After a win, the player gets a style back under the same PowerWeapon rule as in the loss
        // case. After a loss, the enemy drops to DuxRyu, idles, and is made a regular enemy. Its
        // pivot then slides back to 0 over about 0.2 s.
        if (enemyLost)
        {
            if (roundMod != EnumRoundMod.PowerWeapon || originalWeapon == EnumMartialArt.LightSword || originalWeapon == EnumMartialArt.LightSwordBlue ||
                originalWeapon == EnumMartialArt.LightSwordPurple || originalWeapon == EnumMartialArt.LightSwordRed || originalWeapon == EnumMartialArt.Chainsaw)
            {
                player.martialArtStyleTarget = originalWeapon;
            }
            else
            {
                player.martialArtStyleTarget = EnumMartialArt.DuxRyu;
            }

            Idle(null, false);
        }
        else
        {
            enemy.script.martialArtStyleTarget = EnumMartialArt.DuxRyu;
            enemy.script.animator.SetBool("Walk To Idle", true);
            
            Idle( enemy.script, false );

            TurnBrawlerIntoRegularEnemy(enemy);

            startX = enemy.script.transformRotate.localPosition.x;

            time = 0;
            do
            {
                time += Time.deltaTime * 5.0f;
                enemy.script.transformRotate.localPosition = new Vector3(Mathf.Lerp(startX, 0.0f, time), 0.7212f, 0.0f);

                yield return null;
            }
            while (time < 1.0f);
        }

        Idle(null, false);

        // The end of the frame is awaited before the enemy drops and hands over weapons.
        yield return new WaitForEndOfFrame();

        enemy.script.DropAndTakeWeapons( false );

        // In throw mode, the player returns to the throw-ready pose. The "B" variant is used when
        // the throwing weapon's martial-art name contains "Throw", and the action becomes
        // ThrowReady.
        if ( player.animator.GetBool("Throw Mode") )
        {
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
            {
                player.animator.Play("throw ready B", 0, 0);
            }
            else
            {
                player.animator.Play("throw ready", 0, 0);
            }
            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // Turn off Set Up Text
        gameobjectStruggle.SetActive(false);

        // SpecialEnd closes this special only on this path, since the no-target exit returned
        // earlier.
        SpecialEnd();
    }

    /// <summary>
    /// Knife struggle: the enemy rushes in, knocks the player back and presses a dagger down.
    /// Struggle starts at 0 and rises on its own to 0.5 before input counts. The player wins at 0
    /// and loses at 1, and either way the outcome is followed by a one-second win or lose banner.
    /// </summary>
    IEnumerator SpecialKnifeStruggle(int suppliedEnemy)
    {
        SpecialStart(EnumSpecialType.SpecialKnifeStruggle, EnumAttackType.Normal);

        gameobjectStruggle.SetActive(true);
        
        // This zoom happens before a target is known, so it also runs when the method later exits
        // for lack of an enemy.
        scriptCamera.Zoom(MainCamera.orthographicSize, 2.0f);

        // Find Enemy
        EnemyList enemy;
        if (suppliedEnemy > -1)
        {
            enemy = enemyList[suppliedEnemy];
        }
        else
        {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }
        if (enemy == null)
        {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;
            yield break;
        }

        // Turn off Brawler
        if (enemy.script.isBrawler)
        {
            BrawlEnd();
        }
        if (enemy.script.isThrower)
        {
            enemy.script.StopAllCoroutines();
        }
        enemy.script.transformBox.gameObject.SetActive(false);

        // Clear everyone (but the enemy target)
        ClearEnemies(enemy.actor, 0.0f, true);

        SpecialFaceEachOther( enemy, false );
        enemy.script.hadASpecialStruggle = true;
        // The enemy moves to the "enemy front" sorting layer, and its attacks are set unmirrored
        // for the scripted animations.
        SetZLayer(enemy.script, "enemy front");

        enemy.script.mirroredAttack = false;

        // Backdrops are hidden on throwing weapons stuck in the enemy; the list holds indices into
        // throwingWeaponList.
        for (int a = 0; a < enemy.script.attachedThrowingWeapons.Count; a++)
        {
            throwingWeaponList[enemy.script.attachedThrowingWeapons[a]].script.backdropRenderer.enabled = false;
        }

        // Any active throwing weapon marked inPlayer is disabled. Parented ones are first moved
        // back under transformThrowingWeaponPool so they don't stay attached to a character.
        for (int a = 0; a < throwingWeaponList.Count; a++)
        {
            if (throwingWeaponList[a].actor.activeSelf && throwingWeaponList[a].script.inPlayer)
            {
                if(throwingWeaponList[a].script.parented)
                {
                    throwingWeaponList[a].actor.transform.parent = transformThrowingWeaponPool;
                }
                throwingWeaponList[a].actor.SetActive(false);
            }
        }

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.Miss, false, false, false, false);
        
        // Walk two characters towards each other
        float time = 0;
        // Here the enemy moves and the player stays put. The enemy stops 0.6 from the player, on
        // the side given by facing.
        float startX = enemy.actor.transform.position.x;
        float endX;

        if (player.transformRotateTarget > 90.0f)
        {
            endX = ( player.actor.transform.position.x - 0.6f );
        }
        else
        {
            endX = ( player.actor.transform.position.x + 0.6f );
        }

        do
        {
            // The rush lasts about 0.2 s and scrubs the enemy's "Knife Struggle Approach" over
            // only its first 0.0667 of normalized time.
            time += Time.deltaTime * 5.0f;
            if (time > 1.0f)
            {
                time = 1.0f;
            }

            enemy.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), enemy.actor.transform.position.y, enemy.actor.transform.position.z);

            enemy.script.animator.Play("Knife Struggle Approach", 0, Mathf.Lerp(0, 0.06666667f, time));

            yield return null;
        }
        while (time < 1.0f);

        AudioManager.audioManager.Hit(EnumMartialArt.DuxRyu, EnumMartialArt.GetHit, false, false, false, false);

        // The hit lands on arrival: the player falls back, blood spawns at the head, and a shake
        // plays in a randomly chosen direction unless shake is disabled.
        player.animator.Play("fall back", 0, 0);

        CreateBloodEmitter(player.transformHeadCenter, 0.0f, true, false, false);

        if (!GameControl.control.optionSettings.noCameraShake)
        {
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                setAnimator.Play("Camera Shake HL", 1, 0);
            }
            else
            {
                setAnimator.Play("Camera Shake HR", 1, 0);
            }
        }

        time = 0;
        bool stopAnimating = false;
        // The player is thrown 1.875 units over one second with square-root easing, so the motion
        // starts fast. At t = 0.25, half the distance is covered. Mathf.Lerp clamps t, so
        // overshooting 1 on the last frame stays at endX.
        startX = player.actor.transform.position.x;
        if (player.transformRotateTarget > 90.0f)
        {
            endX = (startX + 1.875f);
        }
        else
        {
            endX = (startX - 1.875f);
        }
        do
        {
            time += Time.deltaTime;

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, Mathf.Pow(time, 0.5f)), player.actor.transform.position.y, 0.0f);

            // Once the enemy's approach passes halfway, it is forced back to 0.5 every frame,
            // freezing the enemy in place until the slide finishes.
            if (!stopAnimating)
            {
                if (enemy.script.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                {
                    stopAnimating = true;
                }
            }
            if (stopAnimating)
            {
                enemy.script.animator.Play("Knife Struggle Approach", 0, 0.5f);
            }

            yield return null;
        }
        while (time < 1.0f);

        // The shared dagger goes into the enemy's left hand at a zeroed local pose, with its
        // backdrop and trail off and a sorting order of −1.
        gameobjectDagger.SetActive(true);
        scriptDagger.transformCenter.localPosition = new Vector3(0, 0, 0);
        scriptDagger.backdropRenderer.enabled = false;
        scriptDagger.trailRenderer.enabled = false;
        scriptDagger.weaponRenderer.sortingOrder = -1;
        gameobjectDagger.transform.parent = enemy.script.transformHandLeft;
        gameobjectDagger.transform.localPosition = Vector3.zero;
        gameobjectDagger.transform.localRotation = Quaternion.identity;
        AudioManager.audioManager.Play("dagger draw", 1, false, false, -1, 0);
        AudioManager.audioManager.Hit( EnumMartialArt.Scythe, EnumMartialArt.Miss, false, false, false, false);
        AudioManager.audioManager.Play("grunt attack", 1, false, false, -1, 0);

        scriptCamera.Zoom(MainCamera.orthographicSize, 2.0f);

        bool slowTime = false;
        AnimatorStateInfo info;
        // The player's Defend pose follows the enemy animation. (normalizedTime − 0.5) × 2 maps
        // enemy 0.5–1 to 0–1, and Defend is then scrubbed from 0 to 0.5. Example: enemy at 0.75
        // gives 0.5, which puts Defend at 0.25. The slow-down fires once, past the halfway mark.
        do
        {
            info = enemy.script.animator.GetCurrentAnimatorStateInfo(0);
            player.animator.Play("Knife Struggle Defend", 0, Mathf.Lerp(0, 0.5f, (info.normalizedTime - 0.5f) * 2.0f ) );
            if (!slowTime && info.normalizedTime > 0.5f)
            {
                slowTime = true;
                SetSlowTime(0, 0.005f, 0.2f, 0.5f, 0.0f, false, false, false, false);
            }

            yield return null;
        }
        while (info.normalizedTime < 1.0f);

        AudioManager.audioManager.Play("thud", 1, false, false, -1, 0);
        AudioManager.audioManager.Play("fall", 1, false, false, -1, 0);

        AudioManager.audioManager.Play("knife struggle tension", 1, false, false, -1, 0);
        AudioSource sourceTension = AudioManager.audioManager.recentlyChosenAudioSource;
        AudioManager.audioManager.Play("heartbeat", 1, true, false, -1, 0);
        AudioSource sourceHeartbeat = AudioManager.audioManager.recentlyChosenAudioSource;

        scriptUIPlay.gameobjectTutorial.SetActive(true);
        if (enemy.actor.transform.position.x > player.actor.transform.position.x)
        {
            scriptUIPlay.animatorTutorial.Play("button rapid right", 0, 0);
            if (GameControl.control.inputInControl == EnumPlatform.Computer)
            {
                scriptUIPlay.animatorTutorial.Play("mouse right", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                scriptUIPlay.animatorTutorial.Play("o", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                scriptUIPlay.animatorTutorial.Play("a", 1, 0);
            }
            else
            {
                scriptUIPlay.animatorTutorial.Play("b", 1, 0);
            }
        }
        else
        {
            scriptUIPlay.animatorTutorial.Play("button rapid left", 0, 0);
            if (GameControl.control.inputInControl == EnumPlatform.Computer)
            {
                scriptUIPlay.animatorTutorial.Play("mouse left", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                scriptUIPlay.animatorTutorial.Play("s", 1, 0);
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                scriptUIPlay.animatorTutorial.Play("y", 1, 0);
            }
            else
            {
                scriptUIPlay.animatorTutorial.Play("x", 1, 0);
            }
        }

        scriptCamera.Zoom(MainCamera.orthographicSize, 2.0f);

        player.animator.Play("Knife Struggle Arm Shake", 1, 0);
        enemy.script.animator.Play("Knife Struggle Arm Shake", 1, 0);

        bool someoneLost = false;
        bool enemyLost = false;

        // firstAttack raises struggle at 1 per second from 0 to 0.5 with no input, which takes
        // about half a second. Force stays at 0 until this ends.
        bool firstAttack = true;
        bool shout = false;

        float force = 0.0f;
        float struggle = 0.0f;

        AudioSource sourceScream = default(AudioSource);
        if ( player.transformRotateTarget > 90 )
        {
            StartCoroutine("SpecialFlashBar", true);
        }
        else
        {
            StartCoroutine("SpecialFlashBar", false);
        }
        do
        {
            if (firstAttack)
            {
                struggle += Time.deltaTime;
                if (struggle > 0.5f)
                {
                    struggle = 0.5f;
                    firstAttack = false;
                }
            }
            else
            {
                // The input test, push formula and scream threshold are the same as in the
                // light-sword clash.
                if ((!GameControl.control.optionSettings.easyStruggles && ((
                    player.transformRotateTarget > 90.0f && GameControl.control.IsAttack(EnumSide.Left) )
                    || ( player.transformRotateTarget < 90.0f && GameControl.control.IsAttack(EnumSide.Right) ) ) )
                    || (GameControl.control.optionSettings.easyStruggles && ((
                    player.transformRotateTarget > 90.0f && GameControl.control.IsAttackHold(EnumSide.Left) )
                    || ( player.transformRotateTarget < 90.0f && GameControl.control.IsAttackHold(EnumSide.Right) ) ) ) )
                {
                    if (!GameControl.control.optionSettings.easyStruggles)
                    {
                        struggle -= force / 3.0f * Mathf.PerlinNoise(Time.time, 0) * Mathf.Lerp(2.0f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5.0f);
                    }
                    else
                    {
                        struggle -= force / 3.0f * Mathf.PerlinNoise(Time.time, 0) * Mathf.Lerp(2.0f, 1.25f, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5.0f) * Time.deltaTime * 10.0f;
                    }

                    if (struggle < 0.25f && !shout)
                    {
                        shout = true;
                        AudioManager.audioManager.Play("scream 4", 1, false, false, -1, 0);
                        sourceScream = AudioManager.audioManager.recentlyChosenAudioSource;
                    }

                    // At zero, the player wins. SpecialKnifeStruggleKillEnemy runs with the dagger
                    // on that frame.
                    if (struggle <= 0)
                    {
                        someoneLost = true;
                        enemyLost = true;
                    }

                    if (someoneLost)
                    {
                        SpecialKnifeStruggleKillEnemy(gameobjectDagger, enemy);
                    }
                }
                struggle += Time.deltaTime * force;
                // At 1, the player loses. The pain, dagger and blood sounds play here, and the
                // kill and hit animations follow in the next block.
                if (struggle >= 1)
                {
                    struggle = 5 + player.transformRotate.position.x;
                    someoneLost = true;
                    enemyLost = false;
                    AudioManager.audioManager.Play("pain", 1, false, false, -1, 0);
                    AudioManager.audioManager.Play("dagger hit", 1, false, false, -1, 0);
                    AudioManager.audioManager.Play("blood large", 1, false, false, -1, 0);
                }

                if (someoneLost)
                {
                    if (!enemyLost)
                    {
                        enemy.script.animator.Play("Knife Struggle Kill Player", 0, 0);
                        player.animator.Play("Knife Struggle Player Hit", 0, 0);
                        if (player.transformRotateTarget > 90.0f)
                        {
                            setAnimator.Play("Camera Twist Clock", 1, 0);
                        }
                        else
                        {
                            setAnimator.Play("Camera Twist Counter", 1, 0);
                        }

                        Idle(null, false);

                        PlayerGetHit(enemy.script);
                    }
                }
            }

            if (!someoneLost)
            {
                // Once firstAttack is over, force grows by 1 / struggleTimeFactor each second. The
                // enemy's "Knife Struggle Attack" is scrubbed 0–1 by struggle, and the player's
                // Defend 0.5–1, so Defend carries on from where the intro left it.
                if (!firstAttack)
                {
                    force += Time.deltaTime / scriptPlayStats.minigameStats.struggleTimeFactor;
                }

                enemy.script.animator.Play("Knife Struggle Attack", 0, Mathf.Lerp(0, 1, struggle));
                player.animator.Play("Knife Struggle Defend", 0, Mathf.Lerp(0.5f, 1, struggle));
            }

            StruggleUI(enemy);

            yield return null;
        }
        while (!someoneLost);
        StopCoroutine("SpecialFlashBar");

        player.animator.Play("Shake Stop", 1, 0);
        enemy.script.animator.Play("Shake Stop", 1, 0);

        scriptUIPlay.gameobjectTutorial.SetActive(false);

        // Each captured source is stopped only if one was returned.
        if (sourceTension != null)
        {
            sourceTension.Stop();
        }
        if (sourceScream != null)
        {
            sourceScream.Stop();
        }
        if (sourceHeartbeat != null)
        {
            sourceHeartbeat.Stop();
        }

        // The win banner uses 100 and green, the lose banner −10 and red. Either one shows for one
        // second and is then removed.
        if (enemyLost)
        {
            AudioManager.audioManager.Play("yell", 1.0f, false, false, -1, 0);

            CreateMomentBanner("banner/you win", 100, Color.green, 0, false, false, 1, string.Empty, string.Empty);
        }
        else
        {
            CreateMomentBanner("banner/you lose", -10f, Color.red, 0, false, false, 1, string.Empty, string.Empty);
        }
        yield return new WaitForSeconds(1.0f);
        RemoveMomentBanner();

        // After a player loss, SpecialKnifeStruggleKillEnemy still runs, followed by another
        // one-second wait.
        if (!enemyLost)
        {
            SpecialKnifeStruggleKillEnemy(gameobjectDagger, enemy);
            yield return new WaitForSeconds(1.0f);
        }

        // In throw mode, the throw-ready pose is restored as in the light-sword clash; otherwise
        // "Special To Throw Ready" is cleared.
        if (player.animator.GetBool("Throw Mode"))
        {
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
            {
                player.animator.Play("throw ready B", 0, 0);
            }
            else
            {
                player.animator.Play("throw ready", 0, 0);
            }
            player.action = EnumCharacterAction.ThrowReady;
        }
        else
        {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        // Turn off Set Up Text
        gameobjectStruggle.SetActive(false);

        // SpecialEnd runs only when a target was found, because the no-target exit returned
        // earlier.
        SpecialEnd();
    }
}
