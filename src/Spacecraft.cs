/*
 * Flies a rigidbody ship freely and sets it down on ground found by a downward raycast, then lifts
 * it off again. Each frame, while SwitchedOn, Update reads keyboard and mouse axes or
 * cross-platform virtual axes. It then runs the land and takeoff state machine and calls either
 * ToLand or DetectGround followed by Flight. The flags InLand, Grounded, CanDeploy and SetDeploy
 * are shared by Update, LandButton and two coroutines started by name. WaitToDeploy sets CanDeploy
 * after TimeToDeploy seconds, and DeploySpaceCraft pushes the ship up and then clears InLand.
 * Health is clamped and sent each frame through SendMessage.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class Spacecraft : MonoBehaviour
{
    private GameManager GM;
    [Space(10)]
    [Header("Spacecraft Settings")]
    public float PushingForce = 100;
    public float TurnForce = 40;
    public float LandSpeed = 0.2f;
    public float DeployForce = 120f;

    [Space(5)]
    public float InstabilityFactor = 0.4f;
    public float FlightDrag = 10;

    [Space(5)]
    public float DistToGround = 1f;
    public float DetectGroundDistance = 2;
    public float TimeToDeploy = 1;

    [Space(5)]
    public int Health = 100;
    [System.NonSerialized]
    public int TotalHealth;

    public SpacecraftCamera TargetCamera;
    public float NormalDrag;
    public LayerMask DetectedLayers;

    [System.NonSerialized]
    public Vector3 LandPoint;
    private Quaternion LandRotation;
    [Space(10)]
    public Vector3 CenterRayGround;
    private Vector3 TargetPos;

    [Space(10)]
    public SpacecraftWeapon Weapon;
    public Renderer[] PropellerEffect;
    public CollisionDamage CollisionDetector;

    [Space(10)]
    [Header("Audio")]
    public AudioClip PropellerSound;
    public AudioClip LandSound;
    private AudioSource Audio;

    [Space(10)]
    public bool ShowGizmos = false;

    float ForwardAxis;
    float SideAxis;
    float XAxis;
    float YAxis;
    bool SpaceBar;

    [System.NonSerialized]
    public bool Grounded;
    [System.NonSerialized]
    public bool InLand;
    [System.NonSerialized]
    public bool SwitchedOn;
    bool CanDeploy;
    bool SetDeploy;

    Rigidbody Rigid;
    void Start()
    {
        GM = GameManager.GManager;
        Audio = GetComponent<AudioSource>();
        Rigid = GetComponent<Rigidbody>();

        // TotalHealth is the inspector Health at start, and Update clamps Health to it, so Health
        // can never rise above its starting value.
        TotalHealth = Health;

        TargetCamera.TargetSpacecraft = transform;
    }
    void Update()
    {
        // Clamping before the send keeps the reported Health within 0..TotalHealth.
        Health = Mathf.Clamp(Health, 0, TotalHealth);

        //Send Info
        gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

        if (SwitchedOn)
        {
            //Gets Input Axis
            if (!GM.MobileInput)
            {
                ForwardAxis = Input.GetAxis("Vertical");
                SideAxis = Input.GetAxis("Horizontal");
                YAxis = Input.GetAxis("Mouse X");
                XAxis = Input.GetAxis("Mouse Y");
                SpaceBar = Input.GetButton("Jump");
            }
            else
            {
                ForwardAxis = CrossPlatformInputManager.GetAxis("Vertical");
                SideAxis = CrossPlatformInputManager.GetAxis("Horizontal");
                YAxis = CrossPlatformInputManager.GetAxis("Mouse X");
                XAxis = CrossPlatformInputManager.GetAxis("Mouse Y");
            }

            // XAxis is a per-frame input delta here, not an angle. ClampAngle bounds it to ±90, so
            // a delta of 400 wraps to 40 and stays.
            XAxis = ClampAngle(XAxis, -90, 90);

            if (SpaceBar)
            {
                // When flying, landing happens only if the previous frame's DetectGround found
                // ground, but any running takeoff is stopped either way. When landed, the press
                // arms a takeoff only once CanDeploy is set.
                if (!InLand)
                {
                    if (Grounded)
                    {
                        CanDeploy = false;
                        InLand = true;
                        SetDeploy = false;
                    }

                    StopCoroutine("DeploySpaceCraft");
                }
                else if (CanDeploy)
                {
                    SetDeploy = true;
                }
            }

            if(SetDeploy)
            {
                // The string must match the method name, or StopCoroutine("DeploySpaceCraft") in
                // the landing branch cannot stop it.
                StartCoroutine("DeploySpaceCraft");
            }
        }
        else if (Grounded)
        {
            InLand = true;
        }

        // While CanDeploy is false, a new WaitToDeploy starts every frame. The first one to finish
        // sets CanDeploy, and the else branch then stops the rest, so takeoff becomes possible
        // TimeToDeploy seconds after landing.
        if(!CanDeploy)
        {
            StartCoroutine("WaitToDeploy");
        }
        else
        {
            StopCoroutine("WaitToDeploy");
        }

        if(InLand)
        {
            ToLand();

            if(CollisionDetector)
            {
                CollisionDetector.SetCollisionState(false);
            }
        }
        else
        {
            if (CollisionDetector)
            {
                CollisionDetector.SetCollisionState(true);
            }

            DetectGround();

            Flight();
        }
    }
    /// <summary>
    /// Each force and turn is scaled by Time.deltaTime * 75. At 75 fps a frame gets the raw value,
    /// and at 150 fps it gets half, so the effect per second stays the same. Mouse Y pitches, mouse
    /// X yaws and the horizontal axis rolls with its sign inverted.
    /// </summary>
    void Flight()
    {
        //Propel
        Rigid.AddForce(transform.forward * PushingForce * Time.deltaTime * 75);
        //Rotation
        transform.Rotate(Vector3.right * TurnForce * XAxis * Time.deltaTime * 75);
        transform.Rotate(Vector3.up * TurnForce * YAxis * Time.deltaTime * 75);
        transform.Rotate(Vector3.forward * TurnForce * -SideAxis * Time.deltaTime * 75);

        Rigid.drag = FlightDrag;
        Rigid.useGravity = false;
        SetPropellerEffect(true);
        Rigid.freezeRotation = true;
    }
    void ToLand()
    {
        // Only x and z move toward LandPoint, and y is left to gravity. For example, LandSpeed 0.2
        // at 75 fps moves 0.2 units per frame. LandPoint stays at the last ray hit because
        // DetectGround is not called while landed.
        transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, LandPoint.x, LandSpeed * Time.deltaTime * 75), transform.position.y,Mathf.MoveTowards(transform.position.z, LandPoint.z, LandSpeed * Time.deltaTime * 75));
        Rigid.drag = NormalDrag;
        Rigid.useGravity = true;
        SetPropellerEffect(false);
        Rigid.freezeRotation = false;
    }
    void DetectGround()
    {
        // The CenterRayGround offset is rotated with the ship, and the ray runs along the ship's
        // own down axis, so a tilted ship probes along its tilt rather than straight down.
        TargetPos = transform.rotation * CenterRayGround + transform.position;

        RaycastHit hit;

		if (Physics.Raycast(TargetPos, -transform.up, out hit, DetectGroundDistance, DetectedLayers))
		{
			Grounded = true;

			LandPoint = hit.point;
			LandRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
		}
        else
        {
            Grounded = false;
        }
    }

    /// <summary>
    /// Mirrors the Jump-key branch in Update so on-screen controls can land or take off.
    /// </summary>
    public void LandButton()
    {
        if (SwitchedOn)
        {
            if (!InLand)
            {
                if (Grounded)
                {
                    CanDeploy = false;
                    InLand = true;
                    SetDeploy = false;
                }

                StopCoroutine("DeploySpaceCraft");
            }
            else if (CanDeploy)
            {
                SetDeploy = true;
            }
        }
    }
    public void ShootWeapon()
    {
        if(SwitchedOn)
        {
            Weapon.Shoot(Weapon.ActiveWeapon);
        }
    }

    IEnumerator WaitToDeploy()
    {
        yield return new WaitForSeconds(TimeToDeploy);
        CanDeploy = true;
    }

    IEnumerator DeploySpaceCraft()
    {
        // Update starts this every frame while SetDeploy is set, so the ship is pushed up each
        // frame, scaled by the frame time. Flight resumes after TimeToDeploy seconds.
        Rigid.AddForce(transform.up * DeployForce * Time.deltaTime * 75);

        // Once InLand is cleared, the next Update goes back to DetectGround and Flight.
        yield return new WaitForSeconds(TimeToDeploy);

        InLand = false;
        SetDeploy = false;           
    }

    void OnDrawGizmos()
    {
        // Uses the same formula as DetectGround, so the red ray shows the real probe, which is
        // DetectGroundDistance long.
        TargetPos = transform.rotation * CenterRayGround + transform.position;

        if(ShowGizmos)
        {
			Gizmos.color = Color.red;

            Gizmos.DrawRay(TargetPos, -transform.up * DetectGroundDistance);
        }
    }

    void SetPropellerEffect(bool State)
    {
        foreach(Renderer PEff in PropellerEffect)
        {
            PEff.enabled = State;
        }
    }

    public void ApplyDamage(int Dmg)
    {
        // Example: Health 30 and Dmg 50 gives 0. A negative Dmg raises Health, which Update then
        // clamps to TotalHealth.
        if ((Health - Dmg) > 0)
        {
            Health -= Dmg;
        }
        else
        {
            Health = 0;
        }
    }

    /// <summary>
    /// Wraps by 360 only once, then clamps. For example, 500 becomes 140 and then 90, and -370
    /// becomes -10 and stays.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
