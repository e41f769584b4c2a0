/*
 * Drives a glowing diamond marker in one of two modes, chosen from ScriptMain's level. On levels 3
 * to 5 it shows an input prompt for its colour on the current platform, scaled to 0.75 for
 * keyboard and mouse. The red one shows the right mouse part or the PS4 O, Switch A or Xbox B
 * sprite. The other shows the left mouse part or spritePS4S, Switch Y or Xbox X. On other levels
 * it shows a plain red or blue glow whose scale flickers.
 */
using UnityEngine;

public class ScriptDiamondGlow : MonoBehaviour
{
    public bool red;

    private float timer;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (ScriptMain.SM.level == 3 || ScriptMain.SM.level == 4 || ScriptMain.SM.level == 5)
        {
            if (GameControl.control.inputInControl == EnumPlatform.KBM)
            {
                transform.localScale = new Vector3(0.75f, 0.75f, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            // Picks a new random scale between 0.9 and 1.1 at most 60 times a second. The timer is
            // advanced by 1/60 instead of being reset. When frames run longer than that, it stays
            // negative and the scale changes on every frame.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer += 1 / 60f;
                float random = Random.Range(0.9f, 1.1f);
                transform.localScale = new Vector3(random, random, 1);
            }
        }

        if (ScriptMain.SM.level == 3 || ScriptMain.SM.level == 4 || ScriptMain.SM.level == 5)
        {
            if (red == true)
            {
                if (GameControl.control.inputInControl == EnumPlatform.KBM)
                {
                    spriteRenderer.sprite = GameControl.control.spriteMousePartRight;
                }
                else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                {
                    spriteRenderer.sprite = GameControl.control.spritePS4O;
                }
                else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                {
                    spriteRenderer.sprite = GameControl.control.spriteSwitchA;
                }
                else
                {
                    spriteRenderer.sprite = GameControl.control.spriteXboxB;
                }
            }
            else
            {
                if (GameControl.control.inputInControl == EnumPlatform.KBM)
                {
                    spriteRenderer.sprite = GameControl.control.spriteMousePartLeft;
                }
                else if (GameControl.control.inputInControl == EnumPlatform.PS4)
                {
                    spriteRenderer.sprite = GameControl.control.spritePS4S;
                }
                else if (GameControl.control.inputInControl == EnumPlatform.Switch)
                {
                    spriteRenderer.sprite = GameControl.control.spriteSwitchY;
                }
                else
                {
                    spriteRenderer.sprite = GameControl.control.spriteXboxX;
                }
            }
        }
        else
        {
            if (red == true)
            {
                spriteRenderer.sprite = GameControl.control.spriteGlowRed;
            }
            else
            {
                spriteRenderer.sprite = GameControl.control.spriteGlowBlue;
            }
        }
    }
}
