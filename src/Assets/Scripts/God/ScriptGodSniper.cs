/*
 * Places the sniper on the side of the camera chosen by the player's rotate target, four units off
 * and 1.72 below, mirrored to match, then parents it to the camera; the flare spins constantly.
 */
using UnityEngine;

public class ScriptGodSniper : MonoBehaviour
{
    public Transform flare;

    void OnEnable()
    {
        // Above 90 gives camera x + 4 with a 180-degree Y turn, otherwise x − 4 unrotated; e.g.
        // camera at 10 gives 14 or 6.
        if (ScriptMain.SM.player.transformRotateTarget > 90f)
        {
            transform.position = new Vector3(Camera.main.transform.position.x + 4f, -1.72f, 0);
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            transform.position = new Vector3(Camera.main.transform.position.x - 4f, -1.72f, 0);
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (sniper)");
    }

    // Update is called once per frame
    void Update()
    {
        flare.Rotate(-Vector3.forward * Time.deltaTime * 100f);
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
