using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This script its used on the Camera, so the player can move the camera around
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    private GameManager GM; //This its how we pull and use information from the Game Manager
    /// <summary>
    /// The target of the camera, this is done because the camera must follow the player
    /// </summary>
    public Transform target;
    /// <summary>
    /// This boolean its done to enabled the disable a little of a delay follow from the camera
    /// </summary>
    [Space(10)]
    public bool SmoothFollow;
    /// <summary>
    /// it saves the distance from the camera to the target at the beggining of the game
    /// </summary>
    private float StartDist;
    /// <summary>
    /// target angle of the camera
    /// </summary>
    private float yTargetAngle;
    /// <summary>
    /// this variable saves y transform movement of the mouse
    /// </summary>
    private float x = 0.0f;
    /// <summary>
    /// this variable saves x transform movement of the mouse
    /// </summary>
    private float y = 0.0f;
    private bool MobileInput; //this tell us if the mobile input its active
    [HeaderAttribute("Pos Adjustement")]
    [Space(5)]
    /// <summary>
    /// The distance from the player rotation axis to the camera
    /// </summary>
    public float distance = 5.0f;
    /// <summary>
    /// The lateral distance from the player rotation axis
    /// </summary>
    public float lateralDist = 2.0f;
    /// <summary>
    /// The height distance of the camera, related to the player rotation pivot
    /// </summary>
    public float heightDist = 3.0f;
    [Space(10)]
    [HeaderAttribute("Camera Advanced Settings")]
    /// <summary>
    /// The speed rotation for the camera
    /// </summary>
    public float ySpeed = 120.0f;
    /// <summary>
    /// The EulerAngle minimum Limit for the X axis, control some camera clamp
    /// </summary>
    public float yMinLimit = -20f;
    /// <summary>
    /// The EulerAngle maximum Limit for the X axis, control some camera clamp
    /// </summary>
    public float yMaxLimit = 80f;
    /// <summary>
    /// The distance Limit between the camera and the player, less value places you closer
    /// </summary>
    public float distanceMin = .5f;
    /// <summary>
    /// The distance Limit between the camera and the player, more value places you far
    /// </summary>
    public float distanceMax = 15f;
    /// <summary>
    /// The speed of the delay that you can see if the SmoothFollow its active
    /// </summary>
    public float MoveCameraSpeed = 0.2f;

    void Start()
    {
        // Start from the camera's editor rotation so the first frame does not jump; pitch comes
        // from the X euler angle, yaw from Y.
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        // StartDist keeps the inspector distance but nothing below reads it, so zoom limits are
        // not applied to distance here.
        StartDist = distance;
        GM = GameManager.GManager;
    }

    void LateUpdate()
    {
        // Read every frame so switching between mobile and desktop input at runtime takes effect
        // straight away.
        MobileInput = GM.MobileInput; //This tell us if the mobile input its active or not
        // With no target the camera stays where it was last placed instead of throwing.
        if (target) //If player its not dead or missing
        {
            #region MouseCamera
            if (MobileInput)
            {
                //We use an especific class from unity standar assets to control the mobile library
                y -= CrossPlatformInputManager.GetAxis("Mouse Y") * ySpeed * 0.02f; //The rotation array on an Euler angle.
            }
            else
            {
                // 0.02 scales the axis like a fixed 50 Hz step; with ySpeed 120 one unit of mouse
                // input moves the pitch 2.4 degrees, whatever the frame rate.
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f; //The rotation array on an Euler angle.
            }

            y = ClampAngle(y, yMinLimit, yMaxLimit);
            #endregion

            #region AutoCamera
            //Rotate the camera with a delay system or delay follow depending on true or false
            if (SmoothFollow)
            {
                // MoveTowardsAngle takes the short way round 0/360, so yaw never spins the long
                // way; at 60 fps with speed 0.2 the step is about 0.25 degrees per frame.
                yTargetAngle = Mathf.MoveTowardsAngle(yTargetAngle, target.localEulerAngles.y, MoveCameraSpeed * Time.deltaTime * 75);
            }
            else
            {
                // Yaw is taken from the player's local Y, so the player's rotation drives the
                // camera and not the other way round.
                yTargetAngle = target.localEulerAngles.y;
            }
            #endregion

            #region SetPosCamera
            //We save all of our calculation in a private Quaternion
            Quaternion rotation = Quaternion.Euler(y, yTargetAngle, 0f);

            //Here we input all of our variable to make a V3 Vector
            Vector3 negDistance = new Vector3(lateralDist, heightDist, -distance);
            //This V3 Vector its made up it follows the Quaternion rule like if we multiply for a Vector3
            Vector3 position = rotation * negDistance + target.position;

            //We give this position to our camera so it can see the player
            transform.rotation = rotation;
            // The offset is rotated before target.position is added, so lateralDist and heightDist
            // turn with the camera instead of staying in world axes.
            transform.position = position;
            #endregion
        }
    }

    /// <summary>
    /// this is a method made to clamp the X axis for the camera control, and prevent any broken movement from it
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float ClampAngle(float angle, float min, float max)
    {
        //this if its made to prevent any broken movement from the camera if we pass the 360 on the angle euler
        if (angle < -360F)
            angle += 360F;
        // Only one wrap of 360 is applied, so this assumes the angle moves less than a full turn
        // between calls.
        if (angle > 360F)
            angle -= 360F;
        // With the defaults, pitch stays between -20 and 80 degrees whatever the wrapped value is.
        return Mathf.Clamp(angle, min, max);
    }
}
