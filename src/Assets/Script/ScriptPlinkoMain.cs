/*
 * Runs the plinko board scene, where the player aims a cannon, drops a ball through pins and lands
 * in one of three pockets that each map to a level. SetTheme builds the board for
 * PlayerSave.plinkoLevel: three stage sprites, one of three art sets, a fixed row of pins and
 * randomly placed pins. Update keeps the unfired ball on the cannon and handles aiming, then waits
 * for the ball to drop below y -3 and picks the pocket. ButtonPlay turns level plus pocket into
 * the round index. Pins reach this class through the static SPM and count down shieldCounter.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ScriptPlinkoMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. ScriptPlinkoPin reads the pin sprite, light animator, shield counter, shield
    /// text and UI canvas through it.
    /// </summary>
    public static ScriptPlinkoMain SPM;

    /// <summary>
    /// SetTheme assigns this before it instantiates any pin, because each pin copies the sprite in
    /// its own Awake.
    /// </summary>
    public Sprite spritePin;

    public SpriteRenderer rendererBackground;
    public SpriteRenderer rendererFrame;
    public SpriteRenderer rendererDivider1;
    public SpriteRenderer rendererDivider2;
    public SpriteRenderer rendererCannon;
    public SpriteRenderer rendererBall;
    public SpriteRenderer rendererTopBar;

    public SpriteRenderer rendererModTitle;
    public SpriteRenderer rendererRevengeToken;

    public Transform transformCannon;
    public Transform transformBallAttachPoint;
    public Transform transformBall;
    public Transform transformPins;

    public Rigidbody2D rigidbodyBall;

    public GameObject gameobjectPin;

    public GameObject gameobjectButtonLeft;
    public GameObject gameobjectButtonRight;

    public GameObject gameobjectUICannonPC;
    public GameObject gameobjectUICannonPS4;
    public GameObject gameobjectUICannonXbox;

    public GameObject gameobjectPlinkoMachine;
    public GameObject gameobjectGlow;
    public GameObject gameobjectPlayButton;

    public GameObject gameobjectModScreen;
    public GameObject objectScrollView;

    public TextMeshProUGUI textLevel;
    public TextMeshProUGUI textShield;

    public Localize locTextLevel;

    public TrailRenderer trailBall;

    public Animator animatorLight;

    public Image imagePlayButton;
    public Image imageInfoPanel;

    public Canvas canvasUI;
    public Canvas canvasModScreen;

    /// <summary>
    /// Ball–pin collisions left before the free shield. SetTheme sets it to 25, and ScriptPlinkoPin
    /// decrements it down to 0.
    /// </summary>
    public int shieldCounter;

    /// <summary>
    /// Index of the first of three consecutive levels the pockets stand for. The chosen level is
    /// level + pocket, where pocket is 0, 1 or 2.
    /// </summary>
    private int level;
    private int pocket;
    private GameObject cinematicText;
    /// <summary>
    /// shotBall is set once the ball is fired, and ballLanded once it has passed the landing line.
    /// SetTheme clears both.
    /// </summary>
    private bool shotBall;
    private bool ballLanded;

    public RectTransform rectCreditsText;
    /// <summary>
    /// Grows by 25 per second while the credits are shown. The credits end once it passes 1515, so
    /// from -465 the scroll takes 1980 / 25 = 79.2 seconds.
    /// </summary>
    private float creditScrollY = -465;

    public Image[] imageStar;
    public SpriteRenderer[] spriteRendererStage;

    public ParticleSystem[] particleStars;

    public Sprite[] spriteTheme;
    public Sprite[] spritesBackground;
    public Sprite[] spritesBall;
    public Sprite[] spritesCannon;
    public Sprite[] spritesDivider;
    public Sprite[] spritesFrame;
    public Sprite[] spritesPin;
    public Sprite[] spritesTopBar;

    /// <summary>
    /// positions holds only the randomly placed pins and is used for their spacing check.
    /// prefabPins holds every spawned pin so ClearPins can destroy them.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();
    private List<GameObject> prefabPins = new List<GameObject>();

    void Awake()
    {
        SPM = this;

        GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(delegate { ButtonEscape(); });
    }

    void Start()
    {
        SetTheme();
        SetNavButtons();

        // The flag is consumed here so that the ending mod screen plays only on this one entry to
        // the scene.
        if (PlayGlobal.showEnding2)
        {
            PlayGlobal.showEnding2 = false;
            ShowModScreen("final2a", "thank you for playing", "music final2", 0, false);
        }
        else if (PlayGlobal.oldScene == "play" || PlayGlobal.oldScene == "levels")
        {
            AudioManager.audioManager.Play("music combat", 1, false, false, 0, 0);
            PlayGlobal.playingCombatMusic = true;
        }
        else
        {
            PlayGlobal.playingCombatMusic = false;
        }

        GameControl.control.scenePrepared = true;
    }

    void Update()
    {
        // While the screen is being resized, the whole frame is skipped: no aiming, landing check,
        // credit scroll or button glyph update.
        if (!GameControl.control.optionSettings.resizingScreen)
        {
            // When the flag is set, this frame only clears it, and none of the other branches run.
            if (PlayGlobal.customizePanelClosed)
            {
                PlayGlobal.customizePanelClosed = false;
            }
            else if (objectScrollView.activeSelf)
            {
                // The credits scroll only while the scroll view is active. Passing the limit hides
                // it and shows the second ending mod screen without restarting its music.
                creditScrollY += Time.deltaTime * 25;
                rectCreditsText.anchoredPosition = new Vector2(0, creditScrollY);
                if (creditScrollY > 1515)
                {
                    objectScrollView.SetActive(false);
                    ShowModScreen("final2b", "game over", "music final2", 0, true);
                }
            }
            else
            {
                // After landing, the accept button either leaves the mod screen for play or calls
                // ButtonPlay. Both are ignored while the options panel is open.
                if (ballLanded)
                {
                    if (!GameControl.control.optionsPanel.activeSelf)
                    {
                        if (gameobjectModScreen.activeSelf)
                        {
                            if (GameControl.control.player1.GetButtonDown("UI Accept"))
                            {
                                ButtonModScreen();
                            }
                        }
                        else
                        {
                            if (GameControl.control.player1.GetButtonDown("UI Accept"))
                            {
                                ButtonPlay();
                            }
                        }
                    }
                }
                else
                {
                    if (!shotBall)
                    {
                        // The mouse position is computed for every platform, but only the PC
                        // branch uses it.
                        var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        if (!GameControl.control.optionsPanel.activeSelf)
                        {
                            if (GameControl.control.inputInControl == EnumPlatform.PC)
                            {
                                // Aim only follows the cursor while it is below world y 2.7.
                                if (mousePos.y < 2.7f)
                                {
                                    // The angle is measured from straight down. A cursor directly
                                    // below the cannon gives Atan2(0, positive) = 0. A cursor to
                                    // the right at the cannon's height gives Atan2(positive, 0) =
                                    // 90, which the clamp cuts to 70.
                                    float angle = Mathf.Atan2(mousePos.x - transformCannon.position.x, transformCannon.position.y - mousePos.y) * Mathf.Rad2Deg;
                                    angle = Mathf.Clamp(angle, -70, 70);
                                    transformCannon.eulerAngles = new Vector3(0, 0, angle);
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        FireBall();
                                    }
                                }
                            }
                            else
                            {
                                if (GameControl.control.player1.GetButtonDown("UI Left"))
                                {
                                    transformCannon.Rotate(Vector3.back * Time.deltaTime * 250, Space.Self);
                                }
                                else
                                {
                                    if (GameControl.control.player1.GetAxis("UI Stick Horz Full") < 0)
                                    {
                                        transformCannon.Rotate(Vector3.forward * Time.deltaTime * GameControl.control.player1.GetAxis("UI Stick Horz Full") * 250, Space.Self);
                                    }
                                }

                                if (GameControl.control.player1.GetButtonDown("UI Right"))
                                {
                                    transformCannon.Rotate(Vector3.forward * Time.deltaTime * 250, Space.Self);
                                }
                                else
                                {
                                    if (GameControl.control.player1.GetAxis("UI Stick Horz Full") > 0)
                                    {
                                        transformCannon.Rotate(Vector3.forward * Time.deltaTime * GameControl.control.player1.GetAxis("UI Stick Horz Full") * 250, Space.Self);
                                    }
                                }

                                // eulerAngles.z comes back in 0–360, so values above 180 are
                                // shifted to negatives before clamping. For example, 300 becomes
                                // -60 and is kept, while 250 becomes -110 and is clamped to -70.
                                float zAngle = transformCannon.eulerAngles.z;
                                if (zAngle > 180)
                                {
                                    zAngle -= 360;
                                }
                                zAngle = Mathf.Clamp(zAngle, -70, 70);
                                transformCannon.eulerAngles = new Vector3(0, 0, zAngle);

                                // The bumpers change the plinko level, which rebuilds the whole
                                // board through SetTheme.
                                if (GameControl.control.player1.GetButtonDown("UI Bumper Left"))
                                {
                                    ButtonPreviousLevel();
                                    AudioManager.audioManager.Play("UI click", 1, false, false, -1, 0);
                                }

                                if (GameControl.control.player1.GetButtonDown("UI Bumper Right"))
                                {
                                    ButtonNextLevel();
                                    AudioManager.audioManager.Play("UI click", 1, false, false, -1, 0);
                                }

                                if (GameControl.control.player1.GetButtonDown("UI Accept"))
                                {
                                    FireBall();
                                }
                            }
                        }

                        // Until it is fired, the kinematic ball is snapped to the cannon's attach
                        // point every frame, so it turns with the cannon.
                        transformBall.position = transformBallAttachPoint.position;
                    }
                    else
                    {
                        if (!ballLanded)
                        {
                            // The landing line is y -3. The pocket comes from x: below -2.05 gives
                            // 0, above 2.05 gives 2, and anything else gives 1. For example, x =
                            // 0.4 picks pocket 1.
                            if (transformBall.position.y < -3)
                            {
                                ballLanded = true;

                                if (transformBall.position.x < -2.05f)
                                {
                                    pocket = 0;
                                }
                                else if (transformBall.position.x > 2.05f)
                                {
                                    pocket = 2;
                                    PlayGlobal.gameControlLevel += 2;
                                }
                                else
                                {
                                    pocket = 1;
                                    PlayGlobal.gameControlLevel += 1;
                                }

                                // The mod title is placed 0.5 above the chosen stage sprite, and
                                // the revenge token 0.75 above it.
                                rendererModTitle.transform.position = new Vector3(spriteRendererStage[pocket].transform.position.x, spriteRendererStage[pocket].transform.position.y + 0.5f, 0);

                                // A level index is split into a group (index / 50) and a slot
                                // (index % 50). For example, level 287 with pocket 2 gives 289,
                                // which is group 5, slot 39.
                                if ((pocket == 0 && GameControl.control.levelDataGroup[level / 50].levelData[level % 50].revengeToken) || (pocket == 1 && GameControl.control.levelDataGroup[(level + 1) / 50].levelData[(level + 1) % 50].revengeToken) || (pocket == 2 && GameControl.control.levelDataGroup[(level + 2) / 50].levelData[(level + 2) % 50].revengeToken))
                                {
                                    rendererRevengeToken.enabled = true;
                                    rendererRevengeToken.transform.position = new Vector3(spriteRendererStage[pocket].transform.position.x, spriteRendererStage[pocket].transform.position.y + 0.75f, 0);
                                }

                                if (pocket == 0)
                                {
                                    // The chosen level's roundMod, cast to int, indexes the mod
                                    // title sprites.
                                    rendererModTitle.sprite = GameControl.control.spriteModTitles[(int)GameControl.control.levelDataGroup[level / 50].levelData[level % 50].roundMod];
                                }
                                if (pocket == 1)
                                {
                                    rendererModTitle.sprite = GameControl.control.spriteModTitles[(int)GameControl.control.levelDataGroup[(level + 1) / 50].levelData[(level + 1) % 50].roundMod];
                                }
                                if (pocket == 2)
                                {
                                    rendererModTitle.sprite = GameControl.control.spriteModTitles[(int)GameControl.control.levelDataGroup[(level + 2) / 50].levelData[(level + 2) % 50].roundMod];
                                }

                                // Only the chosen stage returns to white. The other two keep the
                                // grey that SetTheme set.
                                spriteRendererStage[pocket].color = Color.white;

                                gameobjectPlayButton.SetActive(true);
                                gameobjectGlow.SetActive(true);
                                rendererModTitle.enabled = true;

                                particleStars[pocket].Play();

                                // The level arrows are hidden once the ball lands, so the board
                                // cannot be changed after a result.
                                gameobjectButtonLeft.SetActive(false);
                                gameobjectButtonRight.SetActive(false);

                                AudioManager.audioManager.Play("plinko end", 1, false, false, -1, 0);
                                AudioManager.audioManager.Play("firework", 1, false, false, -1, 0);
                            }
                        }
                    }
                }

                // Shows the cannon prompt for the current input platform. Any other platform value
                // leaves the prompts as they were.
                if (GameControl.control.inputInControl == EnumPlatform.PC)
                {
                    gameobjectUICannonPC.SetActive(true);
                    gameobjectUICannonPS4.SetActive(false);
                    gameobjectUICannonXbox.SetActive(false);
                }

                if (GameControl.control.inputInControl == EnumPlatform.PS4)
                {
                    gameobjectUICannonPC.SetActive(false);
                    gameobjectUICannonPS4.SetActive(true);
                    gameobjectUICannonXbox.SetActive(false);
                }

                if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
                {
                    gameobjectUICannonPC.SetActive(false);
                    gameobjectUICannonPS4.SetActive(false);
                    gameobjectUICannonXbox.SetActive(true);
                }

                GameControl.control.EscapeOptions(ButtonEscape);
            }

            // The play-button glyph is set outside the credits check, so it also updates while the
            // credits scroll.
            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                imagePlayButton.sprite = GameControl.control.spriteXboxA;
            }

            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imagePlayButton.sprite = GameControl.control.spritePS4X;
            }
        }
    }

    /// <summary>
    /// Runs every physics step and pushes the ball back inside the board whenever it crosses a
    /// limit, placing it 0.375 inside. For example, x -6.5 becomes -6.025. The bottom limit of -3.6
    /// lies below the landing line of -3.
    /// </summary>
    void FixedUpdate()
    {
        if (rigidbodyBall.transform.position.x < -6.4f)
        {
            rigidbodyBall.MovePosition(new Vector2(-6.025f, rigidbodyBall.transform.position.y));
        }
        if (rigidbodyBall.transform.position.x > 6.4f)
        {
            rigidbodyBall.MovePosition(new Vector2(6.025f, rigidbodyBall.transform.position.y));
        }
        if (rigidbodyBall.transform.position.y > 2.83f)
        {
            rigidbodyBall.MovePosition(new Vector2(rigidbodyBall.transform.position.x, 2.455f));
        }
        if (rigidbodyBall.transform.position.y < -3.6f)
        {
            rigidbodyBall.MovePosition(new Vector2(rigidbodyBall.transform.position.x, -3.225f));
        }
    }

    /// <summary>
    /// The right arrow is hidden at level 34 or when the next level is locked. The 34 test runs
    /// first, so the unlock array is indexed with at most 34.
    /// </summary>
    private void SetNavButtons()
    {
        if (PlayerSave.plinkoLevel == 34 || !PlayerSave.plinkLevelUnlocked[PlayerSave.plinkoLevel + 1])
        {
            gameobjectButtonRight.SetActive(false);
        }
        else
        {
            gameobjectButtonRight.SetActive(true);
        }

        // The label is 1-based: plinkoLevel 0 shows the "level" term with the suffix " 1".
        locTextLevel.TermSuffix = " " + (PlayerSave.plinkoLevel + 1).ToString();
        locTextLevel.SetTerm("level");

        // Stars are enabled from the left up to the saved count. For example, 2 saved stars show
        // imageStar[0] and imageStar[1].
        for (int i = 0; i < imageStar.Length; i++)
        {
            if (i < PlayerSave.plinkoStars[PlayerSave.plinkoLevel])
            {
                imageStar[i].enabled = true;
            }
            else
            {
                imageStar[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// The body is switched to Dynamic before the impulse is added, since a kinematic body is not
    /// moved by forces.
    /// </summary>
    private void FireBall()
    {
        shotBall = true;
        ballLanded = false;

        PlayGlobal.stageNumber = 0;

        // The impulse has magnitude 10 along the cannon's facing. z = 0 gives (0, -10), straight
        // down, and z = 30 gives about (5, -8.66).
        Vector2 forceVector = new Vector2(Mathf.Sin(transformCannon.eulerAngles.z * Mathf.Deg2Rad), -Mathf.Cos(transformCannon.eulerAngles.z * Mathf.Deg2Rad)) * 10;

        rigidbodyBall.bodyType = RigidbodyType2D.Dynamic;
        rigidbodyBall.AddForce(forceVector, ForceMode2D.Impulse);

        trailBall.enabled = true;

        AudioManager.audioManager.Play("plinko cannon", 1, false, false, -1, 0);
    }

    /// <summary>
    /// Resets the shield and builds a fresh board. It is called from Start and whenever the level
    /// changes.
    /// </summary>
    private void SetTheme()
    {
        shieldCounter = 25;
        PlayGlobal.plinkoShield = false;
        textShield.text = shieldCounter.ToString();
        // plinkoLevel 4 gives level 299, so the stages are levels 299, 300 and 301. These are
        // group 5 slot 49, then group 6 slots 0 and 1.
        level = (int)PlayerSave.plinkoLevel * 3 + 287;
        spriteRendererStage[0].sprite = spriteTheme[(int)GameControl.control.levelDataGroup[level / 50].levelData[level % 50].theme];
        spriteRendererStage[1].sprite = spriteTheme[(int)GameControl.control.levelDataGroup[(level + 1) / 50].levelData[(level + 1) % 50].theme];
        spriteRendererStage[2].sprite = spriteTheme[(int)GameControl.control.levelDataGroup[(level + 2) / 50].levelData[(level + 2) % 50].theme];
        // All three stages start dimmed to 100/255 grey. Only the one the ball lands in turns
        // white.
        spriteRendererStage[0].color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);
        spriteRendererStage[1].color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);
        spriteRendererStage[2].color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);

        // Even levels use art set 0 and odd levels set 1. On any level past the first, Range(0,
        // 10) returns 0 one time in ten, which switches to set 2.
        int num = PlayerSave.plinkoLevel % 2;
        if (PlayerSave.plinkoLevel > 0)
        {
            if (UnityEngine.Random.Range(0, 10) == 0)
            {
                num = 2;
            }
        }

        rendererBackground.sprite = spritesBackground[num];
        rendererFrame.sprite = spritesFrame[num];
        rendererDivider1.sprite = spritesDivider[num];
        rendererDivider2.sprite = rendererDivider1.sprite;
        rendererCannon.sprite = spritesCannon[num];
        rendererBall.sprite = spritesBall[num];

        // spritePin must be set before the pin loops below, since new pins read it in Awake.
        spritePin = spritesPin[num];
        rendererTopBar.sprite = spritesTopBar[num];

        // The previous board's pins are destroyed before the new ones are spawned.
        ClearPins();

        // Fifteen fixed pins sit at y -1.8, spaced 0.8 apart from x -5.6 to -5.6 + 0.8 × 14 = 5.6.
        for (int i = 0; i < 15; i++)
        {
            GameObject pin = Instantiate(gameobjectPin, new Vector3(-5.6f + 0.8f * i, -1.8f, 0), Quaternion.identity);
            pin.transform.parent = transformPins;
            prefabPins.Add(pin);
        }

        // Each of up to 17 random pins gets up to 100 tries to find a spot at least 0.8 from the
        // random pins already placed. A pin that runs out of tries is skipped, so a board can have
        // fewer.
        for (int i = 0; i < 17; i++)
        {
            bool isWithinDistance;
            Vector3 randomPosition;
            int tries = 0;
            do
            {
                isWithinDistance = true;
                randomPosition = new Vector3(UnityEngine.Random.Range(-5.6f, 5.6f), UnityEngine.Random.Range(-1, 1.5f));
                for (int j = 0; j < positions.Count; j++)
                {
                    if (Vector3.Distance(randomPosition, positions[j]) < 0.8f)
                    {
                        isWithinDistance = false;
                        break;
                    }
                }

                tries++;
            }
            while (tries < 100 && !isWithinDistance);

            if (tries < 100)
            {
                GameObject pin = Instantiate(gameobjectPin, randomPosition, Quaternion.identity);
                pin.transform.parent = transformPins;
                prefabPins.Add(pin);

                positions.Add(randomPosition);
            }
        }

        // Resetting the flags and making the ball kinematic again makes Update reattach it to the
        // cannon. Clearing the trail removes the previous shot's path.
        shotBall = false;
        ballLanded = false;

        rendererModTitle.enabled = false;
        rendererRevengeToken.enabled = false;

        gameobjectPlayButton.SetActive(false);
        gameobjectGlow.SetActive(false);

        rigidbodyBall.bodyType = RigidbodyType2D.Kinematic;

        trailBall.enabled = false;
        trailBall.Clear();
    }

    /// <summary>
    /// Empties the spacing list and destroys each spawned pin. Pins call this when the shield
    /// counter reaches zero.
    /// </summary>
    public void ClearPins()
    {
        positions.Clear();
        for (int i = 0; i < prefabPins.Count; i++)
        {
            Destroy(prefabPins[i]);
        }
    }

    /// <summary>
    /// From level 0, this leaves for the level map with mapNumber 8. Otherwise it steps back one
    /// level and rebuilds the board.
    /// </summary>
    public void ButtonPreviousLevel()
    {
        if (PlayerSave.plinkoLevel >= 0)
        {
            if (PlayerSave.plinkoLevel == 0)
            {
                PlayerSave.mapNumber = 8;
                GameControl.control.StartCoroutine("GotoState", "levels");
            }
            else
            {
                PlayerSave.plinkoLevel -= 1;
                SetTheme();
                SetNavButtons();
            }
        }
    }

    public void ButtonNextLevel()
    {
        // Advances only below level 34 and only when the next level is unlocked, the same test
        // SetNavButtons uses to show the arrow.
        if (PlayerSave.plinkoLevel < 34 && PlayerSave.plinkLevelUnlocked[PlayerSave.plinkoLevel + 1])
        {
            PlayerSave.plinkoLevel += 1;
            SetTheme();
            SetNavButtons();
        }
    }

    public void ButtonEscape()
    {
        PlayGlobal.titleScreenMode = EnumTitleScreenMode.Title;
        GameControl.control.StartCoroutine("GotoState", "title");
        AudioManager.audioManager.Play("UI click", 1, false, false, -1, 0);
    }

    /// <summary>
    /// The round index is level + pocket. The listed indices show a mod screen first, and
    /// ButtonModScreen then goes to play. Every other index goes straight to play.
    /// </summary>
    public void ButtonPlay()
    {
        PlayGlobal.gameMode = EnumGameMode.Levels;
        PlayGlobal.subMode = EnumSubMode.Map;
        PlayGlobal.gameControlLevel = level + pocket;
        GameControl.control.RoundSetup(PlayGlobal.gameControlLevel);

        if (PlayGlobal.gameControlLevel == 302)
        {
            ShowModScreen("warlord", "touch the blades and die", "music warlord", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 322)
        {
            ShowModScreen("warlord", "touch the blades and die", "music warlord", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 358)
        {
            ShowModScreen("warlord", "touch the blades and die", "music warlord", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 383)
        {
            ShowModScreen("warlord", "touch the blades and die", "music warlord", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 307)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 313)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 326)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 343)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 370)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else if (PlayGlobal.gameControlLevel == 388)
        {
            ShowModScreen("total blindness", "use the indicators below to help you", "music total blindness", -145, false);
        }
        else
        {
            GameControl.control.StartCoroutine("GotoState", "play");
        }
    }

    /// <summary>
    /// Clears the combat-music flag before loading the play state.
    /// </summary>
    public void ButtonModScreen()
    {
        PlayGlobal.playingCombatMusic = false;
        AudioManager.audioManager.Play("UI click", 1, false, false, -1, 0);
        GameControl.control.StartCoroutine("GotoState", "play");
    }

    /// <summary>
    /// Every name containing "final2" uses the same panel image, and other names load "Mod
    /// Screens/" + name. The text is placed at anchored y, and the music restarts unless
    /// dontRestartMusic is set.
    /// </summary>
    public void ShowModScreen(string name, string text, string music, float y, bool dontRestartMusic = false)
    {
        if (text != String.Empty)
        {
            if (name.Contains("final2"))
            {
                imageInfoPanel.sprite = Resources.Load<Sprite>("Mod Screens/final2");
            }
            else
            {
                imageInfoPanel.sprite = Resources.Load<Sprite>("Mod Screens/" + name);
            }

            gameobjectModScreen.SetActive(true);

            cinematicText = Instantiate(GameControl.control.prefabCinematicText);
            cinematicText.transform.SetParent(canvasModScreen.transform, false);
            ScriptCinematicText scriptCT = cinematicText.GetComponent<ScriptCinematicText>();
            scriptCT.text.text = text;
            scriptCT.rectTransform.anchoredPosition = new Vector2(0, y);

            if (!dontRestartMusic)
            {
                AudioManager.audioManager.Play(music, 1, false, false, 0, 0);
            }
        }
    }

    /// <summary>
    /// Plays 25 random light colours 0.1 seconds apart, about 2.5 seconds in total. ScriptPlinkoPin
    /// starts it by name when the shield is earned.
    /// </summary>
    IEnumerator ShieldFlash()
    {
        AudioManager.audioManager.Play("light up", 1, false, false, -1, 0);

        for (int i = 0; i < 25; i++)
        {
            // Range(0, 6) returns 0 to 5, so the final else catches 5, which is purple.
            int num = UnityEngine.Random.Range(0, 6);

            if (num == 0)
            {
                animatorLight.Play("light (red)", 0, 0);
            }
            else if (num == 1)
            {
                animatorLight.Play("light (orange)", 0, 0);
            }
            else if (num == 2)
            {
                animatorLight.Play("light (yellow)", 0, 0);
            }
            else if (num == 3)
            {
                animatorLight.Play("light (green)", 0, 0);
            }
            else if (num == 4)
            {
                animatorLight.Play("light (blue)", 0, 0);
            }
            else
            {
                animatorLight.Play("light (purple)", 0, 0);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
