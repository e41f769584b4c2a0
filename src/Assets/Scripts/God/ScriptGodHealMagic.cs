/*
 * Spins the object about z at 100 degrees per second of scaled time, in the negative direction
 * when right is true and positive otherwise.
 */
using UnityEngine;

public class ScriptHealMagicRotate : MonoBehaviour
{
    public bool right;

    // Update is called once per frame
    void Update()
    {
        if (right)
        {
            transform.Rotate(-Vector3.forward * Time.deltaTime * 100f);
        }
        else
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 100f);
        }
    }
}
