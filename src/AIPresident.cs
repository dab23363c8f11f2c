/*
 * Drives a navmesh character that walks between waypoints found under a named scene object. Every
 * ChangePosRate seconds it has a ChangePosPB percent chance of picking a new random waypoint. Once
 * within TargetSaveDist of its waypoint it halts and either idles or speaks, by a roll repeated
 * every SpeakerRate seconds. The first time it speaks, it plays a sound and asks SwatCarManager to
 * create swats. SetAnimation only stages flags; SetAnimator pushes them at the start of the next
 * Update, so the animator lags one frame.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NavMeshAgent))]
public class AIPresident : MonoBehaviour
{
	public Transform Target { get; set; }
	public string PointsName = "PresidentPoints";
	Transform[] Points;
	[Space(10)]
	public float WalkSpeed = 2;
	public float TargetSaveDist = 2;
	public float ChangePosRate = 6;
	[Range(1, 100)]
	public int ChangePosPB = 50;
	float NextPos;
	int PPB;

	[Range(1, 100)]
	public int SpeakerPB = 50;
	int PB;
	public float SpeakerRate = 5;
	float NextSpeak;
	float DistToTarget;

	[Space(10)]
	public Animator Anim;
	bool Idle;
	bool Speaker;
	bool Walk;
	bool Hit;
	bool Die;

	[Space(5)]
	public AudioClip SpeakerSound;
	AudioSource Audio;

	[Space(10)]
	public int Health = 500;
	public int TotalHealth { get; set; }
	public int IndexTargetPoint { get; set; }

	NavMeshAgent Agent;
	bool CallS;
	Vector3 Dir;
	float DistToTargetP;
	bool SetSwat;
	SwatCarManager SCM;

	void Start()
	{

		Audio = GetComponent<AudioSource>();
		Agent = GetComponent<NavMeshAgent>();
		TotalHealth = Health;
		// GetComponentsInChildren also returns the container's own Transform, so the container's
		// position is one of the candidate waypoints.
		Points = GameObject.Find(PointsName).GetComponentsInChildren<Transform>();

		if (Points != null)
		{
			IndexTargetPoint = Random.Range(0, Points.Length);
		}
			
		SCM = SwatCarManager.SCManager;
	}

	void Update()
	{
		SetAnimator();
		gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

		if(Time.time > NextPos)
		{
			NextPos = Time.time + ChangePosRate;
			// Integer Random.Range excludes its upper bound, so PPB is 1 to 100, and ChangePosPB
			// 50 gives a 50% chance.
			PPB = Random.Range(1, 101);

			if(PPB <= ChangePosPB)
			{
				IndexTargetPoint = Random.Range(0, Points.Length);
			}
		}

		DistToTargetP = Vector3.Distance(transform.position, Points[IndexTargetPoint].position);

		if (Health > 0)
		{	
			if (DistToTargetP > TargetSaveDist)
			{
				
				Agent.SetDestination(Points[IndexTargetPoint].position);
				SetAnimation(false, false, true, false, false);
			}
			else
			{
				Agent.SetDestination(transform.position);

				if(Time.time > NextSpeak)
				{
					NextSpeak = Time.time + SpeakerRate;
					// PB keeps its value between rolls, so the speak-or-idle choice holds for
					// SpeakerRate seconds.
					PB = Random.Range(1, 101);
				}

				if(PB <= SpeakerPB)
				{
					SetAnimation(false, true, false, false, false);

					// CallS resets whenever the roll lands on idle. SetSwat inside CallSwatsEvent
					// blocks every later call, so swats are created at most once per president.
					if(!CallS)
					{
						CallSwatsEvent();
						CallS = true;
					}
				}
				else
				{
					CallS = false;
					SetAnimation(true, false, false, false, false);
				}
			}
			
		}
		else
		{
			Agent.SetDestination(transform.position);
			SetAnimation(false, false, false, false, true);
		}
	}


	void CallSwatsEvent()
	{
		if (!SetSwat)
		{
			if (SpeakerSound)
			{
				Audio.PlayOneShot(SpeakerSound);
			}

			SCM.CreateSwats();

			SetSwat = true;
		}
	}

	public void ApplyDamage(int Dmg)
	{
		// Health is clamped at zero: 20 health hit for 25 leaves 0, and a hit equal to the
		// remaining health also leaves 0 through the else branch.
		if (Health - Dmg > 0)
		{
			Health -= Dmg;
		}
		else
		{
			Health = 0;
		}
	}


	void SetAnimator()
	{
		Anim.SetBool("Idle", Idle);
		Anim.SetBool("Speaker", Speaker);
		Anim.SetBool("Walk", Walk);
		Anim.SetBool("Hit", Hit);
		Anim.SetBool("Die", Die);
	}

	void SetAnimation(bool idle, bool speaker, bool walk, bool hit, bool die)
	{
		Idle = idle;
		Speaker = speaker;
		Walk = walk;
		Hit = hit;
		Die = die;
	}
}
