/*
 * Advances one enemy by one frame: its swap curve, walking, zone entry, ball-of-death bouncing,
 * animation and marker display. Nearly all shared state is read from the ScriptMain.SM singleton:
 * the player, the enemy list, the bar, round modes and speeds. This enemy's own fields (action,
 * zone, curveMoveTime and the ball flags) carry state from frame to frame. Order matters within
 * the frame: the curve slide runs first, then speed is worked out, then movement. After movement
 * the position is clamped against the player, and the visuals and animator speed come last.
 */
using UnityEngine;

public partial class ScriptEnemy : MonoBehaviour
{
    public void MyUpdate()
    {
        // Everything up to the else near the end is the normal path; live enemies update here and
        // dead ones go through DieUpdate.
        if (!isTutorialStandIn)
        {
            // Behaviour runs only while both this enemy and the player are alive; otherwise
            // control drops to DieUpdate below.
            if (!isDead && ScriptMain.SM.player.action != EnumCharacterAction.Dead)
            {
                // Throwers run only ThrowerKeepDistance and skip the curve, walking, zone and ball
                // logic below, though they still rotate and update their sign.
                if (isThrower)
                {
                    ThrowerKeepDistance();
                }
                else
                {
                    // clearing
                    Clearing();

                    // Captures the base x before any of this frame's movement.
                    oldBaseX = transformBase.position.x;

                    // A positive curveMoveTime means a scripted slide from curveStart to curveEnd
                    // is in progress; it counts down to zero.
                    if (curveMoveTime > 0)
                    {
                        // The old value is kept so the halfway crossing below can be caught on
                        // exactly one frame.
                        oldCurveMoveTime = curveMoveTime;
                        // During a slow swap the curve runs on scaled time so it slows with the
                        // game; otherwise it runs on real time and ignores timeScale.
                        if (ScriptMain.SM.slowSwapTimer > 0)
                        {
                            curveMoveTime -= Time.deltaTime;
                        }
                        else
                        {
                            curveMoveTime -= Time.unscaledDeltaTime;
                        }

                        // Clamping to exactly 0 matters because later checks test curveMoveTime ==
                        // 0f; CurveFinished fires only on the frame the timer runs out.
                        if (curveMoveTime < 0f)
                        {
                            curveMoveTime = 0f;
                            CurveFinished();
                        }

                        // smoke
                        if (action == EnumCharacterAction.Swap && oldCurveMoveTime > curveMoveTimeMax * 0.5f && curveMoveTime <= curveMoveTimeMax * 0.5f)
                        {
                            // Smoke appears on the frame the swap timer crosses half of
                            // curveMoveTimeMax. For example, with a max of 0.4 it fires when the
                            // value goes from 0.21 to 0.19, and at no other time. It is suppressed
                            // for the other swap types and for an EnemyDuck swap that uses the
                            // "Duck (Kip) Enemy" attack.
                            if (ScriptMain.SM.player.swapType == EnumSwapType.None || ScriptMain.SM.player.swapType == EnumSwapType.PlayerJump ||
                                (ScriptMain.SM.player.swapType == EnumSwapType.EnemyDuck && attackAnimationName != "Duck (Kip) Enemy"))
                            {
                                // Left of the player, the impact gets a (-1, 1) scale vector; on
                                // the right a zero vector is passed instead. Either way it sits at
                                // the enemy x on the ground line.
                                if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
                                {
                                    ScriptMain.SM.CreateImpact(ScriptMain.SM.FindSmokeImpact(),
                                        EnumImpactAction.WorldPosition, null, 360f,
                                        new Vector2(transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2(-1f, 1f));
                                }
                                else
                                {
                                    ScriptMain.SM.CreateImpact(ScriptMain.SM.FindSmokeImpact(),
                                        EnumImpactAction.WorldPosition, null, 360f,
                                        new Vector2(transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, default(Color), new Vector2());
                                }
                            }
                        }

                        // kip
                        if (action == EnumCharacterAction.BrawlerAttack ||
                            (ScriptMain.SM.brawl.active && GameControl.control.brawlStats.noSwapMode && (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Attack || ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Clash)))
                        {
                            // The attack clip is scrubbed by distance instead of played. range is
                            // the curve length minus the 0.6 contact distance, and offset is the
                            // current gap to the player minus 0.6, floored at 0.
                            float range = Mathf.Abs(curveStart - curveEnd) - 0.6f;

                            float offset = Mathf.Abs(ScriptMain.SM.player.actor.transform.position.x - transform.position.x) - 0.6f;
                            if (offset < 0f) offset = 0f;

                            // A zero range would divide by zero, so the clip jumps straight to its
                            // end.
                            if (range == 0f)
                            {
                                animator.Play(attackAnimationName, 0, 1);
                            }
                            else if (ScriptMain.SM.player.enemyReaction == EnumEnemyReaction.Clash)
                            {
                                // On a clash the clip runs from frame 0 to its end as the gap
                                // closes. For example, with range 3 and offset 1.5, t is 0.5 and
                                // the clip sits at half; Mathf.Lerp clamps t to 0..1.
                                animator.Play(attackAnimationName, 0, Mathf.Lerp(1f, 0f, offset / range));
                            }
                            else
                            {
                                // On a normal attack the clip stops at attackStats.hitPercent
                                // instead of its end, reached when the enemy is 0.6 from the
                                // player.
                                animator.Play(attackAnimationName, 0, Mathf.Lerp(attackStats.hitPercent, 0f, offset / range));
                            }
                        }

                        // slide enemy to location
                        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
                        {
                            // x runs from curveStart when the timer is full to curveEnd when it
                            // hits 0. For example, with power 2 and half the time left, t is 0.25,
                            // so the enemy sits a quarter of the way from curveEnd back toward
                            // curveStart. The mini fight fixes the power at 2, and other modes
                            // read it from curveStats.
                            transform.position =
                                new Vector3(Mathf.Lerp(curveEnd, curveStart, Mathf.Pow(curveMoveTime / curveMoveTimeMax, 2f)),
                                    transform.position.y, transform.position.z);
                        }
                        else
                        {
                            transform.position =
                                new Vector3(Mathf.Lerp(curveEnd, curveStart, Mathf.Pow(curveMoveTime / curveMoveTimeMax, ScriptMain.SM.scriptPlayStats.curveStats.curvePower)),
                                    transform.position.y, transform.position.z);
                        }

                        // A brawler attack that reaches contact range (under 0.6) calls SetCurve
                        // at its current x and then GetHit.
                        if (action == EnumCharacterAction.BrawlerAttack)
                        {
                            if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < 0.6f)
                            {
                                SetCurve(EnumCharacterAction.BrawlerAttack, transform.position.x);

                                GetHit();
                            }
                        }
                    }

                    // Base walk speed; the steps below rescale it, cut it to zero, or override it,
                    // in this order.
                    float speed = ScriptMain.SM.FindSpeed();

                    // Enemies more than cameraWidth + 1 from the camera centre walk five times
                    // faster.
                    if (transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f || transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f)
                    {
                        speed *= 5f;
                    }

                    if (isBrawler && ScriptMain.SM.brawl.active)
                    {
                        // In a brawl, speed scales with distance. Within 0.75 of the player it is
                        // 0, and at defaultLength or more it is full. For example, with
                        // defaultLength 4.75 and a gap of 2.75, the factor is 2/4 = 0.5.
                        speed = Mathf.Lerp(0f, ScriptMain.SM.FindSpeed(), (Mathf.Clamp(Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x), 0.75f, ScriptMain.SM.scriptBar.defaultLength) - 0.75f) / (ScriptMain.SM.scriptBar.defaultLength - 0.75f));
                    }

                    // Walking stops in every state listed here. These are a running curve, the
                    // round being over, the player being hit or moving, or a weapon-zone target.
                    // They also include run-round and mini-fight specials, and an active boss that
                    // is not in its "Bounce" state.
                    if (curveMoveTime > 0 || ScriptMain.SM.roundOver || ScriptMain.SM.player.action == EnumCharacterAction.GetHit ||
                        ScriptMain.SM.player.action == EnumCharacterAction.MoveLeft || ScriptMain.SM.player.action == EnumCharacterAction.MoveRight ||
                        ScriptMain.SM.player.targetFound == EnumTargetFound.WeaponZone || ScriptMain.SM.specialType == EnumSpecialType.SpecialRunRound ||
                        ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight || (ScriptMain.SM.boss.active && !ScriptMain.SM.boss.enemy.script.animator.GetCurrentAnimatorStateInfo(0).IsName("Bounce")))
                    {
                        speed = 0f;
                    }

                    // enemyWalkFactor applies after the zeroing, so a stopped enemy stays stopped.
                    speed *= ScriptMain.SM.enemyWalkFactor;

                    // slow down enemies while a ball of death is in play
                    for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                    {
                        // Only the first live, active ball of death found slows everyone; break
                        // keeps several balls from stacking the factor. The ball itself matches
                        // this test too, but its speed is replaced just below.
                        if (ScriptMain.SM.enemyList[i].actor.activeSelf && !ScriptMain.SM.enemyList[i].script.isDead && ScriptMain.SM.enemyList[i].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
                        {
                            speed *= GameControl.control.skillStats.bodEnemyPercentOfLevel;
                            break;
                        }
                    }

                    // A ball of death ignores the speed worked out above. It moves at a fixed 15
                    // while fast, or else at the no-halt speed scaled by bodBallPercentOfLevel.
                    if (specialEnemy == EnumSpecialEnemy.BallOfDeath)
                    {
                        if (ballOfDeathFast)
                        {
                            speed = 15f;
                        }
                        else
                        {
                            speed = ScriptMain.SM.FindSpeedNoHalt() * GameControl.control.skillStats.bodBallPercentOfLevel;
                        }

                        // The ball holds still while it is ahead of the player in the direction
                        // the player is moving.
                        if ((ScriptMain.SM.player.action == EnumCharacterAction.MoveRight && transform.position.x > ScriptMain.SM.player.actor.transform.position.x) ||
                            (ScriptMain.SM.player.action == EnumCharacterAction.MoveLeft && transform.position.x < ScriptMain.SM.player.actor.transform.position.x))
                        {
                            speed = 0f;
                        }
                    }

                    // Moving right means approaching from the left side of the screen.
                    if (action == EnumCharacterAction.MoveRight)
                    {
                        // In slow motion, movement uses real time times the slow-motion scale; a
                        // fast ball uses real time alone, so it keeps full pace.
                        if (ScriptMain.SM.routineSlowMotion.active)
                        {
                            if (specialEnemy == EnumSpecialEnemy.BallOfDeath && ballOfDeathFast)
                            {
                                transform.Translate(Vector3.right * Time.unscaledDeltaTime * speed);
                            }
                            else
                            {
                                transform.Translate(Vector3.right * (Time.unscaledDeltaTime * ScriptMain.SM.scriptPlayStats.slowMotionStats.scale) * speed);
                            }

                        }
                        else
                        {
                            transform.Translate(Vector3.right * Time.deltaTime * speed);
                        }

                        // An enemy with no zone claims the left zone once its right edge (x + 0.3)
                        // passes the left bar position plus a fifth of the bar's x scale.
                        if (zone == EnumZone.None)
                        {
                            if (transform.position.x + 0.3f > ScriptMain.SM.scriptBar.transformBarLeft.position.x + ScriptMain.SM.scriptBar.transformBarLeft.localScale.x / 5f)
                            {
                                SetZone(EnumZone.Left);
                            }
                        }

                        // Each body is treated as 0.3 wide on each side, so contact starts when
                        // centres are 0.6 apart.
                        if (transform.position.x + 0.3f > ScriptMain.SM.player.actor.transform.position.x - 0.3f)
                        {
                            EnemyOverlapPlayer(EnumCharacterAction.MoveLeft, EnumCharacterAction.ThrowingLeft);
                        }
                    }

                    // Mirror of the MoveRight block for enemies coming from the right; the zone
                    // trigger uses the right bar and the left edge (x - 0.3).
                    if (action == EnumCharacterAction.MoveLeft)
                    {
                        if (ScriptMain.SM.routineSlowMotion.active)
                        {
                            if (specialEnemy == EnumSpecialEnemy.BallOfDeath && ballOfDeathFast)
                            {
                                transform.Translate(-Vector3.right * Time.unscaledDeltaTime * speed);
                            }
                            else
                            {
                                transform.Translate(-Vector3.right * (Time.unscaledDeltaTime * ScriptMain.SM.scriptPlayStats.slowMotionStats.scale) * speed);
                            }
                        }
                        else
                        {
                            transform.Translate(-Vector3.right * Time.deltaTime * speed);
                        }

                        if (zone == EnumZone.None)
                        {
                            if (transform.position.x - 0.3f < ScriptMain.SM.scriptBar.transformBarRite.position.x + ScriptMain.SM.scriptBar.transformBarRite.localScale.x / 5f)
                            {
                                SetZone(EnumZone.Right);
                            }
                        }

                        if (transform.position.x - 0.3f < ScriptMain.SM.player.actor.transform.position.x + 0.3f)
                        {
                            EnemyOverlapPlayer(EnumCharacterAction.MoveRight, EnumCharacterAction.ThrowingRight);
                        }
                    }

                    // Once no curve is running, an ordinary enemy that has crossed past the
                    // player's x is put back 0.6 on its own side. For example, with the player at
                    // 2, a Left-zone enemy found at 2.1 goes to 1.4.
                    if (specialEnemy != EnumSpecialEnemy.BallOfDeath && curveMoveTime == 0f)
                    {
                        if (zone == EnumZone.Left)
                        {
                            if (transform.position.x > ScriptMain.SM.player.actor.transform.position.x)
                            {
                                transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - 0.6f, transform.position.y, transform.position.z);
                            }
                        }

                        if (zone == EnumZone.Right)
                        {
                            if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
                            {
                                transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + 0.6f, transform.position.y, transform.position.z);
                            }
                        }
                    }

                    // The ball bounces between walls 6.4 either side of the player, and its zone
                    // always follows which side of the player it is on.
                    if (specialEnemy == EnumSpecialEnemy.BallOfDeath)
                    {
                        if (action == EnumCharacterAction.MoveRight)
                        {
                            // At the right wall, outside the ball-of-death round mod and once
                            // timerBallOfDeath has run out, the ball is turned off and Assemble is
                            // called.
                            if (transform.position.x > ScriptMain.SM.player.actor.transform.position.x + 6.4f)
                            {
                                if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath && timerBallOfDeath <= 0f)
                                {
                                    gameObject.SetActive(false);
                                    scriptBallOfDeath.Assemble();
                                }
                                else
                                {
                                    // Otherwise, in slow motion outside that round mod, the first
                                    // wall hit only sets ballHitEdge, and the second one ends the
                                    // ball the same way.
                                    if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath && ScriptMain.SM.routineSlowMotion.active)
                                    {
                                        if (!ballHitEdge)
                                        {
                                            ballHitEdge = true;
                                        }
                                        else
                                        {
                                            gameObject.SetActive(false);
                                            scriptBallOfDeath.Assemble();
                                        }
                                    }

                                    // The ball turns around, restarts its bounce clip at a fixed
                                    // normalized time, and drops out of fast mode.
                                    action = EnumCharacterAction.MoveLeft;
                                    scriptBallOfDeath.animator.Play("bounce", 0, 0.73333335f);
                                    ballOfDeathFast = false;
                                }
                            }
                        }

                        // Mirror of the right-wall block for the left wall at player x - 6.4.
                        if (action == EnumCharacterAction.MoveLeft)
                        {
                            if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x - 6.4f)
                            {
                                if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath && timerBallOfDeath <= 0f)
                                {
                                    gameObject.SetActive(false);
                                    scriptBallOfDeath.Assemble();
                                }
                                else
                                {
                                    if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath && ScriptMain.SM.routineSlowMotion.active)
                                    {
                                        if (!ballHitEdge)
                                        {
                                            ballHitEdge = true;
                                        }
                                        else
                                        {
                                            gameObject.SetActive(false);
                                            scriptBallOfDeath.Assemble();
                                        }
                                    }

                                    action = EnumCharacterAction.MoveRight;
                                    scriptBallOfDeath.animator.Play("bounce", 0, 0.73333335f);
                                    ballOfDeathFast = false;
                                }
                            }
                        }

                        if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
                        {
                            zone = EnumZone.Left;
                        }
                        else
                        {
                            zone = EnumZone.Right;
                        }

                        // While fast, the ball has no zone and kills any other live, active,
                        // non-ball enemy it overlaps, treating each as 0.3 wide on each side.
                        if (ballOfDeathFast)
                        {
                            zone = EnumZone.None;

                            for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                            {
                                if (ScriptMain.SM.enemyList[i].script != this && ScriptMain.SM.enemyList[i].actor.activeSelf && !ScriptMain.SM.enemyList[i].script.isDead && ScriptMain.SM.enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                                {
                                    if (action == EnumCharacterAction.MoveRight)
                                    {
                                        if (transform.position.x + 0.3f > ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.3f)
                                        {
                                            if (transform.position.x - 0.3f < ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.3f)
                                            {
                                                // The victim's throwing weapons are removed, and it
                                                // is flagged and killed toward the ball's travel
                                                // side. The ball then reverses and leaves fast mode.
                                                ScriptMain.SM.RemoveAllThrowingWeapons(ScriptMain.SM.enemyList[i]);
                                                ScriptMain.SM.enemyList[i].script.killedByBallOfDeath = true;
                                                ScriptMain.SM.enemyList[i].script.DieStart(EnumSide.Right, 15f, true, false);
                                                action = EnumCharacterAction.MoveLeft;
                                                scriptBallOfDeath.animator.Play("bounce", 0, 0.73333335f);
                                                ballOfDeathFast = false;

                                                // Life goes down only outside the ball-of-death
                                                // round mod, so in that mod the ball cannot be
                                                // smashed by hits.
                                                if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath)
                                                {
                                                    scriptBallOfDeath.life--;
                                                }

                                                // At life 1 the fill shows full; otherwise it shows
                                                // life/6. For example, life 3 gives 0.5.
                                                if (scriptBallOfDeath.life == 1)
                                                {
                                                    scriptBallOfDeath.imageFill.fillAmount = 1f;
                                                }
                                                else
                                                {
                                                    scriptBallOfDeath.imageFill.fillAmount = Mathf.Lerp(0f, 1f, scriptBallOfDeath.life / 6f);
                                                }

                                                // Sprites step at life 4 and 2; at 0 the ball is
                                                // smashed, and for any other value the hit sound
                                                // plays.
                                                if (scriptBallOfDeath.life == 4) scriptBallOfDeath.spriteRendererBall.sprite = scriptBallOfDeath.spriteBall2;
                                                if (scriptBallOfDeath.life == 2) scriptBallOfDeath.spriteRendererBall.sprite = scriptBallOfDeath.spriteBall3;
                                                if (scriptBallOfDeath.life == 0) scriptBallOfDeath.Smash();
                                                else AudioManager.audioManager.Play("ball hit enemy", 1f, false, false);

                                                GameControl.control.SetAchievements(EnumAchievementType.BallOfDeath);

                                                // After a hit the ball's action is already MoveLeft,
                                                // so continue stops the MoveLeft block from testing
                                                // the same enemy again. Scanning resumes at the next
                                                // enemy with the new direction.
                                                continue;
                                            }
                                        }
                                    }

                                    // Mirror case for a ball moving left; no continue is needed
                                    // because this is the last check for the enemy.
                                    if (action == EnumCharacterAction.MoveLeft)
                                    {
                                        if (transform.position.x - 0.3f < ScriptMain.SM.enemyList[i].actor.transform.position.x + 0.3f)
                                        {
                                            if (transform.position.x + 0.3f > ScriptMain.SM.enemyList[i].actor.transform.position.x - 0.3f)
                                            {
                                                ScriptMain.SM.RemoveAllThrowingWeapons(ScriptMain.SM.enemyList[i]);
                                                ScriptMain.SM.enemyList[i].script.killedByBallOfDeath = true;
                                                ScriptMain.SM.enemyList[i].script.DieStart(EnumSide.Left, 15f, true, false);
                                                action = EnumCharacterAction.MoveRight;
                                                scriptBallOfDeath.animator.Play("bounce", 0, 0.73333335f);
                                                ballOfDeathFast = false;

                                                if (ScriptMain.SM.roundMod != EnumRoundMod.BallOfDeath)
                                                {
                                                    scriptBallOfDeath.life--;
                                                }

                                                if (scriptBallOfDeath.life == 1)
                                                {
                                                    scriptBallOfDeath.imageFill.fillAmount = 1f;
                                                }
                                                else
                                                {
                                                    scriptBallOfDeath.imageFill.fillAmount = Mathf.Lerp(0f, 1f, scriptBallOfDeath.life / 6f);
                                                }

                                                if (scriptBallOfDeath.life == 4) scriptBallOfDeath.spriteRendererBall.sprite = scriptBallOfDeath.spriteBall2;
                                                if (scriptBallOfDeath.life == 2) scriptBallOfDeath.spriteRendererBall.sprite = scriptBallOfDeath.spriteBall3;
                                                if (scriptBallOfDeath.life == 0) scriptBallOfDeath.Smash();
                                                else AudioManager.audioManager.Play("ball hit enemy", 1f, false, false);

                                                GameControl.control.SetAchievements(EnumAchievementType.BallOfDeath);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // While a throwing weapon is about to land, the player is being hit, or the
                    // player is throwing toward this enemy's zone, the enemy is clamped so it
                    // cannot overlap the player. Unlike the clamp above, this one also applies
                    // during a curve.
                    if (aboutToBeHitByThrowingWeapon || ScriptMain.SM.player.action == EnumCharacterAction.GetHit ||
                        (zone == EnumZone.Left && ScriptMain.SM.player.action == EnumCharacterAction.ThrowingLeft) ||
                        (zone == EnumZone.Right && ScriptMain.SM.player.action == EnumCharacterAction.ThrowingRight))
                    {
                        if (zone == EnumZone.Left)
                        {
                            if (transform.position.x + 0.3f > ScriptMain.SM.player.actor.transform.position.x - 0.3f)
                            {
                                transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x - 0.6f, transform.position.y, transform.position.z);
                            }
                        }

                        if (zone == EnumZone.Right)
                        {
                            if (transform.position.x - 0.3f < ScriptMain.SM.player.actor.transform.position.x + 0.3f)
                            {
                                transform.position = new Vector3(ScriptMain.SM.player.actor.transform.position.x + 0.6f, transform.position.y, transform.position.z);
                            }
                        }
                    }

                    // A zoned enemy tints its bar: red on the right, blue on the left. A ball of
                    // death does not tint during the windmill special.
                    if (action != EnumCharacterAction.Clearing && zone != EnumZone.None)
                    {
                        if (specialEnemy != EnumSpecialEnemy.BallOfDeath || ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill)
                        {
                            if (zone == EnumZone.Right)
                            {
                                ScriptMain.SM.scriptBar.spriteRendererBarRite.color = Color.red;
                            }
                            else
                            {
                                ScriptMain.SM.scriptBar.spriteRendererBarLeft.color = Color.blue;
                            }
                        }
                    }

                    // Weapon enemies skip walk animation and instead drag their linked throwing
                    // weapon's x along, with z set to 0.
                    if (!isWeapon)
                    {
                        if (animator.gameObject.activeInHierarchy)
                        {
                            if (action == EnumCharacterAction.MoveLeft || action == EnumCharacterAction.MoveRight)
                            {
                                // Within 2.6 of the player a walking enemy switches to idle once;
                                // the bool guard keeps Idle from being called every frame. Farther
                                // out it walks, and the bool is cleared so the switch can happen
                                // again.
                                if (Mathf.Abs(transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < 2.6f)
                                {
                                    if (!animator.GetBool("Walk To Idle"))
                                    {
                                        animator.SetBool("Walk To Idle", true);
                                        ScriptMain.SM.Idle(this, false);
                                    }
                                }
                                else
                                {
                                    Walk();
                                    animator.SetBool("Walk To Idle", false);
                                }
                            }
                        }
                    }
                    else
                    {
                        linkedThrowingWeapon.actor.transform.position = new Vector3(transform.position.x, linkedThrowingWeapon.actor.transform.position.y, 0f);
                    }
                }

                // rotate towards player

                if (!isDead)
                {
                    // The turn eases toward transformRotateTarget on real time, so it does not
                    // slow down with timeScale.
                    transformRotate.rotation = Quaternion.Lerp(transformRotate.rotation, Quaternion.Euler(0, transformRotateTarget, 0), Time.unscaledDeltaTime * 25);

                    // The box is hidden while the player misses, for throwers, in a brawl, in a
                    // mini fight, or under total blindness. The next check turns it back on only
                    // when none of these hold, so the two never fight.
                    if (transformBox.gameObject.activeSelf)
                    {
                        if (ScriptMain.SM.player.action == EnumCharacterAction.Miss || isThrower || ScriptMain.SM.brawl.active ||
                            ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight || ScriptMain.SM.roundMod == EnumRoundMod.TotalBlindness)
                        {
                            transformBox.gameObject.SetActive(false);
                        }
                    }

                    if (!transformBox.gameObject.activeSelf && ScriptMain.SM.player.action != EnumCharacterAction.Miss && !isThrower && !ScriptMain.SM.brawl.active
                        && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight && ScriptMain.SM.roundMod != EnumRoundMod.TotalBlindness)
                    {
                        transformBox.gameObject.SetActive(true);
                    }
                }

                // The sign moves to the brawler sorting layer behind other content during a brawl,
                // and back to Default otherwise.
                if (canvasSign.enabled)
                {
                    if (ScriptMain.SM.brawl.active)
                    {
                        canvasSign.sortingLayerName = "brawler";
                        canvasSign.sortingOrder = -1;
                    }
                    else
                    {
                        canvasSign.sortingLayerName = "Default";
                        canvasSign.sortingOrder = 0;
                    }

                    // A blinking sign flips its text visibility every 0.5 seconds of real time.
                    if (blinkSign)
                    {
                        blinkSignCounter -= Time.unscaledDeltaTime;
                        if (blinkSignCounter < 0f)
                        {
                            blinkSignCounter = 0.5f;
                            textSign.enabled = !textSign.enabled;
                        }
                    }
                }
            }
            else
            {
                // A dead enemy, or any enemy once the player is dead, runs only its death update.
                DieUpdate();
            }

            // The steps from here on run whether the enemy is alive or dead.
            ColorFadeCounter();

            // While a curve runs outside a slow swap, the animator runs at 1/timeScale to match
            // the real-time curve clock. For example, a timeScale of 0.25 gives a speed of 4.
            if (animator.gameObject.activeInHierarchy && curveMoveTime > 0 && ScriptMain.SM.slowSwapTimer <= 0)
            {
                animator.speed = 1 / Time.timeScale;
            }
            else
            {
                animator.speed = 1;
            }

            // step enemy transitions
            if (animator.gameObject.activeInHierarchy && !isRagdoll)
            {
                // Any transition into "idle" resets the animator speed to 1, overriding the curve
                // compensation above.
                if (animator.IsInTransition(0))
                {
                    if (animator.GetNextAnimatorStateInfo(0).IsName("idle"))
                    {
                        animator.speed = 1;
                    }
                }
            }

            // The ball-of-death timer runs on scaled time; the wall checks above end the ball only
            // once it reaches 0.
            if (timerBallOfDeath > 0)
            {
                timerBallOfDeath -= Time.deltaTime;
            }

            BlinkTimer();
        }
        else if (zone == EnumZone.Right)
        {
            ScriptMain.SM.scriptBar.spriteRendererBarRite.color = Color.red;
        }
    }
}
