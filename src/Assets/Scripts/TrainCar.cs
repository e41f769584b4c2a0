/*
 * Wraps an object around the camera while PlayGlobal.trainWrap is set: once it is 14.5 units past
 * the camera in the travel direction it jumps 24 units back ahead. The GameObject name picks the
 * extra behaviour, with Bull getting random spacing and Jet or Car playing a pass sound on each
 * wrap.
 */
using UnityEngine;

public class ScriptTrainCar : MonoBehaviour
{
    private Camera MainCamera;
    private void Awake()
    {
        MainCamera = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.name == "Bull")
        {
            // Only Bull gets a random start offset of up to 5 units either way.
            transform.position += new Vector3(Random.Range(-5f, 5f), 0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayGlobal.trainWrap)
        {
            if (PlayGlobal.trainRightToLeft)
            {
                if (transform.position.x < MainCamera.transform.position.x - 14.5f)
                {
                    // E.g. camera at 0: an object at -14.6 moves to 9.4, on the far side of the
                    // camera.
                    transform.position += new Vector3(24f, 0, 0);

                    if (gameObject.name == "Bull")
                    {
                        // Bull's extra offset has the same sign as the jump, pushing it up to 10
                        // units farther ahead; the left-to-right branch mirrors this with -10 to
                        // 0.
                        transform.position += new Vector3(Random.Range(0f, 10f), 0, 0);
                    }
                    else if (gameObject.name == "Jet")
                    {
                        AudioManager.audioManager.Play("robot (pass)");
                    }
                    else if (gameObject.name == "Car")
                    {
                        AudioManager.audioManager.Play("train (clack)");
                    }
                }
            }
            else
            {
                if (transform.position.x > MainCamera.transform.position.x + 14.5f)
                {
                    transform.position += new Vector3(-24f, 0, 0);
                    if (gameObject.name == "Bull")
                    {
                        transform.position += new Vector3(Random.Range(-10f, 0f), 0, 0);
                    }
                    else if (gameObject.name == "Jet")
                    {
                        AudioManager.audioManager.Play("robot (pass)");
                    }
                    else if (gameObject.name == "Car")
                    {
                        AudioManager.audioManager.Play("train (clack)");
                    }
                }
            }
        }
    }
}
