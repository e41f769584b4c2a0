/*
 * Animates the main camera's orthographic size. Zoom stores start and end sizes, scaled for
 * fullscreen, and sets time to 1. LateUpdate then runs time down at ten units per second and lerps
 * the size from start to end, which takes about a tenth of a second. A positive duration makes
 * Update, once it runs out, zoom back from the current size to the base size of 3.6.
 */
using UnityEngine;
using UnityEngine.UI;

// Script that handles the in-game camera
public class ScriptCamera : MonoBehaviour
{
    public float time;
    public float start;
    public float end;
    public float duration;
    public bool isZooming;
    public bool zoomTriggered;

    // Camera
    private Camera MainCamera;

    private void Awake()
    {
        MainCamera = Camera.main;
    }

    void Update()
    {
        if (duration > 0)
        {
            duration -= Time.deltaTime;
            if (duration <= 0)
            {
                Zoom(MainCamera.orthographicSize, 3.6f, 0f);
            }
        }
    }

    void LateUpdate()
    {
        if (time > 0)
        {
            isZooming = true;
            zoomTriggered = false;
            // With time falling from 1 to 0, Lerp(end, start, time) gives start at the first frame
            // and end once time reaches 0.
            time -= Time.deltaTime * 10;
            if (time <= 0)
            {
                isZooming = false;
                time = 0;
            }

            MainCamera.orthographicSize = Mathf.Lerp(end, start, time);
        }
    }

    public void Zoom(float START, float END, float DURATION = 0)
    {
        PlayGlobal.playCameraSize = END;

        // Account for fullscreener
        float scale;

        if (Screen.fullScreen == true)
        {
            // Sizes are scaled by screenScale relative to 3.6; for example, screenScale 4.5 gives
            // 1.25, so an END of 3.6 becomes 4.5.
            scale = PlayGlobal.screenScale / 3.6f;
        }
        else
        {
            scale = 1;
        }

        START *= scale;
        END *= scale;

        // playCameraSize has already taken the unscaled END even when no zoom is needed.
        if (END == MainCamera.orthographicSize)
        {
            return;
        }

        time = 1;
        start = START;
        end = END;
        duration = DURATION;
        zoomTriggered = true;
    }
}
