/*
 * Collects game tuning values on one component. Nested serializable structs group related numbers
 * and curves, and arrays hold weapon, attack, death, impact and survival entries using the data
 * classes declared alongside. It holds no logic, so every value is whatever is set on the
 * serialized component.
 */
using UnityEngine;

public class ScriptPlayStats : MonoBehaviour
{
  /// <summary>
  /// Serializable lets Unity show and save these nested structs in the Inspector. Being structs,
  /// they are copied when read into a local, so edits to that copy do not reach the component.
  /// </summary>
  [System.Serializable]
  public struct AnimationCurves
  {
    public AnimationCurve twirlR1;
    public AnimationCurve twirlR2;
    public AnimationCurve twirlR3;
    public AnimationCurve twirlL1;
    public AnimationCurve twirlL2;
    public AnimationCurve twirlL3;
    public AnimationCurve weaponShake;
  }

  /// <summary>
  /// Mixes integer chances with AnimationCurves; windmillDanceCooldown is the only plain float
  /// here.
  /// </summary>
  [System.Serializable]
  public struct ChanceStats
  {
    public int chanceOfPropWeapon;
    public int chanceSufferClose;
    public int chanceSufferRange;
    public AnimationCurve specialDeathLastEnemyCurve;
    public AnimationCurve fastDeathCurve;
    public AnimationCurve slowDeathCurve;
    public AnimationCurve struggleCurve;
    public AnimationCurve enemyCatchWeaponCurve;    
    public AnimationCurve multiWeaponCurve;
    public AnimationCurve slowSwapCurve;
    public AnimationCurve doubleKillCurveBothSides;
    public AnimationCurve doubleKillCurveSameSide;
    public AnimationCurve spiritChainCurve;
    public AnimationCurve spiritChainMultiCurve;
    public AnimationCurve tornadoKickCurve;
    public AnimationCurve windmillKickCurve;
    public AnimationCurve windmillDanceCurve;
    public float windmillDanceCooldown;
  }

  [System.Serializable]
  public struct CoopStats
  {
    public Color coopPlayer1Color;
    public Color coopPlayer2Color;
    public float regenSpeed;
  }

  /// <summary>
  /// Values come in pairs keyed by the suffixes 4 and 12, with a separate pair for bosses.
  /// </summary>
  [System.Serializable]
  public struct CurveStats
  {
    public float curvePower;

    public float haltSpeedReturnTime4;
    public float haltSpeedReturnTime12;

    public float haltSpeedReturnTimeBoss4;
    public float haltSpeedReturnTimeBoss12;

    public float moveTime4;
    public float moveTime12;
    public float offscreenMultiplier;
    public float offscreenClampMax;
  }

  [System.Serializable]
  public struct DistanceStats
  {
    public float bumpBlockHit;
    public float bumpSwap;
    public float bumpHitPlayer;
    public float missDistance;
    public float distanceBetweenEnemies;
  }

  /// <summary>
  /// Most entries pair Min and Max or the suffixes 4 and 9; the fight hit counts are ints, the rest
  /// floats.
  /// </summary>
  [System.Serializable]
  public struct MinigameStats
  {
    public float roundTime;
    public float cooldown;
    public float struggleTimeFactor;    
    public float horseMythicChance;
    public float horseRareChance;
    public float horseReleaseMin;
    public float horseReleaseMax;
    public float horseSpeed4min;
    public float horseSpeed4max;
    public float horseSpeed9min;
    public float horseSpeed9max;
    public float runReleaseMin;
    public float runReleaseMax;
    public float runSpeed4min;
    public float runSpeed4max;
    public float runSpeed9min;
    public float runSpeed9max;
    public float throwReleaseMin;
    public float throwReleaseMax;
    public float throwSpeed4min;
    public float throwSpeed4max;
    public float throwSpeed9min;
    public float throwSpeed9max;
    public float fightTimeToTapScale;
    public int fightHitsToLose4;
    public int fightHitsToLose9;
    public int fightHitsToWin4;
    public int fightHitsToWin9;
    public float fightTimeToTap4;
    public float fightTimeToTap9;
  }

  [System.Serializable]
  public struct SlowMotionStats
  {
    public float scale;
    public float suspension;
    public float rampDownTime;
  }

  /// <summary>
  /// TestStats is a class, so unlike the struct groups it is shared by reference when handed out.
  /// </summary>
  public TestStats testStats;
  public float bonusSpeedIncrease;

  /// <summary>
  /// Three colors declared on one line, each serialized on its own.
  /// </summary>
  public Color playerBarColor, brawlerColor, bossColor;

  public CoopStats coopStats;
  public AnimationCurves animationCurves;
  public ChanceStats chanceStats;
  public CurveStats curveStats;
  public DistanceStats distanceStats;
  public SlowMotionStats slowMotionStats;
  public MinigameStats minigameStats;
  
  /// <summary>
  /// Arrays of serializable classes; their lengths and entries are whatever the Inspector holds.
  /// </summary>
  public WeaponPercent[] throwingWeaponPercent;
  public WeaponPercent[] weaponDropPer10k;
  public WeaponStats[] weaponStats;
  public EnumBlockDodge[] blockDodge;
  public AttackStats[] attackStats;
  public DeathStats[] deathStats;  
  public EnemyColors[] enemyColors;
  public ImpactStats[] impactPrefabStats;
  public ImpactType[] impactType;
  public SurvivalTower[] survivalTower;
  public SurvivalStats[] survivalStats;
  public SpecialEnemy[] specialEnemy;
}
