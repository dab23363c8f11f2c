/*
 * Drives a hovering ground vehicle that follows the terrain. Every frame it reads input and casts
 * rays downward to hold the body DistToGround above the ground, and it pitches RotationTarget
 * toward the ground found under GroundDetector. While SwitchedOn is true it pushes the Rigidbody
 * with forces, yaws from the Mouse X axis, and steps IndexPower through EnginePower like a
 * gearbox, which also sets the engine pitch. Health goes out to sibling components in a SendInfo
 * message at start and every frame. ShootWeapon passes on to the GroundVehicleWeapon only while
 * the vehicle is switched on.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class GroundVehicle : MonoBehaviour
{
    GameManager GM;

    [Header("Ground Vehicle Settings")]
    public float PushForce = 30.0f;
    public float RotationForce = 20.0f;

    [Space(10)]
    public float FlightDrag = 10.0f;
    public float NormalDrag;

    [Space(5)]
    public float GroundSpeed = 0.2f;
    public float GroundRotSpeed = 3.0f;
    public float DistToGround = 1.2f;
    public float DetectGroundDistance = 12.0f;

    public Transform GroundDetector;
    public Transform RotationTarget;
    Quaternion FollowRotation;
    Quaternion GroundRotation;
    Vector3 TargetDetectorPos;

    [Space(5)]
    public int Health = 100;
    [System.NonSerialized]
    public int TotalHealth;

    [Space(10)]
    [Header("Engine Settings")]
    public float[] EnginePower = new float[]
    {
        0.8f, 1.0f, 1.2f, 1.5f
    };

    [System.NonSerialized]
    public int IndexPower;
    public float AcelerationRate = 1.2f;
    public float BreakRate = 0.2f;
    public float PitchCoefficient = 1.1f;

    float CurrentPower;
    /// <summary>
    /// Time.time values after which Gearbox may shift up or ResetGearbox may shift down. Both start
    /// at 0, so the first shift in either direction happens at once.
    /// </summary>
    float NextAceleration;
    float NextBreak;

    public GroundVehicleCamera TargetCamera;

    [Space(5)]
    public GroundVehicleWeapon Weapon;

    [Space(10)]
    public Renderer[] BackPropellers;

    public Collider[] VehicleColliders;

    [Space(10)]
    [Header("Audio")]
    public AudioClip EngineSound;
    AudioSource Audio;

    [Space(10)]
    public bool ShowGizmos;

    [System.NonSerialized]
    public bool SwitchedOn;

    Rigidbody Rigid;

    float FowardAxis;
    float SideAxis;
    float Y;

    void Start()
    {
        GM = GameManager.GManager;

        Rigid = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();

        TotalHealth = Health;

        // Binds the follow camera to this vehicle; the camera skips all positioning until Target
        // is set.
        TargetCamera.Target = this.transform;
        // DontRequireReceiver means no error is raised when no component on this GameObject
        // handles SendInfo.
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        SetAxis();
        // Ground following runs whether or not the vehicle is switched on, so a parked vehicle
        // still settles onto the terrain.
        DetectGround();

        if(SwitchedOn)
        {
            MoveVehicle();
            SetPropellers(true);
        }
        else
        {
            SetPropellers(false);
        }
    }

    void DetectGround()
    {
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

        Vector3 PotencialFowardHit = new Vector3();
        Vector3 CurrentPoint = new Vector3();
        Vector3 TargetPoint = new Vector3();

        // Copies last frame's smoothed pitch onto RotationTarget while keeping its yaw and roll,
        // so the look rotation computed below starts from where the previous frame ended.
        RotationTarget.eulerAngles = new Vector3(FollowRotation.eulerAngles.x, RotationTarget.eulerAngles.y, RotationTarget.eulerAngles.z);
        RaycastHit CurrentHit = new RaycastHit();

        // The nearest hit below that is not one of the vehicle's own colliders.
        if (CastGround(transform.position, -transform.up, out CurrentHit))
        {
            CurrentPoint = CurrentHit.point;
        }

        RaycastHit FowardHit;
        if (CastGround(GroundDetector.position, -GroundDetector.up, out FowardHit))
        {
            PotencialFowardHit = FowardHit.point;
        }

        // With no hit, CastGround returns an empty RaycastHit whose collider is null. TargetPoint
        // then stays the zero vector, and the height eases toward y = 0.
        if (CurrentHit.collider)
        {
            // A point DistToGround along the vehicle's own up axis from the ground hit; only its y
            // is used below.
            TargetPoint = transform.rotation * (Vector3.up * DistToGround) + CurrentPoint;
            GroundRotation = Quaternion.FromToRotation(Vector3.up, CurrentHit.normal);
        }

        if (FowardHit.collider)
        {
            // When the forward ray misses, TargetDetectorPos keeps its value from the last frame
            // that hit.
            TargetDetectorPos = transform.rotation * (Vector3.up * DistToGround) + PotencialFowardHit;
        }

        // Only height is corrected. The step is GroundSpeed × deltaTime × 75 per frame; at 60 fps
        // with defaults that is 0.2 × (1/60) × 75 = 0.25 units.
        transform.position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, TargetPoint.y, GroundSpeed * Time.deltaTime * 75), transform.position.z);
        // Slerp clamps t to 1. With GroundRotSpeed 3 at 60 fps, t = 3 × (1/60) × 75 = 3.75, so the
        // look direction is reached in one frame unless a frame is shorter than 1/225 s.
        FollowRotation = Quaternion.Slerp(RotationTarget.rotation, Quaternion.LookRotation(TargetDetectorPos - RotationTarget.position), GroundRotSpeed * Time.deltaTime * 75);
    }

    // Casts down and steps past the vehicle's own colliders (a ray that starts inside a collider
    // misses it), so only another collider counts as ground; no hit leaves hit empty.
    bool CastGround(Vector3 origin, Vector3 direction, out RaycastHit hit)
    {
        float left = DetectGroundDistance;
        while (Physics.Raycast(origin, direction, out hit, left))
        {
            if (System.Array.IndexOf(VehicleColliders, hit.collider) < 0)
            {
                return true;
            }
            // Starts the next ray 0.01 past the skipped hit and takes the same length off what
            // remains, so the search stays within DetectGroundDistance overall.
            float step = hit.distance + 0.01f;
            origin += direction.normalized * step;
            left -= step;
        }
        hit = new RaycastHit();
        return false;
    }

    void SetPropellers(bool PropellerState)
    {
        foreach(Renderer R in BackPropellers)
        {
            R.enabled = PropellerState;
        }
    }

    void SetAxis()
    {
        // On mobile the same axis names are read from the cross-platform input manager; Mouse X
        // becomes the yaw input Y.
        if (GM.MobileInput)
        {
            FowardAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            SideAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            Y = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X");
        }
        else
        {
            FowardAxis = Input.GetAxis("Vertical");
            SideAxis = Input.GetAxis("Horizontal");
            Y = Input.GetAxis("Mouse X");
        }
    }

    void MoveVehicle()
    {
        Rigid.drag = FlightDrag;
        // Forward force scales with the gear: at the top default gear 1.5 the push is 30 × 1.5 =
        // 45 per unit of axis before the deltaTime × 75 factor. Strafe force uses half of
        // PushForce and ignores the gear.
        Rigid.AddForce(transform.forward * PushForce * EnginePower[IndexPower] * FowardAxis * Time.deltaTime * 75);
        Rigid.AddForce(transform.right * (PushForce / 2) * SideAxis * Time.deltaTime * 75);
        transform.Rotate(Vector3.up * RotationForce * Y * Time.deltaTime * 75);

        // Holding forward shifts up; any other input, including letting go, shifts down.
        if (FowardAxis > 0)
        {
            Gearbox();
            CurrentPower = FowardAxis * EnginePower[IndexPower];
        }
        else
        {
            CurrentPower = FowardAxis;
            ResetGearbox();
        }
        
        // Pitch follows the gear: gear 3 gives 1.5 × 1.1 = 1.65.
        Audio.pitch = EnginePower[IndexPower] * PitchCoefficient;
    }

    void Gearbox()
    {
        // With AcelerationRate 1.2 the first upshift is immediate and later ones come 1.2 s apart,
        // so the top of four default gears is reached after about 2.4 s of forward input.
        if (Time.time > NextAceleration)
        {
            NextAceleration = Time.time + AcelerationRate;
            if (IndexPower < EnginePower.Length - 1)
            {
                IndexPower = IndexPower + 1;
            }
        }
    }

    void ResetGearbox()
    {
        // Drops one gear per BreakRate seconds (0.2 by default) and stops at gear 0.
        if (Time.time > NextBreak)
        {
            NextBreak = Time.time + BreakRate;
            if (IndexPower > 0)
            {
                IndexPower = IndexPower - 1;
            }
        }
    }

    void OnDrawGizmos() 
    {
        if(ShowGizmos)
        {
            Gizmos.color = Color.red;
            if (GroundDetector)
            {
                // The ray drawn has length DistToGround, not the longer DetectGroundDistance that
                // CastGround searches.
                Gizmos.DrawRay(GroundDetector.position, -GroundDetector.up * DistToGround);
            }

            Gizmos.DrawSphere(TargetDetectorPos, 0.3f);
        }
    }

    //  Externals

    public void ApplyDamage(int Dmg)
    {
        // Health is clamped at zero: 30 health taking 50 damage ends at 0, not -20.
        if (Health - Dmg > 0)
        {
            Health = Health - Dmg;
        }
        else
        {
            Health = 0;
        }
    }

    public void ShootWeapon()
    {
        if (SwitchedOn)
        {
            // Fires whichever weapon index GroundVehicleWeapon currently holds; that component
            // applies its own fire-rate cooldown.
            Weapon.Shoot(Weapon.ActiveWeapon);
        }
    }
}
