/*
 * Drives a minion spawned by AIZombieBoss2_0, which passes itself in through SetAIReference. After
 * a show animation lasting TimeToShow seconds, the minion chases the object tagged Player, running
 * or crouching by one roll made at Start. Within AttackDistance it sends ApplyDamage and
 * SendAttack every DamageRate seconds. It dies at zero health or when the boss is dead; the boss
 * and target references are null-checked, so a minion with no boss still works.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent), typeof(Collider))]
public class Minion_2 : MonoBehaviour 
{
    /// <summary>
    /// Set only by SetAIReference; null when the minion was not spawned by a boss.
    /// </summary>
    private AIZombieBoss2_0 targetZombieB;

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

    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
        // A GameObject tagged Player must exist when the minion starts, or reading transform
        // throws.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        Agent = GetComponent<NavMeshAgent>();

        PbCal = UnityEngine.Random.Range(1, 101);
        TotalHealth = Health;
    }

    void Update()
    {
        // If the target is destroyed later, DistToTarget keeps its last value.
        if (target)
        {
            DistToTarget = Vector3.Distance(target.position, transform.position);
        }

        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

        // The boss's isDead becoming true forces this minion's health to zero, so the minions fall
        // with their boss.
        if (targetZombieB && targetZombieB.isDead)
        {
            Health = 0;
        } 

        if (Health > 0)
        {
            // Each frame without Work starts another WaitToWork; the first to finish sets Work,
            // and this call stops the rest.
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
            // Stops the agent every frame while dead, and shows only the death animation.
            Agent.isStopped = true;
            SetAnimations(false, false, false, false, true);

            if (!SendDead)
            {
                // Each minion with a boss reports its death exactly once. The boss waits for the
                // number of these calls to reach MinionsCount before ending the minion phase.
                if (targetZombieB)
                {
                    targetZombieB.MinionDown();
                }
                gameObject.BroadcastMessage("SkullKilled", SendMessageOptions.DontRequireReceiver);
                SendDead = true;
            }
        }
    }

    /// <summary>
    /// Called by the boss right after Instantiate, before the minion's Start and Update run.
    /// </summary>
    public void SetAIReference(AIZombieBoss2_0 AI)
    {
        targetZombieB = AI;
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
                target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
            }
            SetAnimations(false, false, false, true, false);
        }
        else
        {
            // SetDestination is skipped while the agent is disabled, but speed and animation are
            // still set.
            if (Agent.enabled)
            {
                Agent.SetDestination(target.position);
            }

            // PbCal, drawn once from 1 to 100, decides the gait: at or below RunCrouchPb it runs
            // at RunSpeed, above it crouches at CrouchSpeed.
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
    /// Reached through SendMessage, including from the boss's ground slam. Damage larger than the
    /// remaining health sets it to zero.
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
