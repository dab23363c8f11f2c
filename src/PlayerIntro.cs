/*
 * Controls the intro player. While Active, it reads the horizontal axis, pushes the body along
 * world X, turns toward LeftEulerAngles or RightEulerAngles by input sign, plays step sounds and
 * eases PlayerCamera toward an offset and angles. While not Active, the rigidbody is kinematic,
 * the collider is off and nothing else runs. CameraPos and CameraEulerAngles are public and are
 * rewritten by TriggerCameraIntro, so camera framing can change without touching this class.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class PlayerIntro : MonoBehaviour
{
    private float CalRotationSpeed;

    [Space(5)]
    public Vector3 RightEulerAngles;
    public Vector3 LeftEulerAngles;

    [Space(10)]
    [Header("Camera")]
    public Transform PlayerCamera;
    private float CalCMS;

    public Vector3 CameraPos;
    public Vector3 CameraEulerAngles;

    [Space(10)]
    [Header("Animation")]
    public Animator Anim;
    /// <summary>
    /// This is the horizontal axis value in the range -1 to 1. Its sign picks the facing and its
    /// magnitude feeds the Blend parameter.
    /// </summary>
    private float Walk;

    [Space(10)]
    [Header("Audio")]
    public AudioClip[] StepsSound;
    private float StepRate;
    private float NextStep;

    private Rigidbody Rigid;
    private AudioSource Audio;
    private Collider Coll;

    [Space(10)]
    public bool Active;

    [Space(10)]
    [Header("Settings")]
    public float MoveSpeed = 3f;
    public float Drag = 10f;

    [Space(10)]
    public float RotationSpeed = 2f;

    [Space(5)]
    public float CameraMoveSpeed = 10f;

    public float StepRateCoefficient = 0.1f;

    private Vector3 TargetPos = new Vector3();


    private void Start()
    {
        Rigid = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
        Coll = GetComponent<Collider>();
    }

    /// <summary>
    /// The kinematic and collider toggles run every frame even while inactive, so a change to
    /// Active takes effect on the next frame.
    /// </summary>
    private void Update()
    {
        // Physics
        Rigid.isKinematic = !Active;

        // Collider
        Coll.enabled = Active;

        // Blend is set before Walk is read below, so the Animator sees the previous frame's input.
        if (Active)
        {
            // Animations
            Anim.SetFloat("Blend", Mathf.Abs(Walk));

            // Physics
            Rigid.drag = Drag;

            // Input
            Walk = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");

            // STEPS AUDIO
            StepRate = MoveSpeed * StepRateCoefficient;

            // Step sounds are timed from MoveSpeed and play only while there is horizontal input.
            if (Walk != 0f && Time.time > NextStep)
            {
                // With MoveSpeed 3 and coefficient 0.1, a step sound plays at most every 0.3 s
                // while input is held. The timer advances even when no clips are assigned.
                NextStep = Time.time + StepRate;

                if (StepsSound.Length > 0)
                {
                    Audio.PlayOneShot(StepsSound[Random.Range(0, StepsSound.Length)]);
                }
            }

            // ROTATE
            CalRotationSpeed = RotationSpeed * Time.deltaTime * 75f;

            // Positive input turns toward LeftEulerAngles and negative input toward
            // RightEulerAngles; zero leaves rotation as is. Each axis steps on its own with
            // MoveTowardsAngle, which takes the short way around 360 degrees.
            if (Walk > 0)
            {
                transform.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(transform.localEulerAngles.x, LeftEulerAngles.x, CalRotationSpeed), Mathf.MoveTowardsAngle(transform.localEulerAngles.y, LeftEulerAngles.y, CalRotationSpeed), Mathf.MoveTowardsAngle(transform.localEulerAngles.z, LeftEulerAngles.z, CalRotationSpeed));
            }
            else if (Walk < 0)
            {
                transform.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(transform.localEulerAngles.x, RightEulerAngles.x, CalRotationSpeed), Mathf.MoveTowardsAngle(transform.localEulerAngles.y, RightEulerAngles.y, CalRotationSpeed), Mathf.MoveTowardsAngle(transform.localEulerAngles.z, RightEulerAngles.z, CalRotationSpeed));
            }

            // Camera
            CalCMS = CameraMoveSpeed * Time.deltaTime * 75f;

            // The offset is in world space and is not rotated with the player.
            TargetPos = transform.position + CameraPos;

            PlayerCamera.position = Vector3.MoveTowards(PlayerCamera.position, TargetPos, CalCMS);
            // Rotation steps four times the position step: with CameraMoveSpeed 10 and a 0.02 s
            // frame, that is 15 units and 60 degrees per frame.
            PlayerCamera.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(PlayerCamera.localEulerAngles.x, CameraEulerAngles.x, CalCMS * 4f), Mathf.MoveTowardsAngle(PlayerCamera.localEulerAngles.y, CameraEulerAngles.y, CalCMS * 4f), Mathf.MoveTowardsAngle(PlayerCamera.localEulerAngles.z, CameraEulerAngles.z, CalCMS * 4f));

            // Physics
            Rigid.AddForce(Vector3.right * Walk * MoveSpeed * Time.deltaTime * 75f);
        }
    }
}
