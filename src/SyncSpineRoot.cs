using UnityEngine;

/// <summary>
/// for the sake of this project, with this we call the "spine of the player" where the weapon its atacched 
/// </summary>
public class SyncSpineRoot : MonoBehaviour
{
    private GameManager GM; //Reference to the Game Manager
    public Transform targetCamera; //Reference to the camera
    public Transform SpineTransform; //This its for know where the spine are but on the Hierarchy
    /// <summary>
    /// Whe the spine it's is cover mode, the spine have a different transform for its rotation on the animations
    /// </summary>
    public Transform HideSpineTransform;
    [Space(5)]
    /// <summary>
    /// This a switch to enable a delay between the spine an the camera
    /// </summary>
    public bool SmoothFollow;
    private float CalFS; //Follow speed to control frame rate
    /// <summary>
    /// The speed of the delay from the camera to the spine
    /// </summary>
    public float FollowSpeed = 2.0f;
    /// <summary>
    /// This boolean determinate if the spine follow the X axis of the camera (its done because of the animation from the player )
    /// </summary>
    [Space(10)] public bool SyncAxisX = true;
    /// <summary>
    /// This boolean determinate if the spine follow the Y axis of the camera (its done because of the animation from the player )
    /// </summary>
    public bool SyncAxisY;
    /// <summary>
    /// This boolean determinate if the spine follow the Z axis of the camera (its done because of the animation from the player )
    /// </summary>
    public bool SyncAxisZ;
    private Vector3 StartEulerAngles; //its used to save the x Euler angle of the spine at the beggining of the game(this values must be set on zero if you have a human)
    private bool CoverM;//boolean used to enable the spine follows the camera if its true or false
    void Start()
    {
        // Kept so CoverMode can put the spine back to its starting pose.
        StartEulerAngles = SpineTransform.localEulerAngles;
        GM = GameManager.GManager;
    }
    void LateUpdate()
    {
        if (!CoverM)//if its not covering
        {
            // Runs in LateUpdate so it overrides the animator's spine pose on the same frame.
            FollowSpine(SpineTransform);
        }
        else if (GM.Shooting)//if its covering, it pass the hide spine to hide and shoot
        {
            // In cover the spine tracks the camera only while GM.Shooting is true; otherwise it
            // keeps its animated pose.
            FollowSpine(HideSpineTransform);
        }
    }
    /// <summary>
    /// this method is attached to the spine, and have a parameter of a Transform(you can input either differents transforms, to set a new position of the spine)
    /// </summary>
    /// <param name="spine"></param>
    void FollowSpine(Transform spine)
    {
        // FollowSpeed 2 at 60 fps gives about 2.5 degrees per frame.
        CalFS = FollowSpeed * Time.deltaTime * 75;
        #region Axis That ara Following the camera
        if (SyncAxisX)//if follows in the X
        {
            if (SmoothFollow)//if follows with delay
            {
                spine.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(spine.localEulerAngles.x, targetCamera.eulerAngles.x, CalFS), spine.localEulerAngles.y, spine.localEulerAngles.z);
            }
            else//normal follows
            {
                spine.localEulerAngles = new Vector3(targetCamera.eulerAngles.x, spine.localEulerAngles.y, spine.localEulerAngles.z);
            }
        }
        if (SyncAxisY)//if follows in the Y
        {
            if (SmoothFollow)//if follows with delay
            {
                // The Y and Z options also follow the camera's X angle, not its Y or Z.
                spine.localEulerAngles = new Vector3(spine.localEulerAngles.x, Mathf.MoveTowardsAngle(spine.localEulerAngles.y, targetCamera.eulerAngles.x, CalFS), spine.localEulerAngles.z);
            }
            else//normal follows
            {
                spine.localEulerAngles = new Vector3(spine.localEulerAngles.x, targetCamera.eulerAngles.x, spine.localEulerAngles.z);
            }
        }
        if (SyncAxisZ)//if follows in the Z
        {
            if (SmoothFollow)//if follows with delay
            {
                spine.localEulerAngles = new Vector3(spine.localEulerAngles.x, spine.localEulerAngles.y, Mathf.MoveTowardsAngle(spine.localEulerAngles.z, targetCamera.eulerAngles.x, CalFS));
            }
            else//normal follows
            {
                spine.localEulerAngles = new Vector3(spine.localEulerAngles.x, spine.localEulerAngles.y, targetCamera.eulerAngles.x);
            }
        }
        #endregion
    }
    /// <summary>
    /// A method to call to input the covermode to the spine
    /// </summary>
    public void CoverMode()
    {
        // The spine is reset before entering cover so it does not stay frozen at the last camera
        // pitch.
        SpineTransform.localEulerAngles = StartEulerAngles;
        CoverM = true;
    }
    /// <summary>
    /// this method is made to Disable the covermode
    /// </summary>
    public void CoverModeExit()
    {
        CoverM = false;
    }
}
