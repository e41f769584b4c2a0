/*
 * Plays the horse's snort at a random interval of 5 to 10 seconds and puts the rein line on the
 * player sorting layer; SetColor tints every listed sprite renderer with one colour.
 */
using UnityEngine;

public class ScriptHorse : MonoBehaviour
{
    public Animator animator;
    public Transform transformBase;
    public Transform transformReign;
    public LineRenderer lineRenderer;
    public SpriteRenderer[] spriteRenderers;

    public GameObject eye;
    public GameObject horn;
    public GameObject particleFire;
    public GameObject particleMagic;

    float snortTimer;

    private void Awake()
    {
        // Float Random.Range can return either bound, so each wait lies within 5 to 10 seconds
        // inclusive.
        snortTimer = Random.Range(5f, 10f);
        lineRenderer.sortingLayerName = "player";
        lineRenderer.sortingOrder = 1;
    }

    // Update is called once per frame
    void Update()
    {
        snortTimer -= Time.deltaTime;
        if (snortTimer <= 0f)
        {
            snortTimer = Random.Range(5f, 10f);
            AudioManager.audioManager.Play("horse snort");
        }
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].color = color;
        }
    }
}
