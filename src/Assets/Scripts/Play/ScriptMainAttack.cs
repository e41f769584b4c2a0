/*
 * Handles the player's side of combat: taking a hit, dying, recovering, choosing the limb that
 * lands an attack, dropping a held weapon and spawning kill impacts. It also builds the weighted
 * lookup tables and enemy playlist for a level or survival stage. PlayerGetHit either consumes the
 * shield or removes one life, then hands off to PlayerDie at zero. It sets lockControls, which
 * PlayerRecoverFromHit later clears. EnemyStreamInit reads level data (indexed as group level/50,
 * entry level%50) or survival stats and writes the shared enemyStream, drop, death-duration and
 * weapon-reaction tables.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ScriptMain : MonoBehaviour
{
	/// <summary>
	/// With the shield up, a hit only removes the shield and costs no life. The state resets after
	/// the if/else and the Twitch handling still run in both cases.
	/// </summary>
	public void PlayerGetHit(ScriptEnemy scriptEnemy)
	{
		if (player.shieldOn)
		{
			player.shieldOn=false;
			player.animatorShield.Play("shield (off)");
			AudioManager.audioManager.Play("shield off");
			CreateMomentBanner("banner/shield off",200,new Color(150.0f/255.0f,60.0f/255.0f,150.0f/255.0f),2.0f,false,true,1.0f);
		}
		else
		{
			// Coop survival keeps a separate life bar for each player, so the bar and regen ring
			// belong to whichever player is active. Single play always uses player.lifeSlider.
			Slider playerLifeSlider;
			if (PlayGlobal.gameMode==EnumGameMode.Survival && PlayGlobal.subMode==EnumSubMode.CoopSurvival)
			{
				if (GameControl.control.coop.coopPlayer1Active)
				{
					playerLifeSlider=player.lifeSlider;
					playerRegenImage=scriptUIPlay.imagePlayer1Regen3;
				}
				else
				{
					playerLifeSlider=scriptUIPlay.sliderLifeBar3CoopPlayer2;
					playerRegenImage=scriptUIPlay.imagePlayer2Regen;
				}
			}
			else
			{
				playerLifeSlider=player.lifeSlider;
				// Only one of the 3-, 5- and 10-life regen rings is expected to be visible. If
				// more than one is, the later check wins. playerRegenImage is a field, so if none
				// is active it keeps its previous value.
				if (scriptUIPlay.imagePlayer1Regen3.gameObject.activeInHierarchy)
					playerRegenImage=scriptUIPlay.imagePlayer1Regen3;
				if (scriptUIPlay.imagePlayer1Regen5.gameObject.activeInHierarchy)
					playerRegenImage=scriptUIPlay.imagePlayer1Regen5;
				if (scriptUIPlay.imagePlayer1Regen10.gameObject.activeInHierarchy)
					playerRegenImage=scriptUIPlay.imagePlayer1Regen10;
			}
			if (playerLifeSlider.value>0)
			{ 
				// Show-off games and invincible test stats skip the decrement, but the UI refresh,
				// death check and hit effects below still run.
				if (!PlayGlobal.showOffGame)
					if (!scriptPlayStats.testStats.useTestStats || !scriptPlayStats.testStats.invincible)
						playerLifeSlider.value--;

				// The fill is the fraction of the ring's maximum life that remains. For example, 2
				// lives left on the 3-life ring gives 2/3 ≈ 0.67, and 4 left on the 10-life ring
				// gives 0.4.
				if (playerRegenImage==scriptUIPlay.imagePlayer1Regen3 || playerRegenImage==scriptUIPlay.imagePlayer2Regen)
					playerRegenImage.fillAmount=playerLifeSlider.value/3.0f;

				if (playerRegenImage==scriptUIPlay.imagePlayer1Regen5)
					playerRegenImage.fillAmount=playerLifeSlider.value/5.0f;

				if (playerRegenImage==scriptUIPlay.imagePlayer1Regen10)
					playerRegenImage.fillAmount=playerLifeSlider.value/10.0f;

				scriptUIPlay.textLife.text=((int)playerLifeSlider.value).ToString();

				if (PlayGlobal.gameMode!=EnumGameMode.Survival || PlayGlobal.subMode!=EnumSubMode.CoopSurvival)
				{
					scriptUIPlay.textLife2.text=((int)playerLifeSlider.value).ToString();
					if (scriptUIPlay.animatorHealthHint.gameObject.activeInHierarchy)
						scriptUIPlay.animatorHealthHint.Play("health hint",0,0.0f);
				}
				// The text was just written from the slider, so "1" means exactly one life left.
				// That shows the blood frame, and any other value hides it again.
				if (scriptUIPlay.textLife.text=="1")
				{
					gameobjectBloodFrame.SetActive(true);
					if (PlayGlobal.gameMode!=EnumGameMode.Survival || PlayGlobal.subMode!=EnumSubMode.CoopSurvival)
						AudioManager.audioManager.Play("last hit");
				}
				else
					gameobjectBloodFrame.SetActive(false);

				// Rogue runs store the remaining life separately for the normal and blind
				// variants, so it carries over between levels of that run.
				if (PlayGlobal.subMode==EnumSubMode.Rogue)
				{
					if (PlayerSave.rogueInNormalMode)
						PlayerSave.rogueLifeNormal=(int)player.lifeSlider.value;
					else
						PlayerSave.rogueLifeBlind=(int)player.lifeSlider.value;
				}

				// At zero the hitting enemy's x is passed on so PlayerDie can push the body away
				// from it.
				if (playerLifeSlider.value==0)
					PlayerDie(scriptEnemy.transform.position.x);
				else
				{
					// The glory sword can only trigger at one life left on the 10-life bar,
					// outside level 16, when not mid-throw and not already active. In story it
					// also needs more than 20 enemies still to kill; in survival that requirement
					// does not apply.
					if (level!=16 && !glorySwordActive && playerLifeSlider.value==1.0f && !player.animatorInfo.IsTag("Throw") && scriptUIPlay.sliderLifeBar10.gameObject.activeSelf && (PlayGlobal.gameMode==EnumGameMode.Story && numberOfEnemies-enemiesKilled>20 || PlayGlobal.gameMode==EnumGameMode.Survival))
					{
						// Precedence makes this (survival at survival level 9) OR a 40% roll, so
						// survival level 9 always starts it and everything else is a 40-in-100
						// chance.
						if (PlayGlobal.gameMode==EnumGameMode.Survival && PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]==9 || Random.Range(0,100)<40)
							StartCoroutine("SpecialGlorySword");
					}
					else if (playerLifeSlider.value==1.0f)
						CreateMomentBanner("banner/last hit",200,Color.blue,2.0f,false,false,1.0f);
				}

				// This indexes story level data even in survival, so level must be a valid index
				// there too.
				if (playerLifeSlider.value==1.0f && GameControl.control.levelDataGroup[level/50].levelData[level%50].multiRound==0)
					AudioManager.audioManager.Play("voice 70");

				if (PlayGlobal.gameMode==EnumGameMode.Story && PlayGlobal.subMode==EnumSubMode.Story && level==2)
					scriptUIPlay.animatorCanvasGeneral.Play("show life", 0, 0.0f);
				GameControl.control.SetAchievements(EnumAchievementType.TakeDamage);
			}
			PlayerBlink();
			// Controls stay locked until PlayerRecoverFromHit clears lockControls.
			lockControls=true;
			ScriptStreak.S.Streak(true);
			if (auto.active)
				auto.reactionTime=0.0f;
			CreateBloodEmitter(player.transformHeadCenter,0.0f, false, false, false);
			// Hits taken during the knife struggle special skip the slow-motion effect.
			if (specialType!=EnumSpecialType.SpecialKnifeStruggle)
				SetSlowTime(0.0f,0.5f,0.0f,1.0f, 0.25f, false, false, false,false);
			if (brawl.active)
				GameControl.control.brawlStats.gotHit=true;
		}
		tornadoKick=false;
		ReleaseRagdoll(false);
		player.swapAnimated=false;
		player.swapType=EnumSwapType.Nothing;
		player.enemyReaction=EnumEnemyReaction.None;
		// Stops every living, active enemy's current curve movement by zeroing its time and
		// finishing it. This keeps enemies from continuing scripted moves through the hit
		// reaction.
		for (int i=0;i<enemyList.Count;i++)
			if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead)
			{
				enemyList[i].script.curveMoveTime=0.0f;
				enemyList[i].script.CurveFinished();
			}
		// Enemies flagged fightMe are labelled with a chat username. Each hit they land is
		// announced and counted, and the name is added to the client's username list once, with
		// duplicates skipped.
		if (scriptEnemy.fightMe)
		{
			gameobjectTwitchEffect.SetActive(true);
			scriptUIPlay.textTwitchUsername.text=scriptEnemy.textSign.text+"<color=#56FF00> scores a hit!</color>";
			scriptUIPlay.gameobjectTwitchUsername.SetActive(true);
			scriptUIPlay.animatorUserName.Play("twitch username",0,0.0f);
			PlayGlobal.hitsOnPlayer++;
			scriptUIPlay.textTwitchHitsOnPlayer.text=PlayGlobal.hitsOnPlayer.ToString();
			if (!TwitchChatClient.singleton.usernames.Contains(scriptEnemy.textSign.text))
				TwitchChatClient.singleton.usernames.Add(scriptEnemy.textSign.text);
		}
	}
	public void PlayerDie(float x)
	{
		player.action=EnumCharacterAction.Dead;
		// One of these twelve death animations is picked at random and played from its start.
		string [] clips={"face grind","fall back","dive","roll","tummy ache 2","stumble","sit","face plant","flip half","half spin","flip back","three sixty"};
		player.animator.Play(clips[Random.Range(0,clips.Length)],0,0.0f);
		// The body slides one unit away from the killing enemy. For example, a player at x=3 hit
		// from x=5 curves to x=2.
		if (player.actor.transform.position.x>x)
			SetCurve(EnumCharacterAction.Dead,player.actor.transform.position.x+1);
		else
			SetCurve(EnumCharacterAction.Dead,player.actor.transform.position.x-1);		
		// In coop survival, enemies keep fighting while the other player still has life. In every
		// other case each living enemy's coroutines are stopped and it is sent to idle.
		if (!(PlayGlobal.gameMode==EnumGameMode.Survival && PlayGlobal.subMode==EnumSubMode.CoopSurvival && ((GameControl.control.coop.coopPlayer1Active && scriptUIPlay.sliderLifeBar3CoopPlayer2.value>0) || (!GameControl.control.coop.coopPlayer1Active && player.lifeSlider.value>0))))
			for (int i=0;i<enemyList.Count;i++)
				if (enemyList[i].actor.activeSelf && !enemyList[i].script.isDead && enemyList[i].script.animator.gameObject.activeInHierarchy)
				{
					enemyList[i].script.StopAllCoroutines();
					enemyList[i].script.animator.SetBool("Walk To Idle",true);
					Idle(enemyList[i].script,false);
				}
		// Story mode ends the level, and every other mode goes through the survival loss path.
		if (PlayGlobal.gameMode==EnumGameMode.Story)
			LevelLose();
		else
			SurvivalLose();
		AudioManager.audioManager.Play("player die");
		if (scriptUIPlay.rectKillCount.gameObject.activeSelf)
			killCounterAnimator.Play("show", 0, 0.0f);
	}
	/// <summary>
	/// Undoes the hit lock and gives the player two seconds by halting enemies. It then restores
	/// the action the player was in before the hit.
	/// </summary>
	void PlayerRecoverFromHit()
	{
		lockControls=false;
		HaltEnemies(2.0f);
		// In throw mode, a released weapon with an empty queue either rethrows (for the handgun)
		// or leaves throw mode. A non-empty queue sets up the next throw, and an unreleased weapon
		// returns to ThrowReady.
		if (player.animator.GetBool("Throw Mode"))
		{
			if (player.releasedThrowingWeapon)
			{
				if (player.throwingWeaponCue.Count==0)
				{
					if (player.throwingWeaponStats.martialArt==EnumMartialArt.BulletHandGun)
						PlayerThrowGun(true);
					else
					{
						player.animator.SetBool("Throw Mode",false);
						player.action=EnumCharacterAction.None;
					}
				}
				else
					PlayerSetThrow();
			}
			else
				player.action=EnumCharacterAction.ThrowReady;
		}
		else
			player.action=EnumCharacterAction.None;
	}
	/// <summary>
	/// Copies the attack entry at index i and immediately re-derives the contact limb. The contact
	/// point then always matches the new attack.
	/// </summary>
	void PlayerAssignAttackStats(int i)
	{
		player.attackStats=scriptPlayStats.attackStats[i];
		PlayerAssignContactPoint();
	}
	/// <summary>
	/// Mirrored attacks use the left limb. Foot and hand attacks always throw from the right limb
	/// whether mirrored or not. Knee, elbow and head leave the throw point unchanged, and an
	/// unmatched contact point keeps the previous transform.
	/// </summary>
	public void PlayerAssignContactPoint()
	{
		if (player.attackStats.contactPoint==EnumContactPoint.Foot)
		{
			if (player.mirroredAttack)
				player.transformContactPoint=player.transformFootLeft;
			else
				player.transformContactPoint=player.transformFootRight;
			player.transformThrowPoint=player.transformFootRight;
		}
		if (player.attackStats.contactPoint==EnumContactPoint.Hand)
		{
			if (player.mirroredAttack)
				player.transformContactPoint=player.transformHandLeft;
			else
				player.transformContactPoint=player.transformHandRight;
			player.transformThrowPoint=player.transformHandRight;
		}
		if (player.attackStats.contactPoint==EnumContactPoint.Knee)
		{
			if (player.mirroredAttack)
				player.transformContactPoint=player.transformLegLowerLeft;
			else
				player.transformContactPoint=player.transformLegLowerRight;
		}
		// Matches by enum name, so any contact-point value whose name contains "Elbow" maps to the
		// lower arm.
		if (player.attackStats.contactPoint.ToString().Contains("Elbow"))
		{
			if (player.mirroredAttack)
				player.transformContactPoint=player.transformArmLowerLeft;
			else
				player.transformContactPoint=player.transformArmLowerRight;
		}
		// Head contact ignores mirroring since there is a single head transform.
		if (player.attackStats.contactPoint==EnumContactPoint.Head)
			player.transformContactPoint=player.transformHeadCenter;
	}
	/// <summary>
	/// A linked prop takes priority. It is reset upright on the ground line and deactivated, and
	/// any hand weapon is left untouched in that case.
	/// </summary>
	public void PlayerDisableWeapon()
	{
		if (player.linkedProp != null)
		{		
			player.linkedProp.transform.rotation=Quaternion.identity;
			player.linkedProp.transform.position=new Vector3(player.linkedProp.transform.position.x, PlayGlobal.groundY, 0.0f);
			player.linkedProp.movingTowardsTarget=false;
			player.linkedProp.Deactivate();
			player.linkedProp=null;
		}
		else
		{
			if (player.scriptWeaponDropRight != null)
			{
				// With angle 0 the direction is (sin 0, cos 0, 0) × 20 = (0, 20, 0), so the
				// dropped weapon flies straight up and is told not to land.
				float angle=0.0f;
				player.scriptWeaponDropRight.flying=true;
				player.scriptWeaponDropRight.direction=new Vector3(Mathf.Sin(angle*Mathf.Deg2Rad),Mathf.Cos(angle*Mathf.Deg2Rad),0.0f)*20.0f;
				player.scriptWeaponDropRight.imageMain.sprite=player.scriptWeaponDropRight.weaponStats.imageFly;
				player.scriptWeaponDropRight.dontHitGround=true;
				// Weapons not taken from the rack are drawn at half opacity while they fly off.
				if (!weaponCameFromRack)
					player.scriptWeaponDropRight.imageMain.color=new Color(player.scriptWeaponDropRight.imageMain.color.r,player.scriptWeaponDropRight.imageMain.color.g,player.scriptWeaponDropRight.imageMain.color.b,0.5f);
				// Dropping the chainsaw stops every audio source currently holding the "chainsaw
				// hum" clip, so the idle hum does not keep playing.
				if (player.scriptWeaponDropRight.weaponStats.martialArt==EnumMartialArt.Chainsaw)
					for (int i = 0; i<AudioManager.audioManager.audioSources.Count; i++)
						if (AudioManager.audioManager.audioSources[i].source.clip!=null && AudioManager.audioManager.audioSources[i].source.clip.name=="chainsaw hum")
							AudioManager.audioManager.audioSources[i].source.Stop();
			}
			if (player.scriptWeaponDropLeft != null)
				player.scriptWeaponDropLeft.gameObject.SetActive(false);
			// The hand sprites and both weapon references are cleared last. The weapon scripts are
			// still needed above while they are being configured.
			player.spriteRendererHandRightSub1.sprite=null;
			player.spriteRendererHandRight.sprite=null;
			player.scriptWeaponDropRight=null;
			player.scriptWeaponDropLeft=null;
		}
	}
	/// <summary>
	/// Stops a move toward an enemy target if that enemy died or was deactivated on the way,
	/// returning the player to idle with no target. Other actions and non-enemy targets are left
	/// alone.
	/// </summary>
	void PlayerCancelAttack()
	{
		if (player.action==EnumCharacterAction.MoveLeft || player.action==EnumCharacterAction.MoveRight)
			if (player.targetFound==EnumTargetFound.Enemy)
				if (!enemyList[player.targetNumber].actor.activeSelf || enemyList[player.targetNumber].script.isDead)
				{
					player.curveMoveTime=0.0f;
					player.animator.Play("idle",0,0.0f);
					player.action=EnumCharacterAction.None;
					player.targetFound=EnumTargetFound.None;
				}
	}
	/// <summary>
	/// Picks kill effects from what the player holds. A ducking weapon hit and Prop-style weapons
	/// spawn no effect.
	/// </summary>
	void PlayerBasicKillImpact(EnemyList enemy)
	{
		bool holdingWeapon;
		if (player.scriptWeaponDropRight==null)
			holdingWeapon=false;
		else
			holdingWeapon=true;
		if (holdingWeapon)
		{
			if (!player.duckWeapon)
			{	
				// Instant-kill weapons draw a bloodline at the enemy's upper body, rotated to the
				// attack angle, in world space.
				if (player.scriptWeaponDropRight.weaponStats.instantKill)
				{
					EnumImpactName impactName=EnumImpactName.Bloodline;
					EnumImpactAction impactAction=EnumImpactAction.WorldPosition;
					float angle=player.attackStats.angle;
					CreateImpact(impactName, impactAction, null, angle, enemy.script.transformBodyUpper.position, false, EnumColorScheme.None, default(Color), default(Vector2), null);
				}
				else
				{
					if (player.martialArtStyle!=EnumMartialArt.Prop)
					{
						EnumImpactName impactName=EnumImpactName.Slash;
						EnumImpactAction impactAction=EnumImpactAction.FollowPlayerAttack;
						Transform tip=player.scriptWeaponDropRight.transformTip;
						// Ordinary weapons spawn a slash that follows the attack from the weapon's
						// tip transform.
						CreateImpact(impactName, impactAction, null, 360, default(Vector2), true, EnumColorScheme.None, default(Color), default(Vector2), tip);
					}
				}
			}
		}
		else
		{
			// Unarmed kills stack two effects that both follow the attack.
			CreateImpact(EnumImpactName.Oval, EnumImpactAction.FollowPlayerAttack, null, 360, default(Vector2), true, EnumColorScheme.None, default(Color), default(Vector2), null);
			CreateImpact(EnumImpactName.OrangeHit, EnumImpactAction.FollowPlayerAttack, null, 360, default(Vector2), true, EnumColorScheme.None, default(Color), default(Vector2), null);
		}
	}
	/// <summary>
	/// The counterpart to the shield-off branch of PlayerGetHit. The next hit is absorbed while
	/// shieldOn is true.
	/// </summary>
	public void PlayerShieldOn()
	{
		player.shieldOn=true;
		player.animatorShield.Play("shield (on)",0,0.0f);
		CreateMomentBanner("banner/shield on",200,new Color(150.0f/255.0f,60.0f/255.0f,150.0f/255.0f),2.0f,false,true,1.0f);
		AudioManager.audioManager.Play("shield on");
	}
	public void BarIncrease(string animation)
	{
		// The object is activated first, but Play still needs it to be active in the hierarchy,
		// which an inactive parent can prevent. The sound plays either way.
		barIncreaseAnimator.gameObject.SetActive(true);
		if (barIncreaseAnimator.gameObject.activeInHierarchy)
			barIncreaseAnimator.Play(animation,0,0.0f);
		AudioManager.audioManager.Play("bar increase");
	}
	void PlayerBlink()
	{
		// The closed-eye texture is only swapped in when eyes are shown. The half-second timer is
		// set regardless.
		player.blinkTimer=0.5f;
		if (GameControl.control.toggleShowEyes.isOn)
			player.meshRendererEyes.material.SetTexture("_EyeTex",GameControl.control.textureEyesClosed);
	}
	/// <summary>
	/// Builds every per-run lookup table. Each option fills as many consecutive slots as its
	/// weight, so slot counts act as percentages (or per-mille for death duration).
	/// </summary>
	void EnemyStreamInit()
	{
		int count=0;		
		enemyStream.startupTimer=1;
		if (PlayGlobal.gameMode==EnumGameMode.Story)
		{
			// Story uses a single row in which each enemyStats index is repeated by its percent.
			// For example, percents 70 and 30 give 70 slots of 0 followed by 30 of 1.
			enemyStream.percent=new int [1,100];
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].enemyStats.Length;i++)
				for (int j=0;j<GameControl.control.levelDataGroup[level/50].levelData[level%50].enemyStats[i].percent;j++)
				{
					enemyStream.percent[0,count]=i;
					++count;
				}
		}
		else
		{
			// Test stats with a survival tier of 0 or more override the tower's starting speed for
			// the current survival level.
			if (scriptPlayStats.testStats.useTestStats && scriptPlayStats.testStats.survivalTier>-1)
				enemyStream.survivalStartingSpeed=scriptPlayStats.testStats.survivalSpeed;
			else
				enemyStream.survivalStartingSpeed=scriptPlayStats.survivalTower[(int)PlayerSave.survivalMode].level[PlayerSave.survivalLevel[(int)PlayerSave.survivalMode]].speed;
			enemyStream.killRequirementCounter=0;
			// Survival builds one 100-slot row per enemyPercent entry.
			enemyStream.percent=new int [scriptPlayStats.survivalStats[survivalStage].enemyPercent.Length,100];
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].enemyPercent.Length;i++)
			{
				count=0;
				for (int j=0;j<scriptPlayStats.survivalStats[survivalStage].enemyPercent[i].percentGrey;j++)
				{
					enemyStream.percent[i,count]=0;
					++count;
				}
				for (int j=0;j<scriptPlayStats.survivalStats[survivalStage].enemyPercent[i].percentGreen;j++)
				{
					enemyStream.percent[i,count]=1;
					++count;
				}
				for (int j=0;j<scriptPlayStats.survivalStats[survivalStage].enemyPercent[i].percentBlue;j++)
				{
					enemyStream.percent[i,count]=2;
					++count;
				}
				for (int j=0;j<scriptPlayStats.survivalStats[survivalStage].enemyPercent[i].percentThree;j++)
				{
					enemyStream.percent[i,count]=3;
					++count;
				}
				// The remaining slots up to 100 are filled with type 4. For example, grey 30,
				// green 20, blue 10 and three 0 give slots 0–29=0, 30–49=1, 50–59=2 and 60–99=4.
				int index=count;
				for (int j=0;j<100-index;j++)
				{
					enemyStream.percent[i,count]=4;
					++count;
				}
			}
			// The three- and four-hit combo lists are reshuffled each time a survival stream is
			// initialised.
			survivalMode.three=GameControl.control.Shuffle(new List<EnumCombo>{EnumCombo.ooo, EnumCombo.xoo, EnumCombo.oxo, EnumCombo.xxo});
			survivalMode.four=GameControl.control.Shuffle(new List<EnumCombo>{EnumCombo.oooo, EnumCombo.xooo, EnumCombo.oxoo, EnumCombo.ooxo, EnumCombo.xxoo, EnumCombo.oxxo, EnumCombo.xoxo, EnumCombo.xxxo});
			scriptUIPlay.UpdateSurvivalMap();
		}
		count=0;
		// throwingWeaponPercent and weaponDropPer10k are filled the same way in both modes. Each
		// weapon is repeated by its weight.
		for (int i=0;i<scriptPlayStats.throwingWeaponPercent.Length;i++)
		{
			for(int j=0;j<scriptPlayStats.throwingWeaponPercent[i].percent;j++)
			{
				throwingWeaponPercent[count]=scriptPlayStats.throwingWeaponPercent[i].weapon;
				count++;
			}
		}
		count=0;
		for (int i=0;i<scriptPlayStats.weaponDropPer10k.Length;i++)
		{
			for(int j=0;j<scriptPlayStats.weaponDropPer10k[i].percent;j++)
			{
				weaponDropPer10k[count]=scriptPlayStats.weaponDropPer10k[i].weapon;
				count++;
			}
		}
		count=0;
		// Only Drop entries are written, as many as the chance value, starting at slot 0. Both
		// tables restart at slot 0.
		if (PlayGlobal.gameMode==EnumGameMode.Story)
		{
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfWeaponHave;i++)
			{
				weaponDropHavePercent[count]=EnumWeaponDropType.Drop;
				count++;
			}
			count=0;
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfWeaponDrop;i++)
			{
				weaponDropDropPercent[count]=EnumWeaponDropType.Drop;
				count++;
			}
		}
		else
		{
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfWeaponHave;i++)
			{
				weaponDropHavePercent[count]=EnumWeaponDropType.Drop;
				count++;
			}
			count=0;
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfWeaponDrop;i++)
			{
				weaponDropDropPercent[count]=EnumWeaponDropType.Drop;
				count++;
			}
		}
		count=0;
		// The 1000 slots are cleared first, then fast, slow and struggle entries follow one
		// another. Each count comes from a curve evaluated at the current speed clamped to 4–9,
		// and the slots left over stay None.
		for (int i=0;i<1000;i++)
			deathDurationPermill[i]=EnumDeathDuration.None;
		for (int i=0;i<scriptPlayStats.chanceStats.fastDeathCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(),4,9));i++)
		{
			deathDurationPermill[count]=EnumDeathDuration.Fast;
			count++;
		}
		for (int i=0;i<scriptPlayStats.chanceStats.slowDeathCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(),4,9));i++)
		{
			deathDurationPermill[count]=EnumDeathDuration.Slow;
			count++;
		}
		for (int i=0;i<scriptPlayStats.chanceStats.struggleCurve.Evaluate(Mathf.Clamp(FindSpeedNoHalt(),4,9));i++)
		{
			deathDurationPermill[count]=EnumDeathDuration.Struggle;
			count++;
		}
		count=0;
		if (PlayGlobal.gameMode==EnumGameMode.Story)
		{
			// The table is cleared to None, then block, deflect, catch and duck entries are
			// appended in that order by their chance values. Any slots left over stay None.
			for (int i=0;i<100;i++)
				weaponReactionPercent[i]=EnumWeaponReaction.None;
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfThrowerBlock;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Block;
				count++;
			}
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfThrowerDeflect;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Deflect;
				count++;
			}
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfThrowerCatch;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Catch;
				count++;
			}
			for (int i=0;i<GameControl.control.levelDataGroup[level/50].levelData[level%50].chanceOfThrowerDuck;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Duck;
				count++;
			}
		}
		else
		{
			for (int i=0;i<100;i++)
				weaponReactionPercent[i]=EnumWeaponReaction.None;
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfThrowerBlock;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Block;
				count++;
			}
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfThrowerDeflect;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Deflect;
				count++;
			}
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfThrowerCatch;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Catch;
				count++;
			}
			for (int i=0;i<scriptPlayStats.survivalStats[survivalStage].chanceOfThrowerDuck;i++)
			{
				weaponReactionPercent[count]=EnumWeaponReaction.Duck;
				count++;
			}
		}
		if (PlayGlobal.gameMode==EnumGameMode.Story)
		{
			LevelData levelData=GameControl.control.levelDataGroup[level/50].levelData[level%50];
			// A level with no playlist leaves the playlist, numberOfEnemies and the kill counter
			// as they were.
			if (levelData.enemyPlaylist.Length>0)
			{
				numberOfEnemies=0;
				for (int i=0;i<levelData.enemyPlaylist.Length;i++)
				{
					bool found=false;
					for (int j=0;j<GameControl.control.groupData.Length;j++)
					{
						string name=levelData.enemyPlaylist[i].name;
						EnumSide side=EnumSide.None;
						// A trailing " right" or " left" is stripped to find the group name, and
						// that side is recorded so it can be applied to every node of the group.
						if (levelData.enemyPlaylist[i].name.Contains("right"))
						{
							name=levelData.enemyPlaylist[i].name.Replace(" right",string.Empty);
							side=EnumSide.Right;
						}
						if (levelData.enemyPlaylist[i].name.Contains("left"))
						{
							name=levelData.enemyPlaylist[i].name.Replace(" left",string.Empty);
							side=EnumSide.Left;
						}
						if (name==GameControl.control.groupData[j].name)
						{
							found=true;
							for (int k=0;k<GameControl.control.groupData[j].enemyNode.Length;k++)
							{
								// A blank node is appended first and CreateNewNode is called with
								// the source node. The side override is then applied to that last
								// entry.
								enemyStream.playlist.Add(new EnemyNode());
								CreateNewNode(GameControl.control.groupData[j].enemyNode[k]);
								if (side!=EnumSide.None)
									enemyStream.playlist[enemyStream.playlist.Count-1].side=side;
							}
						}
					}
					// An entry that matches no group is added as a single node.
					if (!found)
					{
						if (levelData.enemyPlaylist[i].name.Contains("random"))
							numberOfEnemies+=int.Parse(levelData.enemyPlaylist[i].name.Remove(0,7));
						enemyStream.playlist.Add(new EnemyNode());
						CreateNewNode(levelData.enemyPlaylist[i]);
					}
				}
				// These round modifiers count special kills from the level's mod stats instead of
				// the enemy total.
				if (roundMod==EnumRoundMod.DeadlyTarget || roundMod==EnumRoundMod.BallOfDeath || roundMod==EnumRoundMod.HorrorShow || roundMod==EnumRoundMod.Warlord)
					scriptUIPlay.UpdateKillCounter(GameControl.control.levelDataGroup[level/50].levelData[level%50].modStats.specialKills,false);
				else
					scriptUIPlay.UpdateKillCounter(numberOfEnemies, false);
				// Playback starts from the first playlist entry.
				enemyStream.playListIndex=0;
			}
		}
	}
}
