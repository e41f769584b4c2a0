using UnityEngine;

public class ScriptSkullCrush : MonoBehaviour
{
    public ParticleSystem pSystem;
    public SpriteRenderer[] spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // Under the China API, particles start dark green (0, 90/255, 0) instead of the prefab's
        // colour.
        if (GameControl.control.specialApi == EnumSpecialApi.China)
        {
            ParticleSystem.MainModule mainModule = pSystem.main;
            mainModule.startColor = new Color(0f, 90f / 255f, 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Drifts right 0.5 and down 0.2 units per second.
        transform.Translate(Vector3.right * Time.deltaTime / 2f);
        transform.Translate(Vector3.down * Time.deltaTime / 5f);
    }

    public void Kill()
    {
        gameObject.SetActive(false);
    }
}
