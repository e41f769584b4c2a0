using System;
using UnityEngine;
using UnityEngine.UI;
using Rnd = UnityEngine.Random;

public partial class ScriptEnemy : MonoBehaviour {

	[Serializable]
	public class BowStats {
		public GameObject bow;
		public SpriteRenderer bowRenderer;
		public LineRenderer bowStringRenderer;
	}

	//DIE UPDATE

	public void DieUpdate(){

		//waiting stage

		if(routineDie.stage==1){

			// Stage 1 only counts down while the timer is positive. A timer set to zero or below
			// leaves the enemy in stage 1 for good.
			if(routineDie.timer>0f){

				routineDie.timer-=Time.deltaTime;

				if(routineDie.timer<0f){

					routineDie.stage=6;

					routineDie.timer=3f;
					
					//switch immediately to ragdoll
					
					TurnIntoRagdoll();
				}
			}
		}

		// knifed die

		else if(routineDie.stage==2){

			// A normalizedTime of 1 or more means the current clip on layer 0 has played through
			// once.
			if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime>=1f){

				// Stage 3 then holds the final pose for 1 second before the body ragdolls.
				routineDie.stage=3;
				routineDie.timer=1f;
			}
		}
		
		// gun die
		
		else if(routineDie.stage==3){
			if(routineDie.timer>0f){

				// Replaying at normalizedTime 1 every frame pins the clip on its last frame while
				// the timer runs.
				animator.Play("Counter Reaction",0,1);

				routineDie.timer-=Time.deltaTime;

				if(routineDie.timer<0f){

					routineDie.stage=6;

					routineDie.timer=3f;
					
					//switch immediately to ragdoll
					
					TurnIntoRagdoll();
				}
			}
		}

		else if(routineDie.stage==4){

			//necessary to give a pause for the physics to switch before we bounce our ass off again. :(

			routineDie.stage=5;
		}

		// was waiting to become a ragdoll

		else if(routineDie.stage==5){

			// Despite its name, every branch below uses this as "ready to ragdoll now".
			bool airBourneHitGround=false;

			// Delayed 100% deaths skip the airborne ground check and take the else branch.
			if(deathStats.airbourne && !delayed100){

				//one last ground check the very last if enemy fell to their death

				if(airbourneNotHitGround){

					if(transformHeadCenter.position.y<PlayGlobal.groundY){

						//play a fall sound just for that one extra bit of pain

						if(playFallSound){

							// Cleared so the fall sound plays once per death.
							playFallSound=false;

							AudioManager.audioManager.Play("falling",1f);
						}
					}

					// Below -5.5 the ragdoll is skipped and the body goes straight to the
					// sink-and-disable stage.
					if(transformHeadCenter.position.y<-5.5f){

						routineDie.stage=7;
					}
				}
				else{

					//wait just a teeny bit to give their body a chance to form a proper airball

					if(rigidbodyRotate.velocity.y<0){

						// Only checked while falling, so an upward launch that starts near the
						// ground does not count as landing. Any one of the five body points below
						// ground counts.
						if(transformHeadCenter.position.y<PlayGlobal.groundY
							||
							transformHandLeft.position.y<PlayGlobal.groundY
							|| 
							transformHandRight.position.y<PlayGlobal.groundY
							||
							transformFootLeft.position.y<PlayGlobal.groundY
							||
							transformFootRight.position.y<PlayGlobal.groundY
						){
							airBourneHitGround=true;

							//play a pain sound around the time die symbols appear

							AudioManager.audioManager.Play("bone",1);
							AudioManager.audioManager.Play("thud",1);
							AudioManager.audioManager.Play("pain",1);
						}
					}
				}
			}
			else{


				// These deaths get exactly one frame in stage 5 before ragdolling.
				if(death100 || delayed100){

					//skip a frame to give the sprites a chance to update!

					airBourneHitGround=true;
				}
				else{

					//get difference in animation time from current amount so far

					if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime>ragDollPercent){

						//ragdoll at a delayed but mostly smooth point in the animation so they can be pushed around

						airBourneHitGround=true;
					}
				}
			}

			if(airBourneHitGround){

				//wait a second then proceed to physics props...

				routineDie.stage=6;
				// The stage 6 timer sets how long the ragdoll lies before sinking.
				if(ScriptMain.SM.specialType==EnumSpecialType.SpecialThrowRound){

					//throw round wait for just 1 second max, CAN REALLY NOT AFFORD TO WAIT!
					
					routineDie.timer=1f;
				}else{

					//main game, these are just enemies

					routineDie.timer=3f;
				}

				//these ragdolls are basic "given a quick push to start" and do not need extra analysis

				if(death100 || delayed100 || deathStats.death==EnumDeath.Fly1 || deathStats.death==EnumDeath.Fly2|| deathStats.death==EnumDeath.Fly3 || deathStats.death==EnumDeath.Fly4 || deathStats.death==EnumDeath.Fly5 || deathStats.death==EnumDeath.Fly6 ||deathStats.death==EnumDeath.Fly7 || deathStats.death==EnumDeath.Stun || deathStats.death==EnumDeath.TummyAche1 || deathStats.death==EnumDeath.TummyAche2 || deathStats.death==EnumDeath.NeckHit){

					// Only the listed deaths ragdoll here. Every other death enters stage 6
					// without this call.
					TurnIntoRagdoll();
				}
			}
		}

		// was waiting for the actual ragdoll physics

		else if(routineDie.stage==6){

			//now put into safe y range

			if(!routineDie.setSortingGroup){

				// The flag makes the z layer get set once per stage 6 entry. DeadDropDown clears
				// it so the layer is set again.
				routineDie.setSortingGroup=true;

				if(ScriptMain.SM.roundMod==EnumRoundMod.TotalBlindness){

					//throwing enemies go behind shooting enemies

					ScriptMain.SM.SetZLayer(this,"thrower");

				}else{

					//go behind flying crates

					ScriptMain.SM.SetZLayer(this,"ragdoll");
				}
			}

			// While caughtByPhysicsProp is set the countdown pauses and the body stays in stage 6.
			if(routineDie.timer>0f && !caughtByPhysicsProp){

				routineDie.timer-=Time.deltaTime;

				// Falling 2 units below ground ends the stage early, even with time left.
				if(routineDie.timer<0f || transformBodyUpper.position.y<PlayGlobal.groundY-2f){

					routineDie.stage=7;

					// Triggers and unsimulated bodies stop the ground from holding the ragdoll, so
					// stage 7 can sink it.
					boxColliderRotate.isTrigger=true;
					circleCollider2DHead.isTrigger=true;

					for(int t=0;t<rigidbodies.Length;t++){
	
						rigidbodies[t].simulated=false;
					}
	
					for(int t=0;t<boxColliders.Length;t++){
	
						boxColliders[t].isTrigger=true;
					}
				}
			}
		}

		// die stage has ended

		else if(routineDie.stage==7){

			// The body sinks 5 units per second along its own down axis.
			transform.Translate(Vector3.down * Time.deltaTime * 5,Space.Self);

			if(transform.position.y < PlayGlobal.groundY-2f){ 

				// Stage 0 matches no branch, so DieUpdate does nothing after this.
				routineDie.stage=0;
			
				gameObject.SetActive(false);
			}
		}

		//waiting to go ragdoll state for ugly horrible 100% death while in air

		else if(routineDie.stage==8){

			// Restarting at time 0 every frame holds the first frame of "death 100" during the
			// shake.
			animator.Play("death 100",0,0);

			//ease into shake
			
			transform.Translate(Vector3.right * Time.deltaTime * Mathf.Sin(Time.time * 50) * Mathf.Lerp(0,2,routineDie.timer2),Space.Self);

			routineDie.timer-=Time.deltaTime;
			// timer2 falls twice as fast, so the shake amplitude Lerp(0,2,timer2) goes 2 to 0 over
			// 0.5 s. For example, timer2 0.5 gives amplitude 1. Lerp clamps, so the amplitude
			// stays 0 after that.
			routineDie.timer2-=Time.deltaTime * 2f;

			if(routineDie.timer<0f){

				// Stage 4 holds for one frame before stage 5, so physics can switch on first.
				routineDie.stage=4;

				rigidbodyRotate.simulated=true;

				// Rotation is unfrozen only when there is spin to apply.
				if(deathStats.angularVelocity * delayedSpin!=0){

					rigidbodyRotate.freezeRotation=false;
				}
				// A zero delayedDirection normalizes to zero, which gives no launch velocity.
				rigidbodyRotate.velocity=delayedDirection.normalized * deathStats.force;

				if(deathStats.angularVelocity * delayedSpin!=0){

					rigidbodyRotate.angularVelocity = deathStats.angularVelocity * delayedSpin;
				}

				// An x of exactly 0 counts as Right.
				if(delayedDirection.x<0f){

					routineDie.deathDirection=EnumSide.Left;
				}
				else{

					routineDie.deathDirection=EnumSide.Right;
				}
			}
		}
	}

	/// <summary>
	/// Stage values: 0 done, 1 wait, 2 knife clip, 3 hold pose, 4 one-frame pause, 5 wait to
	/// ragdoll, 6 ragdoll, 7 sink, 8 shake before launch.
	/// </summary>
	public class RoutineDie{

		public bool setSortingGroup;

		public int stage;

		public float rangeForce;

		public float timer;
		public float timer2;

		public EnumSide deathDirection;

		/// <summary>
		/// Jumps straight to the ragdoll stage with 3 seconds left. Clearing setSortingGroup makes
		/// stage 6 set the z layer again.
		/// </summary>
		public void DeadDropDown(){

			stage=6;
			timer=3f;

			setSortingGroup=false;
		}

	}

	//HANDLE WEAPON DROP REMOVAL

	public void DropAndTakeWeapons(bool dontTakeThrowingWeapon=false){


		//take bullets from e.g. last hit (takeThrowingWeapon is selected for each enemy when they die, by default all thrownweapons are taken)

		if(!dontTakeThrowingWeapon){

			// Thrown weapons in the enemy are either handed to the player or removed. They are
			// never both kept.
			ScriptMain.SM.PlayerTakeEnemyThrowingWeapons(enemyList);

		}else{

			ScriptMain.SM.RemoveAllThrowingWeapons(enemyList);
		}

		//remove ref to dropped gun and knife!

		if(scriptWeaponDropRight!=null){

			if(martialArtStyle==EnumMartialArt.Nunchuck || martialArtStyle==EnumMartialArt.Flail){

				// With these styles the weapon was drawn in the hand sprites, so they are cleared
				// once it flies out.
				spriteRendererHandRight.sprite=null;

				spriteRendererHandRightSub1.sprite=null;
			}

			//hack to force it to drop in front of enemy

			if(transformRotateTarget>90){

				// Facing above 90 throws at 0 to 20 degrees; otherwise at 0 to -20 degrees.
				scriptWeaponDropRight.FlyOutOfHand(Rnd.Range(0f,20f),false);
			}
			else{

				scriptWeaponDropRight.FlyOutOfHand(Rnd.Range(0f,-20f),false);
			}

			// A left drop is only handled when a right drop exists. It is hidden, not thrown.
			if(scriptWeaponDropLeft!=null){

				scriptWeaponDropLeft.gameObject.SetActive(false);
			}

			// Clearing both makes a repeat call skip the drop.
			scriptWeaponDropRight=null;
			scriptWeaponDropLeft=null;
		}
	}

	public void SpecialEnemy(){

		//do special enemy stuff

		if(specialEnemy!=EnumSpecialEnemy.None){

			// Each type is tested separately.
			if(specialEnemy==EnumSpecialEnemy.Speed){

				ScriptMain.SM.StartCoroutine("SpeedBoost",new Vector3(transform.position.x,transform.position.y+1f,0f));

				ScriptMain.SM.CreateMomentBanner("banner/speed raised",200,spriteRenderer[1].color);
			}

			if(specialEnemy==EnumSpecialEnemy.Medic){

				ScriptMain.SM.StartCoroutine("LifeBoost",new Vector3(transform.position.x,transform.position.y+1f,0f));

				// showGod[n] lets the god effect, skill timer and UI run only on the first trigger
				// until it is set again.
				if(ScriptMain.SM.showGod[8]){
	
					GameControl.control.godHeal.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
	
					//when ragdolls die, they can call this and spam the audio

					if(Rnd.Range(0,5)==0){
		
						// Integer Range(0,5) returns 0 to 4, so the voice plays one time in five.
						AudioManager.audioManager.Play("voice2 9",1);
					}
	
					ScriptMain.SM.showGod[8]=false;

					// Star counts other than 1 to 3 leave the previous skillTimer value.
					if(PlayerSave.skillStars[8]==1){
			
						PlayGlobal.skillTimer[8]=GameControl.control.skillStats.timer[8].time1;
					}
					
					if(PlayerSave.skillStars[8]==2){
			
						PlayGlobal.skillTimer[8]=GameControl.control.skillStats.timer[8].time2;
					}
					
					if(PlayerSave.skillStars[8]==3){
			
						PlayGlobal.skillTimer[8]=GameControl.control.skillStats.timer[8].time3;
					}
	
					PlayGlobal.skillTimerMax[8]=PlayGlobal.skillTimer[8];
					// The max is copied first, so the timer starts 2.17 above it. For example,
					// time2 10 gives max 10 and timer 12.17.
					PlayGlobal.skillTimer[8]+=2.17f;	//include already waited time!

					//move skill stat to the top

					ScriptMain.SM.scriptUIPlay.imageSkillTimer[8].transform.parent.SetSiblingIndex(100);

					ScriptMain.SM.scriptUIPlay.animatorSkill[8].Play("skill ui (left)",0,0);
				}
				else{
	
					// Later medic kills only show the banner.
					ScriptMain.SM.CreateMomentBanner("banner/health up",200,Color.red);
				}
			}

			// No Time effect in the windmill special, and none while slow motion is already
			// running.
			if(specialEnemy==EnumSpecialEnemy.Time && ScriptMain.SM.specialType!=EnumSpecialType.SpecialWindmill && !ScriptMain.SM.routineSlowMotion.active){

				ScriptMain.SM.routineSlowMotion.Start();

				if(ScriptMain.SM.showGod[23]){
		
					GameControl.control.godTime.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
		
					//when ragdolls die, they can call this and spam the audio
		
					if(Rnd.Range(0,5)==0){
						
						AudioManager.audioManager.Play("voice2 23",1);
					}
		
					ScriptMain.SM.showGod[23]=false;
				}


			}

			if(specialEnemy==EnumSpecialEnemy.Shield){
	
				ScriptMain.SM.PlayerShieldOn();

				if(ScriptMain.SM.showGod[9]){
		
					GameControl.control.godShield.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
		
					//when ragdolls die, they can call this and spam the audio
		
					if(Rnd.Range(0,5)==0){
						
						AudioManager.audioManager.Play("voice2 10",1);
					}
	
					ScriptMain.SM.showGod[9]=false;

					if(PlayerSave.skillStars[9]==1){
			
						PlayGlobal.skillTimer[9]=GameControl.control.skillStats.timer[9].time1;
					}
					
					if(PlayerSave.skillStars[9]==2){
			
						PlayGlobal.skillTimer[9]=GameControl.control.skillStats.timer[9].time2;
					}
					
					if(PlayerSave.skillStars[9]==3){
			
						PlayGlobal.skillTimer[9]=GameControl.control.skillStats.timer[9].time3;
					}
	
					PlayGlobal.skillTimerMax[9]=PlayGlobal.skillTimer[9];
					PlayGlobal.skillTimer[9]+=2.17f;	//include already waited time!
					
					//move skill stat to the top

					ScriptMain.SM.scriptUIPlay.imageSkillTimer[9].transform.parent.SetSiblingIndex(100);

					ScriptMain.SM.scriptUIPlay.animatorSkill[9].Play("skill ui (left)",0,0);
				}
			}

			if(specialEnemy==EnumSpecialEnemy.SlowEnemies){

				ScriptMain.SM.StartCoroutine("SpeedDown",new Vector3(transform.position.x,transform.position.y+1f,0f));

				if(ScriptMain.SM.showGod[10]){
		
					GameControl.control.godSlow.SetActive(true);
					GameControl.control.SetAchievements(EnumAchievementType.UseSkills);
		
					//when ragdolls die, they can call this and spam the audio
		
					if(Rnd.Range(0,5)==0){
						
						AudioManager.audioManager.Play("voice2 11",1);
					}
		
					ScriptMain.SM.showGod[10]=false;

					if(PlayerSave.skillStars[10]==1){
			
						PlayGlobal.skillTimer[10]=GameControl.control.skillStats.timer[10].time1;
					}
					
					if(PlayerSave.skillStars[10]==2){
			
						PlayGlobal.skillTimer[10]=GameControl.control.skillStats.timer[10].time2;
					}
					
					if(PlayerSave.skillStars[10]==3){
			
						PlayGlobal.skillTimer[10]=GameControl.control.skillStats.timer[10].time3;
					}
		
					PlayGlobal.skillTimerMax[10]=PlayGlobal.skillTimer[10];
					PlayGlobal.skillTimer[10]+=2.17f;	//include already waited time!
		
					//move skill stat to the top

					ScriptMain.SM.scriptUIPlay.imageSkillTimer[10].transform.parent.SetSiblingIndex(100);

					ScriptMain.SM.scriptUIPlay.animatorSkill[10].Play("skill ui (left)",0,0);
				}

				//light em up now! all enemies

				ScriptMain.SM.LightUpEnemies(false,false);
			}
		}
	}
}
