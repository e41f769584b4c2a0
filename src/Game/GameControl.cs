/*
 * Restores the player's saved options at startup from PlayerPrefs. It pushes them into the
 * options-menu toggles and sliders and into the shared optionSettings object, and writes a default
 * for every key that is absent so later runs read a stored value. Almost every setting uses the
 * same shape: if the key exists, its value is mapped to control state; otherwise the default is
 * saved and the control is set to match. Some settings also take effect at once: the cursor
 * texture, PlayGlobal.screenScale, brawlStats.factor and the quality and volume calls. The method
 * ends by recording whether the active scene is "play".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using I2.Loc;
public partial class GameControl : MonoBehaviour
{
    void Start()
    {
        // Caches the language that the I2 Localization manager reports as current when this
        // component starts.
        language = LocalizationManager.CurrentLanguage;
        // FindObjectsOfType returns only active CanvasGroup components in the loaded scenes at
        // this moment, so groups that are inactive or loaded later are not in this array.
        canvasGroup = FindObjectsOfType<CanvasGroup>();

        // Options settings
        if ( PlayerPrefs.HasKey ( "resolution" ) )
        {
            // The flag is raised before any resolution toggle is switched on, in both branches.
            // Setting Toggle.isOn raises the toggle's onValueChanged event when the value actually
            // changes.
            dontUpdatePlayerPrefs = true;
            // Stored values 0 to 4 select the five resolution toggles in order. Any other stored
            // value matches no branch and leaves every resolution toggle as it was.
            int resolution = PlayerPrefs.GetInt ( "resolution" );
            if ( resolution == 0 )
            {
                toggleRez1.isOn = true;
            }
            if ( resolution == 1 )
            {
                toggleRez2.isOn = true;
            }
            if ( resolution == 2 )
            {
                toggleRez3.isOn = true;
            }
            if ( resolution == 3 )
            {
                toggleRez4.isOn = true;
            }
            if ( resolution == 4 )
            {
                toggleRez5.isOn = true;
            }
        }
        else
        {
            dontUpdatePlayerPrefs = true;
            // A missing key defaults to index 2, which is the third resolution toggle. This keeps
            // the saved value and the visible toggle in step.
            PlayerPrefs.SetInt ( "resolution", 2 );
            toggleRez3.isOn = true;
        }
        if ( PlayerPrefs.HasKey ( "display mode" ) )
        {
            // Value 0 means windowed and 1 means full screen. Other values leave both toggles
            // untouched. Unlike the missing-key branch, this branch does not set
            // dontUpdatePlayerPrefs.
            int displayMode = PlayerPrefs.GetInt ( "display mode" );
            if ( displayMode == 0 )
            {
                toggleDisplayWindowed.isOn = true;
                toggleDisplayFullScreen.isOn = false;
            }
            if ( displayMode == 1 )
            {
                toggleDisplayWindowed.isOn = false;
                toggleDisplayFullScreen.isOn = true;
            }
        }
        else
        {
            dontUpdatePlayerPrefs = true;
            PlayerPrefs.SetInt ( "display mode", 1 );
            toggleDisplayWindowed.isOn = false;
            toggleDisplayFullScreen.isOn = true;
        }
        if ( PlayerPrefs.HasKey ( "screen scale" ) )
        {
            // A stored scale is used as is, with no range check.
            PlayGlobal.screenScale = PlayerPrefs.GetFloat ( "screen scale" );
        }
        else
        {
            if ( PlayGlobal.platform == EnumPlatform.Standalone )
            {
                // Width is the camera aspect times the current scale times 200. When it falls
                // short of 1280, the scale is recomputed as 6.4 divided by the aspect, which makes
                // the same formula give exactly 1280. Example: with aspect 1.6 and scale 3.6,
                // width is 1152 and margin is -64, so the scale becomes 4.0 and the width becomes
                // 1.6 × 4 × 200 = 1280.
                float width = Camera.main.aspect * PlayGlobal.screenScale * 100 * 2;
                float ratioDifference = width - 1280;
                float margin = ratioDifference / 2;
                if ( margin < 0 )
                {
                    PlayGlobal.screenScale = 3.2f * 2 / Camera.main.aspect;
                    // The scale is saved only when it was recomputed. If the margin is zero or
                    // positive, the key stays absent and this calculation runs again on the next
                    // start.
                    PlayerPrefs.SetFloat ( "screen scale", PlayGlobal.screenScale );
                }
            }
            else
            {
                // Platforms other than Standalone get a fixed scale of 3.6, which is saved
                // immediately.
                PlayerPrefs.SetFloat ( "screen scale", 3.6f );
                PlayGlobal.screenScale = 3.6f;
            }
        }
        // By this point PlayGlobal.screenScale holds its final value for this start, whether it
        // came from storage, was recomputed or was fixed.
        AssignMainCanvases ();
        SetScreenScale ( true );
        if ( PlayerPrefs.HasKey ( "quality" ) )
        {
            // 0 is high, 1 is medium and 2 is low. SetQuality runs on both branches after the
            // matching toggle is switched on. A stored value outside 0 to 2 still calls
            // SetQuality, but with no quality toggle changed here.
            int quality = PlayerPrefs.GetInt ( "quality" );
            if ( quality == 0 )
            {
                toggleQualityHigh.isOn = true;
            }
            if ( quality == 1 )
            {
                toggleQualityMedium.isOn = true;
            }
            if ( quality == 2 )
            {
                toggleQualityLow.isOn = true;
            }
            SetQuality ();
        }
        else
        {
            PlayerPrefs.SetInt ( "quality", 0 );
            toggleQualityHigh.isOn = true;
            SetQuality ();
        }

        if ( PlayerPrefs.HasKey ( "music" ) )
        {
            sliderMusic.value = PlayerPrefs.GetFloat ( "music" );
            // Mathf.Lerp clamps its third argument to 0..1, and the int cast truncates. A stored
            // volume of 0.555 therefore shows as "55%", and 1.2 shows as "100%".
            textMusic.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderMusic.value ) ).ToString () + "%";
        }
        else
        {
            // All three volume sliders default to 1, which is shown as "100%".
            sliderMusic.value = 1;
            PlayerPrefs.SetFloat ( "music", 1 );
            textMusic.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderMusic.value ) ).ToString () + "%";
        }
        if ( PlayerPrefs.HasKey ( "fx" ) )
        {
            sliderFX.value = PlayerPrefs.GetFloat ( "fx" );
            textFX.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderFX.value ) ).ToString () + "%";
        }
        else
        {
            sliderFX.value = 1;
            PlayerPrefs.SetFloat ( "fx", 1 );
            textFX.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderFX.value ) ).ToString () + "%";
        }
        if ( PlayerPrefs.HasKey ( "master" ) )
        {
            sliderMaster.value = PlayerPrefs.GetFloat ( "master" );
            textMaster.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderMaster.value ) ).ToString () + "%";
        }
        else
        {
            sliderMaster.value = 1;
            PlayerPrefs.SetFloat ( "master", 1 );
            textMaster.text = ( ( int ) Mathf.Lerp ( 0, 100, sliderMaster.value ) ).ToString () + "%";
        }
        if ( PlayerPrefs.HasKey ( "voice" ) )
        {
            // Zero leaves voices playing. Any nonzero stored value turns the mute toggle on.
            int voice = PlayerPrefs.GetInt ( "voice" );
            if ( voice == 0 )
            {
                // toggle off means voices play, on means they are muted
                toggleMuteVoice.isOn = false;
            }
            else
            {
                toggleMuteVoice.isOn = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "voice", 0 );
            toggleMuteVoice.isOn = false;
        }
        if ( PlayerPrefs.HasKey ( "focus audio" ) )
        {
            if ( PlayerPrefs.GetInt ( "focus audio" ) == 0 )
            {
                toggleFocusAudio.isOn = false;
            }
            else
            {
                toggleFocusAudio.isOn = true;
            }
        }
        else
        {
            // Focus audio defaults to on (1), unlike most of the flags below, which default to
            // off.
            PlayerPrefs.SetInt ( "focus audio", 1 );
            toggleFocusAudio.isOn = true;
        }
        // These four calls come after every volume slider and the voice toggle have been loaded
        // from storage or given their defaults.
        FXVolume ();
        MusicVolume ();
        MasterVolume ();
        MuteVoice ();
        if ( !PlayerPrefs.HasKey ( "hide tips" ) )
        {
            PlayerPrefs.SetInt ( "hide tips", 0 );
            toggleTips.isOn = false;
        }
        else
        {
            // Zero turns tips on and any other value hides them. The "hide ..." keys further down
            // instead test for exactly 1, so any value other than 1 counts as off for them.
            if ( PlayerPrefs.GetInt ( "hide tips" ) == 0 )
            {
                toggleTips.isOn = false;
            }
            else
            {
                toggleTips.isOn = true;
            }
        }
        if ( PlayerPrefs.HasKey ( "hide cursor fade" ) )
        {
            // Each of these flag blocks writes the value into optionSettings first and then copies
            // it to the toggle, so the two always agree after Start.
            if ( PlayerPrefs.GetInt ( "hide cursor fade" ) == 1 )
            {
                optionSettings.hideCursorFade = true;
            }
            else
            {
                optionSettings.hideCursorFade = false;
            }
            toggleCursorFade.isOn = optionSettings.hideCursorFade;
        }
        else
        {
            // Cursor fade and cursor highlight default to hidden (1). Blood, slow time, camera
            // shake, skills, misses, speed, scores and all-UI default to 0.
            PlayerPrefs.SetInt ( "hide cursor fade", 1 );
            optionSettings.hideCursorFade = true;
            toggleCursorFade.isOn = optionSettings.hideCursorFade;
        }
        if ( PlayerPrefs.HasKey ( "hide cursor highlight" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide cursor highlight" ) == 1 )
            {
                optionSettings.hideCursorHighlight = true;
            }
            else
            {
                optionSettings.hideCursorHighlight = false;
            }
            toggleCursorHighlight.isOn = optionSettings.hideCursorHighlight;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide cursor highlight", 1 );
            optionSettings.hideCursorHighlight = true;
            toggleCursorHighlight.isOn = optionSettings.hideCursorHighlight;
        }
        if ( PlayerPrefs.HasKey ( "hide blood" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide blood" ) == 1 )
            {
                optionSettings.hideBlood = true;
            }
            else
            {
                optionSettings.hideBlood = false;
            }
            toggleBlood.isOn = optionSettings.hideBlood;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide blood", 0 );
            optionSettings.hideBlood = false;
            toggleBlood.isOn = optionSettings.hideBlood;
        }
        if ( PlayerPrefs.HasKey ( "no slow time" ) )
        {
            if ( PlayerPrefs.GetInt ( "no slow time" ) == 1 )
            {
                optionSettings.noSlowTime = true;
            }
            else
            {
                optionSettings.noSlowTime = false;
            }
            toggleSlowTime.isOn = optionSettings.noSlowTime;
        }
        else
        {
            PlayerPrefs.SetInt ( "no slow time", 0 );
            optionSettings.noSlowTime = false;
            toggleSlowTime.isOn = optionSettings.noSlowTime;
        }
        if ( PlayerPrefs.HasKey ( "no camera shake" ) )
        {
            if ( PlayerPrefs.GetInt ( "no camera shake" ) == 1 )
            {
                optionSettings.noCameraShake = true;
            }
            else
            {
                optionSettings.noCameraShake = false;
            }
            toggleCameraShake.isOn = optionSettings.noCameraShake;
        }
        else
        {
            PlayerPrefs.SetInt ( "no camera shake", 0 );
            optionSettings.noCameraShake = false;
            toggleCameraShake.isOn = optionSettings.noCameraShake;
        }
        if ( PlayerPrefs.HasKey ( "hide skills" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide skills" ) == 1 )
            {
                optionSettings.hideSkills = true;
            }
            else
            {
                optionSettings.hideSkills = false;
            }
            toggleSkills.isOn = optionSettings.hideSkills;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide skills", 0 );
            optionSettings.hideSkills = false;
            toggleSkills.isOn = optionSettings.hideSkills;
        }
        if ( PlayerPrefs.HasKey ( "hide misses" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide misses" ) == 1 )
            {
                optionSettings.hideMisses = true;
            }
            else
            {
                optionSettings.hideMisses = false;
            }
            toggleMisses.isOn = optionSettings.hideMisses;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide misses", 0 );
            optionSettings.hideMisses = false;
            toggleMisses.isOn = optionSettings.hideMisses;
        }
        if ( PlayerPrefs.HasKey ( "hide speed" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide speed" ) == 1 )
            {
                optionSettings.hideSpeed = true;
            }
            else
            {
                optionSettings.hideSpeed = false;
            }
            toggleSpeed.isOn = optionSettings.hideSpeed;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide speed", 0 );
            optionSettings.hideSpeed = false;
            toggleSpeed.isOn = optionSettings.hideSpeed;
        }
        if ( PlayerPrefs.HasKey ( "hide scores" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide scores" ) == 1 )
            {
                optionSettings.hideScores = true;
            }
            else
            {
                optionSettings.hideScores = false;
            }
            toggleScores.isOn = optionSettings.hideScores;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide scores", 0 );
            optionSettings.hideScores = false;
            toggleScores.isOn = optionSettings.hideScores;
        }
        if ( PlayerPrefs.HasKey ( "hide all UI" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide all UI" ) == 1 )
            {
                optionSettings.hideAllUI = true;
            }
            else
            {
                optionSettings.hideAllUI = false;
            }
            toggleAllUI.isOn = optionSettings.hideAllUI;
        }
        else
        {
            PlayerPrefs.SetInt ( "hide all UI", 0 );
            optionSettings.hideAllUI = false;
            toggleAllUI.isOn = optionSettings.hideAllUI;
        }
        if ( PlayerPrefs.HasKey ( "gamepad discovery" ) )
        {
            if ( PlayerPrefs.GetInt ( "gamepad discovery" ) == 1 )
            {
                optionSettings.gamepadDiscovery = true;
            }
            else
            {
                optionSettings.gamepadDiscovery = false;
            }
            toggleGamepadDiscovery.isOn = optionSettings.gamepadDiscovery;
        }
        else
        {
            // Gamepad discovery is the other flag in this group that defaults to on.
            PlayerPrefs.SetInt ( "gamepad discovery", 1 );
            optionSettings.gamepadDiscovery = true;
            toggleGamepadDiscovery.isOn = optionSettings.gamepadDiscovery;
        }
        if ( PlayerPrefs.HasKey ( "cursor scale" ) )
        {
            // The stored int becomes the slider value. Values 0, 1 and 2 choose the small, medium
            // or large software cursor, together with a matching scale of 0.5, 0.75 or 1 and a
            // localization term. Any other value matches no branch and leaves the cursor,
            // cursorScale and label unchanged.
            sliderCursor.value = PlayerPrefs.GetInt ( "cursor scale" );
            if ( sliderCursor.value == 0 )
            {
                // CursorMode.ForceSoftware makes Unity draw the cursor in software rather than as
                // a hardware cursor. The hotspot is the texture's top-left corner (Vector2.zero).
                Cursor.SetCursor ( cursorSmallS, Vector2.zero, CursorMode.ForceSoftware );
                optionSettings.cursorScale = new Vector3 ( 0.5f, 0.5f, 1 );
                locTextCursor.SetTerm ( "small" );
            }
            if ( sliderCursor.value == 1 )
            {
                Cursor.SetCursor ( cursorMediumS, Vector2.zero, CursorMode.ForceSoftware );
                optionSettings.cursorScale = new Vector3 ( 0.75f, 0.75f, 1 );
                locTextCursor.SetTerm ( "medium" );
            }
            if ( sliderCursor.value == 2 )
            {
                Cursor.SetCursor ( cursorLargeS, Vector2.zero, CursorMode.ForceSoftware );
                optionSettings.cursorScale = new Vector3 ( 1, 1, 1 );
                locTextCursor.SetTerm ( "large" );
            }
        }
        else
        {
            // With no saved value, the cursor starts at the small size, and that choice is saved.
            sliderCursor.value = 0;
            PlayerPrefs.SetInt ( "cursor scale", 0 );
            Cursor.SetCursor ( cursorSmallS, Vector2.zero, CursorMode.ForceSoftware );
            optionSettings.cursorScale = new Vector3 ( 0.5f, 0.5f, 1 );
            locTextCursor.SetTerm ( "small" );
        }
        if ( PlayerPrefs.HasKey ( "frame rate" ) )
        {
            // -1 means unlocked, and 60 and 120 select their own toggles. Every other stored
            // value, not just 240, falls through to the 240 toggle.
            if ( PlayerPrefs.GetInt ( "frame rate" ) == -1 )
            {
                toggleUnlockFrameRate.isOn = true;
            }
            else if ( PlayerPrefs.GetInt ( "frame rate" ) == 60 )
            {
                toggleFrameLock60.isOn = true;
            }
            else if ( PlayerPrefs.GetInt ( "frame rate" ) == 120 )
            {
                toggleFrameLock120.isOn = true;
            }
            else
            {
                toggleFrameLock240.isOn = true;
            }
        }
        else
        {
            // The frame rate defaults to unlocked (-1).
            PlayerPrefs.SetInt ( "frame rate", -1 );
            toggleUnlockFrameRate.isOn = true;
        }

        // Run in background, hide signs and the settings below them are on only when the stored
        // value is exactly 1. They default to 0 when the key is missing.
        if ( PlayerPrefs.HasKey ( "run in background" ) )
        {
            if ( PlayerPrefs.GetInt ( "run in background" ) == 1 )
            {
                toggleRunInBackground.isOn = true;
            }
            else
            {
                toggleRunInBackground.isOn = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "run in background", 0 );
            toggleRunInBackground.isOn = false;
        }

        if ( PlayerPrefs.HasKey ( "hide signs" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide signs" ) == 1 )
            {
                toggleHideSigns.isOn = true;
            }
            else
            {
                toggleHideSigns.isOn = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "hide signs", 0 );
            toggleHideSigns.isOn = false;
        }

        if ( PlayerPrefs.HasKey ( "easy struggles" ) )
        {
            if ( PlayerPrefs.GetInt ( "easy struggles" ) == 1 )
            {
                // Easy struggles, brawler expert mode and hidden blind icons update both the
                // toggle and the matching optionSettings field. Run in background and hide signs
                // update only their toggles.
                toggleEasyStruggles.isOn = true;
                optionSettings.easyStruggles = true;
            }
            else
            {
                toggleEasyStruggles.isOn = false;
                optionSettings.easyStruggles = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "easy struggles", 0 );
            toggleEasyStruggles.isOn = false;
            optionSettings.easyStruggles = false;
        }

        if ( PlayerPrefs.HasKey ( "brawler expert mode" ) )
        {
            if ( PlayerPrefs.GetInt ( "brawler expert mode" ) == 1 )
            {
                toggleBrawlerExpertMode.isOn = true;
                optionSettings.brawlerExpertMode = true;
            }
            else
            {
                toggleBrawlerExpertMode.isOn = false;
                optionSettings.brawlerExpertMode = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "brawler expert mode", 0 );
            toggleBrawlerExpertMode.isOn = false;
            optionSettings.brawlerExpertMode = false;
        }

        if ( PlayerPrefs.HasKey ( "hide blind icons" ) )
        {
            if ( PlayerPrefs.GetInt ( "hide blind icons" ) == 1 )
            {
                toggleHideBlindIcons.isOn = true;
                optionSettings.hideBlindIcons = true;
            }
            else
            {
                toggleHideBlindIcons.isOn = false;
                optionSettings.hideBlindIcons = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt ( "hide blind icons", 0 );
            toggleHideBlindIcons.isOn = false;
            optionSettings.hideBlindIcons = false;
        }

        if ( !PlayerPrefs.HasKey ( "skin colored forearms" ) )
        {
            PlayerPrefs.SetInt ( "skin colored forearms", 0 );
            toggleSkinColoredForearmsInOptions.isOn = false;
        }
        else
        {
            // The skin, eye, shading and variation toggles use the opposite test. Zero is off and
            // any nonzero value is on.
            if ( PlayerPrefs.GetInt ( "skin colored forearms" ) == 0 )
            {
                toggleSkinColoredForearmsInOptions.isOn = false;
            }
            else
            {
                toggleSkinColoredForearmsInOptions.isOn = true;
            }
        }
        if ( !PlayerPrefs.HasKey ( "skin colored head" ) )
        {
            PlayerPrefs.SetInt ( "skin colored head", 0 );
            toggleSkinColoredHeadInOptions.isOn = false;
        }
        else
        {
            if ( PlayerPrefs.GetInt ( "skin colored head" ) == 0 )
            {
                toggleSkinColoredHeadInOptions.isOn = false;
            }
            else
            {
                toggleSkinColoredHeadInOptions.isOn = true;
            }
        }
        if ( !PlayerPrefs.HasKey ( "show eyes" ) )
        {
            PlayerPrefs.SetInt ( "show eyes", 0 );
            toggleShowEyesInOptions.isOn = false;
        }
        else
        {
            if ( PlayerPrefs.GetInt ( "show eyes" ) == 0 )
            {
                toggleShowEyesInOptions.isOn = false;
            }
            else
            {
                toggleShowEyesInOptions.isOn = true;
            }
        }
        if ( !PlayerPrefs.HasKey ( "show shading" ) )
        {
            PlayerPrefs.SetInt ( "show shading", 0 );
            toggleShowShadingInOptions.isOn = false;
        }
        else
        {
            if ( PlayerPrefs.GetInt ( "show shading" ) == 0 )
            {
                toggleShowShadingInOptions.isOn = false;
            }
            else
            {
                toggleShowShadingInOptions.isOn = true;
            }
        }
        if ( !PlayerPrefs.HasKey ( "tone" ) )
        {
            // Tone is a float that defaults to 0. It is stored and assigned to the slider without
            // clamping.
            PlayerPrefs.SetFloat ( "tone", 0 );
            sliderToneInOptions.value = 0;
        }
        else
        {
            sliderToneInOptions.value = PlayerPrefs.GetFloat ( "tone" );
        }

        if ( !PlayerPrefs.HasKey ( "variation" ) )
        {
            PlayerPrefs.SetInt ( "variation", 0 );
            toggleEnemyVariationInOptions.isOn = false;
        }
        else
        {
            if ( PlayerPrefs.GetInt ( "variation" ) == 0 )
            {
                toggleEnemyVariationInOptions.isOn = false;
            }
            else
            {
                toggleEnemyVariationInOptions.isOn = true;
            }
        }

        if ( !PlayerPrefs.HasKey ( "brawler factor" ) )
        {
            // This key works in the reverse direction from the others. When it is missing, the
            // factor brawlStats already holds is saved as the default. When it exists, the stored
            // value overwrites brawlStats.factor.
            PlayerPrefs.SetFloat ( "brawler factor", brawlStats.factor );
        }
        else
        {
            brawlStats.factor = PlayerPrefs.GetFloat ( "brawler factor" );
        }

        if ( conferenceMode )
        {
            // In conference mode the exit button's GameObject is deactivated after all options
            // have loaded.
            gameobjectExitButton.SetActive ( false );
        }

        // The check is an exact, case-sensitive comparison with the active scene's name. Any other
        // scene, including one whose name only contains "play", sets isPlayScene to false.
        if ( SceneManager.GetActiveScene ().name == "play" )
        {
            isPlayScene = true;
        }
        else
        {
            isPlayScene = false;
        }
    }
}
