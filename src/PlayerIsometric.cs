/*
 * Drives the player: it reads input, pushes the Rigidbody, turns toward the aim or move direction,
 * tracks health and raises static events. On each Update while Health is above zero and no revive
 * is running, it reads the axes and applies movement force if the previous frame's ground check
 * succeeded. It then re-checks the ground and rotates by mobile or mouse rules. Other components
 * work through public fields: PlayerShootHelp sets EditingRotation and writes targetRotation, and
 * PlayerPowerUps changes MoveSpeed and Health. At zero health Update only marks Dead and fires
 * OnPlayerDead once. RevivePlayer restores health and blocks input for ReviveTime seconds.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class PlayerIsometric : MonoBehaviour
{
    public float MoveSpeed = 10f;
    public float MoveSideSpeed = 5f;
    [Space (5)]
    public float Drag = 10f;
    /// <summary>
    /// Length of the downward ray within which the player counts as grounded; OnDrawGizmos draws
    /// this same ray.
    /// </summary>
    public float DistanceToGround = 1.5f;
    private float StartDrag;
    public float RotationSmoothSpeed = 0.1f;
    public float RotationAngleSpeed = 0.1f;
    public float SwichtTime=1.5f;
    [Space(5)]
    public int Health = 100;
    [System.NonSerialized]
    public int TotalHealth;
    bool Grounded;
    [System.NonSerialized]
    public float VAxis;   
    [System.NonSerialized]
    public float HAxis;
    [System.NonSerialized]
    public float XAxis;
    [System.NonSerialized]
    public float YAxis;
    [System.NonSerialized]
    public bool Dead;
    public float ReviveTime = 1f;
    private Rigidbody Rigid;
    GameManagerIsometric GMI;
    // Event Handler - a wall between us and another object - objects communicates which each others directly, via references
    public static event System.EventHandler<DamageParm> DamageEvent;//start off null if it has no subscribers
    /// <summary>
    /// Raised by SendAttack with the attacker's Transform wrapped in Aggressor; static, so it
    /// reports for every player instance.
    /// </summary>
    public static event System.EventHandler<Aggressor> AttackerEvent;
    #region // Events
    public static event UnityEngine.Events.UnityAction OnPlayerDead;//It launch event. 
    public static event UnityEngine.Events.UnityAction OnPlayerRevive;//It launch event. 
    #endregion
    Vector2 PadVector;
    [System.NonSerialized]
    public Quaternion targetRotation;
    [System.NonSerialized]
    public Quaternion VirtualRotation;
    /// <summary>
    /// Distance in world units that stick input is projected from the player to build targetPos;
    /// LookRotation uses only its direction.
    /// </summary>
    float VectorCoefficient = 5f;
    [System.NonSerialized]
    public Vector3 targetPos;
    [System.NonSerialized]
    public bool Shooting;
    bool TouchDown;
    [System.NonSerialized]
    public bool EditingRotation;
    /// <summary>
    /// True for ReviveTime seconds after RevivePlayer; Update skips input, movement and rotation
    /// meanwhile.
    /// </summary>
    bool ReviveState;
    public bool reviveState
    {
        get { return ReviveState; }
    }
    bool WeaponLocked;
    public bool weaponLocked
    {
        get { return WeaponLocked; }
    }
    /// <summary>
    /// Latch so OnPlayerDead fires once per death; it resets on any frame where Health is above
    /// zero.
    /// </summary>
    bool SetDeadEvent;
    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
        Rigid = GetComponent<Rigidbody>();
        // Drag in the air is the Rigidbody's own drag; Drag is applied only while grounded.
        StartDrag = Rigid.drag;
        TotalHealth = Health;
    }
    void Update()
    {
        if(Health>0)
        {
            if(!ReviveState)
        {
        SetAxis();
        // Grounded comes from the previous frame's DetectGround, because the check runs after
        // movement.
        if(Grounded)
        {MovePlayer();}
        else {Rigid.drag = StartDrag;}
        DetectGround();
        if(GMI.MobileInput)
        {RotatePlayerMobile();}
        else {RotatePlayer();}
        }
        SetDeadEvent = false;
        }
        else
        {
            Dead = true;
            if(!SetDeadEvent)
            {
            CallOnPlayerDeadEvent();
            SetDeadEvent = true;
            }
        }
    }
    void CallOnPlayerDeadEvent()
    {
        if (OnPlayerDead != null)
        {
            OnPlayerDead();
        }
    }
    void SetAxis()
    {
     if(GMI.MobileInput)
     {
         VAxis = CrossPlatformInputManager.GetAxis("Vertical");
         HAxis = CrossPlatformInputManager.GetAxis("Horizontal");
         XAxis = CrossPlatformInputManager.GetAxis("Mouse X");
         YAxis = CrossPlatformInputManager.GetAxis("Mouse Y");
     }
     else
     {
         VAxis = Input.GetAxis("Vertical");
         HAxis = Input.GetAxis("Horizontal");
         XAxis = Input.GetAxis("Mouse X");
         YAxis = Input.GetAxis("Mouse Y");
     }
    }
    void RotatePlayerMobile()
    {
         // The right stick (Mouse X/Y axes) aims and counts as shooting unless the weapon is
         // locked.
         if((XAxis !=0 || YAxis !=0) && !WeaponLocked)
         {  
            Shooting = true;
            PadVector = new Vector2(XAxis, YAxis);
            targetPos = transform.position + new Vector3(PadVector.x, 0 , PadVector.y) *VectorCoefficient;
            // While aim assist edits rotation, targetRotation keeps the value it wrote;
            // VirtualRotation still records the raw aim.
            if(!EditingRotation)
            {
            targetRotation = Quaternion.LookRotation((targetPos-transform.position));
            }
            VirtualRotation = Quaternion.LookRotation((targetPos-transform.position));
            // The lerp factor RotationSmoothSpeed*deltaTime*75 is about 0.1 per frame at 75 fps
            // with the default, so the turn eases in.
            transform.rotation=Quaternion.Lerp(transform.rotation, targetRotation, RotationSmoothSpeed*Time.deltaTime*75f);
         }
         else
         {
            Shooting = false;
            // Without aim input, a movement stick past 0.65 on either axis turns the player toward
            // the move direction; smaller deflection leaves rotation unchanged.
            if(HAxis> 0.65f || VAxis> 0.65f || HAxis<-0.65f || VAxis<-0.65f)
            {
            PadVector = new Vector2(HAxis, VAxis);
            targetPos = transform.position + new Vector3(PadVector.x, 0 , PadVector.y) *VectorCoefficient;
            targetRotation = Quaternion.LookRotation((targetPos-transform.position));
            transform.rotation=Quaternion.Lerp(transform.rotation, targetRotation, RotationSmoothSpeed*Time.deltaTime*75f);
            }
         }
    }
    public void SetTouch(bool TouchState)
    {TouchDown = TouchState;}
    void RotatePlayer()
    {
         if(Input.GetButton("Fire1") && !WeaponLocked)
         {   
            Shooting = true;
            Ray ray=GMI.PlayerCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            // If the ray hits nothing, targetPos keeps its last value.
            if (Physics.Raycast(ray, out hitInfo))
            {
            targetPos = hitInfo.point;
            }
            if(!EditingRotation)
            {
            targetRotation = Quaternion.LookRotation((targetPos-transform.position));
            }
            VirtualRotation = Quaternion.LookRotation((targetPos-transform.position));
            // Only yaw turns, by at most RotationAngleSpeed*deltaTime*75 degrees per frame; x and
            // z stay as they are.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 
            Mathf.MoveTowardsAngle(transform.localEulerAngles.y, targetRotation.eulerAngles.y, RotationAngleSpeed*Time.deltaTime*75f),
            transform.localEulerAngles.z);
         }
         else
         {
            Shooting = false;
            if(HAxis> 0.65f || VAxis> 0.65f || HAxis<-0.65f || VAxis<-0.65f)
            {
            PadVector = new Vector2(HAxis, VAxis);
            targetPos = transform.position + new Vector3(PadVector.x, 0 , PadVector.y) *VectorCoefficient;
            targetRotation = Quaternion.LookRotation((targetPos-transform.position));
            transform.rotation=Quaternion.Lerp(transform.rotation, targetRotation, RotationSmoothSpeed*Time.deltaTime*75f);
            }
         }
    }
    void MovePlayer()
    {
        Rigid.drag = Drag;
        // Forces use world axes, not facing. Per frame the force is
        // axis*MoveSpeed*Drag*deltaTime*75: full input with MoveSpeed 10 and Drag 10 at 75 fps
        // gives 100.
        Rigid.AddForce(Vector3.forward * VAxis *MoveSpeed *Time.deltaTime*75f*Drag);
        Rigid.AddForce(Vector3.right * HAxis * MoveSpeed  *Time.deltaTime*75f*Drag);
    }
    void DetectGround()
    {
        RaycastHit hit;
        // Casts at most 10 units along the player's down vector; a miss, or a hit farther than
        // DistanceToGround, counts as airborne.
        if (Physics.Raycast(transform.position, -transform.up, out hit, 10))
        { // перевіряємо чи знаходить гравець на поверхні
            if (hit.distance  <= DistanceToGround)
            {
                Grounded = true;
            }
            else
            {
                Grounded = false;
            }
        }
        else
        {
            Grounded = false;
        }
    }
    public void ApplyDamage(int Dmg)
    {
        // Health is reduced and the device vibrates only when the hit leaves health above zero;
        // Health 30 and Dmg 30 set Health to 0 without vibration. DamageEvent is raised in both
        // cases.
        if (Health - Dmg > 0) 
        {
         Health -= Dmg;
         if(VibrationManager.isVibrationEnabled)
         {Handheld.Vibrate();}
        }
        else
        { 
        Health = 0;
        }
        CallEvent(Dmg);
    }
    /// <summary>
    /// Lets an enemy report itself as the attacker to AttackerEvent subscribers.
    /// </summary>
    public void SendAttack(Transform aggressor)
    {
        CallAggressorEvent(aggressor);
    }
    protected virtual void CallEvent(int dmg)
    {
        System.EventHandler<DamageParm> handler = DamageEvent;//	referencing resources throughout the body of an method
        if(handler !=null)//check if null - if event has no subscribers - subscribers operate off events
        {
            handler(this, new DamageParm(dmg));//Events signal information to subscribers through this class that can be extended 
        }
    }
    protected virtual void CallAggressorEvent(Transform enemy)
    {
        System.EventHandler<Aggressor> handler = AttackerEvent;//	referencing resources throughout the body of an method
        if(handler !=null)//check if null - if event has no subscribers - subscribers operate off events
        {
            handler(this, new Aggressor(enemy));//Events signal information to subscribers through this class that can be extended 
        }
    }
    public void RevivePlayer()
    {
        // Setting ReviveState stops Update's input handling until RevivingPlayer clears it after
        // ReviveTime.
        ReviveState= true;
        // Revive restores full health, the maximum that AddHealth also restores to.
        Health = TotalHealth;
        Dead = false;
        GMI.gameOverState = false;
        CallPlayerReviveEvent();
        StartCoroutine("RevivingPlayer");
    }
    IEnumerator RevivingPlayer()
    {
        yield return new WaitForSeconds(ReviveTime);
        ReviveState = false;
    }
    void CallPlayerReviveEvent()
    {
        if (OnPlayerRevive != null)
        {
            OnPlayerRevive();
        }
    }
    public void SetLockWeapon(bool state)
    {
        WeaponLocked = state;
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, -transform.up*DistanceToGround);
    }
    public void SetEditing(bool State)
    {EditingRotation = State;}
    /// <summary>
    /// Returns the amount actually added: Health 90 of 100 plus 25 gives Health 100 and returns 10.
    /// </summary>
    public int AddHealth(int HealthValue)
    {
       if(Health + HealthValue<= TotalHealth)
       {
       Health += HealthValue;
       return HealthValue;
       }
       else
       {
        int rest = TotalHealth - Health;
        Health = TotalHealth;
        return rest;
       }
    }
}
/// <summary>
/// Event data for DamageEvent, carrying the damage passed in, including hits that drop health to
/// zero.
/// </summary>
public class DamageParm : System.EventArgs
{
    public int Dmg;
    public DamageParm(int dmg)
    {
        Dmg = dmg;
    }
}
/// <summary>
/// Event data for AttackerEvent, carrying the attacking Transform.
/// </summary>
public class Aggressor : System.EventArgs
{
    Transform Enemy;
    public Aggressor(Transform enemy)
    {Enemy = enemy;}
    public Transform enemy
    {
        get{return Enemy;}
        set{Enemy = value;}
    }
}
