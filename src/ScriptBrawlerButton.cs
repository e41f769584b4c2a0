/*
 * Picks controller-specific button sprites and prompt text each frame from the platform in
 * GameControl.control.inputInControl, scrolls a brawl backdrop texture with the brawl movement,
 * and makes props break into physics shards. ScriptBreakable does most of the work: Awake spawns
 * extra shards from prefabs, caches each shard's components and rest pose in parallel arrays, and
 * leaves either the shards or a single face sprite as what is seen. OnTriggerEnter2D works out
 * which way a hitting enemy ragdoll, moving enemy or train travels and calls BreakApart on this
 * breakable or on every breakable of the owning ScriptProp. BreakApart launches the shards, starts
 * fallTimer and plays effects; Update then counts fallTimer down and deactivates the object.
 * ScriptMain.SM.breakableWaitTimer is shared across breakables to space out breaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Only while the brawler pause is active, shows the button sprite for the current input platform;
/// Xbox1 and any platform not matched above get the Xbox sprite. Outside the pause the sprite keeps
/// whatever was last set.
/// </summary>
public class ScriptBrawlerButton : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite spritePC;
    public Sprite spritePS4;
    public Sprite spriteXbox;
    public Sprite spriteSwitch;

    void Update()
    {
        if (ScriptMain.SM.slowTime.brawlerPause)
        {
            if (GameControl.control.inputInControl == EnumPlatform.PC)
            {
                spriteRenderer.sprite = spritePC;
            }
            else if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                spriteRenderer.sprite = spritePS4;
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                spriteRenderer.sprite = spriteSwitch;
            }
            else
            {
                spriteRenderer.sprite = spriteXbox;
            }
        }
    }
}

/// <summary>
/// Runs every frame: the PC case shows the highlight and the OK sprite, while every other platform
/// hides the highlight and shows its own button sprite, with Xbox as the fallback for unmatched
/// platforms.
/// </summary>
public class ScriptBrawlerTutorial : MonoBehaviour
{
    public Image imageHighlight;
    public Image imageButton;

    void Update()
    {
        if (GameControl.control.inputInControl == EnumPlatform.PC)
        {
            imageHighlight.enabled = true;
            imageButton.sprite = GameControl.control.spritePCOK;
        }
        else
        {
            imageHighlight.enabled = false;

            if (GameControl.control.inputInControl == EnumPlatform.PS4)
            {
                imageButton.sprite = GameControl.control.spritePS4X;
            }
            else if (GameControl.control.inputInControl == EnumPlatform.Switch)
            {
                imageButton.sprite = GameControl.control.spriteSwitchB;
            }
            else
            {
                imageButton.sprite = GameControl.control.spriteXboxA;
            }
        }
    }
}

public class ScriptBrawlFade : MonoBehaviour
{
    public string layerName;
    public int layerOrder;

    private MeshRenderer myRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // Sorting layer and order come from inspector fields so the fade mesh can be layered among
        // sprites; myRenderer is cached here for LateUpdate.
        myRenderer = GetComponent<MeshRenderer>();
        myRenderer.sortingLayerName = layerName;
        myRenderer.sortingOrder = layerOrder;
    }

    void LateUpdate()
    {
        // Scrolls the texture vertically by a third of the brawl movement each frame while pinning
        // X to zero; for example a movement.y of 0.3 adds 0.1 to the offset every frame. Reading
        // material gives this renderer its own material instance.
        myRenderer.material.mainTextureOffset = new Vector2(0f, myRenderer.material.mainTextureOffset.y + ScriptMain.SM.brawl.movement.y / 3f);
    }
}

public class ScriptBrawlZone : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    //Flashing, not in use for now
    IEnumerator Flash()
    {
        SpriteRenderer barRenderer = null;

        //Payer's pending tap
        int lowestTap = ScriptMain.SM.BrawlFindLowestTap();

        // Only a non-negative index from BrawlFindLowestTap fetches a tap renderer; otherwise
        // barRenderer stays null and the coroutine ends without flashing.
        if (lowestTap > -1)
        {
            barRenderer = ScriptMain.SM.brawl.taps[ScriptMain.SM.BrawlFindLowestTap()].GetComponent<SpriteRenderer>();
        }

        if (barRenderer != null)
        {
            // Ten cycles of 0.05 s red with the tap bar hidden and 0.05 s white with it shown,
            // about one second in total; the waits use unscaled delta time, so Time.timeScale does
            // not stretch them.
            for (int i = 0; i < 10; i++)
            {
                //Red/White - Tap is being pressed
                spriteRenderer.color = Color.red;
                barRenderer.enabled = false;

                float wait = 0.05f;

                while (wait > 0f)
                {
                    wait -= Time.unscaledDeltaTime;
                    yield return null;
                }

                //Gray/White - Tap is not being pressed
                spriteRenderer.color = Color.white;
                barRenderer.enabled = true;

                wait = 0.05f;

                while (wait > 0f)
                {
                    wait -= Time.unscaledDeltaTime;
                    yield return null;
                }
            }
        }
    }
}

/// <summary>
/// A breakable prop piece that either shows one intact face sprite which swaps to shards on
/// breaking, or is built directly from shards that start frozen and become physical on breaking.
/// Which mode applies is decided by whether a SpriteRenderer sits on this object.
/// </summary>
public class ScriptBreakable : MonoBehaviour
{
    [HideInInspector]
    public ScriptProp scriptProp;

    public GameObject shards;
    public float height;
    public float breakForceMin;
    public float breakForceMax;
    public bool randomBreak;
    public bool noAlterParticles;
    public Transform transformCenter;
    public Sprite spriteMetalPillarReverse;

    //Shard
    public ShardPrefab[] shardPrefab;
    /// <summary>
    /// Rest local position, scale and rotation of each shard, captured at the end of Awake after
    /// any randomizing; indices match transformShards and the component arrays below.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector3[] shardPosition;
    [HideInInspector]
    public UnityEngine.Vector3[] shardScale;
    [HideInInspector]
    public UnityEngine.Quaternion[] shardRotation;

    //Randomize
    public List<Transform> transformShards;
    public bool randomScale;
    public float minScale;
    public float maxScale;
    public bool randomRotation;
    public bool randomPosition;
    public bool randomFlip;

    //Face
    [HideInInspector]
    public BoxCollider2D faceColliderBox;
    [HideInInspector]
    public CircleCollider2D faceColliderCircle;
    [HideInInspector]
    public PolygonCollider2D faceColliderPolygon;
    [HideInInspector]
    public SpriteRenderer faceRenderer;

    //Shards
    [HideInInspector]
    public BoxCollider2D[] boxCollider;
    [HideInInspector]
    public CircleCollider2D[] circleCollider;
    [HideInInspector]
    public PolygonCollider2D[] polygonCollider;
    [HideInInspector]
    public CapsuleCollider2D[] capsuleCollider;
    [HideInInspector]
    public Rigidbody2D[] shardRigidbody2D;
    [HideInInspector]
    public SpriteRenderer[] shardRenderers;
    [HideInInspector]
    public ScriptShard[] scriptShard;

    //Break
    [HideInInspector]
    public bool broken;
    [HideInInspector]
    public float fallTimer; //Breakable will be disabled when timer runs out
    /// <summary>
    /// Counts from 1 down to 0 at twice the scaled time rate, so a shake lasts half a second.
    /// </summary>
    float shakeTimer;

    /// <summary>
    /// Highest and lowest shard local Y, found at the end of Awake; BreakApart divides by their
    /// difference to turn a shard's height into a 0 to 1 fraction.
    /// </summary>
    float top;
    float bottom;

    //Face
    Vector3 faceCenter;
    Vector3 faceSize;

    //Shake
    public string attackAnimationName;
    public EnumShakeDirection shakeDirection;
    /// <summary>
    /// World X and Y captured by Shake; the shake offsets one axis from this and restores both when
    /// it ends.
    /// </summary>
    private Vector2 originalPosition;

    //Broken sound
    public string[] propAttack;
    public string soundFX;
    public string soundFX2;

    //Dust particles
    private ParticleSystem dust;
    /// <summary>
    /// Module handle cached once in Awake; writes through it change the ParticleSystem itself,
    /// which BreakApart relies on when setting the dust direction.
    /// </summary>
    private ParticleSystem.MainModule mainModule;

    void Awake()
    {
        //Face
        faceColliderBox = GetComponent<BoxCollider2D>();
        // Face colliders are made triggers so a hit raises OnTriggerEnter2D instead of physically
        // blocking the body.
        if (faceColliderBox != null)
        {
            faceColliderBox.isTrigger = true;
        }

        faceColliderCircle = GetComponent<CircleCollider2D>();
        if (faceColliderCircle != null)
        {
            faceColliderCircle.isTrigger = true;
        }

        faceColliderPolygon = GetComponent<PolygonCollider2D>();
        if (faceColliderPolygon != null)
        {
            faceColliderPolygon.isTrigger = true;
        }

        // A null faceRenderer selects shard-only mode throughout Awake and BreakApart.
        faceRenderer = GetComponent<SpriteRenderer>();

        //Particles
        dust = GetComponent<ParticleSystem>();

        if (dust != null)
        {
            mainModule = dust.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color(1f, 1f, 1f, 0.5f));
        }

        //Instantiate shard prefabs, make them child of shard object
        int firstShard = transformShards.Count - 1;

        for (int i = 0; i < shardPrefab.Length; i++)
        {
            for (int j = 0; j < shardPrefab[i].number; j++)
            {
                GameObject go = Instantiate(shardPrefab[i].prefab, Vector3.zero, Quaternion.identity);
                // Spawned shards are parented under the shards container and start at its origin
                // until random placement moves them.
                go.transform.parent = shards.transform;
                go.transform.localPosition = Vector3.zero;

                //Instantiated
                transformShards.Add(go.transform);
            }
        }

        // All per-shard arrays are sized after spawning so one index addresses the same shard in
        // each of them.
        shardPosition = new Vector3[transformShards.Count];
        shardRotation = new Quaternion[transformShards.Count];
        shardScale = new Vector3[transformShards.Count];
        boxCollider = new BoxCollider2D[transformShards.Count];
        circleCollider = new CircleCollider2D[transformShards.Count];
        polygonCollider = new PolygonCollider2D[transformShards.Count];
        capsuleCollider = new CapsuleCollider2D[transformShards.Count];
        shardRigidbody2D = new Rigidbody2D[transformShards.Count];
        shardRenderers = new SpriteRenderer[transformShards.Count];
        scriptShard = new ScriptShard[transformShards.Count];

        for (int i = 0; i < transformShards.Count; i++)
        {
            //Get components
            boxCollider[i] = transformShards[i].GetComponent<BoxCollider2D>();
            circleCollider[i] = transformShards[i].GetComponent<CircleCollider2D>();
            polygonCollider[i] = transformShards[i].GetComponent<PolygonCollider2D>();
            capsuleCollider[i] = transformShards[i].GetComponent<CapsuleCollider2D>();
            shardRigidbody2D[i] = transformShards[i].GetComponent<Rigidbody2D>();
            shardRenderers[i] = transformShards[i].GetComponent<SpriteRenderer>();
            scriptShard[i] = transformShards[i].GetComponent<ScriptShard>();

            //Set sorting
            if (faceRenderer == null)
            {
                shardRenderers[i].sortingLayerName = "prop front";
            }
            else
            {
                if (i > firstShard)
                {
                    //Randomly place shards behind or in front
                    if (UnityEngine.Random.Range(0, 2) == 0 || scriptShard[i].backLayer)
                    {
                        shardRenderers[i].sortingLayerName = "fragment back";
                    }
                    else
                    {
                        shardRenderers[i].sortingLayerName = "fragment front";
                    }
                }
            }

            //Set transform
            if (i > firstShard)
            {
                // Uniform X and Y scale is drawn between minScale and maxScale; Z stays 1.
                if (randomScale)
                {
                    //Randomize scales to match face = Random, smaller, bigger.
                    float scale = UnityEngine.Random.Range(minScale, maxScale);
                    transformShards[i].localScale = new Vector3(scale, scale, 1f);
                }

                if (faceColliderBox != null)
                {
                    // Keeps each spawned shard inside the face box collider: the allowed range is
                    // the face extent shrunk on each side by half the shard's scaled size.
                    // Example: face width 2 centered at 0 and shard bounds width 50 at scale 1
                    // give a half-width of 0.25, so X is drawn from -0.75 to 0.75.
                    if (randomPosition)
                    {
                        //Randomize positions to match face
                        faceCenter = transform.InverseTransformPoint(faceColliderBox.bounds.center);
                        faceSize = faceColliderBox.bounds.size;

                        float minX = faceCenter.x - (faceSize.x / 2) + ((shardRenderers[i].bounds.size.x * transformShards[i].localScale.x / 100f) / 2);
                        float maxX = faceCenter.x + (faceSize.x / 2) - ((shardRenderers[i].bounds.size.x * transformShards[i].localScale.x / 100f) / 2);
                        float minY = faceCenter.y - (faceSize.y / 2) + ((shardRenderers[i].bounds.size.y * transformShards[i].localScale.y / 100f) / 2);
                        float maxY = faceCenter.y + (faceSize.y / 2) - ((shardRenderers[i].bounds.size.y * transformShards[i].localScale.y / 100f) / 2);

                        float posX;
                        float posY;

                        //If min value is higher than max value, set it back to zero
                        if (minX > maxX)
                        {
                            // The range is empty when the shard is larger than the face box on
                            // this axis, which centers the shard on it.
                            posX = 0f;
                        }
                        else
                        {
                            posX = UnityEngine.Random.Range(minX, maxX);
                        }

                        if (minY > maxY)
                        {
                            posY = 0f;
                        }
                        else
                        {
                            posY = UnityEngine.Random.Range(minY, maxY);
                        }

                        transformShards[i].localPosition = new Vector3(posX, posY, 0f);
                    }
                }

                if (randomRotation)
                {
                    //Randomize rotation to not look uniform
                    transformShards[i].localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
                }

                // Two independent coin flips: the first adds 180 degrees about Z, the second adds
                // 180 degrees about Y, which mirrors the shard.
                if (randomFlip)
                {
                    //Flip
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        transformShards[i].localRotation = Quaternion.Euler(transformShards[i].localEulerAngles.x, transformShards[i].localEulerAngles.y, transformShards[i].localEulerAngles.z + 180f);
                    }

                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        transformShards[i].localRotation = Quaternion.Euler(transformShards[i].localEulerAngles.x, transformShards[i].localEulerAngles.y + 180f, transformShards[i].localRotation.z);
                    }
                }
            }

            //Set original position, rotation and scale
            shardPosition[i] = new Vector3();
            shardRotation[i] = new Quaternion();
            shardScale[i] = new Vector3();
            shardPosition[i] = transformShards[i].localPosition;
            shardRotation[i] = transformShards[i].localRotation;
            shardScale[i] = transformShards[i].localScale;

            //Set layer
            transformShards[i].gameObject.layer = 15;
        }

        // In shard-only mode the shard physics stay off until BreakApart, so the intact prop does
        // not fall apart; with a face, shard physics are armed now but the whole container is
        // hidden until the break.
        if (faceRenderer == null)
        {
            //Disable shards
            for (int i = 0; i < transformShards.Count; i++)
            {
                if (boxCollider[i] != null)
                {
                    boxCollider[i].enabled = false;
                    shardRigidbody2D[i].simulated = false;
                }

                if (circleCollider[i] != null)
                {
                    circleCollider[i].enabled = false;
                    shardRigidbody2D[i].simulated = false;
                }

                if (polygonCollider[i] != null)
                {
                    polygonCollider[i].enabled = false;
                    shardRigidbody2D[i].simulated = false;
                }

                if (capsuleCollider[i] != null)
                {
                    capsuleCollider[i].enabled = false;
                    shardRigidbody2D[i].simulated = false;
                }
            }
        }
        else
        {
            //Enable shards
            for (int i = 0; i < transformShards.Count; i++)
            {
                if (boxCollider[i] != null)
                {
                    boxCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (circleCollider[i] != null)
                {
                    circleCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (polygonCollider[i] != null)
                {
                    polygonCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (capsuleCollider[i] != null)
                {
                    capsuleCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }
            }

            //Disable fragment for face object
            shards.SetActive(false);
        }

        //Get top and bottom Y positions
        top = -100f;
        bottom = 100f;

        for (int i = 0; i < transformShards.Count; i++)
        {
            if (transformShards[i].localPosition.y > top)
            {
                top = transformShards[i].localPosition.y;
            }

            if (transformShards[i].localPosition.y < bottom)
            {
                bottom = transformShards[i].localPosition.y;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Disable after falling
        if (fallTimer > 0f)
        {
            // Counts down in scaled time from the 2 seconds set by BreakApart; once it drops below
            // zero the shard colliders are switched off and the whole object is deactivated, which
            // also stops further Update calls.
            fallTimer -= Time.deltaTime;

            //Disable shards
            if (fallTimer < 0f)
            {
                for (int i = 0; i < transformShards.Count; i++)
                {
                    if (boxCollider[i] != null)
                    {
                        boxCollider[i].enabled = false;
                    }

                    if (circleCollider[i] != null)
                    {
                        circleCollider[i].enabled = false;
                    }

                    if (polygonCollider[i] != null)
                    {
                        polygonCollider[i].enabled = false;
                    }

                    if (capsuleCollider[i] != null)
                    {
                        capsuleCollider[i].enabled = false;
                    }
                }

                gameObject.SetActive(false);
            }
        }

        //Breakable shake when a breakable has been hit
        if (shakeTimer > 0f)
        {
            shakeTimer -= Time.deltaTime * 2f;

            if (shakeDirection == EnumShakeDirection.X)
            {
                // With t as shakeTimer, the offset is sin(t × lerp(0, 25, t)) divided by lerp(100,
                // 10, t): at t = 1 it is sin(25)/10, at most 0.1 units, and both the oscillation
                // rate and the amplitude fall toward zero as t decays. EnumShakeDirection X moves
                // only X; any other value moves only Y.
                transform.position = new Vector3(originalPosition.x + Mathf.Sin(shakeTimer * Mathf.Lerp(0f, 25f, shakeTimer)) / Mathf.Lerp(100f, 10f, shakeTimer), transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, originalPosition.y + Mathf.Sin(shakeTimer * Mathf.Lerp(0f, 25f, shakeTimer)) / Mathf.Lerp(100f, 10f, shakeTimer), transform.position.z);
            }

            //Set back to original position
            if (shakeTimer <= 0f)
            {
                // Mathf.Lerp clamps t, so the last frame with a negative timer yields a zero
                // offset; this line then restores both axes exactly.
                transform.position = new Vector3(originalPosition.x, originalPosition.y, transform.position.z);
            }
        }
    }

    /// <summary>
    /// Restarts the shake from full strength and records the current spot as the rest position, so
    /// calling it mid-shake takes the already shifted position as the new rest.
    /// </summary>
    public void Shake()
    {
        shakeTimer = 1f;
        originalPosition = new Vector2(transform.position.x, transform.position.y);
    }

    //Shard's trigger
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider whose name contains Train breaks the prop without an enemy lookup, bypasses
        // breakableWaitTimer and uses a fixed rightward speed of 10.
        bool brokenByTrain = false;

        if (other.name.Contains("Train"))
        {
            brokenByTrain = true;
        }

        //Breakable can be broken
        //Prop fragments must be broken only by a direct body hit, not hands, etc
        if (!broken && !scriptProp.isWeapon && scriptProp.stage == EnumPropStage.Active)
        {
            //Break bodies and face type props only
            if (other.name.Contains("Body") || brokenByTrain || (other.transform.parent != null && other.transform.parent.name.Contains("Throwing Weapon")))
            {
                //Avoid bow string breaking props back and forth
                if (!ScriptMain.SM.player.propStats.active || ScriptMain.SM.player.propStats.scriptBreakable != this)
                {
                    //Break by enemies
                    //Use to break props by enemy ragdolls or moving enemies
                    float moveSpeed = 0f;
                    ScriptEnemy scriptEnemy = null;

                    if (!brokenByTrain)
                    {
                        // Finds the enemy whose actor root is the great-grandparent of the hitting
                        // collider, considering only active enemies that are dead or mid curve
                        // move and not caught by a physics prop; the first match wins.
                        for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                        {
                            if (ScriptMain.SM.enemyList[i].actor.activeSelf)
                            {
                                //Get data from ragdoll and dead normal bots only
                                if (ScriptMain.SM.enemyList[i].script.isDead || ScriptMain.SM.enemyList[i].script.curveMoveTime > 0f)
                                {
                                    if (!ScriptMain.SM.enemyList[i].script.caughtByPhysicsProp && ScriptMain.SM.enemyList[i].actor.transform == other.transform.parent.parent.parent)
                                    {
                                        //Get enemy controller
                                        scriptEnemy = ScriptMain.SM.enemyList[i].script;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (scriptEnemy != null || brokenByTrain)
                    {
                        if (brokenByTrain)
                        {
                            moveSpeed = 10f;
                        }
                        else
                        {
                            //Get structure moveSpeed and direction
                            if (scriptEnemy.isRagdoll)
                            {
                                // Direction is the sign of moveSpeed: negative breaks to the left
                                // and positive to the right. A ragdoll following its target uses a
                                // fixed plus or minus 10, chosen by whether the player's
                                // transformRotateTarget is above 90.
                                if (scriptEnemy.followTarget)
                                {
                                    if (ScriptMain.SM.player.transformRotateTarget > 90f)
                                    {
                                        moveSpeed = 10f;
                                    }
                                    else
                                    {
                                        moveSpeed = -10f;
                                    }
                                }
                                else
                                {
                                    // Otherwise the speed is the first ragdoll rigidbody's speed,
                                    // signed by its horizontal velocity. Example: velocity (-6, 2)
                                    // gives about -6.32, which passes the threshold of 5 and
                                    // breaks left.
                                    moveSpeed = scriptEnemy.rigidbodies[0].velocity.magnitude;

                                    if (scriptEnemy.rigidbodies[0].velocity.x < 0f)
                                    {
                                        moveSpeed = -moveSpeed;
                                    }
                                }
                            }
                            else if (!scriptEnemy.isDead)
                            {
                                //Alive normal enemy
                                if (scriptEnemy.oldBaseX < scriptEnemy.transformBase.position.x)
                                {
                                    // Reached when the living enemy's base has moved right of
                                    // oldBaseX; living enemies get a fixed magnitude of 10 either
                                    // way.
                                    moveSpeed = 10f;
                                }
                                else
                                {
                                    moveSpeed = -10f;
                                }
                            }
                            else
                            {
                                //Dead normal enemy
                                moveSpeed = scriptEnemy.rigidbodyRotate.velocity.magnitude;

                                // A dead enemy uses rigidbodyRotate's speed, signed by its
                                // horizontal velocity like the ragdoll case.
                                if (scriptEnemy.rigidbodyRotate.velocity.x < 0f)
                                {
                                    moveSpeed = -moveSpeed;
                                }
                            }
                        }

                        // The shared ScriptMain.SM.breakableWaitTimer must be zero or below unless
                        // a train hits, and nothing breaks while the player's attack type is
                        // FaceSmash.
                        if (ScriptMain.SM.breakableWaitTimer <= 0f || brokenByTrain)
                        {
                            if (ScriptMain.SM.player.attackType != EnumAttackType.FaceSmash)
                            {
                                // A speed of at least 5 in either direction is needed, except for
                                // a ragdoll following its target. For a train moveSpeed is 10, so
                                // the second operand is never reached while scriptEnemy is null.
                                if (Mathf.Abs(moveSpeed) >= 5f || scriptEnemy.followTarget)
                                {
                                    if (moveSpeed < 0f)
                                    {
                                        // A front prop breaks all its breakables together in the
                                        // same direction; a back prop breaks only the touched one.
                                        if (!scriptProp.isBack)
                                        {
                                            //Break all
                                            for (int i = 0; i < scriptProp.scriptBreakable.Length; i++)
                                            {
                                                scriptProp.scriptBreakable[i].BreakApart(EnumSide.Left);
                                            }
                                        }
                                        else
                                        {
                                            //Break this one only
                                            BreakApart(EnumSide.Left);
                                        }
                                    }
                                    else
                                    {
                                        if (!scriptProp.isBack)
                                        {
                                            //Break all
                                            for (int i = 0; i < scriptProp.scriptBreakable.Length; i++)
                                            {
                                                scriptProp.scriptBreakable[i].BreakApart(EnumSide.Right);
                                            }
                                        }
                                        else
                                        {
                                            //Break this one only
                                            BreakApart(EnumSide.Right);
                                        }
                                    }

                                    //Prevent breaking all at once
                                    ScriptMain.SM.breakableWaitTimer = 1f;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Breaks this piece toward the given side: marks it broken, starts the 2 second fallTimer,
    /// swaps the intact look for live shards, fires each shard, then triggers slow time, impact,
    /// dust and sounds. It does not itself check broken.
    /// </summary>
    public void BreakApart(EnumSide side)
    {
        broken = true;
        fallTimer = 2f;
        float angle;

        //Disable face collider
        if (faceColliderBox != null)
        {
            faceColliderBox.enabled = false;
        }

        if (faceColliderCircle != null)
        {
            faceColliderCircle.enabled = false;
        }

        if (faceColliderPolygon != null)
        {
            faceColliderPolygon.enabled = false;
        }

        // Shard-only mode turns shard physics on here; face mode hides the face sprite and shows
        // the shards container whose physics Awake already armed.
        if (faceRenderer == null)
        {
            //Enable all shards

            for (int i = 0; i < transformShards.Count; i++)
            {
                if (boxCollider[i] != null)
                {
                    boxCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (circleCollider[i] != null)
                {
                    circleCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (polygonCollider[i] != null)
                {
                    polygonCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }

                if (capsuleCollider[i] != null)
                {
                    capsuleCollider[i].enabled = true;
                    shardRigidbody2D[i].simulated = true;
                }
            }
        }
        else
        {
            //Disable face
            faceRenderer.enabled = false;

            //Enable fragments
            shards.SetActive(true);
        }

        //Randomize layer
        if (faceRenderer == null)
        {
            for (int i = 0; i < shardRenderers.Length; i++)
            {
                if (UnityEngine.Random.Range(0, 2) == 0 || scriptShard[i].backLayer)
                {
                    shardRenderers[i].sortingLayerName = "fragment back";
                }
                else
                {
                    shardRenderers[i].sortingLayerName = "fragment front";
                }
            }
        }

        for (int i = 0; i < shardRigidbody2D.Length; i++)
        {
            //Enable shard
            if (scriptShard[i].spriteRenderer.enabled == false)
            {
                scriptShard[i].spriteRenderer.enabled = true;
            }

            //Facing left, force angle 0 - 360
            if (side == EnumSide.Left)
            {
                // Angle is measured clockwise from straight up, because direction is built as
                // (sin, cos): 0 is up and 90 is right. Left breaks draw any angle, which the sign
                // flip below then mirrors.
                angle = UnityEngine.Random.Range(0f, 360f);
            }
            else
            {
                //Facing right

                //Calculate shard angle
                if (randomBreak)
                {
                    angle = UnityEngine.Random.Range(15f, 90f);
                }
                else
                {
                    //Artist force
                    if (scriptShard[i].angle > 0f)
                    {
                        angle = scriptShard[i].angle;
                    }
                    else if (Mathf.Approximately(top - bottom, 0f))
                    {
                        // A positive ScriptShard angle has already been taken above; shards all at
                        // one height would divide by zero below, so they share 45 degrees.
                        angle = 45f;
                    }
                    else
                    {
                        // Lower shards fly flatter and higher ones steeper: the height fraction
                        // runs from 0 at the bottom to 1 at the top and maps to 90 down to 20
                        // degrees. Example: bottom 0, top 2 and a shard at Y 1 give 0.5 and 55
                        // degrees.
                        angle = Mathf.Lerp(90f, 20f, (transformShards[i].localPosition.y - bottom) / (top - bottom));
                    }
                }
            }

            //Flip positive and negative, player 2
            if (side == EnumSide.Left)
            {
                // Negating mirrors the launch across the vertical axis, so a Right angle of 55
                // becomes -55, up and to the left.
                angle = -angle;
            }

            //Fragment randomly
            Vector2 direction = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));

            //Fragment's artist force
            if (scriptShard[i].force > 0f)
            {
                // A positive ScriptShard force replaces the random impulse drawn between
                // breakForceMin and breakForceMax.
                shardRigidbody2D[i].AddForce(direction * scriptShard[i].force, ForceMode2D.Impulse);
            }
            else
            {
                shardRigidbody2D[i].AddForce(direction * UnityEngine.Random.Range(breakForceMin, breakForceMax), ForceMode2D.Impulse);
            }

            //Facing left
            if (side == EnumSide.Left || randomBreak)
            {
                //Artist force for top fragment
                shardRigidbody2D[i].AddTorque(UnityEngine.Random.Range(-scriptShard[i].torque, scriptShard[i].torque), ForceMode2D.Impulse);
            }
            else
            {
                //Facing right

                //Artist force for top fragment

                if (side == EnumSide.Right)
                {
                    // Right breaks spin the bottom shard by -torque and the top one by +torque,
                    // blending linearly between; with zero span every shard gets -torque. Example:
                    // torque 4 and a shard halfway up give 0. Left or random breaks instead draw a
                    // spin between -torque and +torque.
                    if (Mathf.Approximately(top - bottom, 0f))
                    {
                        shardRigidbody2D[i].AddTorque(-scriptShard[i].torque, ForceMode2D.Impulse);
                    }
                    else
                    {
                        shardRigidbody2D[i].AddTorque(Mathf.Lerp(-scriptShard[i].torque, scriptShard[i].torque, (transformShards[i].localPosition.y - bottom) / (top - bottom)), ForceMode2D.Impulse);
                    }

                    //Reverse sprite
                    if (spriteMetalPillarReverse != null)
                    {
                        // Only the first shard's sprite is swapped, and it is set again on every
                        // pass of the loop.
                        scriptShard[0].spriteRenderer.sprite = spriteMetalPillarReverse;
                    }
                }
                else
                {
                    // Sides other than Left and Right reverse the Right spin: the bottom shard
                    // gets +torque and the top one -torque.
                    if (Mathf.Approximately(top - bottom, 0f))
                    {
                        shardRigidbody2D[i].AddTorque(scriptShard[i].torque, ForceMode2D.Impulse);
                    }
                    else
                    {
                        shardRigidbody2D[i].AddTorque(Mathf.Lerp(scriptShard[i].torque, -scriptShard[i].torque, (transformShards[i].localPosition.y - bottom) / (top - bottom)), ForceMode2D.Impulse);
                    }

                    scriptShard[0].spriteRenderer.flipX = false;
                }
            }
        }

        //Break slow time
        if (!ScriptMain.SM.slowTime.active && ScriptMain.SM.specialType == EnumSpecialType.None && !GameControl.control.optionSettings.noSlowTime && PlayGlobal.blind == false)
        {
            // Slow time starts only when none is active, no special is running, the noSlowTime
            // option is off and PlayGlobal.blind is false.
            ScriptMain.SM.SetSlowTime(0.1f, 0.25f, 0f, 0.5f, 0.2f, true);
        }

        //Impact effect
        if (!scriptProp.isBack)
        {
            // Only a front prop's break spawns the impact effect, centered on transformCenter.
            ScriptMain.SM.CreateImpact(EnumImpactName.BasicA, EnumImpactAction.WorldPosition, null, 360f, transformCenter.position);
        }

        //Dust particles
        if (dust != null)
        {
            if (!noAlterParticles)
            {
                // Unless noAlterParticles is set, dust is turned to match the break: start
                // rotation is in radians, so 3.1415927 is 180 degrees, and start speed changes
                // sign with it.
                if (side == EnumSide.Right)
                {
                    //Facing right
                    mainModule.startRotation = 0f;
                    mainModule.startSpeed = 0.5f;
                }
                else
                {
                    //Facing left
                    mainModule.startRotation = 3.1415927f;
                    mainModule.startSpeed = -0.5f;
                }
            }

            dust.Play(false);
        }

        if (soundFX != string.Empty)
        {
            AudioManager.audioManager.Play(soundFX, 1f, false);
        }

        if (soundFX2 != string.Empty)
        {
            AudioManager.audioManager.Play(soundFX2, 1f, false);
        }
    }
}

/// <summary>
/// Inspector entry saying how many copies of one shard prefab Awake spawns; a number of 0 or less
/// spawns none.
/// </summary>
[System.Serializable]
public class ShardPrefab
{
    public GameObject prefab;
    public int number;

}

/// <summary>
/// Sets the bumper label to the string for Xbox1, PS4 or Switch each frame; any other platform,
/// such as PC, leaves the text unchanged.
/// </summary>
public class ScriptBumperText : MonoBehaviour
{
    public TextMeshProUGUI text;
    public string xbox;
    public string ps4;
    public string nintendo;

    // Update is called once per frame
    void Update()
    {
        if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
        {
            text.text = xbox;
        }

        if (GameControl.control.inputInControl == EnumPlatform.PS4)
        {
            text.text = ps4;
        }

        if (GameControl.control.inputInControl == EnumPlatform.Switch)
        {
            text.text = nintendo;
        }
    }
}
