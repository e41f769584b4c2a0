/*
 * Declares serializable data classes that serve as Inspector-editable records for enemies,
 * weapons, attacks, deaths, impacts, themes and survival tiers. They hold no logic. An EnemyNode
 * nests thrower, brawler and boss blocks, each with its own bool flag, and several records carry a
 * name string beside an enum key.
 */
using UnityEngine;

/// <summary>
/// The nested ThrowerDetailsWeapon pairs a martial art with a reaction, and the weapon array holds
/// any number of them.
/// </summary>
[System.Serializable]
public class ThrowerDetails
{
  [System.Serializable]
  public class ThrowerDetailsWeapon
  {
    public EnumMartialArt weapon;
    public EnumWeaponReaction reaction;
  }

  public bool isThrower;
  public EnumSide side;
  public float waitBetweenThrows;
  public ThrowerDetailsWeapon[] weapon;
}

/// <summary>
/// combo is a string array, unlike the enum combos on EnemyNode.
/// </summary>
[System.Serializable]
public class BrawlerDetails
{
  public bool isBrawler;
  public bool noSwap;
  public bool ignoreGreyOut;
  public string[] combo;
}

[System.Serializable]
public class BossDetails
{
  public bool isBoss;
  public int life;
  public int minComboNumber;
  public int maxComboNumber;
  /// <summary>
  /// Initialized so instances made with new start with an empty list rather than null.
  /// </summary>
  public System.Collections.Generic.List<int> types = new System.Collections.Generic.List<int>();
}

/// <summary>
/// Mixes mode, theme and level selection with enemy, prop and survival numbers.
/// </summary>
[System.Serializable]
public class TestStats
{
  public bool useTestStats;
  public EnumGameMode gameMode;
  public EnumSubMode subMode;
  public EnumTheme theme;
  public EnumSide enemySide;
  public string levelName;
  public int levelNumber;
  
  public int attack;
  /// <summary>
  /// HideInInspector only hides the field. Being public it is still serialized, and its default of
  /// true applies to new instances.
  /// </summary>
  [HideInInspector] public bool increment = true;
  public bool incrementByOne;
  
  public bool autoOn;
  public float autoReactionTime;
  public bool noEnemies;
  public bool invincible;
  public int propBack;
  public int propFront;
  public int survivalTier;
  public int survivalSpeed;  
}

[System.Serializable]
public class SpecialEnemy
{
  public string name;
  public EnumSpecialEnemy type;
  public string signText;
  public Color sign, body;
  public Sprite boxImage;
}

/// <summary>
/// Holds two combos, side, weapon and special for one enemy, plus the thrower, brawler and boss
/// blocks; EnemyStream.playlist is a list of these.
/// </summary>
[System.Serializable]
public class EnemyNode
{
  public string name;
  public EnumCombo combo1;
  public EnumCombo combo2;
  public EnumSide side;  
  public EnumSpecialEnemy specialEnemy;
  public EnumMartialArt weapon;
  public EnumSpecialType special;
  public float overrideDensity;
  public EnumMartialArt[] throwingWeapons;  

  public ThrowerDetails thrower;
  public BrawlerDetails brawler;
  public BossDetails boss;
}

/// <summary>
/// The same record fills both throwingWeaponPercent and weaponDropPer10k, so the scale of percent
/// depends on which array holds it.
/// </summary>
[System.Serializable]
public class WeaponPercent
{
  public string name;
  public EnumMartialArt weapon;
  public int percent;
}

/// <summary>
/// One material per foreground, ground and background layer, A to E, for one theme, plus prop
/// prefabs.
/// </summary>
[System.Serializable]
public class ThemeSet
{
  public EnumTheme theme;
  public Material foreground_A_Material;
  public Material foreground_B_Material;
  public Material groundMaterial;
  public Material background_A_Material;
  public Material background_B_Material;
  public Material background_C_Material;
  public Material background_D_Material;
  public Material background_E_Material;
  public GameObject[] sceneProps;
}

[System.Serializable]
public class WeaponStats
{
  public string name;
  public EnumMartialArt martialArt;
  public EnumMartialArt useMoveSetFrom;
  public EnumWeaponType weaponType;
  
  public Sprite imageMain;
  public Sprite imageFly;
  public Sprite imageSlash;

  public Color color;
  public Color trailColor;  
  public float handOffset;
  public float tipOffset;
  public float tipOffset2;
  public float tipOffsetSide;
  public Vector2 trailOffset;
  public float maskPosY;
  public float maskScale;

  public bool dualHand;
  public bool instantKill;
  public bool ammoNotShown;

  /// <summary>
  /// HideInInspector keeps these lists off the Inspector, but being public they are still
  /// serialized.
  /// </summary>
  [HideInInspector] public System.Collections.Generic.List<AttackStats> weaponUpperMoves;
  [HideInInspector] public System.Collections.Generic.List<AttackStats> weaponLowerMoves;

  public bool multipart;
  public int throwNumber;
  public float speed;
  public float rangeForce;
  public float releasePercent;
  public float addAngle;
  public float releaseHeight;  
}

[System.Serializable]
public class AttackStats
{
  public string name;
  public EnumMartialArt martialArt;

  public float angle;
  public float impactAngle;
  public float throwForce;
  /// <summary>
  /// Defaults to 1 for new instances; saved values override the initializer.
  /// </summary>
  public float hitPercent = 1f;
  
  public bool reverseBlade;
  public bool twirlLeft;
  public bool twirlRight;
  public bool noTwirl;

  public EnumContactPoint contactPoint;
  public EnumAttackHeight attackTarget;
  
  public string responseAnimation;
  /// <summary>
  /// deaths lists EnumDeath values, the same key DeathStats uses.
  /// </summary>
  public System.Collections.Generic.List<EnumDeath> deaths;
}

[System.Serializable]
public class DeathStats
{
  public string name;
  public EnumDeath death;
  
  public float ragdollPercentMax;
  public float gravityScale;
  public float force;
  public float angularVelocity;
  
  public bool airbourne;
  public bool ignoreY;
  /// <summary>
  /// Defaults to 1 like hitPercent; the other DeathStats floats default to 0.
  /// </summary>
  public float colorFadeCounter = 1f;
}

[System.Serializable]
public class EnemyColors
{
  public string name;
  public EnumCombo combo;
  public Color color;
}

[System.Serializable]
public class ImpactType
{
  public string label;
  public GameObject prefab;

  /// <summary>
  /// Here the string is label, since name holds the enum.
  /// </summary>
  public EnumImpactName name;
  public string animationName;
  public Color spriteColorOutside;
  public Color spriteColorInside;
  public Color particleColor;

  public float fadeSpeed;
  public float startScaleX;
  public float endScaleX;
  public float startScaleY;
  public float endScaleY;
  public float powScale;
  public bool forwardMomentum;
}

[System.Serializable]
public class ImpactStats
{
  public string name;
  public int poolNumber;
}

[System.Serializable]
public class SurvivalStats
{
  [System.Serializable]
  public struct EnemyPercent
  {
    public int enemyNumber;

    public int percentGrey;
    public int percentGreen;
    public int percentBlue;

    public int percentThree;

    public int change3;
    public int change4;
  }

  public string name;  
  public float density;
  public int killRequirement;
  public EnemyPercent[] enemyPercent;
  
  public int numberOfBackProps, numberOfFrontProps;
  public int chanceOfGenericProp;
  public int chanceOfPhysicsProp;

  public int chanceOfWeaponHave;
  public int chanceOfWeaponDrop;
  /// <summary>
  /// The only float chance, while the others are ints, so it can hold fractions.
  /// </summary>
  public float chanceOfThrowingWeapon;

  public int chanceOfBrawler;
  public int chanceOfBoss;
  
  public int chanceOfThrowerBlock;
  public int chanceOfThrowerDeflect;
  public int chanceOfThrowerCatch;
  public int chanceOfThrowerDuck;

  public int chanceOfCombo2;

  public int chanceMiniGamePermill;

  public SpecialEnemyStats[] specialEnemyStats;
}

[System.Serializable]
public class EnemyStats
{
  public string name;
  public int percent;
  public EnumCombo combo;
}
