/*
 * Sets the pillar sprite's alpha every frame from game state. It is hidden when
 * PlayGlobal.GodIsActive(), during boss, revenge, a won round or two specials, opaque during the
 * pillar-hit special, and at a quarter during brawls, slow motion, camera zoom-in or knife
 * struggle. Otherwise it eases toward 0.25 while the player's span overlaps the pillar, and toward
 * 1 when clear.
 */
using UnityEngine;

public class ScriptPillarFade : MonoBehaviour
{
  private SpriteRenderer spriteFade;
  private BoxCollider2D boxCollider;
  private Camera MainCamera;

  private float targetA;
  private float left;
  private float right;
  private float boxSize;

  private void Awake()
  {
    spriteFade = GetComponent<SpriteRenderer>();
    boxCollider = GetComponent<BoxCollider2D>();

    // Each side reaches a full collider width from the center, so the tested span is twice the box
    // width.
    boxSize = boxCollider.size.x;
  }

  private void OnEnable()
  {
    // The three-argument Color constructor sets alpha to 1, so the pillar starts opaque.
    spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, 1f);
    MainCamera = Camera.main;
  }

  private void Update()
  {
    if (PlayGlobal.GodIsActive() || ScriptMain.SM.gameobjectBoss.activeSelf || ScriptMain.SM.gameobjectRevenge.activeSelf ||           
      (ScriptMain.SM.roundOver==true && ScriptMain.SM.roundWon==true)
      || ScriptMain.SM.specialType == EnumSpecialType.SpecialSpirit || ScriptMain.SM.specialType == EnumSpecialType.SpecialGlorySword)
    {
      spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 0f);
    }
    else if(ScriptMain.SM.specialType == EnumSpecialType.SpecialPillarHit)
    {
      spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 1f);
    }
    else if (ScriptMain.SM.brawl.active || ScriptMain.SM.routineSlowMotion.active || MainCamera.orthographicSize < PlayGlobal.screenScale
      || ScriptMain.SM.specialType == EnumSpecialType.SpecialKnifeStruggle)
    {      
      spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, 0.25f);
    }
    else
    {
      left = boxCollider.transform.position.x - boxSize;
      right = boxCollider.transform.position.x + boxSize;

      float r = ScriptMain.SM.player.actor.transform.position.x - 0.3f;
      float t = ScriptMain.SM.player.actor.transform.position.x + 0.3f;

      // Example: with the pillar from 4 to 6 and the player at 5.9, the span 5.6 to 6.2 contains
      // right, so alpha heads to 0.25.
      if (
         (left > r && left < t) ||
         (right < t && right > r) ||
         (t > left && t < right) ||
         (r < right && r > left))
      {
        targetA = 0.25f;
      }
      else
      {        
        targetA = 1f;
      }

      // Easing at ten per second closes about a sixth of the remaining gap per frame at 60 fps.
      spriteFade.color = new Color(spriteFade.color.r, spriteFade.color.g, spriteFade.color.b, Mathf.Lerp(spriteFade.color.a, targetA, Time.deltaTime * 10f));
    }
  }
}
