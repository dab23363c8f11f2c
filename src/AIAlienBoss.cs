/*
 * Drives a boss enemy that finds an object by tag, chases it on the NavMesh, shoots from mid range
 * and uses one of two melee attacks up close. Each frame Update sends out the health values and,
 * while alive, either looks for the target or runs AIUpdate, which picks a behaviour from distance
 * bands. Random rolls, renewed on fixed timers, choose between shooting and closing in, and
 * between the two melee attacks. BossAttacks keeps the two attack percentages summing to 100
 * during the editor gizmo pass. Melee damage reaches the target after a delay through a coroutine
 * and SendMessage. At zero health the boss stands still and plays its die animation, with its
 * sound played once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent),(typeof(AudioSource)))]
public class AIAlienBoss : MonoBehaviour {

	/// <summary>
	/// Settings for the two melee attacks. PBAttack1 and PBAttack2 are percentages that CheckValues
	/// keeps at a total of 100.
	/// </summary>
	[System.Serializable]
	public class BossAttacks{
		
		/// <summary>
		/// Last values seen by CheckValues, used to tell which slider moved. Both start at 0, so
		/// the first call with PBAttack1 60 and PBAttack2 30 sets PBAttack2 to 40, then sees that
		/// change and recomputes PBAttack1 as 60.
		/// </summary>
		private float LastPbAttack1;
		private float LastPbAttack2;
		
		[SerializeField]
		private int DamageAttack1=10;
		[SerializeField]
		private float AttackDamageDelay1=0.5f;
		
		[SerializeField]
		private int DamageAttack2=15;
		[SerializeField]
		private float AttackDamageDelay2=0.5f;
		
		[Range(0,100)]
		[SerializeField]
		private int PBAttack1=60;
		[Range(0,100)]
		[SerializeField]
		private int PBAttack2=30;
		[SerializeField]
		private float PbRate=4;
		
		
		public int damageAttack1{get{return DamageAttack1;}}
		public float attackDamageDelay1{get{return AttackDamageDelay1;}}
		
		public int damageAttack2{get{return DamageAttack2;}}
		public float attackDamageDelay2{get{return AttackDamageDelay2;}}

		public int pbAttack1{get{return PBAttack1;}}
		public int pbAttack2{get{return PBAttack2;}}
		public float pbRate{ get{return PbRate;}}
		
		
		/// <summary>
		/// Whichever percentage changed since the last call sets the other to its complement. If
		/// both moved, PBAttack1 wins, because its check runs first and the second check only
		/// reproduces it.
		/// </summary>
		public void CheckValues(){
			
			if(LastPbAttack1 != PBAttack1){
				FixPorcent1();
				LastPbAttack1 = PBAttack1;
			}
			
			if(LastPbAttack2 != PBAttack2){
				FixPorcent2();
				LastPbAttack2 = PBAttack2;
			}
			
		}
		
		private void FixPorcent1(){
			PBAttack2 = 100-PBAttack1;
		}
		
		private void FixPorcent2(){
			PBAttack1 = 100-PBAttack2;
		}
		
	}
	
	
	
	[SerializeField]
	private float WalkSpeed;
	
	
	public float walkSpeed{get{return this.WalkSpeed;}}
	

	//CONFIG
	[SerializeField]
	private float RotationSpeed=5;
	[SerializeField]
	private float AttackDistance=6;
	/// <summary>
	/// Minimum number of seconds between the starts of two melee attacks.
	/// </summary>
	[SerializeField]
	private float AttackRate=0.35f;
	
	public float rotationSpeed{get{return this.RotationSpeed;}}
	public float attackDistance{get{return this.AttackDistance;}}
	public float attackRate{ get{return this.AttackRate;} }

	/// <summary>
	/// Timestamps for the next allowed attack and the next reroll. PbAttack holds the current roll,
	/// from 1 to 100.
	/// </summary>
	float NextAttack=0;
	float NextAttackPb=0;
	int PbAttack;
	
	[SerializeField]
	private float ShootDistance=16;
	/// <summary>
	/// Percent chance that, within one ShootPbRate window, the boss shoots instead of closing in.
	/// </summary>
	[Range(1,100)]
	[SerializeField]
	private int ShootPB=40;
	[SerializeField]
	private float ShootPbRate=5;
	[SerializeField]
	private string TargetTag="Player";

	float NextShootPb=0;
	int currentShootPB;
	[SerializeField]
	private AIWeapon Weapon;
	[Space(5)]
	[SerializeField]
	private BossAttacks BossAttackSettings;

	public float shootDistance{get{return this.ShootDistance;}}
	public int shootPB {get {return this.ShootPB;}}
	public float shootPbRate{ get{return this.ShootPbRate;} }
	public string targetTag {get {return this.TargetTag;}}
	public AIWeapon weapon{get{return this.Weapon;}}
	public BossAttacks bossAttackSettings{get{return this.BossAttackSettings;}}
	
	[Space(10)]
	[SerializeField]
	private int Health=100;
	int StartHealth;

	public int health{get{return this.Health;}}
	public int startHealth{get{return this.StartHealth;}}

	//ANIMATOR 
	[Space(10)]
	[SerializeField]
	private Animator Anim;
	
	/// <summary>
	/// Each name must match a bool parameter in the Animator, because SetAnimation writes all six
	/// every time it is called.
	/// </summary>
	[SerializeField]
	private string IdleParameterName="Idle";
	[SerializeField]
	private string WalkParameterName="Walk";
	[SerializeField]
	private string ShootParameterName="Shoot";
	[SerializeField]
	private string Attack1ParameterName="Attack1";
	[SerializeField]
	private string Attack2ParameterName="Attack2";
	[SerializeField]
	private string DieParameterName="Die";
	
	public Animator anim {get {return this.Anim;}}
	public string idleParameterName {get {return this.IdleParameterName;}}
	public string walkParameterName {get {return this.WalkParameterName;}}
	public string shootParameterName {get {return this.ShootParameterName;}}
	public string attack1ParameterName {get {return this.Attack1ParameterName;}}
	public string attack2ParameterName {get {return this.Attack2ParameterName;}}
	public string dieParameterName {get {return this.DieParameterName;}}
	
	//SOUNDS
	[Space(10)]
	[SerializeField]
	private AudioClip SoundAttack1;
	[SerializeField]
	private AudioClip SoundAttack2;
	[SerializeField]
	private AudioClip[] SoundsDie;
	
	public AudioClip soundAttack1{get{return this.SoundAttack1;}}
	public AudioClip soundAttack2{get{return this.SoundAttack2;}}
	public AudioClip[] soundsDie{get{return this.SoundsDie;}}

	//Privates
	
	AudioSource Audio;
	UnityEngine.AI.NavMeshAgent Agent;
	Transform Target;
	
	public Transform currentTarget{get{return this.Target;}}
	
	/// <summary>
	/// Latch that keeps the death sound to a single play, even though BossDie runs every frame
	/// while Health is 0.
	/// </summary>
	bool PlayDieSound;
	
	float DistToTarget;
	
	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();
		Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		SetStartValues();
	}
	
	// Update is called once per frame
	void Update () {
		// Sends the current and starting health to every component on this object each frame, even
		// after death. No receiver is required.
		this.gameObject.SendMessage("SendInfo",new Health(Health,StartHealth),SendMessageOptions.DontRequireReceiver);
		if (this.Health > 0) {
			//FIND TARGET
			if(!Target){
			try
			{
				// FindGameObjectWithTag returns null when nothing has the tag, so .transform
				// throws. The catch swallows that, and the search is tried again next frame.
				Target = GameObject.FindGameObjectWithTag(TargetTag).transform;
			}catch(System.Exception){}
			finally{Debug.Log("The player doesnt exist in the scene");}
			//FOLLOW TARGET
			}else{
				AIUpdate();
			}
		}else{
			BossDie();
		}
	}
	
	/// <summary>
	/// Distance bands, with the defaults AttackDistance 6 and ShootDistance 16: at 4 units the boss
	/// melees, at 10 it runs BossAction, at 20 it follows. Melee is only reachable when
	/// AttackDistance is no greater than ShootDistance.
	/// </summary>
	void AIUpdate(){
		DistToTarget = Vector3.Distance(transform.position,Target.position);
		if (DistToTarget <= ShootDistance) {
			if(DistToTarget<=AttackDistance){
				//ATTACK
				BossAttack();
			}else{
				//Aproximarse y Disparar
				BossAction();
			}
			
		} else {
			BossFollowTarget();
		}
	}
	
	/// <summary>
	/// Holds the agent in place and rerolls PbAttack only every pbRate seconds (4 by default), so
	/// several attacks in a row can share one roll. AttackRate separately limits how often a new
	/// damage coroutine starts.
	/// </summary>
	void BossAttack(){
		//SET DESTINATION
		Agent.SetDestination(transform.position);
		//SET PORCENT
		if(Time.time > NextAttackPb){
			NextAttackPb = Time.time + bossAttackSettings.pbRate;
			PbAttack = Random.Range(1,101);
		}
		//SET FOLLOT ROTATION
		FollowRotation();
		//ATTACK DELAY
		if(Time.time > NextAttack){
			NextAttack = Time.time + AttackRate;
			StartCoroutine(ApplyDamageC(GetAttackIndex()));
		}
	}

	/// <summary>
	/// Result starts at 0, so any roll that no test matches gives attack 1. With 60/40 a roll of 75
	/// gives 0, a roll of 20 gives 1, and a roll of 50 matches neither test and stays 0.
	/// </summary>
	int GetAttackIndex(){
		//Return int
		int Result=0;
		//if PB ATTACK2 ES + GRANDE QUE PB ATTACK1
		if(BossAttackSettings.pbAttack2 > BossAttackSettings.pbAttack1){
			//ATTACK1
			if(PbAttack <= BossAttackSettings.pbAttack1){
				Result=0;
			}else{ //ATTACK2
				Result=1;
			}
		}else if(BossAttackSettings.pbAttack2 < BossAttackSettings.pbAttack1){
			//SI EL PB SUPERA AL PB DE ATTACK1 ATAQUE 1
			if(PbAttack >= BossAttackSettings.pbAttack1){
				Result=0;
			}else if(PbAttack <= BossAttackSettings.pbAttack2){ //SI EL PB SUPERA AL PB DE ATTACK2 ATAQUE 2
				Result=1;
			}
		}else{
			if(PbAttack <= BossAttackSettings.pbAttack1){
				Result=0;
			}else if(PbAttack >= BossAttackSettings.pbAttack2){ //ESTO NUM DEBERIA LLEGAR PERO POR SI ACASO
				Result=1;
			}
		}
		return Result;
	}

	//DAMAGE DELAY
	IEnumerator ApplyDamageC(int Index){
		if(Index == 0){ //ATTACK 1
			SetAnimation(false,false,false,true,false,false);
			yield return new WaitForSeconds(BossAttackSettings.attackDamageDelay1);
			Target.SendMessage("ApplyDamage",BossAttackSettings.damageAttack1,SendMessageOptions.DontRequireReceiver);
			Target.SendMessage("SendAttack",transform,SendMessageOptions.DontRequireReceiver);
			//SOUND
			if(SoundAttack1){
				Audio.PlayOneShot(SoundAttack1);
			}
		}else{ //ATTACK2
			SetAnimation(false,false,false,false,true,false);
			yield return new WaitForSeconds(BossAttackSettings.attackDamageDelay2);
			Target.SendMessage("ApplyDamage",BossAttackSettings.damageAttack2,SendMessageOptions.DontRequireReceiver);
			Target.SendMessage("SendAttack",transform,SendMessageOptions.DontRequireReceiver);
			//SOUND
			if(SoundAttack2){
				Audio.PlayOneShot(SoundAttack2);
			}
		}
	}
	
	//SHOOT FOLLOW
	void BossAction(){
		if(Time.time > NextShootPb){
			NextShootPb = Time.time + ShootPbRate;
			currentShootPB = Random.Range(1,101);
		}
		//SHOOTING
		if(currentShootPB <= ShootPB){
			BossShoot();
		}else{
			//APROX TO TARGET
			BossCloser();
		}
	}
	
	/// <summary>
	/// Runs every frame while the roll favours shooting. It stops the agent so the boss fires
	/// standing still.
	/// </summary>
	void BossShoot(){
		FollowRotation();
		Weapon.Shoot();
		SetAnimation(false,false,true,false,false,false);
		Agent.SetDestination(transform.position);
		
	}
	
	void BossCloser(){
		Agent.speed = WalkSpeed;
		Agent.SetDestination(Target.position);
		SetAnimation(false,true,false,false,false,false);
	}
	
	//ROTATE TO TARGET
	void FollowRotation(){
		// Only the yaw changes. The Slerp factor is RotationSpeed*deltaTime*75, which at 5 and 60
		// fps is about 6.25. Slerp clamps that to 1, so the boss faces the target at once.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(Target.position-transform.position),(RotationSpeed*Time.deltaTime)*75).eulerAngles.y,transform.localEulerAngles.z);
	}
	
	void BossFollowTarget(){
		Agent.speed = WalkSpeed;
		Agent.SetDestination(Target.position);
		SetAnimation(false,true,false,false,false,false);
	}
	
	/// <summary>
	/// SoundsDie needs at least one clip, since the index is taken from Random.Range(0, Length).
	/// </summary>
	void BossDie(){
		Agent.SetDestination(transform.position);
		SetAnimation(false,false,false,false,false,true);
		//SOUND DIE
		if(!PlayDieSound){
			Audio.PlayOneShot(SoundsDie[Random.Range(0,SoundsDie.Length)]);
			PlayDieSound=true;
		}
	}
	
	void SetAnimation(bool Idle,bool Walk,bool Shoot,bool Attack1,bool Attack2,bool Die){
		Anim.SetBool(IdleParameterName,Idle);
		Anim.SetBool(WalkParameterName,Walk);
		Anim.SetBool(ShootParameterName,Shoot);
		Anim.SetBool(Attack1ParameterName,Attack1);
		Anim.SetBool(Attack2ParameterName,Attack2);
		Anim.SetBool(DieParameterName,Die);
	}
	
	//SET START VALUES
	void SetStartValues(){
		StartHealth=Health;
		if(GameObject.FindGameObjectWithTag(TargetTag)){
			Target = GameObject.FindGameObjectWithTag(TargetTag).transform;
		}
	}
	
	/// <summary>
	/// Health never goes below 0: with Health 10 and Dmg 25 it becomes 0, which sends Update into
	/// BossDie.
	/// </summary>
	public void ApplyDamage(int Dmg){
		if(Health-Dmg>=0){
			Health-=Dmg;
		}else{
			Health=0;
		}
	}

	/// <summary>
	/// Runs in the editor, so the attack percentages stay paired while they are edited in the
	/// inspector.
	/// </summary>
	void OnDrawGizmos(){
		if(BossAttackSettings!=null){
			BossAttackSettings.CheckValues();
		}
	}
	
}
