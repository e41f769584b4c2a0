/*
 * Sets up and resets an enemy's state across the Unity lifecycle, and declares the fields that the
 * rest of the partial class shares. Awake caches a renderer and the main camera. Start runs once
 * per instance: it builds ten shuffled attack orders and rolls once whether the enemy can catch a
 * weapon. OnEnable runs on every enable and puts flags, timers, renderers, physics bodies and the
 * limb rig back to a fixed starting pose, with a few fresh random choices. OnDisable puts the body
 * halves back under the base and restores the first hinge joint before any throwing weapons are
 * removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using TMPro;

public partial class ScriptEnemy : MonoBehaviour
{
	private void Awake()
	{
		// Awake runs before the first OnEnable, so this cached renderer is already set when
		// OnEnable writes its colour.
		this.spriteRendererBox = this.transformBox.GetComponent<SpriteRenderer>();
		// Camera.main is looked up only once here and is not refreshed afterwards.
		this.MainCamera = Camera.main;
	}

	/// <summary>
	/// Start runs only the first time the object is enabled, so the attack orders and
	/// canCatchWeapon stay the same when the instance is disabled and enabled again.
	/// </summary>
	private void Start()
	{
		// list holds 0..99 and list2 holds 0..14. These values are the indices that get permuted.
		List<int> list = new List<int>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < 100; i++)
		{
			list.Add(i);
		}
		for (int j = 0; j < 15; j++)
		{
			list2.Add(j);
		}
		// Each of the ten rounds writes one permutation into its own slice. For example, k = 3
		// fills attackListNormal[300..399] and attackListWeapon[45..59], so the arrays end up
		// holding ten permutations back to back.
		for (int k = 0; k < 10; k++)
		{
			// The shuffled result is assigned back, so each round reshuffles the previous round's
			// order instead of starting again from 0..N.
			list = GameControl.control.Shuffle<int>(list);
			list2 = GameControl.control.Shuffle<int>(list2);
			for (int l = 0; l < 100; l++)
			{
				this.attackListNormal[k * 100 + l] = list[l];
			}
			for (int m = 0; m < 15; m++)
			{
				this.attackListWeapon[k * 15 + m] = list2[m];
			}
		}
		// The integer roll is 0..99 and the speed input is clamped to 4..9 before the curve is
		// sampled. If the curve gives 30, rolls 0..29 pass, which is a 30% chance. A curve value
		// of 0 or below never passes, and 100 or above always passes.
		if (UnityEngine.Random.Range(0, 100) < ScriptMain.SM.scriptPlayStats.chanceStats.enemyCatchWeaponCurve.Evaluate(Mathf.Clamp(ScriptMain.SM.FindSpeedNoHalt(), 4f, 9f)))
		{
			this.canCatchWeapon = true;
		}
		else
		{
			this.canCatchWeapon = false;
		}
	}

	/// <summary>
	/// Every reset field gets a fixed value except mirroredAttack, walkStyle,
	/// canBeCaughtByPhysicsProp and skinTone, which are rolled again on each enable.
	/// </summary>
	private void OnEnable()
	{
		this.zone = EnumZone.None;
		this.isDead = false;
		this.isBoss = false;
		this.fightMe = false;
		this.wasBoss = false;
		this.isWeapon = false;
		this.death100 = false;
		this.isNemesis = false;
		this.greyedOut = false;
		this.isSpecial = false;
		this.cutInHalf = false;
		this.isRagdoll = false;
		this.wasWeapon = false;
		this.isBrawler = false;
		this.isThrower = false;
		this.wasThrown = false;
		this.isBurning = false;
		this.blinkSign = false;
		this.dualColor = false;
		this.delayed100 = false;
		this.isFreezing = false;
		this.wearingHat = false;
		this.ballHitEdge = false;
		this.bossEngaged = false;
		this.isDeadFinal = false;
		this.signEnabled = false;
		this.limbCollided = false;
		this.showDashSmoke = true;
		this.followTarget = false;
		this.throwerReady = false;
		this.killedByRange = false;
		this.ignoreGreyOut = false;
		this.isDeadlyTarget = false;
		this.twoHitsAttached = false;
		this.ballOfDeathFast = false;
		this.killedBySawBlade = false;
		this.showBlindTrigger = false;
		this.isTutorialStandIn = false;
		this.killedByBallOfDeath = false;
		this.hadASpecialStruggle = false;
		this.caughtByPhysicsProp = false;
		this.aboutToBeHitByThrowingWeapon = false;
		// Random.Range with integer bounds excludes the upper bound, so this is a 50/50 pick
		// between 0 and 1.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			this.mirroredAttack = true;
		}
		else
		{
			this.mirroredAttack = false;
		}
		this.blinkTimer = 0f;
		this.throwerBossX = 0f;
		this.curveMoveTime = 0f;
		this.colorFadeWait = 0f;
		this.animator.speed = 1f;
		this.colorFadeCounter = 0f;
		// The death routine starts again from stage 0.
		this.routineDie.stage = 0;
		this.curveMoveTimeMax = 0f;
		this.timerBallOfDeath = 0f;
		this.throwerBossXTarget = 0f;
		this.action = EnumCharacterAction.None;
		this.specialEnemy = EnumSpecialEnemy.None;
		base.transform.rotation = Quaternion.identity;
		this.mySpecialType = EnumSpecialType.NotActive;
		this.linkedThrowingWeapon = null;
		this.scriptWeaponDropLeft = null;
		this.scriptWeaponDropRight = null;
		this.spriteRendererHandRight.sprite = null;
		this.spriteRendererBlindIcon.sprite = null;
		this.spriteRendererHandRightSub1.sprite = null;
		this.throwingWeaponCue.Clear();
		this.attachedThrowingWeapons.Clear();
		this.bowStats.bow.SetActive(false);
		this.transformBox.gameObject.SetActive(true);
		this.textSign.enabled = true;
		this.animator.enabled = true;
		this.canvasSign.enabled = false;
		this.sortingGroup.enabled = false;
		this.meshRendererEyes.enabled = true;
		this.boxColliderRotate.enabled = true;
		this.rigidbodyRotate.simulated = false;
		// Only index 4 of the stroke renderers is re-enabled, so the array must have at least five
		// entries.
		this.spriteRendererStroke[4].enabled = true;
		// The loop assumes spriteRendererCombo has at least four elements.
		for (int i = 0; i < 4; i++)
		{
			this.scriptTrigger.spriteRendererCombo[i].enabled = true;
		}
		this.oldZone = EnumZone.None;
		this.oldZoneColor = Color.white;
		this.textSign.color = Color.white;
		this.spriteRendererBox.color = Color.white;
		this.martialArtStyle = EnumMartialArt.DuxRyu;
		this.martialArtStyleTarget = EnumMartialArt.DuxRyu;
		this.specificMartialArtStyle = EnumMartialArt.DuxRyu;
		this.meshRendererEyes.material.SetTexture("_EyeTex", GameControl.control.textureEyesOpen);
		this.scriptTrigger.triggerRenderer.sprite = ScriptMain.SM.spriteTriggerNormal;
		// All bodies are first made kinematic and unsimulated, and then only elements 0 and 6 are
		// simulated again, so the array needs at least seven entries.
		for (int j = 0; j < this.rigidbodies.Length; j++)
		{
			this.rigidbodies[j].simulated = false;
			this.rigidbodies[j].bodyType = RigidbodyType2D.Kinematic;
		}
		this.rigidbodies[0].simulated = true;
		this.rigidbodies[6].simulated = true;
		// Every box collider and the head collider are made solid again.
		for (int k = 0; k < this.boxColliders.Length; k++)
		{
			this.boxColliders[k].isTrigger = false;
		}
		this.circleCollider2DHead.isTrigger = false;
		this.rigidbodyRotate.freezeRotation = true;
		this.boxColliderRotate.isTrigger = false;
		this.transformRotate.gameObject.SetActive(true);
		// These fixed local offsets put the limb rig back in its default layout, so a pose left
		// from an earlier life does not carry over.
		this.transformRotate.localPosition = new Vector3(0f, 0.7212f, 0f);
		this.transformBase.localPosition = Vector3.zero;
		this.transformHead.localPosition = new Vector3(0f, 0.267f, 0f);
		this.transformBodyUpper.localPosition = new Vector3(0f, 0.18f, 0f);
		this.transformBodyLower.localPosition = Vector3.zero;
		this.transformArmUpperLeft.localPosition = new Vector3(0f, 0.18f, 0f);
		this.transformArmUpperRight.localPosition = new Vector3(0f, 0.18f, 0f);
		this.transformArmLowerLeft.localPosition = new Vector3(0f, -0.228f, 0f);
		this.transformArmLowerRight.localPosition = new Vector3(0f, -0.228f, 0f);
		this.transformLegUpperLeft.localPosition = Vector3.zero;
		this.transformLegUpperRight.localPosition = Vector3.zero;
		this.transformLegLowerLeft.localPosition = new Vector3(0f, -0.39f, 0f);
		this.transformLegLowerRight.localPosition = new Vector3(0f, -0.39f, 0f);
		this.transformHandLeft.localPosition = new Vector3(0f, -0.24f, 0f);
		this.transformHandRight.localPosition = new Vector3(0f, -0.24f, 0f);
		this.transformBodyLower.localEulerAngles = Vector3.zero;
		// The chosen string is stored as walkStyle. It is a 50/50 pick.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			this.walkStyle = "walk";
		}
		else
		{
			this.walkStyle = "walk arms up";
		}
		// Range(0, 4) gives 0..3, so this gives a 1-in-4 chance.
		if (UnityEngine.Random.Range(0, 4) == 0)
		{
			this.canBeCaughtByPhysicsProp = true;
		}
		else
		{
			this.canBeCaughtByPhysicsProp = false;
		}
		// PlayerPrefs.GetInt returns 0 when the key is missing, so skinTone stays 0 unless
		// "variation" is exactly 1.
		if (PlayerPrefs.GetInt("variation") == 1)
		{
			// The product of two uniform values in [0,1] leans toward low values, with a mean of
			// 0.25.
			this.skinTone = UnityEngine.Random.value * UnityEngine.Random.value;
		}
		else
		{
			this.skinTone = 0f;
		}
		// This runs after both lists are cleared at 123–124.
		this.RemoveThrowingWeapons();
	}

	/// <summary>
	/// OnDisable undoes rig changes made during play, so the next OnEnable starts from the expected
	/// hierarchy.
	/// </summary>
	private void OnDisable()
	{
		// Each reparent happens only when the parent differs, so a body that is already intact is
		// left alone.
		if (this.transformBodyUpper.parent != this.transformBase)
		{
			this.transformBodyUpper.parent = this.transformBase;
		}
		if (this.transformBodyLower.parent != this.transformBase)
		{
			this.transformBodyLower.parent = this.transformBase;
		}
		// Only the first hinge joint is re-enabled here. Any other joints keep whatever state they
		// had.
		if (!this.hingeJoints[0].enabled)
		{
			this.hingeJoints[0].enabled = true;
		}
		// Weapon removal is skipped while either global flag is set, and runs on every other
		// disable.
		if (!GameControl.control.changingScene && !GameControl.control.applicationIsQuitting)
		{
			this.RemoveThrowingWeapons();
		}
	}

	private float oldX;

	private float newX;

	private float walkTime;

	private float ragDollPercent;

	public ScriptTrigger scriptTrigger;

	public ScriptAnimator scriptAnimator;

	public ScriptPhysicsProp scriptPhysicsProp;

	public ScriptBowString scriptBowString;

	public ScriptBallOfDeath scriptBallOfDeath;

	public MeshRenderer meshRendererEyes;

	public Animator animator;

	public EnumZone zone;

	public EnumZone oldZone;

	public EnumCharacterAction action;

	public EnumMartialArt martialArtStyle;

	public EnumMartialArt martialArtStyleTarget;

	public EnumMartialArt specificMartialArtStyle;

	public EnumCombo combo1;

	public EnumCombo combo2;

	public EnumWeaponReaction weaponReaction;

	public EnumSide ragdollFacing;

	public EnumSpecialEnemy specialEnemy;

	public EnumSpecialType mySpecialType;

	public bool isRagdoll;

	public bool isDead;

	public bool isDeadFinal;

	public bool isBrawler;

	public bool isBoss;

	public bool isNemesis;

	public bool wasBoss;

	public bool isThrower;

	public bool isWeapon;

	public bool wasWeapon;

	/// <summary>
	/// OnEnable does not reset this flag, so it keeps whatever value earlier code left.
	/// </summary>
	public bool equipThrowingWeapon;

	public bool killedByRange;

	public bool killedByBallOfDeath;

	public bool aboutToBeHitByThrowingWeapon;

	public bool releasedThrowingWeapon;

	public bool noSwapMode;

	public bool killedBySawBlade;

	public bool isDeadlyTarget;

	public bool reachedTargetDistance;

	public bool throwerLeavingScene;

	public bool showDashSmoke;

	public bool followTarget;

	public bool caughtByPhysicsProp;

	public bool propFlipped;

	public bool cutInHalf;

	/// <summary>
	/// This is set only in Start, so it keeps the same value each time the instance is enabled
	/// again.
	/// </summary>
	public bool canCatchWeapon;

	/// <summary>
	/// This is rolled again on each enable with a 1-in-4 chance.
	/// </summary>
	public bool canBeCaughtByPhysicsProp;

	public bool isSpecial;

	public bool twoHitsAttached;

	public bool playFallSound;

	public bool throwerReady;

	public bool showBlindTrigger;

	public bool ignoreGreyOut;

	public bool wasThrown;

	public bool limbCollided;

	public bool death100;

	public bool delayed100;

	/// <summary>
	/// This is rolled 50/50 on every enable.
	/// </summary>
	public bool mirroredAttack;

	public bool isSwapping;

	public bool nudgeReverse;

	/// <summary>
	/// OnEnable does not reset this field.
	/// </summary>
	public bool canBeHit;

	public bool greyedOut;

	public bool hadASpecialStruggle;

	public bool isFreezing;

	public bool isBurning;

	public bool ballOfDeathFast;

	public bool ballHitEdge;

	public bool ragdollReverse;

	public bool airbourneNotHitGround;

	public bool bossEngaged;

	public bool blinkSign;

	public bool wearingHat;

	public bool isTutorialStandIn;

	public bool signEnabled;

	public bool dualColor;

	public bool fightMe;

	public string attackAnimationName;

	public string zLayer;

	/// <summary>
	/// Holds one of the two walk names chosen in OnEnable.
	/// </summary>
	public string walkStyle;

	public string[] customBrawlCombo;

	public float curveMoveTime;

	public float curveMoveTimeMax;

	public float oldCurveMoveTime;

	public float curveStart;

	public float curveEnd;

	/// <summary>
	/// This is 0 unless the "variation" preference is 1; in that case it lies in [0,1] and leans
	/// toward low values.
	/// </summary>
	public float skinTone;

	public float clearingDistance;

	public float frame2WaitTimer;

	public float transformRotateTarget;

	public float colorFadeWait;

	public float colorFadeCounter;

	public float colorFadeCounterMax;

	public float dieWait;

	public float propAngle;

	public float propMagnitude;

	public float delayedSpin;

	public float timerBallOfDeath;

	private float throwerDistance;

	private float throwerBossX;

	private float throwerBossXTarget;

	public float blinkTimer;

	private float blinkSignCounter;

	public float oldBaseX;

	public int attachedThrowingWeapon;

	public int attackNumber;

	public int strikingLimbNumber;

	public int poolNumber;

	public int bossLife;

	public int bossMinComboNumber;

	public int bossMaxComboNumber;

	public int attackIndexNormal;

	public int attackIndexWeapon;

	private EnumSide throwerSide;

	public Vector2 flyDirection;

	public Vector2 delayedDirection;

	public Quaternion propOffsetAngle;

	public SpriteRenderer spriteRendererBox;

	public SpriteRenderer spriteRendererHandRight;

	public SpriteRenderer spriteRendererHandRightSub1;

	public SpriteRenderer spriteRendererBlindIcon;

	public Canvas canvasSign;

	public UnityEngine.UI.Image imageSign;

	public I2.Loc.Localize loc;

	public TextMeshProUGUI textSign;

	public Transform transformBox;

	public Transform transformHandLeft;

	public Transform transformHandRight;

	public Transform transformHandRight2;

	public Transform transformHandRightSub1;

	public Transform transformHandRightSub2;

	public Transform transformFootLeft;

	public Transform transformFootRight;

	public Transform transformRotate;

	public Transform transformBase;

	public Transform transformThighRight;

	public Transform transformHeadCenter;

	public Transform transformHead;

	public Transform transformBodyUpper;

	public Transform transformBodyLower;

	public Transform transformHeadBand;

	public Transform transformEyes;

	public Transform transformArmUpperLeft;

	public Transform transformArmUpperRight;

	public Transform transformArmLowerLeft;

	public Transform transformArmLowerRight;

	public Transform transformLegUpperLeft;

	public Transform transformLegUpperRight;

	public Transform transformLegLowerLeft;

	public Transform transformLegLowerRight;

	public Transform transformGunFlare;

	public Transform transformGunEject;

	public Transform sourceTransform;

	public Transform targetTransform;

	public Transform transformContactPoint;

	public ParticleSystem particleSystemHandGun;

	public Rigidbody2D rigidbodyRotate;

	public BoxCollider2D boxColliderRotate;

	public CircleCollider2D circleCollider2DHead;

	public Color color;

	public Color colorBright;

	public Color colorCombo2;

	public Color oldZoneColor;

	public ScriptSwoosh[] scriptSwoosh;

	public AttackStats attackStats;

	public AttackStats oldAttackStats;

	public WeaponStats throwingWeaponStats;

	public WeaponStats chosenWeapon;

	public ScriptWeaponDrop scriptWeaponDropRight;

	public ScriptWeaponDrop scriptWeaponDropLeft;

	public List<string> comboString;

	public SpriteRenderer[] spriteRenderer;

	public SpriteRenderer[] spriteRendererStroke;

	public Rigidbody2D[] rigidbodies;

	/// <summary>
	/// OnDisable re-enables element 0 when it is off.
	/// </summary>
	public HingeJoint2D[] hingeJoints;

	public BoxCollider2D[] boxColliders;

	public DeathStats deathStats;

	public ScriptEnemy.BowStats bowStats;

	public ScriptMain.ThrowingWeaponList linkedThrowingWeapon;

	public ScriptMain.EnemyList enemyList;

	public SortingGroup sortingGroup;

	/// <summary>
	/// Filled once in Awake from Camera.main.
	/// </summary>
	private Camera MainCamera;

	/// <summary>
	/// 1000 entries, made up of ten permutations of 0..99 written by Start.
	/// </summary>
	public int[] attackListNormal = new int[1000];

	/// <summary>
	/// 150 entries, made up of ten permutations of 0..14 written by Start.
	/// </summary>
	public int[] attackListWeapon = new int[150];

	/// <summary>
	/// Cleared on every enable.
	/// </summary>
	public List<ThrowingWeaponCue> throwingWeaponCue = new List<ThrowingWeaponCue>();

	public List<int> attachedThrowingWeapons = new List<int>();

	public List<int> bossTypes = new List<int>();

	/// <summary>
	/// Its stage is set to 0 on every enable.
	/// </summary>
	public ScriptEnemy.RoutineDie routineDie = new ScriptEnemy.RoutineDie();
}
