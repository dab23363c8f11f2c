/*
 * Drives a boss enemy each frame by measuring its distance to the object tagged TargetTag, sending
 * out its health, and then picking one behaviour. A shout roll, stored in PB and redrawn every
 * ShoutPBRate seconds, can start a minion phase. In that phase the boss stops, plays the shout
 * animation and spawns MinionsCount Minion_2 copies, and the phase lasts until that many
 * MinionDown calls arrive. Otherwise, a close target gets either a melee attack or, on a separate
 * GPB roll, a delayed ground slam that hits every collider in a sphere. A farther target is chased
 * at a random walking speed, or at RunSpeed once health is at or below a fifth of its start value.
 * At zero health the boss plays its death animation and stops its agent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource), typeof(NavMeshAgent), typeof(Collider))]
public class AIZombieBoss2_0 : MonoBehaviour
{
    /// <summary>
    /// 
    /// WARNING!!! This AI is different to others
    /// This have another Ground Attack,
    /// This haven't got a main Spawner yet (is proceural),
    /// This have Another Animator (bigger ahahaha),
    /// This haven't got waypoints
    /// This haven't got Damage indicator.

    /// This have a minions mechanic! udspate: 23/07/2017
    /// --------------------------------------------------------
    /// 
    /// (UpDate 11/07/2016) 
    /// Now you can modify the Speed entre X values

    /// 
    /// </summary>
    /// 

    [SerializeField]
    private string TargetTag = "Player";

    /// <summary>
    /// Walking speeds. BossFollowTarget picks one at random every ChangeSpeedRate seconds, so the
    /// array needs at least one entry.
    /// </summary>
    [Space(5f)]
    [SerializeField]
    private float[] MoveSpeed = new float[] { 5f, 4.5f, 4.0f, 6.0f };
    [SerializeField]
    private float ChangeSpeedRate = 4f;
    [SerializeField]
    private float RunSpeed = 7f;
    [SerializeField]
    private float RotationSpeed = 3f;
    [SerializeField]
    private float AttackDistance = 3.5f;
    [SerializeField]
    private int AttackDamage = 10;
    [SerializeField]
    private float AttackRate = 0.7f;

    /// <summary>
    /// Percent chance that a shout roll starts the minion phase. A value of 100 makes every roll
    /// succeed.
    /// </summary>
    [Space(10f), Range(1, 100)]
    [SerializeField]
    private int ShoutPB = 30;
    [SerializeField]
    private float ShoutPBRate = 5f;
    [SerializeField]
    private float ShoutDuration = 2.5f;

    /// <summary>
    /// Percent chance per roll, made every GPBRate seconds, that a close target gets a ground slam
    /// instead of the melee attack.
    /// </summary>
    [Space(10f), Range(1, 100)]
    [SerializeField]
    private int GroundAttackPB = 25;
    [SerializeField]
    private float GPBRate = 4f;
    [SerializeField]
    private float GroundImpactDelay = 1f;
    [SerializeField]
    private float DamageDistance = 7f;
    [SerializeField]
    private int GroundDamage = 30;

    /// <summary>
    /// Number of minions spawned per shout, and also the number of MinionDown calls that ends the
    /// phase.
    /// </summary>
    [Space(10f)]
    [SerializeField]
    private int MinionsCount = 5;
    [SerializeField]
    private Transform InstancePoint;
    [SerializeField]
    private Minion_2 MinionPrefab;

    [Space(10f)]
    [SerializeField]
    private Animator Anim;

    [Space(5f)]
    [SerializeField]
    private string IdleParameterName = "Idle";
    [SerializeField]
    private string WalkParameterName = "Walk";
    [SerializeField]
    private string RunParameterName = "Run";
    [SerializeField]
    private string AttackParameterName = "Attack";
    [SerializeField]
    private string GroundAttackParameterName = "GroundAttack";
    [SerializeField]
    private string ShoutParameterName = "Shout";
    [SerializeField]
    private string DieParameterName = "Die";

    [Space(10f)]
    [SerializeField]
    private int Health = 300;

    /// <summary>
    /// Time.time after which BossFollowTarget picks a new speed. NextAttack and NextShout below
    /// work the same way for hits and for shout rolls.
    /// </summary>
    private float NextSpeed;
    private float NextAttack;
    private float NextShout;
    /// <summary>
    /// True from the start of a shout until all minions are reported down. While it is set, isShout
    /// stays true without rolling.
    /// </summary>
    private bool ShoutMode;
    private float NextGPB;
    /// <summary>
    /// Last ground-attack roll, from 1 to 100. GroundImpact sets it to 100 after each slam, so the
    /// following frames use melee until a fresh roll.
    /// </summary>
    private int GPB;
    /// <summary>
    /// Set once a slam has started, so Update starts no second slam while GroundImpact is still
    /// waiting.
    /// </summary>
    private bool SetGroundAttack;
    /// <summary>
    /// Set by BossShout after ShoutDuration. Until then the boss only holds still while the shout
    /// plays.
    /// </summary>
    private bool MinionsCreated;
    private int MinionDownCount;
    /// <summary>
    /// Health as read at Start. It sets the low-health threshold and is sent in the SendInfo
    /// payload.
    /// </summary>
    private int TotalHealth;
    /// <summary>
    /// Last shout roll, from 1 to 100, compared with ShoutPB.
    /// </summary>
    private int PB;
    private float Distance;
    private Transform Target;
    private AudioSource Audio;
    private NavMeshAgent Agent;
    //MINIONS
    private List<Minion_2> Minions = new List<Minion_2>();

    public float[] moveSpeed
    {
        get { return MoveSpeed; }
    }

    public float changeSpeedRate
    {
        get { return ChangeSpeedRate; }
    }

    public float runSpeed
    {
        get { return RunSpeed; }
    }

    public float rotationSpeed
    {
        get { return RotationSpeed; }
    }

    public float attackDistance
    {
        get { return AttackDistance; }
    }

    public int attackDamage
    {
        get { return AttackDamage; }
    }

    public float attackRate
    {
        get { return AttackRate; }
    }

    public float shoutDuration
    {
        get { return ShoutDuration; }
    }

    /// <summary>
    /// Draws PB at most once per ShoutPBRate seconds and returns whether it is within ShoutPB, so
    /// one roll decides every frame until the next. In shout mode it returns true without rolling.
    /// </summary>
    private bool isShout
    {
        get
        {
            if (!ShoutMode)
            {
                if (Time.time > NextShout)
                {
                    NextShout = Time.time + ShoutPBRate;
                    PB = Random.Range(1, 101);
                }

                if (PB <= ShoutPB)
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
                return true;
            }
        }
    }

    public float groundAttackDelay
    {
        get { return GroundImpactDelay; }
    }

    public float damageDistance
    {
        get { return DamageDistance; }
    }

    public int groundDamage
    {
        get { return GroundDamage; }
    }

    /// <summary>
    /// Same pattern as isShout, but with no mode flag, so each check after NextGPB has passed draws
    /// a new GPB.
    /// </summary>
    private bool isGroundAttack
    {
        get
        {
            if (Time.time > NextGPB)
            {
                NextGPB = Time.time + GPBRate;
                GPB = Random.Range(1, 101);
            }

            if (GPB <= GroundAttackPB)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public int minionsCount
    {
        get { return MinionsCount; }
    }

    public Transform instancePoint
    {
        get { return InstancePoint; }
    }

    public Animator anim
    {
        get { return Anim; }
    }

    public string idleParameterName
    {
        get { return IdleParameterName; }
    }

    public string walkParameterName
    {
        get { return WalkParameterName; }
    }

    public string runParameterName
    {
        get { return RunParameterName; }
    }

    public string attackParameterName
    {
        get { return AttackParameterName; }
    }

    public string groundAttackParameterName
    {
        get { return GroundAttackParameterName; }
    }

    public string shoutParameterName
    {
        get { return ShoutParameterName; }
    }

    public string dieParameterName
    {
        get { return DieParameterName; }
    }

    public int health
    {
        get { return Health; }
    }

    public int totalHealth
    {
        get { return TotalHealth; }
    }

    public float distance
    {
        get { return Distance; }
    }

    public Transform target
    {
        get { return Target; }
    }

    /// <summary>
    /// Slerp clamps its factor to 1. With RotationSpeed 3 at 60 fps the factor is 3 * 1/60 * 75 =
    /// 3.75, so the boss turns fully toward the target in one frame. Callers use only the yaw.
    /// </summary>
    public Quaternion targetRotation
    {
        get
        {
            return Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), rotationSpeed * Time.deltaTime * 75f);
        }
    }

    public bool isDead
    {
        get
        {
            if (health <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Uses integer division: with TotalHealth 300 the threshold is 60, and at 60 or below the boss
    /// runs instead of walking.
    /// </summary>
    private bool isDownHealth
    {
        get
        {
            if (health <= TotalHealth / 5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<NavMeshAgent>();

        SetValues();
    }

    private void Update()
    {
        CalDistance();
        // Sends current and starting health to this GameObject's components every frame, alive or
        // dead; no receiver is required.
        gameObject.SendMessage("SendInfo", new Health(health, TotalHealth), SendMessageOptions.DontRequireReceiver);

        // The shout check comes first, so an active minion phase overrides attacking and chasing
        // until it ends.
        if (health > 0)
        {
            if (isShout)
            {
                BossMinions();
            }
            else
            {
                if (Distance <= attackDistance)
                {
                    // While a slam is pending and the roll still favours it, neither branch below
                    // acts, so the boss keeps the slam animation and stays where it stopped.
                    if (!isGroundAttack)
                    {
                        BossAttack();
                    }
                    else
                    {
                        if (!SetGroundAttack)
                        {
                            BossGroundAttack();
                            SetGroundAttack = true;
                        }
                    }
                }
                else
                {
                    if (isDownHealth)
                    {
                        BossAgressiveFollow();
                    }
                    else
                    {
                        BossFollowTarget();
                    }
                }
            }
        }
        else
        {
            BossDie();
        }
    }

    private void SetValues()
    {
        // A GameObject with TargetTag must exist at Start; otherwise FindGameObjectWithTag returns
        // null and reading transform throws.
        Target = GameObject.FindGameObjectWithTag(TargetTag).transform;
        TotalHealth = health;
        // Both rolls start at 100, which only a setting of 100 accepts, until the first real roll
        // replaces them.
        PB = 100;
        GPB = 100;
    }

    private void CalDistance()
    {
        // With no target, Distance keeps its last value.
        if (Target)
        {
            Distance = Vector3.Distance(transform.position, Target.position);
        }
    }

    //MINIONS
    private void BossMinions()
    {
        //Stop moving for stablish minions
        Agent.SetDestination(transform.position);


        if (!MinionsCreated)
        {
            if (!ShoutMode)
            {
                // StartCoroutine runs BossShout up to its first yield straight away. CreateMinions
                // has therefore already reset MinionDownCount to 0 before the check at the end of
                // this method.
                StartCoroutine("BossShout");
                ShoutMode = true;
            }
        }
        else
        {
            if (Distance <= attackDistance)
            {
                BossAttack();
            }
            else
            {
                // Minions are out and the target is far, so the boss idles in place while turning
                // to face it.
                SetAniamtion(true, false, false, false, false, false, false);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, targetRotation.eulerAngles.y, transform.localEulerAngles.z);
            }
        }

        // Once as many minions have reported down as were spawned, the phase ends. PB 100 keeps
        // isShout false until its next roll.
        if (MinionDownCount >= minionsCount)
        {
            PB = 100;
            ShoutMode = false;
            MinionsCreated = false;
        }
    }

    /// <summary>
    /// Plays the shout and spawns minions at once. After ShoutDuration it sets MinionsCreated,
    /// which lets BossMinions attack or idle.
    /// </summary>
    private IEnumerator BossShout()
    {
        SetAniamtion(false, false, false, false, false, true, false);
        CreateMinions(); //Create New Minions
        yield return new WaitForSeconds(shoutDuration);
        MinionsCreated = true;
    }

    //Set Data to each minion
    private void CreateMinions()
    {
        MinionDownCount = 0;

        for (int i = 0; i < minionsCount; i++)
        {
            // MinionPrefab and InstancePoint must be assigned. All minions appear at the same
            // point with no rotation.
            Minion_2 NewMinion = Instantiate(MinionPrefab, instancePoint.position, Quaternion.identity) as Minion_2;
            Minions.Add(NewMinion);
            // Gives the minion this boss, so it can call MinionDown and also die when isDead turns
            // true.
            NewMinion.SetAIReference(this);
        }
    }

    //Send message from minion to restar the count
    public void MinionDown()
    {
        // Called by each Minion_2 on its death; BossMinions compares the count with MinionsCount.
        MinionDownCount += 1;
    }

    private void BossAttack()
    {
        SetAniamtion(false, false, false, true, false, false, false);
        Agent.SetDestination(transform.position);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, targetRotation.eulerAngles.y, transform.localEulerAngles.z);

        // With AttackRate 0.7, a target kept in range for 2 seconds takes about three hits, one on
        // the first frame after each threshold.
        if (Time.time > NextAttack)
        {
            NextAttack = Time.time + attackRate;
            Target.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
            // Also sends the boss transform to the target, with no receiver required.
            Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void BossGroundAttack()
    {
        SetAniamtion(false, false, false, false, true, false, false);
        Agent.SetDestination(transform.position);
        // Update sets SetGroundAttack right after this call, so a slam starts only once until
        // GroundImpact clears the flag.
        StartCoroutine("GroundImpact");
    }

    private IEnumerator GroundImpact()
    {
        yield return new WaitForSeconds(GroundImpactDelay);

        // The sphere is centred where the boss stands when the delay ends. It reaches the target,
        // minions and any other collider within DamageDistance.
        Collider[] Colls = Physics.OverlapSphere(transform.position, damageDistance);
        for (int i = 0; i < Colls.Length; i++)
        {
            if (Colls[i] != GetComponent<Collider>())
            {
                // Damage falls off with distance. GroundDamage 30 at 3 m sends 10 and at 1.5 m
                // sends 20; at under 1 m it is more than 30. The value is cut to an int, as the
                // ApplyDamage receivers take.
                Colls[i].SendMessage("ApplyDamage", (int)(groundDamage / Vector3.Distance(transform.position, Colls[i].transform.position)), SendMessageOptions.DontRequireReceiver);
            }
        }
        // Clearing the flag allows a later slam. GPB 100 sends close targets to melee until the
        // next roll.
        SetGroundAttack = false;
        GPB = 100;
    }

    private void BossFollowTarget()
    {
        if (Time.time > NextSpeed)
        {
            NextSpeed = Time.time + changeSpeedRate;
            // Random.Range with ints excludes the upper bound, so every index from 0 to Length - 1
            // can be picked.
            Agent.speed = moveSpeed[Random.Range(0, moveSpeed.Length)];
        }

        Agent.SetDestination(Target.position);
        SetAniamtion(false, true, false, false, false, false, false);
    }

    private void BossAgressiveFollow()
    {
        // RunSpeed stays on the agent after walking resumes, until BossFollowTarget next picks a
        // speed.
        Agent.speed = runSpeed;
        Agent.SetDestination(Target.position);
        SetAniamtion(false, false, true, false, false, false, false);
    }

    private void BossDie()
    {
        SetAniamtion(false, false, false, false, false, false, true);

        // This branch runs every frame while dead; nothing here disables or destroys the boss.
        Agent.isStopped = true;
    }

    /// <summary>
    /// Every caller passes exactly one true, and all seven bools are written each time, so no
    /// earlier state stays set in the animator.
    /// </summary>
    private void SetAniamtion(bool idle, bool walk, bool run, bool attack, bool groundAttack, bool shout, bool die)
    {
        Anim.SetBool(idleParameterName, idle);
        Anim.SetBool(walkParameterName, walk);
        Anim.SetBool(runParameterName, run);
        Anim.SetBool(attackParameterName, attack);
        Anim.SetBool(groundAttackParameterName, groundAttack);
        Anim.SetBool(shoutParameterName, shout);
        Anim.SetBool(dieParameterName, die);
    }

    /// <summary>
    /// Clamps at zero: Health 20 hit for 30 becomes 0, which isDead then reports.
    /// </summary>
    public void ApplyDamage(int Dmg)
    {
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
