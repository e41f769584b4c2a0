/*
 * Runs the level-select map screen. It builds level markers, path lines and props for the current
 * map from the inspector-set MapStats array and the progress stored in PlayerSave. Each frame it
 * pans the view, picks a level from keyboard or gamepad input, and animates the character along a
 * path between levels. NewMap is the single entry point for showing a map: it tears down the old
 * markers, SetMap creates new ones, dot indices and line renderers are rebuilt, and SetLevels
 * decides which markers are lit and selectable. ButtonClicked either starts a level through
 * PlayLevel or starts a move; while moveTimer is above zero Update drives the move and calls
 * SetLevels again when it ends. Start and PlayLevel can also raise a full-screen overlay, and
 * ButtonTutorialComplete chains or dismisses it according to modScreenName.
 */
using Rewired;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptLevelsMain : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened instance of this screen.
    /// </summary>
    public static ScriptLevelsMain SLM;
    /// <summary>
    /// Hidden from the inspector but still public. rectPanelBack and rectPanelFront receive the
    /// user pan (mapLook), while rectMapBack and rectMapFront receive the clamped scroll set by
    /// UpdateMap. Level markers, props and path lines are all parented under rectMapFront.
    /// </summary>
    [HideInInspector] public RectTransform rectMapBack, rectMapFront, rectPanel, characterPointer, levelSelection, rectGamepadArrow, rectMapArrow, rectImageOverlap;
    [HideInInspector] public RectTransform rectArrowButton, rectPanelBack, rectPanelFront;
    [HideInInspector] public GameObject prefabLevel, prefabLineRenderer, prefabFirework, gameobjectButtonMapLeft, gameobjectButtonMapRight;
    [HideInInspector] public GameObject tutorialCompletePanel, gameobjectSparkles, gameobjectCode1, gameobjectCode2, gameobjectControlsGamepad, gameobjectControlsKeyboard;
    [HideInInspector] public Image imageGamepadArrow, imageMap, imageOverlap, imageCover, imageInfoPanel;
    [HideInInspector] public Animator animatorCharacter, animatorScare;
    [HideInInspector] public Sprite[] warriorIcon, warriorIconGrey;
    [HideInInspector] public Sprite spriteSkillPoint, spriteRevengeToken;
    /// <summary>
    /// playerSpeed is how many path-length units moveTimer loses per second while the character
    /// walks. playerScale is the absolute x/y scale of the character pointer; ButtonClicked negates
    /// its x to make the character face left.
    /// </summary>
    [HideInInspector] public float playerSpeed, playerScale;


    /// <summary>
    /// Copied from the chosen LevelTo when a move starts. It decides whether Update samples the
    /// movement curves forwards or backwards.
    /// </summary>
    bool reversePath;
    /// <summary>
    /// Name passed to the last ShowModScreen call. ButtonTutorialComplete branches on it to decide
    /// which screen or scene follows.
    /// </summary>
    string modScreenName;


    /// <summary>
    /// Written by FindPercent: the share of beaten levels on the current map and across all maps.
    /// </summary>
    public TextMeshProUGUI textThisPercent, textAllPercent;


    /// <summary>
    /// When zero or above, Start overwrites PlayerSave.mapNumber with it before the first map is
    /// built. A value of -1 or lower keeps the saved map.
    /// </summary>
    public int testMap;

    /// <summary>
    /// One object per map, indexed by map number. NewMap activates only the current one.
    /// CreateLines treats each child of it as a path and the children of that child as the line's
    /// points.
    /// </summary>
    public GameObject[] dots;

    /// <summary>
    /// Indexed by PlayerSave.mapNumber throughout; every other per-map lookup in this class depends
    /// on that index being in range.
    /// </summary>
    public MapStats[] map;

    [System.Serializable]
    public struct MapStats
    {
        /// <summary>
        /// Applied to each path line's material through the "_TintColor" property in CreateLines.
        /// </summary>
        public Color pathColor;
        /// <summary>
        /// Written to audio source 2 by SetAmbience after the map's ambience starts.
        /// </summary>
        [Range(0, 1)] public float ambienceVolume;
        /// <summary>
        /// Decorations instantiated by NewMap for this map.
        /// </summary>
        public LevelProps[] levelProps;
        /// <summary>
        /// The index of an entry is the level's number on this map. It is used as the second index
        /// of PlayerSave.mapLevelBeaten and PlayerSave.mapLevelStars, and as the index into
        /// levelPointList.
        /// </summary>
        public LevelPositionStats[] levelPositionStats;
    }

    [System.Serializable]
    public struct LevelProps
    {
        /// <summary>
        /// Used twice in the Resources path "Level Props/&lt;name&gt;/&lt;name&gt;", as folder and
        /// as prefab name.
        /// </summary>
        public string name;
        /// <summary>
        /// One prop instance is created per entry, placed at this anchored position under
        /// rectMapFront.
        /// </summary>
        public Vector2[] position;
    }

    [System.Serializable]
    public struct LevelPositionStats
    {
        /// <summary>
        /// Marks a level whose exit arrow leads to exitToMap/exitToLevel through ArrowClicked.
        /// SetLevels flips the marker's arrow vertically when the exit goes to a lower map number.
        /// </summary>
        public bool isExit;
        public int exitToMap;
        public int exitToLevel;
        /// <summary>
        /// Global level index. Level data is read from group gameControlLevel / 50 at entry
        /// gameControlLevel % 50; for example, 123 reads group 2, entry 23. The same index is used
        /// for PlayerSave.prizeGiven.
        /// </summary>
        public int gameControlLevel;
        public Vector2 position;
        /// <summary>
        /// Outgoing connections from this level to other levels on the same map.
        /// </summary>
        public LevelTo[] levelTo;
    }

    [System.Serializable]
    public struct LevelTo
    {
        /// <summary>
        /// Level index on the same map that this connection leads to.
        /// </summary>
        public int to;
        /// <summary>
        /// A child of the current map's dots object. Its children whose names contain "Dot" become
        /// movement waypoints. CreateLines matches this same object to find the line index.
        /// </summary>
        public GameObject path;
        /// <summary>
        /// When set, the path's dots are ordered from the target back to this level. ButtonClicked
        /// then builds the route target-first, Update plays the curves backwards, and SetLevels
        /// scrolls the line texture in the opposite direction.
        /// </summary>
        public bool reversePath;
        /// <summary>
        /// Index into lineRenderers, filled by CreateLines when one of the dots children is this
        /// path. It stays 0 when none matches.
        /// </summary>
        [HideInInspector] public int line;
        /// <summary>
        /// Filled by NewMap: for each waypoint child of path, in child order, its index in dotList.
        /// </summary>
        [HideInInspector] public int[] dotListIndex;
    }

    /// <summary>
    /// Rebuilt by NewMap through SetMap, one entry per levelPositionStats element in the same
    /// order. That is why a level number can index this list directly.
    /// </summary>
    public List<LevelPoint> levelPointList = new List<LevelPoint>();

    /// <summary>
    /// Pairs an instantiated level marker with its ScriptLevelPoint, so it can be destroyed or
    /// driven by index.
    /// </summary>
    public class LevelPoint
    {
        public GameObject actor;
        public ScriptLevelPoint script;

        public LevelPoint(GameObject a, ScriptLevelPoint s)
        {
            actor = a;
            script = s;
        }
    }

    /// <summary>
    /// Every waypoint dot used by any path on the current map. A dot shared by several paths
    /// appears once, and LevelTo.dotListIndex points into this list.
    /// </summary>
    public List<DotList> dotList = new List<DotList>();

    /// <summary>
    /// Pairs a dot object with its ScriptDot; ButtonClicked reads the dot's originalPosition as a
    /// waypoint.
    /// </summary>
    public class DotList
    {
        public GameObject actor;
        public ScriptDot script;

        public DotList(GameObject a, ScriptDot s)
        {
            actor = a;
            script = s;
        }
    }

    /// <summary>
    /// One entry per child of the current map's dots object, rebuilt by CreateLines.
    /// </summary>
    List<Path> lineRenderers = new List<Path>();

    /// <summary>
    /// A created line renderer plus the data Update needs to scroll its texture.
    /// </summary>
    public class Path
    {
        public LineRenderer lineRenderer;
        /// <summary>
        /// Anchored UI positions of the line's points, recorded as CreateLines places them.
        /// </summary>
        public Vector2[] anchoredPosition;
        /// <summary>
        /// Chooses the sign of the texture scroll in Update. SetLevels sets it to true for
        /// connections marked reversePath.
        /// </summary>
        public bool forward;

        public Path(LineRenderer l)
        {
            lineRenderer = l;
        }
    }

    /// <summary>
    /// Alpha of the black cover. NewMap resets it to 1, and Update lowers it by 2 per second, so
    /// each fade-in lasts half a second.
    /// </summary>
    float fadeTime = 1f;

    /// <summary>
    /// Seconds until the "scare" animation and sound play. It is reset to 300 each time they fire.
    /// </summary>
    float scareTimer = 300f;

    /// <summary>
    /// Prop instances spawned for the current map, destroyed and replaced by NewMap.
    /// </summary>
    List<GameObject> levelProps = new List<GameObject>();

    /// <summary>
    /// Waypoints of the current move, in the order the movement curves are keyed.
    /// </summary>
    List<Vector2> movementPath = new List<Vector2>();
    /// <summary>
    /// moveTimer counts down from moveTimerMax, the route length, at playerSpeed per second.
    /// Exactly 0 means idle, and many checks compare with 0, so Update clamps it to 0 when it goes
    /// negative.
    /// </summary>
    float moveTimer, moveTimerMax;
    /// <summary>
    /// mapStart and mapFinish are the route's ends in curve order, used to scroll the map during a
    /// move. mapLook is the user's pan offset, kept in range by UpdateLook.
    /// </summary>
    Vector2 mapStart, mapFinish, mapLook;
    /// <summary>
    /// X and Y of movementPath keyed at evenly spaced times from 0 to 1.
    /// </summary>
    AnimationCurve curveX, curveY;

    /// <summary>
    /// Its current state, "arrow (right)" or "arrow (left)", tells Update which direction button
    /// arms the exit arrow.
    /// </summary>
    Animator animatorMapArrow;

    /// <summary>
    /// Text instance created by ShowModScreen and destroyed when the overlay is dismissed.
    /// </summary>
    GameObject cinematicText;

    /// <summary>
    /// Sprite of the overlay currently shown by ShowModScreen.
    /// </summary>
    Sprite modSprite;


    /// <summary>
    /// Registers the singleton, caches the exit arrow's Animator and wires the object tagged
    /// "Button Arrow" to ButtonEscape. rectMapArrow must already be assigned, and the scene must
    /// contain that tagged object with a Button.
    /// </summary>
    private void Awake()
    {
        SLM = this;
        animatorMapArrow = rectMapArrow.GetComponent<Animator>();
        GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(() => { ButtonEscape(); });
    }


    /// <summary>
    /// Builds the starting map first, then shows at most one pending overlay. The PlayGlobal flags
    /// are checked in a fixed priority order, and each is cleared when used so its overlay appears
    /// only once. If no overlay is pending, combat music starts only when the previous scene was
    /// "play". scenePrepared is set last, once the map and any overlay exist.
    /// </summary>
    void Start()
    {
        if (testMap > -1)
            PlayerSave.mapNumber = testMap;
        NewMap();
        // NewMap never sets the character's scale, so it starts here at the positive scale, facing
        // right.
        characterPointer.localScale = new Vector3(playerScale, playerScale, 1);
        if (PlayGlobal.showEnding1)
        {
            PlayGlobal.showEnding1 = false;
            // Arguments: overlay name, localization term for the caption, music clip, and the
            // caption's vertical offset.
            ShowModScreen("final1a", "mod screen/congratulations you win!", "music final1", -125);
        }
        else if (PlayGlobal.showCodeScreen1)
        {
            PlayGlobal.showCodeScreen1 = false;
            ShowModScreen("code", string.Empty, "music code", -125);
            // ShowModScreen deactivates both code objects and the sparkles, so the matching object
            // is turned on only after it returns. SetAsLastSibling then draws it above its
            // siblings.
            gameobjectCode1.SetActive(true);
            gameobjectCode1.transform.SetAsLastSibling();
        }
        else if (PlayGlobal.showCodeScreen2)
        {
            PlayGlobal.showCodeScreen2 = false;
            ShowModScreen("code 2", string.Empty, "music code", -125);
            gameobjectCode2.SetActive(true);
            gameobjectCode2.transform.SetAsLastSibling();
        }
        else if (PlayGlobal.showGemsScreen)
        {
            PlayGlobal.showGemsScreen = false;
            ShowModScreen("gems", "mod screen/skill points are off the beaten path", "music gems", 0);
            // Enabled after ShowModScreen for the same reason, because that call switches the
            // sparkles off.
            gameobjectSparkles.SetActive(true);
        }
        else if (PlayGlobal.showTutorialCompleteScreen)
        {
            PlayGlobal.showTutorialCompleteScreen = false;
            ShowModScreen("tutorial", "mod screen/tutorial complete", "music tutorial complete", -155);
            AudioManager.audioManager.Play("voice 57");
        }
        else
        {
            // Combat music carries over only when arriving straight from gameplay; otherwise the
            // flag records that it is not playing.
            if (PlayGlobal.oldScene == "play")
            {
                AudioManager.audioManager.Play("music combat", 1, false, false, 0);
                PlayGlobal.playingCombatMusic = true;
            }
            else
            {
                PlayGlobal.playingCombatMusic = false;
            }
        }

        GameControl.control.scenePrepared = true;
    }


    /// <summary>
    /// Skips the whole frame while the screen is resizing or a scene change is under way. It also
    /// skips exactly one frame after the customize panel closes, so the press that closed it is not
    /// also read as map input.
    /// </summary>
    void Update()
    {
        if (GameControl.control.optionSettings.resizingScreen)
            return;

        if (PlayGlobal.customizePanelClosed)
        {
            PlayGlobal.customizePanelClosed = false;
            return;
        }

        if (GameControl.control.changingScene)
            return;


        GameControl.control.SpecialCode("DURL", "revenge token");


        // While an overlay is up, Accept (ignored while the options panel is open) dismisses it.
        // The early return also stops the fade, line scrolling, scare timer and escape handling
        // for that frame.
        if (tutorialCompletePanel.activeSelf)
        {
            if (!GameControl.control.optionsPanel.activeSelf && GameControl.control.player1.GetButtonDown("UI Accept"))
            {
                ButtonTutorialComplete();
            }
            return;
        }


        //check timer
        if (moveTimer == 0)
        {
            //check input
            if (GameControl.control.inputInControl == 0)
            {
                // Keyboard layout (inputInControl 0, the same value that shows the keyboard hints
                // below). Held direction buttons, or the on-screen pointer flags, pan mapLook by
                // 500 units per second of unscaled time. Up lowers y, which moves the panels down
                // and reveals the area above.
                if (GameControl.control.player1.GetButton("UI Up") || GameControl.control.player1.GetButton("map up") || pointerDown_Up)
                {
                    mapLook = new Vector2(0, -Time.unscaledDeltaTime * 500f) + mapLook;
                    UpdateLook();
                }
                if (GameControl.control.player1.GetButton("UI Down") || GameControl.control.player1.GetButton("map down") || pointerDown_Down)
                {
                    mapLook = new Vector2(0, Time.unscaledDeltaTime * 500f) + mapLook;
                    UpdateLook();
                }
                if (GameControl.control.player1.GetButton("UI Left") || GameControl.control.player1.GetButton("map left") || pointerDown_Left)
                {
                    mapLook = new Vector2(Time.unscaledDeltaTime * 500f, 0) + mapLook;
                    UpdateLook();
                }
                if (GameControl.control.player1.GetButton("UI Right") || GameControl.control.player1.GetButton("map right") || pointerDown_Right)
                {
                    mapLook = new Vector2(-Time.unscaledDeltaTime * 500f, 0) + mapLook;
                    UpdateLook();
                }


                // Accept on the keyboard always targets the current level. It is ignored while a
                // text panel is open, so confirming that dialog does not also click the map.
                if (!GameControl.control.textPanel.active && GameControl.control.player1.GetButtonDown("UI Accept"))
                {
                    ButtonClicked(levelPointList[PlayerSave.mapLevel].script);
                }
            }
            else
            {
                // Non-keyboard input pans with the map axes at up to 1000 units per second,
                // negated so the view follows the stick. For example, an axis value of 0.5 at 60
                // frames per second moves about 8.3 units per frame.
                if (GameControl.control.player1.GetAxis("UI Horz Map") != 0 || GameControl.control.player1.GetAxis("UI Vert Map") != 0)
                {
                    mapLook = new Vector2
                    (
                        -GameControl.control.player1.GetAxis("UI Horz Map") * Time.unscaledDeltaTime * 1000f,
                        -GameControl.control.player1.GetAxis("UI Vert Map") * Time.unscaledDeltaTime * 1000f
                    ) + mapLook;
                    UpdateLook();
                }
            }

            // UpdateLook puts every marker back at its original position, so SetLevels runs again
            // to re-apply the vertical clamp offsets and highlights.
            if (GameControl.control.player1.GetButtonDown("reset look"))
            {
                mapLook = Vector2.zero;
                UpdateLook();

                SetLevels();
            }


            // Gamepad selection runs only while neither the options panel nor a text panel is
            // open.
            if (GameControl.control.inputInControl != 0)
            {
                if (!GameControl.control.optionsPanel.activeSelf && !GameControl.control.textPanel.active)
                {
                    // A stick counts as deflected when its raw value is nonzero and its filtered
                    // magnitude exceeds 0.5 on either axis.
                    if ((GameControl.control.player1.GetAxisRaw("UI Stick Horz Full") != 0 && Mathf.Abs(GameControl.control.player1.GetAxis("UI Stick Horz Full")) > 0.5f) || (GameControl.control.player1.GetAxisRaw("UI Stick Vert Full") != 0 && Mathf.Abs(GameControl.control.player1.GetAxis("UI Stick Vert Full")) > 0.5f))
                    {
                        Vector2 p1 = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position;
                        // p2 is a probe point 500 units from the current level in the stick's
                        // direction. The eligible neighbour nearest to it wins. For example, with
                        // the current level at (0,0) and the stick pushed right, p2 is (500,0); a
                        // neighbour at (400,50) is about 112 away and beats one at (-300,0), which
                        // is 800 away.
                        Vector2 p2 = p1 + new Vector2(GameControl.control.player1.GetAxis("UI Stick Horz Full"), GameControl.control.player1.GetAxis("UI Stick Vert Full")).normalized * 500;


                        // arrow stays true when no neighbour qualifies. best then keeps the value
                        // 0 and closest keeps float.MaxValue.
                        bool arrow = true;
                        int best = 0;
                        float closest = float.MaxValue;

                        for (int i = 0; i < map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo.Length; i++)
                        {
                            // A neighbour qualifies if it is beaten or the current level is
                            // beaten, the same rule SetLevels uses to make it selectable.
                            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].to] || PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel])
                            {
                                arrow = false;
                                float distance = Vector2.Distance(map[PlayerSave.mapNumber].levelPositionStats[map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].to].position, p2);
                                if (distance < closest)
                                {
                                    closest = distance;
                                    best = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].to;
                                }
                            }
                        }
                        if (!arrow)
                            imageGamepadArrow.enabled = true;

                        Vector2 p = (p2 - map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position);
                        {
                            // Atan2 gives the stick angle from the +x axis. Subtracting 90 degrees
                            // makes a stick pushed straight up give zero rotation.
                            rectGamepadArrow.rotation = Quaternion.AngleAxis(Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg - 90, Vector3.forward);
                        }

                        // Uses the marker's current anchored position, which can include
                        // SetLevels' vertical clamp offset.
                        levelSelection.anchoredPosition = levelPointList[best].script.rectTransform.anchoredPosition;

                        for (int i = 0; i < levelPointList.Count; i++)
                        {
                            if (i != best)
                                levelPointList[i].script.animatorLevel.Play("idle", 0, 0);
                        }

                        // "click" is replayed only when not already playing, so holding the stick
                        // does not restart the animation every frame.
                        if (!levelPointList[best].script.animatorLevel.GetCurrentAnimatorStateInfo(0).IsName("click"))
                        {
                            levelPointList[best].script.locText.SetTerm("move");
                            levelPointList[best].script.animatorLevel.Play("click", 0, 0);
                        }

                        // Routed through ButtonClicked, which still checks canBeSelected and
                        // shakes the marker if it is not selectable.
                        if (GameControl.control.player1.GetButtonDown("UI Accept"))
                        {
                            for (int i = 0; i < levelPointList.Count; i++)
                            {
                                levelPointList[i].script.imageGamepadOther.enabled = false;
                            }
                            ButtonClicked(levelPointList[best].script);
                        }


                        // ButtonClicked may have started a move earlier this frame. In that case
                        // moveTimer is no longer 0 and the neighbour highlight is not shown.
                        if (!arrow && moveTimer == 0)
                        {
                            for (int i = 0; i < levelPointList.Count; i++)
                            {
                                if (i == best)
                                    levelPointList[i].script.imageGamepadOther.enabled = true;
                                else
                                    levelPointList[i].script.imageGamepadOther.enabled = false;
                            }
                        }

                        // The current level's own gamepad hint is hidden while the stick points
                        // elsewhere.
                        levelPointList[PlayerSave.mapLevel].script.imageGamepadThis.enabled = false;
                    }
                    else
                    {
                        // Stick at rest: the ring returns to the current level, Accept targets it,
                        // and every label is reset to "replay" or "play" according to whether its
                        // level is beaten.
                        imageGamepadArrow.enabled = false;

                        levelSelection.anchoredPosition = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position;

                        if (GameControl.control.player1.GetButtonDown("UI Accept"))
                        {
                            ButtonClicked(levelPointList[PlayerSave.mapLevel].script);
                        }

                        for (int i = 0; i < levelPointList.Count; i++)
                        {
                            levelPointList[i].script.imageGamepadOther.enabled = false;
                        }

                        if (GameControl.control.inputInControl == 0)
                        {
                            levelPointList[PlayerSave.mapLevel].script.imageGamepadThis.enabled = false;
                        }
                        else
                        {
                            levelPointList[PlayerSave.mapLevel].script.imageGamepadThis.enabled = true;
                        }

                        for (int i = 0; i < levelPointList.Count; i++)
                        {
                            if (i != PlayerSave.mapLevel)
                            {
                                levelPointList[i].script.animatorLevel.Play("idle", 0, 0);
                            }
                            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
                            {
                                levelPointList[i].script.locText.SetTerm("replay");
                            }
                            else
                            {
                                levelPointList[i].script.locText.SetTerm("play");
                            }
                        }

                        if (!levelPointList[PlayerSave.mapLevel].script.animatorLevel.GetCurrentAnimatorStateInfo(0).IsName("click"))
                            levelPointList[PlayerSave.mapLevel].script.animatorLevel.Play("click", 0, 0);
                    }

                    // Left bumper relies on ButtonPreviousMap's own check for map 0. Right bumper
                    // also requires the right-map button to be visible, which NewMap shows only
                    // when a following map is unlocked.
                    if (GameControl.control.player1.GetButtonDown("UI Bumper Left"))
                    {
                        ButtonPreviousMap();
                        AudioManager.audioManager.Play("UI click");
                    }
                    if (GameControl.control.player1.GetButtonDown("UI Bumper Right") && gameobjectButtonMapRight.activeSelf)
                    {
                        ButtonNextMap();
                        AudioManager.audioManager.Play("UI click");
                    }


                    // The exit arrow's animator state gives its direction. Holding the matching
                    // direction shows the prompt button, mirrored on x for left, and "UI Button
                    // Up" then takes the exit.
                    if (rectMapArrow.gameObject.activeSelf)
                    {
                        if (animatorMapArrow.GetCurrentAnimatorStateInfo(0).IsName("arrow (right)"))
                        {
                            if (GameControl.control.player1.GetButton("UI Right"))
                            {
                                rectArrowButton.gameObject.SetActive(true);
                                rectArrowButton.localScale = new Vector3(1, 1, 1);
                                if (GameControl.control.player1.GetButtonDown("UI Button Up"))
                                {
                                    ArrowClicked();
                                }
                            }
                            else
                            {
                                rectArrowButton.gameObject.SetActive(false);
                            }
                        }
                        else //left arrow
                        {
                            if (GameControl.control.player1.GetButton("UI Left"))
                            {
                                rectArrowButton.gameObject.SetActive(true);
                                rectArrowButton.localScale = new Vector3(-1, 1, 1);
                                if (GameControl.control.player1.GetButtonDown("UI Button Up"))
                                {
                                    ArrowClicked();
                                }
                            }
                            else
                            {
                                rectArrowButton.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Move in progress: input is ignored, and the timer drains at playerSpeed units per
            // second. When it passes zero it is clamped to exactly 0, the markers are refreshed,
            // and the character returns to the top of the draw order and to idle.
            imageGamepadArrow.enabled = false;
            moveTimer -= Time.deltaTime * playerSpeed;
            if (moveTimer < 0)
            {
                moveTimer = 0;
                SetLevels();
                characterPointer.SetAsLastSibling();
                animatorCharacter.Play("idle", 0, 0);
            }

            // t = moveTimer / moveTimerMax falls from 1 to 0. A reversed route was stored
            // target-first, so sampling the curves at t walks from the current level (key 1) to
            // the target (key 0). A forward route samples at 1 - t. For example, with moveTimerMax
            // 400 and moveTimer 100, a forward move samples 0.75, three quarters of the way along.
            if (reversePath)
            {
                UpdateMap(new Vector2(curveX.Evaluate(moveTimer / moveTimerMax), curveY.Evaluate(moveTimer / moveTimerMax)), Vector2.Lerp(mapStart, mapFinish, moveTimer / moveTimerMax));
            }
            else
            {
                // The map scroll lerp is flipped as well, so at t = 1 it centres on the start and
                // at t = 0 on the destination.
                UpdateMap(new Vector2(curveX.Evaluate(1 - (moveTimer / moveTimerMax)), curveY.Evaluate(1 - (moveTimer / moveTimerMax))), Vector2.Lerp(mapFinish, mapStart, moveTimer / moveTimerMax));
            }
        }


        // Spins the selection ring about the screen's z axis at 100 degrees per second.
        levelSelection.Rotate(Vector3.back * Time.deltaTime * 100);


        if (fadeTime > 0)
        {
            fadeTime -= Time.deltaTime * 2;
            if (fadeTime < 0)
            {
                fadeTime = 0;
            }
            // Lerp(0, 1, fadeTime) equals fadeTime, so the cover's alpha falls linearly to 0.
            imageCover.color = new Color(0, 0, 0, Mathf.Lerp(0, 1, fadeTime));
        }


        // Scrolls each visible line's texture by one unit per second. The sign depends on the
        // connection's direction.
        for (int i = 0; i < lineRenderers.Count; i++)
        {
            if (lineRenderers[i].forward)
                lineRenderers[i].lineRenderer.material.mainTextureOffset = new Vector2(-Time.time, 0);
            else
                lineRenderers[i].lineRenderer.material.mainTextureOffset = new Vector2(Time.time, 0);
        }


        // Shows the control hints for whichever input type is active.
        if (GameControl.control.inputInControl == 0)
        {
            gameobjectControlsGamepad.SetActive(false);
            gameobjectControlsKeyboard.SetActive(true);
        }
        else
        {
            gameobjectControlsGamepad.SetActive(true);
            gameobjectControlsKeyboard.SetActive(false);
        }


        //scare timer
        scareTimer -= Time.deltaTime;
        // Fires every 300 seconds of scaled time while the map screen runs and no overlay is up.
        if (scareTimer < 0)
        {
            scareTimer = 300;
            animatorScare.Play("scare", 0, 0);
            AudioManager.audioManager.Play("scare");
        }


        GameControl.control.EscapeOptions(new System.Action(ButtonEscape));
    }


    /// <summary>
    /// Loads the map art, then instantiates and configures one marker per level on the current map,
    /// appending to levelPointList. NewMap clears that list first, which keeps list index equal to
    /// level number. Each marker's look comes from the global level data found through its
    /// gameControlLevel.
    /// </summary>
    void SetMap()
    {
        imageMap.sprite = Resources.Load<Sprite>("Level Maps/" + "Map " + PlayerSave.mapNumber);


        // Maps 2 and 4 show no overlap layer. Every other map loads a sprite named after the map
        // with " (overlap)" appended.
        if (PlayerSave.mapNumber == 2 || PlayerSave.mapNumber == 4)
        {
            imageOverlap.enabled = false;
        }
        else
        {
            imageOverlap.enabled = true;
            imageOverlap.sprite = Resources.Load<Sprite>("Level Maps/" + "Map " + PlayerSave.mapNumber + " (overlap)");
        }


        for (int i = 0; i < map[PlayerSave.mapNumber].levelPositionStats.Length; i++)
        {
            GameObject level = Instantiate(prefabLevel);
            level.transform.SetParent(rectMapFront.transform, false);

            RectTransform rt = level.GetComponent<RectTransform>();
            rt.anchoredPosition = map[PlayerSave.mapNumber].levelPositionStats[i].position;
            ScriptLevelPoint slp = level.GetComponent<ScriptLevelPoint>();

            levelPointList.Add(new LevelPoint(level, slp));

            slp.levelNumber = i;
            // originalPosition is where UpdateLook and ButtonClicked put the marker back after
            // SetLevels' clamp has moved it.
            slp.originalPosition = map[PlayerSave.mapNumber].levelPositionStats[i].position;
            slp.rectTransform = rt;
            // Level data is looked up as group gameControlLevel / 50, entry gameControlLevel % 50;
            // for example, level 75 is group 1, entry 25.
            slp.theme = (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].theme);

            if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].specialGlow)
            {
                slp.object_special.SetActive(true);
                Color c = GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].specialGlowColor;
                // The outer beam and big glow use the level's glow colour at half opacity; the
                // inner beam stays white.
                slp.imageGlowBeamOutside.color = new Color(c.r, c.g, c.b, 0.5f);
                slp.imageGlowBeamInside.color = Color.white;
                slp.imageGlowBig.color = new Color(c.r, c.g, c.b, 0.5f);
            }
            if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].specialSkulls)
            {
                slp.object_skulls.SetActive(true);
            }

            EnumRoundMod roundmod = GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].roundMod;

            // Icon priority: multi-round levels use icon 16; power-weapon levels use 15 for the
            // chainsaw and 14 otherwise; the other round mods map to icons 0 to 13. A round mod
            // not listed leaves the prefab's sprite unchanged. SetLevels repeats this table with
            // the grey icons for beaten levels.
            if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].multiRound > 0)
            {
                slp.imageWarrior.sprite = warriorIcon[16];
            }
            else if (roundmod == EnumRoundMod.PowerWeapon)
            {
                if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].modStats.powerWeapon == EnumPowerWeapon.Chainsaw)
                    slp.imageWarrior.sprite = warriorIcon[15];
                else
                    slp.imageWarrior.sprite = warriorIcon[14];
            }
            else
            {
                if (roundmod == EnumRoundMod.None)
                    slp.imageWarrior.sprite = warriorIcon[0];
                if (roundmod == EnumRoundMod.Acceleration)
                    slp.imageWarrior.sprite = warriorIcon[1];
                if (roundmod == EnumRoundMod.WingChun)
                    slp.imageWarrior.sprite = warriorIcon[2];
                if (roundmod == EnumRoundMod.Perfection)
                    slp.imageWarrior.sprite = warriorIcon[3];
                if (roundmod == EnumRoundMod.DeathZone)
                    slp.imageWarrior.sprite = warriorIcon[4];
                if (roundmod == EnumRoundMod.SawBlade)
                    slp.imageWarrior.sprite = warriorIcon[5];
                if (roundmod == EnumRoundMod.TotalBlindness)
                    slp.imageWarrior.sprite = warriorIcon[6];
                if (roundmod == EnumRoundMod.DrunkenMaster)
                    slp.imageWarrior.sprite = warriorIcon[7];
                if (roundmod == EnumRoundMod.BladeStorm)
                    slp.imageWarrior.sprite = warriorIcon[8];
                if (roundmod == EnumRoundMod.DeadlyTarget)
                    slp.imageWarrior.sprite = warriorIcon[9];
                if (roundmod == EnumRoundMod.BallOfDeath)
                    slp.imageWarrior.sprite = warriorIcon[10];
                if (roundmod == EnumRoundMod.HorrorShow)
                    slp.imageWarrior.sprite = warriorIcon[11];
                if (roundmod == EnumRoundMod.Ghost)
                    slp.imageWarrior.sprite = warriorIcon[12];
                if (roundmod == EnumRoundMod.Warlord)
                    slp.imageWarrior.sprite = warriorIcon[13];
            }

            slp.textLevelNumber.enabled = false;




            // Prize icon priority is trophy, then skill point, then revenge token. With none of
            // these the prefab sprite stays, and SetNativeSize resizes whichever sprite ends up
            // set.
            if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].trophy > -1)
            {
                levelPointList[i].script.imagePrize.sprite = GameControl.control.trophy[GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].trophy];
            }
            else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].skillPoint)
            {
                levelPointList[i].script.imagePrize.sprite = spriteSkillPoint;
            }
            else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].revengeToken)
            {
                levelPointList[i].script.imagePrize.sprite = spriteRevengeToken;
            }
            levelPointList[i].script.imagePrize.SetNativeSize();



            // The star state on animator layer 1 is named after the saved star count. Only the
            // current level can replay it from normalized time 0, and only once, since the flag is
            // cleared. Every other case jumps to time 1 and shows the final frame.
            if (i == PlayerSave.mapLevel)
            {
                if (PlayGlobal.animateStars)
                {
                    PlayGlobal.animateStars = false;
                    slp.animatorLevel.Play("star " + PlayerSave.mapLevelStars[PlayerSave.mapNumber, i], 1, 0);
                }
                else
                {
                    slp.animatorLevel.Play("star " + PlayerSave.mapLevelStars[PlayerSave.mapNumber, i], 1, 1);
                }
            }
            else
            {
                slp.animatorLevel.Play("star " + PlayerSave.mapLevelStars[PlayerSave.mapNumber, i], 1, 1);
            }
        }

        // Done after all markers exist, so markers with the special glow are drawn above every
        // normal marker.
        for (int i = 0; i < levelPointList.Count; i++)
        {
            if (levelPointList[i].script.object_special.activeSelf)
            {
                levelPointList[i].actor.transform.SetAsLastSibling();
            }
        }

        FindPercent();
    }


    /// <summary>
    /// Refreshes every marker from save data in passes, each later pass overriding earlier ones.
    /// First, all markers become grey, unselectable and prize-paused. Next, the current level is
    /// lit, then neighbours reachable from it, then beaten levels and their neighbours. Finally,
    /// the ring, gamepad arrow and exit arrow are positioned. It depends on lineRenderers and
    /// LevelTo.line, so NewMap calls it after CreateLines.
    /// </summary>
    void SetLevels()
    {
        for (int i = 0; i < levelPointList.Count; i++)
        {
            // Prize animations are frozen with speed 0 and greyed out; PrizeOn restarts them for
            // levels that end up reachable.
            levelPointList[i].script.animatorPrize.speed = 0;
            levelPointList[i].script.imagePrize.color = new Color(0.5f, 0.5f, 0.5f, 1);

            // Same prize priority as PrizeOn, with an extra "no prize" state once the prize has
            // been collected.
            if (PlayerSave.prizeGiven[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel])
            {
                levelPointList[i].script.animatorPrize.Play("no prize", 0, 0);
            }
            else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].trophy > -1)
            {
                levelPointList[i].script.animatorPrize.Play("trophy", 0, 0);
            }
            else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].skillPoint)
            {
                levelPointList[i].script.animatorPrize.Play("skill point", 0, 0);
            }
            else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].revengeToken)
            {
                levelPointList[i].script.animatorPrize.Play("revenge token", 0, 0);
            }


            levelPointList[i].script.animatorFlag.speed = 0;

            levelPointList[i].script.imageGlow2.enabled = false;

            // Beaten levels read "replay" with a half-transparent orange sign; unbeaten ones read
            // "play" with a green sign.
            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
            {
                levelPointList[i].script.locText.SetTerm("replay");
                levelPointList[i].script.imageSign.color = new Color(1f, 0.5019608f, 0, 0.5019608f);
            }
            else
            {
                levelPointList[i].script.locText.SetTerm("play");
                levelPointList[i].script.imageSign.color = Color.green;
            }
            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
            {
                EnumRoundMod roundmod = GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].roundMod;
                if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].multiRound > 0)
                {
                    levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[16];
                }
                else if (roundmod == EnumRoundMod.PowerWeapon)
                {
                    if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[i].gameControlLevel % 50].modStats.powerWeapon == EnumPowerWeapon.Chainsaw)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[15];
                    else
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[14];
                }
                else
                {
                    if (roundmod == EnumRoundMod.None)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[0];
                    if (roundmod == EnumRoundMod.Acceleration)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[1];
                    if (roundmod == EnumRoundMod.WingChun)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[2];
                    if (roundmod == EnumRoundMod.Perfection)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[3];
                    if (roundmod == EnumRoundMod.DeathZone)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[4];
                    if (roundmod == EnumRoundMod.SawBlade)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[5];
                    if (roundmod == EnumRoundMod.TotalBlindness)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[6];
                    if (roundmod == EnumRoundMod.DrunkenMaster)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[7];
                    if (roundmod == EnumRoundMod.BladeStorm)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[8];
                    if (roundmod == EnumRoundMod.DeadlyTarget)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[9];
                    if (roundmod == EnumRoundMod.BallOfDeath)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[10];
                    if (roundmod == EnumRoundMod.HorrorShow)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[11];
                    if (roundmod == EnumRoundMod.Ghost)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[12];
                    if (roundmod == EnumRoundMod.Warlord)
                        levelPointList[i].script.imageWarrior.sprite = warriorIconGrey[13];
                }

                levelPointList[i].script.animatorFlag.Play("flag (red)", 0, 0);
                levelPointList[i].script.animatorTheme.Play("off", 0, 0);
            }
            else
            {
                levelPointList[i].script.animatorFlag.Play("flag (green)", 0, 0);
                // Starts at a random point in the loop so unbeaten markers do not animate in step.
                // It is skipped when already in that state, so repeated calls do not restart it.
                if (!levelPointList[i].script.animatorTheme.GetCurrentAnimatorStateInfo(0).IsName("theme inactive"))
                    levelPointList[i].script.animatorTheme.Play("theme inactive", 0, Random.value);
            }


            levelPointList[i].script.canBeSelected = false;

            levelPointList[i].script.animatorWarrior.Play("idle", 0, 0);

            for (int j = 0; j < levelPointList[i].script.allImages.Length; j++)
            {
                levelPointList[i].script.allImages[j].color = new Color(0.5f, 0.5f, 0.5f, 1);
            }

            // The current level is lit and selectable whether or not it is beaten. Its theme and
            // warrior animations play only if it is unbeaten.
            if (i == PlayerSave.mapLevel)
            {
                levelPointList[i].script.canBeSelected = true;
                for (int j = 0; j < levelPointList[i].script.allImages.Length; j++)
                {
                    levelPointList[i].script.allImages[j].color = new Color(1, 1, 1, 1);
                }
                if (!PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
                {
                    levelPointList[i].script.animatorTheme.Play(levelPointList[i].script.theme.ToString(), 0, 0);
                    levelPointList[i].script.animatorWarrior.Play("warrior", 0, 0);
                }
                levelPointList[i].script.animatorLevel.Play("click", 0, 0);

                PrizeOn(i);
            }



            if (map[PlayerSave.mapNumber].levelPositionStats[i].isExit)
            {
                levelPointList[i].script.imageExitArrow.enabled = true;
                // The arrow points down (y scale -1) for an exit to a lower-numbered map and up
                // otherwise.
                if (map[PlayerSave.mapNumber].levelPositionStats[i].exitToMap < PlayerSave.mapNumber)
                {
                    levelPointList[i].script.imageExitArrow.transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    levelPointList[i].script.imageExitArrow.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {
                levelPointList[i].script.imageExitArrow.enabled = false;
            }
        }



        // A neighbour of the current level is reachable if either of the two is beaten. Its prize
        // is activated, and the connecting line is shown and scrolls in the connection's
        // direction.
        for (int k = 0; k < map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo.Length; k++)
        {
            int i = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[k].to;
            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i] || PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel])
            {
                PrizeOn(i);
                for (int j = 0; j < lineRenderers.Count; j++)
                {
                    if (j == map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[k].line)
                    {
                        if (map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[k].reversePath)
                        {
                            lineRenderers[j].forward = true;
                        }
                        else
                        {
                            lineRenderers[j].forward = false;
                        }
                        lineRenderers[j].lineRenderer.enabled = true;
                    }
                }





                // Screen height of a reachable marker is its own y plus the map layer's scroll.
                // Beyond 275 from the centre, it is pulled back to exactly 275. For example,
                // marker y 400 with scroll -50 gives 350, so the offset is 275 - 350 = -75 and the
                // marker moves to 325. A marker at -350 moves up by 75. UpdateLook undoes this by
                // restoring originalPosition.
                float dist = Mathf.Abs(levelPointList[i].script.rectTransform.anchoredPosition.y + rectMapFront.anchoredPosition.y);
                if (dist > 275)
                {
                    float offset;
                    if (levelPointList[i].script.rectTransform.anchoredPosition.y + rectMapFront.anchoredPosition.y < 0)
                    {
                        offset = dist - 275;
                    }
                    else
                    {
                        offset = 275 - dist;
                    }
                    levelPointList[i].script.rectTransform.anchoredPosition = new Vector2(levelPointList[i].script.rectTransform.anchoredPosition.x, levelPointList[i].script.rectTransform.anchoredPosition.y + offset);
                }
                levelPointList[i].script.canBeSelected = true;

                levelPointList[i].script.animatorFlag.speed = 1;

                for (int j = 0; j < levelPointList[i].script.allImages.Length; j++)
                {
                    levelPointList[i].script.allImages[j].color = new Color(1, 1, 1, 1);
                }
                if (!PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
                {
                    levelPointList[i].script.animatorWarrior.Play("warrior", 0, 0);
                }
            }
            else
            {
                levelPointList[i].script.canBeSelected = false;
            }
        }


        // Every beaten level, and every level it connects to, becomes selectable and fully lit,
        // anywhere on the map.
        for (int i = 0; i < levelPointList.Count; i++)
        {
            if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
            {
                levelPointList[i].script.canBeSelected = true;
                levelPointList[i].script.animatorFlag.speed = 1;

                for (int j = 0; j < levelPointList[i].script.allImages.Length; j++)
                {
                    levelPointList[i].script.allImages[j].color = new Color(1, 1, 1, 1);
                }
                if (!PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, i])
                {
                    levelPointList[i].script.animatorWarrior.Play("warrior", 0, 0);
                }

                for (int j = 0; j < map[PlayerSave.mapNumber].levelPositionStats[i].levelTo.Length; j++)
                {
                    int x = map[PlayerSave.mapNumber].levelPositionStats[i].levelTo[j].to;

                    levelPointList[x].script.canBeSelected = true;
                    levelPointList[x].script.animatorFlag.speed = 1;

                    for (int k = 0; k < levelPointList[x].script.allImages.Length; k++)
                    {
                        levelPointList[x].script.allImages[k].color = new Color(1, 1, 1, 1);
                    }
                    if (!PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, x])
                    {
                        levelPointList[x].script.animatorWarrior.Play("warrior", 0, 0);
                    }
                }
            }
        }


        // Uses the level's configured position, not the marker's possibly clamped one.
        levelSelection.anchoredPosition = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position;
        rectGamepadArrow.anchoredPosition = levelSelection.anchoredPosition;

        // A left-pointing exit arrow (to a lower map) appears as soon as the level is current. A
        // right-pointing one appears only after the current exit level is beaten.
        rectMapArrow.gameObject.SetActive(false);
        if (map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].isExit)
        {
            if (map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].exitToMap < PlayerSave.mapNumber)
            {
                rectMapArrow.gameObject.SetActive(true);
                animatorMapArrow.Play("arrow (left)", 0, 0);
            }
            else if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel])
            {
                rectMapArrow.gameObject.SetActive(true);
                animatorMapArrow.Play("arrow (right)", 0, 0);
            }
        }
    }


    /// <summary>
    /// Starts the current map's ambience clip and sets audio source 2 to the map's ambienceVolume.
    /// PlayLevel and ButtonEscape stop that same source.
    /// </summary>
    void SetAmbience()
    {
        AudioManager.audioManager.Play("map " + PlayerSave.mapNumber, 1, true, false, 2);
        AudioManager.audioManager.audioSources[2].source.volume = map[PlayerSave.mapNumber].ambienceVolume;
    }


    /// <summary>
    /// Marks a level as reachable in its prize display: the prize animation runs at full colour and
    /// the second glow is shown. The prize state uses the same priority as SetLevels.
    /// </summary>
    void PrizeOn(int level)
    {
        levelPointList[level].script.animatorPrize.speed = 1;
        levelPointList[level].script.imagePrize.color = new Color(1, 1, 1, 1);

        if (PlayerSave.prizeGiven[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel])
        {
            levelPointList[level].script.animatorPrize.Play("no prize", 0, 0);
        }
        else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel % 50].trophy > -1)
        {
            levelPointList[level].script.animatorPrize.Play("trophy", 0, 0);
        }
        else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel % 50].skillPoint)
        {
            levelPointList[level].script.animatorPrize.Play("skill point", 0, 0);
        }
        else if (GameControl.control.levelDataGroup[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel / 50].levelData[map[PlayerSave.mapNumber].levelPositionStats[level].gameControlLevel % 50].revengeToken)
        {
            levelPointList[level].script.animatorPrize.Play("revenge token", 0, 0);
        }

        levelPointList[level].script.imageGlow2.enabled = true;
    }


    /// <summary>
    /// c places the character. The parameter named map (not the MapStats field) is the point to
    /// centre on: both map layers move to its negation, clamped to ±640 horizontally and ±360
    /// vertically. For example, centring on (900, -100) scrolls the layers to (-640, 100).
    /// </summary>
    void UpdateMap(Vector2 c, Vector2 map)
    {
        characterPointer.anchoredPosition = c;

        Vector2 p = new Vector2(Mathf.Clamp((map * -1f).x, -1280 / 2, 1280 / 2), Mathf.Clamp((map * -1f).y, -720 / 2, 720 / 2));

        rectMapBack.anchoredPosition = p;
        rectMapFront.anchoredPosition = p;
    }

    void UpdateLook()
    {
        // Keeps mapLook plus the map layer's scroll within ±640 by ±360. For example, with the
        // back layer at x = -600, mapLook.x may range from -40 to 1240.
        mapLook = new Vector2(Mathf.Clamp(mapLook.x, -640 - rectMapBack.anchoredPosition.x, 640 - rectMapBack.anchoredPosition.x), Mathf.Clamp(mapLook.y, -360 - rectMapBack.anchoredPosition.y, 360 - rectMapBack.anchoredPosition.y));
        rectPanelBack.anchoredPosition = mapLook;
        rectPanelFront.anchoredPosition = mapLook;

        // Resetting to originalPosition removes SetLevels' clamp offsets. Callers that need them
        // back (reset look, ButtonCenter) call SetLevels afterwards.
        for (int i = 0; i < levelPointList.Count; i++)
        {
            levelPointList[i].script.rectTransform.anchoredPosition = levelPointList[i].script.originalPosition;
        }
    }


    /// <summary>
    /// Does nothing while a move is running. On the current level, it asks whether to replay (if
    /// beaten) or starts the level. On another selectable level, it builds a waypoint route from
    /// the connecting path and starts the walk that Update animates. On an unselectable level, it
    /// shakes that marker and flashes the selectable ones.
    /// </summary>
    public void ButtonClicked(ScriptLevelPoint scriptLevelPoint)
    {
        if (moveTimer == 0)
        {
            if (scriptLevelPoint.canBeSelected)
            {
                if (scriptLevelPoint.levelNumber == PlayerSave.mapLevel)
                {
                    if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, PlayerSave.mapLevel])
                    {
                        // The replay choice is handled by the text panel through the "replay
                        // level" identifier given here.
                        GameControl.control.CreateTextPanel(new List<string> { "text panel/would you like to replay this level?" }, "replay level", 0f, "no", "yes", false, true, false, null, null);
                    }
                    else
                    {
                        PlayLevel();
                    }
                }
                else
                {
                    rectMapArrow.gameObject.SetActive(false);

                    movementPath.Clear();

                    Vector2 p1 = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position;
                    Vector2 p2;

                    // Takes the waypoints of the first connection from the current level that
                    // leads to the clicked one. If none matches, the route is just the two
                    // endpoints.
                    for (int i = 0; i < map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo.Length; i++)
                    {
                        if (map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].to == scriptLevelPoint.levelNumber)
                        {
                            for (int j = 0; j < map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].dotListIndex.Length; j++)
                            {
                                movementPath.Add(dotList[map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].dotListIndex[j]].script.originalPosition);
                            }
                            reversePath = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].levelTo[i].reversePath;
                            break;
                        }
                    }

                    p2 = map[PlayerSave.mapNumber].levelPositionStats[scriptLevelPoint.levelNumber].position;

                    // A reversed path's dots run from the target back to the current level. The
                    // endpoints are added to match, so the list stays in dot order, and Update
                    // plays it backwards.
                    if (reversePath)
                    {
                        movementPath.Insert(0, p2);
                        movementPath.Add(p1);
                        mapStart = p2;
                        mapFinish = p1;
                    }
                    else
                    {
                        movementPath.Insert(0, p1);
                        movementPath.Add(p2);
                        mapStart = p1;
                        mapFinish = p2;
                    }


                    // Keys are evenly spaced from 0 to 1 whatever each segment's length.
                    // moveTimerMax is the total route length, so the walk lasts length /
                    // playerSpeed seconds. For example, three points give keys 0, 0.5 and 1;
                    // segments of 100 and 300 give 400, or 2 seconds at speed 200. The route holds
                    // at least the two endpoints, so Count - 1 is never 0.
                    moveTimerMax = 0;
                    curveX = new AnimationCurve();
                    curveY = new AnimationCurve();

                    for (int i = 0; i < movementPath.Count; i++)
                    {
                        curveX.AddKey(1f / (movementPath.Count - 1) * i, movementPath[i].x);
                        curveY.AddKey(1f / (movementPath.Count - 1) * i, movementPath[i].y);

                        if (i < movementPath.Count - 1)
                        {
                            moveTimerMax += Vector2.Distance(movementPath[i], movementPath[i + 1]);
                        }
                    }

                    moveTimer = moveTimerMax;
                    // The character goes to the back of the draw order while walking; Update moves
                    // it back to the front when the move ends.
                    characterPointer.SetAsFirstSibling();
                    animatorCharacter.Play("run", 0, 0);

                    // Faces right when the destination lies to the right of the current level,
                    // otherwise mirrors on x.
                    if (map[PlayerSave.mapNumber].levelPositionStats[scriptLevelPoint.levelNumber].position.x > map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position.x)
                    { characterPointer.localScale = new Vector3(playerScale, playerScale, 1); }
                    else
                    { characterPointer.localScale = new Vector3(-playerScale, playerScale, 1); }

                    // The saved level changes as the move starts, so the ring and progress already
                    // point at the destination while the character is still walking.
                    PlayerSave.mapLevel = scriptLevelPoint.levelNumber;
                    levelSelection.anchoredPosition = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position;

                    // Markers drop their clamp offsets, and any open "click" menus close while the
                    // character travels.
                    for (int i = 0; i < levelPointList.Count; i++)
                    {
                        levelPointList[i].script.rectTransform.anchoredPosition = levelPointList[i].script.originalPosition;

                        if (levelPointList[i].script.animatorLevel.GetCurrentAnimatorStateInfo(0).IsName("click"))
                        {
                            levelPointList[i].script.animatorLevel.Play("close", 0, 0);
                        }
                    }

                    AudioManager.audioManager.Play("UI select");

                    mapLook = Vector2.zero;
                    UpdateLook();
                }
            }
            else
            {
                // Plays "correct" on every selectable marker to show where the player can go
                // instead.
                scriptLevelPoint.animatorLevel.Play("shake", 0, 0);
                AudioManager.audioManager.Play("UI wrong");

                for (int i = 0; i < levelPointList.Count; i++)
                {
                    if (levelPointList[i].script.canBeSelected)
                    {
                        levelPointList[i].script.animatorLevel.Play("correct", 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records the chosen level in PlayGlobal, stops the map ambience and prepares the round. Demo
    /// builds send anything past map 0's level 9 to the demo video. A fixed set of map/level pairs
    /// first shows an intro overlay instead of loading play. Since those overlay names are not
    /// among the ones ButtonTutorialComplete chains, dismissing the overlay goes to the "play"
    /// scene.
    /// </summary>
    public void PlayLevel()
    {
        PlayGlobal.gameMode = EnumGameMode.Levels;
        PlayGlobal.subMode = EnumSubMode.Map;

        PlayGlobal.gameControlLevel = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].gameControlLevel;

        AudioManager.audioManager.audioSources[2].source.loop = false;
        AudioManager.audioManager.audioSources[2].source.Stop();

        GameControl.control.RoundSetup(PlayGlobal.gameControlLevel);


        if (GameControl.control.demoMode && (PlayerSave.mapNumber > 0 || PlayerSave.mapLevel > 9))
        {
            PlayGlobal.video = EnumVideo.Demo;
            GameControl.control.StartCoroutine("GotoState", "video");
            return;
        }


        if (PlayerSave.mapNumber == 0 && PlayerSave.mapLevel == 6)
        {
            ShowModScreen("power weapon", "mod screen/power weapons kill in one hit", "music light sword", 0);
            AudioManager.audioManager.Play("voice3 34");
        }
        else if (PlayerSave.mapNumber == 1 && PlayerSave.mapLevel == 1)
        {
            ShowModScreen("target", "mod screen/kill using throwing weapons", "music target", 0);
            AudioManager.audioManager.Play("voice3 35");
        }
        else if (PlayerSave.mapNumber == 2 && PlayerSave.mapLevel == 2)
        {
            ShowModScreen("horror", "mod screen/knock enemies into traps", "music horror", 0);
            AudioManager.audioManager.Play("voice3 36");
        }
        else if (PlayerSave.mapNumber == 4 && PlayerSave.mapLevel == 1)
        {
            ShowModScreen("blade storm", "mod screen/defend yourself from throwing weapons", "music blade storm", 0);
            AudioManager.audioManager.Play("voice3 38");
        }
        else if (PlayerSave.mapNumber == 3 && PlayerSave.mapLevel == 1)
        {
            ShowModScreen("blade storm", "mod screen/defend yourself from throwing weapons", "music blade storm", 0);
            AudioManager.audioManager.Play("voice3 38");
        }
        else if (PlayerSave.mapNumber == 4 && PlayerSave.mapLevel == 4)
        {
            ShowModScreen("perfection", "mod screen/if you miss once you lose", "music perfection", 0);
            AudioManager.audioManager.Play("voice3 37");
        }
        else if (PlayerSave.mapNumber == 3 && PlayerSave.mapLevel == 5)
        {
            ShowModScreen("perfection", "mod screen/if you miss once you lose", "music perfection", 0);
            AudioManager.audioManager.Play("voice3 37");
        }
        else if (PlayerSave.mapNumber == 5 && PlayerSave.mapLevel == 4)
        {
            ShowModScreen("death zone", "mod screen/stay within the zone", "music death zone", 0);
            AudioManager.audioManager.Play("voice3 39");
        }
        else if (PlayerSave.mapNumber == 5 && PlayerSave.mapLevel == 1)
        {
            ShowModScreen("ghost", "mod screen/even when hidden your attack bars are there", "music ghost", 0);
            AudioManager.audioManager.Play("voice3 40");
        }
        else if (PlayerSave.mapNumber == 6 && PlayerSave.mapLevel == 1)
        {
            ShowModScreen("ghost", "mod screen/even when hidden your attack bars are there", "music ghost", 0);
            AudioManager.audioManager.Play("voice3 40");
        }
        else if (PlayerSave.mapNumber == 7 && PlayerSave.mapLevel == 6)
        {
            ShowModScreen("wing chun", "mod screen/play with shortened attack bars", "music wing chun mod screen", 0);
            AudioManager.audioManager.Play("voice3 41");
        }
        else if (PlayerSave.mapNumber == 8 && PlayerSave.mapLevel == 5)
        {
            ShowModScreen("saw blade", "mod screen/do not touch the blades. miss if you must", "music saw blade", 0);
            AudioManager.audioManager.Play("voice3 42");
        }
        else if (PlayerSave.mapNumber == 8 && PlayerSave.mapLevel == 2)
        {
            ShowModScreen("drunken master", "mod screen/your attack bars will be moving", "music drunken master", 0);
            AudioManager.audioManager.Play("voice3 43");
        }
        else if (PlayerSave.mapNumber == 7 && PlayerSave.mapLevel == 8)
        {
            ShowModScreen("acceleration", "mod screen/you only have one health", "music acceleration", 0);
            AudioManager.audioManager.Play("voice3 44");
        }
        else
        {
            GameControl.control.StartCoroutine("GotoState", "play");
        }
    }


    /// <summary>
    /// Hover handler: the ring follows the pointer only onto markers that are selectable or
    /// current.
    /// </summary>
    public void OnButtonEnter(ScriptLevelPoint scriptLevelPoint)
    {
        //check to see if it can be selected
        if (levelPointList[scriptLevelPoint.levelNumber].script.canBeSelected || PlayerSave.mapLevel == scriptLevelPoint.levelNumber)
        {
            //if found, move selection point
            levelSelection.anchoredPosition = levelPointList[scriptLevelPoint.levelNumber].script.rectTransform.anchoredPosition;
        }
    }


    /// <summary>
    /// Takes the current exit level's destination and saves it as the new map and level before
    /// leaving. Map 9 loads the "plinko" scene instead of another map screen; any other map is
    /// rebuilt in place after the view is recentred.
    /// </summary>
    public void ArrowClicked()
    {
        int l = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].exitToLevel;
        int m = map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].exitToMap;

        PlayerSave.mapLevel = l;
        PlayerSave.mapNumber = m;

        if (m == 9)
        {
            GameControl.control.StartCoroutine("GotoState", "plinko");
        }
        else
        {
            mapLook = Vector2.zero;
            UpdateLook();

            NewMap();
        }
    }


    /// <summary>
    /// Steps to the previous unlocked map, starting it at level 0. Maps 4 to 7 choose between the
    /// two maps below: the nearer one if unlocked, else the farther. For example, from 7 with map 5
    /// unlocked and map 6 locked, it goes to 5. If neither is unlocked the map number stays as it
    /// is, and NewMap rebuilds the same map.
    /// </summary>
    public void ButtonPreviousMap()
    {
        if (moveTimer == 0 && PlayerSave.mapNumber > 0)
        {
            mapLook = Vector2.zero;
            UpdateLook();

            PlayerSave.mapLevel = 0;

            if (PlayerSave.mapNumber == 8)
            {
                PlayerSave.mapNumber = 7;
            }
            else if (PlayerSave.mapNumber == 7)
            {
                if (PlayerSave.mapUnlocked[5] && PlayerSave.mapUnlocked[6])
                {
                    PlayerSave.mapNumber = 6;
                }
                if (PlayerSave.mapUnlocked[5] && !PlayerSave.mapUnlocked[6])
                {
                    PlayerSave.mapNumber = 5;
                }
                if (!PlayerSave.mapUnlocked[5] && PlayerSave.mapUnlocked[6])
                {
                    PlayerSave.mapNumber = 6;
                }
            }
            else if (PlayerSave.mapNumber == 6)
            {
                if (PlayerSave.mapUnlocked[4] && PlayerSave.mapUnlocked[5])
                {
                    PlayerSave.mapNumber = 5;
                }
                if (PlayerSave.mapUnlocked[4] && !PlayerSave.mapUnlocked[5])
                {
                    PlayerSave.mapNumber = 4;
                }
                if (!PlayerSave.mapUnlocked[4] && PlayerSave.mapUnlocked[5])
                {
                    PlayerSave.mapNumber = 5;
                }
            }
            else if (PlayerSave.mapNumber == 5)
            {
                if (PlayerSave.mapUnlocked[3] && PlayerSave.mapUnlocked[4])
                {
                    PlayerSave.mapNumber = 4;
                }
                if (PlayerSave.mapUnlocked[3] && !PlayerSave.mapUnlocked[4])
                {
                    PlayerSave.mapNumber = 3;
                }
                if (!PlayerSave.mapUnlocked[3] && PlayerSave.mapUnlocked[4])
                {
                    PlayerSave.mapNumber = 4;
                }
            }
            else if (PlayerSave.mapNumber == 4)
            {
                if (PlayerSave.mapUnlocked[2] && PlayerSave.mapUnlocked[3])
                {
                    PlayerSave.mapNumber = 3;
                }
                if (PlayerSave.mapUnlocked[2] && !PlayerSave.mapUnlocked[3])
                {
                    PlayerSave.mapNumber = 2;
                }
                if (!PlayerSave.mapUnlocked[2] && PlayerSave.mapUnlocked[3])
                {
                    PlayerSave.mapNumber = 3;
                }
            }
            else if (PlayerSave.mapNumber == 3)
            {
                PlayerSave.mapNumber = 2;
            }
            else if (PlayerSave.mapNumber == 2)
            {
                PlayerSave.mapNumber = 1;
            }
            else if (PlayerSave.mapNumber == 1)
            {
                PlayerSave.mapNumber = 0;
            }

            NewMap();
        }
    }


    /// <summary>
    /// From map 8 it saves map 9 and loads "plinko". Otherwise it steps forward, starting at level
    /// 0. Maps 2 to 5 prefer the nearer following map if unlocked, else the farther one. Maps 0, 1,
    /// 6 and 7 step by one without checking unlocks, since NewMap only shows the right-map button
    /// once that map is unlocked.
    /// </summary>
    public void ButtonNextMap()
    {
        if (moveTimer == 0)
        {
            if (PlayerSave.mapNumber == 8)
            {
                PlayerSave.mapNumber = 9;
                GameControl.control.StartCoroutine("GotoState", "plinko");
            }
            else
            {
                mapLook = Vector2.zero;
                UpdateLook();

                PlayerSave.mapLevel = 0;

                if (PlayerSave.mapNumber == 0)
                {
                    PlayerSave.mapNumber = 1;
                }
                else if (PlayerSave.mapNumber == 1)
                {
                    PlayerSave.mapNumber = 2;
                }
                else if (PlayerSave.mapNumber == 2)
                {
                    if (PlayerSave.mapUnlocked[3] && PlayerSave.mapUnlocked[4])
                    {
                        PlayerSave.mapNumber = 3;
                    }
                    else if (PlayerSave.mapUnlocked[3] && !PlayerSave.mapUnlocked[4])
                    {
                        PlayerSave.mapNumber = 3;
                    }
                    else if (!PlayerSave.mapUnlocked[3] && PlayerSave.mapUnlocked[4])
                    {
                        PlayerSave.mapNumber = 4;
                    }
                }
                else if (PlayerSave.mapNumber == 3)
                {
                    if (PlayerSave.mapUnlocked[4] && PlayerSave.mapUnlocked[5])
                    {
                        PlayerSave.mapNumber = 4;
                    }
                    else if (!PlayerSave.mapUnlocked[4] && PlayerSave.mapUnlocked[5])
                    {
                        PlayerSave.mapNumber = 5;
                    }
                    else if (PlayerSave.mapUnlocked[4] && !PlayerSave.mapUnlocked[5])
                    {
                        PlayerSave.mapNumber = 4;
                    }
                }
                else if (PlayerSave.mapNumber == 4)
                {
                    if (PlayerSave.mapUnlocked[5] && PlayerSave.mapUnlocked[6])
                    {
                        PlayerSave.mapNumber = 5;
                    }
                    else if (!PlayerSave.mapUnlocked[5] && PlayerSave.mapUnlocked[6])
                    {
                        PlayerSave.mapNumber = 6;
                    }
                    else if (PlayerSave.mapUnlocked[5] && !PlayerSave.mapUnlocked[6])
                    {
                        PlayerSave.mapNumber = 5;
                    }
                }
                else if (PlayerSave.mapNumber == 5)
                {
                    if (PlayerSave.mapUnlocked[6] && PlayerSave.mapUnlocked[7])
                    {
                        PlayerSave.mapNumber = 6;
                    }
                    else if (!PlayerSave.mapUnlocked[6] && PlayerSave.mapUnlocked[7])
                    {
                        PlayerSave.mapNumber = 7;
                    }
                    else if (PlayerSave.mapUnlocked[6] && !PlayerSave.mapUnlocked[7])
                    {
                        PlayerSave.mapNumber = 6;
                    }
                }
                else if (PlayerSave.mapNumber == 6)
                {
                    PlayerSave.mapNumber = 7;
                }
                else if (PlayerSave.mapNumber == 7)
                {
                    PlayerSave.mapNumber = 8;
                }

                NewMap();
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole screen for PlayerSave.mapNumber and mapLevel. The order matters. Markers
    /// are recreated first. The map is scrolled before CreateLines, because line points are
    /// computed from the map layer's current scroll. dotListIndex and LevelTo.line must be filled
    /// before SetLevels and ButtonClicked read them.
    /// </summary>
    void NewMap()
    {
        fadeTime = 1;

        // Only the current map's dots object is active; CreateLines reads its children.
        for (int i = 0; i < dots.Length; i++)
        {
            if (i == PlayerSave.mapNumber)
            {
                dots[i].SetActive(true);
            }
            else
            {
                dots[i].SetActive(false);
            }
        }

        for (int i = 0; i < levelPointList.Count; i++)
        {
            Destroy(levelPointList[i].actor);
        }
        levelPointList.Clear();

        SetMap();

        // Centres both the character and the map on the current level with no animation.
        UpdateMap(map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position, map[PlayerSave.mapNumber].levelPositionStats[PlayerSave.mapLevel].position);

        dotList.Clear();
        List<GameObject> pathDots = new List<GameObject>();

        for (int i = 0; i < map[PlayerSave.mapNumber].levelPositionStats.Length; i++)
        {
            for (int j = 0; j < map[PlayerSave.mapNumber].levelPositionStats[i].levelTo.Length; j++)
            {
                GameObject path = map[PlayerSave.mapNumber].levelPositionStats[i].levelTo[j].path;

                // A connection without a path object gets an empty dotListIndex, so a walk along
                // it uses only the two endpoints.
                pathDots.Clear();
                if (path != null)
                {
                    for (int x = 0; x < path.transform.childCount; x++)
                    {
                        GameObject k = path.transform.GetChild(x).gameObject;
                        if (k.name.Contains("Dot"))
                        {
                            pathDots.Add(k);
                        }
                    }
                }

                map[PlayerSave.mapNumber].levelPositionStats[i].levelTo[j].dotListIndex = new int[pathDots.Count];

                // A dot already registered by another path reuses its index. Matching is by object
                // identity, found by a linear search of dotList.
                for (int o = 0; o < pathDots.Count; o++)
                {
                    bool exists = false;
                    for (int u = 0; u < dotList.Count; u++)
                    {
                        if (dotList[u].actor == pathDots[o])
                        {
                            exists = true;
                            map[PlayerSave.mapNumber].levelPositionStats[i].levelTo[j].dotListIndex[o] = u;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        dotList.Add(new DotList(pathDots[o], pathDots[o].GetComponent<ScriptDot>()));
                        map[PlayerSave.mapNumber].levelPositionStats[i].levelTo[j].dotListIndex[o] = dotList.Count - 1;
                    }
                }
            }
        }

        CreateLines();
        SetLevels();
        EnableAllLines();
        SetAmbience();

        for (int i = 0; i < levelProps.Count; i++)
        {
            Destroy(levelProps[i]);
        }
        levelProps.Clear();

        for (int i = 0; i < map[PlayerSave.mapNumber].levelProps.Length; i++)
        {
            // The prefab is loaded once per prop kind, and one instance is made per position. Each
            // is inserted at sibling index 1, near the back of the map layer.
            GameObject prefab = Resources.Load<GameObject>("Level Props/" + map[PlayerSave.mapNumber].levelProps[i].name + "/" + map[PlayerSave.mapNumber].levelProps[i].name);
            for (int j = 0; j < map[PlayerSave.mapNumber].levelProps[i].position.Length; j++)
            {
                GameObject prop = Instantiate(prefab);
                prop.transform.SetParent(rectMapFront.transform, false);
                RectTransform r = prop.GetComponent<RectTransform>();
                r.anchoredPosition = map[PlayerSave.mapNumber].levelProps[i].position[j];
                prop.transform.SetSiblingIndex(1);

                levelProps.Add(prop);
            }
        }

        // Final draw order: the selection ring behind everything, the overlap image just above it,
        // and the character and gamepad arrow on top.
        levelSelection.SetSiblingIndex(0);
        characterPointer.SetAsLastSibling();
        rectImageOverlap.SetSiblingIndex(1);
        rectGamepadArrow.SetAsLastSibling();

        // Both map arrows start hidden. Left is shown on every map above 0. Right is shown only
        // when a map ButtonNextMap could reach is unlocked. On map 8, right instead requires map
        // 8's level 13 to be beaten.
        gameobjectButtonMapLeft.SetActive(false);
        gameobjectButtonMapRight.SetActive(false);

        if (PlayerSave.mapNumber == 0 && PlayerSave.mapUnlocked[1])
        {
            gameobjectButtonMapRight.SetActive(true);
        }
        if (PlayerSave.mapNumber == 1)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[2])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 2)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[3] || PlayerSave.mapUnlocked[4])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 3)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[5])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 4)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[6])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 5 || PlayerSave.mapNumber == 6)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[7])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 7)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapUnlocked[8])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }
        if (PlayerSave.mapNumber == 8)
        {
            gameobjectButtonMapLeft.SetActive(true);
            if (PlayerSave.mapLevelBeaten[8, 13])
            {
                gameobjectButtonMapRight.SetActive(true);
            }
        }

        // The first visit to a map unlocks it in the save and plays a voice line.
        if (!PlayerSave.mapUnlocked[PlayerSave.mapNumber])
        {
            PlayerSave.mapUnlocked[PlayerSave.mapNumber] = true;
            AudioManager.audioManager.Play("voice 77");
        }
    }


    /// <summary>
    /// Replaces all line renderers with one per child of the current map's dots object. Each line
    /// uses all but the last of that child's own children as points, tinted with the map's path
    /// colour. It also stores each line's index into the LevelTo entries whose path is that child.
    /// </summary>
    void CreateLines()
    {
        for (int i = 0; i < lineRenderers.Count; i++)
        {
            Destroy(lineRenderers[i].lineRenderer.gameObject);
        }
        lineRenderers.Clear();

        for (int i = 0; i < dots[PlayerSave.mapNumber].transform.childCount; i++)
        {
            Transform t = dots[PlayerSave.mapNumber].transform.GetChild(i);

            GameObject actor = Instantiate(prefabLineRenderer, Vector3.zero, Quaternion.identity);
            LineRenderer l = actor.GetComponent<LineRenderer>();
            l.sortingLayerName = "player";
            l.positionCount = t.childCount - 1;
            l.material.SetColor("_TintColor", map[PlayerSave.mapNumber].pathColor);


            lineRenderers.Add(new Path(l));
            lineRenderers[lineRenderers.Count - 1].anchoredPosition = new Vector2[l.positionCount];

            for (int k = 0; k < map[PlayerSave.mapNumber].levelPositionStats.Length; k++)
            {
                for (int n = 0; n < map[PlayerSave.mapNumber].levelPositionStats[k].levelTo.Length; n++)
                {
                    if (map[PlayerSave.mapNumber].levelPositionStats[k].levelTo[n].path == t.gameObject)
                    {
                        map[PlayerSave.mapNumber].levelPositionStats[k].levelTo[n].line = lineRenderers.Count - 1;
                    }
                }
            }


            for (int j = 0; j < l.positionCount; j++)
            {
                Transform t2 = t.GetChild(j);
                RectTransform rt = t2.GetComponent<RectTransform>();
                // Each point is the child's anchored position plus the map layer's scroll,
                // converted to world space through rectPanel with x and y kept and z fixed at -8.
                // The points therefore depend on the scroll set just before by UpdateMap in
                // NewMap.
                Vector3 v = new Vector3(rectPanel.TransformPoint(rt.anchoredPosition.x + rectMapBack.anchoredPosition.x, rt.anchoredPosition.y + rectMapBack.anchoredPosition.y, -10).x, rectPanel.TransformPoint(rt.anchoredPosition.x + rectMapBack.anchoredPosition.x, rt.anchoredPosition.y + rectMapBack.anchoredPosition.y, -10).y, -8);
                l.SetPosition(j, v);

                lineRenderers[lineRenderers.Count - 1].anchoredPosition[j] = rt.anchoredPosition;
                actor.transform.SetParent(rectMapFront.transform);
            }
        }
        EnableAllLines();
    }


    /// <summary>
    /// Shows the line of every connection whose target level is beaten. It only ever enables lines;
    /// SetLevels separately shows lines leading out of the current level.
    /// </summary>
    void EnableAllLines()
    {
        for (int k = 0; k < map[PlayerSave.mapNumber].levelPositionStats.Length; k++)
        {
            for (int n = 0; n < map[PlayerSave.mapNumber].levelPositionStats[k].levelTo.Length; n++)
            {
                if (PlayerSave.mapLevelBeaten[PlayerSave.mapNumber, map[PlayerSave.mapNumber].levelPositionStats[k].levelTo[n].to])
                {
                    for (int j = 0; j < lineRenderers.Count; j++)
                    {
                        if (j == map[PlayerSave.mapNumber].levelPositionStats[k].levelTo[n].line)
                        {
                            lineRenderers[j].lineRenderer.enabled = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the title scene and stops the map ambience on audio source 2.
    /// </summary>
    public void ButtonEscape()
    {
        GameControl.control.StartCoroutine("GotoState", "title");
        AudioManager.audioManager.Play("UI click");

        AudioManager.audioManager.audioSources[2].source.loop = false;
        AudioManager.audioManager.audioSources[2].source.Stop();
    }


    /// <summary>
    /// Dismisses the overlay and picks what follows from modScreenName. "code 2" just closes.
    /// "final1a" leads to "final1b" and then "final1c", keeping the music running. "tutorial" plays
    /// the tutorial video. "gems", "code" and "final1c" return to the map with combat music. Any
    /// other name, such as the level intros from PlayLevel, loads the "play" scene.
    /// </summary>
    public void ButtonTutorialComplete()
    {
        Destroy(cinematicText);
        tutorialCompletePanel.SetActive(false);
        AudioManager.audioManager.Play("UI click");

        if (modScreenName == "code 2")
            return;

        if (modScreenName == "final1a")
        {
            ShowModScreen("final1b", "thank you for playing", "music final1", -125, true);
        }
        else if (modScreenName == "final1b")
        {
            ShowModScreen("final1c", "just kidding", "music final1", -125, true);
        }
        else if (modScreenName == "tutorial" || modScreenName == "gems" || modScreenName == "code" || modScreenName == "final1c")
        {
            if (modScreenName == "tutorial")
            {
                PlayGlobal.video = EnumVideo.Tutorial;
                GameControl.control.StartCoroutine("GotoState", "video");
            }
            else
            {
                AudioManager.audioManager.Play("music combat", 1, false, false, 0);
                PlayGlobal.playingCombatMusic = true;
            }
        }
        else
        {
            PlayGlobal.playingCombatMusic = false;
            GameControl.control.StartCoroutine("GotoState", "play");
        }
    }


    /// <summary>
    /// Records name in modScreenName, loads the overlay sprite from "Mod Screens/" (the three
    /// final1 screens share one sprite) and shows the panel. Overlays whose music is "music code"
    /// get no caption text. Sparkles and both code objects are switched off here, so callers
    /// re-enable them afterwards. Music restarts unless dontRestartMusic is set.
    /// </summary>
    void ShowModScreen(string name, string text, string music, float y, bool dontRestartMusic = false)
    {
        modScreenName = name;

        if (name.Contains("final1"))
        {
            modSprite = Resources.Load<Sprite>("Mod Screens/" + "final1");
        }
        else
        {
            modSprite = Resources.Load<Sprite>("Mod Screens/" + name);
        }

        imageInfoPanel.sprite = modSprite;
        tutorialCompletePanel.SetActive(true);

        if (music != "music code")
        {
            cinematicText = Instantiate(GameControl.control.prefabCinematicText);
            cinematicText.transform.SetParent(tutorialCompletePanel.transform, false);
            ScriptCinematicText s = cinematicText.GetComponent<ScriptCinematicText>();

            if (text == null)
            {
                s.loc.enabled = false;
            }
            else
            {
                s.loc.enabled = true;
                s.loc.SetTerm(text);
            }
            // y sets only the caption's vertical offset; it stays centred horizontally.
            s.rectTransform.anchoredPosition = new Vector2(0, y);
        }

        gameobjectSparkles.SetActive(false);
        gameobjectCode1.SetActive(false);
        gameobjectCode2.SetActive(false);

        if (!dontRestartMusic)
        {
            AudioManager.audioManager.Play(music, 1, false, false, 0);
        }
    }


    /// <summary>
    /// Counts beaten levels on nine maps: 30 levels each, except map 7 with 29, giving 269 in all.
    /// The first figure covers the current map and the second all maps, both truncated to whole
    /// percent. For example, 15 of 30 gives 50%, 10 of 29 gives 34%, and 100 of 269 gives 37%.
    /// </summary>
    void FindPercent()
    {
        int max = 30;
        float percent = 0f;
        //all
        float percentAll = 0f;

        for (int j = 0; j < 9; j++)
        {
            int amount;
            if (j == 0)
                amount = 30;
            else if (j == 1)
                amount = 30;
            else if (j == 2)
                amount = 30;
            else if (j == 3)
                amount = 30;
            else if (j == 4)
                amount = 30;
            else if (j == 5)
                amount = 30;
            else if (j == 6)
                amount = 30;
            else if (j == 7)
                amount = 29;
            else
                amount = 30;
            
            for (int i = 0; i < amount; i++)
            {
                if (j == PlayerSave.mapNumber && PlayerSave.mapLevelBeaten[j, i])
                {
                    percent++;
                    // max takes the current map's level count once a beaten level is found there.
                    // With none beaten it stays 30, and the result is 0% either way.
                    max = amount;
                }
                if (PlayerSave.mapLevelBeaten[j, i])
                {
                    percentAll++;
                }
            }
        }

        textThisPercent.text = ((int)(percent / max * 100)).ToString() + "%";
        textAllPercent.text = ((int)(percentAll / (269) * 100)).ToString() + "%";
    }


    /// <summary>
    /// Flags set while an on-screen pan button is held down and cleared on release. Update reads
    /// them only in the keyboard input layout.
    /// </summary>
    bool pointerDown_Up;
    public void PointerUp_Up ()
    {
        pointerDown_Up = false;
    }
    public void PointerDown_Up()
    {
        pointerDown_Up = true;
    }

    bool pointerDown_Down;
    public void PointerUp_Down()
    {
        pointerDown_Down = false;
    }
    public void PointerDown_Down()
    {
        pointerDown_Down = true;
    }

    bool pointerDown_Left;
    public void PointerUp_Left()
    {
        pointerDown_Left = false;
    }
    public void PointerDown_Left()
    {
        pointerDown_Left = true;
    }

    bool pointerDown_Right;
    public void PointerUp_Right()
    {
        pointerDown_Right = false;
    }
    public void PointerDown_Right()
    {
        pointerDown_Right = true;
    }


    /// <summary>
    /// Same as the "reset look" input: recentre the view, then let SetLevels re-apply the marker
    /// offsets that UpdateLook removed.
    /// </summary>
    public void ButtonCenter()
    {
        mapLook = Vector2.zero;
        UpdateLook();

        SetLevels();
    }
}
