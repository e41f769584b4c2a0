/*
 * Animates and classifies one ground weapon zone each time MyUpdate is called. Its beam and
 * backdrop ease toward beamScaleTarget, it is marked Left or Right of the player and tinted to
 * match, and it is parked out of play during a brawl, boss or mini fight. Leaving the camera's
 * horizontal range clears any chainsaw or light sword delivery flag for its weapon and disables
 * it. OnEnable resets its count, linked prop, zone and colour.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScriptWeaponZone : MonoBehaviour
{
    public float beamScaleTarget;
    public WeaponStats weaponStats;
    public SpriteRenderer weaponRenderer;
    public SpriteRenderer beamRenderer;
    public SpriteRenderer boxRenderer;
    public SpriteRenderer backdropRenderer;
    public TextMesh numberText;
    public Transform transformBeam;
    public Transform transformBackdrop;
    public GameObject gameobjectMulti;
    public ScriptProp linkedProp;

    public EnumZone zone;
    public int weapons;

    // REFERENCES
    private Camera MainCamera;

    void Awake()
    {
        // GET CAMERA
        MainCamera = Camera.main;
    }

    // ON ENABLE
    void OnEnable()
    {
        weapons = 0;
        linkedProp = null;
        zone = EnumZone.None;
        boxRenderer.color = Color.white;
    }

    /// <summary>
    /// Not a Unity message, so another script must call it each frame. The beam and backdrop X
    /// scales close a Time.deltaTime × 10 fraction of the gap to beamScaleTarget each call, about
    /// 17% per frame at 60 fps.
    /// </summary>
    public void MyUpdate()
    {
        // ANIMATE
        transformBeam.localScale = new Vector3(Mathf.Lerp(transformBeam.localScale.x, beamScaleTarget, Time.deltaTime * 10.0f), 1, 1);
        transformBackdrop.localScale = new Vector3(Mathf.Lerp(transformBackdrop.localScale.x, beamScaleTarget, Time.deltaTime * 10.0f), 1, 1);

        // FLAG ZONE
        if (transform.position.y > -100 && ScriptMain.SM.specialType != EnumSpecialType.SpecialWindmill)
        {
            // A zone at or left of the player is Left (blue), and at or right is Right (red); at
            // equal x both branches run and Right wins. Each also tints the matching side of the
            // bar.
            if (transform.position.x <= ScriptMain.SM.player.actor.transform.position.x)
            {
                zone = EnumZone.Left;
                boxRenderer.color = Color.blue;
                ScriptMain.SM.scriptBar.spriteRendererBarLeft.color = Color.blue;
            }

            if (transform.position.x >= ScriptMain.SM.player.actor.transform.position.x)
            {
                zone = EnumZone.Right;
                boxRenderer.color = Color.red;
                ScriptMain.SM.scriptBar.spriteRendererBarRite.color = Color.red;
            }
        }
        else
        {
            // Parked zones, at y -100 or lower, and the windmill special leave the zone unflagged
            // and white.
            zone = EnumZone.None;
            boxRenderer.color = Color.white;
        }

        // STAY IN THEIR PLACE DURING BRAWL AND BOSS
        if (ScriptMain.SM.brawl.active == true || ScriptMain.SM.boss.active == true || ScriptMain.SM.specialType == EnumSpecialType.SpecialMiniFight)
        {
            // Brawl, boss and mini fight park zones at y -100, so the flag check above reads None
            // from the next call.
            if (transform.position.y > -100)
            {
                transform.position = new Vector3(transform.position.x, -100, 0);
            }
        }

        // STAY IN THEIR PLACE DURING GAMEPLAY
        if (ScriptMain.SM.brawl.active == false && ScriptMain.SM.boss.active == false && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight)
        {
            // Outside those modes, zones below the ground line are raised to it, which also
            // returns parked zones to play.
            if (transform.position.y < PlayGlobal.groundY)
            {
                transform.position = new Vector3(transform.position.x, PlayGlobal.groundY, 0);
            }
        }

        transformBackdrop.Rotate(0, Time.deltaTime * 500, 0);

        // The margin here is 0.5 units past cameraWidth on either side of the camera.
        if (transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 0.5f || transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 0.5f)
        {
            // DEACTIVATE GLOBALS
            if (weaponStats.martialArt == EnumMartialArt.Chainsaw)
            {
                if (ScriptMain.SM.skills.chainsawDelivering == true)
                {
                    ScriptMain.SM.skills.chainsawDelivering = false;
                }
            }

            if (weaponStats.martialArt == EnumMartialArt.LightSword || weaponStats.martialArt == EnumMartialArt.LightSwordBlue || weaponStats.martialArt == EnumMartialArt.LightSwordPurple || weaponStats.martialArt == EnumMartialArt.LightSwordRed)
            {
                if (ScriptMain.SM.skills.lightSwordDelivering == true)
                {
                    ScriptMain.SM.skills.lightSwordDelivering = false;
                }
            }

            gameObject.SetActive(false);
        }
    }
}
