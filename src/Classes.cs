/*
 * Plain state classes whose public fields other code reads and writes directly. They hold skill
 * timers and one-shot flags, co-op swap state, a serializable banner record with its UI
 * references, a slow-motion routine that moves through an enum of stages, an Auto record with a
 * zone and reaction timers, and an impact request bundle. The only logic is the slow-motion
 * routine's two methods and the impact constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skills
{
	public float speed = 1;
	
	//greyOut
	public float greyOutTimer;
	/// <summary>
	/// Each timer is paired with a Max field that holds its default ceiling; the running timer
	/// starts at zero until other code sets it.
	/// </summary>
	public float greyOutTimerMax = 10;
	public int timeSlowRepeats;

	//zone
	public float zoneTimer;
	public float zoneTimerMax = 10;
	
	//light switch
	public float lightUpTimer;
	public float lightUpTimerMax = 2;
	public int lightUpPulses;
	
	
	/// <summary>
	/// These start true, unlike the other flags in this class, which default to false.
	/// </summary>
	public bool weaponRackPickedUp = true;
	public bool firstTimeEnemy = true;
	
	public bool weaponRackDelivering;
	
	public bool horseMiniGameCued;
	public bool throwingMiniGameCued;
	public bool spiritChainCued;
	public bool lightSwordDelivering;
	public bool chainsawDelivering;
	public bool sniperRifleDelivering;
}

public class Coop
{
	public bool coopPlayersSwapping;
	public bool coopPlayer1Active;
	public bool player1Ready;
	public float coopPlayer2Life;
}

/// <summary>
/// Serializable so Unity can show and save the banner's image, animator, rect and localize
/// references in the inspector.
/// </summary>
[System.Serializable]
public class MomentBanner
{
	public bool active;
	public bool quick;
	public bool upDown;
	public bool dontDisplay;
	public float timer;
	public Image imageRight;
	public Animator animator;
	public RectTransform rect;
	public I2.Loc.Localize[] loc;
}

public class RoutineSlowMotion
{
	public enum EnumSlowMotionStage
	{
		Inactive,
		Setup,
		RampDown,
		Wait,
		RampUp
	};

	public bool active;
	public bool blind;
	public AudioSource timeslowLoop;
	public float ramp;
	public float rampMax;
	public float pause;
	public float oldButtonTimescale;
	/// <summary>
	/// Starts as Inactive, the enum's first value; Start moves it to Setup and BeginRampDown moves
	/// it to RampDown.
	/// </summary>
	public EnumSlowMotionStage stage;

	/// <summary>
	/// Marks the routine active, copies PlayGlobal.blind into this object's blind field and then
	/// clears the global, so the earlier value stays held here while the routine runs.
	/// </summary>
	public void Start()
	{
		active = true;

		//piggy back off existing blind mechanism
		blind = PlayGlobal.blind;
		PlayGlobal.blind = false;

		stage = EnumSlowMotionStage.Setup;
	}

	/// <summary>
	/// Sets ramp and rampMax to the same time, so ramp / rampMax starts at 1; for example, time 0.5
	/// gives ramp 0.5 and rampMax 0.5.
	/// </summary>
	public void BeginRampDown(float time)
	{
		stage = EnumSlowMotionStage.RampDown;
		ramp = time;
		rampMax = ramp;
	}
}

public class Auto
{
	public bool active;
	public EnumZone zone;
	public float reactionTime;
	public float reactionTimeMax;
}

public class ImpactSetup
{
	public EnumImpactName impactName;
	public EnumImpactAction impactAction;
	public ScriptEnemy scriptEnemy;
	public float impactAngle;
	public Vector2 worldPosition;
	public bool immediateRelease;
	public EnumColorScheme colorScheme;
	public Color customColor;
	public Vector2 flip;
	public Transform customFollowTarget;

	/// <summary>
	/// Arguments are positional and map one-to-one onto the fields in declaration order, so callers
	/// must pass them in exactly this order.
	/// </summary>
	public ImpactSetup(EnumImpactName IN, EnumImpactAction EIA, ScriptEnemy SE, float IA, Vector2 WP, bool IR, EnumColorScheme CS, Color CC, Vector2 F, Transform CFT)
	{
		impactName = IN;
		impactAction = EIA;
		scriptEnemy = SE;
		impactAngle = IA;
		worldPosition = WP;
		immediateRelease = IR;
		colorScheme = CS;
		customColor = CC;
		flip = F;
		customFollowTarget = CFT;
	}
}
