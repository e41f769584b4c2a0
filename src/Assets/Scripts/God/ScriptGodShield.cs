/*
 * Shows the shield at the camera's x as a camera child with the light-up sound; each frame the
 * back layer spins steadily while the middle layer snaps to a random angle about 30 times a
 * second.
 */
using UnityEngine;

public class ScriptGodShield : MonoBehaviour
{
    public Transform shieldBack;
    public Transform shieldMiddle;

    float rotateShieldMiddle;

    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0f, 0);
        transform.SetParent(Camera.main.transform);

        AudioManager.audioManager.Play("god (light up)");
    }

    // Update is called once per frame
    void Update()
    {
        shieldBack.Rotate(Vector3.forward * Time.deltaTime * 25f);

        rotateShieldMiddle -= Time.deltaTime;
        if (rotateShieldMiddle < 0f)
        {
            // Adding the interval instead of resetting keeps the average at 30 per second despite
            // uneven frames; e.g. -0.01 becomes about 0.023.
            rotateShieldMiddle += 1f / 30f;
            shieldMiddle.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        }
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
