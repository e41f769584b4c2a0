/*
 * Runs the boss fight loop and the crowd-control helpers that act on the shared enemyList around
 * the player. A boss kill goes through BossEnemyKilled, which counts down either a brawl or a run
 * of combos, then calls BossLife to remove one life and BossStun to knock the boss down. BossMove
 * then waits, stands the boss back up and starts the next phase, alternating brawler and combo
 * modes until BossLife reaches zero and BossEnd runs. ClearEnemies pushes every eligible enemy
 * outward and saves its zone and colour, which EndClear must later restore. Halt, light-up,
 * targeting and attack-rotation helpers read or write the same enemy zones, positions and player
 * fields.
 */
using UnityEngine;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Advances a stunned boss through a short delay and back to fighting. BossStun sets both
    /// deathWait and deathToIdle, so the first call clears deathWait, the second clears
    /// deathToIdle, and only a later call can start the recovery.
    /// </summary>
    private void BossMove()
    {
        if (boss.isStunned)
        {
            if (boss.deathWait)
            {
                boss.deathWait = false;
            }
            else
            {
                // Layer 0 state is read here so the stun animation can be checked for progress
                // before the boss stands up again.
                AnimatorStateInfo currentState = boss.enemy.script.animator.GetCurrentAnimatorStateInfo(0);
                if (boss.deathToIdle)
                {
                    boss.deathToIdle = false;
                }
                else if (boss.active && !boss.deathToIdle && currentState.normalizedTime > 0.25f)
                {
                    boss.enemy.script.animator.SetTrigger("Death To Idle");
                    boss.isStunned = false;
                    // Clearing isDead and turning physics off hands the boss back from the
                    // ragdoll-style knockback to normal movement.
                    boss.enemy.script.isDead = false;
                    boss.enemy.script.rigidbodyRotate.simulated = false;
                    boss.enemy.script.transformBox.gameObject.SetActive(true);
                    if (boss.brawlerMode)
                    {
                        // The second SetBrawler call picks its boolean at random, since
                        // Random.Range(0, 2) returns 0 or 1 with equal odds.
                        boss.enemy.script.SetBrawler(null, false);
                        if (Random.Range(0, 2) == 0)
                        {
                            boss.enemy.script.SetBrawler(null, false);
                        }
                        else
                        {
                            boss.enemy.script.SetBrawler(null, true);
                        }
                        BrawlStart(boss.enemy);
                    }
                    else
                    {
                        // Random.Range with ints excludes the upper bound, hence the +1: with min
                        // 2 and max 4 the boss demands 2, 3 or 4 combos before losing a life.
                        boss.comboModeCount = Random.Range(boss.enemy.script.bossMinComboNumber, boss.enemy.script.bossMaxComboNumber + 1);
                        // Each combo type is drawn at random from the boss's bossTypes list and
                        // cast to EnumCombo.
                        EnemyCreateCombo((EnumCombo)boss.enemy.script.bossTypes[Random.Range(0, boss.enemy.script.bossTypes.Count)], boss.enemy);
                    }
                    // Flipping the flag makes the boss alternate: a brawl phase is followed by a
                    // combo phase and the reverse.
                    boss.brawlerMode = !boss.brawlerMode;
                    // A non-zero argument bypasses the speed-based formula in HaltEnemies, giving
                    // a fixed two-second halt.
                    HaltEnemies(2);
                    brawl.slowBarsMax = 0.5f;
                    brawl.pauseBars = brawl.slowBarsMax;
                }
            }
            // This runs on every stunned call. It copies the physics-driven rotate child's x onto
            // the actor root and then re-centres the child, so the knockback moves the whole boss
            // horizontally while the root keeps its own y.
            boss.enemy.actor.transform.position = new Vector3(boss.enemy.script.transformRotate.position.x, boss.enemy.actor.transform.position.y);
            boss.enemy.script.transformRotate.localPosition = new Vector3(0, 0.7212f);
        }
    }
    public void BossEnd()
    {
        // Clearing boss.active first means BossMove stops recovering the boss and FindTargetX no
        // longer filters out non-boss targets.
        boss.active = false;
        // EndClear returns any enemies still in the Clearing action to their saved zones and sends
        // them back toward the player.
        EndClear();
        RemoveMomentBanner();
        scriptUIPlay.sliderBoss.gameObject.SetActive(false);
        // The kill counter comes back after the boss slider is hidden, except in showOffGame mode.
        if (!PlayGlobal.showOffGame)
        {
            scriptUIPlay.rectKillCount.gameObject.SetActive(true);
        }
        SetSlowTime(0, 0.1f, 0, 0, 2);
    }
    /// <summary>
    /// Knocks the boss down between phases and arms the flags that BossMove counts down. isDead is
    /// set so the enemy loops in this class, which skip dead enemies, leave the boss alone while it
    /// is down.
    /// </summary>
    private void BossStun(EnemyList enemy)
    {
        enemy.script.CurveFinished();
        boss.isStunned = true;
        boss.deathWait = true;
        boss.deathToIdle = true;
        enemy.script.isDead = true;
        // The death direction points away from the player: a boss to the player's right gets
        // Right.
        if (enemy.actor.transform.position.x > player.actor.transform.position.x)
        {
            enemy.script.routineDie.deathDirection = EnumSide.Right;
        }
        else
        {
            enemy.script.routineDie.deathDirection = EnumSide.Left;
        }
        // The 0–13 range gives 14 equally likely knockdown animations, and 13 falls through to
        // "three sixty".
        int rnd = Random.Range(0, 14);
        if (rnd == 0)
        {
            enemy.script.animator.Play("face grind", 0, 0f);
        }
        else if (rnd == 1)
        {
            enemy.script.animator.Play("fall back", 0, 0f);
        }
        else if (rnd == 2)
        {
            enemy.script.animator.Play("dive", 0, 0f);
        }
        else if (rnd == 3)
        {
            enemy.script.animator.Play("roll", 0, 0f);
        }
        else if (rnd == 4)
        {
            enemy.script.animator.Play("tummy ache 1", 0, 0f);
        }
        else if (rnd == 5)
        {
            enemy.script.animator.Play("tummy ache 2", 0, 0f);
        }
        else if (rnd == 6)
        {
            enemy.script.animator.Play("stumble", 0, 0f);
        }
        else if (rnd == 7)
        {
            enemy.script.animator.Play("sit", 0, 0f);
        }
        else if (rnd == 8)
        {
            enemy.script.animator.Play("face plant", 0, 0f);
        }
        else if (rnd == 9)
        {
            enemy.script.animator.Play("flip half", 0, 0f);
        }
        else if (rnd == 10)
        {
            enemy.script.animator.Play("stun", 0, 0f);
        }
        else if (rnd == 11)
        {
            enemy.script.animator.Play("half spin", 0, 0f);
        }
        else if (rnd == 12)
        {
            enemy.script.animator.Play("flip back", 0, 0f);
        }
        else
        {
            enemy.script.animator.Play("three sixty", 0, 0f);
        }
        // Physics is switched on with a strong gravity scale so the launched body drops quickly.
        // BossMove switches it off again on recovery.
        enemy.script.rigidbodyRotate.gravityScale = 6;
        enemy.script.rigidbodyRotate.simulated = true;
        // The launch side depends on the player's rotate target. With 90 degrees the vector is
        // about (1, 0), and with -90 about (-1, 0), so the boss is pushed right or left.
        float angle = 90;
        if (player.transformRotateTarget > 90)
        {
            angle = -angle;
        }
        Vector2 force = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
        // Any upward part is removed so the launch never lifts the boss. After normalizing, the
        // speed is always 8.
        if (force.y > 0)
        {
            force = new Vector2(force.x, 0);
        }
        enemy.script.rigidbodyRotate.velocity = force.normalized * 8;
        // The box is hidden while stunned and shown again in BossMove.
        boss.enemy.script.transformBox.gameObject.SetActive(false);
        AudioManager.audioManager.Hit(player.specificMartialArtStyle, EnumMartialArt.GetHit);
    }
    /// <summary>
    /// Removes one boss life and updates the bar. With lifeMax 5, dropping from 4 to 3 sets the
    /// slider and its yellow target to 0.6.
    /// </summary>
    private void BossLife()
    {
        boss.enemy.script.bossLife--;
        // A "Death To Idle" trigger that was set but never consumed is cleared here so it cannot
        // fire on the next knockdown.
        boss.enemy.script.animator.ResetTrigger("Death To Idle");
        scriptUIPlay.sliderBoss.value = (float)boss.enemy.script.bossLife / (float)boss.lifeMax;
        scriptUIPlay.yellowTarget = scriptUIPlay.sliderBoss.value;
        // The end sequence runs only when the counter lands exactly on zero. BossEnemyKilled skips
        // BossStun in that case, so the boss is not knocked down again.
        if (boss.enemy.script.bossLife == 0)
        {
            // Swapping isBoss for wasBoss stops FindTargetX from treating this enemy as the boss
            // target.
            boss.enemy.script.isBoss = false;
            boss.enemy.script.wasBoss = true;
            GameObject go = Instantiate(prefabSoul, boss.enemy.actor.transform.position, Quaternion.identity);
            AudioManager.audioManager.Play("boss ghost");
            // The spawned soul prefab is given the boss's upper body transform to follow.
            go.GetComponent<ScriptSoul>().follow = boss.enemy.script.transformBodyUpper;
            SpecialDeath(boss.enemy.script.poolNumber);
            // The player kill is credited only in the normal special type. SpecialDeath is called
            // in every case.
            if (specialType == EnumSpecialType.Normal)
            {
                PlayerKillEnemy(boss.enemy);
            }
            BossEnd();
        }
    }
    /// <summary>
    /// Called when a boss combo or brawl is completed. It starts the fight on the first call, then
    /// either finishes the current brawl or counts down the combo phase, taking a life and stunning
    /// when a phase is done.
    /// </summary>
    private void BossEnemyKilled(EnemyList enemy)
    {
        if (!boss.active)
        {
            BossStart(enemy);
        }
        if (brawl.active)
        {
            // In brawl mode a phase costs one life. When that life is the last one, boss.active is
            // cleared before BrawlEnd runs, ahead of BossLife ending the fight.
            if (boss.enemy.script.bossLife - 1 == 0)
            {
                boss.active = false;
            }
            BrawlEnd();
            enemy.script.isBrawler = false;
            // All four combo sprite slots, plain and lit, are emptied so no brawl prompts stay on
            // the trigger.
            for (int i = 0; i < 4; i++)
            {
                enemy.script.scriptTrigger.spriteRendererCombo[i].sprite = null;
                enemy.script.scriptTrigger.lit_spriteRendererCombo[i].sprite = null;
            }
            enemy.script.scriptTrigger.triggerRenderer.sprite = spriteTriggerNormal;
            BossLife();
            if (boss.enemy.script.bossLife > 0)
            {
                BossStun(boss.enemy);
            }
        }
        else
        {
            // Combo mode counts down the number set in BossMove. With comboModeCount 3, the first
            // two kills only play a hit and create a new combo, and the third costs a life.
            boss.comboModeCount--;
            if (boss.comboModeCount == 0)
            {
                BossLife();
                if (boss.enemy.script.bossLife > 0)
                {
                    BossStun(boss.enemy);
                }
            }
            else
            {
                boss.enemy.script.GetHit();
                EnemyCreateCombo((EnumCombo)boss.enemy.script.bossTypes[Random.Range(0, boss.enemy.script.bossTypes.Count)], boss.enemy);
            }
        }
    }
    /// <summary>
    /// Pushes every eligible enemy outward on its side so that the nearest one ends up at least
    /// clearAmount from the player, keeping the gaps between enemies. Eligible means active, alive,
    /// not a thrower and not one of the two ignored objects. An enemy counts as left if its zone is
    /// Left, or its zone is None and it stands left of the player, and likewise for right.
    /// </summary>
    public void ClearEnemies(GameObject enemyToIgnore = null, float clearAmount = 0, bool instant = false, GameObject secondEnemyToIgnore = null)
    {
        // clearingActive stays true until EndClear resets it.
        clearingActive = true;
        float extraLeft, extraRight;
        float closestDistance = float.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].actor != enemyToIgnore && enemyList[i].actor != secondEnemyToIgnore)
            {
                if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                {
                    // The comparison uses the absolute distance but stores the signed one. A
                    // Left-zone enemy standing right of the player stores a negative value, which
                    // the line after the loop replaces with 1.
                    if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                    {
                        closestDistance = (player.actor.transform.position.x - enemyList[i].actor.transform.position.x);
                    }
                }
            }
        }
        if (closestDistance < 0) closestDistance = 1;
        // Example: clearAmount 3 and nearest left enemy at 1.2 gives extraLeft 1.8. When no left
        // enemy exists, closestDistance stays at float.MaxValue and extraLeft is 0, and with the
        // default clearAmount 0 it is also 0.
        if (closestDistance < clearAmount)
        {
            extraLeft = clearAmount - closestDistance;
        }
        else
        {
            extraLeft = 0;
        }
        closestDistance = float.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].actor != enemyToIgnore && enemyList[i].actor != secondEnemyToIgnore)
            {
                // This is the same nearest-distance pass as above, mirrored for the right side,
                // with the sign flipped so an enemy to the right gives a positive distance.
                if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                {
                    if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                    {
                        closestDistance = (enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                    }
                }
            }
        }
        if (closestDistance < 0) closestDistance = 1;
        if (closestDistance < clearAmount)
        {
            extraRight = clearAmount - closestDistance;
        }
        else
        {
            extraRight = 0;
        }
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].actor != enemyToIgnore && enemyList[i].actor != secondEnemyToIgnore)
            {
                if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                {
                    // Each left enemy's target is its current distance plus the same extra, so the
                    // group moves together. An enemy at 2.5 with extraLeft 1.8 gets a
                    // clearingDistance of 4.3.
                    enemyList[i].script.clearingDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) + extraLeft;
                }
            }
        }
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].actor != enemyToIgnore && enemyList[i].actor != secondEnemyToIgnore)
            {
                if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                {
                    enemyList[i].script.clearingDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) + extraRight;
                }
            }
        }
        // The final pass switches enemies into clearing. Sides are still judged from the real zone
        // here because the zone is only reset further down. An enemy with zone None at exactly the
        // player's x matches neither side, so it gets no clearingDistance or facing from this
        // method.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].actor != enemyToIgnore && enemyList[i].actor != secondEnemyToIgnore)
            {
                enemyList[i].script.action = EnumCharacterAction.Clearing;
                enemyList[i].script.reachedTargetDistance = false;
                if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                {
                    enemyList[i].script.transformRotateTarget = 0;
                }
                if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                {
                    enemyList[i].script.transformRotateTarget = 180;
                }
                // The zone and box colour are saved before being cleared because EndClear restores
                // them. Calling EndClear without a preceding ClearEnemies would restore whatever
                // values were saved last.
                enemyList[i].script.oldZone = enemyList[i].script.zone;
                enemyList[i].script.oldZoneColor = enemyList[i].script.spriteRendererBox.color;
                enemyList[i].script.curveMoveTime = 0;
                enemyList[i].script.zone = EnumZone.None;
                enemyList[i].script.spriteRendererBox.color = Color.white;
                if (enemyList[i].script.scriptBallOfDeath != null && enemyList[i].script.scriptBallOfDeath.gameObject.activeInHierarchy)
                {
                    // A visible ball of death is restarted partway into its bounce animation, and
                    // its fast flag is cleared.
                    enemyList[i].script.scriptBallOfDeath.animator.Play("bounce", 0, 0.7333333f);
                }
                enemyList[i].script.ballOfDeathFast = false;
                // Instant clearing places the enemy at its target at once. Because zone is now
                // None, the side is taken from oldZone.
                if (instant)
                {
                    Transform enemyTransform = enemyList[i].actor.transform;
                    if (enemyList[i].script.oldZone == EnumZone.Left || (enemyList[i].script.oldZone == EnumZone.None && enemyTransform.position.x < player.actor.transform.position.x))
                    {
                        enemyList[i].script.reachedTargetDistance = true;
                        enemyTransform.position = new Vector3(player.actor.transform.position.x - enemyList[i].script.clearingDistance, enemyTransform.position.y, enemyTransform.position.z);
                    }
                    if (enemyList[i].script.oldZone == EnumZone.Right || (enemyList[i].script.oldZone == EnumZone.None && enemyTransform.position.x > player.actor.transform.position.x))
                    {
                        enemyList[i].script.reachedTargetDistance = true;
                        enemyTransform.position = new Vector3(player.actor.transform.position.x + enemyList[i].script.clearingDistance, enemyTransform.position.y, enemyTransform.position.z);
                    }
                    // The flag is set again outside both branches, so an instant clear always
                    // marks the target as reached.
                    enemyList[i].script.reachedTargetDistance = true;
                }
            }
        }
    }
    /// <summary>
    /// Ends a clear started by ClearEnemies. Each living enemy still in the Clearing action walks
    /// back toward the player (MoveRight if it is to the left), and its saved zone and colour come
    /// back. Enemies that died during the clear are skipped.
    /// </summary>
    public void EndClear()
    {
        clearingActive = false;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.action == EnumCharacterAction.Clearing)
            {
                if (enemyList[i].actor.transform.position.x < player.actor.transform.position.x)
                {
                    enemyList[i].script.action = EnumCharacterAction.MoveRight;
                }
                else
                {
                    enemyList[i].script.action = EnumCharacterAction.MoveLeft;
                }
                enemyList[i].script.zone = enemyList[i].script.oldZone;
                enemyList[i].script.spriteRendererBox.color = enemyList[i].script.oldZoneColor;
            }
        }
    }
    /// <summary>
    /// Pushes enemies outward only when the nearest on a side is closer than 1.2, moving every
    /// enemy on that side by the same amount through SetCurve while keeping its current action.
    /// Ball-of-death enemies and throwers are left out, and unlike ClearEnemies no enemy can be
    /// excluded.
    /// </summary>
    public void ClearNudge()
    {
        float closestDistance = float.MaxValue;
        float extraLeft = 0, extraRight = 0;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                {
                    if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                    {
                        closestDistance = (player.actor.transform.position.x - enemyList[i].actor.transform.position.x);
                    }
                }
            }
        }
        // Example: nearest left enemy at 0.5 gives extraLeft 0.7, and every left enemy curves 0.7
        // further left. The signed distance is not clamped here, so a Left-zone enemy standing
        // right of the player gives a push larger than 1.2.
        if (closestDistance < 1.2f)
        {
            extraLeft = 1.2f - closestDistance;
        }
        closestDistance = float.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                {
                    if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                    {
                        closestDistance = (enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                    }
                }
            }
        }
        if (closestDistance < 1.2f)
        {
            extraRight = 1.2f - closestDistance;
        }
        // When nothing is within 1.2 on a side, extraLeft or extraRight stays 0 and that side gets
        // no new curves.
        if (extraLeft > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                {
                    if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                    {
                        enemyList[i].script.SetCurve(enemyList[i].script.action, enemyList[i].actor.transform.position.x - extraLeft);
                    }
                }
            }
        }
        if (extraRight > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                {
                    if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                    {
                        enemyList[i].script.SetCurve(enemyList[i].script.action, enemyList[i].actor.transform.position.x + extraRight);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts a halt timer that HaltUpdate counts down in seconds. Passing 0 picks a duration from
    /// the curve stats based on the current speed, and any other value is used as given.
    /// </summary>
    public void HaltEnemies(float haltReturnTime = 0)
    {
        if (haltReturnTime == 0)
        {
            if (boss.active)
            {
                // The speed is clamped to 4–12 and mapped to 0–1: speed 8 gives 0.5, halfway
                // between the 4 and 12 settings. Speeds at or above 12 use the 12 setting, and
                // boss fights have their own pair of values.
                haltSpeedReturnTime = Mathf.Lerp(scriptPlayStats.curveStats.haltSpeedReturnTimeBoss4, scriptPlayStats.curveStats.haltSpeedReturnTimeBoss12, (Mathf.Clamp(FindSpeedNoHalt(), 4, 12) - 4) / 8);
            }
            else
            {
                haltSpeedReturnTime = Mathf.Lerp(scriptPlayStats.curveStats.haltSpeedReturnTime4, scriptPlayStats.curveStats.haltSpeedReturnTime12, (Mathf.Clamp(FindSpeedNoHalt(), 4, 12) - 4) / 8);
            }
        }
        else
        {
            haltSpeedReturnTime = haltReturnTime;
        }
        // The starting value is kept in haltSpeedReturnTimeMax next to the countdown.
        haltSpeedReturnTimeMax = haltSpeedReturnTime;
    }
    /// <summary>
    /// While the halt timer runs, haltSpeed is set from how close the nearest living enemy is on
    /// either side. Throwers count here, but ball-of-death enemies do not. Outside the halt, or
    /// with no such enemy, haltSpeed is 1.
    /// </summary>
    private void HaltUpdate()
    {
        if (haltSpeedReturnTime > 0)
        {
            haltSpeedReturnTime -= Time.deltaTime;
            int closestEnemyNumber = -1;
            float closestRawDistance = float.MaxValue;
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                {
                    float rawDistance = Mathf.Abs(player.actor.transform.position.x - enemyList[i].actor.transform.position.x);
                    if (rawDistance < closestRawDistance)
                    {
                        closestRawDistance = rawDistance;
                        closestEnemyNumber = i;
                    }
                }
            }
            if (closestEnemyNumber > -1)
            {
                float distance = Mathf.Abs(player.actor.transform.position.x - enemyList[closestEnemyNumber].actor.transform.position.x);
                if (enemyList[closestEnemyNumber].actor.transform.position.x < player.actor.transform.position.x)
                {
                    // The distance is clamped between 0.6 and 0.6 plus the bar length on that
                    // side, then scaled to 0–1. With lengthLeft 3: a distance of 0.6 or less gives
                    // 0, 2.1 gives 0.5, and 3.6 or more gives 1.
                    haltSpeed = Mathf.Lerp(0, 1, (Mathf.Clamp(distance, 0.6f, scriptBar.lengthLeft + 0.6f) - 0.6f) / scriptBar.lengthLeft);
                }
                else
                {
                    haltSpeed = Mathf.Lerp(0, 1, (Mathf.Clamp(distance, 0.6f, scriptBar.lengthRight + 0.6f) - 0.6f) / scriptBar.lengthRight);
                }
            }
            else
            {
                haltSpeed = 1;
            }
        }
        else
        {
            haltSpeed = 1;
        }
    }
    /// <summary>
    /// Assigns zones to enemies and colours the side bars. It does nothing in the WingChun round
    /// mod or a SpecialMiniFight. With all set, every eligible enemy gets a zone for its side;
    /// otherwise only the nearest enemy on each side does.
    /// </summary>
    public void LightUpEnemies(bool noFX = false, bool all = false)
    {
        if (roundMod == EnumRoundMod.WingChun) return;
        if (specialType != EnumSpecialType.SpecialMiniFight)
        {
            if (all)
            {
                // The all branch leaves out throwers but, unlike the nearest-only branch, does not
                // leave out ball-of-death enemies.
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower)
                    {
                        if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                        {
                            enemyList[i].script.SetZone(EnumZone.Left);
                            scriptBar.spriteRendererBarLeft.color = Color.blue;
                        }
                        if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                        {
                            enemyList[i].script.SetZone(EnumZone.Right);
                            scriptBar.spriteRendererBarRite.color = Color.red;
                        }
                    }
                }
            }
            else
            {
                float closestDistance = float.MaxValue;
                int closestEnemyNumberLeft = -1, closestEnemyNumberRight = -1;
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                    {
                        if (enemyList[i].script.zone == EnumZone.Left || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x < player.actor.transform.position.x))
                        {
                            if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                            {
                                closestDistance = Mathf.Abs(player.actor.transform.position.x - enemyList[i].actor.transform.position.x);
                                closestEnemyNumberLeft = i;
                            }
                        }
                    }
                }
                closestDistance = float.MaxValue;
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && !enemyList[i].script.isThrower && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
                    {
                        if (enemyList[i].script.zone == EnumZone.Right || (enemyList[i].script.zone == EnumZone.None && enemyList[i].actor.transform.position.x > player.actor.transform.position.x))
                        {
                            if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestDistance)
                            {
                                closestDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                                closestEnemyNumberRight = i;
                            }
                        }
                    }
                }
                // A bar is recoloured only when an enemy was found on its side, so an empty side
                // keeps its current colour.
                if (closestEnemyNumberLeft > -1)
                {
                    enemyList[closestEnemyNumberLeft].script.SetZone(EnumZone.Left);
                    scriptBar.spriteRendererBarLeft.color = Color.blue;
                }
                if (closestEnemyNumberRight > -1)
                {
                    enemyList[closestEnemyNumberRight].script.SetZone(EnumZone.Right);
                    scriptBar.spriteRendererBarRite.color = Color.red;
                }
            }
            // noFX suppresses only the light-up object and its sound. The zones are still set.
            if (!noFX)
            {
                gameobjectLightUp.SetActive(true);
                gameobjectLightUp.transform.position = new Vector3(player.actor.transform.position.x, 1.23f);
                AudioManager.audioManager.Play("light up");
            }
        }
    }
    /// <summary>
    /// Finds where the player should move for a left or right move: the nearest living enemy in the
    /// matching zone, or a weapon zone if it is closer. It also writes what was hit into
    /// player.targetFound and player.targetNumber. When nothing matches, it returns 0 and those
    /// player fields keep their previous values.
    /// </summary>
    private float FindTargetX(EnumCharacterAction action)
    {
        float targetX = 0f;
        float closestDistance = float.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
            {
                if (action == EnumCharacterAction.MoveRight && enemyList[i].script.zone == EnumZone.Right || action == EnumCharacterAction.MoveLeft && enemyList[i].script.zone == EnumZone.Left)
                {
                    float distance;
                    if (action == EnumCharacterAction.MoveRight)
                    {
                        // Both positions are shifted by 0.3 toward each other before the gap is
                        // measured. Weapon zones below use the offset on the player's side only.
                        distance = Mathf.Abs((player.actor.transform.position.x + 0.3f) - (enemyList[i].actor.transform.position.x - 0.3f));
                    }
                    else
                    {
                        distance = Mathf.Abs((player.actor.transform.position.x - 0.3f) - (enemyList[i].actor.transform.position.x + 0.3f));
                    }
                    if (distance < closestDistance)
                    {
                        // For an enemy that is mid-curve, its curve end is used instead of its
                        // current x, so the player aims where the enemy will stop.
                        if (enemyList[i].script.curveMoveTime > 0)
                        {
                            targetX = enemyList[i].script.curveEnd;
                        }
                        else
                        {
                            targetX = enemyList[i].actor.transform.position.x;
                        }
                        closestDistance = distance;
                        player.targetFound = EnumTargetFound.Enemy;
                        player.targetNumber = i;
                    }
                }
            }
        }
        // Weapon zones share closestDistance with the enemy pass, so a weapon zone wins only when
        // it is strictly closer than the best enemy. Only weapon zones with a y above -100 are
        // considered.
        for (int i = 0; i < weaponZoneList.Count; i++)
        {
            if (weaponZoneList[i].actor.activeSelf)
            {
                if (weaponZoneList[i].actor.transform.position.y > -100)
                {
                    if (action == EnumCharacterAction.MoveRight && weaponZoneList[i].script.zone == EnumZone.Right || action == EnumCharacterAction.MoveLeft && weaponZoneList[i].script.zone == EnumZone.Left)
                    {
                        float distance;
                        if (action == EnumCharacterAction.MoveRight)
                        {
                            distance = Mathf.Abs(player.actor.transform.position.x + 0.3f - (weaponZoneList[i].actor.transform.position.x));
                        }
                        else
                        {
                            distance = Mathf.Abs(player.actor.transform.position.x - 0.3f - (weaponZoneList[i].actor.transform.position.x));
                        }
                        if (distance < closestDistance)
                        {
                            targetX = weaponZoneList[i].actor.transform.position.x;
                            closestDistance = distance;
                            player.targetFound = EnumTargetFound.WeaponZone;
                            player.targetNumber = i;
                        }
                    }
                }
            }
        }
        // During a boss fight a non-boss enemy does not count as a target: targetFound is reset to
        // None, but targetX still holds that enemy's position.
        if (boss.active && player.targetFound == EnumTargetFound.Enemy)
        {
            if (!enemyList[player.targetNumber].script.isBoss)
            {
                player.targetFound = EnumTargetFound.None;
            }
        }
        return targetX;
    }
    /// <summary>
    /// Returns the first weapon stats entry whose martialArt matches, or null when none does.
    /// </summary>
    public WeaponStats FindWeaponStats(EnumMartialArt martialArt)
    {
        for (int i = 0; i < scriptPlayStats.weaponStats.Length; i++)
        {
            if (martialArt == scriptPlayStats.weaponStats[i].martialArt)
            {
                return scriptPlayStats.weaponStats[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the next attack from a round-robin list: the enemy's lists when scriptEnemy is
    /// given, otherwise the player's, with separate indices for Normal and weapon styles. The index
    /// is advanced before reading, so with a list of 3 and index 2 it wraps to 0 and returns entry
    /// 0.
    /// </summary>
    public int FindStyleMoves(EnumMartialArt martialArt, ScriptEnemy scriptEnemy = null)
    {
        if (scriptEnemy != null)
        {
            if (martialArt == EnumMartialArt.Normal)
            {
                scriptEnemy.attackIndexNormal++;
                if (scriptEnemy.attackIndexNormal == scriptEnemy.attackListNormal.Length) scriptEnemy.attackIndexNormal = 0;
                return scriptEnemy.attackListNormal[scriptEnemy.attackIndexNormal];
            }
            else
            {
                scriptEnemy.attackIndexWeapon++;
                if (scriptEnemy.attackIndexWeapon == scriptEnemy.attackListWeapon.Length) scriptEnemy.attackIndexWeapon = 0;
                return scriptEnemy.attackListWeapon[scriptEnemy.attackIndexWeapon];
            }
        }
        else
        {
            if (martialArt == EnumMartialArt.Normal)
            {
                player.attackIndexNormal++;
                if (player.attackIndexNormal == player.attackListNormal.Length) player.attackIndexNormal = 0;
                return player.attackListNormal[player.attackIndexNormal];
            }
            else
            {
                player.attackIndexWeapon++;
                if (player.attackIndexWeapon == player.attackListWeapon.Length) player.attackIndexWeapon = 0;
                return player.attackListWeapon[player.attackIndexWeapon];
            }
        }
    }
    /// <summary>
    /// Pushes the single nearest living enemy on the given side out to distanceFromPlayer if it is
    /// closer than that. The side is judged by position, not zone, and throwers are included while
    /// ball-of-death enemies are not.
    /// </summary>
    public void MoveClosestEnemy(EnumSide side, float distanceFromPlayer)
    {
        int closestEnemyNumber = -1;
        float closestRawDistance = float.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.specialEnemy != EnumSpecialEnemy.BallOfDeath)
            {
                if (side == EnumSide.Left && enemyList[i].actor.transform.position.x < player.actor.transform.position.x || side == EnumSide.Right && enemyList[i].actor.transform.position.x > player.actor.transform.position.x)
                {
                    if (Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x) < closestRawDistance)
                    {
                        closestRawDistance = Mathf.Abs(enemyList[i].actor.transform.position.x - player.actor.transform.position.x);
                        closestEnemyNumber = i;
                    }
                }
            }
        }
        if (closestEnemyNumber > -1)
        {
            // Example: distanceFromPlayer 2 and the nearest left enemy 0.5 away sets a curve 1.5
            // further left, ending exactly 2 from the player. An enemy already 2 or more away is
            // left alone.
            if (Mathf.Abs(enemyList[closestEnemyNumber].actor.transform.position.x - player.actor.transform.position.x) < distanceFromPlayer)
            {
                if (side == EnumSide.Left)
                {
                    enemyList[closestEnemyNumber].script.SetCurve(enemyList[closestEnemyNumber].script.action, enemyList[closestEnemyNumber].actor.transform.position.x - (distanceFromPlayer - Mathf.Abs(enemyList[closestEnemyNumber].actor.transform.position.x - player.actor.transform.position.x)));
                }
                else
                {
                    enemyList[closestEnemyNumber].script.SetCurve(enemyList[closestEnemyNumber].script.action, enemyList[closestEnemyNumber].actor.transform.position.x + (distanceFromPlayer - Mathf.Abs(enemyList[closestEnemyNumber].actor.transform.position.x - player.actor.transform.position.x)));
                }
            }
        }
    }
}
