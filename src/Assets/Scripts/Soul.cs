/*
 * Rises at two units per second with a random ghost sprite from the grave script, tracks follow's
 * x until follow goes inactive, and destroys itself above y 7.
 */
using UnityEngine;

using static ScriptMain;

public class ScriptSoul : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Transform follow;

    bool stopFollowing;

    void Start()
    {
        spriteRenderer.sprite = SM.scriptGrave.ghost[Random.Range(0, SM.scriptGrave.ghost.Length)];
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 2f);
        // stopFollowing is never cleared, so the soul keeps its last x even if the target returns.
        if (!follow.gameObject.activeInHierarchy)
        {
            stopFollowing = true;
        }

        if (!stopFollowing)
        {
            transform.position = new Vector3(follow.position.x, transform.position.y, 0);
        }

        if (transform.position.y > 7f)
        {
            Destroy(gameObject);
        }
    }
}
