/*
 * Fades a text label and an image from fully opaque to transparent over five seconds, then
 * deactivates its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptLocked : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image image;

    float timer = 1;

    void Update()
    {
        timer -= Time.deltaTime / 5;
        text.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, timer));
        image.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, timer));

        if (timer < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
