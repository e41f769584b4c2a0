/*
 * Fades four text lines in one after another, then reopens the doors and loads the title scene. A
 * single coroutine started from Start runs the whole sequence. Each line's alpha is raised from
 * the shared timer until it reaches 1. A pause follows each line before the next begins. After the
 * fourth line, the doors on GameControl are shown and set up, and "title" is loaded
 * asynchronously.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ScriptMainNotAStory : MonoBehaviour
{
    public TextMeshProUGUI text1;
    public TextMeshProUGUI text2;
    public TextMeshProUGUI text3;
    public TextMeshProUGUI text4;

    private float timer;

    void Start()
    {
        StartCoroutine("Play");
    }

    /// <summary>
    /// Alpha grows by deltaTime * 2, so each line is fully opaque after about 0.5 seconds. The
    /// yield comes before the alpha test, so the break happens on the frame after full opacity is
    /// set.
    /// </summary>
    private IEnumerator Play()
    {
        while (true)
        {
            timer += Time.deltaTime * 2;
            text1.color = new Color(1, 1, 1, timer);
            yield return null;
            if (text1.color.a >= 1)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1.5f);

        // The timer must be reset before each fade, or the next text would start at alpha 1 and
        // appear at once.
        timer = 0;

        while (true)
        {
            timer += Time.deltaTime * 2;
            text2.color = new Color(1, 1, 1, timer);
            yield return null;
            if (text2.color.a >= 1)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1.5f);

        timer = 0;

        while (true)
        {
            timer += Time.deltaTime * 2;
            text3.color = new Color(1, 1, 1, timer);
            yield return null;
            if (text3.color.a >= 1)
            {
                break;
            }
        }

        yield return new WaitForSeconds(1.5f);

        timer = 0;

        while (true)
        {
            timer += Time.deltaTime * 2;
            text4.color = new Color(1, 1, 1, timer);
            yield return null;
            if (text4.color.a >= 1)
            {
                break;
            }
        }

        yield return new WaitForSeconds(2f);

        // Each door's anchored x is placed at ±320 while its y is kept, and openDoorsTimer is set
        // to 1, before the scene load is started.
        GameControl.control.doorLeft.SetActive(true);
        GameControl.control.doorRight.SetActive(true);
        GameControl.control.rectDoorLeft.anchoredPosition = new Vector2(-320, GameControl.control.rectDoorLeft.anchoredPosition.y);
        GameControl.control.rectDoorRight.anchoredPosition = new Vector2(320, GameControl.control.rectDoorRight.anchoredPosition.y);
        GameControl.control.openDoorsTimer = 1;

        SceneManager.LoadSceneAsync("title");
    }
}
