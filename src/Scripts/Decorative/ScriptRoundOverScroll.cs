/*
 * Scrolls a RawImage texture sideways by offsetting its UV rect by speed times the scaled game
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptRoundOverScroll : MonoBehaviour
{
    public float speed;
    private RawImage image;

    private void Awake()
    {
        image = GetComponent<RawImage>();
    }
    private void Update()
    {
        image.uvRect = new Rect(new Vector2(Time.time * speed, 0), new Vector2(1, 1));
    }
}
