/*
 * Rocks the object about its Z axis by sin(time × frequency) × amplitude degrees.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptWaitCloser : MonoBehaviour
{
    public float frequency;
    public float amplitude;



    void Update()
    {
        transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(Time.time * frequency) * amplitude);
    }
}
