/*
 * A boss with three states whose state is rerolled every CalculatePBRate seconds from its health
 * share, which is stored in ObjectDestructiveProperty. In ToTarget and Defense it walks to within
 * AttackDistance, then turns its spine toward the player and fires AIBossV1Weapon. In Attack it
 * stands still, raises its shield and spawns spiders up to SpiderQuantity, and each spider reports
 * back through SpiderDead. Update starts and stops coroutines by name to open and close the
 * shooting and spawning windows, based on the Shooting, CanShoot and CanAttack flags. One-shot
 * sounds mark half health and under ten percent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AIInteligence{

	[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
	[RequireComponent(typeof(ObjectDestructiveProperty))]
	[RequireComponent(typeof(AudioSource))]
	public class AIBossV1 : MonoBehaviour {
		
		public enum States{ToTarget,Attack,Defense}

		/// <summary>
		/// Starts as ToTarget, the first member, until CalculatePB assigns a state.
		/// </summary>
		States State;
		
		/// <summary>
		/// Both health properties read and write ODP, so they need Start to have run first.
		/// </summary>
		public int health{
			get{ return ODP.Health; }
			set{ ODP.Health = value; }
		}
		int totalHealth{
			get{ return ODP.TotalHealth; }
			set{ ODP.TotalHealth = value; }
		}
		
		//OTHER CLASSES
		[System.NonSerialized]
		public Transform Target;
		ObjectDestructiveProperty ODP;
		GameManagerIsometric GMI;
		UnityEngine.AI.NavMeshAgent Agent;
		AudioSource Audio;
		//CONFIG
		public float MoveSpeed=8;
		

		//WEAPON
		[Space(10)]
		public AIBossV1Weapon Weapon;

		float NextPB;
		
		[Space(10)]
		[Header("Spider")]

		public AISpider SpiderPref;
		
		//PARAMS
		public float AttackDistance=17;

		//FLOATS
		public float AttackDuration=10;

		public float CalculatePBRate=10;
		public float ShootYield=3;
		public float MinAngleToAttack=20;

		float AngleDifference;

		//DISTANCES
		float DistToTarget;

		/// <summary>
		/// Each entry is a band of (upper, lower) percent of total health, checked in order by
		/// CalculatePB with strict comparisons.
		/// </summary>
		public Vector2[] HealthBossStates = new Vector2[]{new Vector2(100,60),new Vector2(60,20),new Vector2(20,0)};
		
		public float FollowRotationSpeed=2;

		[Space(10)]
		public Shield AIShield;
		
		//SHIELD
		bool PlayShieldS;
		bool PlayHalfLifeS;
		bool PlayDieS;

		//SOUNDS
		[Space(5)]
		[Header("Audio")]
		public AudioClip ShieldActivateSound;
		public AudioClip HalfLifeSound;
		public AudioClip DieSound;
		public AudioClip InstanceSound;
		
		//OTHER
		public Transform Spine;
		Quaternion StartSpineRotation;
		
		[Space(10)]
		float DifferenceResult;
		//SPIDERS
		public GameObject CreationEffect;
		public Transform InstancePoint;
		public float InstanceRate = 0.5f;
		public int SpiderQuantity=10;
		List<AISpider> SpiderList = new List<AISpider>();
		float NextInstance;
		
		bool Shooting;
		bool CanShoot;
		bool Attacking;
		bool CanAttack;

		bool SetHalf;
		bool SetLess;
		
		/// <summary>
		/// Truncated percentage: 450 of 1000 gives 45, which makes isHalfLife true, since that test
		/// is at or below 50.
		/// </summary>
		public int healthPorcent{get{return (int)(((float)health/(float)totalHealth)*100);}}
		public bool isHalfLife{get{if(this.healthPorcent <= 50){return true;}return false;}}
		public bool isLessThan10Porcent{get{if(this.healthPorcent < 10){return true;}return false;}}
		
		// Use this for initialization
		void Start () {
			GMI = GameManagerIsometric.GManagerI;
			ODP = GetComponent<ObjectDestructiveProperty>();
			Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

			Audio = GetComponent<AudioSource>();
			Target = GMI.Player.transform;

			// Rest pose of the spine, which LookAtPlayer blends back to when the boss is not
			// aiming.
			StartSpineRotation = Spine.localRotation;

			CanShoot = true;
		}
		
		// Update is called once per frame
		void Update () {
			if(Target){
				// AIFunctionality runs before DistToTarget is refreshed, so its decisions use the
				// previous frame's distance, which is 0 on the first frame.
				AIFunctionality();
				DistToTarget = Vector3.Distance(transform.position,Target.position);
			}
			// While Shooting is set, a new WaitToFalse starts every frame, and one stop by name
			// ends them all. The first one to finish, after AttackDuration (10 s), clears CanShoot
			// and Shooting. That starts WaitToFalseCS, which restores CanShoot after ShootYield (3
			// s), so bursts run about 10 s with 3 s pauses.
			if(Shooting){
				StartCoroutine("WaitToFalse");
			}else{
				StopCoroutine("WaitToFalse");
			}
			if(!CanShoot){
				StartCoroutine("WaitToFalseCS");
			}else{
				StopCoroutine("WaitToFalseCS");
			}
			// CanAttack starts false, so spawning first becomes possible AttackDuration seconds
			// after the scene begins.
			if(!CanAttack){
				StartCoroutine("WaitToAttack");
			}else{
				StopCoroutine("WaitToAttack");
			}

			AudioSettings();
		}

		/// <summary>
		/// SetHalf and SetLess latch, so each threshold sound plays once no matter how often
		/// PlayAudio resets its own flags.
		/// </summary>
		void AudioSettings(){
			if(isHalfLife && !SetHalf){
				PlayAudio(false,true,false);
				SetHalf=true;
			}
			if(isLessThan10Porcent && !SetLess){
				PlayAudio(false,false,true);
				SetLess=true;
			}
		}
		
		void AIFunctionality(){
			Agent.speed = MoveSpeed;
			
			// NextPB starts at 0, so the first frame rolls a state immediately.
			if(Time.time > NextPB){
				NextPB = Time.time + CalculatePBRate;
				//Win a percent
				CalculatePB();
			}
			
			if(State == States.ToTarget){
				SetToTarget();
			}else if(State == States.Attack){
				SetAttack();
			}else if(State == States.Defense){
				SetDefense();
			}
			
		}

		/// <summary>
		/// Each clip plays on the first call where its flag is true and rearms when the flag is
		/// false. SetAttack passes true every frame, so the shield sound plays once per Attack
		/// phase, because SetToTarget and SetDefense clear it.
		/// </summary>
		void PlayAudio(bool ShieldSound,bool HLeSound,bool DSound){
			//Sounds
			if(ShieldSound){
				if(!PlayShieldS){
					if(ShieldActivateSound){
						Audio.PlayOneShot(ShieldActivateSound);
					}
					PlayShieldS=true;
				}
			}else{
				PlayShieldS=false;
			}
			
			if(HLeSound){
				if(!PlayHalfLifeS){
					if(HalfLifeSound){
						Audio.PlayOneShot(HalfLifeSound);
					}
					PlayHalfLifeS=true;
				}
			}else{
				PlayHalfLifeS=false;
			}
			
			//Sound
			if(DSound){
				if(!PlayDieS){
					if(DieSound){
						Audio.PlayOneShot(DieSound);
					}
					PlayDieS=true;
				}
			}else{
				PlayDieS=false;
			}
		}
		
		void SetToTarget(){
			PlayAudio(false,false,false);
			Weapon.WeaponIndex=0;
			AIShield.SetShield(false);
			
			// Outside AttackDistance the boss walks and relaxes its spine. Inside, it stops, turns
			// its spine and starts a burst once the yaw gap is within MinAngleToAttack degrees.
			if(DistToTarget > AttackDistance){
				Agent.SetDestination(Target.position);
				LookAtPlayer(false,false);
			}else{
				Agent.SetDestination(transform.position);
				
				LookAtPlayer(true,false);
				AngleDifference = Difference();
				if(AngleDifference <= MinAngleToAttack && !Shooting && CanShoot){
					Shooting=true;
				}
				if(Shooting && CanShoot){
					Weapon.Shoot();
				}
				
			}
			
		}
		
		void SetHealth(int Health){
			totalHealth = Health;
			health = Health;
		}
		
		/// <summary>
		/// Only this state turns the whole body (State1). Once the list is full, CanAttack drops to
		/// false, which restarts the WaitToAttack cooldown.
		/// </summary>
		void SetAttack(){
			LookAtPlayer(false,true);
			Agent.SetDestination(transform.position);
			if(SpiderList.Count < SpiderQuantity){
				if(CanAttack){
					CreateSpiders();
				}
			}else{
				CanAttack=false;
			}
			
			AIShield.SetShield(true);

			//Enable
			PlayAudio(true,false,false);
		}
		
		void SetDefense(){
			PlayAudio(false,false,false);
			
			AIShield.SetShield(false);

			if(DistToTarget > AttackDistance){
				Agent.SetDestination(Target.position);
				LookAtPlayer(false,false);
			}else{
				Agent.SetDestination(transform.position);
				
				LookAtPlayer(true,false);
				AngleDifference = Difference();
				if(AngleDifference <= MinAngleToAttack && !Shooting && CanShoot){
					Shooting=true;
				}
				if(Shooting && CanShoot){
					Weapon.Shoot();
				}
				// The index is set after Shoot. On the first in-range Defense frame after
				// ToTarget, that shot therefore still uses index 0, and bullets follow from the
				// next one.
				Weapon.WeaponIndex = 1;
			}
		}
		
		/// <summary>
		/// At most one spider every InstanceRate seconds: at 0.5 s, ten spiders take about 5 s.
		/// Each spider gets the target and this boss, so it can free its slot through SpiderDead.
		/// </summary>
		void CreateSpiders(){
			if(Time.time > NextInstance){
				NextInstance = Time.time + InstanceRate;
				AISpider Inst = Instantiate(SpiderPref,InstancePoint.position,InstancePoint.rotation) as AISpider;
				Inst.Target = Target;
				Inst.AI = this;
				SpiderList.Add(Inst);
				Instantiate(CreationEffect,InstancePoint.position,InstancePoint.rotation);

				if(InstanceSound){
					Audio.PlayOneShot(InstanceSound);
				}
			}
		}

		float Difference(){
			// Max minus min of the two yaws, each in 0 to 360, with no wrap: yaws of 350 and 10
			// give 340.
			float D = Mathf.Max(Quaternion.LookRotation(Target.position-transform.position).eulerAngles.y,Spine.eulerAngles.y)-Mathf.Min(Quaternion.LookRotation(Target.position-transform.position).eulerAngles.y,Spine.eulerAngles.y);
			return D;
		}
		
		void LookAtPlayer(bool State,bool State1){
			//Rotacion de la cabeza
			if(State){
				// The spine turns by at most FollowRotationSpeed*deltaTime*75 degrees per frame,
				// which at 2 and 60 fps is 2.5 degrees.
				Spine.eulerAngles = new Vector3(Spine.eulerAngles.x,Mathf.MoveTowardsAngle(Spine.eulerAngles.y,Quaternion.LookRotation(Target.position-transform.position).eulerAngles.y,FollowRotationSpeed*Time.deltaTime*75),Spine.eulerAngles.z);
			}else{
				// With the same numbers the Lerp factor is 2.5. Lerp clamps it to 1, so the spine
				// snaps back to rest.
				Spine.localRotation = Quaternion.Lerp(Spine.localRotation,StartSpineRotation,FollowRotationSpeed*Time.deltaTime*75);
			}
			
			//Rotacion del cuerpo;
			Quaternion Rot = Quaternion.LookRotation(Target.position-transform.position);
			if(State1){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,Mathf.MoveTowardsAngle(transform.eulerAngles.y,Rot.eulerAngles.y,FollowRotationSpeed*Time.deltaTime*75),transform.eulerAngles.z);
			}
			
		}

		//WAIT FOR FIALSE
		IEnumerator WaitToFalse(){
			yield return new WaitForSeconds(AttackDuration);
			CanShoot=false;
			Shooting=false;
		}
		
		//WAIT FOR FIALSE
		IEnumerator WaitToFalseCS(){
			yield return new WaitForSeconds(ShootYield);
			CanShoot=true;
		}
		
		//WAIT FOR TRUE
		IEnumerator WaitToAttack(){
			yield return new WaitForSeconds(AttackDuration);
			CanAttack=true;
		}

		void CalculatePB(){
			//CALCULAR QUE ESTADO EN BASE AL PORCENTAJE DE VIDA
			int PBAi = Random.Range(0,2);
			// With TotalHealth 1000: at 800 a coin flip picks ToTarget or Attack (Attack only if
			// CanAttack), 400 gives Attack and 100 gives Defense. Exactly 1000 or 600 falls in no
			// band and keeps the current state.
			if(ODP.Health < GetMinValue((int)HealthBossStates[0].x,ODP.TotalHealth) && ODP.Health > GetMinValue((int)HealthBossStates[0].y,ODP.TotalHealth)){
				//Con este % se realiza el ataque o ir hasta el target
				if(PBAi == 0){
					State = States.ToTarget;
				}else{
					if(CanAttack == true){
						State = States.Attack;
					}else{
						State = States.ToTarget;
					}
				}
			}else if(ODP.Health < GetMinValue((int)HealthBossStates[1].x,ODP.TotalHealth) && ODP.Health > GetMinValue((int)HealthBossStates[1].y,ODP.TotalHealth)){
				//Con este % se realiza el ataque
				State = States.Attack;
			}else if(ODP.Health < GetMinValue((int)HealthBossStates[2].x,ODP.TotalHealth) && ODP.Health > GetMinValue((int)HealthBossStates[2].y,ODP.TotalHealth)){
				//Con este % El boss se dedica a defenderse
				State = States.Defense;
			}
		}
		
		int GetMinValue(int currentPorcent,int ValorMayor){
			int Resultado=0;
			// Integer math truncates: 60 percent of 333 is 19980/100, which gives 199.
			Resultado = (currentPorcent * ValorMayor)/100;
			return Resultado;
		}

		public void SpiderDead(AISpider item){
			// Remove does nothing when the spider is already gone. That happens when an exploded
			// spider reports a second time from its health check.
			SpiderList.Remove(item);
		}
	}

}
