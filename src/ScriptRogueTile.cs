/*
 * A clickable map tile. On Awake it grabs its own RectTransform, Image and Button, and it forwards
 * clicks, passing itself, to the shared ScriptRogueMain.SRM instance. Each frame it eases a shadow
 * overlay's alpha toward targetFade. It also shows the glow object while glowTime counts down, or
 * while this tile's position equals the main script's player position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptRogueTile : MonoBehaviour
{
    public RectTransform rectTransform;

    public Image image;
    public Image imageDoorUp;
    public Image imageDoorDown;
    public Image imageDoorLeft;
    public Image imageDoorRight;
    public Image imageShadow;
    public Image imageLock;
    public Image imageHeal;
    public Image imageMod;
    public Image imageGlow;
    public Button button;

    public Vector2 position;

    public GameObject gameobjectGlow;
    public GameObject gameobjectSpecial;

    public TMPro.TextMeshProUGUI textComplete;
    public I2.Loc.Localize locTextComplete;

    public Animator animator;

    public float fade;
    public float targetFade;
    public float glowTime;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        image = GetComponent<Image>();

        button = GetComponent<Button>();
        button.onClick.AddListener(delegate { TileClicked(); });
    }

	// Update is called once per frame
	void Update ()
    {
        // Fade moves toward targetFade from either side at five units per second and is clamped so
        // it never overshoots, e.g. going from 0 to a target of 1 takes 0.2 seconds.
        if (fade < targetFade)
        {
            fade += Time.deltaTime * 5;
            if (fade > targetFade)
            {
                fade = targetFade;
            }

            imageShadow.color = new Color(0, 0, 0, fade);
        }

        if (fade > targetFade)
        {
            fade -= Time.deltaTime * 5;
            if (fade < targetFade)
            {
                fade = targetFade;
            }

            imageShadow.color = new Color(0, 0, 0, fade);
        }

        // The glow countdown takes priority; once it runs out, the glow stays on only for the tile
        // the player is on.
        if (glowTime > 0)
        {
            glowTime -= Time.deltaTime;
            gameobjectGlow.SetActive(true);
        }
        else if (ScriptRogueMain.SRM.playerPosition == position)
        {
            gameobjectGlow.SetActive(true);
        }
        else
        {
            gameobjectGlow.SetActive(false);
        }
	}

    void TileClicked()
    {
        ScriptRogueMain.SRM.TileClicked(this);
    }
}
