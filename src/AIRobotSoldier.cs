/*
 * Drives a NavMesh robot enemy that chases a tagged target. Once the target is inside a randomly
 * re-rolled shooting distance, it turns toward it and either stands to shoot or strafes sideways.
 * At close range it deals melee damage instead. Each Update first pushes the previous frame's
 * animation flags to the Animator, then broadcasts health, then chooses movement and a new flag
 * set, so the animation shown lags the decision by one frame. Health goes down through ApplyDamage
 * and is replaced by SetHealth. The damage property forwards to the weapon's bullet damage.
 */
using UnityEngine;
using UnityEngine.AI;
using System;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(ObjectID))]
public class AIRobotSoldier : MonoBehaviour
{

	/// <summary>
	/// Time at which Agent.speed is next re-picked at random from MoveSpeed, once every
	/// ChangeSpeedRate seconds.
	/// </summary>
	private float NextSpeed;
	public float[] MoveSpeed = new float[] { 4, 3, 3.5f, 4.5f };
	public float ChangeSpeedRate = 2;

	public float rotSpeed = 3;

	[Space(10)]
	public ShootDistanceRange ShootDistance;
	float NextShootD;

	public string TargetTag = "Player";

	/// <summary>
	/// PB is a roll from 0 to 100, drawn again every CalPBRate seconds; it chooses between standing
	/// to shoot and strafing.
	/// </summary>
	float NextPB;
	int PB;

	[Space(5)]
	public float AttackDistance = 5;
	float NextDamage;
	public float AttackDamageRate = 1;
	public int AttackDamage = 10;

	/// <summary>
	/// Current engagement radius, drawn again every ChangeSDistRate seconds from ShootDistance.
	/// </summary>
	float ShootDist = 100;
	public float ChangeSDistRate = 3;
	float CalPBRate = 2;

	// variable to access damage parameter in weapon
	public int damage
	{
		get
		{
			return AIWeapon.damage;
		}
		set
		{
			AIWeapon.damage = value;
		}
	}

	// variable to access health parameter
	public int health
	{
		get
		{
			return Health;
		}
	}

	// variable to access total health
	public int totalHealth
	{
		get
		{
			return StartHealth;
		}
	}

	// variable to send target position over another
	public Transform target
	{
		get
		{
			return Target;
		}
		set
		{
			Target = value;
		}
	}

	public WeaponAIRS AIWeapon;

	[Space(10)]
	public Animator Anim;
	bool Idle, Attack, Reload, Run, RunRight, Shoot, Dead;

	[Space(10)]
	public int Health = 100;

	// health to start
	int StartHealth;

	AudioSource Audio;

	NavMeshAgent Agent;

	float DistToTarget;
	Transform Target;
	Quaternion root;
	ObjectID mainOID;

	void Start()
	{
		Audio = GetComponent<AudioSource>();
		Agent = GetComponent<NavMeshAgent>();
		mainOID = GetComponent<ObjectID>();

		// The target is looked up by tag only once; after that it changes only through the target
		// property.
		Target = GameObject.FindWithTag(TargetTag).transform;

		// store start health
		StartHealth = Health;
	}

	void Update()
	{
		// set bool to animator component
		SetAnimator();

		// send current health information
		mainOID.SendMessage("SendInfo", new Health(Health, StartHealth), SendMessageOptions.DontRequireReceiver);

		if (Health > 0)
		{
			if (Target)
			{
				// Each time the timer expires, a random entry of MoveSpeed becomes the agent
				// speed, so the robot's pace varies during a chase.
				if (Time.time > NextSpeed)
				{
					NextSpeed = Time.time + ChangeSpeedRate;
					int Spd = UnityEngine.Random.Range(0, MoveSpeed.Length);
					Agent.speed = MoveSpeed[Spd];
				}

				DistToTarget = Vector3.Distance(transform.position, Target.position);

				if (Time.time > NextShootD)
				{
					NextShootD = Time.time + ChangeSDistRate;
					ShootDist = UnityEngine.Random.Range(ShootDistance.min, ShootDistance.max);
				}

				// Example with a rolled ShootDist of 9 and AttackDistance 5: at distance 7 the
				// robot turns and shoots or strafes; at 4 it uses melee; at 15 it runs toward the
				// target.
				if (DistToTarget <= ShootDist)
				{
					// Turns at most rotSpeed × deltaTime × 75 degrees per frame; for example, 3 ×
					// (1/60) × 75 = 3.75 degrees at 60 fps. Only the yaw is copied over, so the x
					// and z tilt stay as they were.
					root = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), rotSpeed * Time.deltaTime * 75);
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, root.eulerAngles.y, transform.localEulerAngles.z);

					if (DistToTarget > AttackDistance)
					{
						if (Time.time > NextPB)
						{
							NextPB = Time.time + CalPBRate;
							PB = UnityEngine.Random.Range(0, 101);
						}

						// The values 0 to 50 are 51 of the 101 possible rolls, so the robot shoots
						// slightly more often than it strafes.
						if (PB <= 50)
						{
							// Setting the destination to its own position halts the agent while it
							// fires.
							Agent.SetDestination(transform.position);
							AIWeapon.Shoot();
							// set animations
							SetAnimations(false, false, false, false, false, true, false);
						}
						else
						{
							// Strafes toward a point 5 units to the robot's right, measured from
							// its current facing.
							Agent.SetDestination(transform.position + transform.right * 5);
							// set animations
							SetAnimations(false, false, false, false, true, false, false);
						}
					}
					else
					{
						// set animations
						SetAnimations(false, true, false, false, false, false, false);

						// Melee damage lands at most once per AttackDamageRate seconds. SendAttack
						// passes this robot's transform so the receiver knows who hit it.
						if (Time.time > NextDamage)
						{
							NextDamage = Time.time + AttackDamageRate;
							target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
							target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
						}
					}

				}
				else
				{
					Agent.SetDestination(Target.position);
					// set animations
					SetAnimations(false, false, false, true, false, false, false);
				}
			}
		}
		else
		{
			// With the agent disabled the body stops pathing, but Update keeps broadcasting health
			// and setting the dead flag.
			Agent.enabled = false;
			// set animations
			SetAnimations(false, false, false, false, false, false, true);
		}
	}

	// set health to robot AI
	public void SetHealth(int health)
	{
		// Sets both values so the health ratio that gets broadcast starts full at the new value.
		StartHealth = health;
		Health = health;
	}

	// set bool animations
	void SetAnimator()
	{
		Anim.SetBool("Idle", Idle);
		Anim.SetBool("Attack", Attack);
		Anim.SetBool("Reload", Reload);
		Anim.SetBool("Run", Run);
		Anim.SetBool("RunRight", RunRight);
		Anim.SetBool("Shoot", Shoot);
		Anim.SetBool("Dead", Dead);
	}

	// modify animations booleans
	void SetAnimations(bool idle, bool attack, bool reload, bool run, bool runRight, bool shoot, bool dead)
	{
		Idle = idle;
		Attack = attack;
		Reload = reload;
		Run = run;
		RunRight = runRight;
		Shoot = shoot;
		Dead = dead;
	}

	// Recicves damage
	public void ApplyDamage(int Dmg)
	{
		// Health is clamped at zero; for example, Health 8 with Dmg 10 becomes 0.
		if (Health - Dmg > 0)
		{
			Health -= Dmg;
		}
		else
		{
			Health = 0;
		}
	}

	/// <summary>
	/// Serializable so min and max can be edited in the Inspector; the float Random.Range draws
	/// within them.
	/// </summary>
	[Serializable]
	public class ShootDistanceRange
	{
		public float min = 6;
		public float max = 12;
	}
}
