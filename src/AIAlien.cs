using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NavMeshAgent))]
public class AIAlien : MonoBehaviour
{
    /// <summary>
    /// the array of speeds for the agent when he moves
    /// </summary>
    [SerializeField] private float[] Speeds = { 10, 12, 7, 5 };
    /// <summary>
    /// Here we use a tyme to change the spped so it dont go the same speed all the time
    /// </summary>
    private float NextSpeed;
    /// <summary>
    /// This its the rate in which the speed change
    /// </summary>
    private float ChangeSpeedRate = 5;
    /// <summary>
    /// this is the value of the rotation speed of the agent to look to the player
    /// </summary>
    [SerializeField] private float RotationSpeed = 5;
    /// <summary>
    /// the distance that the enemy has to be to know that he will go to the player
    /// </summary>
    [SerializeField] private float DetectionDistance = 15;
    /// <summary>
    /// the distance that the enemy has to be to know that he has to attack the player
    /// </summary>
    [SerializeField] private float AttackDistance = 5;
    /// <summary>
    /// the amount of damage that the enemy cause on the attack
    /// </summary>
    [SerializeField] private int AttackDamage = 20;
    /// <summary>
    /// The speed of the attack
    /// </summary>
    [SerializeField] private float AttackRate = 1;
    /// <summary>
    /// Next time for the next hit
    /// </summary>
    private float NextAttack;
    private int TotalHealth; //total amount of health
    [SerializeField] private int Health = 100;
    [Space(5)]
    /// <summary>
    /// the script that we attach for the weapon and everything that can be associated
    /// </summary>
    [SerializeField] private AIWeapon Weapon;
    [Space(10)]
    /// <summary>
    /// The object animator
    /// </summary>
    [SerializeField] private Animator Anim;
    /// <summary>
    /// the tag of the object that the enemy will go
    /// </summary>
    [Space(10)]
    [SerializeField] private string TargetTag = "Player";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the idle animation
    /// </summary>
    [SerializeField] private string IdleParameterName = "Idle";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the running animation
    /// </summary>
    [SerializeField] private string RunParameterName = "Run";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the back running animation
    /// </summary>
    [SerializeField] private string BackParameterName = "Back";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the attack animation
    /// </summary>
    [SerializeField] private string AttackParameterName = "Attack";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the shoot animation
    /// </summary>
    [SerializeField] private string ShootParameterName = "Shoot";
    /// <summary>
    /// Here we save the name of the parameter of the animator for the Die animation, we use this simple except because is one that wont come back
    /// </summary>
    [SerializeField] private string DieParameterName = "Die";
    [Space(10)]
    /// <summary>
    /// this is the audio for the attack, this change depends from the state
    /// </summary>
    [SerializeField] public AudioClip AttackSound;
    /// <summary>
    /// The sound that will play when the enemy die
    /// </summary>
    [SerializeField] public AudioClip DieSound;
    private AudioSource Audio; //our audio source
    private NavMeshAgent Agent; //Our navMesh component
    private Transform Target; //a variable that local save the position of the target
    private float DistToTarget; //a variable that local save the distance to the target
    private int PB; //with this we control the casual shoot and casharge reload state(0 would be reload, 1-2 would be shoot)
    private float PBRate = 3; //rate it do the shoot or reload
    private float NextPB; //righ time to activate the charge reload


    #region Get and Set Methods
    public float[] speed //get the array of speeds
    {
        get { return Speeds; }
    }
    public float rotationSpeed //get the rotation speed
    {
        get { return RotationSpeed; }
    }
    public float detectionDistance //get the distance needed to detect an enemy
    {
        get { return DetectionDistance; }
    }
    public float attackDistance //get the distance needed to attack an enemy
    {
        get { return AttackDistance; }
    }
    public int attackDamage //get the amount of damage to the enemy
    {
        get { return AttackDamage; }
    }
    public float attackRate //get the rate of do damage to the enemy
    {
        get { return AttackRate; }
    }
    public int health //get the amount of health
    {
        get { return Health; }
    }
    public int totalHealth //get the total amount of health
    {
        get { return TotalHealth; }
    }
    public string targetTag //get the enemy tag
    {
        get { return TargetTag; }
    }
    public AIWeapon weapon //get the main weapon script
    {
        get { return Weapon; }
    }
    public Animator anim //get the animator
    {
        get { return Anim; }
    }
    public string idleParameterName //get the animator parameter of the idle animation
    {
        get { return IdleParameterName; }
    }
    public string runParameterName //get the animator parameter of the run animation
    {
        get { return RunParameterName; }
    }
    public string backParameterName //get the animator parameter of the back animation
    {
        get { return BackParameterName; }
    }
    public string attackParameterName //get the animator parameter of the attack animation
    {
        get { return AttackParameterName; }
    }
    public string shootParameterName //get the animator parameter of the shoot animation
    {
        get { return ShootParameterName; }
    }
    public string dieParameterName //get the animator parameter of the die animation
    {
        get { return DieParameterName; }
    }
    public AudioClip attackSound //get the sound of the attack
    {
        get { return AttackSound; }
    }
    public AudioClip dieSound //get a reference for the audio to play when die
    {
        get { return DieSound; }
    }
    #endregion
    void Start()
    {
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<NavMeshAgent>();//we get the navmesh agent
        TotalHealth = Health;//we save the total amount of health
    }

    void Update()
    {
        SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
        if (Health > 0)
        {
            if (Time.time > NextSpeed) //change the speed depends from the next time that is searched
            {
                NextSpeed = Time.time + ChangeSpeedRate;
                // The speed is re-rolled every 5 s; with the default array this gives 5, 7, 10 or
                // 12.
                Agent.speed = Speeds[Random.Range(0, Speeds.Length)];//the agent change speed depends from the array of speeds and between the first and the last position
            }
            if (!Target) //if we dont have a target search for one
            {
                // FindWithTag is only searched while there is no target; once found, the reference
                // is kept until that object is destroyed.
                if (GameObject.FindWithTag(TargetTag))
                {
                    Target = GameObject.FindWithTag(TargetTag).transform;
                }
            }
            else//if we have one
            {
                DistToTarget = Vector3.Distance(transform.position, Target.position);//calculate the distance to the target
                // Beyond DetectionDistance the enemy keeps chasing, so once it has a target it
                // pursues at any range.
                if (DistToTarget <= DetectionDistance)//if the distance is lower that the detection distance, then, the enemy will starts to follow the target and shoot
                {
                    // Exactly AttackDistance counts as shooting range; melee starts strictly
                    // closer.
                    if (DistToTarget >= AttackDistance)//if the distance its superior to the attack distance, then the enemy will shoot and run on the direction of the target, else, it will attack
                    {
                        ShootStates();
                    }
                    else
                    {
                        AttackState();
                    }
                }
                else
                {
                    FollowState();
                }
            }
        }
        else //if health its between 0
        {
            // The agent is stopped on every frame after death.
            Agent.isStopped = true;//the agent stop
            SetAnimation(false, false, false, false, false, true);//we activate the die animation
        }
    }
    /// <summary>
    /// this method is done to know when to shoot and when to reload
    /// </summary>
    void ShootStates()
    {
        if (Time.time > NextPB)
        {
            NextPB = Time.time + PBRate;
            // The int overload of Random.Range excludes the max, so PB is 0, 1 or 2: one third
            // reload, two thirds shoot.
            PB = Random.Range(0, 3);//it produce a casual on the PB value
        }
        // The t value is RotationSpeed * deltaTime * 10; 5 at 60 fps is about 0.83, so the enemy
        // turns almost all the way each frame.
        Quaternion _lookRotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotationSpeed * Time.deltaTime * 10);//the rotation of eulers to the target
        // Only yaw is used, so the enemy does not tilt toward a target above or below it.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _lookRotation.eulerAngles.y, transform.localEulerAngles.z);//only the y axis are pass to the enemy euler angles
        switch (PB)//cases to do depends of the random variables that came from the PB variable
        {
            // Each case sets the destination to its own position, so the enemy stands still while
            // shooting or reloading.
            case 0: SetAnimation(true, false, false, false, false, false); Agent.SetDestination(transform.position); break;//does reload
            case 1: Agent.SetDestination(transform.position); Weapon.Shoot(); SetAnimation(false, false, false, false, true, false); break;//stop and shoot
            case 2: Agent.SetDestination(transform.position); Weapon.Shoot(); SetAnimation(false, false, false, false, true, false); break;//stop and shoot
        }
    }
    /// <summary>
    /// this method secure the enemy to follow but not attack or shoot
    /// </summary>
    void FollowState()
    {
        Agent.SetDestination(Target.position);
        SetAnimation(false, true, false, false, false, false);
    }
    /// <summary>
    /// this method is used to attack the target if is close enough
    /// </summary>
    void AttackState()
    {
        // The attack animation plays every frame in range, but damage is dealt only once per
        // AttackRate seconds.
        SetAnimation(false, false, false, true, false, false);
        if (Time.time > NextAttack) //if is not attacking do it and also disable the animation, so it doesnt inmediatly do the attack
        {
            NextAttack = Time.time + AttackRate;
            // ApplyDamage and SendAttack go to every component on the target and are skipped
            // silently if there is no receiver.
            Target.SendMessage("ApplyDamage", AttackDamage, SendMessageOptions.DontRequireReceiver);
            Target.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
        }
    }
    #region Animations
    /// <summary>
    /// A method that receives bool and asign it to the correct animation on the animator so then it can be set get or set for another reason later on
    /// </summary>
    /// <param name="Idle"></param>
    /// <param name="Run"></param>
    /// <param name="Back"></param>
    /// <param name="Attack"></param>
    /// <param name="Shoot"></param>
    /// <param name="Die"></param>
    void SetAnimation(bool Idle, bool Run, bool Back, bool Attack, bool Shoot, bool Die)
    {
        Anim.SetBool(IdleParameterName, Idle);
        Anim.SetBool(RunParameterName, Run);
        Anim.SetBool(BackParameterName, Back);
        Anim.SetBool(AttackParameterName, Attack);
        Anim.SetBool(ShootParameterName, Shoot);
        Anim.SetBool(DieParameterName, Die);
    }
    #endregion
    /// <summary>
    /// A method to call with integer values from another script, and reduces the amount of damage from the health IA
    /// </summary>
    /// <param name="Dmg"></param>
    public void ApplyDamage(int Dmg)
    {
        // Damage equal to the remaining health still goes through the subtraction and lands on
        // exactly 0.
        if ((Health - Dmg) >= 0)
        {
            Health -= Dmg;
        }
        else
        {
            Health = 0;
        }
    }
}
