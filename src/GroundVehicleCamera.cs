/*
 * Places a camera at a fixed offset from Target and orients it from an accumulated mouse pitch
 * plus the target's yaw and roll. Each frame it either snaps to that pose or eases toward it.
 * Target is assigned by the vehicle at start; until then only the pitch input builds up.
 */
using UnityEngine;

public class GroundVehicleCamera : MonoBehaviour
{
    GameManager GM;
    
    [System.NonSerialized]
    public Transform Target;

    Vector3 Center;
    float Y;

    public float Distance = 12.0f;
    public float Height = 5.0f;
    public float Side = 4.0f;

    [Space(10)]
    public float SensibilityY = 2;
    
    public float YMinLimit;
    public float YMaxLimit = 60;

    [Space(10)]
    public bool SmoothFollowPosition;
    public bool SmoothFollowRotation;

    [Space(5)]
    public float SmoothFollowPosSpeed = 0.2f;
    public float SmoothFollowRotSpeed = 3f;

    void Start()
    {
        GM = GameManager.GManager;
    }

    void Update()
    {
        SetAxis();

        if(Target)
        {
            WorkCamera();
        }
    }

    void WorkCamera()
    {
        // The offset (Side, Height, -Distance) is rotated by the camera's own current rotation,
        // not the target's, before the target position is added.
        Center = new Vector3(Side, Height, -Distance);
        Quaternion TargetRot = Quaternion.Euler(Y, Target.eulerAngles.y, Target.eulerAngles.z);
        Vector3 TargetPos = transform.rotation * Center + Target.position;

        if (SmoothFollowPosition)
        {
            // Moves at most SmoothFollowPosSpeed × deltaTime × 75 per frame, which is 0.25 units
            // at 60 fps with defaults. The angle easing below works the same way in degrees: 3.75
            // per frame.
            transform.position = Vector3.MoveTowards(transform.position, TargetPos, SmoothFollowPosSpeed * Time.deltaTime * 75);
        }
        else
        {
            transform.position = TargetPos;
        }

        if (SmoothFollowRotation)
        {
            transform.eulerAngles = new Vector3(
                Mathf.MoveTowardsAngle(transform.eulerAngles.x, TargetRot.eulerAngles.x, SmoothFollowRotSpeed * Time.deltaTime * 75), 
                Mathf.MoveTowardsAngle(transform.eulerAngles.y, TargetRot.eulerAngles.y, SmoothFollowRotSpeed * Time.deltaTime * 75), 
                Mathf.MoveTowardsAngle(transform.eulerAngles.z, TargetRot.eulerAngles.z, SmoothFollowRotSpeed * Time.deltaTime * 75)
                );
        }
        else
        {
            transform.rotation = TargetRot;
        }       
    }

    void SetAxis()
    {
        if (GM.MobileInput)
        {
            Y -= UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y") * SensibilityY;
        }
        else
        {
            // Subtracting makes upward mouse movement lower the pitch. The clamp then keeps it
            // between 0 and 60 degrees by default.
            Y -= Input.GetAxis("Mouse Y") * SensibilityY;            
        }

        Y = Mathf.Clamp(Y, YMinLimit, YMaxLimit);
    }

}
