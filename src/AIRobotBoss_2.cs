/*
 * Drives a second boss that chases the TargetTag object and, in each Update, takes the first of
 * these that applies: a jump attack, a melee strike, shooting through an AIWeapon, a fast chase at
 * a quarter of health or below, or a normal chase. The isAir and isShooting getters are not plain
 * reads: they re-roll random values on a timer, and the jump keeps isAir true while its coroutine
 * runs. Dist is refreshed at the start of each living frame, and the getters and the coroutine
 * read it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent), typeof(AudioSource), typeof(Collider))]

public class AIRobotBoss_2 : MonoBehaviour {

    [Space(5)]
    [SerializeField]
    private AIWeapon Weapon;
    [Space(10)]
    [SerializeField]
    [Tooltip("WalkParam ='Walk', RunPAram = 'Run', ShootParam = 'Shoot', AttackParam = 'Attack', AirAttackParam = 'AirAttack, PreRunParam = 'PreRun', DieParam = 'Die'")]
    private Animator Anim;
    /// <summary>
    /// Parameter names the animator controller must define; SetAnimations writes all seven on every
    /// call.
    /// </summary>
    string WalkParamName = "Walk";
    string RunParamName = "Run";
    string ShootParamName = "Shoot";
    string AttackParamName = "Attack";
    string AirAttackParamName = "AirAttack";
    string PreRunParamName = "PreRun";
    string DieParameName = "Die";

    [Space(10)]
    [SerializeField]
    private AudioClip[] AttackSounds;
    [SerializeField]
    private AudioClip AirAttackSound;
    [SerializeField]
    private AudioClip DieSound;

    [SerializeField]
    private string TargetTag = "Player";
    [Space(10)]
    [SerializeField]
    int Health = 3000;
    int TotalHealth;
    bool Dead;
    Transform Target;
    float Dist;
    AudioSource Audio;
    UnityEngine.AI.NavMeshAgent Agent;
    [SerializeField]
    float[] MoveSpeeds = new float[4] { 5, 5.5f, 4.5f, 6 };
    [SerializeField]
    float[] AngrySpeeds = new float[4] { 10, 9, 8.5f, 11 };
    [SerializeField]
    float RotationSpeed = 2;
    [Space(10)]
    [SerializeField]
    float AttackDistance = 5;
    [SerializeField]
    int AttackDamage = 20;
    float NextAttack;
    [SerializeField]
    float AttackRate = 1;
    [Space(10)]
    [SerializeField, Range(1, 100)]
    int AirAttackPB = 30;
    [SerializeField]
    float AirAttackDelay = 1.2f, AirAttackDamageDelay = 4;
    [SerializeField]
    int AirAttackDamage = 40;
    [SerializeField]
    float AirAttackDamageDistance = 15, PBRate = 4;
    int PB;
    float NextPB;
    bool AttackMode;
    [SerializeField, Range(1, 100)]
    int ShootPB = 60;
    [SerializeField]
    float[] WeaponFireRates = new float[6] { 0.3f, 0.5f, 0.45f, 0.6f, 0.25f, 0.8f };
    float NextSPB;
    [SerializeField]
    float ShootPBRate = 5;
    int CurrentSPB;

    public float[] moveSpeeds { get { return MoveSpeeds; } }
    public float[] angrySpeeds { get { return AngrySpeeds; } }
    public float rotationSpeed { get { return RotationSpeed; } }
    public float attackDistance { get { return AttackDistance; } }
    public int attackDamage { get { return AttackDamage; } }
    public float attackRate { get { return AttackRate; } }
    public int airAttackPB { get { return AirAttackPB; } }
    public float pbRate { get { return PBRate; } }
    /// <summary>
    /// Every PBRate seconds this re-rolls PB from 1 to 100. The jump is chosen when PB is at most
    /// AirAttackPB and the target is within AirAttackDamageDistance; with AirAttackPB 30, 30 of 100
    /// rolls qualify. While AttackMode is set it returns true, so Update keeps calling AirAttack
    /// until the coroutine finishes.
    /// </summary>
    public bool isAir
    {
        get
        {
            if (!AttackMode)
            {
                if (Time.time > NextPB)
                {
                    NextPB = Time.time + PBRate;
                    PB = Random.Range(1, 101);
                }

                if (PB <= AirAttackPB)
                {
                    if (Dist <= AirAttackDamageDistance)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    private AIWeapon weapon
    {
        get { return this.Weapon as AIWeapon; }
    }
    public int shootPB { get { return ShootPB; } }
    public float[] weaponFireRates { get { return WeaponFireRates; } }
    /// <summary>
    /// Re-rolls CurrentSPB from 1 to 100 every ShootPBRate seconds and hands the fire-rate array to
    /// the weapon on each roll; with ShootPB 60, 60 of 100 rolls mean shooting for that window.
    /// </summary>
    public bool isShooting
    {
        get
        {
            if (Time.time > NextSPB)
            {
                NextSPB = Time.time + ShootPBRate;
                CurrentSPB = Random.Range(1, 101);
                weapon.SetFireRate(WeaponFireRates);
            }

            if (CurrentSPB <= ShootPB)
            {
                return true;
            }
            return false;
        }
    }

    // Non-Serializable
    public Animator anim { get { return Anim; } }
    public int health { get { return Health; } }
    public int totalHealth { get { return TotalHealth; } }
    public AudioClip[] attackSounds { get { return AttackSounds; } }
    public AudioClip airAttackSound { get { return AirAttackSound; } }
    public AudioClip dieSound { get { return DieSound; } }
    /// <summary>
    /// Uses integer division: with a total of 3000 the boss turns angry at 750 health or less.
    /// </summary>
    public bool isAngry
    {
        get
        {
            if(Health <= TotalHealth / 4)
            {
                return true;
            }

            return false;
        }
    }
    /// <summary>
    /// Slerp clamps its factor to 1, so with RotationSpeed at 1 or above this is the full look
    /// rotation, and FollowRot snaps the boss to face the target.
    /// </summary>
    public Quaternion targetRotation
    {
        get
        {
            return Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotationSpeed);
        }
    }

	void Start () 
    {
        SetValues();
	}
	
    /// <summary>
    /// SetAnimations is called only by the branch that runs. AirAttack calls none, so until the
    /// coroutine's first wait ends the previous animation keeps playing.
    /// </summary>
    void Update()
    {
        SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

        if(Health > 0)
        {
            GetDistance();

            if(isAir)
            {
                AirAttack();
            }
            else if(Dist <= AttackDistance)
            {
                Attack();
            }
            else if(isShooting)
            {
                Shoot();
            }
            else if(isAngry)
            {
                AngryFollow();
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


    /// <summary>
    /// Holds position every frame while airborne; AttackMode stops the coroutine from being started
    /// twice.
    /// </summary>
    void AirAttack()
    {
        Agent.SetDestination(transform.position);

        if (!AttackMode)
        {
            StartCoroutine("AirAttackC");
            AttackMode = true;
        }
    }

    /// <summary>
    /// With the defaults the animation starts 1.2 seconds in and damage lands 4 seconds later, but
    /// only if Dist is still within range. Setting PB to 100 blocks a new jump until the next roll,
    /// unless AirAttackPB is 100.
    /// </summary>
    IEnumerator AirAttackC()
    {
        yield return new WaitForSeconds(AirAttackDelay);

        SetAnimations(false, false, false, false, true, false, false);

        yield return new WaitForSeconds(AirAttackDamageDelay);

        if (Dist <= AirAttackDamageDistance)
        {
            Target.SendMessage("ApplyDamage", AirAttackDamage, SendMessageOptions.DontRequireReceiver);
        }

        PB = 100;
        AttackMode = false;
    }

    void AngryFollow()
    {
        Agent.SetDestination(Target.position);
        SetAnimations(false, true, false, false, false, false, false);
        SetSpeed(true);
    }

    void Follow()
    {
        Agent.SetDestination(Target.position);
        SetAnimations(true, false, false, false, false, false, false);
        SetSpeed(false);
    }

    void Attack()
    {
        SetAnimations(false, false, false, true, false, false, false);
        Agent.SetDestination(transform.position);
        FollowRot();

        if(Time.time > NextAttack)
        {
            // Strikes at most once every AttackRate seconds while in range and plays a random
            // attack sound with each hit.
            NextAttack = Time.time + AttackRate;
            Target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
            SetSound(true, false, false);
        }
    }

    /// <summary>
    /// Keeps walking toward the target while firing; weapon.Shoot is called on every frame this
    /// branch runs.
    /// </summary>
    void Shoot()
    {
        SetAnimations(true, false, false, false, false, false, false);
        SetSpeed(false);
        Agent.SetDestination(Target.position);
        weapon.Shoot();
        FollowRot();
    }

    void Die()
    {
        SetAnimations(false, false, false, false, false, false, true);

        // Dead makes the path reset and the death sound happen once, while the death animation is
        // set again every frame.
        if (!Dead)
        {
            Dead = true;
            Agent.ResetPath();
            SetSound(false, false, true);
        }
    }

    void SetValues()
    {
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        PB = 100;
        Target = GameObject.FindGameObjectWithTag(TargetTag).transform;
        // Captures the serialized starting health; isAngry and SendInfo compare against this
        // value.
        TotalHealth = Health;

        if (Target != null)
        {
            GetDistance();
        }
    }

    void SetSpeed(bool angry)
    {
        if(angry)
        {
            Agent.speed = AngrySpeeds[Random.Range(0, AngrySpeeds.Length)];
        }
        else
        {
            Agent.speed = MoveSpeeds[Random.Range(0, MoveSpeeds.Length)];
        }
    }

    void FollowRot()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, targetRotation.eulerAngles.y, transform.localEulerAngles.z);
    }

    void GetDistance()
    {
        Dist = Vector3.Distance(transform.position, Target.position);
    }

    /// <summary>
    /// Each flag plays its own sound independently; one attack clip is chosen at random, and null
    /// entries are skipped.
    /// </summary>
    void SetSound(bool Attack, bool Air, bool Die)
    {
        if (Attack && AttackSounds != null)
        {
            int ran = Random.Range(0, AttackSounds.Length);
            if(AttackSounds[ran] != null)
            {
                Audio.PlayOneShot(AttackSounds[ran]);
            }
        }

        if(Air && AirAttackSound)
        {
            Audio.PlayOneShot(AirAttackSound);
        }

        if(Die && DieSound)
        {
            Audio.PlayOneShot(DieSound);
        }
    }

    void SetAnimations(bool Walk, bool Run, bool Shoot, bool Attack, bool AirAttack, bool Prerun, bool Die)
    {
        Anim.SetBool(WalkParamName, Walk);
        Anim.SetBool(RunParamName, Run);
        Anim.SetBool(ShootParamName, Shoot);
        Anim.SetBool(AttackParamName, Attack);
        Anim.SetBool(AirAttackParamName, AirAttack);
        Anim.SetBool(PreRunParamName, Prerun);
        Anim.SetBool(DieParameName, Die);
    }

    /// <summary>
    /// A hit that brings health exactly to zero is subtracted normally, and anything larger clamps
    /// to 0; after that, Update runs Die.
    /// </summary>
    public void ApplyDamage(int Dmg)
    {
        if(Health - Dmg >= 0)
        {
            Health -= Dmg;
        }
        else
        {
            Health = 0;
        }
    }
}
