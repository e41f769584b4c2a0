using UnityEngine;

public class ScriptHiya : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    int sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = Random.Range(0, 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayGlobal.hiyaOpen)
        {
            // Sprites come in pairs: 2n is open, 2n+1 is closed. Sprite is 0 or 1, so at least
            // four entries are needed.
            spriteRenderer.sprite = sprites[sprite * 2];
        }
        else
        {
            spriteRenderer.sprite = sprites[sprite * 2 + 1];
        }

        if (ScriptMain.SM.player.transformRotateTarget < 90f)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180f, 0);
        }
    }
}
