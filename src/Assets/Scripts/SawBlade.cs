/*
 * Runs a falling saw blade: it starts at a random x within one camera width of the camera and 4.25
 * to 8.5 units up, spins and drops at the level's blade speed, and respawns above once below -2.
 * Any trigger contact while the round is live and the player isn't dead kills the player, sprays
 * blood, shows a blood stain on the blade and makes the blade blink for five seconds. All of this
 * pauses while the text panel is open or the round is over.
 */
using UnityEngine;

public class ScriptSawBlade : MonoBehaviour
{
    public Transform blade;
    public SpriteRenderer bloodRenderer;

    /// <summary>
    /// Allows one sound per descent; it is re-armed when the blade respawns.
    /// </summary>
    bool playSound = true;

    bool flashing;
    bool showing;
    float flashTimer;
    float flashLife;

    private Camera MainCamera;
    private void Awake()
    {
        MainCamera = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The x range is camera x ± cameraWidth; e.g. camera at 10 with width 9 gives 1 to 19.
        transform.position = new Vector3(Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth, MainCamera.transform.position.x + PlayGlobal.cameraWidth), Random.Range(4.25f, 8.5f), 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameControl.control.textPanel.active && !ScriptMain.SM.roundOver)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 500f);
            // Level data is grouped fifty per group, so level 123 reads group 2, entry 23.
            transform.Translate(Vector3.down * Time.deltaTime * GameControl.control.levelDataGroup[ScriptMain.SM.level / 50].levelData[ScriptMain.SM.level % 50].modStats.sawBladeSpeed, Space.World);

            if (playSound)
            {
                // 4.2 is just below the lowest spawn height of 4.25, so every descent crosses it
                // once.
                if (transform.position.y < 4.2f)
                {
                    playSound = false;
                    AudioManager.audioManager.Play("circular saw");
                }
            }

            if (transform.position.y < -2)
            {
                playSound = true;
                transform.position = new Vector3(Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth, MainCamera.transform.position.x + PlayGlobal.cameraWidth), Random.Range(4.25f, 8.5f), 0);
            }

            if (flashing)
            {
                flashTimer -= Time.deltaTime;
                if (flashTimer < 0f)
                {
                    // Toggling every 0.1 seconds gives five full blinks a second.
                    flashTimer = 0.1f;
                    showing = !showing;
                    if (showing)
                    {
                        blade.gameObject.SetActive(false);
                    }
                    else
                    {
                        blade.gameObject.SetActive(true);
                    }
                }

                flashLife -= Time.deltaTime;
                if (flashLife < 0f)
                {
                    // After five seconds the blade is forced visible in case the last toggle hid
                    // it.
                    flashing = false;
                    blade.gameObject.SetActive(true);
                }
            }

            if (ScriptMain.SM.roundOver && ScriptMain.SM.roundWon)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!ScriptMain.SM.roundOver && ScriptMain.SM.player.action != EnumCharacterAction.Dead)
        {
            flashing = true;
            flashLife = 5f;

            // Random.Range(0, 2) yields 0 or 1, so PlayerDie gets the player's x plus or minus one
            // with equal odds.
            if (Random.Range(0, 2) == 0)
            {
                ScriptMain.SM.PlayerDie(ScriptMain.SM.player.actor.transform.position.x + 1f);
            }
            else
            {
                ScriptMain.SM.PlayerDie(ScriptMain.SM.player.actor.transform.position.x - 1f);
            }
            ScriptMain.SM.CreateBloodEmitter(ScriptMain.SM.player.transformBodyUpper, 0f, true, false, false);
            AudioManager.audioManager.Hit(EnumMartialArt.Axe, EnumMartialArt.GetHit);
            AudioManager.audioManager.Play("pain");

            if (GameControl.control.specialApi != EnumSpecialApi.China)
            {
                // The stain sits half a unit from the blade centre toward the player's upper body,
                // at a random spin.
                Vector3 toTarget = (ScriptMain.SM.player.transformBodyUpper.position - transform.position).normalized;
                bloodRenderer.transform.position = transform.position + toTarget * 0.5f;
                bloodRenderer.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
                bloodRenderer.enabled = true;
            }
        }
    }
}
