/*
 * Spawns a smoke impact on the ground under the foot when its trigger is entered, limited to once
 * per 0.25 seconds by a cooldown that Update counts down.
 */
using UnityEngine;

public class ScriptHorseFoot : MonoBehaviour
{
    float timer;

    void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (timer <= 0f)
        {
            timer = 0.25f;
            EnumImpactName effectName = ScriptMain.SM.FindSmokeImpact();
            ScriptMain.SM.CreateImpact(effectName, EnumImpactAction.WorldPosition, null, 360f, new Vector2(transform.position.x, PlayGlobal.groundY), false, EnumColorScheme.None, new Color(), new Vector2(-1, 1));
        }
    }
}
