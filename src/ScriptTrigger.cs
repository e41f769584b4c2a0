/*
 * Draws up to four combo boxes for an enemy from its comboString. The first box is blue when the
 * zone passed in is Left and red otherwise. An "o" entry draws a Stay box and keeps the color for
 * the next box, while any other entry draws a Swap box and flips it. Each box has a lit copy,
 * shown through Lit only when the enemy is outside the Left zone and is not BallOfDeath. Brawlers
 * skip the boxes, and MysteryCombo enemies show one image box with the rest hidden.
 */
using UnityEngine;

public class ScriptTrigger : MonoBehaviour
{
    public ScriptEnemy scriptEnemy;
    public SpriteRenderer triggerRenderer;

    public SpriteRenderer[] spriteRendererCombo;
    public SpriteRenderer[] lit_spriteRendererCombo;

    public void UpdateCombo(EnumZone zone)
    {
        // Brawlers skip the boxes, but the MysteryCombo check below still runs for them.
        if (!scriptEnemy.isBrawler) {

            // Assumes both renderer arrays hold at least four entries. Combo entries past the
            // fourth are never drawn.
            for (int i = 0; i < 4; i++) {
                if (i < scriptEnemy.comboString.Count) {
                    if (i == 0) {
                        if (zone == EnumZone.Left) {
                            if (scriptEnemy.comboString[i] == "o") {
                                spriteRendererCombo[i].sprite = ScriptMain.SM.blueStay;
                                Lit(i, ScriptMain.SM.blueStay);
                            } else {
                                spriteRendererCombo[i].sprite = ScriptMain.SM.blueSwap;
                                Lit(i, ScriptMain.SM.blueSwap);
                            }
                        } else {
                            if (scriptEnemy.comboString[i] == "o") {
                                spriteRendererCombo[i].sprite = ScriptMain.SM.redStay;
                                Lit(i, ScriptMain.SM.redStay);
                            } else {
                                spriteRendererCombo[i].sprite = ScriptMain.SM.redSwap;
                                Lit(i, ScriptMain.SM.redSwap);
                            }
                        }
                    } else {
                        // Box i takes its color from box i-1. Zone Left with entries "o", then a
                        // non-"o", then "o" gives blueStay, blueSwap, redStay, and the fourth slot
                        // is cleared.
                        if (scriptEnemy.comboString[i - 1] == "o") {
                            if (spriteRendererCombo[i - 1].sprite == ScriptMain.SM.redStay) {
                                if (scriptEnemy.comboString[i] == "o") {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.redStay;
                                    Lit(i, ScriptMain.SM.redStay);
                                } else {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.redSwap;
                                    Lit(i, ScriptMain.SM.redSwap);
                                }
                            } else {
                                if (scriptEnemy.comboString[i] == "o") {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.blueStay;
                                    Lit(i, ScriptMain.SM.blueStay);
                                } else {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.blueSwap;
                                    Lit(i, ScriptMain.SM.blueSwap);
                                }
                            }
                        } else {
                            if (spriteRendererCombo[i - 1].sprite == ScriptMain.SM.redSwap) {
                                if (scriptEnemy.comboString[i] == "o") {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.blueStay;
                                    Lit(i, ScriptMain.SM.blueStay);
                                } else {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.blueSwap;
                                    Lit(i, ScriptMain.SM.blueSwap);
                                }
                            } else {
                                if (scriptEnemy.comboString[i] == "o") {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.redStay;
                                    Lit(i, ScriptMain.SM.redStay);
                                } else {
                                    spriteRendererCombo[i].sprite = ScriptMain.SM.redSwap;
                                    Lit(i, ScriptMain.SM.redSwap);
                                }
                            }
                        }
                    }
                } else {
                    // Slots past the combo length are emptied, so a shorter combo leaves no stale
                    // boxes. Two entries clear slots 2 and 3.
                    spriteRendererCombo[i].sprite = null;
                    lit_spriteRendererCombo[i].sprite = null;
                }
            }
        }

        // Overrides the boxes just drawn. Slot 0 shows the boxImage from the specialEnemy table,
        // indexed by the enum value, and every other box and lit copy is disabled.
        if (scriptEnemy.specialEnemy == EnumSpecialEnemy.MysteryCombo) {

            spriteRendererCombo[0].sprite = ScriptMain.SM.scriptPlayStats.specialEnemy[(int)scriptEnemy.specialEnemy].boxImage;
            spriteRendererCombo[1].enabled = false;
            spriteRendererCombo[2].enabled = false;
            spriteRendererCombo[3].enabled = false;

            lit_spriteRendererCombo[0].enabled = false;
            lit_spriteRendererCombo[1].enabled = false;
            lit_spriteRendererCombo[2].enabled = false;
            lit_spriteRendererCombo[3].enabled = false;
        }
    }

    /// <summary>
    /// Checks scriptEnemy.zone rather than the zone passed to UpdateCombo, so the lit copies can
    /// differ from the color choice.
    /// </summary>
    void Lit(int index, Sprite sprite)
    {
        if (scriptEnemy.zone != EnumZone.Left && scriptEnemy.specialEnemy != EnumSpecialEnemy.BallOfDeath) {
            lit_spriteRendererCombo[index].enabled = true;
            lit_spriteRendererCombo[index].sprite = sprite;
        } else {
            lit_spriteRendererCombo[index].enabled = false;
        }
    }
}
