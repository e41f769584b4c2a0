/*
 * Follows the main camera once enabled. Each frame, while ScriptMain's special is the earthquake,
 * it turns 180 degrees about y if the player's rotate target is above 90, and otherwise keeps its
 * last rotation. Kill returns it to the gods container and deactivates it.
 */
using UnityEngine;

public class ScriptGodEarthquake : MonoBehaviour
{
    
    void OnEnable()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        transform.parent = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (ScriptMain.SM.specialType == EnumSpecialType.SpecialEarthquake)
        {
            if (ScriptMain.SM.player.transformRotateTarget > 90f)
            {
                transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
        }
    }

    public void Kill()
    {
        transform.SetParent(GameControl.control.transformGods);
        gameObject.SetActive(false);
    }
}
