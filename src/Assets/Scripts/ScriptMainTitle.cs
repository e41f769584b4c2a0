/*
 * Runs the title screen: Start applies the saved title look, builds the scrolling strip of mode
 * panels for the "More" screen and restores the screen mode and panel position kept in PlayGlobal,
 * and Update polls player1 input each frame. The main menu has four buttons (level, survival,
 * skills, more), and the last three are locked until tutorial level 15 is beaten. ButtonLeft and
 * ButtonRight change mode and set the scroll endpoints and colours, and Update animates the strip
 * between them. Idle timers start a fight cutscene after ten seconds and a show-off survival game
 * when GameControl's showOffTimer runs out. Scenes change through GameControl's "GotoState"
 * coroutine with a state name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using UnityEngine.Playables;

/// <summary>
/// Awake stores the component in the static M, so M refers to whichever instance woke last.
/// </summary>
public class ScriptMainTitle : MonoBehaviour
{
    /// <summary>
    /// Static handle to the title screen, set in Awake.
    /// </summary>
    public static ScriptMainTitle M;

    /// <summary>
    /// Any value above -1 overwrites PlayerSave.titleVersion in Start; -1 or lower keeps the saved
    /// version.
    /// </summary>
    public int testTitle;
    /// <summary>
    /// Anchored y that ButtonBuildNotes puts the build notes back to every time it toggles them.
    /// </summary>
    public float buildNotesY;



    /// <summary>
    /// One complete look for the title screen; the array titleVersion is indexed by
    /// PlayerSave.titleVersion, and Start copies the entry's materials and sprites onto the shared
    /// renderers and images.
    /// </summary>
    [System.Serializable]
    public struct TitleVersion
    {
        public string name;
        public GameObject titleMenu;
        public Material materialBackground;
        public Material materialFrame;
        public Material materialScroller;
        public Sprite spriteLogo;
        public Material materialMoreScroll;
        public Sprite spriteGradient;
        public Sprite spriteItemLeft;
        public Sprite spriteItemRight;
        public Image imageSurvival, imageSkills, imageMore;
        /// <summary>
        /// Indexed 0 to 3 in menu order (level, survival, skills, more). Update shows a padlock on
        /// locked entries or a gamepad confirm prompt on the selected entry.
        /// </summary>
        public Image[] imageLock;
        /// <summary>
        /// Same 0 to 3 order: Start makes entries 1 to 3 interactable only after tutorial level 15
        /// is beaten, and Update selects them by currentSelection.
        /// </summary>
        public Button[] menuButton;
        /// <summary>
        /// Played with "menu" or "idle" by Update, MenuSelect and MenuDeselect, using the same 0 to
        /// 3 index as menuButton.
        /// </summary>
        public Animator[] menuAnimator;
    }

    [System.Serializable]
    public class ModeDescription
    {
        public string modeName;
        public string descriptionA, descriptionB;
    }

    /// <summary>
    /// One card on the More screen: its sprite and label go to the card made by CreatePanel, its
    /// description terms go to ChangeText, and its colours tint the gradient, side items and
    /// scroller while the strip scrolls.
    /// </summary>
    [System.Serializable]
    public class Panel
    {
        /// <summary>
        /// Matched against sortOrder to place the card, and also used as the "panel/" localisation
        /// term for its label.
        /// </summary>
        public string name;
        public Sprite image;
        public string gotoState;
        public string descriptionA, descriptionB;
        /// <summary>
        /// Foreground is used for imageGradient and, doubled, for both side items; background,
        /// multiplied by 1.5, becomes the _Color of the More scroller material.
        /// </summary>
        public Color colorForeground, colorBackground;
    }

    /// <summary>
    /// The mode value indexes this array directly, so panel[mode] is the card currently centred on
    /// the More screen.
    /// </summary>
    public Panel[] panel;
    /// <summary>
    /// Panel names in display order. Start assumes it holds as many entries as panel has, because
    /// the strip width is sized from panel.Length while cards are placed from sortOrder.
    /// </summary>
    public string[] sortOrder;
    /// <summary>
    /// mode is the centred card index; oldMode is the card scrolled away from, used only to pick
    /// the start colours in UpdatePanel.
    /// </summary>
    public int mode, oldMode;
    /// <summary>
    /// Main-menu index 0 to 3 used for keyboard and gamepad navigation and for choosing which
    /// button gets the confirm prompt.
    /// </summary>
    public int currentSelection;
    public Animator animatorCanvas, animatorTitle;
    /// <summary>
    /// rectContent is the part moved horizontally to scroll the strip, and rectSubPanel is the
    /// parent the cards are created under.
    /// </summary>
    public RectTransform rectContent, rectSubPanel, rectBuildNotes;
    public TextMeshProUGUI textDescriptionA, textDescriptionB, textDescriptionC, textEnglish;
    public Localize locA, locB, locC, locGamepad;
    public Renderer rendererBackground, rendererFrame, rendererMoreScroll, rendererScroller;
    public Image imageLogo, imageGradient, imageItemLeft, imageItemRight, imageGamepad, imageEnglish, imageTwitch;
    public Image[] imageSurvival;
    /// <summary>
    /// spriteLock marks locked menu entries; the three platform sprites are the confirm-button
    /// prompts drawn in the same imageLock slots.
    /// </summary>
    public Sprite spriteSurvivalNormal, spriteSurvivalBlind, spriteLock, spritePS4X, spriteXboxA, spriteSwitch;
    public Sprite spriteDisableGamepad, spriteEnableGamepad;
    public Sprite spriteDisableEnglish, spriteEnableEnglish;
    public Sprite spriteTwitchConnected, spriteTwitchDisconnected;
    public GameObject prefabPanel;
    public GameObject gameobjectTitle, gameobjectMore;
    public GameObject titleBackground, moreBackground;
    public GameObject rain, lightRays, bluePool, fire, edgeRays;
    public GameObject demoText;
    public GameObject twitchButton, twitchPanel;
    public GameObject moreButtonPC, moreButtonPS4, moreButtonXbox, moreButtonSwitch;
    public GameObject gameobjectFight;
    public GameObject gameobjectExitButton;
    public GameObject gameobjectBuildNotes;
    public GameObject gameobjectEnglish;
    public ScriptItemEgg scriptItemEggLeft, scriptItemEggRight;
    public TitleVersion[] titleVersion;
    public PlayableDirector director;
    /// <summary>
    /// Seconds of idling on the title menu before the fight timeline starts; Update and SelectMode
    /// reset it to 10.
    /// </summary>
    float directorTimer = 10f;
    public SpriteRenderer[] spriteRendererEnemyLeft, spriteRendererEnemyRight;
    public MeshRenderer meshRendererEnemyLeft, meshRendererEnemyRight;

    public InputField inputField;

    /// <summary>
    /// Set when the computer overlay is closed with UI Back, so that Update skips the escape
    /// handling for that one frame.
    /// </summary>
    bool computerTurnedOff;

    /// <summary>
    /// Besides setting M, this hooks ButtonEscape onto the click event of the object tagged "Button
    /// Arrow" when such an object exists; if it is missing, nothing is hooked.
    /// </summary>
    private void Awake()
    {
        M = this;

        GameObject buttonArrow = GameObject.FindGameObjectWithTag("Button Arrow");
        if (buttonArrow != null)
        {
            buttonArrow.GetComponent<Button>().onClick.AddListener(delegate { ButtonEscape(); });
        }
    }

    /// <summary>
    /// Scene setup that must finish before Update's input handling matters; it ends by setting
    /// GameControl.control.scenePrepared.
    /// </summary>
    void Start()
    {
        if (GameControl.control.demoMode)
        {
            demoText.SetActive(true);
        }
        else
        {
            demoText.SetActive(false);
        }
        // A beaten tutorial marks all 16 tutorial levels beaten and unlocked, which in turn
        // unlocks the menu, since the menu checks level 15.
        if (GameControl.control.tutorialBeaten)
        {
            for (int i = 0; i < 16; i++)
            {
                PlayerSave.tutorialLevelBeaten[i] = true;
                PlayerSave.tutorialLevelLocked[i] = false;
            }
        }

        // With testTitle 2, for example, the saved title version becomes 2 before any lookup
        // below, so every titleVersion index in this method uses it.
        if (testTitle > -1)
        {
            PlayerSave.titleVersion = testTitle;
        }

        // Only version 2 plays the title animator; the other versions leave it off.
        if (PlayerSave.titleVersion == 2)
        {
            animatorTitle.enabled = true;
        }
        else
        {
            animatorTitle.enabled = false;
        }

        // The strip always starts built around mode 0; a saved More position is restored later by
        // stepping right.
        mode = 0;
        ChangeText();

        // Only the selected version's menu is switched on here; the others keep their state from
        // the scene.
        titleVersion[PlayerSave.titleVersion].titleMenu.SetActive(true);

        // Once survivalTowerUnlocked[1, 0] is set, the survival button of the selected version
        // switches to the blind sprite.
        if (PlayerSave.survivalTowerUnlocked[1, 0])
        {
            imageSurvival[PlayerSave.titleVersion].sprite = spriteSurvivalBlind;
        }
        else
        {
            imageSurvival[PlayerSave.titleVersion].sprite = spriteSurvivalNormal;
        }

        rendererBackground.material = titleVersion[PlayerSave.titleVersion].materialBackground;
        // A version without a scroller material hides the scroller object instead of assigning a
        // null material.
        if (titleVersion[PlayerSave.titleVersion].materialScroller != null)
        {
            rendererScroller.gameObject.SetActive(true);
            rendererScroller.material = titleVersion[PlayerSave.titleVersion].materialScroller;
        }
        else
        {
            rendererScroller.gameObject.SetActive(false);
        }
        rendererFrame.material = titleVersion[PlayerSave.titleVersion].materialFrame;
        rendererMoreScroll.material = titleVersion[PlayerSave.titleVersion].materialMoreScroll;
        imageLogo.sprite = titleVersion[PlayerSave.titleVersion].spriteLogo;
        imageLogo.SetNativeSize();
        imageGradient.sprite = titleVersion[PlayerSave.titleVersion].spriteGradient;
        imageItemLeft.sprite = titleVersion[PlayerSave.titleVersion].spriteItemLeft;
        imageItemLeft.SetNativeSize();
        imageItemRight.sprite = titleVersion[PlayerSave.titleVersion].spriteItemRight;
        imageItemRight.SetNativeSize();

        // Initial tint for mode 0, using the same multipliers (1.5 for background, 2 for side
        // items) that Update uses while lerping, so the first scroll does not jump in colour.
        rendererMoreScroll.material.SetColor("_Color", panel[mode].colorBackground * 1.5f);
        imageGradient.color = panel[mode].colorForeground;
        imageItemLeft.color = panel[mode].colorForeground * 2f;
        imageItemRight.color = panel[mode].colorForeground * 2f;
        // Each card slot is 303 wide, and four extra slots hold two wrap-around copies on each
        // end. With eight panels the width is 12 × 303 = 3636.
        rectContent.sizeDelta = new Vector2((panel.Length + 4) * 303, 590);
        // With eight panels: 1818 - 151.5 - 606 = 1060.5, which equals side below, so rectContent
        // starts on the position for mode 0.
        rectContent.anchoredPosition = new Vector2(rectContent.sizeDelta.x / 2 - 151.5f - 606f, 0f);
        // Centre of the leftmost slot: half a slot (151.5) in from the left edge. With eight
        // panels: -(1818 - 151.5) = -1666.5.
        float tmpXL = -((((panel.Length + 4) * 303) / 2) - 151.5f);
        // side is the negated centre of the third slot, the first real card: -(-1666.5 + 606) =
        // 1060.5. ButtonLeft and ButtonRight measure every target from this value, 303 further
        // left per mode.
        side = (tmpXL + 606) * -1f;

        // Slot 0 gets a copy of the second-to-last sortOrder card, so scrolling left from mode 0
        // shows the correct neighbour.
        for (int i = 0; i < panel.Length; i++)
        {
            if (panel[i].name == sortOrder[sortOrder.Length - 2])
            {
                CreatePanel(i, tmpXL);
                break;
            }
        }

        // Next slot. Slot 1 gets a copy of the last sortOrder card; ButtonRight starts its wrap
        // from last to 0 on this slot.
        tmpXL += 303;

        for (int i = 0; i < panel.Length; i++)
        {
            if (panel[i].name == sortOrder[sortOrder.Length - 1])
            {
                CreatePanel(i, tmpXL);
                break;
            }
        }

        tmpXL += 303;

        // The real cards, one slot per sortOrder entry, starting at slot 2. A name with no
        // matching panel leaves an empty slot, because tmpXL still advances.
        for (int i = 0; i < sortOrder.Length; i++)
        {
            for (int j = 0; j < panel.Length; j++)
            {
                if (panel[j].name == sortOrder[i])
                {
                    // On Kongregate, Japan and China the leaderboards card is skipped. Stepping
                    // back 303 before the shared += 303 lets the next card take its slot, so the
                    // strip has one card fewer and GotoMode shifts its mode numbers.
                    if ((GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China) && panel[j].name == "leaderboards")
                    {
                        tmpXL -= 303f;
                        break;
                    }
                    CreatePanel(j, tmpXL);
                    break;
                }
            }
            // Advances once per sortOrder entry whether or not a card was created.
            tmpXL += 303;
        }

        // Trailing copies of sortOrder[0] and sortOrder[1]. ButtonLeft's wrap from 0 to the last
        // card starts one slot past the last card, on the sortOrder[0] copy.
        for (int i = 0; i < panel.Length; i++)
        {
            if (panel[i].name == sortOrder[0])
            {
                CreatePanel(i, tmpXL);
                break;
            }
        }

        tmpXL += 303;

        for (int i = 0; i < panel.Length; i++)
        {
            if (panel[i].name == sortOrder[1])
            {
                CreatePanel(i, tmpXL);
                break;
            }
        }

        // Restores the screen (Title or More) kept in PlayGlobal from the previous visit.
        SelectMode(PlayGlobal.titleScreenMode);
        if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.More)
        {
            // Replays the saved carousel position by stepping right titleMode times from mode 0.
            // Each step restarts the scroll with time 0 and plays the slide sound, so only the
            // last step's animation is seen.
            int tmpPM = PlayGlobal.titleMode;
            for (int i = 0; i < tmpPM; i++)
            {
                ButtonRight();
            }
        }

        // Tutorial level 15 is the unlock: survival and skills become usable, and More also needs
        // the game not to be in demo mode. Locked buttons are tinted grey at 0.25 and made
        // non-interactable.
        if (PlayerSave.tutorialLevelBeaten[15])
        {
            if (!GameControl.control.demoMode)
            {
                titleVersion[PlayerSave.titleVersion].imageMore.color = Color.white;
                titleVersion[PlayerSave.titleVersion].menuButton[3].interactable = true;
            }
            else
            {
                titleVersion[PlayerSave.titleVersion].imageMore.color = new Color(0.25f, 0.25f, 0.25f);
                titleVersion[PlayerSave.titleVersion].menuButton[3].interactable = false;
            }
            titleVersion[PlayerSave.titleVersion].imageSkills.color = Color.white;
            titleVersion[PlayerSave.titleVersion].menuButton[2].interactable = true;
            titleVersion[PlayerSave.titleVersion].imageSurvival.color = Color.white;
            titleVersion[PlayerSave.titleVersion].menuButton[1].interactable = true;
        }
        else
        {
            titleVersion[PlayerSave.titleVersion].imageMore.color = new Color(0.25f, 0.25f, 0.25f);
            titleVersion[PlayerSave.titleVersion].menuButton[3].interactable = false;
            titleVersion[PlayerSave.titleVersion].imageSkills.color = new Color(0.25f, 0.25f, 0.25f);
            titleVersion[PlayerSave.titleVersion].menuButton[2].interactable = false;
            titleVersion[PlayerSave.titleVersion].imageSurvival.color = new Color(0.25f, 0.25f, 0.25f);
            titleVersion[PlayerSave.titleVersion].menuButton[1].interactable = false;
        }

        // Each title version 0 to 3 turns on its own scenery effects; a version outside 0 to 3
        // turns none on.
        if (PlayerSave.titleVersion == 0)
        {
            lightRays.SetActive(true);
        }
        if (PlayerSave.titleVersion == 1)
        {
            bluePool.SetActive(true);
        }
        if (PlayerSave.titleVersion == 2)
        {
            fire.SetActive(true);
        }
        if (PlayerSave.titleVersion == 3)
        {
            rain.SetActive(true);
            edgeRays.SetActive(true);
        }

        // Clears any selection carried over from the previous scene; Update then picks a button
        // again, depending on input device and unlock state.
        currentSelection = 0;
        GameControl.control.eventSystem.SetSelectedGameObject(null);

        // Stops audio source 1 before starting the music that matches the title version.
        AudioManager.audioManager.audioSources[1].source.Stop();
        if (PlayerSave.titleVersion == 0)
        {
            AudioManager.audioManager.Play("music title 0", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 1)
        {
            AudioManager.audioManager.Play("music title 1", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 2)
        {
            AudioManager.audioManager.Play("music title 2", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 3)
        {
            AudioManager.audioManager.Play("music title 3", 1f, false, false, 0, 0f);
        }

        // Conference mode hides the exit button, and ButtonEscape also skips the exit prompt in
        // that mode.
        if (GameControl.control.conferenceMode)
        {
            gameobjectExitButton.SetActive(false);
        }

        // Maps the FX slider to decibels with a fourth-root curve: 0 gives -80, 1 gives -10, and
        // 0.5 gives 0.5^0.25 ≈ 0.841, so -80 + 70 × 0.841 ≈ -21.1 dB.
        AudioManager.audioManager.audioMixer.SetFloat("FX Volume", Mathf.Lerp(-80f, -10f, Mathf.Pow(GameControl.control.sliderFX.value, 0.25f)));

        GameControl.control.AssignMainCanvases();
        GameControl.control.SetScreenScale(true);
        GameControl.control.sceneName = "title";

        // Demo and conference builds switch the four appearance toggles off and apply them through
        // the in-options handlers, and mark the customisation panel to be shown. Normal builds
        // apply the current settings through the plain handlers.
        if (GameControl.control.demoMode || GameControl.control.conferenceMode)
        {
            GameControl.control.toggleSkinColoredForearmsInOptions.isOn = false;
            GameControl.control.toggleSkinColoredHeadInOptions.isOn = false;
            GameControl.control.toggleShowEyesInOptions.isOn = false;
            GameControl.control.toggleShowShadingInOptions.isOn = false;
            GameControl.control.OptionsSkinColoredForearmsInOptions();
            GameControl.control.OptionsSkinColoredHeadInOptions();
            GameControl.control.OptionsShowEyesInOptions();
            GameControl.control.OptionsShowShadingInOptions();
            PlayGlobal.showCustomizationPanel = true;
        }
        else
        {
            GameControl.control.OptionsSkinColoredForearms();
            GameControl.control.OptionsSkinColoredHead();
            GameControl.control.OptionsShowEyes();
            GameControl.control.OptionsShowShading();
        }

        // The ticker is shown only on Steam outside demo mode.
        if (GameControl.control.specialApi != EnumSpecialApi.Steam || GameControl.control.demoMode)
        {
            GameControl.control.scriptTicker.gameObject.SetActive(false);
        }
        else
        {
            GameControl.control.scriptTicker.gameObject.SetActive(true);
        }

        // The "english" toggle is hidden when the game language is already English.
        if (GameControl.control.language == "English")
        {
            gameobjectEnglish.SetActive(false);
        }

        // Twitch is available only in English: otherwise the button is hidden and any enabled
        // Twitch state is turned off before the icon is chosen below.
        if (GameControl.control.language != "English")
        {
            twitchButton.SetActive(false);
            PlayGlobal.twitchEnabled = false;
            GameControl.control.gameobjectTwitch.SetActive(false);
        }

        if (PlayGlobal.twitchEnabled)
        {
            imageTwitch.sprite = spriteTwitchConnected;
        }
        else
        {
            imageTwitch.sprite = spriteTwitchDisconnected;
        }

        // Marks the scene as ready for GameControl.
        GameControl.control.scenePrepared = true;
    }


    /// <summary>
    /// Computer overlay on the More screen: the two button pairs and screens act as a two-way
    /// switch driven by ButtonGreen and ButtonRed.
    /// </summary>
    public GameObject gameobjectComputer;
    public Image imageGreenButtonUp, imageGreenButtonDown;
    public Image imageRedButtonUp, imageRedButtonDown;
    public Image imageGreenScreen, imageRedScreen;
    public TextMeshProUGUI textComputer;

    /// <summary>
    /// Per-frame input and animation. Nothing runs while the screen is being resized. Most handling
    /// is also skipped while the Twitch name panel is open, where only UI Accept is read.
    /// </summary>
    void Update()
    {
        if (!GameControl.control.optionSettings.resizingScreen)
        {
            // The flag is consumed here, so the whole frame after the customise panel closes is
            // skipped and no press from that frame reaches the title menu.
            if (PlayGlobal.customizePanelClosed)
            {
                PlayGlobal.customizePanelClosed = false;
            }
            else
            {

                // Build notes and options shortcuts work only while the Twitch panel is closed.
                if (!twitchPanel.activeSelf)
                {
                    // reset look
                    if (GameControl.control.player1.GetButtonDown("reset look"))
                    {
                        ButtonBuildNotes();
                    }

                    // options
                    if (GameControl.control.player1.GetButtonDown("options"))
                    {
                        GameControl.control.Options(EnumOptionsTab.Graphics);
                    }
                }

                // twitch
                if (twitchPanel.activeSelf)
                {
                    if (GameControl.control.player1.GetButtonDown("UI Accept"))
                    {
                        ButtonTwitchAccept();
                    }
                }
                else
                {
                    if (GameControl.control.player1.GetButtonDown("twitch"))
                    {
                        ButtonTwitch();
                    }

                    // gamepad
                    if (GameControl.control.player1.GetButtonDown("gamepad"))
                    {
                        // Flips the gamepad discovery toggle; the icon and label catch up further
                        // down from optionSettings.gamepadDiscovery.
                        GameControl.control.toggleGamepadDiscovery.isOn = !GameControl.control.toggleGamepadDiscovery.isOn;
                    }

                    // english
                    if (GameControl.control.player1.GetButtonDown("english"))
                    {
                        // The current sprite holds the toggle state. Leaving English restores the
                        // game language only if the localisation manager has it; entering English
                        // forces it.
                        if (imageEnglish.sprite == spriteEnableEnglish)
                        {
                            imageEnglish.sprite = spriteDisableEnglish;
                            if (LocalizationManager.HasLanguage(GameControl.control.language))
                            {
                                LocalizationManager.CurrentLanguage = GameControl.control.language;
                            }
                            textEnglish.text = "enable english";
                        }
                        else
                        {
                            imageEnglish.sprite = spriteEnableEnglish;
                            LocalizationManager.CurrentLanguage = "English";
                            textEnglish.text = "disable english";
                        }
                    }


                    // Passes a direction sequence and a name to GameControl.SpecialCode every
                    // frame: "UDLR" on the Title screen (not for China), "URDL" on the More
                    // screen.
                    if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.Title)
                    {
                        if (GameControl.control.specialApi != EnumSpecialApi.China)
                        {
                            GameControl.control.SpecialCode("UDLR", "minefield");
                        }
                    }
                    else
                    {
                        GameControl.control.SpecialCode("URDL", "computer");
                    }

                    // Before the unlock, button 0 is reselected and its "menu" animation restarted
                    // every frame, so the level entry stays highlighted.
                    if (!PlayerSave.tutorialLevelBeaten[15])
                    {
                        titleVersion[PlayerSave.titleVersion].menuButton[0].Select();
                        titleVersion[PlayerSave.titleVersion].menuAnimator[0].Play("menu");
                    }
                    else
                    {
                        // After the unlock, gamepad users always have a button selected (the last
                        // currentSelection), while mouse users have none, so hover effects are not
                        // fought by a stuck selection.
                        if (GameControl.control.eventSystem.currentSelectedGameObject == null && GameControl.control.inputInControl != EnumPlatform.PC)
                        {
                            titleVersion[PlayerSave.titleVersion].menuButton[currentSelection].Select();
                        }
                        if (GameControl.control.eventSystem.currentSelectedGameObject != null && GameControl.control.inputInControl == EnumPlatform.PC)
                        {
                            GameControl.control.eventSystem.SetSelectedGameObject(null);
                        }
                    }

                    // Menu input is ignored while the options panel or a text panel is open.
                    if (!GameControl.control.optionsPanel.activeSelf && !GameControl.control.textPanel.active)
                    {
                        if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.Title)
                        {
                            if (PlayerSave.tutorialLevelBeaten[15])
                            {
                                if (GameControl.control.player1.GetButtonDown("UI Right"))
                                {
                                    // Wraps 3 to 0. In demo mode entry 3 (More) is skipped, so
                                    // right from 2 lands on 0.
                                    currentSelection++;
                                    if (currentSelection == 4)
                                    {
                                        currentSelection = 0;
                                    }
                                    if (GameControl.control.demoMode && currentSelection == 3)
                                    {
                                        currentSelection = 0;
                                    }
                                    titleVersion[PlayerSave.titleVersion].menuButton[currentSelection].Select();
                                }

                                if (GameControl.control.player1.GetButtonDown("UI Left"))
                                {
                                    // Wraps 0 to 3. In demo mode 3 is replaced by 2, so left from
                                    // 0 lands on skills.
                                    currentSelection--;
                                    if (currentSelection == -1)
                                    {
                                        currentSelection = 3;
                                    }
                                    if (GameControl.control.demoMode && currentSelection == 3)
                                    {
                                        currentSelection = 2;
                                    }
                                    titleVersion[PlayerSave.titleVersion].menuButton[currentSelection].Select();
                                }
                            }

                            // Each branch calls the same handler as the on-screen button. The
                            // selection sound plays on every accept, including a locked entry.
                            if (GameControl.control.player1.GetButtonDown("UI Accept"))
                            {
                                if (currentSelection == 0)
                                {
                                    ButtonLevel();
                                }

                                if (currentSelection == 1)
                                {
                                    ButtonSurvival();
                                }

                                if (currentSelection == 2)
                                {
                                    ButtonSkills();
                                }

                                if (currentSelection == 3)
                                {
                                    ButtonMore();
                                }

                                AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
                            }
                        }
                        else if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.More)
                        {
                            // While the computer overlay is visible it takes the input, and the
                            // carousel does not move.
                            if (gameobjectComputer.activeSelf)
                            {
                                if (GameControl.control.player1.GetButtonDown("UI Button Left"))
                                {
                                    ButtonGreen();
                                }
                                if (GameControl.control.player1.GetButtonDown("UI Button Right"))
                                {
                                    ButtonRed();
                                }
                                // Setting computerTurnedOff after ButtonComputerExit stops the
                                // later escape check in this frame from acting on the same Back
                                // press.
                                if (GameControl.control.player1.GetButtonDown("UI Back"))
                                {
                                    ButtonComputerExit();
                                    computerTurnedOff = true;
                                }
                            }
                            else
                            {
                                if (GameControl.control.player1.GetButtonDown("UI Right"))
                                {
                                    ButtonRight();
                                }
                                if (GameControl.control.player1.GetButtonDown("UI Left"))
                                {
                                    ButtonLeft();
                                }
                                if (GameControl.control.player1.GetButtonDown("UI Accept"))
                                {
                                    GotoMode();
                                }
                            }
                        }
                    }

                    // update content panel scrolling
                    if (scrolling)
                    {
                        // time goes from 0 to 1 at ten units per second, so one step of the strip
                        // takes a tenth of a second.
                        time += Time.deltaTime * 10;
                        // On arrival time is clamped to 1, so the lerps below land exactly on the
                        // end values, and the description text changes only now.
                        if (time > 1f)
                        {
                            scrolling = false;
                            time = 1;

                            // A start to the right of the end means the content moved left (a
                            // ButtonRight step), which plays "Jiggle Left" on layer 1.
                            if (startX > endX)
                            {
                                animatorCanvas.Play("Jiggle Left", 1, 0);
                            }
                            else
                            {
                                animatorCanvas.Play("Jiggle Right", 1, 0);
                            }

                            ChangeText();
                        }
                        // Moves the strip and tints the gradient, side items and scroller together
                        // with the same progress; the side items and scroller keep the 2× and 1.5×
                        // multipliers used in Start.
                        rectContent.anchoredPosition = new Vector2(Mathf.Lerp(startX, endX, time), rectContent.anchoredPosition.y);
                        imageGradient.color = Color.Lerp(startColorForeground, endColorForeground, time);
                        imageItemLeft.color = Color.Lerp(startColorForeground * 2f, endColorForeground * 2f, time);
                        imageItemRight.color = Color.Lerp(startColorForeground * 2f, endColorForeground * 2f, time);
                        rendererMoreScroll.material.SetColor("_Color", Color.Lerp(startColorBackground * 1.5f, endColorBackground * 1.5f, time));
                    }

                    // Bumpers trigger the side items only with a gamepad on the More screen; with
                    // a mouse the items are presumably clicked.
                    if (GameControl.control.inputInControl != EnumPlatform.PC && PlayGlobal.titleScreenMode == EnumTitleScreenMode.More)
                    {
                        // Eggman's items
                        if (GameControl.control.player1.GetButtonDown("UI Bumper Left"))
                        {
                            scriptItemEggLeft.ItemPressed();
                        }
                        if (GameControl.control.player1.GetButtonDown("UI Bumper Right"))
                        {
                            scriptItemEggRight.ItemPressed();
                        }
                    }

                    // Keeps the lock and prompt icons on the Title menu matched to the input
                    // device and unlock state every frame.
                    if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.Title)
                    {
                        // Mouse and keyboard: no prompts, just padlocks. After the unlock, only
                        // More in demo mode stays padlocked; before it, entries 1 to 3 are
                        // padlocked.
                        if (GameControl.control.inputInControl == EnumPlatform.PC)
                        {
                            if (PlayerSave.tutorialLevelBeaten[15])
                            {
                                titleVersion[PlayerSave.titleVersion].imageLock[0].enabled = false;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].enabled = false;
                                titleVersion[PlayerSave.titleVersion].imageLock[2].enabled = false;
                                if (!GameControl.control.demoMode)
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[3].enabled = false;
                                }
                                else
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[3].enabled = true;
                                    titleVersion[PlayerSave.titleVersion].imageLock[3].sprite = spriteLock;
                                    titleVersion[PlayerSave.titleVersion].imageLock[3].SetNativeSize();
                                }
                            }
                            else
                            {
                                titleVersion[PlayerSave.titleVersion].imageLock[0].enabled = false;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[2].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[3].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[2].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[3].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].SetNativeSize();
                                titleVersion[PlayerSave.titleVersion].imageLock[2].SetNativeSize();
                                titleVersion[PlayerSave.titleVersion].imageLock[3].SetNativeSize();
                            }
                        }
                        else
                        {
                            // Gamepad after the unlock: only the selected entry shows the
                            // platform's confirm prompt (Switch, PS4, otherwise Xbox). The other
                            // slots are hidden.
                            if (PlayerSave.tutorialLevelBeaten[15])
                            {
                                for (int i = 0; i < 4; i++)
                                {
                                    if (currentSelection == i)
                                    {
                                        titleVersion[PlayerSave.titleVersion].imageLock[i].enabled = true;
                                        if (GameControl.control.inputInControl == EnumPlatform.Switch)
                                        {
                                            titleVersion[PlayerSave.titleVersion].imageLock[i].sprite = spriteSwitch;
                                        }
                                        else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                                        {
                                            titleVersion[PlayerSave.titleVersion].imageLock[i].sprite = spritePS4X;
                                        }
                                        else
                                        {
                                            titleVersion[PlayerSave.titleVersion].imageLock[i].sprite = spriteXboxA;
                                        }
                                        titleVersion[PlayerSave.titleVersion].imageLock[i].SetNativeSize();
                                    }
                                    else
                                    {
                                        titleVersion[PlayerSave.titleVersion].imageLock[i].enabled = false;
                                    }
                                }
                                // In demo mode slot 3 is enabled again with whatever sprite it
                                // last had; it is not reassigned here.
                                if (GameControl.control.demoMode)
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[3].enabled = true;
                                }
                            }
                            else
                            {
                                // Gamepad before the unlock: entry 0 shows the confirm prompt and
                                // entries 1 to 3 show padlocks.
                                titleVersion[PlayerSave.titleVersion].imageLock[0].enabled = true;
                                if (GameControl.control.inputInControl == EnumPlatform.Switch)
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[0].sprite = spriteSwitch;
                                }
                                else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[0].sprite = spritePS4X;
                                }
                                else
                                {
                                    titleVersion[PlayerSave.titleVersion].imageLock[0].sprite = spriteXboxA;
                                }
                                titleVersion[PlayerSave.titleVersion].imageLock[0].SetNativeSize();

                                titleVersion[PlayerSave.titleVersion].imageLock[1].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[2].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[3].enabled = true;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[2].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[3].sprite = spriteLock;
                                titleVersion[PlayerSave.titleVersion].imageLock[1].SetNativeSize();
                                titleVersion[PlayerSave.titleVersion].imageLock[2].SetNativeSize();
                                titleVersion[PlayerSave.titleVersion].imageLock[3].SetNativeSize();
                            }
                        }
                    }

                    // Shows exactly one of the four More-screen button hints, matching the current
                    // input device; any device other than PC, PS4 or Switch gets the Xbox hint.
                    if (gameobjectMore.activeSelf)
                    {
                        if (GameControl.control.inputInControl == EnumPlatform.PC)
                        {
                            moreButtonPC.SetActive(true);
                            moreButtonPS4.SetActive(false);
                            moreButtonXbox.SetActive(false);
                            moreButtonSwitch.SetActive(false);
                        }
                        else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                        {
                            moreButtonPC.SetActive(false);
                            moreButtonPS4.SetActive(true);
                            moreButtonXbox.SetActive(false);
                            moreButtonSwitch.SetActive(false);
                        }
                        else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                        {
                            moreButtonPC.SetActive(false);
                            moreButtonPS4.SetActive(false);
                            moreButtonXbox.SetActive(false);
                            moreButtonSwitch.SetActive(true);
                        }
                        else
                        {
                            moreButtonPC.SetActive(false);
                            moreButtonPS4.SetActive(false);
                            moreButtonXbox.SetActive(true);
                            moreButtonSwitch.SetActive(false);
                        }
                    }

                    // The show-off countdown runs only on the idle Title menu: no build notes,
                    // scene change or options panel.
                    if (!gameobjectBuildNotes.activeSelf && !GameControl.control.changingScene && !GameControl.control.optionsPanel.activeSelf && (PlayGlobal.titleScreenMode == EnumTitleScreenMode.Title))
                    {
                        // A text panel pauses the countdown, except the "turn on gamepad" prompt.
                        if (!GameControl.control.textPanel.active || GameControl.control.textPanel.panelName == "turn on gamepad")
                        {
                            // The countdown runs only while the timer is positive. It fires on the
                            // frame it drops below zero and is then set back to 60 before the
                            // scene change.
                            if (GameControl.control.showOffTimer > 0f)
                            {
                                GameControl.control.showOffTimer -= Time.deltaTime;
                                if (GameControl.control.showOffTimer < 0f)
                                {


                                    // Copies the player's real star levels into PlayGlobal before
                                    // they are overwritten, so the saved values still exist
                                    // elsewhere during the show-off game.
                                    for (int i = 0; i < PlayerSave.skillStars.Length; i++)
                                    {
                                        PlayGlobal.skillStars[i] = PlayerSave.skillStars[i];
                                    }
                                    // Gives one star to ten fixed skills for the show-off run.
                                    PlayerSave.skillStars[0] = 1;
                                    PlayerSave.skillStars[2] = 1;
                                    PlayerSave.skillStars[1] = 1;
                                    PlayerSave.skillStars[3] = 1;
                                    PlayerSave.skillStars[13] = 1;
                                    PlayerSave.skillStars[12] = 1;
                                    PlayerSave.skillStars[11] = 1;
                                    PlayerSave.skillStars[20] = 1;
                                    PlayerSave.skillStars[15] = 1;
                                    PlayerSave.skillStars[16] = 1;
                                    // For the 26 skills, sets the max timer from the stats table
                                    // entry matching 1, 2 or 3 stars and fills the current timer.
                                    // A skill with 0 stars keeps its previous max.
                                    for (int i = 0; i < 26; i++)
                                    {
                                        if (PlayerSave.skillStars[i] == 1)
                                        {
                                            PlayGlobal.skillTimerMax[i] = GameControl.control.skillStats.timer[i].time1;
                                        }
                                        if (PlayerSave.skillStars[i] == 2)
                                        {
                                            PlayGlobal.skillTimerMax[i] = GameControl.control.skillStats.timer[i].time2;
                                        }
                                        if (PlayerSave.skillStars[i] == 3)
                                        {
                                            PlayGlobal.skillTimerMax[i] = GameControl.control.skillStats.timer[i].time3;
                                        }
                                        PlayGlobal.skillTimer[i] = PlayGlobal.skillTimerMax[i];
                                    }
                                    // Starts a normal survival game flagged as the show-off game.
                                    PlayGlobal.blind = false;
                                    PlayGlobal.showOffGame = true;
                                    PlayGlobal.resetCombatMusic = true;
                                    PlayGlobal.gameMode = EnumGameMode.Survival;
                                    PlayGlobal.subMode = EnumSubMode.NormalSurvival;
                                    GameControl.control.showOffTimer = 60f;
                                    GameControl.control.StartCoroutine("GotoState", "play");
                                }
                            }
                        }
                    }

                    // after changing from an option
                    if (GameControl.control.openDoorsTimer > 0f)
                    {
                        // Uses unscaled time, so the doors still open when the game's time scale
                        // is zero.
                        GameControl.control.openDoorsTimer -= Time.unscaledDeltaTime;
                        if (GameControl.control.openDoorsTimer < 0f)
                        {
                            GameControl.control.openDoorsTimer = 0f;
                        }
                        // Timer 1 holds the doors at ±320 and timer 0 at ±960. For example, 0.5
                        // puts the left door at -640 and the right door at 640.
                        GameControl.control.rectDoorLeft.anchoredPosition = new Vector2(Mathf.Lerp(-960, -320f, GameControl.control.openDoorsTimer), GameControl.control.rectDoorLeft.anchoredPosition.y);
                        GameControl.control.rectDoorRight.anchoredPosition = new Vector2(Mathf.Lerp(960, 320f, GameControl.control.openDoorsTimer), GameControl.control.rectDoorRight.anchoredPosition.y);
                    }

                    // EscapeOptions receives ButtonEscape as the back action every frame while the
                    // computer is closed, except on the frame the computer was just closed.
                    if (!gameobjectComputer.activeSelf)
                    {
                        if (computerTurnedOff)
                        {
                            computerTurnedOff = false;
                        }
                        else
                        {
                            GameControl.control.EscapeOptions(new System.Action(ButtonEscape));
                        }
                    }


                    // The sprite comparison makes the icon and localisation term change only when
                    // the setting flips, not every frame.
                    if (GameControl.control.optionSettings.gamepadDiscovery)
                    {
                        if (imageGamepad.sprite != spriteDisableGamepad)
                        {
                            imageGamepad.sprite = spriteDisableGamepad;
                            locGamepad.SetTerm("disable gamepads");
                        }
                    }
                    else
                    {
                        if (imageGamepad.sprite != spriteEnableGamepad)
                        {
                            imageGamepad.sprite = spriteEnableGamepad;
                            locGamepad.SetTerm("enable gamepads");
                        }
                    }
                }

                // The fight timeline runs after ten idle seconds on the Title menu. Any open
                // panel, the More screen or build notes cancels it and rearms both idle timers.
                if (!twitchPanel.activeSelf && !gameobjectBuildNotes.activeSelf && !GameControl.control.optionsPanel.activeSelf && (PlayGlobal.titleScreenMode == EnumTitleScreenMode.Title))
                {
                    if (directorTimer > 0f)
                    {
                        directorTimer -= Time.deltaTime;
                        // Fires once, on the frame the timer goes below zero; it then stays
                        // negative until reset.
                        if (directorTimer < 0f)
                        {
                            gameobjectFight.SetActive(true);
                            director.Play();
                        }
                    }
                }
                else
                {
                    // Runs every frame the screen is not idle, so both timers stay full and the
                    // fight stays hidden.
                    GameControl.control.showOffTimer = 60f;
                    gameobjectFight.SetActive(false);
                    directorTimer = 10f;
                    director.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Switches between the Title and More screens: swaps the menus and backgrounds, plays the
    /// matching canvas animation from its start, and stores the new mode in PlayGlobal for the next
    /// Start.
    /// </summary>
    void SelectMode(EnumTitleScreenMode newMode)
    {
        if (newMode == EnumTitleScreenMode.Title)
        {
            directorTimer = 10f;
            GameControl.control.showOffTimer = 60f;
            gameobjectTitle.SetActive(true);
            gameobjectMore.SetActive(false);
            titleBackground.SetActive(true);
            moreBackground.SetActive(false);
            animatorCanvas.Play("Goto Title", 0, 0f);
            // Returning to the Title screen selects entry 3, the More button that led away from
            // it.
            currentSelection = 3;
            titleVersion[PlayerSave.titleVersion].menuButton[currentSelection].Select();
        }
        else
        {
            gameobjectMore.SetActive(true);
            gameobjectTitle.SetActive(false);
            titleBackground.SetActive(false);
            moreBackground.SetActive(true);
            animatorCanvas.Play("Goto More", 0, 0f);
            // Entering More sets currentSelection to 2 and selects that entry of the title menu.
            currentSelection = 2;
            titleVersion[PlayerSave.titleVersion].menuButton[currentSelection].Select();
        }
        // Written last, after both branches, so Update reads the new screen mode from the next
        // frame on.
        PlayGlobal.titleScreenMode = newMode;
    }

    /// <summary>
    /// Closes the Twitch name panel. An empty name turns Twitch off; with a non-empty field it
    /// changes nothing but hiding the panel.
    /// </summary>
    public void ButtonTwitchAccept()
    {
        twitchPanel.SetActive(false);
        if (inputField.text == string.Empty)
        {
            PlayGlobal.twitchEnabled = false;
            GameControl.control.gameobjectTwitch.SetActive(false);
            imageTwitch.sprite = spriteTwitchDisconnected;
        }
    }

    /// <summary>
    /// Applies the typed channel: empty disables Twitch, otherwise it enables it and joins the
    /// channel in lower case, so "MyChannel" joins "mychannel".
    /// </summary>
    public void InputFieldFinished()
    {
        if (inputField.text == string.Empty)
        {
            PlayGlobal.twitchEnabled = false;
            GameControl.control.gameobjectTwitch.SetActive(false);
            imageTwitch.sprite = spriteTwitchDisconnected;
        }
        else
        {
            PlayGlobal.twitchEnabled = true;
            GameControl.control.gameobjectTwitch.SetActive(true);
            TwitchChatClient.singleton.JoinChannel(inputField.text.ToLower());
            imageTwitch.sprite = spriteTwitchConnected;
        }
    }

    /// <summary>
    /// Toggle: when Twitch is enabled it disconnects at once; otherwise it opens the name panel
    /// with a cleared, focused field.
    /// </summary>
    public void ButtonTwitch()
    {
        if (PlayGlobal.twitchEnabled)
        {
            PlayGlobal.twitchEnabled = false;
            GameControl.control.gameobjectTwitch.SetActive(false);
            imageTwitch.sprite = spriteTwitchDisconnected;
        }
        else
        {
            twitchPanel.SetActive(true);
            inputField.text = string.Empty;
            inputField.ActivateInputField();
        }
    }

    /// <summary>
    /// Toggles the build notes and scrolls them back to buildNotesY on both opening and closing.
    /// </summary>
    public void ButtonBuildNotes()
    {
        gameobjectBuildNotes.SetActive(!gameobjectBuildNotes.activeSelf);
        rectBuildNotes.anchoredPosition = new Vector2(0f, buildNotesY);
    }

    /// <summary>
    /// Back action: on the More screen it returns to Title; on Title it asks to exit the game,
    /// unless in conference mode.
    /// </summary>
    public void ButtonEscape()
    {
        // exit game
        if (PlayGlobal.titleScreenMode == EnumTitleScreenMode.More)
        {
            SelectMode(EnumTitleScreenMode.Title);
            AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
        }
        else
        {
            if (!GameControl.control.conferenceMode)
            {
                GameControl.control.CreateTextPanel(new System.Collections.Generic.List<string> { "text panel/exit game?" }, "exit game", 0f, "no", "yes", false, true);
                AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
            }
        }
    }


    /// <summary>
    /// Maps the centred card index to a game state. Modes 0 to 3 are the same on every platform; 2
    /// and 3 also set the survival mode and sub mode before loading.
    /// </summary>
    public void GotoMode()
    {
        if (mode == 0)
        {
            PlayerSave.tutorialLevel = 0;
            GameControl.control.StartCoroutine("GotoState", "tutorial");
        }
        if (mode == 1)
        {
            GameControl.control.StartCoroutine("GotoState", "rogue");
        }
        if (mode == 2)
        {
            PlayerSave.survivalMode = EnumSurvivalMode.Coop;
            PlayGlobal.subMode = EnumSubMode.CoopSurvival;
            GameControl.control.StartCoroutine("GotoState", "survival");
        }
        if (mode == 3)
        {
            PlayerSave.survivalMode = EnumSurvivalMode.Luca;
            PlayGlobal.subMode = EnumSubMode.LucaSurvival;
            GameControl.control.StartCoroutine("GotoState", "survival");
        }

        // These platforms have no leaderboards card (see Start), so trophies, contact and credits
        // each move down one index and mode 7 does not exist.
        if (GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China)
        {
            if (mode == 4)
            {
                GameControl.control.StartCoroutine("GotoState", "trophies");
            }
            if (mode == 5)
            {
                GameControl.control.StartCoroutine("GotoState", "contact");
            }
            if (mode == 6)
            {
                GameControl.control.StartCoroutine("GotoState", "credits");
            }
        }
        else
        {
            if (mode == 4)
            {
                GameControl.control.StartCoroutine("GotoState", "leaderboards");
            }
            if (mode == 5)
            {
                GameControl.control.StartCoroutine("GotoState", "trophies");
            }
            if (mode == 6)
            {
                GameControl.control.StartCoroutine("GotoState", "contact");
            }
            if (mode == 7)
            {
                GameControl.control.StartCoroutine("GotoState", "credits");
            }
        }
        AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
    }

    /// <summary>
    /// Picks the layout by whether the centred card has a second description: one line uses text C
    /// alone; two lines use A and B.
    /// </summary>
    void ChangeText()
    {
        if (panel[mode].descriptionB == string.Empty)
        {
            textDescriptionA.enabled = false;
            textDescriptionB.enabled = false;
            textDescriptionC.enabled = true;
            locC.SetTerm("panel/" + panel[mode].descriptionA);
        }
        else
        {
            textDescriptionA.enabled = true;
            textDescriptionB.enabled = true;
            textDescriptionC.enabled = false;
            // descriptionA goes to the B text and descriptionB to the A text.
            locB.SetTerm("panel/" + panel[mode].descriptionA);
            locA.SetTerm("panel/" + panel[mode].descriptionB);
        }
    }

    /// <summary>
    /// Main-menu level entry. It does nothing during a scene change. Before the unlock it goes to
    /// the tutorial; after it, map 9 goes to "plinko" and any other map to "levels".
    /// </summary>
    public void ButtonLevel()
    {
        if (!GameControl.control.changingScene)
        {
            PlayGlobal.blind = false;
            if (PlayerSave.tutorialLevelBeaten[15])
            {
                if (PlayerSave.mapNumber == 9)
                {
                    GameControl.control.StartCoroutine("GotoState", "plinko");
                }
                else
                {
                    GameControl.control.StartCoroutine("GotoState", "levels");
                }
            }
            else
            {
                GameControl.control.StartCoroutine("GotoState", "tutorial");
            }
            AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
            director.Stop();
        }
    }


    /// <summary>
    /// Starts normal survival, unless a scene change is already running, and stops the fight
    /// timeline.
    /// </summary>
    public void ButtonSurvival()
    {
        if (!GameControl.control.changingScene)
        {
            PlayerSave.survivalMode = EnumSurvivalMode.Normal;
            PlayGlobal.subMode = EnumSubMode.NormalSurvival;
            GameControl.control.StartCoroutine("GotoState", "survival");
            AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
            director.Stop();
        }
    }


    /// <summary>
    /// Opens skills from the title, marking that the play scene did not call it.
    /// </summary>
    public void ButtonSkills()
    {
        if (!GameControl.control.changingScene)
        {
            PlayGlobal.skillsFromPlayScene = false;
            GameControl.control.StartCoroutine("GotoState", "skills");
            AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
            director.Stop();
        }
    }


    /// <summary>
    /// Switches to the More screen only after the unlock and outside a scene change; otherwise the
    /// press is ignored without sound.
    /// </summary>
    public void ButtonMore()
    {
        if (!GameControl.control.changingScene)
        {
            if (PlayerSave.tutorialLevelBeaten[15])
            {
                SelectMode(EnumTitleScreenMode.More);
                AudioManager.audioManager.Play("UI title menu select", 1f, false, false, -1, 0f);
            }
        }
    }

    /// <summary>
    /// Hover and select callbacks for the menu buttons. Both play their animation from its start
    /// and are ignored until tutorial level 15 is beaten.
    /// </summary>
    public void MenuSelect(int item)
    {
        if (PlayerSave.tutorialLevelBeaten[15])
        {
            titleVersion[PlayerSave.titleVersion].menuAnimator[item].Play("menu", 0, 0);
        }
    }

    public void MenuDeselect(int item)
    {
        if (PlayerSave.tutorialLevelBeaten[15])
        {
            titleVersion[PlayerSave.titleVersion].menuAnimator[item].Play("idle", 0, 0);
        }
    }

    /// <summary>
    /// Creates one card at x inside rectSubPanel and fills its sprite and label from panel[p]. The
    /// prefab must have a child called "Name" with a Localize component.
    /// </summary>
    void CreatePanel(int p, float x)
    {
        GameObject tmp = (GameObject)Instantiate(prefabPanel, Vector3.zero, Quaternion.identity);
        // With worldPositionStays false the card keeps its prefab layout relative to the new
        // parent, and the anchored x set next places it.
        tmp.transform.SetParent(rectSubPanel, false);
        tmp.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
        tmp.GetComponent<Image>().sprite = panel[p].image;
        tmp.transform.Find("Name").GetComponent<Localize>().SetTerm("panel/" + panel[p].name);
    }

    /// <summary>
    /// Sets the colour endpoints for the scroll that ButtonLeft or ButtonRight has just started,
    /// and saves mode so Start can restore the carousel.
    /// </summary>
    void UpdatePanel()
    {
        endColorForeground = panel[mode].colorForeground;
        startColorForeground = panel[oldMode].colorForeground;
        endColorBackground = panel[mode].colorBackground;
        startColorBackground = panel[oldMode].colorBackground;
        PlayGlobal.titleMode = mode;
    }

    /// <summary>
    /// Steps the carousel one card left. Special platforms wrap from 0 to 6, the others to the last
    /// panel index.
    /// </summary>
    public void ButtonLeft()
    {
        scrolling = true;
        time = 0f;

        mode--;
        if (GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China)
        {
            if (mode == -1)
            {
                mode = 6;
            }
        }
        else
        {
            if (mode == -1)
            {
                mode = panel.Length - 1;
            }
        }
        // The target is 303 to the right per step down. With eight panels, mode 7 gives 1060.5 -
        // 2121 = -1060.5, and the start is 303 further left, -1363.5.
        endX = side - (mode * 303f);
        startX = endX - 303f;
        // The previous card is one index higher, wrapping panel.Length to 0. So wrapping from 0 to
        // the last card animates from the trailing copy of sortOrder[0], and the scroll looks
        // continuous.
        oldMode = mode + 1;
        if (oldMode == panel.Length)
        {
            oldMode = 0;
        }

        UpdatePanel();
        AudioManager.audioManager.Play("UI slide", 1f, false, false, -1, 0f);
    }

    /// <summary>
    /// Steps the carousel one card right. Special platforms wrap after 6, the others after the last
    /// panel index.
    /// </summary>
    public void ButtonRight()
    {
        scrolling = true;
        time = 0;

        mode++;
        if (GameControl.control.specialApi == EnumSpecialApi.Kongregate || GameControl.control.specialApi == EnumSpecialApi.Japan || GameControl.control.specialApi == EnumSpecialApi.China)
        {
            if (mode == 7)
            {
                mode = 0;
            }
        }
        else
        {
            if (mode == panel.Length)
            {
                mode = 0;
            }
        }
        // Target x for the new mode; the scroll always starts one slot to the right of it. Mode 2
        // with eight panels: end 1060.5 - 606 = 454.5, start 757.5. A wrap to 0 starts at side +
        // 303, over the leading copy of the last card.
        endX = side - (mode * 303);
        startX = endX + 303;

        // The previous card is one index lower, wrapping -1 to the last panel index; it only
        // supplies the start colours.
        oldMode = mode - 1;
        if (oldMode == -1)
        {
            oldMode = panel.Length - 1;
        }

        UpdatePanel();
        AudioManager.audioManager.Play("UI slide", 1f, false, false, -1, 0f);
    }

    /// <summary>
    /// On-screen start button: same as UI Accept on the More screen, plus a click sound.
    /// </summary>
    public void ButtonStart()
    {
        GotoMode();
        AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
    }

    /// <summary>
    /// Acts only when green is not already down: it presses green, raises red, shows the green
    /// screen and sets the speed adjustment to 0.
    /// </summary>
    public void ButtonGreen()
    {
        if (imageGreenButtonUp.enabled)
        {
            imageGreenButtonUp.enabled = false;
            imageGreenButtonDown.enabled = true;
            imageRedButtonUp.enabled = true;
            imageRedButtonDown.enabled = false;
            imageGreenScreen.enabled = true;
            imageRedScreen.enabled = false;
            GameControl.control.speedAdjustment = 0f;
            textComputer.text = "your kung fu is not strong";
            AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
        }
    }

    /// <summary>
    /// Mirror of ButtonGreen: presses red, raises green, sets the speed adjustment to 2, and plays
    /// an extra sound.
    /// </summary>
    public void ButtonRed()
    {
        if (imageRedButtonUp.enabled)
        {
            imageGreenButtonUp.enabled = true;
            imageGreenButtonDown.enabled = false;
            imageRedButtonUp.enabled = false;
            imageRedButtonDown.enabled = true;
            imageGreenScreen.enabled = false;
            imageRedScreen.enabled = true;
            GameControl.control.speedAdjustment = 2f;
            textComputer.text = "difficulty raised";
            AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
            AudioManager.audioManager.Play("UI red button", 1f, false, false, -1, 0f);
        }
    }

    /// <summary>
    /// Hides the computer overlay and starts the title music for the current version again.
    /// </summary>
    public void ButtonComputerExit()
    {
        gameobjectComputer.SetActive(false);

        if (PlayerSave.titleVersion == 0)
        {
            AudioManager.audioManager.Play("music title 0", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 1)
        {
            AudioManager.audioManager.Play("music title 1", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 2)
        {
            AudioManager.audioManager.Play("music title 2", 1f, false, false, 0, 0f);
        }
        if (PlayerSave.titleVersion == 3)
        {
            AudioManager.audioManager.Play("music title 3", 1f, false, false, 0, 0f);
        }
    }

#region scroll
    /// <summary>
    /// True while a strip scroll is in progress; set by ButtonLeft and ButtonRight, cleared by
    /// Update when time passes 1.
    /// </summary>
    bool scrolling;
    /// <summary>
    /// startX and endX are rectContent anchored x values, time is the 0 to 1 scroll progress, and
    /// side is the anchored x for mode 0, computed once in Start.
    /// </summary>
    float startX, endX, time, side;
    Color startColorForeground, endColorForeground, startColorBackground, endColorBackground;
#endregion
}
