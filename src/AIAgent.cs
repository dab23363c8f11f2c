using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Artificial intelligence. Unit complement logic for melee weapons and weapons
/// </summary>
[RequireComponent(typeof(NavMeshAgent), typeof(AudioSource))]
[RequireComponent(typeof(CapsuleCollider))]
public class AIAgent : MonoBehaviour
{
    public string EnemyTag = "Player";
    public float[] MoveSpeeds = new float[] { 4f };//The movement speed of the agent
    public float RotateSpeed = 2f;//Rotation speed for the agent
    public float ChangeSpeedRate = 4f;//Speed rate for change speed
    float NextSpeed;//Speed pb for AI
    public float speed { get; set; }

    [Space(5)]
    public ShootDRange ShootDistance;//Sort the random shoot distance

    /// <summary>
    /// The shooting range is re-rolled only every ChangeRangeRate seconds, so the unit keeps one
    /// range for a while.
    /// </summary>
    [Serializable]
    public class ShootDRange
    {
        public float Min;
        public float Max;

        [Space(5)]
        public float ChangeRangeRate = 3f;//Speed rate for change range

        float NextRange;//Next range pb
        float DistResult;
        public float GetDistance()
        {
            if (Time.time > NextRange)
            {
                NextRange = Time.time + ChangeRangeRate;
                DistResult = UnityEngine.Random.Range(Min, Max);
            }

            return DistResult;
        }
    }

    public float AttackDistance = 6f;//Distance to attack target/player

    //Use this settings for random target 
    public RandomAI RandomSettings;

    /// <summary>
    /// Picks a shoot mode from percentage weights and holds it for PbRate seconds.
    /// </summary>
    [Serializable]
    public class RandomAI
    {
        float nextPb;//Next pb pick
        int Pb;//Пучение значения от 1 до 100

        [Range(1, 100)]
        public int ShootStaticPb = 50;
        [Range(1, 100)]
        public int ShootForwardPb = 30;
        [Range(1, 100)]
        public int ShootRightPb = 20;

        [Space(10)]
        public float PbRate = 2f;//Speed for pb pick
        int IndexResult = 1;
        public int ShootMode()
        {
            if (Time.time > nextPb)
            {
                nextPb = Time.time + PbRate;//Speed rate for pick

                // The result is from 1 to 100 inclusive. When the weights add up to less than 100,
                // a roll above their sum keeps the previous mode.
                Pb = UnityEngine.Random.Range(1, 101);

                if (Pb <= ShootStaticPb)
                {
                    IndexResult = 1;
                }
                else if (Pb <= ShootStaticPb + ShootForwardPb)
                {
                    IndexResult = 2;
                }
                else if (Pb <= ShootStaticPb + ShootForwardPb + ShootRightPb)
                {
                    IndexResult = 3;
                }
            }

            return IndexResult;
        }
    }

    [Space(10)]
    public int Health = 100;//Количество жизней юнита
    public int TotalHealth { get; set; }

    //Use this settings for weapon
    public Weapon weapon;

    //Weapon
    [Serializable]
    public class Weapon
    {
        [Space(5)]
        public GameObject flash;
        public Transform ShootPoint;
        public GenericBullet Bullet;//Шаблон пули
        [Space(10)]
        public AudioClip ShootSound;
        public int Damage = 20;//Урон от пули
        public float FireRate = 0.35f;
    }
    float NextDmg;//Pb dmg

    public int AttackDamage = 20;//Attack damage
    [Space(10)]
    public Animator Anim;
    bool Idle;
    bool Run;
    bool RunRight;
    bool FStatic;
    bool FRunning;
    bool FRunningR;
    bool Die;
    bool Attack;
    float NextFire;

    float DistToTarget;
    float SDist;//SHoot distance value
    Quaternion Rot;
    public Transform Target
    {
        get; set;
    }
    NavMeshAgent Agent;
    AudioSource Audio;
    // Use this for initialization
    void Start()
    {
        Agent = GetComponent<NavMeshAgent>();//Get navmesh agent
        Audio = GetComponent<AudioSource>();
        TotalHealth = Health;//Set start health value
        // This throws if no object carries EnemyTag when the unit starts.
        Target = GameObject.FindWithTag(EnemyTag).transform;//FInd player obj
    }

    // Update is called once per frame
    void Update()
    {
        SetAnimator();
        // There is no DontRequireReceiver here, so Unity logs an error every frame if nothing on
        // this object handles SendInfo.
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth));

        if (Target && Health > 0)//If target var and the unit is not dead
        {
            DistToTarget = Vector3.Distance(transform.position, Target.position);

            if (Time.time > NextSpeed)
            {
                NextSpeed = Time.time + ChangeSpeedRate;

                // The speed is re-rolled from MoveSpeeds only every ChangeSpeedRate seconds. An
                // empty array throws here.
                speed = MoveSpeeds[UnityEngine.Random.Range(0, MoveSpeeds.Length)];
            }
            
            Agent.speed = speed;

            //Если до цели больше дистанции стрельбы
            SDist = ShootDistance.GetDistance();
            if (DistToTarget > ShootDistance.GetDistance())
            {
                Agent.SetDestination(Target.position);//Tell the target's gameObject positions to the agent

                SetAnimation(false, true, false, false, false, false, false, false);
            }
            else
            {//Если до цели меньше или равно дистанции стрельбы
                // Inside shooting range but beyond AttackDistance the unit shoots; closer than
                // that it uses melee.
                if (DistToTarget > AttackDistance)
                {
                    //Choice what AI mode need
                    if (RandomSettings.ShootMode() == 1)
                    {//Static fire mode
                        Agent.SetDestination(transform.position);

                        Shoot();
                        SetAnimation(false, false, false, true, false, false, false, false);

                        LookAtTarget();
                    }
                    else if (RandomSettings.ShootMode() == 2)
                    {//Forward mode
                        Agent.SetDestination(Target.position);

                        Shoot();
                        SetAnimation(false, false, false, false, true, false, false, false);
                    }
                    else if (RandomSettings.ShootMode() == 3)
                    {//right mode
                        Agent.SetDestination(transform.position + (transform.right * 5));//Отойти в сторону

                        Shoot();
                        SetAnimation(false, false, false, false, false, true, false, false);

                        LookAtTarget();
                    }
                }
                else
                {//Attack
                    // Melee damage is applied at most once per second.
                    if (Time.time > NextDmg)
                    {
                        NextDmg = Time.time + 1f;
                        Target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
                        Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
                    }

                    SetAnimation(false, false, false, false, false, false, false, true);
                }
            }
        }

        //Die
        if (Health <= 0)
        {
            Agent.SetDestination(transform.position);
            SetAnimation(false, false, false, false, false, false, true, false);
        }
    }
    /// <summary>
    /// Повернуться к цели
    /// </summary>
    void LookAtTarget()
    {
        // The turn step is RotateSpeed times 75 degrees per second. Only the yaw is applied, so
        // the unit stays upright.
        Rot = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position),
          RotateSpeed * Time.deltaTime * 75);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, Rot.eulerAngles.y, transform.localEulerAngles.z);
    }

    void SetAnimation(bool Idle, bool Run, bool RunRight, bool FStatic, bool FRunning, bool FRunningR, bool Die, bool Attack)
    {
        this.Idle = Idle;
        this.Run = Run;
        this.RunRight = RunRight;
        this.FStatic = FStatic;
        this.FRunning = FRunning;
        this.FRunningR = FRunningR;
        this.Die = Die;
        this.Attack = Attack;
    }

    /// <summary>
    /// This runs at the start of Update, so the animator shows the state chosen on the previous
    /// frame.
    /// </summary>
    void SetAnimator()
    {
        Anim.SetBool("Idle", Idle);
        Anim.SetBool("Run", Run);
        Anim.SetBool("RunRight", RunRight);
        Anim.SetBool("FStatic", FStatic);
        Anim.SetBool("FRunning", FRunning);
        Anim.SetBool("FRunningR", FRunningR);
        Anim.SetBool("Die", Die);
        Anim.SetBool("Attack", Attack);
    }

    /// <summary>
    /// Нанести урон юниту
    /// </summary>
    /// <param name="Dmg"></param>
    public void ApplyDamage(int Dmg)
    {
        // Health is clamped at zero, and zero counts as dead everywhere in this class.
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
    /// Запустить пулю
    /// </summary>
    void Shoot()
    {
        if (Time.time > NextFire)
        {
            NextFire = Time.time + weapon.FireRate;//Set pb for next bullet
            GenericBullet Bul = Instantiate<GenericBullet>(weapon.Bullet, weapon.ShootPoint.position, weapon.ShootPoint.rotation);
            Bul.Damage = weapon.Damage;//Set damage from weapon to bullet
            Bul.target = weapon.ShootPoint.forward * int.MaxValue;

            //Anim fire
            Instantiate(weapon.flash, weapon.ShootPoint.position, weapon.ShootPoint.rotation, weapon.ShootPoint);
            //Sound shoot
            if (weapon.ShootSound)
            {
                Audio.PlayOneShot(weapon.ShootSound);
            }
        }
    }


    private void OnDrawGizmos()
    {
        // In the editor, weights that add up to more than 100 are reset to an even split of 33
        // each.
        if (RandomSettings.ShootStaticPb + RandomSettings.ShootForwardPb + RandomSettings.ShootRightPb > 100)
        {
            RandomSettings.ShootStaticPb = 33;
            RandomSettings.ShootForwardPb = 33;
            RandomSettings.ShootRightPb = 33;
        }
    }
}
