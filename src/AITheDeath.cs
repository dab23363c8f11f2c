/*
 * Drives a melee enemy that chases the object tagged TargetTag, re-picking its speed from Speeds
 * every PbRate seconds. Within AttackDistance it stops and damages the target every DamageRate
 * seconds. Each hit opens a WaitAttack window of AttackDuration during which it won't resume
 * chasing. At zero health it stops, shows Die and plays one random death sound. Flags set by
 * SetAnimation reach the animator at the start of the next Update, and a Health snapshot is sent
 * as SendInfo every frame.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ObjectID))]
public class AITheDeath : MonoBehaviour {

	public string TargetTag = "Player";

	public float speed { get; set; }
	public float[] Speeds = new float[] { 3, 2.5f, 3.2f, 3.1f };
	public float PbRate = 3;
	float NextRange;

	public float AttackDistance = 4;
	public float AttackDuration = 1.2f;
	public int Damage = 20;
	public float DamageRate = 1;
	float NextDamage;
	bool Attacking;

	[Space(10)]
	public Animator Anim;
	bool Idle;
	bool Walk;
	bool Attack;
	bool Die;

	[Space(10)]
	public AudioClip[] AttackSounds;
	public AudioClip[] DeadSounds;
	NavMeshAgent Agent;
	AudioSource Audio;

	[Space(10)]
	public int Health = 500;
	public Transform target { get; set; }
	public int TotalHealth { get; set; }

	void Start()
	{
		Agent = GetComponent<NavMeshAgent>();
		Audio = GetComponent<AudioSource>();
		TotalHealth = Health;
		// The target is resolved once, so a tagged object must exist when Start runs.
		target = GameObject.FindWithTag(TargetTag).transform;

	}

	bool setDead;

	void Update()
	{
		gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

		SetAnimator();

		if (target && Health > 0)
		{
			DistToTarget = Vector3.Distance(transform.position, target.position);

			SetSpeed();
			// The speed is written to the agent every frame, but its value only changes when
			// SetSpeed rolls a new one.
			Agent.speed = speed;

			if (DistToTarget <= AttackDistance)
			{
				Agent.SetDestination(transform.position);
				SetAnimation(false, false, true, false);
				TargetDamage();
			}
			else
			{
				// While Attacking is true, the destination and animation flags from the last
				// in-range frame stay in place. The enemy therefore stands in its attack pose even
				// if the target has moved away.
				if (!Attacking)
				{
					Agent.SetDestination(target.position);
					SetAnimation(false, true, false, false);
				}

			}
		}

		if (Health <= 0)
		{
			Agent.Stop();
			SetAnimation(false, false, false, true);

			// setDead makes the death sound play once, although this block runs every frame after
			// death.
			if (!setDead)
			{
				PlaySounds(DeadSounds);
				setDead = true;
			}
		}
	}

	void SetSpeed()
	{
		if (Time.time > NextRange)
		{
			NextRange = Time.time + PbRate;
			speed = Speeds[Random.Range(0, Speeds.Length)];
		}
	}

	void PlaySounds(AudioClip[] sounds)
	{
		// An empty array plays nothing, and a null clip at the picked index is skipped.
		if (sounds.Length > 0)
		{
			int R = Random.Range(0, sounds.Length);

			if (sounds[R])
			{
				Audio.PlayOneShot(sounds[R]);
			}
		}
	}

	void TargetDamage()
	{
		if (Time.time > NextDamage)
		{
			NextDamage = Time.time + DamageRate;

			target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);

			PlaySounds(AttackSounds);
			// WaitAttack sets Attacking for AttackDuration seconds after each hit.
			StartCoroutine("WaitAttack");
		}
	}

	IEnumerator WaitAttack()
	{
		Attacking = true;
		yield return new WaitForSeconds(AttackDuration);
		Attacking = false;
	}

	void SetAnimation(bool idle, bool walk, bool attack, bool die)
	{
		Idle = idle;
		Walk = walk;
		Attack = attack;
		Die = die;
	}

	void SetAnimator()
	{
		Anim.SetBool("Idle", Idle);
		Anim.SetBool("Walk", Walk);
		Anim.SetBool("Attack", Attack);
		Anim.SetBool("Die", Die);
	}

	float DistToTarget;

	public void ApplyDamage(int dmg)
	{
		// Damage clamps Health at zero: 15 health hit for 20 gives 0.
		if (Health - dmg > 0)
		{
			Health -= dmg;
		}
		else
		{
			Health = 0;
		}
	}
}
