/*
 * Draws a bow string as a three-point line through the top, middle and bottom anchors,
 * repositioned in LateUpdate after they have moved, on the player sorting layer, and hidden during
 * the Ghost round modifier.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptBowString : MonoBehaviour
{
    public LineRenderer stringRenderer;
    public Transform stringTop;
    public Transform stringMiddle;
    public Transform stringBottom;

    void Awake()
    {
        //Set string to player's layer
        stringRenderer.sortingLayerName = "player";
        stringRenderer.sortingOrder = 2;
    }

    void Update()
    {
        if (ScriptMain.SM.roundMod == EnumRoundMod.Ghost)
        {
            stringRenderer.enabled = false;
        }
    }

    void LateUpdate()
    {
        stringRenderer.SetPosition(0, stringTop.transform.position);
        stringRenderer.SetPosition(1, stringMiddle.transform.position);
        stringRenderer.SetPosition(2, stringBottom.transform.position);
    }
}
