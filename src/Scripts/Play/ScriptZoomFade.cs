/*
 * Sets the alpha of this object's fade sprite every frame from game state: hidden in modes such as
 * god, brawl, boss, revenge, a won round, a zoomed-in camera or a falling parent prop. Otherwise
 * it is fully shown, and partly shown during slow motion or a knife struggle. The parent's
 * ScriptProp may be absent, which the checks allow for.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScriptZoomFade : MonoBehaviour
{
    private SpriteRenderer spriteFade;
    private ScriptProp scriptProp;
    
    // REFERENCES
    private Camera MainCamera;

    private void Awake()
    {
        // GET REFERENCES
        spriteFade = GetComponent<SpriteRenderer>();
        scriptProp = transform.parent.GetComponent<ScriptProp>();
    }

    private void OnEnable()
    {
        // GET CAMERA
        MainCamera = Camera.main;
    }

    // EVERY FRAME
    private void Update()
    {
        // FADE RENDERER
        if (PlayGlobal.GodIsActive() || ScriptMain.SM.brawl.active || ScriptMain.SM.gameobjectBoss.activeSelf || ScriptMain.SM.gameobjectRevenge.activeSelf || (ScriptMain.SM.roundOver == true && ScriptMain.SM.roundWon == true) || MainCamera.orthographicSize < PlayGlobal.screenScale || ScriptMain.SM.specialType == EnumSpecialType.SpecialSpirit || ScriptMain.SM.specialType == EnumSpecialType.SpecialGlorySword || (scriptProp != null && scriptProp.stage == EnumPropStage.Falling))
        {
            spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 0.0f);
        }
        else if (ScriptMain.SM.specialType == EnumSpecialType.SpecialPillarHit)
        {
            spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 1f);
        }
        else if (ScriptMain.SM.routineSlowMotion.active == true || ScriptMain.SM.specialType == EnumSpecialType.SpecialKnifeStruggle)
        {
            spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 0.25f);
        }
        else
        {
            spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 1.0f);
        }
    }
}
