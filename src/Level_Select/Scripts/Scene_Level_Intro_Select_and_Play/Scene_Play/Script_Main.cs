using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
    /// <summary>
    /// Runs the end-of-round award steps in a fixed order: score stars, wait for the star timer,
    /// wait for the star animation, play a voice clip, give any prize, slide the panel off, save,
    /// then allow return. okToReturn is set only at the very end, so ButtonReturn ignores presses
    /// until the save has been made.
    /// </summary>
    private IEnumerator AwardSequence()
    {
        // stars
        RoundOverStars();

        // wait for star timer
        do
        {
            // starTimer is set by RoundOverStars just above. For zero stars it stays 0, so this
            // do-while still runs for one frame before exiting.
            PlayGlobal.starTimer -= Time.deltaTime;

            yield return null;
        }
        while (PlayGlobal.starTimer >= 0.0f);

        // bailout timer? > 1 failed but could not exit round
        float bailout = 1.7f;

        // play star anim
        do
        {
            // The bailout ends the wait after 1.7 seconds even if animator layer 1 never reaches
            // normalizedTime 1.
            bailout -= Time.deltaTime;

            yield return null;
        }
        while (scriptUIPlay.animatorRoundOverPanel.GetCurrentAnimatorStateInfo(1).normalizedTime < 1.0f && bailout > 0.0f);

        // play star voice clips
        if (roundOverStars >= 1 && roundOverStars <= 3)   // stars 1 to 3
        {
            // The int overload of Random.Range excludes its upper bound, so this returns 0 or 1
            // with even odds.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                AudioManager.audioManager.Play("voice 50");     // getting better   
            }
            else
            {
                AudioManager.audioManager.Play("voice 51");     // keep practicing  
            }
        }

        if (roundOverStars == 4)        // stars 4
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                AudioManager.audioManager.Play("voice 52");     // a copper     
            }
            else
            {
                AudioManager.audioManager.Play("voice 53");     // could have sworn
            }
        }

        if (roundOverStars == 5)        // stars 5
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                AudioManager.audioManager.Play("voice 54");     // luck or skill
            }
            else
            {
                AudioManager.audioManager.Play("voice 55");     // that was poetry
            }
        }

        // prize
        if (PlayerSave.prizeGiven[level] == false)
        {
            // Level data is stored in groups of 50: level 632 reads group 12, entry 32. A trophy
            // value of -1 means no trophy. This test matches the three branches of GivePrize, and
            // prizeGiven stops the same level from paying out twice.
            if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].trophy > -1 || GameControl.control.levelDataGroup[level / 50].levelData[level % 50].skillPoint == true || GameControl.control.levelDataGroup[level / 50].levelData[level % 50].revengeToken == true)
            {
                // give prize and exit
                GivePrize();

                // wait for prize animation to end
                do
                {
                    yield return null;

                }
                while (scriptUIPlay.animatorRoundOverPanel.GetCurrentAnimatorStateInfo(2).normalizedTime < 1.0f);
            }
        }

        // leave - slide round over panel down
        float timer = 0.25f;
        // The panel slides 245 units down over 0.25 seconds using t^4. Halfway through, t = 0.5
        // gives 0.0625, so the panel sits at about -15.3. Most of the travel happens near the end.
        do
        {
            timer -= Time.deltaTime;

            // timer zero!
            if (timer < 0.0f)
            {
                // Clamping the timer makes the last frame use t = 1 exactly, so the panel always
                // ends at -245.
                timer = 0.0f;
            }

            // lerp - 4 to make it gentler on the start then ramp up on the end, like an ease
            scriptUIPlay.rectRoundOverLose.anchoredPosition = new Vector2(0.0f, Mathf.Lerp(0.0f, -245.0f, Mathf.Pow(1.0f - timer / 0.25f, 4)));     // 245 to clear the bottom of the screen 300 dev height

            yield return null;
            
        }
        while (timer > 0.0f);

        // save progress
        GameControl.control.Save();

        // OK to exit round
        okToReturn = true;
    }

    /// <summary>
    /// Converts player.misses into 0 to 5 stars using these bands: 0-4 gives 5, 5-7 gives 4, 8-11
    /// gives 3, 12-16 gives 2, 17-21 gives 1, and 22 or more gives 0. Each band plays its star
    /// animation on layer 1 and sets the wait time. Saved star records are only ever raised, except
    /// the tutorial record on zero stars. A negative misses value matches no band, so
    /// roundOverStars stays 0 and no star animation plays.
    /// </summary>
    private void RoundOverStars()
    {
        // ZERO STARS
        roundOverStars = 0;
        if (player.misses >= 22)                                                                                // 0 = 0%   /    22 = 98 - 100%
        {
            roundOverStars = 0;
            scriptUIPlay.animatorRoundOverPanel.Play("star 0", 1, 0.0f);

            // Levels 632 and 633 still get a star count and animation, but none of the saved star
            // records are touched.
            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    // Unlike the other bands, zero stars in the tutorial overwrites the saved
                    // tutorial stars with 0, even if a better result was saved before.
                    PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 0;
                    PlayGlobal.animateStars = false;
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    if (PlayerSave.mapNumber == 9)
                    {
                        // Only values below 1 are written, so an existing star record is kept.
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 1)                                 // no change if < 1
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 0;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 1)            // no change if < 1
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 0;
                        }
                    }
                }

                // A value of -1 matches no voice clip and no achievement counter. On levels 1 and
                // 2, a zero-star round therefore plays no voice and counts toward nothing.
                if (level == 1 || level == 2)                                                                   // the first 2 levels do not get stars
                {
                    roundOverStars = -1;
                }
            }
        }

        // ONE STAR
        PlayGlobal.starTimer = 0.0f;
        // starTimer was reset to 0 just above. Each band then adds 20/60 seconds per star over a
        // 17/60 base: one star waits about 0.28 seconds and five stars about 1.62 seconds.
        if (player.misses >= 17 && player.misses <= 21)                                                         // 17 = 77% - 97%     /     21 = 95%  - 98%
        {
            roundOverStars = 1;
            PlayGlobal.starTimer = 17.0f / 60.0f;
            scriptUIPlay.animatorRoundOverPanel.Play("star 1", 1, 0.0f);

            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    // A saved count is raised only when this round beats it. Otherwise
                    // animateStars is cleared so the star display does not animate.
                    if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] < 1)
                    {
                        PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 1;
                    }
                    else
                    {
                        PlayGlobal.animateStars = false;                                                        // will not increase star count, will not animate stars
                    }
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    // Map 9 keeps its stars in plinkoStars, indexed by plinkoLevel, instead of in
                    // mapLevelStars.
                    if (PlayerSave.mapNumber == 9)
                    {
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 1)
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 1;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 1)
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 1;
                        }
                    }
                }
            }
        }

        // TWO STARS
        if (player.misses >= 12 && player.misses <= 16)                                                         // 12 =  61% - 76%    /     16 = 74% - 95%
        {
            roundOverStars = 2;
            PlayGlobal.starTimer = 37.0f / 60.0f;
            scriptUIPlay.animatorRoundOverPanel.Play("star 2", 1, 0.0f);

            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] < 2)
                    {
                        PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 2;
                    }
                    else
                    {
                        PlayGlobal.animateStars = false;                                                        // will not increase star count, will not animate stars
                    }
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    if (PlayerSave.mapNumber == 9)
                    {
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 2)
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 2;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 2)
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 2;
                        }
                    }
                }
            }
        }

        // THREE STARS
        if (player.misses >= 8 && player.misses <= 11)                                                          // 8 =  40% -  60%    /     12 = 56% - 73%
        {
            roundOverStars = 3;
            PlayGlobal.starTimer = 57.0f / 60.0f;
            scriptUIPlay.animatorRoundOverPanel.Play("star 3", 1, 0.0f);

            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] < 3)
                    {
                        PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 3;
                    }
                    else
                    {
                        PlayGlobal.animateStars = false;                                                        // will not increase star count, will not animate stars
                    }
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    if (PlayerSave.mapNumber == 9)
                    {
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 3)
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 3;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 3)
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 3;
                        }
                    }
                }
            }
        }

        // FOUR STARS
        if (player.misses >= 5 && player.misses <= 7)                                                           // 5 = 10 - 37%       /     7 = 20% - 52%
        {
            roundOverStars = 4;
            PlayGlobal.starTimer = 77.0f / 60.0f;
            scriptUIPlay.animatorRoundOverPanel.Play("star 4", 1, 0.0f);

            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] < 4)
                    {
                        PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 4;
                    }
                    else
                    {
                        PlayGlobal.animateStars = false;                                                        // will not increase star count, will not animate stars
                    }
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    if (PlayerSave.mapNumber == 9)
                    {
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 4)
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 4;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 4)
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 4;
                        }
                    }
                }
            }
        }

        // FIVE STARS
        if (player.misses >= 0 && player.misses <= 4)                                                           // 0 = 0%   /    4 = 8% - 16%
        {
            roundOverStars = 5;
            PlayGlobal.starTimer = 97.0f / 60.0f;
            scriptUIPlay.animatorRoundOverPanel.Play("star 5", 1, 0.0f);

            if (level != 632 && level != 633)                                                                   // skip brawler 1 and 2 so player doesn't lose first 2 brawler tutorials
            {
                if (oldSubMode == EnumSubMode.Tutorial)
                {
                    if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] < 5)
                    {
                        PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] = 5;
                    }
                    else
                    {
                        PlayGlobal.animateStars = false;                                                        // will not increase star count, will not animate stars
                    }
                }

                if (oldSubMode == EnumSubMode.Map)
                {
                    if (PlayerSave.mapNumber == 9)
                    {
                        if (PlayerSave.plinkoStars[PlayerSave.plinkoLevel] < 5)
                        {
                            PlayerSave.plinkoStars[PlayerSave.plinkoLevel] = 5;
                        }
                    }
                    else
                    {
                        if (PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] < 5)
                        {
                            PlayerSave.mapLevelStars[PlayerSave.mapNumber, PlayerSave.mapLevel] = 5;
                        }
                    }
                }
            }
        }

        // 3 STAR achievement     |   "3 Star Rounds = 8"
        if (roundOverStars == 3)
        {
            PlayerSave.a_3StarRounds += 1;
        }

        // 4 STAR achievement     |   "4 Star Rounds = 10"
        if (roundOverStars == 4)
        {
            // The counters are cumulative. A four-star round also counts as a three-star round,
            // and a five-star round counts toward all three counters.
            PlayerSave.a_3StarRounds += 1;
            PlayerSave.a_4StarRounds += 1;
        }

        // 5 STAR achievement     |   "5 Star Rounds = 12"
        if (roundOverStars == 5)
        {
            PlayerSave.a_3StarRounds += 1;
            PlayerSave.a_4StarRounds += 1;
            PlayerSave.a_5StarRounds += 1;
        }

        // achievements
        GameControl.control.SetAchievements(EnumAchievementType.GetStars);
    }

    /// <summary>
    /// Gives at most one prize, in priority order: trophy, then skill point, then revenge token. It
    /// always sets prizeGiven and starts the "prize" animation on layer 2, which AwardSequence
    /// waits on. The trophy index is used for the locked flag, the sprite and the stats name, so it
    /// must be valid in all three arrays.
    /// </summary>
    private void GivePrize()
    {
        // trophy won
        if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].trophy > -1)
        {
            // unlock trophy
            PlayerSave.trophyLocked[GameControl.control.levelDataGroup[level / 50].levelData[level % 50].trophy] = false;

            // achievements
            GameControl.control.SetAchievements(EnumAchievementType.UnlockTrophy);                                              // "Collect 12 trophies = 12"  
                                                                                                                                // "Collect 36 trophies = 31"
                                                                                                                                // "Collect 53 trophies = 34"
                                                                                                                                // "Collect all trophies = 44"
            // show trophy picture
            scriptUIPlay.imagePrize.sprite = GameControl.control.trophy[GameControl.control.levelDataGroup[level / 50].levelData[level % 50].trophy];
            // The image is resized to the new sprite's own pixel size, because the prize sprites
            // differ in size.
            scriptUIPlay.imagePrize.SetNativeSize();

            // trophy name description
            scriptUIPlay.locPrizeDescription.SetTerm("trophy/" + GameControl.control.trophyStats[GameControl.control.levelDataGroup[level / 50].levelData[level % 50].trophy].name);

            // voice sample random you won a new trophy
            AudioManager.audioManager.Play("voice 81");           // you won a new trophy
        }

        // skill point won
        else if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].skillPoint == true)
        {
            PlayerSave.skillUnusedStars++;

            // achievements
            GameControl.control.SetAchievements(EnumAchievementType.SkillPoint);                                                // "Collect 24 skill points = 13"  

            // show skill point picture
            scriptUIPlay.imagePrize.sprite = spriteSkillPoint;
            scriptUIPlay.imagePrize.SetNativeSize();

            // skill point name description
            scriptUIPlay.locPrizeDescription.SetTerm("1 skill point awarded");

            // turn on skill point button
            scriptUIPlay.gameobjectButtonSkills.SetActive(true);

            // if level 16
            if (level == 16)
            {
                // Level 16 also opens the skills tutorial overlay. Its main animation plays on
                // layer 0 and the arrow pulse on layer 2.
                scriptUIPlay.gameobjectTutorial.SetActive(true);
                scriptUIPlay.animatorTutorial.Play("tutorial skills", 0, 0.0f);
                scriptUIPlay.animatorTutorial.Play("arrow pulse", 2, 0.0f);
            }

            // voice sample you won a new skill point
            AudioManager.audioManager.Play("voice 79");           // you won a new skill point
        }

        // revenge token won
        else if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].revengeToken == true)
        {
            PlayerSave.revengeTokens++;

            // achievements
            GameControl.control.SetAchievements(EnumAchievementType.RevengeToken);                                              // "Collect 12 revenge tokens = 15"  

            // show revenge token picture
            scriptUIPlay.imagePrize.sprite = spriteRevengeToken;
            scriptUIPlay.imagePrize.SetNativeSize();

            // revenge token name description
            scriptUIPlay.locPrizeDescription.SetTerm("1 revenge token awarded");

            // voice sample you won a new revenge token
            AudioManager.audioManager.Play("voice 80");         // you won a new revenge token

            // tutorial secrets - revenge token active
            if (PlayerSave.firstRevengeTokenCollected == false)
            {
                // The flag is saved in PlayerSave, so this extra voice clip plays only for the
                // first revenge token collected.
                PlayerSave.firstRevengeTokenCollected = true;
                AudioManager.audioManager.Play("voice 66");     // type that on scratch
            }
        }

        // prize collected
        PlayerSave.prizeGiven[level] = true;

        // animation
        scriptUIPlay.animatorRoundOverPanel.Play("prize", 2, 0.0f);

        // sound
        AudioManager.audioManager.Play("god (heal)");
    }

    /// <summary>
    /// Counts down the rounds left in a multi-round series. Only a value of exactly 1 on entry ends
    /// the series and runs the normal RoundOver. Any other value reloads the play state for another
    /// round.
    /// </summary>
    public void NextRound()
    {
        PlayGlobal.multiRound--;

        if (PlayGlobal.multiRound == 0)                                // end of mutli-round
        {
            // close multi round UI panel
            scriptUIPlay.gameobjectMultiRoundPanel.SetActive(false);

            // do normal round over
            StartCoroutine("RoundOver", false);
        }
        else
        {
            // play again       
            GameControl.control.StartCoroutine("GotoState", "play");
        }
    }

    private void ManualSpeedUp()
    {
        // y decides whether any banner may show. It is set from the speed before this call changes
        // it.
        bool y = true;
        float lerpUp = 0.0f, lerpDown = 0.0f;
        float percent;

        // only change if not a roguelike or different from player life
        if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].multiRound == 0 && roundMod == EnumRoundMod.None)               // not a round within a round
        {
            // manual speed is in 10% multiples, and includes 2 separate lerps (below 100%, above 100%). This is to make it easier for the player to go to 120%,
            // going to 99% would be very difficult to do because of the small increments. This means going down to 80% is a 20% difference, while 
            // going up to 120% is a 30% difference.
            // manual speed can be mixed (50% above 100%, and 70% below 100%), which means each enemy move would vary between a -0.08 or +0.04 - the math for this split is very clever.
            // This whole idea ensures that each level is winnable no matter what combination the player chooses.

            percent = player.lifeSlider.value;   // this returns a float

            // PLAYER LIFE 0 = 100%, 1 = 50%
            if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].playerLife == 0)        // one predetermined hit
            {
                // BELOW 100% 
                if (percent == 1.0f)      // 10%  : 10% slower than level changes 
                {
                    // The lerp factor maps FindSpeedNoHalt, clamped to 4 to 9, onto 0 to 1. A
                    // speed of 6.5 gives 0.5, so slider 1 here yields Mathf.Lerp(-0.12, -0.08,
                    // 0.5) = -0.10. Speeds at or below 4 use the first bound, and speeds at or
                    // above 9 use the second.
                    lerpDown = Mathf.Lerp(-0.12f, -0.08f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 2.0f)      // 20%  : 8% slower than level changes 
                {
                    lerpDown = Mathf.Lerp(-0.10f, -0.06f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 3.0f)      // 30%  : 6% slower than level changes 
                {
                    lerpDown = Mathf.Lerp(-0.08f, -0.04f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 4.0f)      // 40%  : 4% slower than level changes 
                {
                    lerpDown = Mathf.Lerp(-0.06f, -0.02f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 5.0f)      // 50%  : 2% slower than level changes 
                {
                    lerpDown = Mathf.Lerp(-0.04f, -0.01f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }

                // ABOVE 100% - STARTING VALUE WILL BE 70%
                if (percent == 7.0f)      // 70%  : 7% faster than level changes 
                {
                    // Above-100% steps shrink sharply as the level gets faster. At slider 10, a
                    // speed of 4 adds +0.30 but a speed of 9 adds only +0.015.
                    lerpUp = Mathf.Lerp(0.05f, 0.002f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 8.0f)      // 80%  : 11% faster than level changes 
                {
                    lerpUp = Mathf.Lerp(0.11f, 0.008f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 9.0f)      // 90%  : 20% faster than level changes 
                {
                    lerpUp = Mathf.Lerp(0.20f, 0.010f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
                if (percent == 10.0f)     // 100% : 30% faster than level changes 
                {
                    lerpUp = Mathf.Lerp(0.30f, 0.015f, (Mathf.Clamp(FindSpeedNoHalt(), 4.0f, 9.0f) - 4.0f) / 5.0f);
                }
            }

            // PLAYER LIFE 2 = 5
            if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].playerLife == EnumPlayerLife.Five)
            {
                // With five lives the steps are fixed and do not depend on level speed. Slider
                // values 3 and 6 to 10 leave both lerps at zero, as does slider 6 with one life.
                // Any non-whole slider value also matches nothing.
                if (percent == 1.0f)
                {
                    lerpDown = -0.06f;
                }
                if (percent == 2.0f)
                {
                    lerpDown = -0.02f;
                }
                if (percent == 4.0f)
                {
                    lerpUp = 0.02f;
                }
                if (percent == 5.0f)
                {
                    lerpUp = 0.06f;
                }
            }
        }

        // enemy slows more near level end on level 1 - stops player rushing through
        if (level == 1)                                     // start with 3 hearts gives maximum amount of protection on first level
        {
            // This bonus sits outside the multi-round and roundMod check, so it applies on level 1
            // even when the block above was skipped. It keys on PlayGlobal.misses, not
            // player.misses. Six or more misses adds nothing.
            if (PlayGlobal.misses == 0)             // 4 hearts
            {
                lerpUp += 0.90f;                    // slow more - was 0.55f
            }
            if (PlayGlobal.misses == 1)             // 3 hearts
            {
                lerpUp += 0.70f;                    // slow more - was 0.40f
            }
            if (PlayGlobal.misses == 2)             // 2 hearts
            {
                lerpUp += 0.55f;                    // slow more - was 0.25f
            }
            if (PlayGlobal.misses == 3)             // 1 heart - default enemy speed
            {
                lerpUp += 0.40f;                    // normal speed
            }
            if (PlayGlobal.misses == 4)             // 0 hearts - gets faster - last life
            {
                lerpUp += 0.25f;                    // speed up
            }
            if (PlayGlobal.misses == 5)
            {
                lerpUp += 0.10f;                    // slow more
            }
        }

        // no banner if speed was already at a limit
        if (PlayerSave.manualSpeed == 1.0f || PlayerSave.manualSpeed == 3.0f)
            y = false;

        // add or subtract percentage from (manual speed - it's just a multiplier)
        PlayerSave.manualSpeed += lerpUp + lerpDown;

        // recalculate speed                    !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!
        GameControl.control.TestManualSpeed();

        // bounds check speed
        if (PlayerSave.manualSpeed > 3.0f)
            PlayerSave.manualSpeed = 3.0f;
        // TestManualSpeed has already run by this point on the unclamped value. The clamp to the
        // 1.0 to 3.0 range only takes effect after that call.
        if (PlayerSave.manualSpeed < 1.0f)
            PlayerSave.manualSpeed = 1.0f;

        // show percent value on option panel
        scriptUIPlay.textManualSpeedPercent.text = "" + System.Math.Round(PlayerSave.manualSpeed, 2);

        // slider goes from 0.0f to 1.0f
        scriptUIPlay.sliderManualSpeed.value = (PlayerSave.manualSpeed - 1.0f) / 2;

        // y was cleared before the change if manualSpeed already sat at 1.0 or 3.0, so a round
        // that starts at a limit never shows a banner, whatever the sum is.
        if (lerpUp + lerpDown != 0.0f && y == true)     // only if speed changed or re-tested
        {
            // levels where bob cannot cheat - alert player that jitter has been lowered
            if ((lerpUp + lerpDown) < 0.0f)                                                                // speed down
            {
                // The banner shows half the speed change as a whole percent, truncated toward
                // zero. A change of -0.10 shows " 5%". Any change smaller than 0.02 either way
                // truncates to 0, so no banner appears even though the speed did change.
                if (Mathf.Abs((int)(((lerpUp + lerpDown) / 2.0f) * 100)) >= 1)
                    CreateMomentBanner("banner/speed lowered", 200, Color.red, 2.0f, false, false, 1.0f, "", " " + Mathf.Abs((int)(((lerpUp + lerpDown) / 2.0f) * 100)) + "%");
            }
            else
            {
                // max speed !!!
                if (PlayerSave.manualSpeed == 3.0f)
                    CreateMomentBanner("banner/max speed", 200, Color.green, 2.0f, false, false, 1.0f, "", "");
                else        // speed increase
                {
                    if (Mathf.Abs((int)(((lerpUp + lerpDown) / 2.0f) * 100)) >= 1)
                        CreateMomentBanner("banner/speed raised", 200, Color.green, 2.0f, false, false, 1.0f, "", " " + Mathf.Abs((int)(((lerpUp + lerpDown) / 2.0f) * 100)) + "%");
                }
            }
        }
    }

    /// <summary>
    /// Lowers manual speed by one fixed step, and only while it is above the 1.0 floor. With one
    /// life the step is 0.2, and with five lives it is 0.1. The banner text follows the same
    /// halving as ManualSpeedUp: 0.2 shows 10%.
    /// </summary>
    private void ManualSpeedDown()
    {
        // new 10% = 100% / 90 / 80% / 70 / 60 / 50 

        // difference between steps is 10% / 50% is faster 
        // difference between player life 0 and player life 2 = minimium 10

        // ready to go
        if (PlayerSave.manualSpeed > 1.0f)
        {
            // player life 0
            if (GameControl.control.levelDataGroup[level / 50].levelData[level % 50].playerLife == 0)
            {
                PlayerSave.manualSpeed -= 0.2f;          // 10% down (0.2f)          
                CreateMomentBanner("banner/speed lowered", 200, Color.red, 2.0f, false, false, 1.0f, "", " 10%");
            }
            // player life 2
            else
            {
                PlayerSave.manualSpeed -= 0.1f;          // 5% down (0.1f)
                CreateMomentBanner("banner/speed lowered", 200, Color.red, 2.0f, false, false, 1.0f, "", " 5%");
            }

            // bounds check 
            if (PlayerSave.manualSpeed < 1.0f)
                PlayerSave.manualSpeed = 1.0f;

            // show percent value on option panel
            scriptUIPlay.textManualSpeedPercent.text = "" + System.Math.Round(PlayerSave.manualSpeed, 2);

            // slider
            scriptUIPlay.sliderManualSpeed.value = (PlayerSave.manualSpeed - 1.0f) / 2;
        }
    }

    public void PlayRevenge()
    {
        if (PlayGlobal.revenge == true)
        {
            // over the top
            gameobjectRevenge.SetActive(true);
        }
    }

    private void SayPerfect()
    {
        AudioManager.audioManager.Play("voice3 10");        // that was perfect as you always are
    }

    /// <summary>
    /// Does nothing until okToReturn is set. Targets are checked in priority order: video scene,
    /// the revenge warning panel, the title screen for levels 632 and 633, then the mode-specific
    /// screens. On any scene change, music volume is reapplied from sliderMusic as value^0.25
    /// mapped onto -80 to -3 dB. For example, 0.0625 becomes 0.5, which gives -41.5 dB.
    /// </summary>
    public void ButtonReturn()
    {
        if (okToReturn == true)
        {
            // stop coroutine - stops all error messages hopefully
            GameControl.control.StopAllTutorialCoroutines();

            // cartridge puzzle
            if (PlayGlobal.video != EnumVideo.None)       // return to video scene
                GameControl.control.StartCoroutine("GotoState", "video");

            // revenge token
            else if (PlayGlobal.revenge == true)
            {
                // This only opens a panel, and the scene is not left. The sound stops and the
                // click below still run.
                GameControl.control.CreateTextPanel(new System.Collections.Generic.List<string> { "text panel/you have a revenge token active", "text panel/if you exit revenge will be deactivated", "text panel/the token will be returned to you" }, "revenge active", 0.0f, "stay", "exit", true, true, false);
            }
        
            else
            {
                // goto level select screen - check if we came from tutorial or storymode
                if (level == 632 || level == 633)                                                            // vanity levels
                {
                    PlayGlobal.titleScreenMode = EnumTitleScreenMode.Title;
                    GameControl.control.StartCoroutine("GotoState", "title");
                }
                else if (PlayGlobal.gameMode == EnumGameMode.Survival)
                    GameControl.control.StartCoroutine("GotoState", "survival");
                else if (PlayGlobal.subMode == EnumSubMode.Tutorial)
                    GameControl.control.StartCoroutine("GotoState", "tutorial");
                else if (PlayGlobal.subMode == EnumSubMode.Rogue)
                    GameControl.control.StartCoroutine("GotoState", "rogue");
                else if (PlayerSave.mapNumber == 9)
                {
                    // if player won, advance to next level
                    if (roundWon)
                        PlayerSave.plinkoLevel++;
                    // plinkoLevel is advanced before the plinko state loads, so a won round opens
                    // on the next level.
                    GameControl.control.StartCoroutine("GotoState", "plinko");
                }
                else
                    GameControl.control.StartCoroutine("GotoState", "levels");

                // tied too music fader
                AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80.0f, -3.0f, Mathf.Pow(GameControl.control.sliderMusic.value, 0.25f)));
            }


            // stop sfx going over level select screen      
            if (AudioManager.audioManager.audioSources[1].source.isPlaying == true)               // can't use object because there no object on the play scene
            {
                // Audio source 1 is stopped only if it is still playing, so its sound does not
                // carry over to the next screen.
                AudioManager.audioManager.audioSources[1].source.Stop();
            }

            // stop looping fx
            AudioManager.audioManager.StopLoopingFX();

            AudioManager.audioManager.Play("UI restart click");             // restart and return sound combined               
        }
    }

    /// <summary>
    /// Restart is refused while a text panel, options panel or customize image is open, during a
    /// special type, or in rogue mode. A lost round restarts at once. Any other round asks for
    /// confirmation first.
    /// </summary>
    public void ButtonRestart()
    {
        // must have a bad condition to allow restart
        if (GameControl.control.textPanel.active == false && specialType == EnumSpecialType.None && GameControl.control.optionsPanel.activeSelf == false && PlayGlobal.subMode != EnumSubMode.Rogue && scriptUIPlay.imageCustomize1.gameObject.activeSelf == false)
        {
            // death - just pressing restart will cause death - no panel!!!
            if (roundOver == true && roundWon == false)
            {
                // restart round
                GameControl.control.RestartRound();
            }
            else
            {
                // create text panel - are you sure?
                GameControl.control.CreateTextPanel(new System.Collections.Generic.List<string> { "text panel/restart round?" }, "restart", 0.0f, "no", "yes", true, true, false);
            }

            AudioManager.audioManager.Play("UI restart click");             // restart and return sound combined
        }
    }

    public void buttonUIEnter()
    {
        mouseOverButton = true;
    }

    public void buttonUIExit()
    {
        mouseOverButton = false;
    }

    public void ButtonSkills()
    {
        // The flag is set before GotoState starts, so it is already true when the skills state
        // loads.
        PlayGlobal.skillsFromPlayScene = true;
        GameControl.control.StartCoroutine("GotoState", "skills");
        AudioManager.audioManager.Play("UI skill button click");
    }

    public void ButtonDontMash()
    {
        // don't button mash panal - turn off
        doNotButtonMash.SetActive(false);
    }

    public void ButtonTutorialComplete()
    {
        // destroyed instantiated cinematic text
        Destroy(cinematicText);

        showBrawlerTutorialImage = false;

        // Tutorial 32 Completed panel - turn off
        scriptUIPlay.gameobjectBrawlerTutorial.SetActive(false);
        AudioManager.audioManager.Play("UI click");
    }

    public void ButtonLeaderboards()
    {
        // In demo mode the button does nothing, not even the click sound.
        if (!GameControl.control.demoMode)
        {
            GameControl.control.StartCoroutine("GotoState", "leaderboards");
            AudioManager.audioManager.Play("UI skill button click");
        }
    }

    /// <summary>
    /// Foreground A takes its settings from scroller slot 0 of the current theme's stats.
    /// </summary>
    public void ThemeForegroundA()
    {
        // set colours
        foreground_A_Renderer.material = themeSet[theme].foreground_A_Material;

        // scroller properties
        scrollFrontA_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].speed;
        scrollFrontA_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].auto;
        scrollFrontA_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].vertical;
        scrollFrontA_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].percent;
        scrollFrontA_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].offsetY;
        // UpdatePosition runs after every scroller field has been set, so it uses the new theme
        // values.
        scrollFrontA_Script.UpdatePosition();

        // overwride scale
        foreground_A_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].scale.x, GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[0].scale.y, 1f);

        // blind mode - make invisible
        if (PlayGlobal.blind)
        {
            // Renderer.material returns a per-renderer instance, so the 1.2 factor does not change
            // the theme's material asset. The material was reassigned just above, so the factor
            // applies once per call: a _Percent of 0.5 becomes 0.6.
            foreground_A_Renderer.material.SetFloat("_Percent", foreground_A_Renderer.material.GetFloat("_Percent") * 1.2f);
        }
    }

    /// <summary>
    /// Foreground B takes its settings from scroller slot 1.
    /// </summary>
    public void ThemeForegroundB()
    {
        // set colours
        foreground_B_Renderer.material = themeSet[theme].foreground_B_Material;

        // scroller properties
        scrollFrontB_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].speed;
        scrollFrontB_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].auto;
        scrollFrontB_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].vertical;
        scrollFrontB_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].percent;
        scrollFrontB_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].offsetY;
        scrollFrontB_Script.UpdatePosition();

        // overwride scale
        foreground_B_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].scale.x, GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[1].scale.y, 1f);

        // blind mode - make invisible
        if (PlayGlobal.blind)
        {
            foreground_B_Renderer.material.SetFloat("_Percent", foreground_B_Renderer.material.GetFloat("_Percent") * 1.2f);
        }
    }

    /// <summary>
    /// Background A takes its settings from scroller slot 3.
    /// </summary>
    public void ThemeBackgroundA()
    {
        // set colour
        background_A_Renderer.material = themeSet[theme].background_A_Material;

        // scroller properties
        scrollBackA_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].speed;
        scrollBackA_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].auto;
        scrollBackA_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].vertical;
        scrollBackA_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].percent;
        scrollBackA_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].offsetY;
        scrollBackA_Script.UpdatePosition();

        // overwride scale
        background_A_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].scale.x, GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[3].scale.y, 1f);

        // blind mode - make invisible
        if (PlayGlobal.blind)
        {
            background_A_Renderer.material.SetFloat("_Percent", background_A_Renderer.material.GetFloat("_Percent") * 1.2f);
        }
    }

    /// <summary>
    /// Background B takes its settings from scroller slot 4, with offsetY raised by 3.6.
    /// </summary>
    public void ThemeBackgroundB()
    {
        // set colour
        background_B_Renderer.material = themeSet[theme].background_B_Material;

        // scroller properties
        scrollBackB_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].speed;
        scrollBackB_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].auto;
        scrollBackB_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].vertical;
        scrollBackB_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].percent;
        scrollBackB_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].offsetY + 3.6f;       // stops bunching up on top
        scrollBackB_Script.UpdatePosition();

        // overwride scale
        background_B_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].scale.x, GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[4].scale.y, 1f);

        // blind mode - make invisible
        if (PlayGlobal.blind)
        {
            background_B_Renderer.material.SetFloat("_Percent", background_B_Renderer.material.GetFloat("_Percent") * 1.2f);
        }
    }

    public void ThemeBackgroundC()
    {
        // A theme with no layer C material hides the renderer and leaves scrollBackC's settings
        // unchanged.
        if (themeSet[theme].background_C_Material == null)
        {
            background_C_Renderer.enabled = false;
        }
        else
        {
            background_C_Renderer.enabled = true;

            // set colour
            background_C_Renderer.material = themeSet[theme].background_C_Material;

            // scroller properties
            scrollBackC_Script.speed = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].speed;
            scrollBackC_Script.auto = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].auto;
            scrollBackC_Script.vertical = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].vertical;
            scrollBackC_Script.percent = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].percent;
            scrollBackC_Script.offsetY = GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].offsetY + 3.6f;       // stops bunching up on top
            scrollBackC_Script.UpdatePosition();

            // overwride scale
            background_C_Renderer.transform.localScale = new Vector3(GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].scale.x, GameControl.control.themeStats[(int)themeSet[theme].theme].scroller[5].scale.y, 1f);

            // blind mode - make invisible
            if (PlayGlobal.blind)
            {
                background_C_Renderer.material.SetFloat("_Percent", background_C_Renderer.material.GetFloat("_Percent") * 1.2f);
            }
        }
    }
}
