/*
 * Scrolls a cloud left at speed world units per second. Once it drifts 12.5 units left of the main
 * camera, it wraps to 12.5 units right of it, and re-enabling restores its initial local position.
 */
using UnityEngine;

public class ScriptCloud : MonoBehaviour
{
    public float speed;
    
    Vector3 startingPosition;

    void Awake()
    {
        startingPosition = transform.localPosition;
    }

    void OnEnable()
    {
        transform.localPosition = startingPosition;
    }

    void Update ()
    {
        transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);

        if (transform.position.x < Camera.main.transform.position.x - 12.5f)
        {
            transform.position = new Vector3(Camera.main.transform.position.x + 12.5f, transform.position.y, transform.position.z);
        }
    }
}
