/*
 * Runs a three-strike dash special against one enemy as a coroutine, plus small holder classes
 * that pair a GameObject with its script or hold a rival's name, score and Steam ID. The coroutine
 * picks a target by index or by search, cancels early if none is found, then isolates and faces
 * that enemy. It repeats a cycle twice: dash in, hit, slide through, hold, turn around. A third,
 * finishing strike sets forceDeath, starts the enemy's death, slows time and shakes the camera.
 * Every phase reads and writes shared state on player and on the target's script, and the special
 * is opened with SpecialStart and closed with SpecialEnd.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;
using Steamworks;
using TwitchChatter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public partial class ScriptMain : MonoBehaviour
{
	public partial class ImpactList { public ImpactList (GameObject a, ScriptImpact s) { actor = a; script = s; } }
	/// <summary>
	/// Each holder class like this one only stores the GameObject and script passed to its
	/// constructor, so one list entry carries both.
	/// </summary>
	public class WeaponBeamList { public GameObject actor; public ScriptWeaponBeam script; public WeaponBeamList (GameObject a, ScriptWeaponBeam s) { actor = a; script = s; } }	
	public class FragmentList { public GameObject actor; public ScriptFragment script; public FragmentList (GameObject a, ScriptFragment s) { actor = a; script = s; } }
	public class WeaponZoneList { public GameObject actor; public ScriptWeaponZone script; public WeaponZoneList (GameObject a, ScriptWeaponZone s) { actor = a; script = s; } }
	public class BoostList { public GameObject actor; public ScriptBoost script; public BoostList (GameObject a, ScriptBoost s) { actor = a; script = s; } }
	public class HeadList { public GameObject actor; public ScriptFragment script; public HeadList (GameObject a, ScriptFragment s) { actor = a; script = s; } }
	public class BallList { public GameObject actor; public ScriptBallOfDeath script; public BallList (GameObject a, ScriptBallOfDeath s) { actor = a; script = s; } }
	public class BossFireList { public GameObject actor; public ScriptBossFire script; public BossFireList (GameObject a, ScriptBossFire s) { actor = a; script = s; } }
	/// <summary>
	/// Stores a rival's display name, score and Steam ID exactly as given.
	/// </summary>
	public class Rivals { public string name; public int score; public CSteamID id; public Rivals (string NAME, int SCORE, CSteamID ID) { name = NAME; score = SCORE; id = ID; } }	
	
	/// <summary>
	/// A suppliedEnemy of 0 or more is used directly as an index into enemyList, so it must be a
	/// valid index. Any negative value makes the coroutine search for a target instead.
	/// </summary>
	public IEnumerator SpecialSlideHit (int suppliedEnemy)
	{
		// Runs before the target check, so the null-target path below has to undo lockControls and
		// specialType itself instead of reaching SpecialEnd.
		SpecialStart (EnumSpecialType.SpecialSlideHit, EnumAttackType.Normal);
		// Each strike's reaction is picked at random from these names. The finishing pick is also
		// compared against these exact strings to set forceDeath, so a name changed here must
		// change in those comparisons too.
		string[] deathAnimations = { "neck hit", "tummy ache 1", "tummy ache 2", "stumble", "stun", "three sixty" };
		EnemyList enemyTarget;
		if (suppliedEnemy > -1)
		{
			enemyTarget = enemyList[suppliedEnemy];
		}
		else
		{
			enemyTarget = SpecialFindEnemyTarget (EnumSide.None);
		}
		// With no target the controls are released and the special is marked inactive, and the
		// coroutine ends without running another frame.
		if (enemyTarget == null)
		{
			lockControls = false;
			specialType = EnumSpecialType.NotActive;
			yield break;
		}
		else
		if (enemyTarget.script.isBrawler) { BrawlEnd (); }
		// A thrower's own coroutines are stopped so they cannot act on the enemy while this
		// sequence moves it.
		if (enemyTarget.script.isThrower) { enemyTarget.script.StopAllCoroutines (); }
		// The target's transformBox object stays inactive for the rest of this coroutine, because
		// nothing here turns it back on.
		enemyTarget.script.transformBox.gameObject.SetActive (false);
		ClearEnemies (enemyTarget.actor, 3f, true, null);
		SpecialFaceEachOther (enemyTarget, false);
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
		// Picks the style's move number and feeds it to the animator, then scans attackStats for
		// the entry named style, space, number, for example "X 3". The first match is assigned. If
		// nothing matches, the previous attack stats stay in effect.
		player.attackNumber = FindStyleMoves (player.martialArtStyle);
		player.animator.SetFloat ("Attack", player.attackNumber);
		for (int i = 0; i < scriptPlayStats.attackStats.Length; i++)
		{
			if (scriptPlayStats.attackStats [i].name == player.martialArtStyle + " " + player.attackNumber)
			{
				PlayerAssignAttackStats (i);
				break;
			}
		}
		player.attackAnimationName = player.martialArtStyle.ToString ();
		// Both branches make the same Zoom call, so facing has no effect on the zoom.
		if (player.transformRotateTarget < 90f) { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); }
		else { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); }
		float t = 0f;
		float start = player.actor.transform.position.x;
		float end;
		// A rotate target of 0 faces increasing x and 180 faces decreasing x. Above 90 the player
		// is right of the enemy, so the dash stops 0.6 to the enemy's right. Example: enemy at 5
		// gives end 5.6, or 4.4 from the left side.
		if (player.transformRotateTarget > 90f) { end = enemyTarget.actor.transform.position.x + 0.6f; }
		else { end = enemyTarget.actor.transform.position.x - 0.6f; }
		SetCurve (EnumCharacterAction.Attack, end);
		CreateImpact (EnumImpactName.Smoke, EnumImpactAction.OnMe, null, 360f, new Vector2 (), false, EnumColorScheme.None, new Color(), new Vector2 ());
		while (true)
		{
			// t grows by 10 per second, so the dash takes about 0.1 seconds. Clamping makes the
			// last lerp land exactly on end, and breaking after the yield shows that final
			// position for one frame.
			t += Time.deltaTime * 10f;
			if (t > 1f) { t = 1f; }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, t), player.actor.transform.position.y, player.actor.transform.position.z);
			// Scrubs the attack clip from its start up to hitPercent, so the contact pose is
			// reached exactly as the player arrives.
			player.animator.Play (player.attackAnimationName, 0, Mathf.Lerp (0f, player.attackStats.hitPercent, t));
			yield return null;
			if (t >= 1f) { break; }
		}
		enemyTarget.script.animator.Play (deathAnimations [UnityEngine.Random.Range (0, deathAnimations.Length)] );
		EnumImpactName puffSmoke = FindSmokeImpact ();
		// Puts the smoke at ground level 2 units behind the player. The last argument is (-1, 1)
		// only when the player faces decreasing x.
		if (player.transformRotateTarget > 90f) { CreateImpact (puffSmoke, EnumImpactAction.WorldPosition, null, 360f, new Vector2 (player.actor.transform.position.x - 2f, PlayGlobal.groundY), false, EnumColorScheme.None, new Color(), new Vector2 (-1f, 1f)); }
		else { CreateImpact (puffSmoke, EnumImpactAction.WorldPosition, null, 360f, new Vector2 (player.actor.transform.position.x + 2f, PlayGlobal.groundY), false, EnumColorScheme.None, new Color(), new Vector2 ()); }
		CreateImpact (EnumImpactName.DiamondExplode, EnumImpactAction.Attach, null, 90f, (Vector2) enemyTarget.script.transformBodyUpper.transform.position, false, EnumColorScheme.None, new Color(), new Vector2 ());
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
		ShowStandardBlood (enemyTarget.script, false);
		t = 0f;
		start = player.actor.transform.position.x;
		// The follow-through carries the player 2 units onward in the facing direction, past the
		// enemy's side.
		if (player.transformRotateTarget > 90f) { end = start - 2f; }
		else { end = start + 2f; }		
		while (true)
		{
			t += Time.deltaTime * 10f;
			if (t > 1f) { t = 1f; }
			// The square root eases the slide out. At t = 0.25 the player has already covered half
			// the distance, because sqrt(0.25) = 0.5.
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, Mathf.Pow (t, 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);
			// Once the clip has played past its end, it is pinned to the last frame so it does not
			// restart.
			if (player.animatorInfo.normalizedTime > 1f) player.animator.Play (player.attackAnimationName, 0, 1f);
			yield return null;
			if (t >= 1f) { break; }
		}
		t = 0f;
		while (true)
		{
			// Holds the final frame for about 0.15 seconds of scaled game time before turning.
			t += Time.deltaTime;
			player.animator.Play (player.attackAnimationName, 0, 1f);
			yield return null;
			if (t >= 0.15f) { break; }
		}
		// Turns back toward the enemy and applies the rotation directly, so the next dash starts
		// already facing it.
		if (enemyTarget.actor.transform.position.x > player.actor.transform.position.x) { player.transformRotateTarget = 0f; }
		else { player.transformRotateTarget = 180f; }
		player.transformRotate.rotation = Quaternion.Euler (0f, player.transformRotateTarget, 0f);
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
		// A fresh move is chosen for the second strike, so the stats and clip can differ from the
		// first.
		player.attackNumber = FindStyleMoves (player.martialArtStyle);
		player.animator.SetFloat ("Attack", player.attackNumber);
		for (int i = 0; i < scriptPlayStats.attackStats.Length; i++)
		{
			if (scriptPlayStats.attackStats [i].name == player.martialArtStyle + " " + player.attackNumber)
			{
				PlayerAssignAttackStats (i);
				break;
			}
		}
		player.attackAnimationName = player.martialArtStyle.ToString ();
		t = 0f;
		start = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90f) { end = enemyTarget.actor.transform.position.x + 0.6f; }
		else { end = enemyTarget.actor.transform.position.x - 0.6f; }
		float endOvershoot;
		// The curve target is pushed 2 units beyond end in the travel direction, while the lerp
		// still stops at end. Example: player at 8 with end 5.6 gives endOvershoot 3.6.
		if (end < player.actor.transform.position.x) { endOvershoot = end - 2f; }
		else { endOvershoot = end + 2f; }		
		SetCurve (EnumCharacterAction.Attack, endOvershoot);
		CreateImpact (EnumImpactName.Smoke, EnumImpactAction.OnMe, null, 360f, new Vector2(), false, EnumColorScheme.None, new Color(), new Vector2 ());
		while (true)
		{
			t += Time.deltaTime * 10f;
			if (t > 1f) { t = 1f; }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, t), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play (player.attackAnimationName, 0, Mathf.Lerp (0f, player.attackStats.hitPercent, t));
			yield return null;
			if (t >= 1f) { break; }
		}
		if (player.transformRotateTarget < 90f) { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); } else { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); }
		// Flips the enemy so each hit spins it around. A rotate target of 0 becomes 180, and any
		// other value becomes 0.
		if (enemyTarget.script.transformRotateTarget == 0f) { enemyTarget.script.transformRotateTarget = 180f; }
		else { enemyTarget.script.transformRotateTarget = 0f; }
		enemyTarget.script.transformRotate.rotation = Quaternion.Euler (0f, enemyTarget.script.transformRotateTarget, 0f);
		// The second reaction is drawn independently of the first, so it may repeat the same
		// animation.
		enemyTarget.script.animator.Play (deathAnimations [UnityEngine.Random.Range (0, deathAnimations.Length)]);
		puffSmoke = FindSmokeImpact ();
		if (player.transformRotateTarget > 90f) { CreateImpact (puffSmoke, EnumImpactAction.WorldPosition, null, 360f, new Vector2 (player.actor.transform.position.x - 2f, PlayGlobal.groundY), false, EnumColorScheme.None, new Color(), new Vector2 (-1f, 1f)); }
		else { CreateImpact (puffSmoke, EnumImpactAction.WorldPosition, null, 360f, new Vector2 (player.actor.transform.position.x + 2f, PlayGlobal.groundY), false, EnumColorScheme.None, new Color(), new Vector2 ()); }
		CreateImpact (EnumImpactName.DiamondExplode, EnumImpactAction.Attach, null, 90f, (Vector2) enemyTarget.script.transformBodyUpper.transform.position, false, EnumColorScheme.None, new Color(), new Vector2());
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
		t = 0f;
		start = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90f) { end = start - 2f; }
		else { end = start + 2f; }			
		while (true)
		{
			t += Time.deltaTime * 10f;
			if (t > 1f) { t = 1f; }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, Mathf.Pow (t, 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);
			if (player.animatorInfo.normalizedTime > 1f) player.animator.Play (player.attackAnimationName, 0, 1f);
			yield return null;
			if (t >= 1f) { break; }
		}
		t = 0f;
		while (true)
		{
			t += Time.deltaTime;
			player.animator.Play (player.attackAnimationName, 0, 1f);
			yield return null;
			if (t >= 0.15f) { break; }
		}
		if (enemyTarget.actor.transform.position.x > player.actor.transform.position.x) { player.transformRotateTarget = 0f; }
		else { player.transformRotateTarget = 180f; }
		player.transformRotate.rotation = Quaternion.Euler (0f, player.transformRotateTarget, 0f);
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.Miss, false, false, false, false);
		player.attackNumber = FindStyleMoves (player.martialArtStyle);
		player.animator.SetFloat ("Attack", player.attackNumber);
		for (int i = 0; i < scriptPlayStats.attackStats.Length; i++)
		{
			if (scriptPlayStats.attackStats [i].name == player.martialArtStyle + " " + player.attackNumber)
			{
				PlayerAssignAttackStats (i);
				break;
			}
		}
		player.attackAnimationName = player.martialArtStyle.ToString ();
		t = 0f;
		start = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90f) { end = enemyTarget.actor.transform.position.x + 0.6f; }
		else { end = enemyTarget.actor.transform.position.x - 0.6f; }
		if (end < player.actor.transform.position.x) { endOvershoot = end - 2f; }
		else { endOvershoot = end + 2f; }		
		SetCurve (EnumCharacterAction.Attack, endOvershoot);
		// The third strike follows the same dash timing as the first two, with a new move looked
		// up just above.
		CreateImpact (EnumImpactName.Smoke, EnumImpactAction.OnMe, null, 360f, new Vector2 (), false, EnumColorScheme.None, new Color(), new Vector2 ());
		while (true)
		{
			t += Time.deltaTime * 10f;
			if (t > 1f) { t = 1f; }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, t), player.actor.transform.position.y, player.actor.transform.position.z);
			player.animator.Play (player.attackAnimationName, 0, Mathf.Lerp (0f, player.attackStats.hitPercent, t));
			yield return null;
			if (t >= 1f) { break; }
		}
		if (player.transformRotateTarget < 90f) { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); } else { scriptCamera.Zoom (MainCamera.orthographicSize, 2f, 0f); }
		if (enemyTarget.script.transformRotateTarget == 0f) { enemyTarget.script.transformRotateTarget = 180f; }
		else { enemyTarget.script.transformRotateTarget = 0f; }
		enemyTarget.script.transformRotate.rotation = Quaternion.Euler (0f, enemyTarget.script.transformRotateTarget, 0f);			
		// The finishing hit adds the large blood and power sounds, and calls ShowStandardBlood
		// with true instead of false.
		CreateImpact (EnumImpactName.DiamondExplode, EnumImpactAction.Attach, null, 90f, (Vector2) enemyTarget.script.transformBodyUpper.transform.position, false, EnumColorScheme.None, new Color(), new Vector2 ());
		AudioManager.audioManager.Hit (player.specificMartialArtStyle, EnumMartialArt.GetHit, false, false, false, false);
		AudioManager.audioManager.Play ("blood large");
		AudioManager.audioManager.Play ("power");
		ShowStandardBlood (enemyTarget.script, true);
		// All six names are covered by the comparisons below, so forceDeath is always set to the
		// matching death before DieStart runs.
		string debugDeath = deathAnimations [UnityEngine.Random.Range (0, deathAnimations.Length)];
		if (debugDeath == "neck hit") forceDeath = EnumDeath.NeckHit;
		if (debugDeath == "tummy ache 1") forceDeath = EnumDeath.TummyAche1;
		if (debugDeath == "tummy ache 2") forceDeath = EnumDeath.TummyAche2;
		if (debugDeath == "stumble") forceDeath = EnumDeath.Stumble;
		if (debugDeath == "stun") forceDeath = EnumDeath.Stun;
		if (debugDeath == "three sixty") forceDeath = EnumDeath.ThreeSixty;
		// The side passed to DieStart is where the enemy stands relative to the player: Left when
		// its x is smaller, otherwise Right.
		if (enemyTarget.actor.transform.position.x < player.actor.transform.position.x) { enemyTarget.script.DieStart (EnumSide.Left); }
		else { enemyTarget.script.DieStart (EnumSide.Right); }		
		// Pins the player on the contact pose for the slow-motion moment that follows.
		player.animator.Play (player.attackAnimationName, 0, player.attackStats.hitPercent);
		SetSlowTime (0f, 0.05f, 0.5f, 0.5f, 0.25f, false, false, false, false);
		// A Hand contact point, or any whose name contains "Elbow", shakes the right arm on layer
		// 1. Foot or Knee shakes the right leg. Any other contact point plays no shake.
		if (player.attackStats.contactPoint == EnumContactPoint.Hand || player.attackStats.contactPoint.ToString ().Contains ("Elbow")) { player.animator.Play ("Shake Arm Right", 1); }
		if (player.attackStats.contactPoint == EnumContactPoint.Foot || player.attackStats.contactPoint == EnumContactPoint.Knee) { player.animator.Play ("Shake Leg Right", 1); }
		// The camera shake is skipped when the option disables it. Otherwise its direction depends
		// on which side of the enemy the player stands.
		if (!GameControl.control.optionSettings.noCameraShake)
		{
			if (player.actor.transform.position.x < enemyTarget.actor.transform.position.x) { setAnimator.Play ("Camera Shake HL", 1); }
			else { setAnimator.Play ("Camera Shake HR", 1); }
		}
		t = 0f;
		start = player.actor.transform.position.x;
		if (player.transformRotateTarget > 90f) { end = start - 2f; }
		else { end = start + 2f; }
		while (true)
		{
			// t grows by 2 per second here, so the final slide takes about 0.5 seconds, five times
			// longer than the earlier ones.
			t += Time.deltaTime * 2f;
			if (t > 1f) { t = 1f; }
			player.actor.transform.position = new Vector3 (Mathf.Lerp (start, end, Mathf.Pow (t, 0.5f)), player.actor.transform.position.y, player.actor.transform.position.z);
			if (player.animatorInfo.normalizedTime > 1f) player.animator.Play (player.attackAnimationName, 0, 1f);
			yield return null;
			if (t >= 1f) { break; }
		}
		// Clears the curve movement timer that SetCurve used during the dashes.
		player.curveMoveTime = 0f;
		enemyTarget.script.DropAndTakeWeapons (false);
		// If the animator is in throw mode, the player is put straight into a throw-ready state.
		// The "B" variant is used when the throwing weapon's martial art name contains "Throw".
		// Otherwise the flag for going from the special to throw-ready is cleared.
		if (player.animator.GetBool ("Throw Mode"))
		{
            if (player.throwingWeaponStats.martialArt.ToString().Contains("Throw"))
            {
                player.animator.Play("throw ready B");
            }
            else
            {
                player.animator.Play("throw ready");
            }
			player.action = EnumCharacterAction.ThrowReady;
		}
		else { player.animator.SetBool ("Special To Throw Ready", false); }
		// Closes the special opened by SpecialStart. Only this successful path reaches this call.
		SpecialEnd ();
	}
}
