/*
 * Keeps the warlord five units left of the camera's x and, while the text panel is closed, spawns
 * a new weapon on a level-specific delay and switches to a random sprite every 1 to 5 seconds.
 */
using UnityEngine;

public class ScriptWarlord : MonoBehaviour
{
    public int life;

    public Animator animator;
    public GameObject weapon;
    public SpriteRenderer spriteRenderer;
    public Transform transformMain;
    public Transform transformBlood;
    public Sprite[] sprite;

    private float spriteChange;

    /// <summary>
    /// The first throw comes after one second; later delays come from the level's
    /// warlordThrowDelay.
    /// </summary>
    float attackTimer = 1f;

    private Camera MainCamera;
    private void Awake()
    {
        MainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameControl.control.textPanel.active)
        {
            attackTimer -= Time.deltaTime;
            if (attackTimer < 0f)
            {
                Instantiate(weapon);
                // Uses the same fifty-per-group lookup, so level 57 reads group 1, entry 7.
                attackTimer = GameControl.control.levelDataGroup[ScriptMain.SM.level / 50].levelData[ScriptMain.SM.level % 50].modStats.warlordThrowDelay;
                AudioManager.audioManager.Play("circular saw");
            }

            spriteChange -= Time.deltaTime;
            if (spriteChange < 0f)
            {
                spriteChange = Random.Range(1f, 5f);
                spriteRenderer.sprite = sprite[Random.Range(0, sprite.Length)];
            }
        }
    }

    void LateUpdate()
    {
        // Only x follows the camera; y is kept as it is.
        transform.position = new Vector3(MainCamera.transform.position.x - 5, transform.position.y, 0);
    }
}
