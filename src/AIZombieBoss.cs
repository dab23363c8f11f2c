/*
 * Drives a boss enemy that alternates between normal chasing with melee strikes and timed special
 * attacks chosen by its health. Update marks the boss dead at zero health and reports health to
 * any SendInfo receiver. While the boss is attacking, GetStateAndPB periodically rolls which
 * special to use and whether to start it, then SetAIStates either chases and strikes or runs the
 * chosen special. Special-attack progress lives in shared flags that coroutines and
 * ResetParameters clear, returning the boss to normal behaviour. Minions spawned by the shout are
 * counted up here and counted down through MinionDown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
/// <summary>
/// Unity adds these components when missing; the Collider found by GetComponent is the one
/// EarthAttack leaves out of its own blast.
/// </summary>
[RequireComponent(typeof(NavMeshAgent), typeof(AudioSource),typeof(Collider))]

public class AIZombieBoss : MonoBehaviour

{
    public enum ZombieStates { Attack, Dead }
    /// <summary>
    /// Nothing in this class sets the state back to Attack once Update has switched it to Dead.
    /// </summary>
    public ZombieStates ZombieState;
    /// <summary>
    /// Index of the special attack as dispatched in SetAIStates: 0 earth attack, 1 shout with
    /// minions, 2 aggressive charge.
    /// </summary>
    int State;

    /// <summary>
    /// While true, GetStateAndPB is skipped and SetAIStates runs the special chosen by State.
    /// </summary>
    bool SpecialAttack;

    int MaxHealth;
    /// <summary>
    /// Last 1..100 roll compared with SpecialAttackPb; ResetParameters sets it to 100, so a
    /// finished special does not restart before the next roll unless SpecialAttackPb is 100.
    /// </summary>
    int PbCal;
    float nextD;
    float DistTotarget;

    float nextCase;
    [System.NonSerialized]
    public Transform Target;

    [Space(10)]
    public Animator Anim;
    public string IdlePName;
    public string WalkPName;
    public string RunPName;
    public string AttackPName;
    public string EarthAttackPName;
    public string ShoutPName;
    public string AAttackPName;
    public string DiePName;
    [Space(10)]
    public AttackData AttackSettings;

    [Space(10)]
    public AudioClip EarthAttackSound;
    public AudioClip ShoutSound;
    public AudioClip[] ImpactSounds;

    [Space(10)]
    public float MoveSpeed = 6;
    [Space(10)]
    public float AttackDistance = 5;
    [Space(10)]
    public float RunSpeed = 15;
    public int Health = 1000;
    /// <summary>
    /// Melee damage per strike; it is private, so it cannot be edited in the inspector.
    /// </summary>
    int Damage = 10;

    public float DamageRate=1;

    [Range(1, 100)]
    public int SpecialAttackPb = 40;

    public float AttackDuration=1.5f;

    public float caseRate = 3;


    [Space(10)]
    public bool SetTest = true;

    //CloneObjects
    GameObject cloneEP, cloneShout;
    bool MinionsCreated;
    /// <summary>
    /// Counts living minions: incremented on each spawn and decremented by MinionDown.
    /// </summary>
    int CurrentMinions;
    bool CreateMinions;

    NavMeshAgent Agent;
    AudioSource Audio;

    GameManagerIsometric GMI;

    float Duration;


    // Use this for initialization
    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
        Agent = GetComponent<NavMeshAgent>();
        Audio = GetComponent<AudioSource>();
        MaxHealth = Health;
        Target = GMI.Player.transform;
    }

    // Update is called once per frame
    void Update()
    {

        if (Health <= 0)
        {
            ZombieState = ZombieStates.Dead;
        }

        //Send Info to the Enemy Panel
        gameObject.SendMessage("SendInfo", new Health(Health, MaxHealth), SendMessageOptions.DontRequireReceiver);
        // ***State Machine***

        if (ZombieState == ZombieStates.Attack)
        {
           

            if (!SpecialAttack)
            {
                GetStateAndPB();
            }

            SetAIStates();
        }
        else if (ZombieState == ZombieStates.Dead)
        {
            // Once dead, the agent is halted and only the Die bool is held, every frame.
            Agent.Stop();
            SetAnimationState(false, false, false, false, false, false, false, true);

        }

    }
    void GetStateAndPB()
    {
        //Get State
        if (Time.time > nextCase)
        {
            nextCase = Time.time + caseRate;
            // The range of specials widens as health drops. With MaxHealth 1000, above 900
            // Random.Range(0,1) always gives 0. Above 200 it gives 0 or 1, and at 200 or below it
            // gives 0, 1 or 2, because the integer maximum is exclusive.
            if (Health > MaxHealth * 0.9f)
            {
                State = Random.Range(0, 1);
            }

            else if (Health > MaxHealth * 0.2f)
            {
                State = Random.Range(0, 2);
            }
            else
            {
                State = Random.Range(0, 3);
            }


            // The roll happens once per caseRate, but the check below runs every frame against the
            // stored value; with SpecialAttackPb 40, a roll of 1..40 starts a special.
            PbCal = Random.Range(1, 101);
        }
        if (PbCal <= SpecialAttackPb)
        {
            SpecialAttack = true;
        }

    }
    void SetAIStates()
    {
        DistTotarget = Vector3.Distance(Target.position, transform.position);

        if (SpecialAttack == false)
        {
            StopCoroutine(OffSpecialAttack());

         
            Agent.speed = MoveSpeed;

            // Inside AttackDistance the boss stands still and strikes once per DamageRate seconds.
            // Outside it, the boss walks at MoveSpeed, or runs at RunSpeed once Health is at 35%
            // of MaxHealth or below (350 of 1000).
            if (DistTotarget <= AttackDistance)
            {
                Agent.SetDestination(transform.position);
                SetAnimationState(false, false, false, true, false, false, false, false);

                if (Time.time > nextD)
                {
                    nextD = Time.time + DamageRate;

                    // Both messages use DontRequireReceiver, so a target without these methods is
                    // skipped without an error.
                    Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                if (Health > MaxHealth * 0.35f)
                {
                    Agent.speed = MoveSpeed;

                    Agent.SetDestination(Target.position);

                    SetAnimationState(false, true, false, false, false, false, false, false);
                }
                else
                {
                    Agent.speed = RunSpeed;

                    Agent.SetDestination(Target.position);

                    SetAnimationState(false, false, true, false, false, false, false, false);
                }


            }
        }
        else
        {
            switch (State)
            {
                case 0:
                    // setEAttack stops the earth attack from restarting each frame; WaitToReset
                    // clears it after 3 seconds.
                    if (!setEAttack)
                    {
                        StartCoroutine(EarthAttack());
                        StartCoroutine(WaitToReset());
                        setEAttack = true;
                    }
                    
                    break;
                case 1:
                    // ShoutOfPower runs every frame while this special lasts and ends the special
                    // itself once all minions are gone.
                    ShoutOfPower();
                    break;
                case 2:
                    // OffSpecialAttack is started once per aggressive phase and ends it after
                    // AttackDuration.
                    if (!setAggressive)
                    {
                        setAggressive = true;
                        StartCoroutine(OffSpecialAttack());
                    }
                   
                    Aggressive();
                    break;
            }
        }
    }
    bool setEAttack;
    bool setAggressive;
    IEnumerator WaitToReset()
    {
        yield return new WaitForSeconds(3);
        setEAttack = false;
    }
   
    /// <summary>
    /// Plays the slam animation standing still. After EarthAttackDuration it spawns the effect,
    /// schedules the end of the special through OffSpecialAttack, and damages every collider within
    /// DamageRatio.
    /// </summary>
    IEnumerator EarthAttack()
    {
        SetAnimationState(false, false, false, false, true, false, false, false);

        Agent.SetDestination(transform.position);

        yield return new WaitForSeconds(AttackSettings.EarthAttackDuration);

        cloneEP = Instantiate(AttackSettings.EarthPrefab, AttackSettings.EPrefabPoint.position, AttackSettings.EPrefabPoint.rotation) as GameObject;
        StartCoroutine(OffSpecialAttack());

        if (EarthAttackSound)
        {
            Audio.PlayOneShot(EarthAttackSound);
        }
        // The sphere is centred on the boss, not on EPrefabPoint; each collider gets its own
        // message, so an object with several colliders is hit once per collider.
        Collider[] Colliders = Physics.OverlapSphere(transform.position, AttackSettings.DamageRatio);

        foreach (Collider c in Colliders)
        {
            // Leaves out the Collider returned by GetComponent, so the blast does not send damage
            // back to this boss through it.
            if (c != GetComponent<Collider>())
            {
                c.SendMessage("ApplyDamage", AttackSettings.EarthDamage, SendMessageOptions.DontRequireReceiver);
                c.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// The same timed melee strike as the normal in-range branch, reused by the shout and
    /// aggressive specials.
    /// </summary>
    void AttackBoss()
    {
        Agent.SetDestination(transform.position);
        SetAnimationState(false, false, false, true, false, false, false, false);

        if (Time.time > nextD)
        {
            nextD = Time.time + DamageRate;

            Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
        }
    }


    /// <summary>
    /// The shout sequence runs once per frame. Early frames start ShoutAnimation and hold the agent
    /// in place, and the shout effect, its sound and the whole minion wave are created once.
    /// Afterwards the boss idles and turns to face the target, striking it when near once ShoutAnim
    /// is set.
    /// </summary>
    void ShoutOfPower()
    {
        StopCoroutine(OffSpecialAttack());

        if (ShoutAnim)
        {
            DistTotarget = Vector3.Distance(Target.position, transform.position);
            if (DistTotarget<=AttackDistance)
            {
                AttackBoss();
            }
        }
        else
        {
            SetAnimationState(true, false, false, false, false, false, false, false);
        }
        if (!ShoutAnim) { StartCoroutine(ShoutAnimation()); }
        else { StopCoroutine(ShoutAnimation()); }

        Agent.SetDestination(transform.position);


        // cloneShout stays set until ResetParameters, so the prefab and sound appear once per
        // shout.
        if (!cloneShout)
        {
            cloneShout = Instantiate(AttackSettings.ShoutPref, AttackSettings.ShoutPoint.position, AttackSettings.ShoutPoint.rotation) as GameObject;
            if (ShoutSound)
            {
                Audio.PlayOneShot(ShoutSound);
            }
            CreateMinions = true;
        }


        if (CreateMinions == true)
        {
            if (!MinionsCreated)
            {
                // The whole wave spawns in a single frame; the loop counts from CurrentMinions, so
                // minions still alive from before reduce how many are added.
                while (CurrentMinions < AttackSettings.MinionsCount)
                {
                    CreateMinionsVoid();
                }

                if (CurrentMinions >= AttackSettings.MinionsCount)
                {
                    MinionsCreated = true;
                }
            }
            else
            {
                SetAnimationState(true, false, false, false, false, false, false, false);

                // The turn step in degrees is MoveSpeed*4*75*deltaTime: with MoveSpeed 6 at 60
                // frames per second that is about 30 degrees per frame. Only the yaw is applied,
                // which keeps the boss upright.
                Quaternion rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), (MoveSpeed * 4) * Time.deltaTime * 75);

                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rotation.eulerAngles.y, transform.localEulerAngles.z);




            }
        }


        // The shout special ends only once CurrentMinions has been brought back to zero through
        // MinionDown; ResetParameters then clears the wave flags for the next shout.
        if (MinionsCreated && CurrentMinions == 0)
        {
            ResetParameters();
            SpecialAttack = false;
        }
    }

    void CreateMinionsVoid()
    {
        // Each minion picks a random spawn point on its own, so several can share a point; each is
        // also given a reference back to this boss.
        int Sp = Random.Range(0, AttackSettings.SpawnPoints.Length);
        Minion Minion = Instantiate(AttackSettings.MinionsPrefab, AttackSettings.SpawnPoints[Sp].position, AttackSettings.SpawnPoints[Sp].rotation) as Minion;
        Minion.targetZombieB = this;
        CurrentMinions++;

    }

    /// <summary>
    /// Charges at RunSpeed with the Run and AAttack bools on, and switches to melee strikes once
    /// within AttackDistance.
    /// </summary>
    void Aggressive()
    {
        DistTotarget = Vector3.Distance(Target.position, transform.position);
        if (DistTotarget <= AttackDistance)
        {
            AttackBoss();
        }
        else
        {
            SetAnimationState(false, false, true, false, false, false, true, false);
            ///Move AI NavAgent
            Agent.speed = RunSpeed;

            Agent.SetDestination(Target.position);

        }



    }


    /// <summary>
    /// Every call writes all eight bools, so only the ones passed as true stay set.
    /// </summary>
    void SetAnimationState(bool Idle, bool Walk, bool Run, bool Attack, bool EarthAttack, bool Shout, bool AAttack, bool Die)
    {
        Anim.SetBool(IdlePName, Idle);
        Anim.SetBool(WalkPName, Walk);
        Anim.SetBool(RunPName, Run);
        Anim.SetBool(AttackPName, Attack);
        Anim.SetBool(EarthAttackPName, EarthAttack);
        Anim.SetBool(ShoutPName, Shout);
        Anim.SetBool(AAttackPName, AAttack);
        Anim.SetBool(DiePName, Die);
    }

    /// <summary>
    /// Ends a special after AttackDuration: it resets the shared flags and clears SpecialAttack so
    /// that GetStateAndPB rolls again.
    /// </summary>
    IEnumerator OffSpecialAttack()
    {
        yield return new WaitForSeconds(AttackDuration);
        ResetParameters();
        SpecialAttack = false;

        yield return null;

    }

    private bool ShoutAnim;
    /// <summary>
    /// Holds the Shout bool for one second, then switches to Idle and sets ShoutAnim, which lets
    /// ShoutOfPower strike a nearby target.
    /// </summary>
    IEnumerator ShoutAnimation()
    {
        SetAnimationState(false, false, false, false, false, true, false, false);
        yield return new WaitForSeconds(1);
        SetAnimationState(true, false, false, false, false, false, false, false);
        ShoutAnim = true;
    }

    /// <summary>
    /// Clears per-special state: PbCal 100 blocks an immediate restart, and nulling the clone
    /// references lets the next shout spawn its effect again. setEAttack is left for WaitToReset to
    /// clear.
    /// </summary>
    void ResetParameters()
    {
        PbCal = 100;
        cloneEP = null;
        MinionsCreated = false;
        cloneShout = null;
        ShoutAnim = false;
        setAggressive = false;
    }
    public void MinionDown()
    {
        CurrentMinions--;
    }
    //Apply the Damage sent by the Weapon Sender
    public void ApplyDamage(int Dmg)
    {
        // Health stops at 0 and never goes negative; Update treats 0 as dead on its next frame.
        if (Health - Dmg >= 0)
        {
            Health -= Dmg;
        }
        else
        {
            Health = 0;
        }
    }

    /// <summary>
    /// Serializable so these settings show up nested in the inspector under AttackSettings.
    /// </summary>
    [System.Serializable]
    public class AttackData
    {

        public GameObject EarthPrefab;
        public Transform EPrefabPoint;
        public int EarthDamage;

        [Space(10)]
        public GameObject ShoutPref;
        public Transform ShoutPoint;
        public Minion MinionsPrefab;
        public Transform[] SpawnPoints;

        [Space(10)]
        public GameObject AttackImpactPrefab;
        /// <summary>
        /// Radius of the earth attack's damage sphere around the boss.
        /// </summary>
        public float DamageRatio = 15;
        /// <summary>
        /// Delay between the start of the slam animation and the effect and damage.
        /// </summary>
        public float EarthAttackDuration = 0.6f;
        /// <summary>
        /// Target number of minions per shout wave, counting any that are still alive.
        /// </summary>
        public int MinionsCount = 10;
    }
}
