/*
 * Manages enemy-side play for the main game loop. Chat names from the Twitch client are put on
 * eligible enemies as "fight me" signs. Each frame, one background or foreground prop can be
 * dropped into view at a spot free of overlap. The brawler minigame builds a tap combo with gap
 * slots, scrolls the taps down, and adjusts a saved difficulty factor when it ends. A boss fight
 * is also started here. BrawlStart must run before BrawlMove, which spawns taps, makes the enemy
 * attack when a tap reaches the ground, and calls BrawlEnd once the enemy is gone; BrawlRemoveTap
 * and BrawlFindLowestTap are public and operate on the same shared brawl state.
 */
using I2.Loc;
using TwitchChatter;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
    // Fight Me
    private void TwitchFightMe(EnemyList enemy)
    {
        // Only default special-type enemies that are not throwers get a sign, and only while
        // Twitch is enabled; every other enemy leaves the chat queues unchanged.
        if (!PlayGlobal.twitchEnabled || enemy.script.specialEnemy != EnumSpecialEnemy.Default || enemy.script.isThrower) return;

        // Sources are tried in a fixed priority: an active group first, then the boss name for
        // bosses, then the brawler name for brawlers, and last the head of nameList. Each branch
        // uses up its source, so one name labels one enemy, apart from a group, which labels
        // several.
        if (TwitchChatClient.singleton.group != string.Empty)
        {
            CreateFightMe(enemy, group: TwitchChatClient.singleton.group);

            // A group labels one enemy per call. For example, groupNumber 3 puts signs on the next
            // three eligible enemies, then clears the group and sets groupTimer to a random value
            // between 30 and 60.
            TwitchChatClient.singleton.groupNumber--;

            if (TwitchChatClient.singleton.groupNumber <= 0)
            {
                TwitchChatClient.singleton.group = string.Empty;
                TwitchChatClient.singleton.groupTimer = Random.Range(30f, 60f);
            }

            return;
        }

        // The boss name is used once and then emptied, so later bosses fall through to the brawler
        // check or the name queue.
        if (enemy.script.isBoss && TwitchChatClient.singleton.boss != string.Empty)
        {
            CreateFightMe(enemy, boss: TwitchChatClient.singleton.boss);
            TwitchChatClient.singleton.boss = string.Empty;
            return;
        }

        if (enemy.script.isBrawler && TwitchChatClient.singleton.brawler != string.Empty)
        {
            CreateFightMe(enemy, brawler: TwitchChatClient.singleton.brawler);
            TwitchChatClient.singleton.brawler = string.Empty;
            return;
        }

        // With an empty queue the enemy gets no sign. CreateFightMe reads nameList[0] before
        // RemoveAt(0) runs, so names are served first-in, first-out.
        if (TwitchChatClient.singleton.nameList.Count <= 0) return;

        CreateFightMe(enemy);
        TwitchChatClient.singleton.nameList.RemoveAt(0);
    }

    /// <summary>
    /// Chooses the label from the first non-empty argument, checked in the order group, boss,
    /// brawler. If all three are empty it reads nameList[0], so the caller must make sure the list
    /// is not empty. Every call marks the enemy as fightMe, shows a blue sign and counts one more
    /// challenger.
    /// </summary>
    private void CreateFightMe(EnemyList enemy, string boss = "", string brawler = "", string group = "")
    {
        enemy.script.fightMe = true;
        enemy.script.canvasSign.enabled = true;
        enemy.script.imageSign.color = Color.blue;

        // A group label is the group value and groupName joined by a space.
        if (group != string.Empty)
            enemy.script.textSign.text = group + " " + TwitchChatClient.singleton.groupName;
        else if (boss != string.Empty)
            enemy.script.textSign.text = boss;
        else if (brawler != string.Empty)
            enemy.script.textSign.text = brawler;
        else
            enemy.script.textSign.text = TwitchChatClient.singleton.nameList[0];

        // The gold tint is decided by the head of nameList, not by which label was chosen. The
        // Count check stops this from indexing an empty list on the group, boss and brawler paths.
        if (TwitchChatClient.singleton.nameList.Count > 0 && TwitchChatClient.singleton.usernames.Contains(TwitchChatClient.singleton.nameList[0]))
        {
            // Color takes 0–1 channels, so RGB 255, 200, 0 is divided by 255 to give 1, about 0.78
            // and 0, a gold colour.
            enemy.script.textSign.color = new Color( 255f / 255f, 200f / 255f, 0 / 255f);
        }
        
        // The running total of chat challengers is kept in PlayGlobal and copied to the UI text
        // each time a sign is created.
        PlayGlobal.chatChallengers++;
        scriptUIPlay.textTwitchChallengers.text = PlayGlobal.chatChallengers.ToString();
    }

    // Prop Stream
    private void PropStreamMove()
    {
        // Target prop counts come from campaign level data or from the current survival stage.
        // Level data is grouped in blocks of 50: level 123 reads levelDataGroup[2].levelData[23].
        if (PlayGlobal.gameMode == EnumGameMode.Campaign)
        {
            numberOfBackProps = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].numberOfBackProps;

            // In HorrorShow rounds the front-prop target is fixed at 2 and the level data value is
            // ignored.
            if (roundMod == EnumRoundMod.HorrorShow)
                numberOfFrontProps = 2;
                
            else
                numberOfFrontProps = GameControl.control.levelDataGroup[level / 50].levelData[level % 50].numberOfFrontProps;
        }
        else
        {
            numberOfBackProps = scriptPlayStats.survivalStats[survivalStage].numberOfBackProps;
            numberOfFrontProps = scriptPlayStats.survivalStats[survivalStage].numberOfFrontProps;
        }

        // Both counts are rebuilt from scratch every frame by scanning the active props. A prop
        // still in the Dropping stage sets entering, which blocks new spawns, so only one prop
        // falls at a time.
        propStream.backPropCount = 0;
        propStream.frontPropCount = 0;
        bool entering = false;

        for (int i = 0; i < propList.Count; i++)
        {
            if (propList[i].actor.activeSelf)
            {
                if (propList[i].script.isBack)
                    propStream.backPropCount++;
                else
                    propStream.frontPropCount++;

                if (propList[i].script.stage == EnumPropStage.Dropping)
                    entering = true;
            }
        }

        // The timer runs on scaled time. It is only set to a non-zero value in the horse and
        // run-round special types, after a spawn.
        if (propStream.timer > 0)
            propStream.timer -= Time.deltaTime;

        // At most one prop is spawned per call. The back layer is always filled before any front
        // prop is chosen.
        if (propStream.timer <= 0 && !entering && (propStream.backPropCount < numberOfBackProps || propStream.frontPropCount < numberOfFrontProps))
        {
            PropList pickedProp = null;

            if (propStream.backPropCount < numberOfBackProps)
            {
                // When test stats are on, a non-negative index picks a fixed prop. The back index
                // is used directly; the front index is offset by 4 within propList.
                if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.propBack > -1)
                    pickedProp = propList[scriptPlayStats.testStats.propBack];
                else
                {
                    int randNo;
                    // Random indices are drawn again until an inactive back prop turns up, so the
                    // loop needs at least one such prop in the pool to finish.
                    do { randNo = Random.Range(0, propList.Count); } while (propList[randNo].actor.activeSelf || !propList[randNo].script.isBack);
                    pickedProp = propList[randNo];
                }

            }
            else if (propStream.frontPropCount < numberOfFrontProps)
            {
                if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.propFront > -1)
                    pickedProp = propList[4 + scriptPlayStats.testStats.propFront];
                else
                {
                    // frontPropTypePercent is indexed with 0–99, so each type's chance is the
                    // share of those 100 entries that hold it. HorrorShow always asks for Physics.
                    EnumPropType randType;
                    if (roundMod == EnumRoundMod.HorrorShow)
                        randType = EnumPropType.Physics;
                    else
                        randType = frontPropTypePercent[Random.Range(0, 100)];

                    int randNo = 0;
                    // FrontPropAvailable checks the same conditions as the loops below, so they
                    // are only entered when a match exists. If no prop of the drawn type is free,
                    // nothing spawns and the next frame draws a new type.
                    if (FrontPropAvailable(randType))
                    {
                        // The inner loop finds a free front prop of the drawn type. The outer loop
                        // repeats the search in HorrorShow when the hit is flagged
                        // notInHorrorShow.
                        do
                            do { randNo = Random.Range(0, propList.Count); } while (propList[randNo].actor.activeSelf || propList[randNo].script.isBack || propList[randNo].script.type != randType);
                        while (roundMod == EnumRoundMod.HorrorShow && propList[randNo].script.notInHorrorShow);
                        pickedProp = propList[randNo];
                    }
                }

            }

            if (pickedProp != null)
            {
                float positionX = 0f;
                bool createProp = false;
                // Up to 25 random x positions are tried, and the first one that overlaps no prop
                // on the same layer is kept.
                for (int i = 0; i < 25; i++)
                {
                    // Horse and run-round types place props ahead of the camera: with camera x 0
                    // and cameraWidth 10 the range is 15 to 30. Other types use the camera span
                    // widened by half the prop width: with width 2 the range is -11 to 11.
                    if (specialType == EnumSpecialType.SpecialHorse || specialType == EnumSpecialType.SpecialRunRound)
                        positionX = Random.Range(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 5, MainCamera.transform.position.x + (PlayGlobal.cameraWidth + 5) * 2);
                    else
                        positionX = Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth - pickedProp.script.width / 2, MainCamera.transform.position.x + PlayGlobal.cameraWidth + pickedProp.script.width / 2);

                    createProp = true;
                    for (int p = 0; p < propList.Count; p++)
                    {
                        // Back props are only tested against back props and front against front,
                        // so the two layers may overlap each other.
                        if (propList[p].actor.activeSelf && pickedProp.script.isBack == propList[p].script.isBack)
                        {
                            float newMinX = positionX - pickedProp.script.width / 2;
                            float newMaxX = positionX + pickedProp.script.width / 2;

                            float listMinX = propList[p].actor.transform.position.x - propList[p].script.width / 2;
                            float listMaxX = propList[p].actor.transform.position.x + propList[p].script.width / 2;

                            // The four tests together detect interval overlap: either end of the
                            // new span lies inside the existing one, or either end of the existing
                            // span lies inside the new one. Touching edges count as overlap. For
                            // example, new 2–4 against existing 3–6 is rejected because 4 lies
                            // within 3–6.
                            if (newMinX <= listMaxX && newMinX >= listMinX || (newMaxX >= listMinX && newMaxX <= listMaxX) || (listMinX <= newMaxX && listMinX >= newMinX) || (listMaxX >= newMinX && listMaxX <= newMaxX))
                            {
                                createProp = false;
                                break;
                            }
                        }
                    }

                    if (createProp)
                        break;
                }

                // If all 25 tries collide, nothing is placed this frame and the search repeats on
                // the next call.
                if (createProp)
                {
                    pickedProp.actor.SetActive(true);
                    // The prop is activated at height orthographicSize + 1. The prop's own script
                    // is left to handle the drop.
                    pickedProp.actor.transform.position = new Vector3(positionX, MainCamera.orthographicSize + 1, 0);

                    // In these special types the next spawn waits 25 to 50 seconds, counted down
                    // by the timer above.
                    if (specialType == EnumSpecialType.SpecialHorse || specialType == EnumSpecialType.SpecialRunRound)
                        propStream.timer = Random.Range(25f, 50f);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when at least one inactive front prop of the given type exists that is not
    /// excluded under HorrorShow. These are the same conditions the search loop in PropStreamMove
    /// uses to accept a prop.
    /// </summary>
    private bool FrontPropAvailable(EnumPropType type)
    {
        for (int i = 0; i < propList.Count; i++)
            if (!propList[i].actor.activeSelf && !propList[i].script.isBack && propList[i].script.type == type && !(roundMod == EnumRoundMod.HorrorShow && propList[i].script.notInHorrorShow))
                return true;
        return false;
    }

    /// <summary>
    /// Rebuilds the pool in a fixed order: the current theme's props, then the generic props, then
    /// the physics props. Each entry wraps the source actor and script in a new PropList, so the
    /// test-stat indices depend on this order.
    /// </summary>
    private void CreatePropPool()
    {
        propList.Clear();

        for (int i = 0; i < GameControl.control.themeStats[themes[theme]].propList.Count; i++)
            propList.Add(new PropList(GameControl.control.themeStats[themes[theme]].propList[i].actor, GameControl.control.themeStats[themes[theme]].propList[i].script));

        for (int i = 0; i < GameControl.control.genericPropList.Count; i++)
            propList.Add(new PropList(GameControl.control.genericPropList[i].actor, GameControl.control.genericPropList[i].script));

        for (int i = 0; i < GameControl.control.physicsPropList.Count; i++)
            propList.Add(new PropList(GameControl.control.physicsPropList[i].actor, GameControl.control.physicsPropList[i].script));
    }

    // Brawler
    private void BrawlStart(EnemyList enemy, bool getHit = true)
    {
        // getHit defaults to true, so the enemy takes a hit as the brawl begins unless the caller
        // passes false.
        if (getHit)
            enemy.script.GetHit();

        // tapCount counts every tap in the combo. BrawlEnd compares it with the game speed to
        // decide whether the brawl counts toward raising difficulty.
        brawl.active = true;
        brawl.tapCount = 0;
        brawl.enemy = enemy;
        brawl.transformBrawl.position = new Vector3(brawl.transformBrawl.position.x, 3.6f, brawl.transformBrawl.position.z);

        // comboString holds the tap sequence as "o" and "x". gaps is a layout list with one false
        // per tap and one true per empty slot, read in order by the gap indices in BrawlMove and
        // BrawlRemoveTap.
        enemy.script.comboString.Clear();
        brawl.gaps.Clear();

        string currTap;
        // A custom combo maps "r" to "o" and "l" to "x", and an empty string becomes a gap. For
        // example, {"r","","l","l"} gives taps o,x,x and gaps F,T,F,F.
        if (enemy.script.customBrawlCombo != null)
        {
            GameControl.control.brawlStats.custom = true;
            for (int i = 0; i < enemy.script.customBrawlCombo.Length; i++)
            {
                if (enemy.script.customBrawlCombo[i] == "r")
                {
                    enemy.script.comboString.Add("o");
                    brawl.tapCount += 1;
                }
                else if (enemy.script.customBrawlCombo[i] == "l")
                {
                    enemy.script.comboString.Add("x");
                    brawl.tapCount += 1;
                }

                if (enemy.script.customBrawlCombo[i] == string.Empty)
                    brawl.gaps.Add(true);
                else
                    brawl.gaps.Add(false);
            }
        }
        else
        {
            GameControl.control.brawlStats.custom = false;
            bool right;
            // The opening tap matches the side the enemy is on: an enemy to the player's right
            // starts with "o".
            if (enemy.actor.transform.position.x > player.actor.transform.position.x)
            {
                enemy.script.comboString.Add("o");
                currTap = "o";
                right = true;
            }
            else
            {
                enemy.script.comboString.Add("x");
                currTap = "x";
                right = false;
            }
            brawl.tapCount += 1;
            brawl.gaps.Add(false);

            // count starts at -1 because the opening tap is already added. If the first curve
            // value is 3, two more taps are added and the first group totals 3.
            int count = -1;
            // decideSwitchPointCount is the number of taps left before the side flips. Integer
            // Random.Range excludes its maximum, so this starts at 1 to 3.
            int decideSwitchPointCount = Random.Range(1, 4);
            // Speed is clamped to 4–12 and shifted to pick one of nine curves, and the curve is
            // sampled at a random point in 0–1 to get the group count. For example, speed 7.6
            // truncates to 7 and selects groups[3].
            int numberGroups = (int)GameControl.control.brawlStats.groups[(int)Mathf.Clamp(FindSpeedNoHalt(), 4, 12) - 4].Evaluate(Random.value);

            // Bosses ignore the curve and get 2 to 4 groups.
            if (boss.active)
                numberGroups = Random.Range(2, 5);
            
            // A combo of 15 or more groups makes the enemy a nemesis. Outside arcade mode,
            // BrawlMove then scrolls its bars with the factor lowered by 0.02.
            if (numberGroups >= 15)
            {
                enemy.script.isNemesis = true;
                gameobjectNemesis.SetActive(true);
                AudioManager.audioManager.Play("nemesis start");
                AudioManager.audioManager.Play("voice3 46");
            }

            for (int i = 0; i < numberGroups; i++)
            {
                // Every group after the first adds exactly the sampled tap count, because count is
                // reset to 0 at the end of each pass.
                count += (int)GameControl.control.brawlStats.taps[(int)Mathf.Clamp(FindSpeedNoHalt(), 4, 12) - 4].Evaluate(Random.value);

                for (int j = 0; j < count; j++)
                {
                    enemy.script.comboString.Add(currTap);
                    brawl.tapCount += 1;
                    brawl.gaps.Add(false);
                }

                // Gap slots are added between groups but not after the last one. Their number is
                // speed divided by a random brawlerSpaces entry, truncated: speed 8 with an entry
                // of 4 gives 2 gaps.
                if (i + 1 < numberGroups)
                {
                    int gaps = (int)(FindSpeedNoHalt() / brawlerSpaces[Random.Range(0, 100)]);
                    for (int j = 0; j < gaps; j++)
                        brawl.gaps.Add(true);
                }

                // currTap is set from right before the flip check below, so a flip only shows one
                // group later. Trace: right starts true, group 0 is "o", a flip after it still
                // leaves group 1 as "o", and group 2 becomes "x".
                if (right)
                    currTap = "o";
                else
                    currTap = "x";

                // The countdown is reduced by the taps just added. When it reaches zero or below,
                // the side flips and a new countdown of 1 to 5 starts.
                decideSwitchPointCount -= count;
                if (decideSwitchPointCount <= 0)
                {
                    right = !right;
                    decideSwitchPointCount = Random.Range(1, 6);
                }
                count = 0;
            }
        }

        // The enemy's noSwapMode is copied into the shared brawl stats for the rest of the brawl.
        GameControl.control.brawlStats.noSwapMode = enemy.script.noSwapMode;

        if (GameControl.control.brawlStats.noSwapMode)
        {
            // If the last two taps differ, an extra gap is inserted before the final gaps entry,
            // leaving space before the closing tap. BrawlCreateTap sets the side of that tap from
            // the enemy's zone.
            if (brawl.enemy.script.comboString.Count > 1 && brawl.enemy.script.comboString[brawl.enemy.script.comboString.Count - 1] != brawl.enemy.script.comboString[brawl.enemy.script.comboString.Count - 2])
                brawl.gaps.Insert(brawl.gaps.Count - 1, true);

            // The labels follow the enemy's side: an enemy on the right makes the left side
            // "defend" and the right side "attack". SetTerm takes localization terms.
            if (enemy.actor.transform.position.x > player.actor.transform.position.x)
            {
                brawl.locTextLeft.SetTerm("defend");
                brawl.locTextRight.SetTerm("attack");
            }
            else
            {
                brawl.locTextLeft.SetTerm("attack");
                brawl.locTextRight.SetTerm("defend");
            }
        }

        // All running counters are reset. top and bottom both start at the bar's y of 3.6, set
        // above, which makes BrawlMove spawn the first tap on the next frame.
        brawl.tapHeightTotal = 0f;
        brawl.tapCountTotal = 0;
        brawl.comboIndex = 0;
        brawl.gapIndexAddTap = 0;
        brawl.gapIndexRemoveTap = 0;
        brawl.top = brawl.transformBrawl.position.y;
        brawl.bottom = brawl.transformBrawl.position.y;
        brawl.tutorialPause = false;
        brawl.missCounter = 0;
        player.bar.SetActive(false);
        brawl.zone.SetActive(true);

        ClearEnemies(enemy.actor);

        // BrawlEnd calls Zoom with the first two arguments swapped to undo this change.
        scriptCamera.Zoom(3.6f, 2f, 0);

        // The boss panel is moved down to -217 for the brawl, and BrawlEnd puts it back at 130.
        if (boss.active)
            scriptUIPlay.rectBossTop.anchoredPosition = new Vector2(0, -217f);

        GameControl.control.brawlStats.gotHit = false;

        // The help box appears only in campaign arcade on levels 3 and 4 while
        // showBrawlerZoneHelpBox is set, with a dimmer pulse on level 4.
        if (PlayGlobal.gameMode == EnumGameMode.Campaign && PlayGlobal.subMode == EnumSubMode.Arcade && showBrawlerZoneHelpBox)
            if (level == 3 || level == 4)
            {
                scriptUIPlay.gameobjectBrawlerZoneHelpBox.SetActive(true);
                if (level == 3)
                    animatorBrawlerZoneHelpBox.Play("pulse", 0, 0f);
                else
                    animatorBrawlerZoneHelpBox.Play("pulse (dimmmer)", 0, 0f);
            }

        MomentBannerKill();

        gameobjectModTitle.SetActive(false);
        scriptUIPlay.rectKillCount.gameObject.SetActive(false);

        // The battle overlay is shown only for ordinary brawlers, not during a boss fight.
        if (!boss.active)
        {
            gameobjectBrawlerBattle.SetActive(true);
        }

    }

    /// <summary>
    /// Runs every frame and does nothing while no brawl is active. It moves the bar up after a
    /// ground hit or down toward the ground, spawns the next tap when there is room at the top,
    /// triggers the enemy attack when the lowest tap passes -0.94, and ends the brawl once the
    /// enemy is gone.
    /// </summary>
    private void BrawlMove()
    {
        if (brawl.active)
        {
            // After a ground hit the bar rises until its bottom reaches 1.54. It uses unscaled
            // time at speed 5 so it keeps moving during slow motion, but it uses scaled time at
            // speed 2 while a brawler pause follows a ground hit.
            if (brawl.moveBackUp)
            {
                if (brawl.bottom < 1.5400001f)
                {
                    if (slowTime.brawlerPause && brawl.hitGround)
                        brawl.movement = Vector3.up * Time.deltaTime * 2;
                    else
                        brawl.movement = Vector3.up * Time.unscaledDeltaTime * 5;

                    brawl.top += brawl.movement.y;
                    brawl.bottom += brawl.movement.y;
                    brawl.transformBrawl.transform.Translate(brawl.movement);
                }

                if (brawl.bottom >= 1.5400001f)
                {
                    // The overshoot is snapped back exactly: a bottom of 1.6 moves by -0.06. This
                    // also clears both flags so the descent can resume.
                    brawl.movement = new Vector3(0f, 1.5400001f - brawl.bottom, 0f);
                    brawl.top += brawl.movement.y;
                    brawl.bottom += brawl.movement.y;
                    brawl.transformBrawl.transform.Translate(brawl.movement);
                    brawl.moveBackUp = false;
                    brawl.hitGround = false;
                }
            }

            // The descent stops while the player is being hit, while the bar is rising, or while
            // controls are locked, for example by BrawlerAttack.
            if (player.action != EnumCharacterAction.GetHit && !brawl.moveBackUp && !lockControls)
            {
                // If the lowest tap sits more than 0.13 below scriptCamera.end, the bar is pulled
                // straight to 0.14 below it instead of scrolling.
                if (brawl.bottom > scriptCamera.end - 0.3f + 0.17f)
                    brawl.movement = new Vector3(0f, scriptCamera.end - 0.3f + 0.16f - brawl.bottom);
                else
                {
                    if (PlayGlobal.gameMode == EnumGameMode.Campaign && PlayGlobal.subMode == EnumSubMode.Arcade)
                    {
                        // The fall speed eases from 4 up to maxGameSpeedForBrawler. For example,
                        // with maxGameSpeed 12, speed 8 and a brawler max of 10: t = 0.5, 0.5^0.9
                        // ≈ 0.536, so the speed is about 7.2. Unscaled time keeps slow motion from
                        // slowing the bars, and factor is the adaptive value that BrawlEnd
                        // adjusts.
                        float speed = Mathf.Lerp(4f, GameControl.control.brawlStats.maxGameSpeedForBrawler, Mathf.Pow((Mathf.Clamp(FindSpeedNoHalt(), 4f, GameControl.control.brawlStats.maxGameSpeed) - 4f) / (GameControl.control.brawlStats.maxGameSpeed - 4f), 0.9f));
                        brawl.movement = Vector3.down * Time.unscaledDeltaTime * speed * GameControl.control.brawlStats.factor;
                    }
                    else
                    {
                        float speed = Mathf.Lerp(4f, GameControl.control.brawlStats.maxGameSpeedForBrawler, Mathf.Pow((Mathf.Clamp(FindSpeedNoHalt(), 4f, GameControl.control.brawlStats.maxGameSpeed) - 4f) / (GameControl.control.brawlStats.maxGameSpeed - 4f), 0.9f));

                        // Outside campaign arcade, nemesis combos use factor minus 0.02 and custom
                        // combos use customFactor instead of factor.
                        if (brawl.enemy.script.isNemesis)
                            brawl.movement = Vector3.down * Time.unscaledDeltaTime * speed * (GameControl.control.brawlStats.factor - 0.02f);
                        else if (GameControl.control.brawlStats.custom)
                            brawl.movement = Vector3.down * Time.unscaledDeltaTime * speed * GameControl.control.brawlStats.customFactor;
                        else
                            brawl.movement = Vector3.down * Time.unscaledDeltaTime * speed * GameControl.control.brawlStats.factor;
                    }
                        

                    // While fadeBars is positive, movement is blended toward zero using
                    // fadeBars/2: fadeBars 1 halves the speed, and 2 or more stops it because Lerp
                    // clamps its t.
                    if (brawl.fadeBars > 0)
                        brawl.movement = new Vector3(0f, Mathf.Lerp(brawl.movement.y, 0f, brawl.fadeBars / 2));

                    // Any pause stops the bars and keeps missForgiveBrawlerCooldown at 1, which
                    // stops BrawlRemoveTap from opening the miss-forgiveness window.
                    if (slowTime.brawlerPause || brawl.pauseBars > 0 || brawl.tutorialPause)
                    {
                        brawl.movement = Vector3.zero;
                        player.missForgiveBrawlerCooldown = 1f;
                    }
                }
                    

                // The frame's vertical movement is stored in PlayGlobal for code outside this
                // method.
                PlayGlobal.brawlerMovement = brawl.movement.y;
                brawl.top += brawl.movement.y;
                brawl.bottom += brawl.movement.y;
                brawl.transformBrawl.transform.Translate(brawl.movement);

                // bottom is taken from the lowest live tap's world y, replacing the translated
                // value. With no live taps it is set to 0.
                int lowestTapIndex = BrawlFindLowestTap();
                if (lowestTapIndex == -1)
                    brawl.bottom = 0;
                else
                    brawl.bottom = brawl.taps[lowestTapIndex].transform.position.y;

                // A tap is spawned at top whenever top has dropped below 3.6, at most one per
                // frame, until the whole combo has been placed. Each slot is 0.32 high.
                if (brawl.top < 3.6f && !brawl.tutorialPause && brawl.comboIndex < brawl.enemy.script.comboString.Count)
                {
                    if (brawl.enemy.script.comboString[brawl.comboIndex] == "o")
                        BrawlCreateTap("Tap B", brawl.top);
                    else if (brawl.enemy.script.comboString[brawl.comboIndex] == "x")
                        BrawlCreateTap("Tap X", brawl.top);

                    // gapIndexAddTap moves past this tap's slot, then the loop skips any run of
                    // gap slots and raises top by 0.32 for each. Trace with gaps F,T,T,F: the
                    // index goes to 1, skips 1 and 2, and stops at 3, adding 0.64.
                    brawl.comboIndex++;
                    brawl.top += 0.32f;
                    brawl.gapIndexAddTap++;
                    bool sameAs;
                    do
                    {
                        sameAs = true;
                        if (brawl.gapIndexAddTap < brawl.gaps.Count && brawl.gaps[brawl.gapIndexAddTap])
                        {
                            brawl.top += 0.32f;
                            brawl.gapIndexAddTap++;

                            if (brawl.gapIndexAddTap < brawl.gaps.Count && brawl.gaps[brawl.gapIndexAddTap])
                                sameAs = false;
                        }

                    } while (!sameAs);
                }
                
                // When the lowest tap falls below -0.94, the enemy attacks from its side, the bar
                // is sent back up and the zone flashes. The banner is red if the lowest tap is a
                // "Tap B" and blue otherwise. Slow time follows unless expert mode is on.
                if (brawl.bottom < -0.94000006f)
                {

                    brawl.hitGround = true;

                    if (brawl.enemy.actor.transform.position.x > player.actor.transform.position.x)
                        BrawlerAttack(brawl.enemy, EnumCharacterAction.MoveRight);
                    else
                        BrawlerAttack(brawl.enemy, EnumCharacterAction.MoveLeft);

                    player.enemyReaction = EnumEnemyReaction.BrawlAttack;

                    brawl.moveBackUp = true;
                    brawl.scriptBrawlZone.StartCoroutine("Flash");

                    lowestTapIndex = BrawlFindLowestTap();
                    if (lowestTapIndex > -1 && brawl.taps[BrawlFindLowestTap()].name == "Tap B")
                        CreateMomentBanner("banner/bar hit ground", -275f, Color.red, 2f);
                    else
                        CreateMomentBanner("banner/bar hit ground", -275f, Color.blue, 2f);

                    if (!GameControl.control.optionSettings.brawlerExpertMode)
                        SetSlowTime(0, 0.01f, 0, 1f);
                }
            }

            // This check runs every frame, even while the bars are paused or the controls are
            // locked. BrawlEnd's active guard makes repeat calls harmless.
            if (!brawl.enemy.actor.activeSelf || brawl.enemy.script.isDead)
                BrawlEnd();

            // Both timers count down on scaled time. pauseBars is clamped at 0 so its positive
            // checks stop cleanly.
            if (brawl.fadeBars > 0)
                brawl.fadeBars -= Time.deltaTime;

            if (brawl.pauseBars > 0)
            {
                brawl.pauseBars -= Time.deltaTime;
                if (brawl.pauseBars < 0)
                    brawl.pauseBars = 0;
            }
        }
    }

    /// <summary>
    /// Takes a free tap from the pooled objects and places it at height y. If no inactive tap with
    /// the right name is free, nothing appears, but the caller still advances comboIndex.
    /// </summary>
    private void BrawlCreateTap(string name, float y)
    {
        // comboIndex has not yet been incremented by the caller, so comboIndex + 1 == Count means
        // this is the last tap. In noSwapMode its side is forced from the enemy's zone: Right
        // gives "Tap B".
        if (brawl.enemy.script.noSwapMode && brawl.comboIndex + 1 == brawl.enemy.script.comboString.Count)
        {
            if (brawl.enemy.script.zone == EnumZone.Right)
                name = "Tap B";
            else
                name = "Tap X";
        }

        for (int i = 0; i < brawl.taps.Count; i++)
        {
            if (!brawl.taps[i].activeSelf && brawl.taps[i].name == name)
            {
                brawl.taps[i].SetActive(true);
                // The world y is set first, then the local x and z are zeroed while keeping the
                // local y, so the tap sits in the bar's column at that height.
                brawl.taps[i].transform.position = new Vector3(0, y, 0);
                brawl.taps[i].transform.localPosition = new Vector3(0, brawl.taps[i].transform.localPosition.y, 0);
                // The final tap shows a flame. Outside boss fights there is also a 1-in-5 chance
                // of a voice line.
                if (brawl.comboIndex + 1 == brawl.enemy.script.comboString.Count)
                {
                    brawl.taps[i].GetComponent<ScriptTap>().flame.SetActive(true);
                    if (!boss.active && Random.Range(0, 5) == 0)
                        AudioManager.audioManager.Play("voice2 last brawler bar");
                }

                break;
            }
        }
    }

    /// <summary>
    /// Retires the lowest live tap and updates the running height score and gap cursor. It needs at
    /// least one live tap, because an index of -1 would fail on the lookup.
    /// </summary>
    public void BrawlRemoveTap()
    {
        int lowestTapIndex = BrawlFindLowestTap();

        // The tap's height is mapped to 0–1: y -0.94 gives 0 and y 1.54 gives 1, since -0.94 +
        // 2.48 = 1.54. Lerp clamps values outside that range. The sum and count are kept so an
        // average can be taken.
        brawl.tapHeightTotal += Mathf.Lerp(0, 1, (brawl.taps[lowestTapIndex].transform.position.y + 0.94f) / 2.48f);
        brawl.tapCountTotal++;

        // Marking the tap as dying makes BrawlFindLowestTap skip it from now on, even though it
        // stays active.
        brawl.scriptTap[lowestTapIndex].dying = true;
        brawl.comboIndex--;
        // The removal cursor skips runs of gap slots with the same loop that BrawlMove uses for
        // gapIndexAddTap.
        brawl.gapIndexRemoveTap++;
        bool sameAs;
        do
        {
            sameAs = true;
            if (brawl.gapIndexRemoveTap < brawl.gaps.Count && brawl.gaps[brawl.gapIndexRemoveTap])
            {
                brawl.gapIndexRemoveTap++;

                if (brawl.gapIndexRemoveTap < brawl.gaps.Count && brawl.gaps[brawl.gapIndexRemoveTap])
                    sameAs = false;
            }

        } while (!sameAs);

        // On level 3 a marker is spawned beside the removed tap, to the right for "Tap B" and to
        // the left otherwise, and parented to the camera. Four removals in a row above y 1.55
        // reset the counter, set buttonMashTimer2 to 1 and show the look-at-bars hint. Any lower
        // removal resets the streak.
        if (level == 3)
        {
            GameObject mistake;
            if (brawl.scriptTap[lowestTapIndex].name == "Tap B")
                mistake = Instantiate(prefabGood, brawl.scriptTap[lowestTapIndex].transform.position + new Vector3(0.5f, 0f, 0f), Quaternion.identity);
            else
                mistake = Instantiate(prefabGood, brawl.scriptTap[lowestTapIndex].transform.position + new Vector3(-0.5f, 0f, 0f), Quaternion.identity);

            mistake.transform.parent = MainCamera.transform;

            if (brawl.scriptTap[lowestTapIndex].transform.position.y > 1.55f)
            {
                highTapCounter++;
                if (highTapCounter == 4)
                {
                    highTapCounter = 0;
                    buttonMashTimer2 = 1f;
                    scriptUIPlay.gameobjectLookAtBars.SetActive(true);
                    scriptUIPlay.gameobjectDoNotButtonMash.SetActive(false);
                }
            }
            else
                highTapCounter = 0;
        }

        // Outside expert mode, a 0.25 forgiveness timer opens, but only after the pause-set
        // cooldown has run out.
        if (!GameControl.control.optionSettings.brawlerExpertMode && player.missForgiveBrawlerCooldown <= 0)
            player.missForgiveBrawlerTimer = 0.25f;

        // Clearing moveBackUp lets the descent in BrawlMove resume on the next frame even if the
        // bar has not reached 1.54.
        brawl.moveBackUp = false;
    }

    /// <summary>
    /// Returns the index of the active, non-dying tap with the smallest local y, or -1 if there is
    /// none. On a tie the earlier index wins because the comparison is strict.
    /// </summary>
    public int BrawlFindLowestTap()
    {
        int lowestTapIndex = -1;
        float lowest = float.MaxValue;
        for (int i = 0; i < brawl.taps.Count; i++)
            if (brawl.taps[i].activeSelf && !brawl.scriptTap[i].dying)
                if (brawl.taps[i].transform.localPosition.y < lowest)
                {
                    lowest = brawl.taps[i].transform.localPosition.y;
                    lowestTapIndex = i;
                }

        return lowestTapIndex;
    }

    /// <summary>
    /// Sets lockControls, which stops the bar descent in BrawlMove, and starts matching
    /// BrawlerAttack curves on the player and the enemy, both anchored to the player's x. A tear
    /// impact follows the enemy's attack.
    /// </summary>
    private void BrawlerAttack(EnemyList enemy, EnumCharacterAction action)
    {
        lockControls = true;
        player.enemyReaction = EnumEnemyReaction.BrawlAttack;

        SetCurve(EnumCharacterAction.BrawlerAttack, player.actor.transform.position.x);
        enemy.script.SetCurve(EnumCharacterAction.BrawlerAttack, player.actor.transform.position.x);
        enemy.script.AttackSetup();

        CreateImpact(EnumImpactName.Tear, EnumImpactAction.FollowEnemyAttackNEEDENEMYSCRIPT, enemy.script, 360, Vector2.zero);
    }

    /// <summary>
    /// The active guard makes this safe to call from BrawlMove on every frame after the enemy dies,
    /// since only the first call runs. It hides all taps, restores the UI and camera, and, for
    /// generated combos or campaign arcade outside show-off games, moves the difficulty factor up
    /// or down.
    /// </summary>
    public void BrawlEnd()
    {
        if (brawl.active)
        {
            brawl.active = false;
            brawl.textLeft.enabled = false;
            brawl.textRight.enabled = false;
            // postBrawlTimer is started at 0.25.
            brawl.postBrawlTimer = 0.25f;
            for (int i = 0; i < brawl.taps.Count; i++)
                brawl.taps[i].SetActive(false);

            if (!boss.active)
                EndClear();

            RemoveMomentBanner();
            player.bar.SetActive(true);
            brawl.zone.SetActive(false);

            // The zoom is only undone if no other zoom has been triggered.
            if (!scriptCamera.zoomTriggered)
                scriptCamera.Zoom(2f, 3.6f, 0);

            if (boss.active)
                scriptUIPlay.rectBossTop.anchoredPosition = new Vector2(0, 130f);

            LightUpEnemies(true, true);

            CreateImpact(EnumImpactName.Hit, EnumImpactAction.WorldPosition, null, 360f, brawl.enemy.script.transformBodyUpper.position);

            scriptUIPlay.gameobjectLookAtBars.SetActive(false);
            scriptUIPlay.gameobjectDoNotButtonMash.SetActive(false);
            scriptUIPlay.gameobjectBrawlerZoneHelpBox.SetActive(false);

            if (!PlayGlobal.showOffGame)
                scriptUIPlay.rectKillCount.gameObject.SetActive(true);

            if (!GameControl.control.brawlStats.custom || (PlayGlobal.gameMode == EnumGameMode.Campaign && PlayGlobal.subMode == EnumSubMode.Arcade))
            {
                if (!PlayGlobal.showOffGame)
                {
                    if (!GameControl.control.brawlStats.gotHit)
                    {
                        float speed = FindSpeedNoHalt();
                        // A clean brawl only counts if the combo was long enough for the speed: at
                        // least 1 tap below 6, 2 taps at 6–7, 3 at 7–8, 4 from 8 to 12, and 5 at
                        // 12 or above. Below speed 4 it never counts.
                        if ((speed >= 4f && speed < 5f && brawl.tapCount >= 1) ||
                            (speed >= 5f && speed < 6f && brawl.tapCount >= 1) ||
                            (speed >= 6f && speed < 7f && brawl.tapCount >= 2) ||
                            (speed >= 7f && speed < 8f && brawl.tapCount >= 3) ||
                            (speed >= 8f && speed < 9f && brawl.tapCount >= 4) ||
                            (speed >= 9f && speed < 10f && brawl.tapCount >= 4) ||
                            (speed >= 10f && speed < 11f && brawl.tapCount >= 4) ||
                            (speed >= 11f && speed < 12f && brawl.tapCount >= 4) ||
                            (speed >= 12f && brawl.tapCount >= 5))
                        {
                            bool doNotApplyIncrease = false;

                            // indexBar is the factor's step above minFactor. For example,
                            // minFactor 0.5, amount 0.05 and factor 0.65 give step 3.
                            int indexBar = (int)((GameControl.control.brawlStats.factor - GameControl.control.brawlStats.minFactor) / GameControl.control.brawlStats.amount);
                            // Past failures at this step must be worked off by successes, and so
                            // must tryCounter, before the factor rises. Trace: a failure at step 3
                            // sets failed[3] and tryCounter to 1 and drops to step 2. The next
                            // success only clears tryCounter, the one after rises to step 3,
                            // success there uses up failed[3], and the next rises to step 4.
                            if (GameControl.control.brawlStats.failed[indexBar] > 0)
                            {
                                doNotApplyIncrease = true;
                                GameControl.control.brawlStats.failed[indexBar]--;

                                if (GameControl.control.brawlStats.failed[indexBar] < 0)
                                    GameControl.control.brawlStats.failed[indexBar] = 0;
                            }
                            if (GameControl.control.brawlStats.tryCounter > 0)
                                GameControl.control.brawlStats.tryCounter--;
                            else if (!doNotApplyIncrease)
                            {
                                GameControl.control.brawlStats.factor += GameControl.control.brawlStats.amount;
                                // The factor never rises above maxFactor.
                                if (GameControl.control.brawlStats.factor > GameControl.control.brawlStats.maxFactor)
                                    GameControl.control.brawlStats.factor = GameControl.control.brawlStats.maxFactor;
                            }
                        }
                    }
                    else
                    {
                        // A hit records a failure at the current step, sets tryCounter to the
                        // total failures at that step, and lowers the factor by one step, never
                        // below minFactor.
                        int indexBar = (int)((GameControl.control.brawlStats.factor - GameControl.control.brawlStats.minFactor) / GameControl.control.brawlStats.amount);
                        GameControl.control.brawlStats.failed[indexBar]++;
                        GameControl.control.brawlStats.tryCounter = GameControl.control.brawlStats.failed[indexBar];

                        GameControl.control.brawlStats.factor -= GameControl.control.brawlStats.amount;
                        if (GameControl.control.brawlStats.factor < GameControl.control.brawlStats.minFactor)
                            GameControl.control.brawlStats.factor = GameControl.control.brawlStats.minFactor;
                    }
                }
                
            }

            gameobjectNemesis.SetActive(false);
        }
    }


    // Boss Brawl
    private void BossStart(EnemyList enemy)
    {
        // Starts a boss fight. comboModeCount is a random value from bossMinComboNumber to
        // bossMaxComboNumber inclusive, plus 1. lifeMax is taken from the boss's current life, so
        // the health slider and its yellow trail both start full.
        boss.active = true;
        boss.enemy = enemy;

        boss.comboModeCount = Random.Range(boss.enemy.script.bossMinComboNumber, boss.enemy.script.bossMaxComboNumber + 1) + 1;
        boss.lifeMax = enemy.script.bossLife;
        boss.enemy.script.bossEngaged = true;

        ClearEnemies(enemy.actor, 7.5f);

        CreateMomentBanner("banner/boss", 200f, Color.green, 2f, false, true);

        scriptUIPlay.sliderBoss.gameObject.SetActive(true);
        locAutoAttack.SetTerm("boss life");
        scriptUIPlay.rectKillCount.gameObject.SetActive(false);

        scriptUIPlay.sliderBoss.value = (float)enemy.script.bossLife / (float)boss.lifeMax;
        scriptUIPlay.yellowTarget = scriptUIPlay.sliderBoss.value;
        scriptUIPlay.imageBossYellow.enabled = true;
        scriptUIPlay.imageBossYellow.fillAmount = 1;

        // The boss panel is set to the same 130 that BrawlEnd restores after a boss brawl.
        scriptUIPlay.rectBossTop.anchoredPosition = new Vector2(0, 130f);

        AudioManager.audioManager.Play("boss fight");
    }
}
