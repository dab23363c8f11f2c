/*
 * Drives a three-phase boss on a NavMeshAgent that chases the object tagged TargetTag and picks
 * its attack from the share of health left. Each Update first pushes the animation flags stored
 * during the previous frame, then measures distance. Inside AttackDistance it strikes in melee.
 * Inside ShootDistance getAttackIndex chooses shooting, a jump attack or a charge. Farther out it
 * walks or runs after the target. The nested settings objects hold a back-reference to the boss
 * and call into its agent, audio and SetAnimation, and the jump attack runs as coroutines
 * coordinated with Update through the AirState and SetAAttack flags.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource), typeof(UnityEngine.AI.NavMeshAgent), typeof(ObjectID))]
public class AIRobotBoss : MonoBehaviour
{
    /// <summary>
    /// Maps remaining health to an attack phase; Start copies Health into TotalHealth, so later
    /// damage lowers the percentage computed here.
    /// </summary>
    [System.Serializable]
    public class Attacks
    {
        public int Health;
        int TotalHealth;
        public int[] Health_AttacksP = new int[3] { 90, 50, 20 };
        public int totalHealth { get { return TotalHealth; } set { TotalHealth = value; } }

        /// <summary>
        /// Returns the first index whose threshold the health percentage strictly exceeds, or -1
        /// when it exceeds none. With the defaults {90, 50, 20} and a total of 100, health 100
        /// gives 0, health 60 gives 1, health 30 gives 2, and health 20 or less gives -1.
        /// </summary>
        public int getAttackIndex()
        {
            float pb = 0;

            // Guards the division; with a zero total pb stays 0 and the method returns -1.
            if(totalHealth != 0)
            {
                pb = ((float)Health / (float)totalHealth) * 100;
            }

            int attackIndex = -1;

            for (int x = 0; x < Health_AttacksP.Length; x++)
            {
                if(pb > Health_AttacksP[x])
                {
                    attackIndex = x;
                    break;
                }
            }

            return attackIndex;
        }
    }

    [Space(10)]
    public Attacks AttackSettings;

    #region Shoot Attack
    /// <summary>
    /// Ranged phase that either stands and fires or walks forward, choosing between the two by a
    /// roll that is kept for RandomRate seconds.
    /// </summary>
    [System.Serializable]
    public class ShootAttack
    {
        AIRobotBoss AIRB;
        float NextRandom;
        int CalRandom;
        public float RandomRate = 2;
        public int ShootPb = 50;
        [Space(10)]
        public float FireRate = 0.5f;
        public Transform ShootPoint;
        public GameObject Flash;
        public DroneBullet bullet;
        [Space(5)]
        public AudioClip ShootSound;
        Quaternion rot;
        float NextFire;

        public ShootAttack(AIRobotBoss AI)
        {
            AIRB = AI;
        }

        public AIRobotBoss airb { get { return AIRB; } set { AIRB = value; } }

        public void Shoot()
        {
            // Clearing this flag re-arms the jump attack, which Update only starts while
            // SetAAttack is false and which sets it true again when it lands.
            AIRB.AirAttackSettings.SetAAttack = false;

            // Turns at most 4 * deltaTime * 75 degrees per call, about 5 degrees per frame at 60
            // frames per second; only the yaw is applied on the next line, so the boss does not
            // tilt.
            rot = Quaternion.RotateTowards(AIRB.transform.rotation, Quaternion.LookRotation(AIRB.target.position - AIRB.transform.position), 4 * Time.deltaTime * 75);
            AIRB.transform.localEulerAngles = new Vector3(AIRB.transform.localEulerAngles.x, rot.eulerAngles.y, AIRB.transform.localEulerAngles.z);
            AIRB.Agent.speed = AIRB.WalkSpeed;

            // Rolls 0 to 100 inclusive once every RandomRate seconds, so the choice between firing
            // and walking holds for that interval instead of changing every frame.
            if (Time.time > NextRandom)
            {
                NextRandom = Time.time + RandomRate;
                CalRandom = Random.Range(0, 101);
            }

            // With ShootPb 50, 51 of the 101 possible rolls make the boss stand still and fire;
            // the rest walk it five units ahead along its facing.
            if (CalRandom <= ShootPb)
            {
                if (AIRB.Agent.enabled)
                {
                    AIRB.Agent.SetDestination(AIRB.transform.position);
                }

                AIRB.SetAnimation(false, false, true, false, false, false, false);

                // Allows one shot per FireRate seconds; the flash is parented to ShootPoint so it
                // moves with the muzzle.
                if (Time.time > NextFire)
                {
                    NextFire = Time.time + FireRate;

                    if (ShootSound)
                    {
                        AIRB.Audio.PlayOneShot(ShootSound);
                    }

                    Instantiate(Flash, ShootPoint.position, ShootPoint.rotation, ShootPoint);

                    DroneBullet bull = Instantiate(bullet, ShootPoint.position, ShootPoint.rotation) as DroneBullet;
                    // The bullet's target is the boss's forward direction scaled by int.MaxValue,
                    // a point very far along its facing.
                    bull.targetPos = AIRB.transform.forward * int.MaxValue;
                }
            }
            else
            {
                if (AIRB.Agent.enabled)
                {
                    AIRB.Agent.SetDestination(AIRB.transform.position + AIRB.transform.forward * 5);
                }

                AIRB.SetAnimation(true, false, false, false, false, false, false);
            }
        }
    }

    public ShootAttack ShootAttackSettings;
    #endregion

    #region Air Attack
    /// <summary>
    /// Jump phase: the boss leaps, waits Duration seconds, then damages what was inside DamageRange
    /// when the jump began.
    /// </summary>
    [System.Serializable]
    public class AirAttackS
    {
        [System.Serializable]
        public class EffectSettings
        {
            public float JumpEffecTime = 0.8f;
            public float ImpactEffectTime = 1.05f;
        }

        AIRobotBoss AIRB;

        public float Duration = 2;
        public float DamageRange = 10;
        public int Damage = 20;
        [Space(5)]
        public float YieldToFollow = 0.5f;
        public float MoveToTargetSpeed = 0.5f;

        public bool AirState { get; set; }
        public bool SetAAttack { get; set; }
        public Transform EffectPos;
        public GameObject JumpEffect;
        public GameObject ImpactEffect;
        public EffectSettings EffectSet;
        public AudioClip JumpSound;
        public AudioClip impactSound;

        Collider[] AllColl;
        float NextRandom;
        int CalR;

        float currentWaitValue;

        public AirAttackS(AIRobotBoss AI)
        {
            AIRB = AI;
        }

        public AIRobotBoss airb { get { return AIRB; } set { AIRB = value; } }

        /// <summary>
        /// Advances a 0-to-1 counter by 1/duration per call and reports true once it reaches 1;
        /// with duration 20 that takes 20 calls. The counter keeps its value until ResetWait, so
        /// callers must reset it after each use.
        /// </summary>
        public bool LerpWait(float duration)
        {
            currentWaitValue = Mathf.MoveTowards(currentWaitValue, 1, 1 / duration);

            if (Mathf.Approximately(currentWaitValue, 1))
            {
                return true;
            }

            return false;
        }

        public void ResetWait()
        {
            currentWaitValue = 0;
        }

        /// <summary>
        /// AirState stays true for the whole Duration, and Update's melee branch checks it, so no
        /// close strike happens while the boss is airborne.
        /// </summary>
        public IEnumerator SetAirAttack()
        {
            AirState = true;

            AIRB.StartCoroutine(SetEffect());

            // Targets are collected before the wait, so a target that leaves the sphere mid-jump
            // is still hit and one that enters is not; entries destroyed in the meantime compare
            // equal to null and are skipped.
            AllColl = Physics.OverlapSphere(AIRB.transform.position, DamageRange);

            AIRB.SetAnimation(false, false, false, false, true, false, false);

            if(JumpSound)
            {
                AIRB.Audio.PlayOneShot(JumpSound);
            }

            yield return new WaitForSeconds(Duration);

            AirState = false;

            if(impactSound)
            {
                AIRB.Audio.PlayOneShot(impactSound);
            }

            foreach (Collider col in AllColl)
            {
                // Leaves out the boss's own collider so the landing never damages the boss itself.
                if (col != null && col != AIRB.GetComponent<Collider>())
                {
                    col.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    col.SendMessage("SendAttack", AIRB.transform, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Keeps the attack disarmed after landing until ShootAttack.Shoot clears the flag
            // again.
            SetAAttack = true;
        }


        /// <summary>
        /// Spawns the jump effect JumpEffecTime seconds after the attack starts and the impact
        /// effect ImpactEffectTime seconds after that, 1.85 seconds in with the defaults; this
        /// timing does not depend on Duration.
        /// </summary>
        IEnumerator SetEffect()
        {
            yield return new WaitForSeconds(EffectSet.JumpEffecTime);

            if(EffectPos)
            {
                Instantiate(JumpEffect, EffectPos.position, EffectPos.rotation);
            }

            yield return new WaitForSeconds(EffectSet.ImpactEffectTime);

            if (EffectPos)
            {
                Instantiate(ImpactEffect, EffectPos.position, EffectPos.rotation);
            }
        }

        /// <summary>
        /// Re-rolls 0 to 100 every two seconds; rolls up to 50, which is 51 of 101 values, choose
        /// the jump over shooting for that window.
        /// </summary>
        public bool CanAttack()
        {
            if (Time.time > NextRandom)
            {
                NextRandom = Time.time + 2;
                CalR = Random.Range(0, 101);
            }

            if (CalR <= 50)
            {
                return true;
            }
            return false;
        }
    }

    public AirAttackS AirAttackSettings;
    #endregion

    #region Run Attack
    /// <summary>
    /// Charge phase: the boss runs at RunSpeed straight at the target and deals contact damage
    /// while close.
    /// </summary>
    [System.Serializable]
    public class RunAttack
    {
        AIRobotBoss AIRB;
        public float RunSpeed = 7;
        public int ImpactDamage = 20;
        public float ImpactDistance = 3;
        public GameObject ImpactEffect;
        public Transform EffectPoint;
        float Dist;
        public AudioClip ImpactSound;
        float NextImpact;

        public RunAttack(AIRobotBoss AI)
        {
            AIRB = AI;
        }

        public AIRobotBoss airb { get { return AIRB; } set { AIRB = value; } }

        public void SetRunAttack()
        {
            AIRB.Agent.speed = RunSpeed;
            Dist = Vector3.Distance(AIRB.transform.position, AIRB.Target.position);
            AIRB.Agent.SetDestination(AIRB.Target.position);
            AIRB.SetAnimation(false, true, false, false, false, false, false);

            // Contact damage repeats at most every half second for as long as the target stays
            // within ImpactDistance.
            if (Dist <= ImpactDistance)
            {
                if(Time.time > NextImpact)
                {
                    NextImpact = Time.time + 0.5f; // 0.5f is delay time
                    AIRB.Target.SendMessage("ApplyDamage", ImpactDamage, SendMessageOptions.DontRequireReceiver);
                    AIRB.Target.SendMessage("SendAttack", AIRB.transform, SendMessageOptions.DontRequireReceiver);
                    if (ImpactSound)
                    {
                        AIRB.Audio.PlayOneShot(ImpactSound);
                    }
                }
            }
        }
    }

    public RunAttack RunAttackSettings;
    #endregion

    // Animator values
    [Space(10)]
    public Animator Anim;
    /// <summary>
    /// Animator flags written by SetAnimation and pushed to the Animator by SetAnimator at the
    /// start of the next Update.
    /// </summary>
    bool Walk;
    bool Run;
    bool Shoot;
    bool Attack;
    bool AirAttack;
    bool PreRun;
    bool Die;

    Transform Target;

    public float WalkSpeed = 3;
    public float AttackDistance = 6;
    public float ShootDistance = 15;
    float DistToTarget;

    UnityEngine.AI.NavMeshAgent Agent;
    AudioSource Audio;
    float NextDamage;
    Quaternion refRot;
    public int AttackDamage = 20;
    public string TargetTag = "Player";

    ObjectID mainOID;

    public Transform target { get { return Target; } }

    /// <summary>
    /// Connects each settings object back to this boss. Their methods dereference AIRB and use the
    /// agent and audio found here, so none of them can run before Start.
    /// </summary>
    void Start()
    {
        Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        Audio = GetComponent<AudioSource>();
        // Attack settings
        AttackSettings.totalHealth = AttackSettings.Health;

        // Shoot Attack Settings
        ShootAttackSettings.airb = this;

        // Air Attack Settings
        AirAttackSettings.airb = this;

        // Run Attack Settings
        RunAttackSettings.airb = this;

        Target = GameObject.FindWithTag(TargetTag).transform;

        mainOID = GetComponent<ObjectID>();
    }

	void Update()
    {
        // Reports current and starting health every frame, including after death.
        mainOID.SendMessage("SendInfo", new Health(AttackSettings.Health, AttackSettings.totalHealth), SendMessageOptions.DontRequireReceiver);
        // Pushes the flags chosen during the previous frame, so the Animator trails each decision
        // by one frame.
        SetAnimator();

        if (AttackSettings.Health > 0)
        {
            // If Target is not Null
            if (Target)
            {
                // dist. to target
                DistToTarget = Vector3.Distance(transform.position, Target.position);

                // if Target is far follow
                if (DistToTarget > AttackDistance)
                {
                    // Attack
                    if (DistToTarget <= ShootDistance)
                    {
                        // getAttackIndex is evaluated again in each branch. A result of -1 matches
                        // no branch, so the boss keeps its previous agent destination and
                        // animation.
                        if (AttackSettings.getAttackIndex() == 0)
                        {
                            ShootAttackSettings.Shoot();
                        }
                        else if(AttackSettings.getAttackIndex() == 1)
                        {
                            // shoot and airattack
                            if (AirAttackSettings.CanAttack())
                            {
                                // SetAAttack is also set at the end of the coroutine, and setting
                                // it here stops a second jump from starting while one is in
                                // flight.
                                if (!AirAttackSettings.SetAAttack)
                                {
                                    StartCoroutine(AirAttackSettings.SetAirAttack());
                                    StartCoroutine(MoveToTarget());
                                    AirAttackSettings.SetAAttack = true;
                                }
                            }
                            else
                            {
                                ShootAttackSettings.Shoot();
                            }
                        }
                        else if(AttackSettings.getAttackIndex() == 2)
                        {
                            // run attack
                            RunAttackSettings.SetRunAttack();
                        }
                    }
                    else
                    {
                        // else follow
                        if (AttackSettings.getAttackIndex() != 2)
                        {
                            // Beyond shoot range the boss walks in every phase except the charge
                            // phase, where it runs at RunSpeed.
                            Agent.speed = WalkSpeed;
                            SetAnimation(true, false, false, false, false, false, false);
                        }
                        else
                        {
                            Agent.speed = RunAttackSettings.RunSpeed;
                            SetAnimation(false, true, false, false, false, false, false);
                        }

                        // Agent follow
                        Agent.SetDestination(Target.position);
                    }
                }
                else
                {
                    // attack
                    if (!AirAttackSettings.AirState)
                    {
                        // Melee damage lands at most once per second and is skipped entirely while
                        // the boss is airborne.
                        if (Time.time > NextDamage)
                        {
                            NextDamage = Time.time + 1;
                            target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
                            target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
                        }
                        LookTarget();
                        if (Agent.enabled)
                        {
                            Agent.SetDestination(transform.position);
                        }
                        SetAnimation(false, false, false, true, false, false, false);
                    }
                }
            }
        }
        else
        {
            // Die
            SetAnimation(false, false, false, false, false, false, true);
            // A dead boss holds its position; the check avoids calling SetDestination while
            // MoveToTarget has the agent switched off.
            if (Agent.enabled)
            {
                Agent.SetDestination(transform.position);
            }
        }
    }

    /// <summary>
    /// Slides the boss toward the target during a jump. The agent is disabled so it does not
    /// override the direct position writes. After YieldToFollow seconds, each step moves x and z by
    /// MoveToTargetSpeed * deltaTime * 75, about 0.625 units at 60 fps with the default 0.5, and
    /// keeps the height. LerpWait(20) ends the loop after 20 steps of at least 0.01 seconds each;
    /// the counter is then reset for the next jump and the agent is restored.
    /// </summary>
    IEnumerator MoveToTarget()
    {
        Agent.enabled = false;
        yield return new WaitForSeconds(AirAttackSettings.YieldToFollow);
        while(!AirAttackSettings.LerpWait(20))
        {
            yield return new WaitForSeconds(0.01f);
            transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, target.position.x, AirAttackSettings.MoveToTargetSpeed * Time.deltaTime * 75), transform.position.y, Mathf.MoveTowards(transform.position.z, target.position.z, AirAttackSettings.MoveToTargetSpeed * Time.deltaTime * 75));
        }
        AirAttackSettings.ResetWait();
        Agent.enabled = true;
    }

    void LookTarget()
    {
        // Turns at 1.5 * deltaTime * 75 degrees per frame, slower than the shooting turn.
        refRot = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), 1.5f * Time.deltaTime * 75);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, refRot.eulerAngles.y, transform.localEulerAngles.z);
    }

    /// <summary>
    /// Stores one flag per animator state; each caller in this class passes exactly one true value.
    /// </summary>
    public void SetAnimation(bool walk, bool run, bool shoot, bool attack, bool airAttack, bool preRun, bool die)
    {
        Walk = walk;
        Run = run;
        Shoot = shoot;
        Attack = attack;
        AirAttack = airAttack;
        PreRun = preRun;
        Die = die;
    }

    void SetAnimator()
    {
        Anim.SetBool("Walk", Walk);
        Anim.SetBool("Run", Run);
        Anim.SetBool("Shoot", Shoot);
        Anim.SetBool("Attack", Attack);
        Anim.SetBool("AirAttack", AirAttack);
        Anim.SetBool("PreRun", PreRun);
        Anim.SetBool("Die", Die);
    }

    /// <summary>
    /// A hit that would leave zero or less sets Health to 0, which sends Update into the death
    /// branch.
    /// </summary>
    public void ApplyDamage(int Dmg)
    {
        if(AttackSettings.Health - Dmg > 0)
        {
            AttackSettings.Health -= Dmg;
        }
        else
        {
            AttackSettings.Health = 0;
        }
    }
}
