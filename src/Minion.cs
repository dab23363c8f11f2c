/*
 * Drives a minion linked to an AIZombieBoss. After a show animation lasting TimeToShow seconds, it
 * chases the player found through GameManagerIsometric, either running or crouching as decided by
 * one roll at Start. Within AttackDistance it damages the player every DamageRate seconds. It dies
 * when its health reaches zero or the boss reaches the Dead state, then reports once to the boss
 * and broadcasts SkullKilled.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent), typeof(Collider))]
public class Minion : MonoBehaviour 
{
    /// <summary>
    /// Not serialized and read in Update without a null check, so other code must assign it before
    /// the first frame.
    /// </summary>
    [NonSerialized]
    public AIZombieBoss targetZombieB;

    public float TimeToShow = 1.2f;
    public float RunSpeed = 5f;
    public float CrouchSpeed = 3f;
    public float DamageRate = 0.5f;
    public float AttackDistance = 3f;
    public int Health = 100;
    public int Damage = 10;

    [Space(10f)]
    public Animator Anim;

    public string ShowPName;
    public string RunPName;
    public string CrouchPName;
    public string AttackPName;
    public string DiePName;

    [Range(1, 100)]
    public int RunCrouchPb = 50;

    private GameManagerIsometric GMI;
    private Transform target;
    private NavMeshAgent Agent;
    private bool Work;
    private float NextDamage;
    private float DistToTarget;
    private int PbCal;
    private int TotalHealth = 100;
    private bool SendDead;

    void Start () 
    {
        GMI = GameManagerIsometric.GManagerI;
        target = GMI.Player.transform;
        Agent = GetComponent<NavMeshAgent>();

        PbCal = UnityEngine.Random.Range(1, 101);
        TotalHealth = Health;
    }

    void Update () 
    {
        DistToTarget = Vector3.Distance(target.position, transform.position);
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
        
        // A dead boss forces every minion's health to zero, which sends it down the death branch
        // below.
        if (targetZombieB.ZombieState == AIZombieBoss.ZombieStates.Dead)
        {
            Health = 0;
        }

        if (Health > 0)
        {
            // While Work is false, a new WaitToWork starts each frame, and the earliest one sets
            // Work after TimeToShow. Once Work is set, this stops the later copies still waiting.
            if (Work)
            {
                AIWork();
                StopCoroutine("WaitToWork");
            }
            else
            {
                StartCoroutine("WaitToWork");
            }
        }
        else
        {
            // The death branch runs every frame. SendDead makes sure the boss report and the
            // broadcast happen only once.
            Agent.Stop();
            SetAnimations(false, false, false, false, true);

            if (!SendDead)
            {
                targetZombieB.MinionDown();
                gameObject.BroadcastMessage("SkullKilled", SendMessageOptions.DontRequireReceiver);
                SendDead = true;
            }
        }
    }

    void AIWork()
    {
        if (DistToTarget <= AttackDistance)
        {
            Agent.SetDestination(transform.position);
            if (Time.time > NextDamage)
            {
                NextDamage = Time.time + DamageRate;
                target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            }
            SetAnimations(false, false, false, true, false);
        }
        else
        {
            Agent.SetDestination(target.position);
            // PbCal is drawn once from 1 to 100. With RunCrouchPb 50, rolls of 1 to 50 run and the
            // rest crouch, for the minion's whole life.
            if (PbCal <= RunCrouchPb)
            {
                Agent.speed = RunSpeed;
                SetAnimations(false, true, false, false, false);
            }
            else
            {
                Agent.speed = CrouchSpeed;
                SetAnimations(false, false, true, false, false);
            }
        }
    }

    void SetAnimations(bool Show, bool Run, bool Crouch, bool Attack, bool Die)
    {
        Anim.SetBool(ShowPName, Show);
        Anim.SetBool(RunPName, Run);
        Anim.SetBool(CrouchPName, Crouch);
        Anim.SetBool(AttackPName, Attack);
        Anim.SetBool(DiePName, Die);
    }

    IEnumerator WaitToWork()
    {
        SetAnimations(true, false, false, false, false);
        yield return new WaitForSeconds(TimeToShow);
        Work = true;
    }

    /// <summary>
    /// Reached through SendMessage from attackers. Damage larger than the remaining health sets it
    /// to zero.
    /// </summary>
    void ApplyDamage(int Dmg)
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
