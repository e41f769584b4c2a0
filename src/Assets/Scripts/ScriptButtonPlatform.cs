/*
 * Swaps a prompt icon every frame to the sprite for the current input platform. It draws on a UI
 * Image or, when no Image is assigned, on a SpriteRenderer. A platform whose sprite is left null
 * hides the icon instead of showing a stale one. In the UI path, console sprites are scaled by
 * scaleConsole and can be moved to a fixed anchored position. The highlight follows keyboard and
 * mouse. An optional object is shown for every platform except keyboard and mouse.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptButtonPlatform : MonoBehaviour
{
    public GameObject optionalObject;
    public Image image;
    public Image imageHighlight;
    public SpriteRenderer spriteRenderer;
    public Sprite spritePC;
    public Sprite spriteXbox;
    public Sprite spritePS4;
    public Sprite spriteSwitch;

    /// <summary>
    /// Uniform scale applied to the Image only when a console sprite is shown; 1 keeps the native
    /// size.
    /// </summary>
    public float scaleConsole = 1;
    /// <summary>
    /// When set, console sprites are moved to position as an anchored position; the
    /// keyboard-and-mouse branch does not move the image.
    /// </summary>
    public bool customPosition;
    public Vector2 position = Vector2.zero;
    /// <summary>
    /// Cached in Awake only when image is assigned then, and customPosition depends on it.
    /// </summary>
    private RectTransform rectImage;

    private void Awake()
    {
        if (image != null)
            rectImage = image.GetComponent<RectTransform>();
    }

    void Update()
    {
        // The UI path has no change check, so sprite, native size and scale are rewritten on every
        // frame.
        if (image != null)
        {
            if (GameControl.control.inputInControl == EnumPlatform.KBM)
            {
                if (spritePC != null)
                {
                    image.enabled = true;
                    image.sprite = spritePC;
                    image.SetNativeSize();
                }
                else
                {
                    image.enabled = false;
                }
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                if (spritePS4 != null)
                {
                    image.enabled = true;
                    image.sprite = spritePS4;
                    image.SetNativeSize();
                    image.transform.localScale = new Vector3(scaleConsole, scaleConsole, scaleConsole);
                    if (customPosition)
                        rectImage.anchoredPosition = position;
                }
                else
                {
                    image.enabled = false;
                }
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                if (spriteSwitch != null)
                {
                    image.enabled = true;
                    image.sprite = spriteSwitch;
                    image.SetNativeSize();
                    image.transform.localScale = new Vector3(scaleConsole, scaleConsole, scaleConsole);
                    if (customPosition)
                        rectImage.anchoredPosition = position;
                }
                else
                {
                    image.enabled = false;
                }
            }
            else
            {
                // Every platform other than KBM, PS4 and Switch lands here, so Xbox1 and any other
                // value use spriteXbox.
                if (spriteXbox != null)
                {
                    image.enabled = true;
                    image.sprite = spriteXbox;
                    image.SetNativeSize();
                    image.transform.localScale = new Vector3(scaleConsole, scaleConsole, scaleConsole);
                    if (customPosition)
                        rectImage.anchoredPosition = position;
                }
                else
                {
                    image.enabled = false;
                }
            }

            // The highlight is enabled only for keyboard and mouse and hidden on every console.
            if (imageHighlight != null)
            {
                if (GameControl.control.inputInControl == EnumPlatform.KBM)
                {
                    imageHighlight.enabled = true;
                }
                else
                {
                    imageHighlight.enabled = false;
                }
            }
        }
        else
        {
            // The SpriteRenderer path is taken whenever image is null, so spriteRenderer must be
            // assigned then. Only the four listed platforms change it; any other value leaves the
            // renderer as it was.
            if (GameControl.control.inputInControl == EnumPlatform.KBM)
            {
                if (spritePC != null)
                {
                    spriteRenderer.enabled = true;
                    spriteRenderer.sprite = spritePC;
                }
                else
                {
                    spriteRenderer.enabled = false;
                }
            }

            if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
            {
                if (spriteXbox != null)
                {
                    spriteRenderer.enabled = true;
                    spriteRenderer.sprite = spriteXbox;
                }
                else
                {
                    spriteRenderer.enabled = false;
                }
            }

            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                if (spritePS4 != null)
                {
                    spriteRenderer.enabled = true;
                    spriteRenderer.sprite = spritePS4;
                }
                else
                {
                    spriteRenderer.enabled = false;
                }
            }

            if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                if (spriteSwitch != null)
                {
                    spriteRenderer.enabled = true;
                    spriteRenderer.sprite = spriteSwitch;
                }
                else
                {
                    spriteRenderer.enabled = false;
                }
            }
        }

        // Active for every platform except keyboard and mouse.
        if (optionalObject != null)
        {
            if (GameControl.control.inputInControl == EnumPlatform.KBM)
            {
                optionalObject.SetActive(false);
            }
            else
            {
                optionalObject.SetActive(true);
            }
        }
    }
}
