/*
 * Places the windmill effect at the camera's x as a camera child, plays its sound and clears its
 * trails; trailRenderers must hold at least three entries, since indices 0 to 2 are cleared
 * directly.
 */
using UnityEngine;

public class ScriptGodWindmill : MonoBehaviour
{
    public TrailRenderer[] trailRenderers;

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.parent = Camera.main.transform;

        AudioManager.audioManager.Play("god (windmill)");
        trailRenderers[0].Clear();
        trailRenderers[1].Clear();
        trailRenderers[2].Clear();
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
