/*
 * Picks a random grave and ghost sprite on each enable; PlayGrave and PlayGhost play their sounds
 * when called.
 */
using UnityEngine;

public class ScriptGrave : MonoBehaviour
{
    public Sprite[] grave;
    public Sprite[] ghost;

    public SpriteRenderer renderGrave;
    public SpriteRenderer renderGhost;

    void OnEnable()
    {
        // Integer Random.Range excludes the upper bound, so indices stay inside the array.
        renderGrave.sprite = grave[Random.Range(0, grave.Length)];
        renderGhost.sprite = ghost[Random.Range(0, ghost.Length)];
    }

    public void PlayGrave()
    {
        AudioManager.audioManager.Play("grave");
    }

    public void PlayGhost()
    {
        AudioManager.audioManager.Play("ghost");
    }
}
