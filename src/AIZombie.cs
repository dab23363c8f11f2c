/*
 * Drives a melee enemy that first plays a rise animation, then each frame chooses between chasing
 * and attacking its target by distance, and dies when Health reaches zero. Update keeps AwakeAI
 * going until the rise delay has passed. After that it measures the distance, reports health to
 * any SendInfo receiver on the same object, picks a state and hands off to FollowState,
 * AttackTarget or the death branch. Every Animator change goes through SetAnimationState, which
 * writes all five bools at once. ApplyDamage and SetHealth are the public entry points that change
 * health from outside.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity adds a NavMeshAgent and an AudioSource when this script is attached, so the GetComponent
/// calls in Start find them.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
public class AIZombie : MonoBehaviour {
    public enum ZStates { Follow, Attack,  Dead}
    ZStates State;

  /// <summary>
  /// CanRun is hidden from the inspector and set to true in Start; when false, FollowState only
  /// produces walking rolls.
  /// </summary>
  [System.NonSerialized]
    [Space(10)]
   [Header("Settings")]  
    public bool CanRun;
    bool awake;

    float NextDamage;
    public float DamageRate = 1;
    public int Damage = 20;
    /// <summary>
    /// Set true by WaitAttack for AttackDuration after each hit; while it is true the Follow state
    /// does nothing, so the zombie does not resume chasing mid-swing.
    /// </summary>
    bool AttackingMode;
    public float AttackDuration = 1.2f;

    /// <summary>
    /// Last walk/run roll; it is kept between rerolls, so the gait holds for PbRate seconds.
    /// </summary>
    int PbCal;
    public float RiseDuration = 1.5f;
    public float WalkSpeed = 5;
    public float RunSpeed=10;
    public float AttackDistance = 4;

    [Space(5)]
    [Range(1, 100)]
    public int WalkRunPb = 60;
    public float PbRate = 3;
    float NextPb;
    [Space(10)]
    public int Health = 100;
    public float DestroyTime = 2;
     
    [Space(10)]
    [Header("Animations")]
    public Animator Anim;
    [Space(5)]
    public string RiseParameterName = "Rise";
    public string WalkParameterName = "Walk";
    public string RunParameterName = "Run";
    public string AttackParameterName = "Attack";
    public string DieParameterName = "Die";

    [Space(10)]
    [Header("Audio")]
    public AudioClip[] AttackSounds;
    public AudioClip[] DeadSounds;
    bool SetDieSound;

    float DistToTarget;
    /// <summary>
    /// Full health used as the denominator of the health report; it comes from Health in Start or
    /// from SetHealth.
    /// </summary>
    int TotalHealth;

    [System.NonSerialized]
    public Transform Target;

    AudioSource Audio;
    NavMeshAgent Agent;

    GameManagerIsometric GMI;

    

    // Use this for initialization
    void Start ()
    {
        GMI = GameManagerIsometric.GManagerI;
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<NavMeshAgent>();
        TotalHealth = Health;

        //****Delegating the target to follow to the player, you can delegate to the AI script the target**
        Target = GMI.Player.transform;

        CanRun = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Until AwakeAI has waited RiseDuration and set awake, no chasing or attacking happens.
        if (awake==false)
        {
            StartCoroutine("AwakeAI");
        }
        else
        {
            StopCoroutine("AwakeAI");

            if (Target)
            {
                DistToTarget = Vector3.Distance(transform.position, Target.position);
            }
           
            //Send Info to the Enemy Panel
            gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
           // ***State Machine***

            if (Health > 0)
            {
                // The distance check is inclusive: with AttackDistance 4, a distance of 4.0
                // attacks and 4.01 follows.
                if (DistToTarget <=AttackDistance)
                {
                    State = ZStates.Attack;
                }
                else
                {
                    State = ZStates.Follow;
                }
            }
            else
            {
                // Destroy removes the object after DestroyTime seconds, and the agent is halted so
                // the body stops moving meanwhile.
                State = ZStates.Dead;
                Destroy(gameObject, DestroyTime);//Destroy this Zombie when its dead
                Agent.isStopped = true;
            }

            
            if (State ==ZStates.Follow)
            {
                if (AttackingMode == false)
                {
                    FollowState();
                }
                
            }
            else if (State ==ZStates.Attack)
            {
               
               AttackTarget();//Call the Attack
               

            }
            else
            {
                DieState();
                SetAnimationState(false, false, false, true, false);

                // This branch runs every frame until the object is destroyed, but SetDieSound
                // limits the death sound to one play.
                PlayDeadSound();
            }

        }

    }
    void FollowState()
    {
      Agent.SetDestination(Target.position);//go to the Target
               

        // The gait is rerolled every PbRate seconds; between rolls the previous PbCal keeps the
        // same speed and animation.
        if (Time.time > NextPb)
        {
            NextPb = Time.time + PbRate;
            //Estimating if is running or walking by randoms numbers
            if (CanRun == true)
            {
                // The integer range excludes its maximum, so this gives 1..100, matching
                // WalkRunPb's percent scale.
                PbCal = UnityEngine.Random.Range(1, 101);
            }
            else
            {
                // The exclusive maximum gives values of at most WalkRunPb, so the zombie always
                // walks when running is disabled.
                PbCal = UnityEngine.Random.Range(1, WalkRunPb);
            }
        }

        if (PbCal <= WalkRunPb)
        {
            Agent.speed = WalkSpeed;
            SetAnimationState(true, false, false, false, false);
        }
        else
        {
            Agent.speed = RunSpeed;
          
            SetAnimationState(false, true, false, false, false);

        }


    }
    void AttackTarget()
    {
        
            //stop and attact
        Agent.SetDestination(transform.position);
        SetAnimationState(false, false, true, false, false);

            // Damage is dealt at most once per DamageRate seconds; with rate 1 and damage 20, five
            // seconds in range costs the target about 100 health.
            if (Time.time>NextDamage)
         {
                NextDamage = Time.time + DamageRate;
                // This message is sent without DontRequireReceiver, so Unity logs an error if the
                // target has no ApplyDamage method.
                Target.SendMessage("ApplyDamage", Damage);
                Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);//Target get a hit, sending to the player the direction to the hit
                PlayAttackSound();
                StartCoroutine("WaitAttack");
         
        }

      }

    //Play a random sound from an AudioClip List
    void PlayAttackSound()
    {
        // Guards against an empty array; a null entry picked at random plays no sound.
        if (AttackSounds.Length>0)
        {
            int s = UnityEngine.Random.Range(0, AttackSounds.Length);  
            if (AttackSounds[s])
            {
                Audio.PlayOneShot(AttackSounds[s]);
            }
        }

    }

    void PlayDeadSound()
    {
        if (DeadSounds.Length > 0 && SetDieSound==false)
        {
            int s = UnityEngine.Random.Range(0, DeadSounds.Length);
            if (DeadSounds[s])
            {
                Audio.PlayOneShot(DeadSounds[s]);
            }

            SetDieSound = true;
        }

    }

    IEnumerator WaitAttack()
    {
        AttackingMode = true;
        yield return new WaitForSeconds(AttackDuration);
        AttackingMode = false;
    }
    void DieState()
    {
        SetAnimationState(false, true, false, false, false);

    }
    void SetAnimationState(bool Walk, bool Run, bool Attack, bool Die, bool Rise)
    {
        Anim.SetBool(WalkParameterName, Walk);
        Anim.SetBool(RunParameterName, Run);
        Anim.SetBool(AttackParameterName, Attack);
       
        Anim.SetBool(DieParameterName, Die);
        Anim.SetBool(RiseParameterName, Rise);
    }

    /// <summary>
    /// Sets only Rise true, then after RiseDuration marks the AI awake so that Update starts the
    /// state machine.
    /// </summary>
    IEnumerator AwakeAI()
    {
        SetAnimationState(false, false, false, false, true); //Set the Rise animation
        yield return new WaitForSeconds(RiseDuration);
        awake = true;
    }


    //ApplyDamaged by the Weapon Sender
    public void ApplyDamage(int Dmg)
    {
        // Health never goes negative: a hit equal to or larger than the remaining health sets it
        // to 0.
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
    /// Sets both current and full health, so the health report shows full health right after the
    /// call.
    /// </summary>
    public void SetHealth(int health)
    {
        TotalHealth = health;
        Health = health;
    }
}
