/*
 * Runs the global UI and scene flow that outlives individual scenes: a conference-mode idle reset,
 * the sliding bottom text panel with a per-platform button bar, mouse raycast toggling, and a
 * coroutine that covers the screen with doors while it loads the next scene. `GotoState` must run
 * as a coroutine. It sets `changingScene` and clears `scenePrepared`, then waits until other code
 * sets `scenePrepared` back to true. `canvasGroup`, `isPlayScene` and `sceneName` are refreshed on
 * each load, and later calls here read them. `unpause`, `PlayGlobal.paused` and
 * `PlayGlobal.freePauseHalt` are shared between the text panel and the pause helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameControl : MonoBehaviour {
    private void LateUpdate() {
        // The input list is emptied at the end of every frame, whether or not conference mode is
        // on.
        inputList.Clear();

        if (conferenceMode) {
            // Unscaled time keeps the idle countdown running even when `Time.timeScale` is zero.
            returnToTitleCounter -= Time.unscaledDeltaTime;
            // The counter is not reset inside this branch. Once it is below zero outside the title
            // scene, the branch repeats every frame until a button press or a scene named "title"
            // stops it. The three-button shortcut is ignored on PC and while a scene change is
            // running.
            if ((returnToTitleCounter < 0 && sceneName != "title") || (inputInControl != EnumPlatform.PC && !changingScene && player1.GetButton("UI Bumper Left") && player1.GetButton("UI Bumper Right") && player1.GetButton("UI Button Up"))) {
                ClearData();
                unpause = 0.1f;
                RemoveTextPanel();
                StopAllTutorialCoroutines();
                ShowOffEnd(false);
                PlayGlobal.video = EnumVideo.None;
            }
            // Any button press restores 180 seconds of idle time.
            if (player1.GetAnyButtonDown()) {
                returnToTitleCounter = 180f;
            }
        }
    }

    private void OnApplicationQuit() {
        applicationIsQuitting = true;
    }

    /// <summary>
    /// Only the first four lines are shown, but the panel height still uses `lines.Count`. When
    /// `prefix` or `suffix` is non-null, it needs an entry for each shown line. Example with 2
    /// lines: height = 45*2+45+5 = 140. The start y is -360-140 = -500, and the rows sit at
    /// 140/2-45-5 = 20 and 20-45 = -25.
    /// </summary>
    public void CreateTextPanel(List<string> lines, string panelName, float wait = 0, string textCancel = "", string textAccept = "", bool pause = false, bool haltEnemies = true, bool highlightAccept = false, List<string> prefix = null, List<string> suffix = null) {
        textPanel.script.Reset();

        textPanel.active = true;
        textPanel.haltEnemies = haltEnemies;
        textPanel.panelName = panelName;

        // `Pause` does nothing while `PlayGlobal.disablePause` is set, so `pause` is only a
        // request.
        if (pause) {
            Pause();
        }
        
        textPanel.actor.SetActive(true);
        textPanel.script.rectTransform.sizeDelta = new Vector2(1280, 45 * lines.Count + 45 + 5);
        textPanel.script.rectTransform.anchoredPosition = new Vector2(0, -360 - textPanel.script.rectTransform.sizeDelta.y);
        textPanel.script.wait = wait;
        // `yStart` stores the off-screen starting height that the panel script begins from.
        textPanel.script.yStart = textPanel.script.rectTransform.anchoredPosition.y;
        for (int i = 0; i < 4; i++) {
            if (i < lines.Count) {
                textPanel.textGameObject[i].SetActive(true);
                if (prefix == null) {
                    textPanel.script.loc[i].TermPrefix = string.Empty;
                }
                else {
                    textPanel.script.loc[i].TermPrefix = prefix[i];
                }
                if (suffix == null) {
                    textPanel.script.loc[i].TermSuffix = string.Empty;
                }
                else {
                    textPanel.script.loc[i].TermSuffix = suffix[i];
                }
                textPanel.script.loc[i].SetTerm(lines[i]);
                textPanel.textRect[i].anchoredPosition = new Vector2(0, textPanel.script.rectTransform.sizeDelta.y / 2 - 45 - 45 * i - 5);
            }
            else {
                textPanel.textGameObject[i].SetActive(false);
            }
        }

        // A button bar appears when either label is non-empty. Both pressed flags are cleared so a
        // new prompt starts unanswered.
        if (textCancel != string.Empty || textAccept != string.Empty) {
            cancelPressed = false;
            acceptPressed = false;
            RectTransform rectButtonBar;
            ButtonPanel buttonPanel;
            // Any platform other than PC, PS4 or Switch falls through to the Xbox bar.
            if (inputInControl == EnumPlatform.PC) {
                textPanel.buttonBarPC.SetActive(true);
                textPanel.buttonBarPS4.SetActive(false);
                textPanel.buttonBarXbox.SetActive(false);
                textPanel.buttonBarSwitch.SetActive(false);
                rectButtonBar = textPanel.rectButtonBarPC;
                buttonPanel = textPanel.buttonPanelPC;
            }
            else if (inputInControl == EnumPlatform.PS4) {
                textPanel.buttonBarPC.SetActive(false);
                textPanel.buttonBarPS4.SetActive(true);
                textPanel.buttonBarXbox.SetActive(false);
                textPanel.buttonBarSwitch.SetActive(false);
                rectButtonBar = textPanel.rectButtonBarPS4;
                buttonPanel = textPanel.buttonPanelPS4;
            }
            else if (inputInControl == EnumPlatform.Switch) {
                textPanel.buttonBarPC.SetActive(false);
                textPanel.buttonBarPS4.SetActive(false);
                textPanel.buttonBarXbox.SetActive(false);
                textPanel.buttonBarSwitch.SetActive(true);
                rectButtonBar = textPanel.rectButtonBarSwitch;
                buttonPanel = textPanel.buttonPanelSwitch;
            }
            else {
                textPanel.buttonBarPC.SetActive(false);
                textPanel.buttonBarPS4.SetActive(false);
                textPanel.buttonBarXbox.SetActive(true);
                textPanel.buttonBarSwitch.SetActive(false);
                rectButtonBar = textPanel.rectButtonBarXbox;
                buttonPanel = textPanel.buttonPanelXbox;
            }
            // The bar sits 33 units above the panel's bottom edge. For a 140-high panel that gives
            // y = -70+33 = -37.
            rectButtonBar.anchoredPosition = new Vector2(0, -textPanel.script.rectTransform.sizeDelta.y / 2 + 33);
            buttonPanel.locTextCancel.SetTerm(textCancel);
            buttonPanel.locTextAccept.SetTerm(textAccept);

            if (highlightAccept) {
                buttonPanel.glow.SetActive(true);
            }
            else {
                buttonPanel.glow.SetActive(false);
            }

            // Only the cancel button is toggled here. The accept button is left as it is, even
            // when `textAccept` is empty.
            if (textCancel == string.Empty) {
                buttonPanel.cancelButton.SetActive(false);
            }
            else {
                buttonPanel.cancelButton.SetActive(true);
            }
        }
        else {
            textPanel.buttonBarPC.SetActive(false);
            textPanel.buttonBarPS4.SetActive(false);
            textPanel.buttonBarXbox.SetActive(false);
            textPanel.buttonBarSwitch.SetActive(false);
        }
    }

    /// <summary>
    /// The two sounds play on every call. Unpausing and the enemy halt happen only in the play
    /// scene with neither the pause panel nor the options panel open.
    /// </summary>
    public void RemoveTextPanel(float timer = 1) {
        textPanel.active = false;
        textPanel.script.moveUp = false;
        textPanel.script.timer = timer;

        if (isPlayScene && pausePanel.activeSelf == false && optionsPanel.activeSelf == false) {
            unpause = 0.1f;
            if (textPanel.haltEnemies == true) {
                // Only panels created with `haltEnemies` set lead to the time-scale reset and
                // enemy halt.
                ReturnToPlayScene();
            }
        }

        AudioManager.audioManager.Play("UI click", 1f, false, false, -1, 0f);
        AudioManager.audioManager.Play("UI text slide", 1f, false, false, -1, 0f);
    }

    public void DisableMouse() {
        for (int i = 0; i < canvasGroup.Length; i++) {
            // Unity objects compare equal to null once destroyed, so stale entries in the array
            // are skipped.
            if (canvasGroup[i] != null) {
                canvasGroup[i].blocksRaycasts = false;
            }
        }
    }

    public void EnableMouse() {
        for (int i = 0; i < canvasGroup.Length; i++) {
            if (canvasGroup[i] != null) {
                canvasGroup[i].blocksRaycasts = true;
            }
        }
    }

    public IEnumerator GotoState(string scene) {
        // A second call made while a change is running ends at once without touching the doors.
        if (changingScene == true) {
            yield break;
        }
        // The later `WaitForSeconds` uses scaled time, so the time scale must not be zero.
        Time.timeScale = 1;
        changingScene = true;
        scenePrepared = false;

        doorLeft.SetActive(true);
        doorRight.SetActive(true);

        bool trollDoors = false;

        // There is a 1-in-20 chance of troll doors. The other 19/20 is split evenly, giving 19/40
        // each for the standard and alternate sprites.
        if (Random.Range(0, 20) == 0) {
            imageDoorLeft.sprite = spriteDoorTrollLeft;
            imageDoorRight.sprite = spriteDoorTrollRight;
            trollDoors = true;
        }
        else if (Random.Range(0, 2) == 0) {
            imageDoorLeft.sprite = spriteDoorLeft;
            imageDoorRight.sprite = spriteDoorRight;
        }
        else {
            imageDoorLeft.sprite = spriteDoorAltLeft;
            imageDoorRight.sprite = spriteDoorAltRight;
        }

        // Each of these calls runs only when its panel is open.
        if (optionsPanel.activeSelf == true) {
            Options(EnumOptionsTab.Graphics);
        }

        if (pausePanel.activeSelf == true) {
            ButtonPause();
        }

        // Ten times unscaled delta closes the doors in about 0.1 seconds. Clamping `time` to 1
        // lands them exactly at -320 and 320.
        time = 0;
        do {
            time += Time.unscaledDeltaTime * 10;
            if (time > 1) {
                time = 1;
            }
            rectDoorLeft.anchoredPosition = new Vector2(Mathf.Lerp(-960, -320, time), rectDoorLeft.anchoredPosition.y);
            rectDoorRight.anchoredPosition = new Vector2(Mathf.Lerp(960, 320, time), rectDoorRight.anchoredPosition.y);
            yield return null;
        } while (time < 1);

        if (trollDoors == true) {
            AudioManager.audioManager.Play("UI troll doors", 1f, false, false, -1, 0f);
        }
        else {
            AudioManager.audioManager.Play("UI doors", 1f, false, false, -1, 0f);
        }

        // These are killed after the doors have covered the screen and before the new scene loads.
        scriptGodLaserEyes.Kill();
        scriptGodSniper.Kill();
        scriptGodHeal.Kill();
        scriptGodTime.Kill();
        scriptGodDagger.Kill();
        scriptGodHorse.Kill();
        scriptGodBrawler.Kill();
        scriptGodGreyOut.Kill();
        scriptGodZone.Kill();
        scriptGodShuriken.Kill();
        scriptGodArrow.Kill();
        scriptGodSlow.Kill();
        scriptGodBullet.Kill();
        scriptGodThrow.Kill();
        scriptGodLightUp.Kill();
        scriptGodBall.Kill();
        scriptGodShield.Kill();
        scriptGodChainsaw.Kill();
        scriptGodSword.Kill();
        scriptGodEarthquake.Kill();
        scriptGodFreeze.Kill();
        scriptGodFire.Kill();
        scriptGodBoss.Kill();
        scriptGodWindmill.Kill();
        scriptGodSpirit.Kill();
        scriptGodWeaponRack.Kill();


        // Props from every list are deactivated before the load.
        for (int i = 0; i < themeStats.Length; i++) {
            for (int j = 0; j < themeStats[i].propList.Count; j++) {
                if (themeStats[i].propList[j].actor.activeSelf == true) {
                    themeStats[i].propList[j].actor.SetActive(false);
                }
            }
        }
        for (int i = 0; i < genericPropList.Count; i++) {
            genericPropList[i].actor.SetActive(false);
        }
        for (int i = 0; i < physicsPropList.Count; i++) {
            physicsPropList[i].actor.SetActive(false);
        }

        PlayGlobal.disablePause = false;
        PlayGlobal.tutorialBrawlerMash = false;
        PlayGlobal.tutorialBrawlerOneAttack = false;


        // The fourth root makes low slider values louder. Music at slider 0.5 gives 0.5^0.25 ≈
        // 0.841, then -80+77*0.841 ≈ -15.2 dB. A slider value of 0 gives -80.
        AudioManager.audioManager.audioMixer.SetFloat("Music Volume", Mathf.Lerp(-80, -3, Mathf.Pow(sliderMusic.value, 0.25f)));
        AudioManager.audioManager.audioMixer.SetFloat("FX Volume", Mathf.Lerp(-80, -7, Mathf.Pow(sliderFX.value, 0.25f)));

        // Only the exact values 0, 1 and 2 change the cursor; any other value leaves it unchanged.
        if (sliderCursor.value == 0) {
            Cursor.SetCursor(cursorSmallS, Vector2.zero, CursorMode.ForceSoftware);
        }
        if (sliderCursor.value == 1) {
            Cursor.SetCursor(cursorMediumS, Vector2.zero, CursorMode.ForceSoftware);
        }
        if (sliderCursor.value == 2) {
            Cursor.SetCursor(cursorLargeS, Vector2.zero, CursorMode.ForceSoftware);
        }

        yield return new WaitForEndOfFrame();

        loadingBar.SetActive(true);

        // The old scene name is recorded before loading, because the save decision further down
        // depends on it.
        PlayGlobal.oldScene = SceneManager.GetActiveScene().name;

        AsyncOperation loading = SceneManager.LoadSceneAsync(scene);
        do {
            imageLoadingBar.fillAmount = loading.progress;
            yield return null;
        } while (!loading.isDone);

        // The orthographic size of the main camera in the play scene is cached as soon as it
        // loads.
        sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == "play") {
            isPlayScene = true;
            PlayGlobal.playCameraSize = Camera.main.orthographicSize;
        }
        else {
            isPlayScene = false;
        }
        // The array is rebuilt from the new scene's objects, so it replaces the previous scene's
        // groups.
        canvasGroup = FindObjectsOfType<CanvasGroup>();
        AssignMainCanvases();
        SetScreenScale(true);

        // Saving happens only when leaving the skills or play scene.
        if (PlayGlobal.oldScene == "skills" || PlayGlobal.oldScene == "play") {
            Save();
        }

        // If nothing sets `scenePrepared`, this loop never ends and `changingScene` stays true, so
        // later `GotoState` calls return at once.
        do { //wait for the scene to assign new variables
            yield return null;
        } while (!scenePrepared);

        if (sceneName == "play") {
            SaveBackup();
        }

        yield return new WaitForSeconds(0.25f);

        loadingBar.SetActive(false);

		// In co-op survival the player 1 co-op colour is applied; otherwise the four appearance
		// options are reapplied.
		if (isPlayScene == true || sceneName == "title") {
            if (isPlayScene == true && PlayGlobal.gameMode == EnumGameMode.Survival && PlayGlobal.subMode == EnumSubMode.CoopSurvival) {
                ScriptMain.SM.CoopColor(ScriptMain.SM.scriptPlayStats.coopStats.coopPlayer1Color);
            }
            else {
                OptionsSkinColoredForearms();
                OptionsSkinColoredHead();
                OptionsShowEyes();
                OptionsShowShading();
            }
        }

        // `time` still holds 1 from the closing loop, so the doors slide back out over about 0.1
        // seconds.
        do {
            time -= Time.unscaledDeltaTime * 10;
            if (time < 0) {
                time = 0;
            }
            rectDoorLeft.anchoredPosition = new Vector2(Mathf.Lerp(-960, -320, time), rectDoorLeft.anchoredPosition.y);
            rectDoorRight.anchoredPosition = new Vector2(Mathf.Lerp(960, 320, time), rectDoorRight.anchoredPosition.y);
            yield return null;
        } while (time > 0);

        AudioManager.audioManager.Play("UI doors", 1f, false, false, -1, 0f);

		// A pending revenge flag turns into one revenge token on the first change to a scene other
		// than play.
		if (isPlayScene == false && PlayGlobal.revenge == true) {
            PlayGlobal.revenge = false;
            PlayerSave.revengeTokens += 1;
		}

        if (sceneName == "title") {
            PlayGlobal.animateStars = false;
        }

        doorLeft.SetActive(false);
        doorRight.SetActive(false);

        // The ticker is shown only outside these scenes, and only under Steam and outside demo
        // mode.
        if (isPlayScene == true || sceneName == "leaderboards" || sceneName == "skills" || sceneName == "video" || specialApi != EnumSpecialApi.Steam || demoMode == true) {
			scriptTicker.gameObject.SetActive(false);
        }
        else {
			scriptTicker.gameObject.SetActive(true);
		}

        // `changingScene` is cleared last. This re-enables `GotoState` and the conference-mode
        // button shortcut only after the doors have opened.
        Time.timeScale = 1;
        changingScene = false;
    }

    /// <summary>
    /// The caller's list is left untouched: its items are copied, then drawn one at a time at
    /// random into a new list. An empty list returns an empty list. Example: [a,b,c] with draws 1
    /// then 0 then 0 gives [b,a,c].
    /// </summary>
    public List<T> Shuffle<T>(List<T> list) {
        List<T> unshuffledList = new List<T>();
        for (int i = 0; i < list.Count; i++) {
            unshuffledList.Add(list[i]);
        }
        int listCount = unshuffledList.Count;

        List<T> shuffledList = new List<T>();
        for (int i = 0; i < listCount; i++) {
            // The integer overload of `Random.Range` excludes its upper bound, so the index is
            // always in range.
            int theRandom = Random.Range(0, unshuffledList.Count);
            shuffledList.Add(unshuffledList[theRandom]);
            unshuffledList.RemoveAt(theRandom);
        }
        return shuffledList;
    }

    private void ReturnToPlayScene() {
        if (ScriptMain.SM != null) {
            ScriptMain.SM.SetTimeScale(1f);
            // `freePauseHalt` limits the two-second enemy halt to once until other code clears the
            // flag, but the time-scale reset happens on every call.
            if (PlayGlobal.freePauseHalt == false) {
                ScriptMain.SM.HaltEnemies(2f);
                PlayGlobal.freePauseHalt = true;
            }
        }
    }

    /// <summary>
    /// Setting `unpause` to 0 cancels any pending 0.1 unpause left by `RemoveTextPanel` or the
    /// conference reset.
    /// </summary>
    private void Pause() {
        if (PlayGlobal.disablePause == false) {
            unpause = 0f;
            PlayGlobal.paused = true;
        }
    }
}
