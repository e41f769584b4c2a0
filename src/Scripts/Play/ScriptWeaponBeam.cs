/*
 * Keeps a sign at the thrown weapon's x, pinned to the ground line each frame. Its canvas is
 * hidden in trailer mode or when the "hide signs" preference is 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.SceneManagement;

public class ScriptWeaponBeam : MonoBehaviour
{
    public Image imageSign;
    public Canvas canvasSign;
    public Localize loc;
    public TextMeshProUGUI textSign;

    public Transform linkedThrowingWeapon;

    private void OnEnable()
    {
        if (GameControl.control.trailerMode || PlayerPrefs.GetInt("hide signs") == 1)
        {
            canvasSign.enabled = false;
        }
    }

    private void Update()
    {
        transform.position = new Vector3(linkedThrowingWeapon.transform.position.x, PlayGlobal.groundY, 0);
    }
}
