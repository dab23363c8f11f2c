/*
 * Controls a robot enemy that stays inert until woken, then plays a hide animation for AwakeTime
 * seconds before chasing the player given by GameManagerIsometric. In InStart mode it wakes in
 * Start. In WhenEnemyIsClose mode it wakes when the player comes within AwakeDistance or when it
 * receives a DamageAplied message. IsAwake keeps the wake coroutine from starting more than once.
 * While chasing, it walks to the player; inside DamageDistance it holds position and strikes or
 * shoots through AIRobotWeapon every ApplyDamageRate seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AIRobotWeapon))]
[RequireComponent(typeof(ObjectDestructiveProperty))]
public class AIRobot : MonoBehaviour {

	public AwakingMode AwakeMode;
	public enum AwakingMode
	{
		InStart,
		WhenEnemyIsClose
	}

	[Space(5)]
	public Types Type;
	public enum Types
	{
		CloseDamage,
		Shooter
	}

	public float AwakeDistance = 6;
	[Space(5)]
	public float AwakeTime = 1;

	[System.Serializable]
	public class AdvancedSettings
	{
		public bool RandomSpeed;
		public float[] Speeds = new float[] { 4.5f, 5 };

		[Space(10)]
		public float ChangeRandomRate = 2;
	}
	[Space(5)]
	public AdvancedSettings advancedSettings;

	[Space(5)]
	public float Speed = 5;
	public float ApplyDamageRate = 0.5f;
	public float DamageDistance = 3;

	[Space(5)]
	public string HideParameterName = "DefaultName";		
	public string ShowParameterName = "DefaultName";

	[Space(10)]
	[Header("Animation")]
	public Animator Anim;

	ObjectDestructiveProperty ODP;

	public int health {
		get{ return ODP.Health;}
		set{ODP.SetHealth(value);}
	}
	public int damage { 
		get{ 
			if (AIRW) {
				return AIRW.Damage;	
			}else{ 
				return 0; 
			}
		}
		set{ AIRW.Damage = value; }
	}

	Transform Target;
	bool Hide;
	bool Chasing;
	[System.NonSerialized]
	public float DistToTarget;

	UnityEngine.AI.NavMeshAgent agent;
	GameManagerIsometric GMI;
	AudioSource Audio;
	AIRobotWeapon AIRW;

	int IndexSpeed;
	bool IsAwake;

	void Awake()
	{
		// In WhenEnemyIsClose mode Hide and Chasing both start false. Update then sets no animator
		// flags and no destination until the robot is woken.
		if (AwakeMode == AwakingMode.InStart) {
			Hide = true;
		} else {
			Hide = false;
		}
	}

	void Start()
	{
		GMI = GameManagerIsometric.GManagerI;
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		Audio = GetComponent<AudioSource>();
		AIRW = GetComponent<AIRobotWeapon>();
		ODP = GetComponent<ObjectDestructiveProperty>();

		Target = GMI.Player.transform;

		if (AwakeMode == AwakingMode.InStart) {
			StartCoroutine ("WaitToAwake");
			IsAwake = true;
		}

		// Keeps the close-range damage effect off while a proximity-woken robot waits.
		if (AwakeMode == AwakingMode.WhenEnemyIsClose && Type == Types.CloseDamage) {
			AIRW.SetDamageEffect(false);	
		}
			
	}

	void Update()
	{
		if (Target) {
			DistToTarget = Vector3.Distance (transform.position, Target.position);

			// DistToTarget is computed every frame, but only the first approach within range
			// starts the wake sequence.
			if (AwakeMode == AwakingMode.WhenEnemyIsClose && (DistToTarget <= AwakeDistance) && !IsAwake) {
				Hide = true;
				StartCoroutine ("WaitToAwake");
				IsAwake = true;
			}
		}

		if (Hide) {
			Anim.SetBool (HideParameterName, true);
			Anim.SetBool (ShowParameterName, false);

			// The damage effect is forced off every frame while hidden. FollowTarget turns it back
			// on once chasing starts.
			if (Type == Types.CloseDamage) {
				AIRW.SetDamageEffect(false);	
			}
		} else {
			if (Chasing) {
				Anim.SetBool (HideParameterName, false);
				Anim.SetBool (ShowParameterName, true);

				if (Target) {
					FollowTarget();
				}
			}
		}
	}

	void FollowTarget()
	{
		if (advancedSettings.RandomSpeed) {

			// While RandomSpeed is on, the speed index is re-picked every ChangeRandomRate seconds
			// and held in between. With Speeds {4.5, 5} the index is 0 or 1.
			if (Time.time > NextRandom) {
				NextRandom = Time.time + advancedSettings.ChangeRandomRate;
				IndexSpeed = Random.Range (0, advancedSettings.Speeds.Length);
			}

			agent.speed = advancedSettings.Speeds [IndexSpeed];
			
		} else {
			agent.speed = Speed;
		}

		AIRW.SetDamageEffect(true);

		// This uses the DistToTarget that Update measured this frame.
		if (DistToTarget > DamageDistance) {
			agent.SetDestination (Target.position);
		} else {
			agent.SetDestination (transform.position);

			// NextDamage starts at 0, so the first hit after reaching DamageDistance lands
			// immediately.
			if (Time.time > NextDamage) {
				NextDamage = Time.time + ApplyDamageRate;

				if (Type == Types.CloseDamage) {	
					AIRW.ApplyCloseDamage(Target);
				} else if(Type == Types.Shooter) {
					AIRW.Shoot(Target);
				}
			}
		}
	}

	float NextDamage;
	float NextRandom;

	/// <summary>
	/// Hide ends and Chasing begins only after the wait. The hide animation therefore plays for
	/// AwakeTime seconds first.
	/// </summary>
	IEnumerator WaitToAwake()
	{
		yield return new WaitForSeconds (AwakeTime);
		Hide = false;
		Chasing = true;
	}

	public void DamageAplied(int dmg)
	{
		// For an InStart robot IsAwake is already true, so damage changes nothing here.
		if (!IsAwake) {
			Hide = true;
			StartCoroutine ("WaitToAwake");
			IsAwake = true;
		}
	}
}
