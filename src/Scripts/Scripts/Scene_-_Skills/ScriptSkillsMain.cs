/*
 * Runs the skill screen, where the player spends a pool of gems on skills; each skill holds 0 to 3
 * gems, stored in PlayerSave.skillStars. Start draws every box from the saved counts, computes the
 * unspent total, selects the first box and picks music by title version. Update scrolls the panel,
 * moves the selection, routes add, remove and reset input, and swaps the device prompts.
 * IncreaseStars and DecreaseStars change one count, then refresh the box visuals, the total
 * through StarText and the skill's timer maximum through UpdateTimer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptSkillsMain : MonoBehaviour
{
    /// <summary>
    /// Static handle to this screen, set in Awake, that other scripts use to reach it.
    /// </summary>
    public static ScriptSkillsMain SSM;

    /// <summary>
    /// Gems left to spend: PlayerSave.skillUnusedStars minus every placed gem, recomputed by
    /// StarText. Add only works above zero, and at zero the add prompts switch to their out-of-gems
    /// text.
    /// </summary>
    public int myStarTotal;

    public Scrollbar scrollBar;
    /// <summary>
    /// Seconds the skill points panel stays visible; Update counts it down and shows the panel
    /// while it is positive.
    /// </summary>
    public float showSkillPointsTimer = 0;
    public Button buttonAdd;
    public Button buttonRemove;

    public RectTransform boxPanel;
    public RectTransform background;
    public RectTransform selection;

    public GameObject gameobjectFlare;
    public GameObject gameobjectFlareExit;
    public GameObject gameobjectSkillPointsPanel;

    public Image imageAddPS4;
    public Image imageRemovePS4;
    public Image imageAddXbox;
    public Image imageRemoveXbox;

    public TextMeshProUGUI textUnusedStars;
    public TextMeshProUGUI textPercentComplete;

    public I2.Loc.Localize locTextAddPC;
    public I2.Loc.Localize locTextAddXbox;
    public I2.Loc.Localize locTextAddPS4;
    public I2.Loc.Localize locTextAddSwitch;

    public Animator animatorButtonPanel;
    public Animator animatorButtonAddPC;
    public Animator animatorButtonRemovePC;
    public Animator animatorButtonAddXbox;
    public Animator animatorButtonRemoveXbox;
    public Animator animatorButtonAddPS4;
    public Animator animatorButtonRemovePS4;
    public Animator animatorUnusedStars;

    /// <summary>
    /// Indexed by a skill's gem count from 0 to 3, so each array needs at least four sprites.
    /// </summary>
    public Sprite[] spriteBoxBack;
    public Sprite[] spriteBoxFront;

    /// <summary>
    /// One entry per skill box, using the same index as PlayerSave.skillStars; navigation expects
    /// 26 boxes in two columns of 13.
    /// </summary>
    public ButtonStats[] buttonStats;

    /// <summary>
    /// Index of the highlighted box: 0 to 12 in the left column, 13 to 25 in the right.
    /// </summary>
    private int skillSelected;
    /// <summary>
    /// Scroll tween progress. SelectBox sets it to 1, and Update runs it down to 0 over 0.2 seconds
    /// while it moves the scrollbar from scrollbarStartValue to scrollbarEndValue.
    /// </summary>
    private float timer;
    private float scrollbarStartValue;
    private float scrollbarEndValue;

    /// <summary>
    /// Serializable so the per-box references can be set in the Inspector; star holds the three gem
    /// icons, which are shown in order as gems are added.
    /// </summary>
    [System.Serializable]
    public struct ButtonStats
    {
        public Animator animator;
        public RectTransform rectBox;
        public Button buttonBox;
        public Image boxBack;
        public Image boxFront;
        public RawImage rawImageBack;
        public RawImage rawImageMiddle;
        public Image[] star;
    }

    void Awake()
    {
        // Routes the tagged arrow button to the same exit as the back input; the tagged object
        // must exist when Awake runs, or GetComponent is called on nothing.
        SSM = this;

        GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(delegate { ButtonEscape(); });
    }

    // Use this for initialization
    void Start()
    {
        myStarTotal = 0;

        // Rebuilds every box from the save: star icon j is shown when the skill holds more than j
        // gems, so a skill with 2 gems shows icons 0 and 1.
        for (int i = 0; i < buttonStats.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (PlayerSave.skillStars[i] > j)
                {
                    buttonStats[i].star[j].enabled = true;
                }
                else
                {
                    buttonStats[i].star[j].enabled = false;
                }
            }

            buttonStats[i].boxBack.sprite = spriteBoxBack[PlayerSave.skillStars[i]];
            buttonStats[i].boxFront.sprite = spriteBoxFront[PlayerSave.skillStars[i]];
            buttonStats[i].boxFront.SetNativeSize();
        }

        // Passing false refreshes the add and remove buttons without playing their highlight
        // animations on load.
        ManageButtonInteractable(false);

        // Sets myStarTotal, which IncreaseStars and the prompt text in Update read afterwards.
        StarText();

        skillSelected = 0;
        // SelectBox also starts a scroll tween toward box 0 and replays the button highlights.
        SelectBox(skillSelected);

        // Start music
        if (PlayerSave.titleVersion == 0)
        {
            AudioManager.audioManager.Play("music skills common");
        }
        if (PlayerSave.titleVersion == 1)
        {
            AudioManager.audioManager.Play("music skills uncommon");
        }
        if (PlayerSave.titleVersion == 2)
        {
            AudioManager.audioManager.Play("music skills rare");
        }
        if (PlayerSave.titleVersion == 3)
        {
            AudioManager.audioManager.Play("music skills mythic");
        }

        // The voice line plays, and Update shows the intro text panel, only until
        // firstEnterSkillsScreen is set.
        if (!PlayerSave.firstEnterSkillsScreen)
        {
            AudioManager.audioManager.Play("voice 58", 1, false, false, -1);
        }

        GameControl.control.scenePrepared = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing on this screen updates while the screen is being resized.
        if (!GameControl.control.optionSettings.resizingScreen)
        {
            // In the frame the customize panel reports closing, this branch only clears the flag,
            // so no input, scrolling or panel visibility is processed that frame.
            if (PlayGlobal.customizePanelClosed)
            {
                PlayGlobal.customizePanelClosed = false;
            }
            else
            {
                // While the loading bar is shown, input and scrolling are skipped, but the skill
                // points panel and scrollbar visibility below still update.
                if (!GameControl.control.loadingBar.activeSelf)
                {
                    // Text
                    if (!PlayerSave.firstEnterSkillsScreen && !GameControl.control.changingScene)
                    {
                        // The flag is set before the panel is created, so the panel is created
                        // only once.
                        PlayerSave.firstEnterSkillsScreen = true;

                        GameControl.control.CreateTextPanel(new List<string>() { "text panel/the more gems you put into a skill" }, "skill info 1");
                    }

                    // Box screen pos
                    boxPanel.anchoredPosition = new Vector2(0, Mathf.Lerp(-(boxPanel.sizeDelta.y / 2 - 360), boxPanel.sizeDelta.y / 2 - 360, scrollBar.value));
                    // The box panel above slides between −(height/2 − 360) and +(height/2 − 360)
                    // as the scrollbar goes from 0 to 1, e.g. a height of 3000 gives −1140 to
                    // 1140; the background only moves between −360 and 360.
                    background.anchoredPosition = new Vector2(0, Mathf.Lerp(-360, 360, scrollBar.value));

                    // Mouse wheel input
                    if (GameControl.control.inputInControl == EnumPlatform.PC)
                    {
                        // Wheel down (negative) raises the scrollbar value by 0.05 and wheel up
                        // lowers it; the Scrollbar keeps its value within 0 to 1.
                        if (Input.GetAxis("Mouse Wheel") != 0f)
                        {
                            if (Input.GetAxis("Mouse Wheel") < 0f)
                            {
                                scrollBar.value += 0.05f;
                            }

                            if (Input.GetAxis("Mouse Wheel") > 0f)
                            {
                                scrollBar.value -= 0.05f;
                            }
                        }
                    }

                    // Navigation and gem input are both ignored while a text panel is open.
                    if (!GameControl.control.textPanel.active)
                    {
                        // Input UI Up
                        if (GameControl.control.player1.GetButtonDown("UI Up"))
                        {
                            // Up and down stay in the current column: the top boxes 0 and 13 can't
                            // go up, and the bottom boxes 12 and 25 can't go down.
                            if (skillSelected > 0 && skillSelected < 13)
                            {
                                skillSelected--;
                                SelectBox(skillSelected);
                            }
                            else if (skillSelected > 13 && skillSelected < 26)
                            {
                                skillSelected--;
                                SelectBox(skillSelected);
                            }
                        }
                        // Input UI Down
                        else if (GameControl.control.player1.GetButtonDown("UI Down"))
                        {
                            if (skillSelected >= 0 && skillSelected < 12)
                            {
                                skillSelected++;
                                SelectBox(skillSelected);
                            }
                            else if (skillSelected >= 13 && skillSelected < 25)
                            {
                                skillSelected++;
                                SelectBox(skillSelected);
                            }
                        }
                        // Input UI Left
                        else if (GameControl.control.player1.GetButtonDown("UI Left"))
                        {
                            // Left and right jump by 13 to the same row in the other column, e.g.
                            // box 4 and box 17.
                            if (skillSelected >= 13)
                            {
                                skillSelected -= 13;
                                SelectBox(skillSelected);
                            }
                        }
                        // Input UI Right
                        else if (GameControl.control.player1.GetButtonDown("UI Right"))
                        {
                            if (skillSelected < 13)
                            {
                                skillSelected += 13;
                                SelectBox(skillSelected);
                            }
                        }
                    }

                    if (!GameControl.control.textPanel.active)
                    {
                        // Input A or Click
                        if (GameControl.control.player1.GetButtonDown("UI Accept"))
                        {
                            IncreaseStars();
                        }

                        // Input X or Delete
                        if (GameControl.control.player1.GetButtonDown("UI Button Left"))
                        {
                            DecreaseStars();
                        }

                        // Input Y or End
                        if (GameControl.control.player1.GetButtonDown("UI Button Up"))
                        {
                            ResetStars();
                        }
                    }

                    // Change button sprite
                    if (myStarTotal > 0 && locTextAddPC.Term != "add")
                    {
                        // Each add prompt changes only when its term differs, so SetTerm isn't
                        // called every frame.
                        locTextAddPC.SetTerm("add");
                    }
                    if (myStarTotal > 0 && locTextAddXbox.Term != "add")
                    {
                        locTextAddXbox.SetTerm("add");
                    }
                    if (myStarTotal > 0 && locTextAddPS4.Term != "add")
                    {
                        locTextAddPS4.SetTerm("add");
                    }
                    if (myStarTotal > 0 && locTextAddSwitch.Term != "add")
                    {
                        locTextAddSwitch.SetTerm("add");
                    }
                    // At zero every add prompt reads out of gems; only totals of exactly zero or
                    // above zero switch a prompt.
                    if (myStarTotal == 0 && locTextAddPC.Term != "out of gems")
                    {
                        locTextAddPC.SetTerm("out of gems");
                    }
                    if (myStarTotal == 0 && locTextAddXbox.Term != "out of gems")
                    {
                        locTextAddXbox.SetTerm("out of gems");
                    }
                    if (myStarTotal == 0 && locTextAddPS4.Term != "out of gems")
                    {
                        locTextAddPS4.SetTerm("out of gems");
                    }
                    if (myStarTotal == 0 && locTextAddSwitch.Term != "out of gems")
                    {
                        locTextAddSwitch.SetTerm("out of gems");
                    }

                    // Button panel
                    if (GameControl.control.inputInControl == EnumPlatform.PC)
                    {
                        // The prompt panel is replayed from frame 0 every frame to match the
                        // current input device; any device other than PC, PS4 or Switch gets the
                        // Xbox prompts.
                        animatorButtonPanel.Play("pc", 0, 0);
                    }
                    else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                    {
                        animatorButtonPanel.Play("ps4", 0, 0);
                    }
                    else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                    {
                        animatorButtonPanel.Play("switch", 0, 0);
                    }
                    else
                    {
                        animatorButtonPanel.Play("xbox", 0, 0);
                    }

                    // Interpolating from end to start by timer to the fifth power eases out: at
                    // timer 0.5, after 0.1 seconds, the scrollbar is already about 97% of the way
                    // to scrollbarEndValue.
                    if (timer > 0)
                    {
                        timer -= Time.deltaTime * 5;

                        if (timer < 0)
                        {
                            timer = 0;
                        }

                        scrollBar.value = Mathf.Lerp(scrollbarEndValue, scrollbarStartValue, Mathf.Pow(timer, 5));
                    }

                    // Button animation
                    for (int i = 0; i < buttonStats.Length; i++)
                    {
                        // Offsets the UV rects by Time.time so both texture layers scroll
                        // sideways, the back layer at half the middle layer's speed.
                        buttonStats[i].rawImageBack.uvRect = new Rect(Time.time / 2, 0, 1, 1);
                        buttonStats[i].rawImageMiddle.uvRect = new Rect(Time.time, 0, 1, 1);
                    }

                    // Back button
                    GameControl.control.EscapeOptions(ButtonEscape);
                }

                // Show skill points
                if (showSkillPointsTimer > 0)
                {
                    showSkillPointsTimer -= Time.deltaTime;

                    gameobjectSkillPointsPanel.SetActive(true);
                }
                else
                {
                    gameobjectSkillPointsPanel.SetActive(false);
                }

                // Scrollbar display
                if (GameControl.control.inputInControl != EnumPlatform.PC)
                {
                    // The scrollbar only appears for PC input; on other devices the view follows
                    // box selection through the scroll tween.
                    scrollBar.gameObject.SetActive(false);
                }
                else
                {
                    scrollBar.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Enables add unless the selected skill is full at 3, and remove unless it is empty at 0. When
    /// a button is disabled, its PS4 or Xbox glyph is dimmed to grey at half alpha. With animate
    /// true, each enabled button also replays its highlight for the current PC, Xbox or PS4 input.
    /// </summary>
    public void ManageButtonInteractable(bool animate = true)
    {
        // Add button
        if (PlayerSave.skillStars[skillSelected] == 3)
        {
            buttonAdd.interactable = false;

            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imageAddPS4.color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                imageAddXbox.color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
            }
        }
        else
        {
            buttonAdd.interactable = true;
            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imageAddPS4.color = Color.white;
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                imageAddXbox.color = Color.white;
            }

            if (animate)
            {
                // Animate button
                if (GameControl.control.inputInControl == EnumPlatform.PC)
                {
                    animatorButtonAddPC.Play("add active (pc)", 0, 0);
                }
                if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
                {
                    animatorButtonAddXbox.Play("add active (console)", 0, 0);
                }
                if (GameControl.control.inputInControl == EnumPlatform.PS4)
                {
                    animatorButtonAddPS4.Play("add active (console)", 0, 0);
                }
            }
        }

        // Remove button
        if (PlayerSave.skillStars[skillSelected] == 0)
        {
            buttonRemove.interactable = false;

            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imageRemovePS4.color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                imageRemoveXbox.color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
            }
        }
        else
        {
            buttonRemove.interactable = true;
            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imageRemovePS4.color = Color.white;
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                imageRemoveXbox.color = Color.white;
            }

            if (animate)
            {
                // Animate button
                if (GameControl.control.inputInControl == EnumPlatform.PC)
                {
                    animatorButtonRemovePC.Play("remove active", 0, 0);
                }
                if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
                {
                    animatorButtonRemoveXbox.Play("remove active", 0, 0);
                }
                if (GameControl.control.inputInControl == EnumPlatform.PS4)
                {
                    animatorButtonRemovePS4.Play("remove active", 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Moves input focus and the highlight frame to a box, refreshes the buttons with animation and
    /// starts the scroll tween. The target maps the box's anchored y linearly: y 1182 gives 0, y
    /// −1218 gives 1 and y −18 gives 0.5, and Mathf.Lerp clamps anything beyond that range into 0
    /// to 1.
    /// </summary>
    void SelectBox(int box)
    {
        buttonStats[box].buttonBox.Select();

        selection.anchoredPosition = buttonStats[box].rectBox.anchoredPosition;

        ManageButtonInteractable();

        timer = 1;
        scrollbarStartValue = scrollBar.value;
        scrollbarEndValue = Mathf.Lerp(0, 1, (buttonStats[box].rectBox.anchoredPosition.y - 1182) / -2400);
    }

    /// <summary>
    /// Adds one gem when any are unspent and the skill holds fewer than 3. The icon at the old
    /// count is shown before the count rises, so going from 1 to 2 enables icon 1. The box sprites
    /// then swap, the total is recomputed, feedback plays and the skill's timer is refreshed. With
    /// none left, an error plays instead; a full skill with gems left gets only the achievement
    /// call.
    /// </summary>
    public void IncreaseStars()
    {
        if (myStarTotal > 0)
        {
            if (PlayerSave.skillStars[skillSelected] < 3)
            {
                buttonStats[skillSelected].star[PlayerSave.skillStars[skillSelected]].enabled = true;
                PlayerSave.skillStars[skillSelected]++;
                buttonStats[skillSelected].boxBack.sprite = spriteBoxBack[PlayerSave.skillStars[skillSelected]];
                buttonStats[skillSelected].boxFront.sprite = spriteBoxFront[PlayerSave.skillStars[skillSelected]];
                buttonStats[skillSelected].boxFront.SetNativeSize();

                ManageButtonInteractable(false);

                StarText();

                // Audio
                AudioManager.audioManager.Play("add gem", 1, false, false, -1);

                // Animation
                buttonStats[skillSelected].animator.Play("shake", 0, 0);
                // The animator layer index equals the new gem count, 1 to 3.
                buttonStats[skillSelected].animator.Play("star", PlayerSave.skillStars[skillSelected], 0);

                // Update timer
                UpdateTimer(skillSelected);

                // Unused stars animation
                animatorUnusedStars.Play("unused stars (scale)", 0, 0);
            }
        }
        else if (myStarTotal == 0)
        {
            // Animate UI error
            animatorUnusedStars.Play("unused stars", 0, 0);

            // Audio
            AudioManager.audioManager.Play("UI wrong", 1, false, false, -1);

            // Animate add button
            if (GameControl.control.inputInControl == EnumPlatform.PC)
            {
                animatorButtonAddPC.Play("add active (pc)", 0, 0);
            }
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                animatorButtonAddXbox.Play("add active (console)", 0, 0);
            }
            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                animatorButtonAddPS4.Play("add active (console)", 0, 0);
            }
        }

        // Called on every add attempt, including ones that changed nothing.
        GameControl.control.SetAchievements(EnumAchievementType.MaxOutSkill);
    }

    /// <summary>
    /// Removes one gem if the skill has any, hiding the icon at the new count, so going from 3 to 2
    /// hides icon 2. With no gems, only the Xbox and PS4 remove animations play; PC input gets no
    /// feedback.
    /// </summary>
    public void DecreaseStars()
    {
        if (PlayerSave.skillStars[skillSelected] > 0)
        {
            buttonStats[skillSelected].star[PlayerSave.skillStars[skillSelected] - 1].enabled = false;
            PlayerSave.skillStars[skillSelected]--;
            buttonStats[skillSelected].boxBack.sprite = spriteBoxBack[PlayerSave.skillStars[skillSelected]];
            buttonStats[skillSelected].boxFront.sprite = spriteBoxFront[PlayerSave.skillStars[skillSelected]];
            buttonStats[skillSelected].boxFront.SetNativeSize();

            ManageButtonInteractable(false);

            StarText();

            // Audio
            AudioManager.audioManager.Play("remove gem", 1, false, false, -1);

            // Update timer
            UpdateTimer(skillSelected);

            // Unused stars animation
            animatorUnusedStars.Play("unused stars (scale)", 0, 0);
        }
        else
        {
            // Animate remove button
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                animatorButtonRemoveXbox.Play("remove active", 0, 0);
            }
            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                animatorButtonRemovePS4.Play("remove active", 0, 0);
            }
        }
    }

    /// <summary>
    /// Only opens a yes/no confirmation panel tagged reset gems; no gem counts change here.
    /// </summary>
    public void ResetStars()
    {
        GameControl.control.CreateTextPanel(new List<string>() { "text panel/reset skills?" }, "reset gems", 0, "no", "yes", false, true, false, null, null);
    }

    /// <summary>
    /// Selects a box by pointer. Unlike SelectBox, it doesn't move input focus or start the scroll
    /// tween, and it plays a click sound.
    /// </summary>
    public void SkillSelected(int skill)
    {
        skillSelected = skill;

        selection.anchoredPosition = buttonStats[skill].rectBox.anchoredPosition;

        ManageButtonInteractable();

        // Audio
        AudioManager.audioManager.Play("UI click", 1, false, false, -1);
    }

    /// <summary>
    /// Leaves to the tutorial or the level screen when this screen was entered from play, and to
    /// the title otherwise, by starting GameControl's GotoState coroutine by name.
    /// </summary>
    public void ButtonEscape()
    {
        if (PlayGlobal.skillsFromPlayScene)
        {
            if (PlayGlobal.subMode == EnumSubMode.Tutorial)
            {
                GameControl.control.StartCoroutine("GotoState", "tutorial");
            }
            else
            {
                GameControl.control.StartCoroutine("GotoState", "levels");
            }
        }
        else
        {
            GameControl.control.StartCoroutine("GotoState", "title");
        }

        // Audio
        AudioManager.audioManager.Play("UI click", 1, false, false, -1);
    }

    /// <summary>
    /// Recomputes the unspent gems as the saved pool minus every placed gem. The completion percent
    /// is measured against 78, the gems that fill 26 boxes at 3 each, and the int cast truncates:
    /// 39 placed gems shows 50, and 40 shows 51.
    /// </summary>
    public void StarText()
    {
        float totalStarCount = 0;

        myStarTotal = PlayerSave.skillUnusedStars;
        for (int i = 0; i < buttonStats.Length; i++)
        {
            myStarTotal -= PlayerSave.skillStars[i];
            totalStarCount += PlayerSave.skillStars[i];
        }

        textUnusedStars.text = "" + myStarTotal;
        textPercentComplete.text = "" + (int)(totalStarCount / 78 * 100);

        // While gems remain the flare shows; with none left, the exit flare shows instead.
        if (myStarTotal == 0)
        {
            gameobjectFlare.SetActive(false);
            gameobjectFlareExit.SetActive(true);
        }
        else
        {
            gameobjectFlare.SetActive(true);
            gameobjectFlareExit.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the skill's timer maximum from the tier for its gem count in GameControl's skill stats,
    /// then resets the current timer to that maximum. At 0 gems the maximum keeps its previous
    /// value but the timer is still reset to it. The parameter named timer is a skill index.
    /// </summary>
    public void UpdateTimer(int timer)
    {
        if (PlayerSave.skillStars[timer] == 1)
        {
            PlayGlobal.skillTimerMax[timer] = GameControl.control.skillStats.timer[timer].time1;
        }
        if (PlayerSave.skillStars[timer] == 2)
        {
            PlayGlobal.skillTimerMax[timer] = GameControl.control.skillStats.timer[timer].time2;
        }
        if (PlayerSave.skillStars[timer] == 3)
        {
            PlayGlobal.skillTimerMax[timer] = GameControl.control.skillStats.timer[timer].time3;
        }

        PlayGlobal.skillTimer[timer] = PlayGlobal.skillTimerMax[timer];
    }
}
