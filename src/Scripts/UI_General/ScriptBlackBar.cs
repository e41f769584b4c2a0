/*
 * Sizes one letterbox bar against a 1280 by 720 layout when it starts and whenever Size is called.
 * A side bar takes half the surplus width; any other bar spans the full width and takes half the
 * surplus height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackBar : MonoBehaviour
{
    public bool side;
    public RectTransform rect;
    private void Start()
    {
        Size();
    }
    public void Size()
    {
        if (side)
        {
            // Example: aspect 2 and screenScale 3.6 give 1440, so each side bar is 80 wide; with
            // no surplus the size stays unchanged.
            float ratio = (Camera.main.aspect * PlayGlobal.screenScale * 100f * 2);
            float diff = (ratio - 1280f);
            float half = diff / 2;
            if (half > 0)
            {
                rect.sizeDelta = new Vector2(half, 720f);
            }
        }
        else
        {
            float ratio = (Camera.main.aspect * PlayGlobal.screenScale * 100f * 2);
            float width = (ratio - 1280f);
            float halfWidth = width / 2;
            ratio = (PlayGlobal.screenScale * 100f * 2);
            float height = ratio - 720f;
            float halfHeight = height / 2;
            if (halfHeight > 0)
            {
                rect.sizeDelta = new Vector2(1280f + (halfWidth * 2), halfHeight);
            }
        }
    }
}
