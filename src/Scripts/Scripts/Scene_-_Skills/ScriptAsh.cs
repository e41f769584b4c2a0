/*
 * Animates one falling ash flake. Each frame it sinks at a speed equal to its random scale, drifts
 * sideways by Perlin noise and tilts with that drift. It fades in and out over a five-second life,
 * after which it respawns at a random local position and starts again.
 */
using UnityEngine;

public class ScriptAsh : MonoBehaviour
{
    public float life;

    float noiseX;
    float scale;

    SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        noiseX = Random.Range(0, 10000);

        scale = Random.Range(0.25f, 0.75f);
        transform.localScale = new Vector3(scale, scale, 0);
    }

    // Update is called once per frame
    void Update()
    {
        float speedX = Time.deltaTime * (Mathf.PerlinNoise(noiseX, 0) - 0.5f) * 5;

        transform.Translate(Vector3.down * Time.deltaTime * scale, Space.World);
        transform.Translate(Vector3.right * speedX, Space.World);

        noiseX += Time.deltaTime / 5;

        transform.localEulerAngles = new Vector3(0, 0, speedX * 1000 * 2);

        life -= Time.deltaTime;
        if (life < 0)
        {
            life = 0;
        }
        // Alpha rises from 0 to 1 while life falls from 5 to 4.5, and falls from 1 to 0 while life
        // falls from 0.5 to 0, e.g. life 4.75 gives alpha 0.5.
        if (life > 5 - 0.5f)
        {
            spriteRenderer.color = new Color(0, 0, 0, Mathf.Lerp(1, 0, (life - (5 - 0.5f)) / 0.5f));
        }
        else if (life < 0.5f)
        {
            spriteRenderer.color = new Color(0, 0, 0, Mathf.Lerp(0, 1, (life) / 0.5f));
        }
        else
        {
            spriteRenderer.color = new Color(0, 0, 0, 1);
        }

        // Ash life
        if (life <= 0)
        {
            life = 5;

            transform.localPosition = new Vector3(Random.Range(-6.4f, 6.4f), Random.Range(20f, 0f), 0);
        }
    }
}
