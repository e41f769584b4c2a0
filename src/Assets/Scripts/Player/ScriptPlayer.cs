/*
 * Declares the data records behind the player character, brawls and bosses. Player gathers scene
 * references (animators, limb and effect transforms, renderers, trails, particles) together with
 * the flags, counters, timers and enum states of the current attack, miss, swap and throw.
 * ThrowingWeaponCue entries fill the throwingWeaponCue list on Player. Brawl and Boss hold the
 * state of those two modes, and none of the classes hold logic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Player
{
  /// <summary>
  /// Marked Serializable so the bow object and its two renderers can be assigned in the Inspector.
  /// </summary>
  [System.Serializable]
  public class BowStats
  {
    public GameObject bow;
    public SpriteRenderer bowRenderer;
    public LineRenderer bowStringRenderer;
  }

  /// <summary>
  /// Not marked Serializable, so Unity neither shows nor saves propStats; that field has no
  /// initializer and stays null until code assigns it.
  /// </summary>
  public class PropStats
  {
    public bool active;
    public string name;
    public float height;
    public float targetY;
    public ScriptBreakable scriptBreakable;
  }

  public Animator animator;
  public Animator animatorShield;

  public MeshRenderer meshRendererEyes;

  public ScriptAnimator scriptAnimator;
  public ScriptEnemy scriptGrabbedEnemy;
  public ScriptProp linkedProp;
  
  public GameObject bar;
  public Transform actor;

  public Transform spiritRotation;
  public Transform transformCoopSwap;
  public Transform transformHandLeft;
  public Transform transformHandRight;
  public Transform transformHandRight2;
  public Transform transformHandRightSub1;
  public Transform transformHandRightSub2;
  public Transform transformFootLeft;
  public Transform transformFootRight;
  public Transform transformRotate;
  public Transform transformBodyUpper;
  public Transform transformHead;
  public Transform transformHeadCenter;
  public Transform transformSwooshHandLeft;
  public Transform transformSwooshHandRight;
  public Transform transformSwooshFootLeft;
  public Transform transformSwooshFootRight;
  public Transform transformLegLowerLeft;
  public Transform transformLegLowerRight;
  public Transform transformArmLowerLeft;
  public Transform transformArmLowerRight;
  public Transform transformBase;
  public Transform transformGunFlare;
  public Transform transformGunEject;
  public Transform transformArmUpperLeft;
  public Transform transformArmUpperRight;
  public Transform transformLegUpperLeft;
  public Transform transformLegUpperRight;
  public Transform transformContactPoint;
  public Transform transformThrowPoint;
  public Transform transformEyes;

  public SpriteRenderer spriteRendererHandRight;
  public SpriteRenderer spriteRendererHandRightSub1;
  public SpriteRenderer boxRenderer;

  public TrailRenderer trailHandLeft;
  public TrailRenderer trailHandRight;
  public TrailRenderer trailFootLeft;
  public TrailRenderer trailFootRight;

  public bool releasedThrowingWeapon;
  public bool weaponInGround;
  public bool swapAnimated;
  public bool duckWeapon;
  public bool propAttackPossible;
  public bool dodge;
  public bool clash;
  public bool missed;
  public bool twirlA;
  public bool twirlB;
  public bool twirlC;
  public bool twirlD;
  public bool mirroredAttack;
  public bool justDroppedWeapon;
  public bool shieldOn;
  public bool noWeaponTrail;

  public string attackAnimationName;
  public string zLayer;  
  public int attackNumber;
  public int strikingLimbNumber;
  public int attachedThrowingWeapon;
  public int targetNumber;
  public int weaponHitCounter;
  public int tornadoKickCounter;
  public int misses;
  public int maxLife;

  public float frame2WaitTimer;

  public float transformRotateTarget;

  public float missForgiveLeftTimer;
  public float missForgiveRightTimer;
  public float missForgiveBrawlerTimer;
  public float missForgiveBrawlerCooldown;

  public float grabThrowingWeaponTimer;
  public float mirrorTimer;

  public float curveStart;
  public float curveEnd;
  public float curveMoveTime;
  public float curveMoveTimeMax;
  public float weaponShake;
  public float oldAnimationTime;

  public float twirlTimer;
  public float miniGameWeaponSafetyTimer;
  public float blinkTimer;

  /// <summary>
  /// Quaternion and Vector3 are structs, so these saved values do not change when the transform
  /// later moves.
  /// </summary>
  public Quaternion oldBaseRotation;
  public Vector3 oldBasePosition;

  public EnumAttackType attackType;
  public EnumEnemyReaction enemyReaction;
  public EnumMartialArt martialArtStyle;
  public EnumMartialArt martialArtStyleTarget;
  public EnumMartialArt specificMartialArtStyle;  
  public EnumMartialArt martialArtStyleThrowRound;
  public EnumMartialArt gloryWeapon;
  public EnumTargetFound targetFound;
  public EnumCharacterAction action;
  public EnumSwapType swapType;
  public EnumSpirit spirit;
  public EnumTwirlCurve twirlCurveLeft;
  public EnumTwirlCurve twirlCurveRight;

  public Vector2 propBreakable;

  public Slider lifeSlider;

  public ParticleSystem bloodHand;
  public ParticleSystem bloodFoot;

  public ParticleSystem bloodHandAlt;
  public ParticleSystem bloodFootAlt;

  public ScriptSwoosh[] scriptSwoosh;
  
  public BowStats bowStats;

  /// <summary>
  /// AttackStats is a class, so assigning one of these fields to the other shares a single object
  /// rather than copying it.
  /// </summary>
  public AttackStats attackStats;
  public AttackStats oldAttackStats;

  public SpriteRenderer[] spriteRenderer;
  public SpriteRenderer[] spriteRendererStroke;

  public SpriteRenderer rendererSwooshHandLeft;
  public SpriteRenderer rendererSwooshHandRight;
  public SpriteRenderer rendererSwooshFootLeft;
  public SpriteRenderer rendererSwooshFootRight;

  /// <summary>
  /// Also a class reference, shared rather than copied on assignment.
  /// </summary>
  public WeaponStats throwingWeaponStats;
  public ScriptWeaponDrop scriptWeaponDropRight;
  public ScriptWeaponDrop scriptWeaponDropLeft;

  /// <summary>
  /// AnimatorStateInfo is a struct snapshot, so it reflects the animator only at the moment it was
  /// assigned.
  /// </summary>
  public AnimatorStateInfo animatorInfo;

  public PropStats propStats;

  public int oldDoubleKick = -1;
  public int oldDoubleKick2 = -1;

  /// <summary>
  /// Buffers of 1000 and 150 slots for new instances. Being public they are serialized, so a saved
  /// array length replaces these sizes.
  /// </summary>
  public int[] attackListNormal = new int[1000];
  public int[] attackListWeapon = new int[150];

  public int attackIndexNormal;
  public int attackIndexWeapon;

  /// <summary>
  /// Both lists start empty rather than null for new instances.
  /// </summary>
  public List<ThrowingWeaponCue> throwingWeaponCue = new List<ThrowingWeaponCue>();
  public List<EnumMartialArt> weaponDropCue = new List<EnumMartialArt>();
}

/// <summary>
/// Not serializable. The constructor sets only martial art and position, so both flags start false.
/// </summary>
public class ThrowingWeaponCue
{
  public EnumMartialArt martialArt;
  public Vector3 position;
  public bool attachedToCue;
  public bool stayInCuePosition;

  public ThrowingWeaponCue(EnumMartialArt MartialArt, Vector3 Postion)
  {
    martialArt = MartialArt;
    position = Postion;
  }
}

/// <summary>
/// Scene references, counters and timers for a brawl, assignable in the Inspector because the class
/// is Serializable.
/// </summary>
[System.Serializable]
public class Brawl
{
  public bool active;

  public Vector2 movement;
  public Transform transformBrawl;
  public ScriptMain.EnemyList enemy;
  public ScriptBrawlZone scriptBrawlZone;

  public TextMeshProUGUI textLeft, textRight;
  /// <summary>
  /// Localize components from the I2 localization library, one for each side text.
  /// </summary>
  public I2.Loc.Localize locTextLeft, locTextRight;

  public bool moveBackUp;
  public bool hitGround;
  public bool tutorialPause;

  /// <summary>
  /// These lists start empty rather than null for new instances.
  /// </summary>
  public List<GameObject> taps = new List<GameObject>();
  public List<ScriptTap> scriptTap = new List<ScriptTap>();
  public List<bool> gaps = new List<bool>();

  public GameObject prefabTapX;
  public GameObject prefabTapB;
  public GameObject zone;
  public GameObject buttonLeft;
  public GameObject buttonRight;

  /// <summary>
  /// Counters for taps, misses and combo position; all start at 0.
  /// </summary>
  public int lowestTap;
  public int comboIndex;
  public int gapIndexRemoveTap;
  public int gapIndexAddTap;
  public int tapCountTotal;
  public int missCounter;
  public int tapCount;

  public float bottom;
  public float top;
  public float tapHeightTotal;
  public float pauseBars;
  public float slowBarsMax;
  public float postBrawlTimer;
  public float fadeBars;
  public float comboSizeFactor;
}

/// <summary>
/// Not Serializable, so a Boss field is never filled from the Inspector; brawlerMode is the only
/// member that starts true.
/// </summary>
public class Boss
{
  public bool active;
  public bool brawlerMode = true;
  public bool isStunned;
  public bool deathToIdle;
  public bool deathWait;

  public int comboModeCount;
  public int lifeMax;

  public ScriptMain.EnemyList enemy;
}
