/*
 * Spins about local Z at speed degrees per second, even while time scale is zero.
 */
using UnityEngine;

public class ScriptFlareRotate : MonoBehaviour {
    public float speed;

    void Update() {
        transform.Rotate(Vector3.forward * Time.unscaledDeltaTime * speed, Space.Self);
    }
}
