/*
 * Drives a NavMesh unit that stays inactive until Deploy sets Work, then chases the tagged target,
 * fires its AISWeapon when within ShootDistance and hits the target directly when within
 * AttackDistance. Each frame Update reports health through SendInfo, enables or disables the agent
 * to match Work, and on timers picks a random speed index and a random shooting pattern. A timed
 * roll can pause shooting, and the WaitToResume coroutine ends the pause after BreakDuration.
 * ApplyDamage lowers Health to no less than zero, after which the unit stops and plays Die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Штурмовик. Преследует цель 
/// </summary>
[RequireComponent(typeof(NavMeshAgent), typeof(AudioSource))]
public class AISwat : MonoBehaviour
{
    public bool ChangeSpeed;
    float NextSpeed;
    [Space(10)]
    public float[] Speeds = new float[] { 3 };
    public float[] SideSpeeds = new float[] { 5 };
    public float ChangeSpeedRate = 3f;
    /// <summary>
    /// Index into Speeds; it is re-rolled only when ChangeSpeed is set, otherwise it keeps its
    /// default of 0.
    /// </summary>
    public int IndexSpeed { get; set; }

    [Space(5)]
    public int AttackDamage = 15;
    float NextDamage;
    public float AttackDistance = 10f;//Дистанция до цели, чтобы атаковать
    public float DamageRate = 1f;
    [Space(5)]
    public string TargetTag = "Player";
    public Transform target
    {
        get; set;
    }


    public AISWeapon Weapon;//Штурмовая винтовка для штурмовика
    public float ShootDistance = 20f;//Дистанция, когда можно вести огонь по цели
    float NextShootState;
    [Space(5)]
    public float ChangeShootStateRate = 2f;//Как часто изменять вариацию поведения 
    /// <summary>
    /// Shooting pattern 0, 1 or 2, read by the switch in Update.
    /// </summary>
    int PBShoot;
    [Space(5)]
    public bool BreakShootPb = true;//Юнит будет прервыать битву, чтобы начать новую битву с новыми силами
    public float BreakPbRate = 2f;//Как часто проверять вероятность перерыва
    [Range(1, 100)]
    public int BreakPB = 50;
    float NextBPB;
    /// <summary>
    /// Last break roll from 1 to 100; the unit shoots only while it is above BreakPB, e.g. with
    /// BreakPB 50 a roll of 30 pauses and 70 shoots.
    /// </summary>
    int BSPB;
    public float BreakDuration = 1f;//Длительность
    bool SetBreak;
    [Space(10)]
    public int Health = 200;
    public int TotalHealth { get; set; }//Maximum health

    float DistToTarget;

    [Space(10)]
    public Animator Anim;
    Quaternion rot;
    AudioSource Audio;
    NavMeshAgent Agent;
    DeadEvent DE;//На всякий случай

    public bool Work { get; set; }
    #region Mode choice for AI
    public enum Mode
    {
        Deployed,//Юнит уже развернут
        Waiting//Ждть развертывания
    }
    public Mode StartMode = Mode.Waiting;
    #endregion
    private void Awake()
    {
        Agent = GetComponent<NavMeshAgent>();
        // Work is false by default, so the agent is off until Deploy runs and Update turns it back
        // on.
        if (!Work)
        {
            Agent.enabled = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        Audio = GetComponent<AudioSource>();
        DE = GetComponent<DeadEvent>();

        // Throws if no object carries TargetTag, so one must exist when Start runs.
        target = GameObject.FindWithTag(TargetTag).transform;

        // Deployed units start working immediately; Waiting units wait for an outside Deploy call.
        if (StartMode == Mode.Deployed)
        {
            Deploy();
        }

        TotalHealth = Health;
        Weapon.SetAI(this);
    }

    // Update is called once per frame
    void Update()
    {
        // DontRequireReceiver keeps this from failing when no component handles SendInfo.
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
        if (Work)
        {
            Agent.enabled = true;

            if (Health > 0)//Если юнит не мертв
            {
                if (target)//Если есть цель
                {
                    if (ChangeSpeed)
                    {
                        if (Time.time > NextSpeed)
                        {
                            NextSpeed = Time.time + ChangeSpeedRate;
                            // The integer Random.Range excludes its upper bound, so the index is
                            // always a valid slot of Speeds.
                            IndexSpeed = UnityEngine.Random.Range(0, Speeds.Length);
                        }
                    }
                    //Set speed
                    Agent.speed = Speeds[IndexSpeed];

                    DistToTarget = Vector3.Distance(transform.position, target.position);

                    // The attack range is checked before the shooting range, so a close target is
                    // hit directly while the unit holds position.
                    if (DistToTarget <= AttackDistance)//Если до цели меньше дистанции атаки
                    {
                        if (Time.time > NextDamage)
                        {
                            target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
                            target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
                            NextDamage = Time.time + DamageRate;
                        }
                        SetAniamtions(false, false, true, false, false, false, false, false);
                        Agent.SetDestination(transform.position);
                    }
                    else if (DistToTarget <= ShootDistance)
                    {
                        // Turn step scales with the current speed, e.g. speed 3 gives 3 * 4 * 75 =
                        // 900 degrees per second; it is applied only where FollowRot is called.
                        rot = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(target.position - transform.position),
                          Speeds[IndexSpeed] * 4 * Time.deltaTime * 75);

                        if (Time.time > NextShootState)
                        {
                            NextShootState = Time.time + ChangeShootStateRate;
                            // Yields 0, 1 or 2, one per switch case.
                            PBShoot = Random.Range(0, 3);
                        }

                        if (BreakShootPb)
                        {
                            if (Time.time > NextBPB)
                            {
                                NextBPB = Time.time + BreakPbRate;
                                BSPB = Random.Range(1, 101);

                                if (BSPB <= BreakPB)
                                {
                                    // Sets BSPB back to 100 after BreakDuration, ending the pause.
                                    StartCoroutine(WaitToResume());
                                }
                            }
                        }
                        else
                        {
                            // With breaks off, BSPB is held at 100 so the shooting branch is
                            // taken.
                            BSPB = 100;
                        }

                        if (BSPB > BreakPB)
                        {
                            Weapon.Shoot();//Стрелять
                            switch (PBShoot)
                            {
                                // Case 0 stands and turns to the target.
                                case 0:
                                    Agent.SetDestination(transform.position);
                                    SetAniamtions(false, false, true, false, false, false, false, false);
                                    FollowRot();
                                    break;
                                // Case 1 advances on the target while firing.
                                case 1:
                                    Agent.SetDestination(target.position);
                                    SetAniamtions(false, false, false, true, false, false, false, false);
                                    break;
                                case 2:
                                    FollowRot();
                                    // Case 2 strafes to the unit's right at 5 units per second
                                    // while facing the target.
                                    Agent.Move(transform.right * 5 * Time.deltaTime);
                                    SetAniamtions(false, false, false, false, false, true, false, false);
                                    break;
                            }
                        }
                        else
                        {
                            // During a break the unit holds position, faces the target and idles.
                            FollowRot();
                            Agent.SetDestination(transform.position);
                            SetAniamtions(true, false, false, false, false, false, false, false);
                        }
                    }
                    else
                    {
                        Agent.SetDestination(target.position);

                        SetAniamtions(false, true, false, false, false, false, false, false);
                    }
                }
            }
            else
            {
                // Reached only when Health is zero, so the dead unit stays in place.
                SetAniamtions(false, false, false, false, false, false, true, false);
                Agent.SetDestination(transform.position);
            }
        }
        else
        {
            // An idle, undeployed unit has its agent turned off and shows HandOn.
            Agent.enabled = false;
            SetAniamtions(false, false, false, false, false, false, false, true);
        }
    }

    IEnumerator WaitToResume()
    {
        yield return new WaitForSeconds(BreakDuration);
        BSPB = 100;
    }

    void FollowRot()
    {
        // Only the yaw of rot is copied, keeping the existing x and z tilt.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rot.eulerAngles.y, transform.localEulerAngles.z);
    }
    /// <summary>
    /// Нанести урон юниту
    /// </summary>
    /// <param name="Dmg"></param>
    public void ApplyDamage(int Dmg)
    {
        // Damage that would bring Health to zero or below sets it to exactly 0, e.g. 10 health and
        // 15 damage gives 0.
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
    /// Every call in Update passes exactly one true flag, so one animator state is active at a
    /// time.
    /// </summary>
    void SetAniamtions(bool idle, bool run, bool Shoot, bool runS, bool attack, bool runRs, bool die, bool handOn)
    {
        Anim.SetBool("Idle", idle);
        Anim.SetBool("Run", run);
        Anim.SetBool("Shoot", Shoot);
        Anim.SetBool("RunS", runS);
        Anim.SetBool("Attack", attack);
        Anim.SetBool("RunRS", runRs);
        Anim.SetBool("Die", die);
        Anim.SetBool("HandOn", handOn);
    }

    /// <summary>
    /// Start swat/ Поставить в рабочий режим
    /// </summary>
    public void Deploy()
    {
        Work = true;
        // Detaching from any parent lets the unit move on its own once it works.
        transform.parent = null;
    }
}
