/*
 * Controls a navmesh enemy that pursues the object tagged TargetTag. Each frame it picks one
 * behaviour in priority order: speaker attack at close range, shooting within ShootDistance,
 * running at a quarter health or less, otherwise walking. Update refreshes Dist through
 * GetDistance before reading isSpeaker and isShooting, and reading isShooting also advances its
 * own roll timer. Walk and run speeds are re-picked at most every SetSpeedsRate seconds. At zero
 * health it stops the agent and holds the Die animation, and it broadcasts a Health snapshot as
 * SendInfo every frame.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class AIPresident_2 : MonoBehaviour
{
	[SerializeField]
	float[] Speeds = new float[] { 6, 6.5f, 5, 7, 5.5f };

	[SerializeField]
	float[] RunSpeeds = new float[] { 12, 12.5f, 11.5f, 11 };
	[SerializeField]
	float SetSpeedsRate = 3;
	/// <summary>
	/// One timer serves both Follow and Run, so switching between them does not force an immediate
	/// new speed.
	/// </summary>
	float NextSpeed;
	[SerializeField]
	float RotationSpeed = 5;

	[Space(10)]
	[SerializeField]
	AIWeapon Weapon;
	[Range(1, 100)]
	[SerializeField]
	int ShootPB = 75;
	[SerializeField]
	float[] ShootFireRate = new float[] { 0.4f, 0.35f, 0.3f, 0.5f, 0.55f };
	[SerializeField]
	float PBRate = 5;
	[SerializeField]
	float ShootDistance = 20;
	float NextPB;
	int PB;

	[Space(10)]
	[SerializeField]
	int SpeakerDamage = 30;
	[SerializeField]
	float SpeakerDistance = 7;
	[SerializeField]
	float SpeakerDamageRate = 0.6f;
	float NextSpeaker;

	[Space(10)]
	[SerializeField]
	[Tooltip("WalkParam = 'Walk', RunParam = 'Run', SpeakerParam = 'Speaker', ShootParam = 'Shoot', DieParam = 'Die'")]
	Animator Anim;

	string WalkParamName = "Walk";
	string RunParamName = "Run";
	string SpeakerParamName = "Speaker";
	string ShootParamName = "Shoot";
	string DieParamName = "Die";

	[Space(10)]
	[SerializeField]
	int Health = 5000;
	int TotalHealth;

	[Space(10)]
	[SerializeField]
	AudioClip SpeakerSound;
	AudioSource Audio;
	NavMeshAgent Agent;
	Transform Target;
	float Dist;

	[SerializeField]
	string TargetTag = "Player";

	public float[] speeds
	{
		get
		{
			return Speeds;
		}
	}
	public float[] runSpeeds
	{
		get
		{
			return RunSpeeds;
		}
	}
	public float setSpeedRate
	{
		get
		{
			return SetSpeedsRate;
		}
	}
	public float rotationSpeed
	{
		get
		{
			return RotationSpeed;
		}
	}

	public AIWeapon weapon
	{
		get
		{
			return Weapon;
		}
	}
	public float[] shootFireRate
	{
		get
		{
			return ShootFireRate;
		}
	}
	public float pbRate
	{
		get
		{
			return PBRate;
		}
	}
	public float shootDistance
	{
		get
		{
			return ShootDistance;
		}
	}
	public bool isShooting
	{
		get
		{
			// Out of range the getter returns false before the roll timer is touched. A roll can
			// therefore happen only while the target is within ShootDistance.
			if (Dist <= ShootDistance)
			{
				if (Time.time > NextPB)
				{
					NextPB = Time.time + PBRate;
					// PB is 1 to 100 and is held for PBRate seconds. With ShootPB 75, about three
					// of every four windows are spent shooting. Each new roll also passes the
					// whole ShootFireRate array to the weapon.
					PB = Random.Range(1, 101);

					Weapon.SetFireRate(ShootFireRate);
				}

				if (PB <= ShootPB)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

	}

	public int speakerDamage
	{
		get
		{
			return SpeakerDamage;
		}
	}
	public float speakerDistance
	{
		get
		{
			return SpeakerDistance;
		}
	}
	public float speakerDamageRate
	{
		get
		{
			return SpeakerDamageRate;
		}
	}
	public bool isSpeaker
	{
		get
		{
			if (Dist <= SpeakerDistance)
			{
				return true;
			}	
			else
			{
				return false;
			}
		}
		}

	public Animator anim
	{
		get
		{
			return Anim;
		}
	}
	public int health
	{
		get
		{
			return Health;
		}
	}
	public int totalHealth
	{
		get
		{
			return TotalHealth;
		}
	}

	public AudioClip speakerSound
	{
		get
		{
			return SpeakerSound;
		}
	}

	public Quaternion targetRotation
	{
		get
		{
			// Unity's Quaternion.Slerp clamps its factor to the 0..1 range. The default
			// RotationSpeed of 5 therefore yields the full look rotation at once.
			return Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotationSpeed);
		}
	}

	public bool isAngry
	{
		get
		{
			// Integer division truncates: 5000 / 4 = 1250, so running starts at 1250 health or
			// less; a total of 4999 would give 1249.
			if(Health <= TotalHealth / 4)
			{
				return true;
			}

			else
			{
				return false;
			}
		}
	}

	void Start()
	{
		SetValues();
	}

	void Update()
	{
		SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

		if (Health > 0)
		{	
			GetDistance();

			if (isSpeaker)
			{
				// Runs every frame in speaker range; the sound plays with each damage tick.
				Debug.Log("Speaking");
				Speaker();
			}

			else if (isShooting)
			{
				Shoot();
			}

			else if(isAngry)
			{
				Run();
			}

			else
			{
				Follow();
			}


		}
		else
		{
			Die();
		}

	}

	void Speaker()
	{
		if(Time.time > NextSpeaker)
		{
			// Damage and sound come once per SpeakerDamageRate.
			NextSpeaker = Time.time + SpeakerDamageRate;

			Target.SendMessage("ApplyDamage", SpeakerDamage, SendMessageOptions.DontRequireReceiver);
			Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);

			if (SpeakerSound)
			{
				Audio.PlayOneShot(SpeakerSound);
			}
		}

		// The agent's destination is set to its own position so it stands still while speaking.
		Agent.SetDestination(transform.position);

		SetAnimations(false, false, true, false, false);
	}

	void Die()
	{
		// Die runs every frame after death. Setting isStopped keeps the agent halted whatever
		// destination it last had.
		Agent.isStopped = true;

		SetAnimations(false, false, false, false, true);
	}

	void Run()
	{
		Agent.SetDestination(Target.position);

		SetAnimations(false, true, false, false, false);

		SetSpeeds(true);
	}

	void Follow()
	{
		Agent.SetDestination(Target.position);

		SetAnimations(true, false, false, false, false);

		SetSpeeds(false);

	}

	void Shoot()
	{
		Weapon.Shoot();

		SetAnimations(false, false, false, true, false);

		Agent.SetDestination(transform.position);

		FollowTargetRot();
	}

	void FollowTargetRot()
	{
		// Only the yaw of targetRotation is applied; the current pitch and roll are kept.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, targetRotation.eulerAngles.y, transform.localEulerAngles.z);
	}

	void SetSpeeds(bool Run)
	{
		if(Time.time > NextSpeed)
		{
			NextSpeed = Time.time + SetSpeedsRate;
			if (Run)
			{
				// Integer Random.Range excludes the array length, so any index is valid as long as
				// the array is not empty.
				Agent.speed = RunSpeeds[Random.Range(0, RunSpeeds.Length)];
			}
			else
			{
				Agent.speed = Speeds[Random.Range(0, Speeds.Length)];
			}
		}
	}

	void GetDistance()
	{
		Dist = Vector3.Distance(transform.position, Target.position);
	}

	void SetAnimations(bool Walk, bool Run, bool Speaker, bool Shoot, bool Die)
	 {
		Anim.SetBool(WalkParamName, Walk);
		Anim.SetBool(RunParamName, Run);
		Anim.SetBool(SpeakerParamName, Speaker);
		Anim.SetBool(ShootParamName, Shoot);
		Anim.SetBool(DieParamName, Die);
	}

	void SetValues()
	{
		Audio = GetComponent<AudioSource>();
		Agent = GetComponent<NavMeshAgent>();

		TotalHealth = Health;
		// The target is looked up once, so an object with TargetTag must exist when Start runs.
		Target = GameObject.FindGameObjectWithTag(TargetTag).transform;
	}

	public void ApplyDamage(int Dmg)
	{
		// This uses >= where the other enemies use >. A 30-point hit on 30 health reaches 0
		// through the first branch, and a larger hit clamps to 0.
		if (Health - Dmg >= 0)
		{
			Health -= Dmg;
		}
		else
		{
			Health = 0;
		}
	}

}
