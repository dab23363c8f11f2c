/*
 * Replaces PlayerIntro's camera offset and angles while a collider tagged with one of DetectedTags
 * overlaps this trigger. On exit it restores the values read from the player in Start.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]

public class TriggerCameraIntro : MonoBehaviour
{
    public PlayerIntro Player;

    [Space(10)]
    [Header("Settings")]
    public Vector3 TargetPos;
    private Vector3 StartTargetPos;
    public Vector3 TargetAngles;
    private Vector3 StartTargetAngles;

    private Collider mainCollider;

    [Space(5)]
    public string[] DetectedTags = { "Player"};

    private void Start()
    {
        mainCollider = GetComponent<Collider>();
        // These are read once in Start; exit restores them, not whatever was current on entry.
        StartTargetPos = Player.CameraPos;
        StartTargetAngles = Player.CameraEulerAngles;
    }

    private void Update()
    {
        // Forced every frame: the collider stays a trigger and its object stays on layer 2,
        // Unity's Ignore Raycast layer.
        mainCollider.isTrigger = true;
        mainCollider.gameObject.layer = 2;
    }

    // DETECT ONLY ONE TIME
    private void OnTriggerEnter(Collider Other)
    {
        // The tag must match an entry exactly.
        if(System.Array.IndexOf(DetectedTags, Other.tag) != -1)
        {
            Player.CameraPos = TargetPos;
            Player.CameraEulerAngles = TargetAngles;
        }
    }

    // DETECT PER TIME
    private void OnTriggerStay(Collider Other)
    {
        // Reapplying while the collider stays keeps these values in place as long as the overlap
        // lasts.
        if(System.Array.IndexOf(DetectedTags, Other.tag) != -1)
        {
            Player.CameraPos = TargetPos;
            Player.CameraEulerAngles = TargetAngles;
        }
    }

    // DETECT IN EXIT
    private void OnTriggerExit(Collider Other)
    {
        if (System.Array.IndexOf(DetectedTags, Other.tag) != -1)
        {
            Player.CameraPos = StartTargetPos;
            Player.CameraEulerAngles = StartTargetAngles;
        }
    }
}
