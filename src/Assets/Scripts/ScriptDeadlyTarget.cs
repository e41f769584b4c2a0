/*
 * Removes itself when its linked enemy dies or stops being a deadly target. When killCounter is
 * set, it also animates a kill token into the counter in ordered stages: it flies to
 * targetPosition at 10 units per second, waits one second, then flies to 2.75 above the camera at
 * 20 units per second. There it counts a kill, refreshes the counter and destroys itself. All
 * motion uses unscaled time.
 */
using UnityEngine;

public class ScriptDeadlyTarget : MonoBehaviour
{
    public bool killCounter;
    public Vector3 targetPosition;
    public ScriptEnemy scriptEnemy;
    public SpriteRenderer spriteRenderer;
    public Sprite spriteTarget;
    public Sprite spriteSkull;

    private int stage;
    private float counter = 1f;
    private Camera MainCamera;

    private void Awake()
    {
        MainCamera = Camera.main;
    }

    void Update()
    {
        if (killCounter == true)
        {
            if (stage == 0)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.unscaledDeltaTime * 10);
                if (transform.position == targetPosition)
                {
                    stage = 1;
                }
            }
            else if (stage == 1)
            {
                counter -= Time.unscaledDeltaTime;

                if (counter < 0)
                {
                    stage = 2;
                    transform.rotation = Quaternion.identity;
                }
            }
            else if (stage == 2)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(MainCamera.transform.position.x, MainCamera.transform.position.y + 2.75f, 0), Time.unscaledDeltaTime * 20);
                if (transform.position == new Vector3(MainCamera.transform.position.x, MainCamera.transform.position.y + 2.75f, 0))
                {
                    ScriptMain.SM.enemiesKilled++;
                    // Remaining kills are the current level's specialKills minus kills so far.
                    // Levels are grouped 50 to a levelDataGroup, so level 123 reads group 2, entry
                    // 23.
                    ScriptMain.SM.scriptUIPlay.UpdateKillCounter(GameControl.control.levelDataGroup[ScriptMain.SM.level / 50].levelData[ScriptMain.SM.level % 50].modStats.specialKills - ScriptMain.SM.enemiesKilled, false);
                    Destroy(gameObject);
                }
            }

            // Spins about the y axis during the first two stages; the rotation is reset to
            // identity when stage 2 begins.
            if (stage < 2)
            {
                transform.Rotate(Vector3.up * Time.unscaledDeltaTime * 700);
            }
        }

        // A null scriptEnemy skips this check, and only the kill-counter animation ends the
        // object.
        if (scriptEnemy != null)
        {
            if (scriptEnemy.isDead == true || scriptEnemy.isDeadlyTarget == false)
            {
                Destroy(gameObject);
            }
        }
    }
}
