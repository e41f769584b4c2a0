/*
 * Coroutines that run the tutorial steps for levels 10 to 14. Each one polls shared game state
 * once per frame until a condition is met, then shows hints, images, text panels or voice lines.
 * Most of them start by waiting for isPlayScene. They read and write state shared with the rest of
 * GameControl: PlayGlobal flags, textPanel.active, customizePanel, the attack locks and the
 * ScriptMain.SM singleton with its enemy list and UI. Waits that must keep running while the game
 * is paused count Time.unscaledDeltaTime, and the player dismissing a text panel is detected by
 * polling textPanel.active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public partial class GameControl : MonoBehaviour
{
    /// <summary>
    /// Does nothing unless PlayGlobal.showNowWithEyes is set. The flag is cleared before the first
    /// yield, so another run started after this one finds it false and skips the whole sequence.
    /// </summary>
    public IEnumerator TutorialLevel10()
    {
        if (PlayGlobal.showNowWithEyes)
        {
            PlayGlobal.showNowWithEyes = false;

            // The scene must be the play scene and must have finished changing before the game is
            // paused and UI images are shown over it.
            do
            {
                yield return null;
            }
            while (!isPlayScene);

            do
            {
                yield return null;
            }
            while (changingScene);

            // From here on, the timers subtract Time.unscaledDeltaTime, which ignores
            // Time.timeScale. The delays are therefore real seconds however Pause has changed game
            // time.
            Pause();

            // Both sprites are loaded and assigned up front, but the second image stays hidden
            // until the first has been on screen for one second.
            ScriptMain.SM.scriptUIPlay.imageCustomize1.sprite = Resources.Load<Sprite>("Tutorial/stickmen");
            ScriptMain.SM.scriptUIPlay.imageCustomize2.sprite = Resources.Load<Sprite>("Tutorial/eyes");

            ScriptMain.SM.scriptUIPlay.imageCustomize1.gameObject.SetActive(true);
            ScriptMain.SM.scriptUIPlay.imageCustomize1.SetNativeSize();

            float timer = 1.0f;

            do
            {
                timer -= Time.unscaledDeltaTime;
                yield return null;
            }
            while (timer > 0.0f);

            ScriptMain.SM.scriptUIPlay.imageCustomize2.gameObject.SetActive(true);
            ScriptMain.SM.scriptUIPlay.imageCustomize2.SetNativeSize();

            // The second image flickers for 3 seconds with a growing interval. timer2 starts at 0,
            // so the first frame toggles it off at once. Each later toggle waits 0.01 s longer
            // than the one before (0, 0.01, 0.02, ...). The intervals add up to about 3 s after
            // roughly 25 toggles, so the flicker slows from every frame to about a quarter second.
            timer = 3.0f;
            
            bool on = true;
            float timer2 = 0.0f;
            float timer2Max = 0.0f;

            do
            {
                timer2 -= Time.unscaledDeltaTime;

                if (timer2 < 0.0f)
                {
                    on = !on;

                    timer2 = timer2Max;
                    timer2Max += 0.01f;

                    if (on)
                    {
                        ScriptMain.SM.scriptUIPlay.imageCustomize2.enabled = true;
                    }
                    else
                    {
                        ScriptMain.SM.scriptUIPlay.imageCustomize2.enabled = false;
                    }

                }

                timer -= Time.unscaledDeltaTime;
                yield return null;
            }
            while (timer > 0.0f);

            // The loop can end on an "off" toggle, so the image is forced visible before the
            // caption appears.
            ScriptMain.SM.scriptUIPlay.imageCustomize2.enabled = true;

            GameObject cinematicText = Instantiate(prefabCinematicText);
            // Passing false to SetParent keeps the prefab's local layout instead of its world
            // position, so the anchoredPosition set below is measured inside the play UI.
            cinematicText.transform.SetParent(ScriptMain.SM.scriptUIPlay.transform, false);
            ScriptCinematicText scriptCinematicText = cinematicText.GetComponent<ScriptCinematicText>();
            scriptCinematicText.loc.SetTerm("cinematic/now with eyes!");
            scriptCinematicText.rectTransform.anchoredPosition = new Vector2(0.0f, 200.0f);

            timer = 5.0f;

            do
            {
                timer -= Time.unscaledDeltaTime;
                yield return null;
            }
            while (timer > 0.0f);

            // After the 5-second hold, both images are hidden and the caption object is destroyed.
            // The same image slots can then be used by the next sequence.
            ScriptMain.SM.scriptUIPlay.imageCustomize1.gameObject.SetActive(false);
            ScriptMain.SM.scriptUIPlay.imageCustomize2.gameObject.SetActive(false);

            Destroy(cinematicText);

            unpause = 0.1f;

            // Optional follow-up that also runs only once, because its flag is cleared on entry.
            // Unlike the timers above, WaitForSeconds counts scaled game time.
            if (PlayGlobal.showCustomizationPanel)
            {
                PlayGlobal.showCustomizationPanel = false;

                yield return new WaitForSeconds(1.0f);

                {
                    List<string> messageList = new List<string>();
                    messageList.Add("text panel/you can customize character details");
                    messageList.Add("text panel/this is always available in the options");
                    CreateTextPanel(messageList, "customize", 0.0f, string.Empty, "ok", false, true, false, null, null);
                }

                AudioManager.audioManager.Play("voice3 11", 1.0f);

                Pause();

                // Polls until the player closes the text panel, then opens the customisation
                // options and pauses again.
                do
                {
                    yield return null;
                }
                while (textPanel.active);

                OptionsCustomize(true);
                Pause();
            }

            // Runs whether or not the customisation branch ran. The do-while yields one frame
            // first, so if the panel is not open the wait ends after a single frame, and the voice
            // line plays once the panel closes.
            do
            {
                yield return null;
            }
            while (customizePanel.activeSelf);

            AudioManager.audioManager.Play("voice 25", 1.0f);
        }
    }

    /// <summary>
    /// Plays one voice line per special round, but only in the fixed order run, throw, horse. Each
    /// wait starts after the previous one ends. For example, if a throw round happens before any
    /// run round, voice 27 waits for the next throw round after a run round has been seen.
    /// </summary>
    public IEnumerator TutorialLevel11()
    {
        do
        {
            yield return null;
        }
        while (!isPlayScene);

        do
        {
            yield return null;
        }
        while (ScriptMain.SM.specialType != EnumSpecialType.SpecialRunRound);

        AudioManager.audioManager.Play("voice 26", 1.0f);

        do
        {
            yield return null;
        }
        while (ScriptMain.SM.specialType != EnumSpecialType.SpecialThrowRound);

        AudioManager.audioManager.Play("voice 27", 1.0f);

        do
        {
            yield return null;
        }
        while (ScriptMain.SM.specialType != EnumSpecialType.SpecialHorse);

        AudioManager.audioManager.Play("voice 28", 1.0f);
    }

    public IEnumerator TutorialLevel12()
    {
        do
        {
            yield return null;
        }
        while (!isPlayScene);

        // Turns on the tutorial overlay with its box and arrow before restarting the speed
        // animation at time 0 on layer 0.
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(true);

        ScriptMain.SM.scriptUIPlay.animatorTutorial.Play("tutorial show speed", 0, 0.0f);

        AudioManager.audioManager.Play("voice 29", 1.0f);

        // normalizedTime reaches 1.0 when one full pass of the current state has played, so the
        // overlay is hidden after the animation has run once.
        do
        {
            yield return null;
        }
        while (ScriptMain.SM.scriptUIPlay.animatorTutorial.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);

        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);

        // The button-mash hint stays visible exactly as long as specialType remains
        // SpecialBeamBattle. The second loop ends on the first frame it changes.
        do
        {
            yield return null;
        }
        while (ScriptMain.SM.specialType != EnumSpecialType.SpecialBeamBattle);

        ScriptMain.SM.scriptUIPlay.gameobjectButtonMash.SetActive(true);
        AudioManager.audioManager.Play("voice 30", 1.0f);

        do
        {
            yield return null;
        }
        while (ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle);

        ScriptMain.SM.scriptUIPlay.gameobjectButtonMash.SetActive(false);
    }

    /// <summary>
    /// Waits until an active Ball of Death enemy is within 3 units of the player on the x axis,
    /// then highlights it and explains it in a text panel.
    /// </summary>
    public IEnumerator TutorialLevel13()
    {
        do
        {
            yield return null;
        }
        while (!isPlayScene);

        int ball = 0;

        bool pass;

        do
        {
            pass = false;

            // Every enemy is checked on each pass. If several balls are close enough, the last
            // matching index is kept in ball.
            for (int a = 0; a < ScriptMain.SM.enemyList.Count; a++)
            {
                if (ScriptMain.SM.enemyList[a].actor.activeSelf && ScriptMain.SM.enemyList[a].script.specialEnemy == EnumSpecialEnemy.BallOfDeath)
                {
                    if (Mathf.Abs((ScriptMain.SM.player.actor.transform.position.x - ScriptMain.SM.enemyList[a].actor.transform.position.x)) < 3.0f)
                    {
                        pass = true;
                        ball = a;
                    }
                }
            }

            // The scan runs before the yield, so a ball already in range is found on the
            // coroutine's first frame.
            yield return null;
        }
        while (!pass);

        GameObject prefabBallHighlight = Resources.Load<GameObject>("Tutorial/Ball Highlight");
        // The highlight is spawned at the ball's position at that moment with no parent. It stays
        // where it was placed until it is destroyed after the panel closes.
        GameObject ballHighlight = Instantiate(prefabBallHighlight, ScriptMain.SM.enemyList[ball].script.scriptBallOfDeath.ball.position, Quaternion.identity);

        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/attack the ball of death as normal");
            messageList.Add("text panel/it will bounce and kill enemies in one hit");
            CreateTextPanel(messageList, "ball of death", 0.0f, string.Empty, "ok", true, true, false, null, null);
        }

        AudioManager.audioManager.Play("voice 31", 1.0f);

        do
        {
            yield return null;
        }
        while (textPanel.active);

        Destroy(ballHighlight);
    }

    /// <summary>
    /// Both attack directions are locked before any waiting, so the player cannot attack until the
    /// three-hit explanation has been dismissed further down.
    /// </summary>
    public IEnumerator TutorialLevel14()
    {
        attackLeftLocked = true;
        attackRightLocked = true;

        do
        {
            yield return null;
        }
        while (!isPlayScene);

        // The inner loop waits until enemyList[0] is active. The outer loop repeats that wait for
        // as long as the enemy is still right of x = 4.5. enemyList must hold at least one entry,
        // or the index throws.
        do
        {
            do
            {
                yield return null;
            }
            while (!ScriptMain.SM.enemyList[0].actor.activeSelf);
        }
        while (ScriptMain.SM.enemyList[0].actor.transform.position.x > 4.5f);

        // Marks the first enemy as already badged. The per-frame loop at the end skips enemies
        // with twoHitsAttached set, so this enemy never gets a second badge.
        ScriptMain.SM.enemyList[0].script.twoHitsAttached = true;

        GameObject twoHits = Instantiate(ScriptMain.SM.prefabTwoHits);
        twoHits.transform.parent = ScriptMain.SM.enemyList[0].script.transformBox;
        // The badge is parented to the enemy's transformBox and placed half a unit below its
        // origin, so it moves with the enemy.
        twoHits.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
        twoHits.GetComponent<ScriptTwoHits>().text.text = "3 hits";

        {
            List<string> messageList = new List<string>();
            messageList.Add("text panel/this enemy has three hits");
            messageList.Add("text panel/press ok to begin");
            CreateTextPanel(messageList, "3 hits", 0.0f, string.Empty, "ok", true, true, true, null, null);
        }

        AudioManager.audioManager.Play("voice 32", 1.0f);

        // The overlay is reused with only the 3-hit element, so the box and arrow used by level 12
        // are switched off.
        ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.object3Hit.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectBox.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.objectArrow.SetActive(false);

        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.gameObject.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.gameObject.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.gameObject.SetActive(true);

        // The three number labels are put on the world positions of the enemy's first three combo
        // sprites. spriteRendererCombo must therefore have at least three entries.
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.transform.position = ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].transform.position;
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.transform.position = ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].transform.position;
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.transform.position = ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[2].transform.position;

        // While the text panel is open, the three combo sprites blink, switching every 0.5 s of
        // unscaled time. The enabled state is written on every frame, not only when it flips.
        bool on = true;
        float timer = 0.5f;

        do
        {
            timer -= Time.unscaledDeltaTime;

            if (timer < 0.0f)
            {
                on = !on;
                timer = 0.5f;
            }

            if (on)
            {
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = true;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = true;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[2].enabled = true;
            }
            else
            {
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = false;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = false;
                ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[2].enabled = false;
            }

            yield return null; // Note that yield return null works even if timeScale == 0, waiting one frame is waiting until the next Update
        }
        while (textPanel.active);

        // The blink can stop in the hidden state, so all three sprites are made visible again
        // before play resumes.
        ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].enabled = true;
        ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].enabled = true;
        ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[2].enabled = true;

        // The attacks are unlocked only after the panel closes, so the first hit on the three-hit
        // enemy always comes after the explanation.
        attackLeftLocked = false;
        attackRightLocked = false;

        ScriptMain.SM.SetSlowTime(0.0f, 0.1f, 0.0f, 0.0f, 2.0f, false, false, false, true);

        // Each frame, the labels and the on-screen button hints follow how many entries the first
        // enemy's comboString holds, until that enemy dies.
        do
        {
            // With 3 entries left, the sprites are labelled 1, 2 and 3, all three button hints are
            // up, and button 1's number and word are yellow.
            if (ScriptMain.SM.enemyList[0].script.comboString.Count == 3)
            {
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.gameObject.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.gameObject.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.gameObject.SetActive(true);

                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.text = "1";
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.text = "2";
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.text = "3";

                Vector2 viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].transform.position);
                // Viewport coordinates run from 0 to 1. Scaling by the canvas size and subtracting
                // half of it gives an offset from the canvas centre. For example, on a 1920 by
                // 1080 canvas, viewport (0.75, 0.5) becomes (480, 0). This matches the screen
                // point only while the label's anchors sit at the canvas centre.
                Vector2 worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy1.anchoredPosition = worldPosition;

                viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].transform.position);
                worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy2.anchoredPosition = worldPosition;

                viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[2].transform.position);
                worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy3.anchoredPosition = worldPosition;

                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp1.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp2.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp3.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown1.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown2.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown3.SetActive(false);

                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber1.color = Color.yellow;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber2.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber3.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord1.color = Color.yellow;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord2.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord3.color = Color.white;

                // Text of a button in the up state sits at y 208. The down state below uses y 192,
                // so a pressed button's text drops 16 units.
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText1.anchoredPosition = new Vector2(-187.0f, 208.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText2.anchoredPosition = new Vector2(0.0f, 208.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText3.anchoredPosition = new Vector2(187.0f, 208.0f);
            }
            else if (ScriptMain.SM.enemyList[0].script.comboString.Count == 2)
            {
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.gameObject.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.gameObject.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.gameObject.SetActive(false);

                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.text = "2";
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.text = "3";

                Vector2 viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].transform.position);
                Vector2 worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy1.anchoredPosition = worldPosition;

                viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].transform.position);
                worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy2.anchoredPosition = worldPosition;

                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp1.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp2.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp3.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown1.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown2.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown3.SetActive(false);

                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber1.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber2.color = Color.yellow;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber3.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord1.color = Color.clear;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord2.color = Color.yellow;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord3.color = Color.white;

                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText1.anchoredPosition = new Vector2(-187.0f, 192.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText2.anchoredPosition = new Vector2(0.0f, 208.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText3.anchoredPosition = new Vector2(187.0f, 208.0f);
            }
            else
            {
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.gameObject.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.gameObject.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.gameObject.SetActive(false);

                ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.text = "3";

                Vector2 viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[0].transform.position);
                Vector2 worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy1.anchoredPosition = worldPosition;

                // rectTextEnemy2 is still moved to the second sprite here, although its label was
                // just deactivated.
                viewportPosition = Camera.main.WorldToViewportPoint(ScriptMain.SM.enemyList[0].script.scriptTrigger.spriteRendererCombo[1].transform.position);
                worldPosition = new Vector2(viewportPosition.x * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.x * 0.5f, viewportPosition.y * ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y - ScriptMain.SM.scriptUIPlay.rectCanvas.sizeDelta.y * 0.5f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectTextEnemy2.anchoredPosition = worldPosition;

                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp1.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp2.SetActive(false);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp3.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown1.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown2.SetActive(true);
                ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown3.SetActive(false);

                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber1.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber2.color = Color.white;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber3.color = Color.yellow;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord1.color = Color.clear;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord2.color = Color.clear;
                ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord3.color = Color.yellow;

                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText1.anchoredPosition = new Vector2(-187.0f, 192.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText2.anchoredPosition = new Vector2(0.0f, 192.0f);
                ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText3.anchoredPosition = new Vector2(187.0f, 208.0f);
            }

            yield return null;
        }
        while (!ScriptMain.SM.enemyList[0].script.isDead);

        // Once the enemy is dead, the hint is left showing all three buttons pressed, with every
        // word cleared and every number white.
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy1.gameObject.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy2.gameObject.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.textEnemy3.gameObject.SetActive(false);

        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp1.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp2.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonUp3.SetActive(false);
        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown1.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown2.SetActive(true);
        ScriptMain.SM.scriptUIPlay.tutorial.objectButtonDown3.SetActive(true);

        ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber1.color = Color.white;
        ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber2.color = Color.white;
        ScriptMain.SM.scriptUIPlay.tutorial.textButtonNumber3.color = Color.white;
        ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord1.color = Color.clear;
        ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord2.color = Color.clear;
        ScriptMain.SM.scriptUIPlay.tutorial.textButtonWord3.color = Color.clear;

        ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText1.anchoredPosition = new Vector2(-187.0f, 192.0f);
        ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText2.anchoredPosition = new Vector2(0.0f, 192.0f);
        ScriptMain.SM.scriptUIPlay.tutorial.rectButtonText3.anchoredPosition = new Vector2(187.0f, 192.0f);

        // The overlay is hidden after 2 s of scaled time, so any slow-motion applied by
        // SetSlowTime stretches this delay. The outer check stops counting once timer is below
        // zero, so the hide runs only on the frame the timer crosses zero.
        timer = 2.0f;

        do
        {
            if (timer > 0.0f)
            {
                timer -= Time.deltaTime;

                if (timer < 0.0f)
                {
                    ScriptMain.SM.scriptUIPlay.gameobjectTutorial.SetActive(false);
                    ScriptMain.SM.scriptUIPlay.tutorial.object3Hit.SetActive(false);
                }
            }

            // Until the round ends, every active, living, ordinary enemy whose combo1 is oxo gets
            // a "3 hits" badge. Brawlers and bosses are excluded. twoHitsAttached makes sure each
            // enemy is badged at most once.
            for (int a = 0; a < ScriptMain.SM.enemyList.Count; a++)
            {
                if (ScriptMain.SM.enemyList[a].actor.activeSelf && !ScriptMain.SM.enemyList[a].script.isDead && !ScriptMain.SM.enemyList[a].script.isBrawler && !ScriptMain.SM.enemyList[a].script.isBoss && !ScriptMain.SM.enemyList[a].script.twoHitsAttached && ScriptMain.SM.enemyList[a].script.combo1 == EnumCombo.oxo)
                {
                    ScriptMain.SM.enemyList[a].script.twoHitsAttached = true;
                    twoHits = Instantiate(ScriptMain.SM.prefabTwoHits);
                    twoHits.transform.parent = ScriptMain.SM.enemyList[a].script.transformBox;

                    twoHits.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
                    twoHits.GetComponent<ScriptTwoHits>().text.text = "3 hits";
                }
            }

            yield return null;
        }
        while (!ScriptMain.SM.roundOver);
    }
}
