/*
 * Squashes an object away once dying is set, then deactivates it. OnEnable resets the timer,
 * flame, renderer and scale, so a reused object starts fresh.
 */
using UnityEngine;

public class ScriptTap : MonoBehaviour
{
    float timer;

    public bool dying;

    public GameObject flame;
    public SpriteRenderer spriteRenderer;

    void OnEnable()
    {
        timer = 1f;
        dying = false;
        flame.SetActive(false);
        spriteRenderer.enabled = true;
        transform.localScale = Vector3.one;
    }

    void Update()
    {
        if (dying) {
            // The timer falls by ten per second, so the squash lasts about 0.1s. At timer 0.5 the
            // scale is (1.5, 0.5).
            timer -= Time.deltaTime * 10f;
            if (timer < 0f) {
                timer = 0f;
                gameObject.SetActive(false);
            }
            transform.localScale = new Vector3(
                Mathf.Lerp(2f, 1f, timer),
                Mathf.Lerp(0f, 1f, timer),
                1f
            );
        }
    }
}
