/*
 * A reusable prop runs a stage machine each frame. When enabled it resets and either drops from
 * above on chains (Dropping, BounceDown, BounceUp, RaisingChains) or, with no chains, starts
 * Active where it stands. On landing it may become a weapon by registering a weapon zone with
 * ScriptMain.SM. In Active it falls away when all its breakables are gone, its physics lifetime
 * runs out, or it leaves the camera's sides; Falling ends by disabling the object. CuePickup and
 * LateUpdate move it into the player's right hand and keep it there, and OnDisable rebuilds every
 * breakable so the next enable starts whole.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScriptProp : MonoBehaviour
{
	public string propName = "prop";

	[HideInInspector]
	public bool isWeapon;

	[HideInInspector]
	public bool isPickedUp;

	public bool cantBeAWeapon;

	public bool isBack;

	public bool notInHorrorShow;

	public EnumPropType type;

	public float width;

	public Color color;

	/// <summary>
	/// Breakable parts of the prop; Awake links each back to this prop, and once every one is
	/// inactive the Active stage sends the prop to Falling (an empty array never triggers this).
	/// </summary>
	public ScriptBreakable[] scriptBreakable;

	[HideInInspector]
	public Transform chains;

	[HideInInspector]
	public Transform followTarget;

	[HideInInspector]
	public float grabTimer;

	/// <summary>
	/// Seconds left before a Physics-type prop falls away; it counts down only while Active and not
	/// a weapon, and OnEnable resets it to 20.
	/// </summary>
	[HideInInspector]
	public float physicsLifeTimer;

	/// <summary>
	/// While positive it drops by 10 per second and blends the rotation from originalRotation (at
	/// 1) toward targetRotation (at 0), so a value of 1 takes 0.1 s.
	/// </summary>
	[HideInInspector]
	public float rotationTimer;

	[HideInInspector]
	public bool movingTowardsTarget;

	[HideInInspector]
	public bool followingTarget;

	[HideInInspector]
	public bool tilted;

	[HideInInspector]
	public Vector3 startPosition;

	[HideInInspector]
	public Quaternion startRotation;

	[HideInInspector]
	public EnumPropStage stage;

	[HideInInspector]
	public Quaternion targetRotation = Quaternion.Euler(0f, 0f, 0f);

	[HideInInspector]
	public Quaternion originalRotation;

	public TrailRenderer trailRenderer;

	private Camera MainCamera;

	/// <summary>
	/// Chain height captured in Awake so OnEnable can put the chains back after RaisingChains has
	/// moved them up.
	/// </summary>
	private float originalChainY;

	private void Awake()
	{
		for (int i = 0; i < scriptBreakable.Length; i++)
		{
			scriptBreakable[i].scriptProp = this;
		}
		if (chains != null)
		{
			originalChainY = chains.localPosition.y;
		}
	}

	private void OnEnable()
	{
		grabTimer = 0f;
		tilted = false;
		isWeapon = false;
		rotationTimer = 0f;
		isPickedUp = false;
		physicsLifeTimer = 20f;
		followingTarget = false;
		movingTowardsTarget = false;
		// Props with chains start at Dropping; props without them skip the drop and begin in
		// Active.
		stage = EnumPropStage.Dropping;
		targetRotation = Quaternion.identity;
		originalRotation = Quaternion.identity;
		base.transform.rotation = Quaternion.identity;
		if (chains != null)
		{
			chains.localPosition = new Vector3(0f, originalChainY, 0f);
			chains.gameObject.SetActive(true);
		}
		else
		{
			stage = EnumPropStage.Active;
		}
		if (trailRenderer != null)
		{
			trailRenderer.enabled = false;
		}
		MainCamera = Camera.main;
	}

	private void Update()
	{
		if (stage == EnumPropStage.Dropping)
		{
			// Falls at 25 units per second until it passes the ground line.
			base.transform.Translate(Vector3.down * Time.deltaTime * 25f);
			if (base.transform.position.y < PlayGlobal.groundY)
			{
				if (isBack)
				{
					AudioManager.audioManager.Play("house drop");
				}
				else
				{
					AudioManager.audioManager.Play("prop drop");
				}
				// Snaps to ground so any overshoot from the frame step does not carry into the
				// bounce.
				base.transform.position = new Vector3(base.transform.position.x, PlayGlobal.groundY, base.transform.position.z);
				stage = EnumPropStage.BounceDown;
				// Becomes a weapon only if it is front-layer, allowed, and no weapon drop is
				// queued; it also needs no excluded round, special or player style, both gameMode
				// and subMode not zero, and a position within 4 units of the player on x. It must
				// then pass a roll, e.g. chanceOfPropWeapon 30 lets 30 of the 100 values from
				// Range(0,100) through.
				if (!isBack && !cantBeAWeapon && ScriptMain.SM.player.weaponDropCue.Count == 0 && ScriptMain.SM.roundMod != EnumRoundMod.HorrorShow && ScriptMain.SM.player.martialArtStyle != EnumMartialArt.Prop && ScriptMain.SM.specialType != EnumSpecialType.SpecialMiniFight && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.GlorySword && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.GuanDao && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.Chainsaw && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.LightSword && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.LightSwordBlue && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.LightSwordPurple && ScriptMain.SM.player.specificMartialArtStyle != EnumMartialArt.LightSwordRed && UnityEngine.Random.Range(0, 100) < ScriptMain.SM.scriptPlayStats.chanceStats.chanceOfPropWeapon && (PlayGlobal.gameMode != 0 || PlayGlobal.subMode != 0) && Mathf.Abs(base.transform.position.x - ScriptMain.SM.player.actor.transform.position.x) < 4f)
				{
					bool flag = true;
					int num = 0;
					// Any active weapon zone within 2.4 units on x, or any active zone already
					// linked to a prop, blocks this prop from becoming a weapon.
					while (num < ScriptMain.SM.weaponZoneList.Count)
					{
						if (ScriptMain.SM.weaponZoneList[num].actor.activeSelf && (Mathf.Abs(base.transform.position.x - ScriptMain.SM.weaponZoneList[num].actor.transform.position.x) < 2.4f || ScriptMain.SM.weaponZoneList[num].script.linkedProp != null))
						{
							flag = false;
							break;
						}
						num++;
					}
					if (flag)
					{
						isWeapon = true;
						// The zone is always built from the first entry of weaponStats and linked
						// to this prop.
						ScriptMain.SM.CreateWeaponZone(ScriptMain.SM.scriptPlayStats.weaponStats[0], base.transform.position.x, this);
					}
				}
			}
		}
		else if (stage == EnumPropStage.BounceDown)
		{
			// Bounce sinks 0.25 below ground at 10 units per second, then rises back, snaps to
			// ground and starts raising the chains.
			base.transform.Translate(Vector3.down * Time.deltaTime * 10f);
			if (base.transform.position.y < PlayGlobal.groundY - 0.25f)
			{
				stage = EnumPropStage.BounceUp;
			}
		}
		else if (stage == EnumPropStage.BounceUp)
		{
			base.transform.Translate(Vector3.up * Time.deltaTime * 10f);
			if (base.transform.position.y > PlayGlobal.groundY)
			{
				base.transform.position = new Vector3(base.transform.position.x, PlayGlobal.groundY, base.transform.position.z);
				stage = EnumPropStage.RaisingChains;
			}
		}
		else if (stage == EnumPropStage.RaisingChains)
		{
			chains.transform.Translate(Vector3.up * Time.deltaTime * 10f);
			// Chains rise until their world y exceeds the camera's orthographic size, then hide
			// and the prop becomes Active.
			if (chains.position.y > MainCamera.orthographicSize)
			{
				stage = EnumPropStage.Active;
				chains.gameObject.SetActive(false);
			}
		}
		else if (stage == EnumPropStage.Falling)
		{
			// A frozen enemy prop is disabled at once instead of sinking.
			if (propName == "frozen enemy")
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				if (followingTarget)
				{
					followingTarget = false;
				}
				base.transform.Translate(Vector3.down * Time.deltaTime * 10f);
				// Sinks until 10 units below ground, then disables, which runs OnDisable's
				// rebuild.
				if (base.transform.position.y < PlayGlobal.groundY - 10f)
				{
					base.gameObject.SetActive(false);
				}
			}
		}
		// Not part of the else-if chain, so a prop that reached Active this frame is checked in
		// the same frame.
		if (stage == EnumPropStage.Active)
		{
			// flag2 ends true only when the array is non-empty and every breakable is inactive.
			bool flag2 = true;
			if (scriptBreakable.Length == 0)
			{
				flag2 = false;
			}
			for (int i = 0; i < scriptBreakable.Length; i++)
			{
				if (scriptBreakable[i].gameObject.activeSelf)
				{
					flag2 = false;
					break;
				}
			}
			if (type == EnumPropType.Physics && physicsLifeTimer > 0f && !isWeapon)
			{
				physicsLifeTimer -= Time.deltaTime;
				if (physicsLifeTimer <= 0f)
				{
					stage = EnumPropStage.Falling;
				}
			}
			if (flag2)
			{
				stage = EnumPropStage.Falling;
			}
			// Off-screen test uses the prop's half width plus a 1-unit margin, and weapons are
			// exempt. The right-side test is skipped during SpecialHorse and SpecialRunRound, but
			// the left one always applies. E.g. camera x 0, cameraWidth 10, width 2 falls when x >
			// 12 or x < -12.
			if (!isWeapon && ((ScriptMain.SM.specialType != EnumSpecialType.SpecialHorse && ScriptMain.SM.specialType != EnumSpecialType.SpecialRunRound && base.transform.position.x - width / 2f > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f) || base.transform.position.x + width / 2f < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f))
			{
				stage = EnumPropStage.Falling;
				if (chains != null)
				{
					chains.gameObject.SetActive(false);
				}
			}
		}
		if (rotationTimer > 0f)
		{
			rotationTimer -= Time.deltaTime * 10f;
			if (rotationTimer < 0f)
			{
				rotationTimer = 0f;
			}
			base.transform.rotation = Quaternion.Lerp(targetRotation, originalRotation, rotationTimer);
		}
	}

	private void LateUpdate()
	{
		// A vanished target stops the follow, but a pickup still in progress keeps lerping toward
		// it.
		if (followTarget != null && !followTarget.gameObject.activeSelf)
		{
			followingTarget = false;
		}
		// Before Pickup runs, this waits for the player's animator to leave Throw Mode. After that
		// grabTimer drops from 1 to 0 at 5 per unscaled second, so the 0.2 s grab ignores time
		// scale. At grabTimer 0.5 the prop sits halfway between its start pose and the hand, and
		// at 0 it switches to plain following.
		if (movingTowardsTarget)
		{
			if (isPickedUp)
			{
				grabTimer -= Time.unscaledDeltaTime * 5f;
				if (grabTimer <= 0f)
				{
					grabTimer = 0f;
					followingTarget = true;
					movingTowardsTarget = false;
				}
				base.transform.position = Vector3.Lerp(followTarget.position, startPosition, grabTimer);
				base.transform.rotation = Quaternion.Lerp(followTarget.rotation, startRotation, grabTimer);
			}
			else if (!ScriptMain.SM.player.animator.GetBool("Throw Mode"))
			{
				Pickup();
			}
		}
		else if (followingTarget)
		{
			base.transform.position = followTarget.position;
			base.transform.rotation = followTarget.rotation;
		}
		if (trailRenderer != null)
		{
			if (!followingTarget)
			{
				trailRenderer.enabled = false;
			}
			else
			{
				// Clearing before re-enabling stops the trail from drawing a streak from where it
				// last ended.
				if (!trailRenderer.enabled)
				{
					trailRenderer.Clear();
				}
				trailRenderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Restores each breakable to shown, unbroken and with a zero fall timer. The collider and
	/// Rigidbody2D arrays are indexed by transformShards.Count, so they must be at least that long.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < scriptBreakable.Length; i++)
		{
			scriptBreakable[i].fallTimer = 0f;
			scriptBreakable[i].broken = false;
			scriptBreakable[i].gameObject.SetActive(true);
			// Without a face renderer the shard colliders and bodies are turned off. With one, the
			// face is shown, the shards object is hidden and the shard colliders and bodies are
			// turned on.
			if (scriptBreakable[i].faceRenderer == null)
			{
				for (int j = 0; j < scriptBreakable[i].transformShards.Count; j++)
				{
					if (scriptBreakable[i].boxCollider[j] != null)
					{
						scriptBreakable[i].boxCollider[j].enabled = false;
						scriptBreakable[i].shardRigidbody2D[j].simulated = false;
					}
					if (scriptBreakable[i].circleCollider[j] != null)
					{
						scriptBreakable[i].circleCollider[j].enabled = false;
						scriptBreakable[i].shardRigidbody2D[j].simulated = false;
					}
					if (scriptBreakable[i].polygonCollider[j] != null)
					{
						scriptBreakable[i].polygonCollider[j].enabled = false;
						scriptBreakable[i].shardRigidbody2D[j].simulated = false;
					}
					if (scriptBreakable[i].capsuleCollider[j] != null)
					{
						scriptBreakable[i].capsuleCollider[j].enabled = false;
						scriptBreakable[i].shardRigidbody2D[j].simulated = false;
					}
				}
			}
			else
			{
				scriptBreakable[i].faceRenderer.enabled = true;
				scriptBreakable[i].shards.SetActive(false);
				for (int k = 0; k < scriptBreakable[i].transformShards.Count; k++)
				{
					if (scriptBreakable[i].boxCollider[k] != null)
					{
						scriptBreakable[i].boxCollider[k].enabled = true;
						scriptBreakable[i].shardRigidbody2D[k].simulated = true;
					}
					if (scriptBreakable[i].circleCollider[k] != null)
					{
						scriptBreakable[i].circleCollider[k].enabled = true;
						scriptBreakable[i].shardRigidbody2D[k].simulated = true;
					}
					if (scriptBreakable[i].polygonCollider[k] != null)
					{
						scriptBreakable[i].polygonCollider[k].enabled = true;
						scriptBreakable[i].shardRigidbody2D[k].simulated = true;
					}
					if (scriptBreakable[i].capsuleCollider[k] != null)
					{
						scriptBreakable[i].capsuleCollider[k].enabled = true;
						scriptBreakable[i].shardRigidbody2D[k].simulated = true;
					}
				}
			}
			if (scriptBreakable[i].faceRenderer == null)
			{
				for (int l = 0; l < scriptBreakable[i].shardRenderers.Length; l++)
				{
					scriptBreakable[i].shardRenderers[l].sortingLayerName = "prop front";
				}
			}
			if (scriptBreakable[i].faceColliderBox != null)
			{
				scriptBreakable[i].faceColliderBox.enabled = true;
			}
			if (scriptBreakable[i].faceColliderCircle != null)
			{
				scriptBreakable[i].faceColliderCircle.enabled = true;
			}
			if (scriptBreakable[i].faceColliderPolygon != null)
			{
				scriptBreakable[i].faceColliderPolygon.enabled = true;
			}
			// Puts every shard back at its stored local position, rotation and scale.
			for (int m = 0; m < scriptBreakable[i].transformShards.Count; m++)
			{
				scriptBreakable[i].transformShards[m].localPosition = scriptBreakable[i].shardPosition[m];
				scriptBreakable[i].transformShards[m].localRotation = scriptBreakable[i].shardRotation[m];
				scriptBreakable[i].transformShards[m].localScale = scriptBreakable[i].shardScale[m];
			}
		}
	}

	/// <summary>
	/// Applies the sorting layer to all shard renderers and to each face renderer present.
	/// </summary>
	public void ChangeLayer(string sortingLayerName)
	{
		for (int i = 0; i < scriptBreakable.Length; i++)
		{
			for (int j = 0; j < scriptBreakable[i].shardRenderers.Length; j++)
			{
				scriptBreakable[i].shardRenderers[j].sortingLayerName = sortingLayerName;
			}
			if (scriptBreakable[i].faceRenderer != null)
			{
				scriptBreakable[i].faceRenderer.sortingLayerName = sortingLayerName;
			}
		}
	}

	/// <summary>
	/// Only flags the grab; LateUpdate calls Pickup when the player is out of Throw Mode.
	/// </summary>
	public void CuePickup()
	{
		movingTowardsTarget = true;
	}

	public void Pickup()
	{
		// grabTimer 1 makes LateUpdate's lerp begin exactly at the pose stored just below.
		grabTimer = 1f;
		isPickedUp = true;
		ChangeLayer("prop weapon");
		chains.gameObject.SetActive(false);
		startPosition = base.transform.position;
		startRotation = base.transform.rotation;
		ScriptMain.SM.player.linkedProp = this;
		followTarget = ScriptMain.SM.player.transformHandRight;
		ScriptMain.SM.player.weaponHitCounter = 5;
	}

	/// <summary>
	/// Returns a weapon prop to Active; with isWeapon cleared, the off-screen and lifetime checks
	/// apply to it again.
	/// </summary>
	public void Deactivate()
	{
		isWeapon = false;
		followingTarget = false;
		ChangeLayer("prop front");
		stage = EnumPropStage.Active;
	}
}
