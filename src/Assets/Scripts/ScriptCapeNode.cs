/*
 * Moves one cape node once ScriptCape activates it. Starting at the cape's position, it travels at
 * 10 units per second: straight down normally, or, in the beam battle special, along an angle
 * pointing away from the player. Its life starts at 1000 and falls with elapsed time, and
 * ScriptCape uses it to order the line. Leaving the play area deactivates the node, returning it
 * to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptCapeNode : MonoBehaviour
{
    public float life;
    public Transform cape;

    private float angle;
    private Vector3 direction;
    private Camera MainCamera;

    private void Awake()
    {
        MainCamera = Camera.main;
    }

    private void OnEnable()
    {
        transform.position = cape.position;
        life = 1000;

        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle)
        {
            // The angle from vertical runs from 75 to 125 degrees, varied by Perlin noise of time.
            // Sin gives x and Cos gives y, so 90 points right. A node left of the player gets the
            // negated angle and points left.
            angle = 75 + Mathf.PerlinNoise(Time.time * 50.0f, 0.0f) * 50;
            if (transform.position.x < ScriptMain.SM.player.actor.transform.position.x)
            {
                angle = -angle;
            }

            direction = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0);
        }
    }

    void Update()
    {
        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialBeamBattle)
        {
            direction = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0);
            transform.Translate(direction * Time.deltaTime * 10);
        }
        else
        {
            transform.Translate(Vector3.down * Time.deltaTime * 10);
        }

        life -= Time.deltaTime;

        // The node is deactivated once y leaves -2.4 to 3.6, or x is more than cameraWidth plus 1
        // from the camera centre.
        if (transform.position.y < -2.4f || transform.position.y > 3.6f || transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f || transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f)
        {
            gameObject.SetActive(false);
        }
    }
}
