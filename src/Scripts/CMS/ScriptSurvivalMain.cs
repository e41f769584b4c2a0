/*
 * Runs the survival tower select screen. It lays out one Tower per survival mode side by side,
 * with the camera 12.8 units apart per mode index. Input moves PlayerSave.survivalLevel up or down
 * within the current mode's tower, and FindTargetTowerY turns the chosen tier into a target y plus
 * labels. Update then scrolls the tower toward that target at scrollSpeed and shifts the
 * background for parallax. TowerSwap switches PlayerSave.survivalMode and pans the camera. The
 * moving and swapping flags block input while either motion runs, and Start can play a slow
 * one-off scroll from PlayGlobal.startingSurvivalTier up to the saved tier.
 */
using I2.Loc;
using Kartridge;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptSurvivalMain : MonoBehaviour {
    /// <summary>
    /// When set, Start's first TowerSwap goes to testSurvivalMode, which also overwrites
    /// PlayerSave.survivalMode.
    /// </summary>
    public bool useTestTower;
    public EnumSurvivalMode testSurvivalMode;

    [HideInInspector]
    public Animator animatorButtonPanel;

    [HideInInspector]
    public Tower[] tower;

    [HideInInspector]
    public GameObject imageTowerSwapLeft;
    [HideInInspector]
    public GameObject imageTowerSwapRight;

    [HideInInspector]
    public GameObject objectControlsPC;
    [HideInInspector]
    public GameObject objectControlsConsole;
    [HideInInspector]
    public GameObject prefabStars;
    [HideInInspector]
    public GameObject gameobjectTutorialStartButton;
    [HideInInspector]
    public GameObject gameobjectLocked;
    [HideInInspector]
    public GameObject gameobjectStart;
    [HideInInspector]
    public TextMeshProUGUI textMultiplier;
    public Localize loc;
    public Localize locTextLevelNumber;
    public Localize locTextAttempts;
    public Localize locTextTowerSwapLeft;
    public Localize locTextTowerSwapRight;
    /// <summary>
    /// Scroll speed in units per second: 10 for player-driven moves and 2 for the start cutscene.
    /// Update also reads the value 2 as the cutscene flag.
    /// </summary>
    float scrollSpeed;
    /// <summary>
    /// True while Update is stepping the tower toward its target; it is cleared only when a step
    /// passes the target and is snapped onto it.
    /// </summary>
    bool moving;
    /// <summary>
    /// True from the start of TowerSwap until its end; it blocks tier moves, swaps and Accept.
    /// </summary>
    bool swapping;

    [System.Serializable]
    public class Tower {
        public string name;
        public float height;
        public Transform transformTower;
        public Transform transformBackground;
        public Transform[] transformLevel;
        public SpriteRenderer[] white;

        // find the y value to scroll to
        public float targetTowerY;
        /// <summary>
        /// Enabled on the current mode's tower and disabled on all others by TowerSwap.
        /// </summary>
        public GameObject[] effects;
        /// <summary>
        /// Holds last frame's world y of levels 0 to 9 so Update can tell when a level crosses y
        /// -3.6.
        /// </summary>
        public float[] oldY = new float[10];
    }

    /// <summary>
    /// Needs a GameObject tagged "Button Arrow" with a Button component in the scene.
    /// </summary>
    void Awake() {
        // tell the escape button what method to reference when called
        GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(() => { ButtonEscape(); });
    }

    // Use this for initialization
    void Start() {
        // Default speed; the cutscene branch below lowers it to 2.
        scrollSpeed = 10;

        // Every tower is snapped to its saved tier. For the current mode, when a starting tier is
        // set (not -1), the tower is snapped to the starting tier instead, so Update scrolls from
        // there to the saved tier.
        for (int a = 0; a < tower.Length; a++) {
            // only do regular things if we are not referencing 1-10, or we are in the tutorial with no starting tier
            if (a != (int)PlayerSave.survivalMode || PlayGlobal.startingSurvivalTier == -1) {
                // if the level is 0, then the tower scroll is fixed to 0
                if (PlayerSave.survivalLevel[a] == 0) {
                    tower[a].targetTowerY = 0;
                } else {
                    // the target scroll location is always a positive number
                    tower[a].targetTowerY = -tower[a].transformLevel[PlayerSave.survivalLevel[a]].localPosition.y;
                }
                // force toward the target instead of lerp
                tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].targetTowerY, 0);
            } else {
                // cutscene
                if (PlayGlobal.startingSurvivalTier == 0) {
                    tower[a].targetTowerY = 0;
                } else {
                    // the target scroll location is always a positive number
                    tower[a].targetTowerY = -tower[a].transformLevel[PlayGlobal.startingSurvivalTier].localPosition.y;
                }
                // force toward the target instead of lerp
                tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].targetTowerY, 0);

                // Retargets to the saved tier after the snap, so the distance from the starting
                // tier is what Update animates. For example, starting tier 2 with saved tier 5
                // scrolls from tier 2's position to tier 5's at 2 units per second.
                if (PlayerSave.survivalLevel[a] == 0) {
                    tower[a].targetTowerY = 0;
                } else {
                    // the target scroll location is always a positive number
                    tower[a].targetTowerY = -tower[a].transformLevel[PlayerSave.survivalLevel[a]].localPosition.y;
                }
                // cutscene speed
                scrollSpeed = 2;
                // revert starting tier to -1
                PlayGlobal.startingSurvivalTier = -1;
            }
        }

        // Swapping a mode to itself leaves the camera x unchanged but still runs the 0.2 s loop
        // with swapping set. It then sets the target, labels, effects and arrows for that tower.
        if (useTestTower) {
            // update text type
            StartCoroutine(TowerSwap(testSurvivalMode, testSurvivalMode));
        } else {
            // update text type
            StartCoroutine(TowerSwap(PlayerSave.survivalMode, PlayerSave.survivalMode));
        }

        // Starts every tier overlay transparent; FindTargetTowerY, at the end of the swap above,
        // later dims the locked ones.
        for (int a = 0; a < tower.Length; a++) {
            for (int b = 0; b < tower[a].white.Length; b++) {
                tower[a].white[b].color = Color.clear;
            }
        }
        // Pulse loops forever, so it runs for the lifetime of this component.
        StartCoroutine("Pulse");

        if (PlayGlobal.showSurvivalStartButton) {
            PlayGlobal.showSurvivalStartButton = false;
            gameobjectTutorialStartButton.SetActive(true);
        }

        // THEME

        AudioManager.audioManager.Play("music combat", 1f, false, false, 0, 0f);

        // OPEN CURTAINS

        GameControl.control.scenePrepared = true;
    }

    // Update is called once per frame
    void Update() {
        // The whole frame, including scrolling and input, is skipped while the screen is being
        // resized.
        if (!GameControl.control.optionSettings.resizingScreen) {
            // customize corner
            if (PlayGlobal.customizePanelClosed) {
                // Consumes the flag and skips the rest of this one frame after the customize panel
                // closes, so no scrolling or input runs on that frame.
                PlayGlobal.customizePanelClosed = false;
                return;
            }

            GameControl.control.SpecialCode("LRRL", "music");

            // Only the current mode's tower scrolls; the others stay where Start placed them.
            int a = (int)PlayerSave.survivalMode;

            // Upward step of deltaTime times scrollSpeed, snapped back if it overshoots. Example:
            // y 4.95, target 5, speed 10, dt 0.016 gives 5.11, which is reset to 5 and clears
            // moving.
            if (tower[a].transformTower.position.y < tower[a].targetTowerY) {
                moving = true;
                tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].transformTower.position.y + Time.deltaTime * scrollSpeed, 0);
                // check lock
                if (tower[a].transformTower.position.y > tower[a].targetTowerY) {
                    // don't relock until level is complete
                    moving = false;
                    // lock to target
                    tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].targetTowerY, 0);
                }
            }

            // Downward step. The positions are recorded before moving so the cutscene crossing
            // test can compare before and after.
            if (tower[a].transformTower.position.y > tower[a].targetTowerY) {
                moving = true;
                // record the current positions of all the levels
                for (int b = 0; b < tower[a].oldY.Length; b++) {
                    tower[a].oldY[b] = tower[a].transformLevel[b].position.y;
                }
                tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].transformTower.position.y - Time.deltaTime * scrollSpeed, 0);
                // A speed of exactly 2 only comes from Start's cutscene branch, because ButtonUp
                // and ButtonDown reset it to 10.
                if (scrollSpeed == 2) {
                    // when in cutscene, add stars when a thing passes the bottom
                    for (int b = 0; b < tower[a].oldY.Length; b++) {
                        // Fires only on the frame a level goes from at or above -3.6 to below it,
                        // so each level spawns at most one star per crossing. The star is placed
                        // at the tower's x and turned 45 degrees.
                        if (tower[a].transformLevel[b].position.y < -3.6f && tower[a].oldY[b] >= -3.6f) {
                            Instantiate(prefabStars, new Vector3(tower[a].transformTower.position.x, -3.6f, 0), Quaternion.Euler(0, 0, 45));
                        }
                    }
                }
                // check lock
                if (tower[a].transformTower.position.y < tower[a].targetTowerY) {
                    // don't relock until level is complete
                    moving = false;
                    // lock to target
                    tower[a].transformTower.position = new Vector3(tower[a].transformTower.position.x, tower[a].targetTowerY, 0);
                }
            }

            // Parallax: the background local y runs from 0 to -7.2 as the tower local y runs from
            // 0 to height. Lerp clamps beyond those ends. For example, height 20 and tower y 10
            // give -3.6.
            tower[a].transformBackground.localPosition = new Vector3(tower[a].transformBackground.localPosition.x, Mathf.Lerp(0, -7.2f, tower[a].transformTower.localPosition.y / tower[a].height), 0);

            // Tier moves, swaps and Accept are all ignored while the options panel is open.
            if (!GameControl.control.optionsPanel.activeSelf) {
                Move();

                // Accept is refused during a swap but allowed mid-scroll.
                if (!swapping) {
                    if (!GameControl.control.optionsPanel.activeSelf && GameControl.control.player1.GetButtonDown("UI Accept")) {
                        ButtonPlay();
                    }
                }
            }

            // Animator.Play with normalized time 0 is called every frame, so the prompt animation
            // is held at its first frame for the active device.
            if (GameControl.control.inputInControl == EnumPlatform.Computer) {
                // anim
                animatorButtonPanel.Play("pc", 0, 0);
                // objects
                objectControlsPC.SetActive(true);
                objectControlsConsole.SetActive(false);
            } else {
                if (GameControl.control.inputInControl == EnumPlatform.PS4) {
                    // anim
                    animatorButtonPanel.Play("ps4", 0, 0);
                } else if (GameControl.control.inputInControl == EnumPlatform.Switch) {
                    // anim
                    animatorButtonPanel.Play("switch", 0, 0);
                } else {
                    // anim
                    animatorButtonPanel.Play("xbox", 0, 0);
                }
                // objects
                objectControlsPC.SetActive(false);
                objectControlsConsole.SetActive(true);
            }

            GameControl.control.EscapeOptions(ButtonEscape);
        }
    }

    /// <summary>
    /// l is a tier index from 0 to 9 in the current mode's tower. Callers set
    /// PlayerSave.survivalLevel first and then pass it here, so the target Update scrolls toward
    /// and the labels always match the saved tier.
    /// </summary>
    void FindTargetTowerY(int l) {
        int a = (int)PlayerSave.survivalMode;
        // if the level is 0, then the tower scroll is fixed to 0
        if (l == 0) {
            tower[a].targetTowerY = 0;
        } else {
            // the target scroll location is always a positive number
            tower[a].targetTowerY = -tower[a].transformLevel[l].localPosition.y;
        }
        // The label is one-based: l = 3 shows " 4".
        locTextLevelNumber.TermSuffix = " " + (l + 1);
        locTextLevelNumber.SetTerm("tier");
        // Attempts are read from PlayerSave.attempts at [mode, tier], placed after three spaces.
        locTextAttempts.TermSuffix = "   " + PlayerSave.attempts[a, l];
        locTextAttempts.SetTerm("attempts");

        // 1, 2, 5, 10, 20, 35, 50, 75, 100 and 200
        if (l == 0) {
            // Indices outside 0 to 9 match no branch and leave the previous multiplier text in
            // place.
            textMultiplier.text = " x" + 1;
        }
        if (l == 1) {
            textMultiplier.text = " x" + 2;
        }
        if (l == 2) {
            textMultiplier.text = " x" + 5;
        }
        if (l == 3) {
            textMultiplier.text = " x" + 10;
        }
        if (l == 4) {
            textMultiplier.text = " x" + 20;
        }
        if (l == 5) {
            textMultiplier.text = " x" + 35;
        }
        if (l == 6) {
            textMultiplier.text = " x" + 50;
        }
        if (l == 7) {
            textMultiplier.text = " x" + 75;
        }
        if (l == 8) {
            textMultiplier.text = " x" + 100;
        }
        if (l == 9) {
            textMultiplier.text = " x" + 200;
        }

        // Normal is tested by its integer value 0; each of the six named modes sets its own
        // description term, and any other mode keeps the old text.
        if ((int)PlayerSave.survivalMode == 0) {
            loc.SetTerm("climb to earn higher scores");
        }
        if (PlayerSave.survivalMode == EnumSurvivalMode.Blind) {
            loc.SetTerm("hidden attack bars");
        }
        if (PlayerSave.survivalMode == EnumSurvivalMode.Luca) {
            loc.SetTerm("no luca no");
        }
        if (PlayerSave.survivalMode == EnumSurvivalMode.Baby) {
            loc.SetTerm("no ruddiger no");
        }
        if (PlayerSave.survivalMode == EnumSurvivalMode.Coop) {
            loc.SetTerm("tag team with a friend locally");
        }
        if (PlayerSave.survivalMode == EnumSurvivalMode.CoopBlind) {
            loc.SetTerm("tag team with a friend and hidden bars");
        }

        // Locked tiers of the current mode get a half-transparent black overlay; unlocked tiers
        // keep whatever color they already have.
        for (int b = 0; b < 10; b++) {
            if (!PlayerSave.survivalTowerUnlocked[(int)PlayerSave.survivalMode, b]) {
                tower[(int)PlayerSave.survivalMode].white[b].color = new Color(0, 0, 0, .5f);
            }
        }
    }

    /// <summary>
    /// Fades the current tier's overlay alpha between 0 and 0.25, taking half a second each way
    /// (time advances at twice deltaTime). Time is clamped so each half ends exactly at 1 or 0.
    /// Mode and level are read every frame, so the pulse follows the selection and overwrites that
    /// tier's lock dimming.
    /// </summary>
    IEnumerator Pulse() {
        float time = 0;

        while (true) {
            do {
                time += Time.deltaTime * 2;
                if (time > 1) {
                    time = 1;
                }
                tower[(int)PlayerSave.survivalMode].white[PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]].color = new Color(1, 1, 1, Mathf.Lerp(0f, .25f, time));
                yield return null;
            } while (time < 1);

            do {
                time -= Time.deltaTime * 2;
                if (time < 0) {
                    time = 0;
                }
                tower[(int)PlayerSave.survivalMode].white[PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]].color = new Color(1, 1, 1, Mathf.Lerp(0f, .25f, time));
                yield return null;
            } while (time > 0);
        }
    }


    // Move up and down matrix of towers
    void Move() {
        // Selection input is read only while the tower is not scrolling and no swap is running.
        if (!moving && !swapping) {
            // scrolls matrix up and down with the mouse wheel
            if (GameControl.control.inputInControl == EnumPlatform.Computer) {
                // Only with keyboard and mouse: a negative wheel axis steps down one tier, a
                // positive one steps up.
                if (Input.GetAxis("Mouse Wheel") != 0) {
                    if (Input.GetAxis("Mouse Wheel") < 0) {
                        ButtonDown();
                    }
                    if (Input.GetAxis("Mouse Wheel") > 0) {
                        ButtonUp();
                    }
                }
            }
            if (GameControl.control.player1.GetButtonDown("UI Up")) {
                ButtonUp();
            }
            if (GameControl.control.player1.GetButtonDown("UI Down")) {
                ButtonDown();
            }
            if (GameControl.control.player1.GetButtonDown("UI Left")) {
                ButtonTowerModeSwapLeft();
            }
            if (GameControl.control.player1.GetButtonDown("UI Right")) {
                ButtonTowerModeSwapRight();
            }
        }

        // move start position particle to the current white circle
        int a = (int)PlayerSave.survivalMode;
        // Runs even during scrolls and swaps, so the start marker tracks the selected tier's
        // sprite as it moves.
        gameobjectStart.transform.position = tower[a].white[PlayerSave.survivalLevel[a]].transform.position;
    }

    /// <summary>
    /// Sets the global game mode and blind flag that the play state reads. Blind is on for the
    /// Blind, CoopBlind and Baby modes.
    /// </summary>
    public void ButtonPlay() {
        PlayGlobal.gameMode = EnumGameMode.Survival;
        if (PlayerSave.survivalMode == EnumSurvivalMode.Blind || PlayerSave.survivalMode == EnumSurvivalMode.CoopBlind || PlayerSave.survivalMode == EnumSurvivalMode.Baby) {
            PlayGlobal.blind = true;
        } else {
            PlayGlobal.blind = false;
        }
        // In demo mode, any mode with a nonzero index, or a level index above 3 (shown as tier 5
        // or higher) in tower 0, goes to the demo video state instead of play.
        if (GameControl.control.demoMode && ((int)PlayerSave.survivalMode != 0 || PlayerSave.survivalLevel[0] > 3)) {
            // go to sleep timeout video player then play
            PlayGlobal.video = EnumVideo.Demo;
            GameControl.control.StartCoroutine("GotoState", "video");
        } else {
            // go to instruction screens
            GameControl.control.StartCoroutine("GotoState", "play");
        }
    }

    /// <summary>
    /// Tiers run 0 to 9. Climbing needs the next tier's survivalTowerUnlocked flag; level 9 gets
    /// the top-of-tower message instead, because 10 is not less than 10.
    /// </summary>
    public void ButtonUp() {
        if (!moving && !swapping) {
            int a = (int)PlayerSave.survivalMode;
            if (PlayerSave.survivalLevel[a] + 1 < 10) {
                if (PlayerSave.survivalTowerUnlocked[a, PlayerSave.survivalLevel[a] + 1]) {
                    // Restores normal speed, since the cutscene may have left it at 2.
                    scrollSpeed = 10;
                    PlayerSave.survivalLevel[a]++;
                    FindTargetTowerY(PlayerSave.survivalLevel[a]);
                    // turn off lock image
                    for (int b = 0; b < tower[a].white.Length; b++) {
                        tower[a].white[b].color = Color.clear;
                    }
                    AudioManager.audioManager.Play("moving up survival tower");
                } else {
                    // Shows the lock marker at the world position of the blocked tier. The text
                    // panel is created only if none is active, so repeated presses don't open
                    // more.
                    gameobjectLocked.SetActive(true);
                    gameobjectLocked.transform.position = tower[(int)PlayerSave.survivalMode].transformLevel[PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] + 1].position;
                    if (!GameControl.control.textPanel.active) {
                        GameControl.control.CreateTextPanel(new List<string>() { "text panel/the next tier is locked" }, "survival tower lock");
                    }
                }
            } else {
                if (!GameControl.control.textPanel.active) {
                    GameControl.control.CreateTextPanel(new List<string>() { "text panel/you've reached the top of the tower" }, "survival tower top");
                }
            }
        }
    }

    public void ButtonDown() {
        // The level - 1 >= 0 test makes tier 0 the floor. The lower tier's unlock flag is not
        // checked.
        if (!moving && !swapping && PlayerSave.survivalLevel[(int)PlayerSave.survivalMode] - 1 >= 0) {
            // Hides any lock marker left by a blocked ButtonUp.
            gameobjectLocked.SetActive(false);
            scrollSpeed = 10;
            // revert a level, but don't let that level be locked
            int a = (int)PlayerSave.survivalMode;
            PlayerSave.survivalLevel[a]--;
            FindTargetTowerY(PlayerSave.survivalLevel[a]);
            // turn off lock image
            for (int b = 0; b < tower[a].white.Length; b++) {
                tower[a].white[b].color = Color.clear;
            }
            AudioManager.audioManager.Play("moving down survival tower");
        }
    }

    /// <summary>
    /// Modes come in pairs: Normal/Blind, Luca/Baby and Coop/CoopBlind. Left moves from the second
    /// mode of a pair to the first. TowerSwap changes PlayerSave.survivalMode before its first
    /// yield, so a later test here sees the new mode, and none of these pairs leads into another.
    /// </summary>
    public void ButtonTowerModeSwapLeft() {
        if (!moving && !swapping) {
            if (PlayerSave.survivalMode == EnumSurvivalMode.Blind) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.Normal));
            }
            if (PlayerSave.survivalMode == EnumSurvivalMode.Baby) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.Luca));
            }
            if (PlayerSave.survivalMode == EnumSurvivalMode.CoopBlind) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.Coop));
            }
        }
    }
    
    public void ButtonTowerModeSwapRight() {
        if (!moving && !swapping) {
            // Right needs the first-tier unlock flag of the destination mode, read at the literal
            // indices 1, 3 and 5.
            if (PlayerSave.survivalMode == EnumSurvivalMode.Normal && PlayerSave.survivalTowerUnlocked[1, 0]) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.Blind));
            }
            if (PlayerSave.survivalMode == EnumSurvivalMode.Luca && PlayerSave.survivalTowerUnlocked[3, 0]) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.Baby));
            }
            if (PlayerSave.survivalMode == EnumSurvivalMode.Coop && PlayerSave.survivalTowerUnlocked[5, 0]) {
                StartCoroutine(TowerSwap(PlayerSave.survivalMode, EnumSurvivalMode.CoopBlind));
            }
        }
    }

    /// <summary>
    /// Runs synchronously up to the first yield, so swapping and the new mode take effect before
    /// StartCoroutine returns. The camera x is the mode index times 12.8; for example, index 0 to 1
    /// pans from 0 to 12.8 over about 0.2 s, because time grows at five times deltaTime.
    /// </summary>
    IEnumerator TowerSwap(EnumSurvivalMode fromMode, EnumSurvivalMode toMode) {
        swapping = true;

        PlayerSave.survivalMode = toMode;

        float time = 0f;
        float cameraStartX = (int)fromMode * 12.8f;
        float cameraEndX = (int)toMode * 12.8f;

        // lerp
        do {
            time += Time.deltaTime * 5f;
            if (time > 1f) {
                time = 1f;
            }
            // The camera y stays at 0 and z at -10, so only the horizontal position changes.
            Camera.main.transform.position = new Vector3(Mathf.Lerp(cameraStartX, cameraEndX, time), 0, -10f);

            yield return null;
        } while (time < 1f);

        // Targets and labels are refreshed only after the pan ends, using the new tower's saved
        // tier.
        FindTargetTowerY(PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]);

        // special effects
        for (int a = 0; a < tower.Length; a++) {
            if (a == (int)PlayerSave.survivalMode) {
                for (int b = 0; b < tower[a].effects.Length; b++) {
                    tower[a].effects[b].SetActive(true);
                }
            } else {
                for (int b = 0; b < tower[a].effects.Length; b++) {
                    tower[a].effects[b].SetActive(false);
                }
            }
        }

        // Arrow rules: the left arrow shows on the second mode of each pair, and the right arrow
        // shows on the first mode only if its partner's tier-0 unlock is set. Normal and Blind set
        // no arrow text, so those arrows keep the terms from earlier swaps.
        if ((int)PlayerSave.survivalMode == (int)EnumSurvivalMode.Normal) {
            imageTowerSwapLeft.SetActive(false);
            if (PlayerSave.survivalTowerUnlocked[1, 0]) {
                imageTowerSwapRight.SetActive(true);
            } else {
                imageTowerSwapRight.SetActive(false);
            }
        }

        if (PlayerSave.survivalMode == EnumSurvivalMode.Blind) {
            imageTowerSwapLeft.SetActive(true);
            imageTowerSwapRight.SetActive(false);
        }

        if (PlayerSave.survivalMode == EnumSurvivalMode.Luca) {
            imageTowerSwapLeft.SetActive(false);
            if (PlayerSave.survivalTowerUnlocked[(int)EnumSurvivalMode.Baby, 0]) {
                imageTowerSwapRight.SetActive(true);
                locTextTowerSwapRight.SetTerm("baby");
            } else {
                imageTowerSwapRight.SetActive(false);
            }
        }

        if (PlayerSave.survivalMode == EnumSurvivalMode.Baby) {
            imageTowerSwapLeft.SetActive(true);
            locTextTowerSwapLeft.SetTerm("luca");
            imageTowerSwapRight.SetActive(false);
        }

        if (PlayerSave.survivalMode == EnumSurvivalMode.Coop) {
            imageTowerSwapLeft.SetActive(false);
            if (PlayerSave.survivalTowerUnlocked[(int)EnumSurvivalMode.CoopBlind, 0]) {
                imageTowerSwapRight.SetActive(true);
                locTextTowerSwapRight.SetTerm("blind");
            } else {
                imageTowerSwapRight.SetActive(false);
            }
        }

        if (PlayerSave.survivalMode == EnumSurvivalMode.CoopBlind) {
            imageTowerSwapLeft.SetActive(true);
            locTextTowerSwapLeft.SetTerm("normal");
            imageTowerSwapRight.SetActive(false);
        }

        // unlock
        swapping = false;
    }

    /// <summary>
    /// Wired to the "Button Arrow" click in Awake and passed to EscapeOptions every frame; it goes
    /// to the title state and plays a click.
    /// </summary>
    public void ButtonEscape() {
        GameControl.control.StartCoroutine("GotoState", "title");
        AudioManager.audioManager.Play("UI click");
    }
}
