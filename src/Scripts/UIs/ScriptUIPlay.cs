/*
 * Runs the in-play HUD. Each frame, Update reads player input and shared play state to show or
 * hide the restart button and the survival map, and to place the weapon rack. It also animates the
 * speed banner and the boss bar, regenerates life in co-op survival and revenge play, swaps the
 * multi-round button sprite, and drives the Twitch chat prompts. SwitchUI builds the layout for a
 * game mode and life count, and HideOrShowUI reapplies the player's hide settings when an options
 * flag is raised. ChangeSpeed, UpdateKillCounter and UpdateSurvivalMap are public entry points
 * that refresh single widgets. All state is shared through static globals such as PlayGlobal,
 * PlayerSave, GameControl.control and ScriptMain.SM, so those must be set before these methods
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using I2.Loc;
using TMPro;

public class ScriptUIPlay : MonoBehaviour {

    public bool tierGreen;

    //scripts
    public ScriptNoLucaNo scriptNoLucaNo;
    public ScriptRevengeToken scriptRevengeToken;

    [Header("Tutorial")]
    public Tutorial tutorial;

    //gameobjects
    [Header("Gameobjects")]
    public GameObject gameobjectMomentBanner;
    public GameObject gameObjectMiniFight;
    public GameObject gameobjectRoundOverPanel;
    public GameObject gameobjectSurvivalPanel;
    public GameObject gameobjectMultiRoundPanel;
    public GameObject gameobjectNoLucaNo;
    public GameObject gameobjectMissingWillKillYou;
    public GameObject gameobjectSkillsLocked;
    public GameObject gameobjectBrawlerHelp;
    public GameObject gameobjectHeart;
    public GameObject gameobjectRestart;
    public GameObject gameObjectButtonMashDetected;
    public GameObject gameobjectShowOff;
    public GameObject gameobjectButtonArrow;
    public GameObject gameobjectButtonGear;
    public GameObject gameobjectCinematicText;
    public GameObject gameobjectPatience;
    public GameObject gameobjectDontPressButton;
    public GameObject gameobjectStreak;
    public GameObject gameobjectMyScore;
    public GameObject gameobjectNextScore;
    public GameObject gameobjectTopScore;
    public GameObject gameObjectMultiRoundButton;
    public GameObject gameObjectRoundOverWin;
    public GameObject gameobjectButtonSkills;
    public GameObject gameobjectTextBlindAttack;
    public GameObject gameobjectBrawlerTutorial;
    public GameObject gameobjectBrawlerZoneHelpBox;
    public GameObject gameobjectSkillsLeft, gameobjectSkillsRight;
    public GameObject gameobjectRevengeButton;
    public GameObject gameobjectTutorial;
    public GameObject gameobjectSpeedUpDown;
    public GameObject gameobjectHorseBar;
    public GameObject gameobjectButtonMash;
    public GameObject gameobjectDoNotButtonMash;
    public GameObject gameobjectLookAtBars;
    public GameObject gameobjectOneAttackPerBar;
    public GameObject gameobjectThrowOneAtATime;
    public GameObject gameobjectSurvivalMap;
    public GameObject gameobjectStars;
    public GameObject gameobjectConsoleButtonUp;
    public GameObject gameobjectCrowd;
    public GameObject gameobjectGoalReached;
    public GameObject gameobjectTwitchWinLose;
    public GameObject gameobjectTwitchUsername;
    public GameObject gameobjectTwitchScoreboard;
    public GameObject gameobjectTwitchMessage;
    public GameObject gameobjectLeaderboardButton;

    //sliders
    [Header("Sliders")]
    public Slider sliderAutoSpeed;
    public Slider sliderManualSpeed;
    public Slider sliderMisses;
    public Slider sliderLifeBar10;
    public Slider sliderLifeBar3CoopPlayer2;
    public Slider sliderLifeBar5;
    public Slider sliderLifeBar3;
    public Slider sliderBoss;
    public Slider sliderSlowEnemies;
    public Slider sliderFightPlayerBottom;
    public Slider sliderFightPlayerTop;
    public Slider sliderFightEnemyBottom;
    public Slider sliderFightEnemyTop;

    //image
    [Header("UI")]
    public Image imageBonusSpeed;
    public Image imageBossYellow;
    public Image imageSlowEnemiesYellow;

    public Image imageMiniFightTimer;

    public Image imageSlider10;
    public Image imageSlider3CoopPlayer2;
    public Image imageSlider5;
    public Image imageSlider3;

    public Image imagePlayer1Regen3;
    public Image imagePlayer1Regen5;
    public Image imagePlayer1Regen10;
    public Image imagePlayer2Regen;

    //restart
    public Image imageRestart;

    //multi round
    public Image imageMultiRoundBar, imageMultiRoundButton, imageMultiRoundButtonHighlight;
    public Image imagePrize;

    //complete existing customization
    public Image imageCustomize1, imageCustomize2;

    //survival scp
    public Image imageTier1, imageTier2, imageTier3;

    [Header("Rect Transform")]
    public RectTransform rectSliderBonusSpeed;
    public RectTransform rectBonusSpeed;
    public RectTransform rectSpeedUpDown;
    public RectTransform rectKillCount;
    public RectTransform rectBossTop, rectSlowEnemiesTop;
    public RectTransform rectHeart;
    public RectTransform rectWeaponRack;

    public RectTransform rectCoopPlayer1Life;
    public RectTransform rectCoopPlayer2Life;

    public RectTransform rectRoundOverLose;
    public RectTransform rectButtonRestart, rectButtonContinue;
    public RectTransform rectSkillsLeft, rectSkillsRight;

    //survival tiers
    public RectTransform rectTierTop;
    public RectTransform rectTierMiddle;
    public RectTransform rectTierBottom;

    //canvas
    public RectTransform rectCanvas;

    [Header("Animators")]
    //animators
    public Animator animatorCanvasGeneral;
    public Animator animatorEnemyEscaped;
    public Animator animatorMiniFightBar;
    public Animator animatorTutorial;
    public Animator animatorRoundOverPanel;
    public Animator animatorSurvivalPanel;
    public Animator animatorRival;
    public Animator animatorHealthHint;
    public Animator animatorTwitchWinLose;
    public Animator animatorUserName;

    //text
    [Header("Text Mesh Pro")]
    //text mesh pro
    public TextMeshProUGUI textTierTop;
    public TextMeshProUGUI textTierMiddle;
    public TextMeshProUGUI textTierBottom;
    public TextMeshProUGUI textSurvivalScore;
    public TextMeshProUGUI textTierMultiplier;
    public TextMeshProUGUI textBonusSpeedLabel;
    public TextMeshProUGUI textBonusSpeedPercent;
    public TextMeshProUGUI textManualSpeedPercent;
    public TextMeshProUGUI textTopScore;
    public TextMeshProUGUI textNextScore;
    public TextMeshProUGUI textMyScore;

    public TextMeshProUGUI textLife;
    public TextMeshProUGUI textLife2;
    public TextMeshProUGUI textGetReadyLeft;
    public TextMeshProUGUI textGetReadyRight;
    public TextMeshProUGUI textTornadoKickCounter;
    public TextMeshProUGUI textRoundOverPanelRevengeTokens;
    public TextMeshProUGUI textProTipLevels;
    public TextMeshProUGUI textProTipSurvival;
    public TextMeshProUGUI textRestart;
    public TextMeshProUGUI textReturn;
    public TextMeshProUGUI textMissedXTimes;

    //twitch
    public TextMeshProUGUI textTwitchWinLose;
    public TextMeshProUGUI textTwitchUsername;
    public TextMeshProUGUI textTwitchChallengers;
    public TextMeshProUGUI textTwitchHitsOnPlayer;
    public TextMeshProUGUI textTwitchMessage;

    /// <summary>
    /// Level that the boss yellow bar drains toward in Update. The bar only moves down to this
    /// value, so a target above the current fill leaves the bar unchanged.
    /// </summary>
    public float yellowTarget;
    /// <summary>
    /// Seconds left before Update hides the Twitch message. It counts down only while the message
    /// is showing and no group message is pending.
    /// </summary>
    public float twitchMessageTimer;

    //localize
    [Header("Localization")]
    public Localize locSurvivalNextTier;
    public Localize locSurvivalBestScore;
    public Localize locTextSpeedUpDown;
    public Localize locRival;
    public Localize locTipLevels, locTipSurvival;
    public Localize locMiniFightLeft, locMiniFightRight;
    public Localize locPrizeDescription;
    public Localize locMissedXTimes;
    public Localize locMultiRound;

    [Header("Speed UP & Down Mode")]
    EnumSpeedUpDownMode speedUpDownMode = EnumSpeedUpDownMode.Dormant;
    float speedXMin = -693, speedXMax = -583, speedWait;

    /// <summary>
    /// Rows are indexed by (int)PlayerSave.survivalMode and columns by the current survival level.
    /// Each value is the tierCounter amount at which UpdateSurvivalMap's tier labels finish their
    /// slide. The table has six rows and nine columns, so the mode must stay in 0–5, and it is only
    /// read while the level is below 9.
    /// </summary>
    public int[,] tierData = new int[6, 9] {
            { 210, 400, 600, 750, 1000, 1200, 1400, 1600, 1800 },
            { 200, 400, 600, 800, 950, 1200, 1400, 1600, 1800 },
            { 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800 },
            { 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800 },
            { 200, 400, 600, 750, 1000, 1150, 1400, 1600, 1800 },
            { 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800 }
        };

    /// <summary>
    /// Progress within the current survival tier, divided by the matching tierData entry in
    /// UpdateSurvivalMap. Nothing in this class writes it.
    /// </summary>
    public float tierCounter;
    /// <summary>
    /// Cached once in Awake so HideOrShowUI can read the orthographic size without looking up
    /// Camera.main on every call.
    /// </summary>
    Camera MainCamera;

    private void Awake() {
        MainCamera = Camera.main;
    }

    // Use this for initialization
    void Start() {

        // Three special API values hide the leaderboard button, and every other value shows it.
        // SwitchUI repeats the same three-value test for the survival score layout.
        if (GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China) {
            gameobjectLeaderboardButton.SetActive(false);
        }
        else {
            gameobjectLeaderboardButton.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update() {

        // Speed keys are read only while the options panel is closed. If both keys are pressed in
        // the same frame, both calls run, up first and then down, so the speed ends near where it
        // started (2.0 to 2.2 to 2.0) and the banner shows the lowered term.
        if ((GameControl.control.player1.GetButtonDown("Speed Up") || GameControl.control.player1.GetButtonDown("Speed Down")) && !GameControl.control.optionsPanel.activeSelf) {

            if (GameControl.control.player1.GetButtonDown("Speed Up"))
                ChangeSpeed(EnumDirection.Up);

            if (GameControl.control.player1.GetButtonDown("Speed Down"))
                ChangeSpeed(EnumDirection.Down);
        }

        // The restart button shows only for PC input, and only outside show-off games, Rogue and
        // Survival. SetActive is called only when the wanted state differs from the current one,
        // so the object is not toggled every frame.
        bool restart = true;

        if (PlayGlobal.showOffGame == true || PlayGlobal.subMode == EnumSubMode.Rogue || PlayGlobal.gameMode == EnumGameMode.Survival || GameControl.control.inputInControl != EnumPlatform.PC)
            restart = false;

        if (gameobjectRestart.activeSelf == true && restart == false)
            gameobjectRestart.SetActive(false);

        if (gameobjectRestart.activeSelf == false && restart == true)
            gameobjectRestart.SetActive(true);

        // The map is hidden in arcade mode, in survival at level 9, during a brawl and in show-off
        // games. It shows in every other case, including survival below level 9.
        bool map = true;

        if (PlayGlobal.gameMode == EnumGameMode.ArcadeMode || (PlayGlobal.gameMode == EnumGameMode.Survival && PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 9) || ScriptMain.SM.brawl.active == true || PlayGlobal.showOffGame == true)
            map = false;

        if (gameobjectSurvivalMap.activeSelf == true && map == false)
            gameobjectSurvivalMap.SetActive(false);

        if (gameobjectSurvivalMap.activeSelf == false && map == true)
            gameobjectSurvivalMap.SetActive(true);

        //speed up & down banner
        if (speedUpDownMode == EnumSpeedUpDownMode.Opening) {
            // The banner slides right at 3000 units per second. Going from −693 to −583 is 110
            // units, about 0.037 s. Once it passes speedXMax it snaps back onto it and waits 1
            // second. ChangeSpeed sets Opening again while the banner rests at exactly speedXMax,
            // and the <= test still passes there, so each repeated press restarts the full
            // one-second wait.
            if (rectSpeedUpDown.anchoredPosition.x <= speedXMax) {
                rectSpeedUpDown.anchoredPosition += new Vector2(Time.deltaTime * 3000, 0);

                if (rectSpeedUpDown.anchoredPosition.x > speedXMax) {
                    speedWait = 1;
                    speedUpDownMode = EnumSpeedUpDownMode.Waiting;
                    rectSpeedUpDown.anchoredPosition = new Vector2(speedXMax, rectSpeedUpDown.anchoredPosition.y);
                }
            }
        }
        else if (speedUpDownMode == EnumSpeedUpDownMode.Waiting) {
            // Counts the one-second pause down by frame time, then hands over to Closing.
            speedWait -= Time.deltaTime;

            if (speedWait <= 0)
                speedUpDownMode = EnumSpeedUpDownMode.Closing;
        }
        else if (speedUpDownMode == EnumSpeedUpDownMode.Closing) {
            // Slides left at the same rate, snaps to speedXMin and returns to Dormant so Update
            // stops moving it. A press during Closing sets Opening, and the banner slides right
            // again from wherever it is.
            if (rectSpeedUpDown.anchoredPosition.x >= speedXMin) {
                rectSpeedUpDown.anchoredPosition -= new Vector2(Time.deltaTime * 3000, 0);

                if (rectSpeedUpDown.anchoredPosition.x < speedXMin) {
                    speedUpDownMode = EnumSpeedUpDownMode.Dormant;
                    rectSpeedUpDown.anchoredPosition = new Vector2(speedXMin, rectSpeedUpDown.anchoredPosition.y);
                }
            }
        }

        //boss yellow bar
        if (yellowTarget < imageBossYellow.fillAmount) {
            // Drains by a fifth of the bar per second, so a full bar reaches empty in 5 seconds.
            // The clamp keeps the last step from going below the target.
            imageBossYellow.fillAmount -= Time.deltaTime / 5;

            if (imageBossYellow.fillAmount < yellowTarget)
                imageBossYellow.fillAmount = yellowTarget;
        }

        //coop survival regen
        if (PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival) {

            // When player 1 is active, player 2's bar regenerates, player 2's life display shrinks
            // toward scale 1.5 and player 1's grows toward 2. The else branch does the mirror
            // image with player 1's bar.
            if (GameControl.control.coop.coopPlayer1Active == true) {

                if (sliderLifeBar3CoopPlayer2.value > 0) {
                    // Fill rises by deltaTime divided by regenSpeed, so a full fill takes
                    // regenSpeed seconds. Each third of fill restores one life point, up to 3.
                    // With a value of 1, a fill of 0.67 gives 2.01 ≥ 2, so the value becomes 2. A
                    // bar at zero does not regenerate here.
                    if (imagePlayer2Regen.fillAmount < 1)
                        imagePlayer2Regen.fillAmount += Time.deltaTime / ScriptMain.SM.scriptPlayStats.coopStats.regenSpeed;

                    if (imagePlayer2Regen.fillAmount * 3 >= sliderLifeBar3CoopPlayer2.value + 1 && sliderLifeBar3CoopPlayer2.value + 1 <= 3)
                        sliderLifeBar3CoopPlayer2.value++;
                }

                // Scale changes by 5 per second. The checks stop shrinking once the scale is below
                // 1.5 and stop growing once it is at 2 or more, so the final scale can pass the
                // bound by at most one frame's step.
                if (rectCoopPlayer2Life.localScale.x > 1.5F)
                    rectCoopPlayer2Life.localScale = new Vector3(rectCoopPlayer2Life.localScale.x - Time.deltaTime * 5, rectCoopPlayer2Life.localScale.y - Time.deltaTime * 5, 1);

                if (rectCoopPlayer1Life.localScale.x < 2)
                    rectCoopPlayer1Life.localScale = new Vector3(rectCoopPlayer1Life.localScale.x + Time.deltaTime * 5, rectCoopPlayer1Life.localScale.y + Time.deltaTime * 5, 1);
            }
            else {

                // Mirror of the player 2 case, using the main player's life slider as player 1's
                // three-point bar.
                if (ScriptMain.SM.player.lifeSlider.value > 0) {
                    if (imagePlayer1Regen3.fillAmount < 1)
                        imagePlayer1Regen3.fillAmount += Time.deltaTime / ScriptMain.SM.scriptPlayStats.coopStats.regenSpeed;

                    if (imagePlayer1Regen3.fillAmount * 3 >= ScriptMain.SM.player.lifeSlider.value + 1 && ScriptMain.SM.player.lifeSlider.value + 1 <= 3)
                        ScriptMain.SM.player.lifeSlider.value++;
                }

                if (rectCoopPlayer1Life.localScale.x > 1.5F)
                    rectCoopPlayer1Life.localScale = new Vector3(rectCoopPlayer1Life.localScale.x - Time.deltaTime * 5, rectCoopPlayer1Life.localScale.y - Time.deltaTime * 5, 1);

                if (rectCoopPlayer2Life.localScale.x < 2)
                    rectCoopPlayer2Life.localScale = new Vector3(rectCoopPlayer2Life.localScale.x + Time.deltaTime * 5, rectCoopPlayer2Life.localScale.y + Time.deltaTime * 5, 1);
            }
        }

        //revenge regen
        if (PlayGlobal.revenge == true && ScriptMain.SM.player.lifeSlider.value > 0) {

            // Only the life bar that is currently visible regenerates. The rates give each bar one
            // life point every 2.5 seconds. The three-point bar fills at 3.333/25 ≈ 0.133 per
            // second, so a third takes 2.5 s. The five-point bar fills at 2/25 = 0.08, so a fifth
            // takes 2.5 s. The ten-point bar fills at 1/25 = 0.04, so a tenth takes 2.5 s.
            if (sliderLifeBar3.gameObject.activeSelf == true) {
                if (imagePlayer1Regen3.fillAmount < 1)
                    imagePlayer1Regen3.fillAmount += Time.deltaTime / 25 * 3.3333333F;

                // Regen needs life above zero, so the new value here is at least 2, and the text
                // test turns the blood frame off whenever a point is gained.
                if (imagePlayer1Regen3.fillAmount * 3 >= ScriptMain.SM.player.lifeSlider.value + 1 && ScriptMain.SM.player.lifeSlider.value + 1 <= 3) {
                    ScriptMain.SM.player.lifeSlider.value++;
                    ScriptMain.SM.scriptUIPlay.textLife.text = ((int)ScriptMain.SM.player.lifeSlider.value).ToString();

                    if (ScriptMain.SM.scriptUIPlay.textLife.text == "1")
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(true);
                    else
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(false);
                }
            }

            // Same rule with five segments: a point is granted when fill × 5 reaches life + 1,
            // capped at 5.
            if (sliderLifeBar5.gameObject.activeSelf == true) {
                if (imagePlayer1Regen5.fillAmount < 1)
                    imagePlayer1Regen5.fillAmount += Time.deltaTime / 25 * 2;

                if (imagePlayer1Regen5.fillAmount * 5 >= ScriptMain.SM.player.lifeSlider.value + 1 && ScriptMain.SM.player.lifeSlider.value + 1 <= 5) {
                    ScriptMain.SM.player.lifeSlider.value++;
                    ScriptMain.SM.scriptUIPlay.textLife.text = ((int)ScriptMain.SM.player.lifeSlider.value).ToString();

                    if (ScriptMain.SM.scriptUIPlay.textLife.text == "1")
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(true);
                    else
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(false);
                }
            }

            // Same rule with ten segments: a point is granted when fill × 10 reaches life + 1,
            // capped at 10.
            if (sliderLifeBar10.gameObject.activeSelf == true) {
                if (imagePlayer1Regen10.fillAmount < 1)
                    imagePlayer1Regen10.fillAmount += Time.deltaTime / 25;

                if (imagePlayer1Regen10.fillAmount * 10 >= ScriptMain.SM.player.lifeSlider.value + 1 && ScriptMain.SM.player.lifeSlider.value + 1 <= 10) {
                    ScriptMain.SM.player.lifeSlider.value++;
                    ScriptMain.SM.scriptUIPlay.textLife.text = ((int)ScriptMain.SM.player.lifeSlider.value).ToString();

                    if (ScriptMain.SM.scriptUIPlay.textLife.text == "1")
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(true);
                    else
                        ScriptMain.SM.gameobjectBloodFrame.SetActive(false);
                }
            }
        }

        //multi round button
        if (gameobjectMultiRoundPanel.activeSelf == true) {
            // The prompt sprite follows whichever input is currently in control. Only PC keeps the
            // highlight image, and any platform not listed falls through to the Xbox A sprite.
            if (GameControl.control.inputInControl == EnumPlatform.PC) {
                imageMultiRoundButton.sprite = GameControl.control.spritePCOK;
                imageMultiRoundButtonHighlight.enabled = true;
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4) {
                imageMultiRoundButton.sprite = GameControl.control.spritePS4X;
                imageMultiRoundButtonHighlight.enabled = false;
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch) {
                imageMultiRoundButton.sprite = GameControl.control.spriteSwitchB;
                imageMultiRoundButtonHighlight.enabled = false;
            }
            else {
                imageMultiRoundButton.sprite = GameControl.control.spriteXboxA;
                imageMultiRoundButtonHighlight.enabled = false;
            }
        }

        //twitch
        if (PlayGlobal.twitchEnabled == true) {

            // The group prompt fires only when groupTimer goes from positive to below zero within
            // one frame. The group size is then chosen by rolls: a 1-in-10 chance of 20 when at
            // least 20 enemies are left, otherwise a separate 1-in-5 roll for 10 when at least 10
            // are left, otherwise 5. Outside arcade mode enemiesLeft stays 20, so all three sizes
            // are possible. In arcade mode with 12 left, 20 is ruled out.
            if (TwitchChatClient.singleton.groupTimer > 0) {
                TwitchChatClient.singleton.groupTimer -= Time.deltaTime;

                if (TwitchChatClient.singleton.groupTimer < 0) {
                    TwitchChatClient.singleton.showGroupMessage = true;

                    int enemiesLeft = 20;

                    if (PlayGlobal.gameMode == EnumGameMode.ArcadeMode)
                        enemiesLeft = ScriptMain.SM.numberOfEnemies - ScriptMain.SM.enemiesKilled;

                    if (UnityEngine.Random.Range(0, 10) == 0 && enemiesLeft >= 20)
                        TwitchChatClient.singleton.groupNumber = 20;
                    else if (UnityEngine.Random.Range(0, 5) == 0 && enemiesLeft >= 10)
                        TwitchChatClient.singleton.groupNumber = 10;
                    else
                        TwitchChatClient.singleton.groupNumber = 5;
                }
            }

            // Prompts go in priority order: a pending group message first, then the boss slot if
            // empty, then the brawler slot if empty. This block runs only while the message is
            // hidden or a group message is pending. If both slots are filled and no group message
            // is pending, the message stays hidden.
            if (gameobjectTwitchMessage.activeSelf == false || TwitchChatClient.singleton.showGroupMessage == true) {

                if (TwitchChatClient.singleton.showGroupMessage == true) {
                    gameobjectTwitchMessage.SetActive(true);

                    if (TwitchChatClient.singleton.groupNumber == 5)
                        textTwitchMessage.text = "type in chat <color=#70FF4F>squad</color> to become a group of 5";
                    else if (TwitchChatClient.singleton.groupNumber == 10)
                        textTwitchMessage.text = "type in chat <color=#70FF4F>battalion</color> to become a group of 10";
                    else
                        textTwitchMessage.text = "type in chat <color=#70FF4F>army</color> to become a group of 20";

                    TwitchChatClient.singleton.target = EnumTwitchTarget.Group;
                }
                else if (TwitchChatClient.singleton.boss == string.Empty) {
                    gameobjectTwitchMessage.SetActive(true);
                    TwitchChatClient.singleton.target = EnumTwitchTarget.Boss;
                    textTwitchMessage.text = "type in chat <color=#70FF4F>boss</color> to become the next boss";
                }
                else if (TwitchChatClient.singleton.brawler == string.Empty) {
                    gameobjectTwitchMessage.SetActive(true);
                    TwitchChatClient.singleton.target = EnumTwitchTarget.Brawler;
                    textTwitchMessage.text = "type in chat <color=#70FF4F>brawler</color> to become the next brawler";
                }
            }
            else if (twitchMessageTimer > 0) {
                twitchMessageTimer -= Time.deltaTime;

                if (twitchMessageTimer < 0)
                    gameobjectTwitchMessage.SetActive(false);
            }
        }

        // Rewritten every frame: the rack moves down 128 units during a brawl and returns to the
        // origin otherwise.
        if (ScriptMain.SM.brawl.active == true)
            rectWeaponRack.anchoredPosition = new Vector2(0, -128);
        else
            rectWeaponRack.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Sets the player's maximum life and rebuilds the HUD for a game mode and life count. Defaults
    /// are applied first, then the mode section, then the life-bar section. That order matters: the
    /// life-bar section can overwrite a color set by the mode section. For example, non-co-op
    /// survival sets the ten-point bar red, and the life-10 branch then picks yellow or red. A life
    /// value other than 3, 5 or 10 activates no bar.
    /// </summary>
    public void SwitchUI(EnumGameMode uiMode, int life) {

        // turn off Local Co-op UI
        ScriptMain.SM.gameobjectCanvasCoop.SetActive(false);

        // Resets the co-op canvas, heart and bar positions, regen tints and co-op scales, so a
        // previous co-op layout does not carry into the next mode.
        ScriptMain.SM.player.maxLife = life;
        rectHeart.anchoredPosition = new Vector2(0, 337);
        rectHeart.localScale = Vector3.one;
        sliderLifeBar3.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 337);
        sliderLifeBar3CoopPlayer2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 337);
        imagePlayer1Regen3.color = Color.white;
        imagePlayer1Regen5.color = Color.white;
        imagePlayer1Regen10.color = Color.white;

        rectCoopPlayer1Life.localScale = new Vector3(1, 1, 1);
        rectCoopPlayer2Life.localScale = new Vector3(0.85F, 0.85F, 1);

        //show ArcadeMode UI
        if (uiMode == EnumGameMode.ArcadeMode) {
            sliderAutoSpeed.gameObject.SetActive(true);

            textBonusSpeedLabel.text = "bonus speed";

            // In the plain arcade sub-mode the speed banner and both skill panels are hidden;
            // every other arcade sub-mode shows them.
            if (PlayGlobal.subMode == EnumSubMode.ArcadeMode) {
                gameobjectSpeedUpDown.SetActive(false);
                gameobjectSkillsLeft.SetActive(false);
                gameobjectSkillsRight.SetActive(false);
            }
            else {
                gameobjectSpeedUpDown.SetActive(true);
                gameobjectSkillsLeft.SetActive(true);
                gameobjectSkillsRight.SetActive(true);
            }



            // Rogue hides the manual speed slider; every other arcade sub-mode shows it.
            if (PlayGlobal.subMode == EnumSubMode.Rogue)
                sliderManualSpeed.gameObject.SetActive(false);
            else
                sliderManualSpeed.gameObject.SetActive(true);

            sliderMisses.gameObject.SetActive(true);

            // Arcade mode shows no score widgets.
            gameobjectTopScore.gameObject.SetActive(false);
            gameobjectNextScore.gameObject.SetActive(false);
            gameobjectMyScore.gameObject.SetActive(false);
        }

        //show Survival UI
        if (uiMode == EnumGameMode.Survival) {
            sliderAutoSpeed.gameObject.SetActive(true);
            textBonusSpeedLabel.text = "speed";
            sliderManualSpeed.gameObject.SetActive(false);

            gameobjectSpeedUpDown.SetActive(false);
            gameobjectSkillsLeft.SetActive(true);
            gameobjectSkillsRight.SetActive(true);
            sliderMisses.gameObject.SetActive(false);

            //assign scores to UI
            if (GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China) {
                // For the three special API values, next-score is hidden and my-score is moved
                // into its position so no gap is left.
                gameobjectTopScore.gameObject.SetActive(true);
                gameobjectNextScore.gameObject.SetActive(false);
                gameobjectMyScore.gameObject.SetActive(true);

                //match position
                gameobjectMyScore.GetComponent<RectTransform>().anchoredPosition = gameobjectNextScore.gameObject.GetComponent<RectTransform>().anchoredPosition;
            }
            else {
                gameobjectTopScore.gameObject.SetActive(true);
                gameobjectNextScore.gameObject.SetActive(true);
                gameobjectMyScore.gameObject.SetActive(true);
            }

            //coop survival
            if (PlayGlobal.subMode == EnumSubMode.CoopSurvival) {
                // Co-op survival places the heart and both three-point bars together near the
                // bottom (y −290) and doubles the heart's size. Bar colors come from coopStats,
                // and each regen fill gets its player's color at half brightness, so (1, 0.4, 0.2)
                // becomes (0.5, 0.2, 0.1). The three-argument Color constructor sets alpha to 1.
                ScriptMain.SM.gameobjectCanvasCoop.SetActive(true);
                rectHeart.anchoredPosition = new Vector2(-65, -290);
                sliderLifeBar3.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -290);
                sliderLifeBar3CoopPlayer2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -290);

                rectCoopPlayer1Life.localScale = new Vector3(2, 2, 1);
                rectCoopPlayer2Life.localScale = new Vector3(1.5F, 1.5F, 1);

                rectHeart.localScale = new Vector3(2, 2, 1);
                sliderLifeBar3CoopPlayer2.gameObject.SetActive(true);
                imageSlider3.color = ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color;
                imageSlider3CoopPlayer2.color = ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer2Color;
                imagePlayer1Regen3.color = new Color(ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color.r / 2, ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color.g / 2, ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color.b / 2);
                imagePlayer2Regen.color = new Color(ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer2Color.r / 2, ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer2Color.g / 2, ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer2Color.b / 2);
            }
            else {
                // Non-co-op survival starts the ten-point bar red; the life-10 branch below may
                // recolor it.
                imageSlider10.color = Color.red;
            }
        }

        //show life 10
        if (life == 10) {
            sliderLifeBar10.gameObject.SetActive(true);
            sliderLifeBar5.gameObject.SetActive(false);
            sliderLifeBar3.gameObject.SetActive(false);

            // Rogue restores life from the save, kept separately for normal and blind runs. A
            // saved 0 is treated as full life, 10, and written back.
            if (PlayGlobal.subMode == EnumSubMode.Rogue) {

                if (PlayerSave.rogueInNormalMode == true) {

                    //set life
                    if (PlayerSave.rogueLifeNormal == 0)
                        PlayerSave.rogueLifeNormal = 10;

                    sliderLifeBar10.value = PlayerSave.rogueLifeNormal;
                    textLife.text = PlayerSave.rogueLifeNormal.ToString();

                }
                else {

                    //set life
                    if (PlayerSave.rogueLifeBlind == 0)
                        PlayerSave.rogueLifeBlind = 10;

                    sliderLifeBar10.value = PlayerSave.rogueLifeBlind;
                    textLife.text = PlayerSave.rogueLifeBlind.ToString();
                }

                // Starts the regen fill at life/10, matching Update's rule that fill × 10 must
                // reach life + 1. For example, life 6 starts at fill 0.6, and the next point comes
                // at 0.7.
                imagePlayer1Regen10.fillAmount = sliderLifeBar10.value / 10;
            }
            else {
                sliderLifeBar10.value = 10;
                textLife.text = "10";
            }

            // A speedAdjustment of exactly 2 colors the bar yellow; any other value colors it red.
            if (GameControl.control.speedAdjustment == 2) {
                imageSlider10.color = Color.yellow;
            }
            else {
                imageSlider10.color = Color.red;
            }
        }

        //show life 5
        if (life == 5) {
            sliderLifeBar10.gameObject.SetActive(false);
            sliderLifeBar5.gameObject.SetActive(true);
            sliderLifeBar3.gameObject.SetActive(false);
            textLife.text = "5";
            sliderLifeBar5.value = 5;

            if (GameControl.control.speedAdjustment == 2) {
                imageSlider5.color = Color.yellow;
            }
            else {
                imageSlider5.color = Color.red;
            }
        }

        //show life 3
        if (life == 3) {
            sliderLifeBar10.gameObject.SetActive(false);
            sliderLifeBar5.gameObject.SetActive(false);
            sliderLifeBar3.gameObject.SetActive(true);
            textLife.text = "3";
            sliderLifeBar3.value = 3;

            // The three-point bar is recolored only in arcade mode. In survival it keeps its
            // earlier color, including the co-op color set above.
            if (PlayGlobal.gameMode == EnumGameMode.ArcadeMode) {
                if (GameControl.control.speedAdjustment == 2) {
                    imageSlider3.color = Color.yellow;
                }
                else {
                    imageSlider3.color = Color.red;
                }
            }

        }

        //set manual speed
        textManualSpeedPercent.text = Math.Round(PlayerSave.manualSpeed, 2).ToString();
        // Maps the manual speed range 1–3 onto the slider range 0–1; for example, 2.2 gives 0.6.
        sliderManualSpeed.value = (PlayerSave.manualSpeed - 1) / 2;
    }

    /// <summary>
    /// Acts only in arcade mode with the customize panel closed; otherwise nothing changes and no
    /// banner appears. Speed moves in steps of 0.2 within [1, 3]. At a limit the value is
    /// unchanged, the max or min term is shown and the error sound plays. Every accepted call
    /// restarts the banner by setting Opening.
    /// </summary>
    public void ChangeSpeed(EnumDirection direction) {

        //only allowed in arcade mode
        if (PlayGlobal.gameMode == EnumGameMode.ArcadeMode && GameControl.control.customizePanel.activeSelf == false) {

            //remove dormant
            speedUpDownMode = EnumSpeedUpDownMode.Opening;

            //speed up
            if (direction == EnumDirection.Up) {
                // Steps of 0.2 collect float error, so the value can land slightly off a multiple
                // of 0.2. The clamp keeps it at most 3. TestManualSpeed runs after the increment
                // and before the clamp.
                if (PlayerSave.manualSpeed < 3.0F) {
                    PlayerSave.manualSpeed += 0.2F;

                    GameControl.control.TestManualSpeed();

                    if (PlayerSave.manualSpeed > 3.0F) {
                        PlayerSave.manualSpeed = 3.0F;
                    }

                    locTextSpeedUpDown.SetTerm("banner/speed raised");
                    AudioManager.audioManager.Play("speed (up)");
                }
                else {
                    locTextSpeedUpDown.SetTerm("banner/max speed");
                    AudioManager.audioManager.Play("UI wrong");
                }
            }

            //speed down
            if (direction == EnumDirection.Down) {
                if (PlayerSave.manualSpeed > 1.0F) {
                    PlayerSave.manualSpeed -= 0.2F;

                    if (PlayerSave.manualSpeed < 1.0F) {
                        PlayerSave.manualSpeed = 1.0F;
                    }

                    locTextSpeedUpDown.SetTerm("banner/speed lowered");
                    AudioManager.audioManager.Play("speed (down)");
                }
                else {
                    locTextSpeedUpDown.SetTerm("banner/min speed");
                    AudioManager.audioManager.Play("UI wrong");
                }
            }

            //update value
            textManualSpeedPercent.text = Math.Round(PlayerSave.manualSpeed, 2).ToString();
            // Rounding to two places keeps float error out of the label, so 1.6000001 shows as
            // "1.6". The slider uses the same 1–3 to 0–1 mapping as SwitchUI.
            sliderManualSpeed.value = (PlayerSave.manualSpeed - 1) / 2;
        }
    }

    /// <summary>
    /// Clamps the count to 0–99999 and writes one digit sprite per slot. It hides the leading
    /// unused slots, centers the visible digits, then shakes the counter and optionally updates the
    /// streak.
    /// </summary>
    public void UpdateKillCounter(int number, bool updateStreak = false) {
        number = Mathf.Clamp(number, 0, 99999);

        // Pads on the left with 'x' up to the slot count. An 'x' fails the integer parse, so its
        // slot is hidden. Reversing the array and then indexing with Length − i − 1 restores
        // left-to-right order, so slot 0 is the most significant digit. For 42 with five slots,
        // "xxx42" hides slots 0–2, slot 3 shows 4 and slot 4 shows 2. spriteDigit must be indexed
        // by digit value 0–9.
        char[] digits = number.ToString().PadLeft(killCountDigit.Length, 'x').ToCharArray();
        Array.Reverse(digits);

        for (int i = digits.Length - 1; i > -1; i--) {

            int digit = 0;

            if (Int32.TryParse(digits[i].ToString(), out digit) == false) {

                if (killCountDigit[digits.Length - i - 1].enabled == true) {
                    killCountDigit[digits.Length - i - 1].enabled = false;
                }

            }
            else {
                killCountDigit[digits.Length - i - 1].sprite = spriteDigit[digit];

                if (killCountDigit[digits.Length - i - 1].enabled == false)
                    killCountDigit[digits.Length - i - 1].enabled = true;

                // SetNativeSize resizes each slot to its sprite, but the layout below still uses a
                // fixed 39-unit pitch.
                killCountDigit[digits.Length - i - 1].SetNativeSize();
            }
        }

        float totalWidth = 0;

        // Despite its name, this list collects the indices of enabled slots in left-to-right
        // order. Each one adds 39 units to the total width.
        List<int> disabled = new List<int>();

        for (int i = 0; i < killCountDigit.Length; i++) {
            if (killCountDigit[i].enabled == true) {
                totalWidth += 39;
                disabled.Add(i);
            }
        }

        // The first center is half the total width to the left plus half a slot (19.5), and each
        // next center is 39 further right. With two digits the total is 78, giving centers at
        // −19.5 and 19.5. A count of 0 still renders "0", so at least one slot is enabled and
        // disabled[0] exists when the array has slots.
        float startX = -totalWidth / 2 + 19.5F;
        killCountDigit[disabled[0]].rectTransform.anchoredPosition = new Vector2(startX, killCountDigit[disabled[0]].rectTransform.anchoredPosition.y);

        for (int j = 1; j < disabled.Count; j++) {
            startX += 39;
            killCountDigit[disabled[j]].rectTransform.anchoredPosition = new Vector2(startX, killCountDigit[disabled[j]].rectTransform.anchoredPosition.y);
        }

        // Restarts the shake animation from time 0, but only while its object is active. The
        // streak is updated only when updateStreak is true.
        if (ScriptMain.SM.killCounterAnimator.gameObject.activeSelf == true)
            ScriptMain.SM.killCounterAnimator.Play("shake", 0, 0);

        if (updateStreak == true)
            ScriptStreak.S.Streak();
    }

    /// <summary>
    /// Hide settings are applied only when changeUI is set. The flag is cleared first, so each
    /// request is applied once. The skill-panel placement at the end runs on every call.
    /// </summary>
    public void HideOrShowUI() {

        if (GameControl.control.optionSettings.changeUI == true) {

            GameControl.control.optionSettings.changeUI = false;

            // Hide-all turns off every listed widget regardless of mode.
            if (GameControl.control.optionSettings.hideAllUI == true) {
                gameobjectSkillsLeft.SetActive(false);
                gameobjectSkillsRight.SetActive(false);
                sliderMisses.gameObject.SetActive(false);
                sliderAutoSpeed.gameObject.SetActive(false);
                sliderManualSpeed.gameObject.SetActive(false);
                gameobjectSpeedUpDown.SetActive(false);
                gameobjectMyScore.SetActive(false);
                gameobjectNextScore.SetActive(false);
                gameobjectTopScore.SetActive(false);

            }
            else {
                // Skills are hidden when the round is over, when the player hides them, in the
                // plain arcade sub-mode outside survival, under any of six round mods, or when the
                // camera's orthographic size is below 3.6.
                if (ScriptMain.SM.roundOver == true || GameControl.control.optionSettings.hideSkills == true || (PlayGlobal.gameMode != EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.ArcadeMode) || ScriptMain.SM.roundMod == EnumRoundMod.DeathZone || ScriptMain.SM.roundMod == EnumRoundMod.SawBlade || ScriptMain.SM.roundMod == EnumRoundMod.Warlord || ScriptMain.SM.roundMod == EnumRoundMod.BladeStorm || ScriptMain.SM.roundMod == EnumRoundMod.WingChun || ScriptMain.SM.roundMod == EnumRoundMod.TotalBlindness || MainCamera.orthographicSize < 3.6F) {
                    gameobjectSkillsLeft.SetActive(false);
                    gameobjectSkillsRight.SetActive(false);
                }
                else {
                    gameobjectSkillsLeft.SetActive(true);
                    gameobjectSkillsRight.SetActive(true);
                }

                // Misses are hidden by their own setting, in survival, or under any of four round
                // mods.
                if (GameControl.control.optionSettings.hideMisses == true || PlayGlobal.gameMode == EnumGameMode.Survival || ScriptMain.SM.roundMod == EnumRoundMod.DeathZone || ScriptMain.SM.roundMod == EnumRoundMod.SawBlade || ScriptMain.SM.roundMod == EnumRoundMod.Warlord || ScriptMain.SM.roundMod == EnumRoundMod.Perfection) {
                    sliderMisses.gameObject.SetActive(false);
                }
                else {
                    sliderMisses.gameObject.SetActive(true);
                }

                // When speed is shown, the auto-speed slider always returns. The manual slider and
                // banner are switched on only for the listed theme values; for other themes they
                // keep whatever state they had.
                if (GameControl.control.optionSettings.hideSpeed == true) {
                    sliderAutoSpeed.gameObject.SetActive(false);
                    sliderManualSpeed.gameObject.SetActive(false);
                    gameobjectSpeedUpDown.SetActive(false);
                }
                else {
                    sliderAutoSpeed.gameObject.SetActive(true);

                    if ((PlayGlobal.gameMode == EnumGameMode.ArcadeMode && ScriptMain.SM.themes[ScriptMain.SM.theme] == 14) || ScriptMain.SM.themes[ScriptMain.SM.theme] == 15 || ScriptMain.SM.themes[ScriptMain.SM.theme] == 16 || ScriptMain.SM.themes[ScriptMain.SM.theme] == 17 || ScriptMain.SM.themes[ScriptMain.SM.theme] == 18) {
                        sliderManualSpeed.gameObject.SetActive(true);
                        gameobjectSpeedUpDown.SetActive(true);
                    }
                }

                // Scores show only in survival, outside show-off games, and only when the player
                // has not hidden them.
                if (GameControl.control.optionSettings.hideScores == true || PlayGlobal.gameMode != EnumGameMode.Survival || PlayGlobal.showOffGame == true) {
                    gameobjectMyScore.SetActive(false);
                    gameobjectNextScore.SetActive(false);
                    gameobjectTopScore.SetActive(false);
                }
                else {
                    gameobjectMyScore.SetActive(true);
                    gameobjectNextScore.SetActive(true);
                    gameobjectTopScore.SetActive(true);
                }
            }
        }


        //move skills up on cc mod

        if (MainCamera.orthographicSize < 3.6F) {
            // Skill panels are placed by camera size: y −400 below an orthographic size of 3.6,
            // otherwise y −275.
            rectSkillsLeft.anchoredPosition = new Vector2(90, -400);
            rectSkillsRight.anchoredPosition = new Vector2(-90, -400);
        }
        else {
            rectSkillsLeft.anchoredPosition = new Vector2(90, -275);
            rectSkillsRight.anchoredPosition = new Vector2(-90, -275);
        }
    }

    /// <summary>
    /// killCountDigit slots run left to right and are filled by UpdateKillCounter. spriteDigit
    /// holds one sprite per digit value.
    /// </summary>
    [Space(10)]

    //kill counter
    public Image[] killCountDigit;

    //weapon rack
    public Image[] weaponRack;

    //left
    public Image[] horseMiss;

    //sprites
    public Sprite[] spriteDigit;

    //skills
    public Image[] imageSkillTimer;
    public Animator[] animatorSkill;

    /// <summary>
    /// Tints every kill-counter slot, hidden ones included, so a slot revealed later already has
    /// the color.
    /// </summary>
    public void SetKillCounterColor(Color color) {
        for (int i = 0; i < killCountDigit.Length; i++) {
            killCountDigit[i].color = color;
        }
    }

    /// <summary>
    /// Below level 9, the three tier labels slide down 60 units as tierCounter goes from 0 to the
    /// tierData entry for the current mode and level. Vector2.Lerp clamps t, so a counter past the
    /// entry holds the end position. For an entry of 400 and a counter of 200, t is 0.5: top sits
    /// at y 60, middle at 0 and bottom at −60. At level 9 the middle and bottom labels are fixed at
    /// 30 and −30.
    /// </summary>
    public void UpdateSurvivalMap() {
        if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] < 9) {
            rectTierTop.anchoredPosition = Vector2.Lerp(new Vector2(0, 90), new Vector2(0, 30), tierCounter / tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]]);
            rectTierMiddle.anchoredPosition = Vector2.Lerp(new Vector2(0, 30), new Vector2(0, -30), tierCounter / tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]]);
            rectTierBottom.anchoredPosition = Vector2.Lerp(new Vector2(0, -30), new Vector2(0, -90), tierCounter / tierData[(int)PlayerSave.survivalMode, PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]]);
        }
        else {
            rectTierMiddle.anchoredPosition = new Vector2(0, 30);
            rectTierBottom.anchoredPosition = new Vector2(0, -30);
        }

        // The middle label shows level + 1, or a red "top" at level 9. For level 3 the labels read
        // bottom 3, middle 4, top 5.
        if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 1 == 10) {
            textTierMiddle.color = Color.red;
            textTierMiddle.text = "top";
        }
        else {
            textTierMiddle.color = Color.white;
            textTierMiddle.text = (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 1).ToString();
        }

        // The bottom label shows the current level and is hidden at level 0.
        if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 0) {
            rectTierBottom.gameObject.SetActive(false);
        }
        else {
            rectTierBottom.gameObject.SetActive(true);
            textTierBottom.text = (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]).ToString();
        }

        // The top label is hidden at level 9. Otherwise it shows level + 2, or a red "top" at
        // level 8.
        if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] == 9) {
            rectTierTop.gameObject.SetActive(false);
        }
        else {
            rectTierTop.gameObject.SetActive(true);

            if (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 2 == 10) {
                textTierTop.color = Color.red;
                textTierTop.text = "top";
            }
            else
                textTierTop.text = (PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 2).ToString();
        }
    }

    /// <summary>
    /// Serializable so Unity shows these references in the inspector through the tutorial field. It
    /// groups three matching sets of number, word and enemy texts, up and down button objects and
    /// their rects, plus the box, arrow and three-hit objects.
    /// </summary>
    [System.Serializable]
    public struct Tutorial {
        public TextMeshProUGUI textButtonNumber1;
        public TextMeshProUGUI textButtonNumber2;
        public TextMeshProUGUI textButtonNumber3;
        public TextMeshProUGUI textButtonWord1;
        public TextMeshProUGUI textButtonWord2;
        public TextMeshProUGUI textButtonWord3;
        public TextMeshProUGUI textEnemy1;
        public TextMeshProUGUI textEnemy2;
        public TextMeshProUGUI textEnemy3;
        public GameObject objectButtonUp1;
        public GameObject objectButtonUp2;
        public GameObject objectButtonUp3;
        public GameObject objectButtonDown1;
        public GameObject objectButtonDown2;
        public GameObject objectButtonDown3;
        public GameObject objectBox;
        public GameObject objectArrow;
        public GameObject object3Hit;
        public RectTransform rectButtonText1;
        public RectTransform rectButtonText2;
        public RectTransform rectButtonText3;
        public RectTransform rectTextEnemy1;
        public RectTransform rectTextEnemy2;
        public RectTransform rectTextEnemy3;
    }
}
