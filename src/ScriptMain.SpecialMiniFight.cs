/*
 * Runs two scripted player specials and a speed-boost pickup animation as coroutines. The shadow
 * strike dashes the player through one enemy and kills it. The mini-fight is a timed duel: the
 * player must press the attack side matching a coloured bar while a window is open, and each
 * success or penalty fills that side's slider until one reaches 1 or the enemy dies. Both specials
 * begin with SpecialStart, take the enemy from a supplied enemyList index or from
 * SpecialFindEnemyTarget, and end with SpecialEnd; when no enemy is found they reset lockControls
 * and specialType themselves and stop. The mini-fight shares testTimescale, noImpacts, auto and
 * the UI sliders with MiniFightGetHit, which scores penalties against the player.
 */
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour {
    /// <summary>
    /// suppliedEnemy is an index into enemyList, or any negative value to let
    /// SpecialFindEnemyTarget choose; the player dashes past the target, the attack animation is
    /// scrubbed to its hit frame, and the enemy is killed at the end of the dash.
    /// </summary>
    IEnumerator SpecialShadowStrike(int suppliedEnemy) {
        SpecialStart(EnumSpecialType.SpecialShadowStrike, EnumAttackType.Normal);

        float angle;
        // A coin flip picks whether shadowStrikeRotation sweeps a full turn one way (360) or the
        // other (-360).
        if (UnityEngine.Random.Range(0, 2) == 0) {
            angle = 360;
        }
        else {
            angle = -360;
        }

        // Kept false for the whole dash and set true only at the moment the dash lands.
        shadowStrikeHit = false;

        scriptMotionBlur.enabled = true; 

        EnemyList enemy;
        if (suppliedEnemy > -1) {
            enemy = enemyList[suppliedEnemy];
        }
        else {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }

        // With no target the special is abandoned here, so control lock and special state are
        // undone by hand instead of through SpecialEnd.
        if (enemy == null) {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;

            yield break;
        }

        if (enemy.script.isBrawler) {
            BrawlEnd();
        }

        // Stopping the thrower's coroutines halts whatever it was running before it is struck.
        if (enemy.script.isThrower) {
            enemy.script.StopAllCoroutines();
        }

        enemy.script.transformBox.gameObject.SetActive(false);

        // Clears other enemies within 5 units of the target, then runs Clearing right away on
        // every active enemy whose action is Clearing.
        ClearEnemies(enemy.actor, 5, true, null);
        for (int a = 0; a < enemyList.Count; a++) {
            if (enemyList[a].actor.activeSelf) {
                if (enemyList[a].script.action == EnumCharacterAction.Clearing) {
                    enemyList[a].script.Clearing();
                }
            }
        }

        SpecialFaceEachOther(enemy, false);
        SetZLayer(enemy.script, "enemy back");

        // Looks up the stats entry named by style plus move number, e.g. a style name followed by
        // " 3" for move 3; if no entry matches, PlayerAssignAttackStats is not called and the
        // earlier attackStats stay in use.
        player.attackNumber = FindStyleMoves(player.martialArtStyle, null);
        player.attackAnimationName = player.martialArtStyle.ToString();
        string attackStatsName = player.martialArtStyle.ToString() + " " + player.attackNumber;
        for (int a = 0; a < scriptPlayStats.attackStats.Length; a++) {
            if (scriptPlayStats.attackStats[a].name == attackStatsName) {
                PlayerAssignAttackStats(a);
                break;
            }
        }
        player.animator.SetFloat("Attack", player.attackNumber);

        // Hides any Tear impact still showing, so only the one created next follows this attack.
        for (int a = 0; a < impactList.Count; a++) {
            if (impactList[a].script.impactType.name == EnumImpactName.Tear) {
                impactList[a].actor.SetActive(false);
            }
        }

        CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowPlayerAttack, null, 360f, new Vector2(), false, EnumColorScheme.None, new Color(), new Vector2(), null);
        AudioManager.audioManager.Hit(player.martialArtStyle, EnumMartialArt.Miss, false, false, false, false);

        float time = 0;
        bool whoosh = false;
        float startX;
        float endX;
        // A rotate target above 90 puts the player on the enemy's higher-x side: with the enemy at
        // x=10 the dash runs from 15 to 10.6, otherwise from 5 to 9.4.
        if (player.transformRotateTarget > 90) {
            startX = enemy.actor.transform.position.x + 5;
            endX = enemy.actor.transform.position.x + 0.6f;
        }
        else {
            startX = enemy.actor.transform.position.x - 5;
            endX = enemy.actor.transform.position.x - 0.6f;
        }
        do {
            // Doubling scaled delta time makes the dash last about 0.5 s of game time; clamping to
            // 1 lands the last frame exactly on endX, and the second whoosh plays once time passes
            // 0.5, about 0.25 s in.
            time += Time.deltaTime * 2;
            if (time > 1) {
                time = 1;
            }

            if (!whoosh && time > 0.5f) {
                whoosh = true;
                AudioManager.audioManager.Hit(player.martialArtStyle, EnumMartialArt.Miss, false, false, false, false);
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);
            // The clip's normalized time is driven by the dash progress, so the strike frame
            // (hitPercent) is reached exactly as the player arrives; the line after the loop pins
            // it there.
            player.animator.Play(player.attackAnimationName, 0, Mathf.Lerp(0, player.attackStats.hitPercent, time));
            shadowStrikeRotation = Mathf.Lerp(0, angle, time);
            yield return null;
        } while (time < 1);
        player.animator.Play(player.attackAnimationName, 0, player.attackStats.hitPercent);

        AudioManager.audioManager.Hit(player.martialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
        AudioManager.audioManager.Play("power", 1, false, false, -1, 0);
        AudioManager.audioManager.Play("yell", 1, false, false, -1, 0);

        shadowStrikeHit = true;

        // forceDeath is set before DieStart, and the side passed is opposite the player: a player
        // on the higher-x side knocks the enemy to the Left.
        forceDeath = EnumDeath.FallBack;
        if (player.transformRotateTarget > 90) {
            enemy.script.DieStart(EnumSide.Left, 10, false, false);
        }
        else {
            enemy.script.DieStart(EnumSide.Right, 10, false, false);
        }

        SetSlowTime(0, 0.005f, 0, 0.2f, 0.5f, false, false, false, false);

        SpecialScreenShake(true);

        scriptMotionBlur.enabled = false;

        PlayerBasicKillImpact(enemy);
        CreateBloodEmitter(enemy.script.transformHeadCenter, 0, true, false, false);

        // In throw mode the attack's last frame is held until the attached throwing weapon's
        // transferTime reaches zero (at least one frame, since this is a do-while), then the
        // throw-ready pose is chosen: variant B when the weapon's martial art name contains
        // "Throw".
        if (player.animator.GetBool("Throw Mode")) {
            do {
                player.animator.Play(player.attackAnimationName, 0, 1);
                yield return null;
            } while (throwingWeaponList[player.attachedThrowingWeapon].script.transferTime > 0);

            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw")) {
                player.animator.Play("throw ready B", 0, 0);
            }
            else {
                player.animator.Play("throw ready", 0, 0);
            }
            player.action = EnumCharacterAction.ThrowReady;
        }
        else {
            player.animator.SetBool("Special To Throw Ready", false);
        }

        SpecialEnd();
    }

    /// <summary>
    /// The duel loop alternates a wait phase, in which a hit window may open, with a gap phase; it
    /// exits when the enemy dies or either bottom slider reaches 1, then plays the win or loss
    /// outcome and undoes all fight UI.
    /// </summary>
    IEnumerator SpecialMiniFight(int suppliedEnemy) {
        SpecialStart(EnumSpecialType.SpecialMiniFight, EnumAttackType.Normal);

        // Held true for the whole duel and cleared on both exit paths.
        noImpacts = true;

        testTimescale = 1;
        SetTimeScale(testTimescale);

        CreateMomentBanner("banner/wait for coloured bars", 165, Color.green, 2, false, false, 1, string.Empty, string.Empty);

        scriptUIPlay.rectKillCount.gameObject.SetActive(false);

        // The Bottom sliders hold each side's real progress; the Top sliders trail them and catch
        // up inside the loop.
        scriptUIPlay.gameObjectMiniFight.SetActive(true);
        scriptUIPlay.sliderFightPlayerBottom.value = 0;
        scriptUIPlay.sliderFightPlayerTop.value = 0;
        scriptUIPlay.sliderFightEnemyBottom.value = 0;
        scriptUIPlay.sliderFightEnemyTop.value = 0;

        scriptUIPlay.imageMiniFightTimer.fillAmount = 0;

        scriptUIPlay.animatorMiniFightBar.Play("up", 0, 0);

        setAnimator.Play("cheer (on)", 0, 0);

        DeactivateAllPropWeapons();

        player.animatorShield.transform.localPosition = new Vector3(0, -10, 0);

        // Two copies of impactType[4] are parented to the camera at mirrored positions and
        // rotations and kept stopped at half simulation speed; the left one plays when the player
        // is penalised, the right one on a good hit.
        GameObject flareLeft = Instantiate(scriptPlayStats.impactType[4].prefab, Vector3.zero, Quaternion.identity);
        flareLeft.transform.parent = MainCamera.transform;
        flareLeft.transform.localPosition = new Vector3(-1f, 0.7f, 10);
        flareLeft.transform.Rotate(0, 0, 90);
        ParticleSystem flareLeftSystem = flareLeft.GetComponent<ScriptImpact>().particleRenderer[0];
        ParticleSystem.MainModule mainLeft = flareLeftSystem.main;
        flareLeftSystem.Stop();
        mainLeft.simulationSpeed = 0.5f;

        GameObject flareRight = Instantiate(scriptPlayStats.impactType[4].prefab, Vector3.zero, Quaternion.identity);
        flareRight.transform.parent = MainCamera.transform;
        flareRight.transform.localPosition = new Vector3(1f, 0.7f, 10);
        flareRight.transform.Rotate(0, 0, -90);
        ParticleSystem flareRightSystem = flareRight.GetComponent<ScriptImpact>().particleRenderer[0];
        flareRightSystem.Stop();
        ParticleSystem.MainModule mainRight = flareRightSystem.main;
        flareRightSystem.Stop();
        mainRight.simulationSpeed = 0.5f;

        EnemyList enemy;
        if (suppliedEnemy > -1) {
            enemy = enemyList[suppliedEnemy];
        }
        else {
            enemy = SpecialFindEnemyTarget(EnumSide.None, false);
        }

        // Because SpecialEnd is not reached on this path, every UI, shield and flare change made
        // above is reverted here.
        if (enemy == null) {
            lockControls = false;
            specialType = EnumSpecialType.NotActive;

            noImpacts = false;
            setAnimator.Play("cheer (off)", 0, 0);
            if (!PlayGlobal.showOffGame) {
                scriptUIPlay.rectKillCount.gameObject.SetActive(true);
            }
            scriptUIPlay.gameObjectMiniFight.SetActive(false);
            player.animatorShield.transform.localPosition = new Vector3(0, 0.732f, 0);
            Destroy(flareLeft);
            Destroy(flareRight);

            yield break;
        }

        specialTargetEnemy = enemy.actor;

        if (enemy.script.isBrawler) {
            BrawlEnd();
        }

        if (enemy.script.isThrower) {
            enemy.script.StopAllCoroutines();
        }

        // The clearing radius here is 7.5, wider than the shadow strike's 5.
        ClearEnemies(enemy.actor, 7.5f, true, null);

        SpecialFaceEachOther(enemy, false);

        enemy.script.hadASpecialStruggle = true;

        testTimescale = 0.25f;
        scriptMotionBlur.enabled = true;

        // Music is muted at -80 dB during the walk-in and restored afterwards from the player's
        // music slider.
        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", -80);
        AudioManager.audioManager.Play("slow down", 1, false, false, -1, 0);

        // time grows at five times delta time, so the walk-in takes about 0.2 s of game time and
        // leaves the player 2 units short of the enemy on the player's side; Point and Come are
        // restarted from frame 0 every frame so both hold their opening pose.
        float time = 0;
        float startX = player.actor.transform.position.x;
        float endX;
        if (player.transformRotateTarget > 90) {
            endX = enemy.actor.transform.position.x + 2;
        }
        else {
            endX = enemy.actor.transform.position.x - 2;
        }
        do {
            time += Time.deltaTime * 5;
            if (time > 1) {
                time = 1;
            }

            player.actor.transform.position = new Vector3(Mathf.Lerp(startX, endX, time), player.actor.transform.position.y, player.actor.transform.position.z);

            enemy.script.animator.Play("Point", 0, 0);
            player.animator.Play("Come", 0, 0);
            player.curveMoveTime = 0;

            yield return null;
        } while (time < 1);

        testTimescale = 1;
        scriptMotionBlur.enabled = false;

        // Volume is Lerp(-80, -3, slider^0.25): a slider of 0.5 gives 0.5^0.25 ≈ 0.84 and about
        // -15.3 dB, 1 gives -3 dB and 0 gives -80 dB.
        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));

        // The enemy's combo becomes the single entry "o": comboString is rebuilt from the
        // characters of the enum name before the trigger rotation is updated for its pool number.
        enemy.script.combo2 = EnumCombo.NONE;
        enemy.script.combo1 = EnumCombo.o;
        char[] chars = enemy.script.combo1.ToString().ToCharArray();
        enemy.script.comboString.Clear();
        for (int a = 0; a < chars.Length; a++) {
            enemy.script.comboString.Add(chars[a].ToString());
        }
        ActionUpdateTriggerComboRotation(enemy.script.poolNumber);

        enemy.script.animator.Play("Point", 0, 0);
        player.animator.Play("Come", 0, 0);

        auto.active = true;
        auto.reactionTimeMax = 1;
        auto.reactionTime = auto.reactionTimeMax;

        // wait tells which phase is running; firstHit excuses presses before the first timer
        // expiry; attackClicked records whether the current window was answered; waitTimer counts
        // down the phase and waitTimerMax holds the window length for the timer fill.
        bool wait = true;
        bool firstHit = true;

        int missedAttacks = 0;
        bool attackClicked = true;
        float waitTimer = 1;
        float waitTimerMax = 1;
        // timeScaleTimer counts down to the next slow-motion switch, shoutTimer to the next crowd
        // shout, and getHitTimer is a one-second grace after a penalty during which wrong presses
        // are ignored.
        float timeScaleTimer = 5;

        float shoutTimer = 1;

        float getHitTimer = 0;
        do {
            // Phases count in scaled time, so slow motion stretches them in real time.
            waitTimer -= Time.deltaTime;

            if (enemy.script.canBeHit) {
                // Shows the share of the window left: 0.3 s remaining of a 0.6 s window fills
                // half, and Lerp clamps the ratio to 0..1.
                scriptUIPlay.imageMiniFightTimer.fillAmount = Mathf.Lerp(0, 1, waitTimer / waitTimerMax);
            }

            // Each expiry flips between phases; entering the wait phase opens a window only half
            // the time, otherwise attackClicked is set and waitTimer zeroed so the next frame
            // flips straight back to a gap.
            if (waitTimer < 0) {
                firstHit = false;
                wait = !wait;
                if (wait) {
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        // Speed is clamped to 4..9 and mapped to 0..1, so speed 6.5 gives the
                        // midpoint between fightTimeToTap4 and fightTimeToTap9; the window then
                        // runs from comboTimer * fightTimeToTapScale at no progress to the full
                        // comboTimer as the player's bottom slider reaches 1.
                        float comboTimer = Mathf.Lerp(scriptPlayStats.minigameStats.fightTimeToTap4, scriptPlayStats.minigameStats.fightTimeToTap9, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5);

                        waitTimer = Mathf.Lerp(comboTimer * scriptPlayStats.minigameStats.fightTimeToTapScale, comboTimer, scriptUIPlay.sliderFightPlayerBottom.value);
                        waitTimerMax = waitTimer;
                        scriptUIPlay.imageMiniFightTimer.fillAmount = 1;
                        attackClicked = false;
                        enemy.script.canBeHit = true;
                        // The bar animation is restarted only when it is not already in the wanted
                        // state, so repeated calls don't replay it.
                        if (!scriptUIPlay.animatorMiniFightBar.GetCurrentAnimatorStateInfo(0).IsName("down")) {
                            scriptUIPlay.animatorMiniFightBar.Play("down", 0, 0);
                        }

                        // Opening a window forces normal speed, clears motion blur, restores music
                        // and restarts the slow-motion countdown at 5.
                        timeScaleTimer = 5;

                        testTimescale = 1;
                        SetTimeScale(testTimescale);
                        scriptMotionBlur.enabled = false;
                        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));
                    }
                    else {
                        attackClicked = true;
                        waitTimer = 0;
                    }
                    auto.reactionTimeMax = 1000;
                    auto.reactionTime = auto.reactionTimeMax;
                }
                else {
                    // Leaving an unanswered window counts as a "too late" penalty; otherwise auto
                    // gets a random reaction time of 0.2 to 0.4.
                    if (!attackClicked) {
                        getHitTimer = 1;

                        flareLeftSystem.Play();

                        enemy.script.canBeHit = false;

                        MiniFightGetHit(enemy, "too late");

                        if (!scriptUIPlay.animatorMiniFightBar.GetCurrentAnimatorStateInfo(0).IsName("up")) {
                            scriptUIPlay.animatorMiniFightBar.Play("up", 0, 0);
                        }
                    }
                    else {
                        auto.reactionTimeMax = UnityEngine.Random.Range(0.2f, 0.4f);
                        auto.reactionTime = auto.reactionTimeMax;
                    }
                    // The gap length blends two random ranges by (reactionTimeMax - 0.1) / 0.3: at
                    // 0.25 the weight is 0.5, and after a penalty MiniFightGetHit has set it to 1,
                    // so the weight clamps to 1 and the gap is a random 0 to 2.
                    waitTimer = Mathf.Lerp(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 2f), (auto.reactionTimeMax - 0.1f) / 0.3f);
                }
            }

            AnimatorStateInfo info = enemy.script.animator.GetCurrentAnimatorStateInfo(0);

            // Presses are read only when the enemy is not in GetHit, or is in GetHit but already
            // back in its idle state.
            if ((enemy.script.action != EnumCharacterAction.GetHit) || info.IsName("idle")) {
                // Any unlocked attack press on either side, real or tutorial, is handled here; the
                // inner test decides between a hit and a penalty.
                if (((GameControl.control.IsAttack(EnumSide.Left) || GameControl.control.tutorialAttackLeft) && !GameControl.control.attackLeftLocked) ||
                    ((GameControl.control.IsAttack(EnumSide.Right) || GameControl.control.tutorialAttackRight) && !GameControl.control.attackRightLocked)) {
                    // A hit needs an open window with time left and the pressed side matching its
                    // bar: the left bar blue or the right bar red.
                    if (wait && waitTimer > 0 && enemy.script.canBeHit &&
                        (((GameControl.control.IsAttack(EnumSide.Left) || GameControl.control.tutorialAttackLeft) && scriptBar.spriteRendererBarLeft.color == Color.blue) ||
                        ((GameControl.control.IsAttack(EnumSide.Right) || GameControl.control.tutorialAttackRight) && scriptBar.spriteRendererBarRite.color == Color.red))) {
                        // Half a second is left before the phase ends; attackClicked keeps the
                        // expiry from scoring "too late", and the tutorial flags are cleared so
                        // one tutorial press counts once.
                        waitTimer = 0.5f;
                        attackClicked = true;
                        auto.reactionTime = 0;
                        miniFightAttack = true;

                        enemy.script.canBeHit = false;

                        GameControl.control.tutorialAttackLeft = false;
                        GameControl.control.tutorialAttackRight = false;

                        if (!scriptUIPlay.animatorMiniFightBar.GetCurrentAnimatorStateInfo(0).IsName("up")) {
                            scriptUIPlay.animatorMiniFightBar.Play("up", 0, 0);
                        }

                        flareRightSystem.Play();

                        // Each hit adds 1 / hits-to-win, interpolated by the same speed mapping:
                        // with 5 hits to win each adds 0.2 and the fifth fills the slider.
                        scriptUIPlay.sliderFightPlayerBottom.value += (1f / Mathf.Lerp(scriptPlayStats.minigameStats.fightHitsToWin4, scriptPlayStats.minigameStats.fightHitsToWin9, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5));
                        // At full progress auto is turned off, SpecialPreHit is started by name
                        // and awaited while specialType stays SpecialPreHit; the loop condition
                        // then ends the duel.
                        if (scriptUIPlay.sliderFightPlayerBottom.value >= 1) {
                            auto.active = false;

                            StartCoroutine("SpecialPreHit", enemy.script.poolNumber);
                            do {
                                yield return null;
                            } while (specialType == EnumSpecialType.SpecialPreHit);
                        }

                        // Shakes toward the enemy's side on layer 1 of setAnimator unless camera
                        // shake is disabled in the options.
                        if (!GameControl.control.optionSettings.noCameraShake) {
                            if (player.actor.transform.position.x < enemy.actor.transform.position.x) {
                                setAnimator.Play("Camera Shake HL small", 1, 0);
                            }
                            else {
                                setAnimator.Play("Camera Shake HR small", 1, 0);
                            }
                        }

                        CreateMomentBanner("banner/good", 165, Color.green, 2, false, false, 1, string.Empty, string.Empty);
                    }
                    else {
                        // Wrong or early presses are ignored before the first timer expiry and
                        // during the grace period; missed attacks are counted only when subMode is
                        // Off, with voice lines on the first and second miss only.
                        if (!firstHit && getHitTimer <= 0) {
                            if (PlayGlobal.subMode == EnumSubMode.Off) {
                                missedAttacks += 1;
                                if (missedAttacks == 1) {
                                    AudioManager.audioManager.Play("voice 38", 1, false, false, -1, 0);
                                }
                                if (missedAttacks == 2) {
                                    AudioManager.audioManager.Play("voice 39", 1, false, false, -1, 0);
                                }
                            }

                            // An open window means the wrong side was pressed; otherwise the press
                            // came before the bars were ready.
                            if (enemy.script.canBeHit) {
                                MiniFightGetHit(enemy, "wrong direction");
                            }
                            else {
                                MiniFightGetHit(enemy, "wait for coloured bars");
                            }

                            flareLeftSystem.Play();

                            getHitTimer = 1;

                            // The phase ends one second later and attackClicked is set, so this
                            // penalty is not followed by a second "too late" one.
                            waitTimer = 1;
                            attackClicked = true;
                            auto.reactionTime = 1;
                            miniFightAttack = true;

                            enemy.script.canBeHit = false;

                            if (!scriptUIPlay.animatorMiniFightBar.GetCurrentAnimatorStateInfo(0).IsName("up")) {
                                scriptUIPlay.animatorMiniFightBar.Play("up", 0, 0);
                            }
                        }
                    }
                }
            }

            // While a window is open in slow motion the timer is forced below zero so the block
            // below restores normal speed this frame; otherwise it counts down in scaled time.
            if (enemy.script.canBeHit) {
                if (testTimescale < 1) {
                    timeScaleTimer = -1;
                }
            }
            else {
                timeScaleTimer -= Time.deltaTime;
            }

            // At normal speed, slow motion (0.25) starts only when no window is open and neither
            // the player's nor the enemy's action is NONE; if that fails the timer stays negative
            // and the check repeats every frame.
            if (timeScaleTimer < 0) {
                if (testTimescale == 1) {
                    if (!enemy.script.canBeHit && player.action != EnumCharacterAction.NONE && enemy.script.action != EnumCharacterAction.NONE) {
                        timeScaleTimer = 0.25f;
                        testTimescale = 0.25f;
                        scriptMotionBlur.enabled = true;
                        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", -80);
                        AudioManager.audioManager.Play("slow down", 1, false, false, -1, 0);
                    }
                }
                else {
                    timeScaleTimer = UnityEngine.Random.Range(4f, 6f);
                    testTimescale = 1;
                    scriptMotionBlur.enabled = false;
                    AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));
                }
                SetTimeScale(testTimescale);
            }

            // Crowd shout and cheer repeat every second of scaled time.
            shoutTimer -= Time.deltaTime;
            if (shoutTimer < 0) {
                shoutTimer = 1;
                AudioManager.audioManager.Play("battle shout", 1, false, false, -1, 0);
                setAnimator.Play("cheer", 0, 0);
            }

            // Top sliders rise 0.2 per second of scaled time toward their Bottom values and are
            // clamped so they never pass them.
            if (scriptUIPlay.sliderFightPlayerTop.value < scriptUIPlay.sliderFightPlayerBottom.value) {
                scriptUIPlay.sliderFightPlayerTop.value += Time.deltaTime / 5;
                if (scriptUIPlay.sliderFightPlayerTop.value > scriptUIPlay.sliderFightPlayerBottom.value) {
                    scriptUIPlay.sliderFightPlayerTop.value = scriptUIPlay.sliderFightPlayerBottom.value;
                }
            }

            if (scriptUIPlay.sliderFightEnemyTop.value < scriptUIPlay.sliderFightEnemyBottom.value) {
                scriptUIPlay.sliderFightEnemyTop.value += Time.deltaTime / 5;
                if (scriptUIPlay.sliderFightEnemyTop.value > scriptUIPlay.sliderFightEnemyBottom.value) {
                    scriptUIPlay.sliderFightEnemyTop.value = scriptUIPlay.sliderFightEnemyBottom.value;
                }
            }

            // The "get ready" text shows on the left while the left bar's colour differs from the
            // player bar colour, otherwise on the right.
            if (scriptBar.spriteRendererBarLeft.color != scriptPlayStats.playerBarColor) {
                scriptUIPlay.textGetReadyLeft.enabled = true;
                scriptUIPlay.textGetReadyRight.enabled = false;
            }
            else {
                scriptUIPlay.textGetReadyLeft.enabled = false;
                scriptUIPlay.textGetReadyRight.enabled = true;
            }

            if (enemy.script.canBeHit) {
                scriptUIPlay.locMiniFightLeft.SetTerm("attack");
                scriptUIPlay.locMiniFightRight.SetTerm("attack");
            }
            else {
                scriptUIPlay.locMiniFightLeft.SetTerm("banner/get ready");
                scriptUIPlay.locMiniFightRight.SetTerm("banner/get ready");
            }

            if (getHitTimer > 0) {
                getHitTimer -= Time.deltaTime;
            }

            yield return null;
        } while (!enemy.script.isDead && (scriptUIPlay.sliderFightPlayerBottom.value < 1 && scriptUIPlay.sliderFightEnemyBottom.value < 1));

        // On a loss the enemy is snapped 0.6 units from the player on its own side, attacks toward
        // the player with its combo reset to "o" and the trigger zone set by side, and the player
        // takes the hit.
        if (scriptUIPlay.sliderFightEnemyBottom.value >= 1) {
            CreateMomentBanner("banner/you lose", 165, Color.red, 2, false, false, 1, string.Empty, string.Empty);

            if (enemy.actor.transform.position.x > player.actor.transform.position.x) {
                enemy.script.action = EnumCharacterAction.MoveLeft;
                enemy.actor.transform.position = new Vector3(player.actor.transform.position.x + 0.6f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
                enemy.script.Attack(EnumCharacterAction.MoveLeft);
            }
            else {
                enemy.script.action = EnumCharacterAction.MoveRight;
                enemy.actor.transform.position = new Vector3(player.actor.transform.position.x - 0.6f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
                enemy.script.Attack(EnumCharacterAction.MoveRight);
            }

            enemy.script.combo1 = EnumCombo.o;
            enemy.script.combo2 = EnumCombo.NONE;
            enemy.script.comboString.Clear();
            enemy.script.comboString.Add("o");
            if (enemy.actor.transform.position.x < player.actor.transform.position.x) {
                enemy.script.scriptTrigger.UpdateCombo(EnumZone.Left);
            }
            else {
                enemy.script.scriptTrigger.UpdateCombo(EnumZone.Right);
            }

            PlayerGetHit(enemy.script);
        }
        else {
            AudioManager.audioManager.Play("yell", 1, false, false, -1, 0);

            SetSlowTime(0, 0.005f, 0, 0.5f, 0.5f, false, false, false, false);

            SpecialScreenShake(true);
        }

        // Shared cleanup after either outcome: impacts, auto, time scale, crowd, kill count, fight
        // UI, shield and flares are all returned to normal before SpecialEnd.
        noImpacts = false;

        auto.active = false;
        auto.zone = EnumZone.None;

        testTimescale = 1;
        SetTimeScale(testTimescale);
        scriptMotionBlur.enabled = false;
        setAnimator.Play("cheer (off)", 0, 0);

        if (!PlayGlobal.showOffGame) {
            scriptUIPlay.rectKillCount.gameObject.SetActive(true);
        }

        scriptUIPlay.gameObjectMiniFight.SetActive(false);

        player.animatorShield.transform.localPosition = new Vector3(0, 0.732f, 0);

        Destroy(flareLeft);
        Destroy(flareRight);

        SpecialEnd();
    }

    /// <summary>
    /// Adds 1 / hits-to-lose to the enemy's bottom slider, using the same speed mapping as a hit:
    /// with 3 hits to lose each penalty adds about 0.33. The banner key is "banner/" followed by
    /// text.
    /// </summary>
    void MiniFightGetHit(EnemyList enemy, string text) {
        scriptUIPlay.sliderFightEnemyBottom.value += (1f / Mathf.Lerp(scriptPlayStats.minigameStats.fightHitsToLose4, scriptPlayStats.minigameStats.fightHitsToLose9, (Mathf.Clamp(FindSpeedNoHalt(), 4, 9) - 4) / 5));

        CreateMomentBanner("banner/" + text, 165, Color.red, 2, false, false, 1, string.Empty, string.Empty);

        // The enemy is placed 0.6 units from the player on the side it already stands on and
        // attacks toward the player.
        if (enemy.actor.transform.position.x > player.actor.transform.position.x) {
            enemy.actor.transform.position = new Vector3(player.actor.transform.position.x + 0.6f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
            enemy.script.Attack(EnumCharacterAction.MoveLeft);
        }
        else {
            enemy.actor.transform.position = new Vector3(player.actor.transform.position.x - 0.6f, enemy.actor.transform.position.y, enemy.actor.transform.position.z);
            enemy.script.Attack(EnumCharacterAction.MoveRight);
        }

        // Resetting the reaction time to 1 also makes the next gap at the phase switch a random 0
        // to 2 seconds.
        auto.reactionTimeMax = 1;
        auto.reactionTime = auto.reactionTimeMax;
    }

    /// <summary>
    /// Takes the first inactive boost from boostList and parents it to the camera; when every boost
    /// is in use the coroutine ends with no effect. It runs on unscaled time, so slow motion
    /// doesn't stretch it.
    /// </summary>
    IEnumerator SpeedBoost(Vector3 position) {
        GameObject boost = null;
        for (int a = 0; a < boostList.Count; a++) {
            if (!boostList[a].actor.activeSelf) {
                boostList[a].actor.SetActive(true);
                boostList[a].actor.transform.parent = MainCamera.transform;
                boostList[a].script.spriteRenderer.sprite = boostList[a].script.imageSpeedBoost;
                boost = boostList[a].actor;
                break;
            }
        }

        if (boost == null) {
            yield break;
        }

        // time falls from 1 to 0 over half a real second; the lerp weight time^0.25 stays high
        // until late (0.84 at time 0.5), so the icon lingers near the pickup point and then rushes
        // to the corner offset from the camera while shrinking to 0.3 scale.
        float time = 1;
        do {
            time -= Time.unscaledDeltaTime * 2;
            if (time < 0) {
                time = 0;
            }

            boost.transform.position = Vector3.Lerp(new Vector3(MainCamera.transform.position.x - 3.65f, MainCamera.transform.position.y + 3.482f, 0), position, Mathf.Pow(time, 0.25f));
            boost.transform.localScale = Vector3.Lerp(new Vector3(0.3f, 0.3f, 1), new Vector3(1, 1, 1), Mathf.Pow(time, 0.25f));

            yield return null;
        } while (time > 0);

        scriptUIPlay.imageBonusSpeed.color = Color.green;
        AudioManager.audioManager.Play("speed", 1, false, false, -1, 0);

        float timer = 0.1f;
        // The target is bonusSpeed + bonusSpeedIncrease, capped at 1, reached in steps of a tenth
        // of the increase about 0.1 s of real time apart: 0.5 with an increase of 0.2 climbs to
        // 0.7 in ten steps of 0.02. The body runs at least once even when already at the cap.
        float max = bonusSpeed + scriptPlayStats.bonusSpeedIncrease;
        if (max > 1) {
            max = 1;
        }
        float inc = scriptPlayStats.bonusSpeedIncrease / 10;
        do {
            timer = 0.1f;

            bonusSpeed += inc;

            if (bonusSpeed > max) {
                bonusSpeed = max;
            }

            scriptUIPlay.sliderAutoSpeed.value = bonusSpeed;
            // Shows the multiplier Lerp(1, 3, bonusSpeed * skills.speed) to two decimals, e.g. 2
            // for a bonus of 0.5 and a skill of 1.
            scriptUIPlay.textBonusSpeedPercent.text = Math.Round(Mathf.Lerp(1, 3, bonusSpeed * skills.speed), 2).ToString();

            do {
                timer -= Time.unscaledDeltaTime;
                yield return null;
            } while (timer > 0);
        } while (bonusSpeed < max);

        scriptUIPlay.imageBonusSpeed.color = Color.white;

        // Returning the boost to the pool parent and deactivating it lets a later call claim it
        // again.
        boost.transform.parent = transformPoolBoost;
        boost.SetActive(false);
    }
}
