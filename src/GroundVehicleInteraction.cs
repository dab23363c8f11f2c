/*
 * Lets a nearby tagged object, normally the player, get into and out of the ground vehicle. Each
 * frame it gathers colliders within EnterDistance, keeps the nearest one with a tag in
 * DetectedTags as TargetObject, and drives the shared InteractionManager button. It also casts
 * four rays to find which sides are clear for exiting. EnterButton is reached from the UI button
 * or the E key and toggles InteractionState. Update then either runs EnterTarget to seat the
 * target and switch the vehicle on, or, once after an entry, moves the target to a clear exit
 * point and switches the vehicle off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(GroundVehicle))]
public class GroundVehicleInteraction : MonoBehaviour
{
    GameManager GM;
    InteractionManager IM;

    [Header("Settings")]
    public float EnterDistance = 10.0f;
    /// <summary>
    /// Starts at infinity so EnterButton does nothing until a target has been measured.
    /// </summary>
    float DistToTarget = Mathf.Infinity;

    public string[] DetectedTags = new string[]
    {
        "Player", "Enemy", "Friend", "Friendly"
    };

    GameObject TargetObject;

    [Space(10)]
    public float EnterDuration = 0.5f;

    public Transform TargetPosition;
    Quaternion TargetEnterRotation;

    bool Enter;

    public List<Transform> ExitPositions = new List<Transform>(5);

    [Space(10)]
    public float ExitDetectionDistance = 8.0f;

    /// <summary>
    /// One flag per direction, in the order forward, back, right, left; true means no collider lies
    /// within ExitDetectionDistance.
    /// </summary>
    bool[] VectorDetection = new bool[4];
    Transform TargetExitPos;

    [Space(10)]
    public bool ShowGizmos;

    Collider[] Colliders;

    GroundVehicle MainGroundVehicle;
    
    /// <summary>
    /// InteractionState is the toggled in or out request, and Enter records that an entry happened
    /// so the exit runs once. SetExit and SetExitButton are latches that stop the exit and
    /// button-hide steps from repeating every frame.
    /// </summary>
    bool InteractionState;
    bool SetExit;
    bool SetExitButton;

    [System.NonSerialized]
    public bool PlayerInside;

    /// <summary>
    /// Cooldown end for EnterButton; each accepted press pushes it one second ahead.
    /// </summary>
    private float NextEnter;

    void Start()
    {
        GM = GameManager.GManager;

        MainGroundVehicle = GetComponent<GroundVehicle>();
        VectorDetection = new bool[4];
        
        IM = InteractionManager.IManager;
        IM.InteractionButton.onClick.AddListener(EnterButton);
    }

    void Update()
    {
        Colliders = Physics.OverlapSphere(transform.position, EnterDistance);
        DetectPotentialTargets();
        DetectExit();

        if (TargetObject)
        {
            // PlayerInside follows only the target's tag, not InteractionState, so it is true
            // whenever the player is the selected target.
            if (TargetObject.tag == GM.PlayerTag)
            {
                PlayerInside = true;

                if(InteractionState)
                {
                    GM.SetTargetHealth(MainGroundVehicle.Health, this.gameObject);
                }
            }
            else
            {
                PlayerInside = false;
            }
            
            DistToTarget = Vector3.Distance(this.transform.position, TargetObject.transform.position);
                        
            if (!InteractionState)
            {
                if (DistToTarget <= EnterDistance)
                {
                    IM.InteractionObject = this.gameObject;
                    IM.SetInteractionButton(true);
                    SetExitButton = false;
                }
                else if (!SetExitButton)
                {
                    // Runs once when the target moves beyond EnterDistance. SetExitButton then
                    // blocks repeats until the target comes back in range.
                    IM.SetInteractionButton(false);
                    IM.InteractionObject = null;
                    SetExitButton = true;
                }
            }
            else
            {
                IM.SetInteractionButton(true);
            }

            if (InteractionState)
            {
                // A new EnterTarget coroutine starts every frame while InteractionState is true.
                // Its opening steps therefore repeat each frame, and the snap to TargetPosition
                // follows EnterDuration after each start.
                StartCoroutine("EnterTarget");
                SetExit = false;
            }
            else
            {
                StopCoroutine("EnterTarget");

                // Requires an earlier entry and fires once per exit, because SetExit is set here
                // and cleared only while inside.
                if (!SetExit && Enter)
                {
                    SetTargetInExitPos();
                    MainGroundVehicle.TargetCamera.gameObject.SetActive(false);
                    MainGroundVehicle.SwitchedOn = false;
                    Enter = false;
                    SetExit = true;
                }
            }
        }
        else
        {
            PlayerInside = false;
        }

        // Removes one surplus entry per frame until at most five exit points remain.
        if (ExitPositions.Count > 5)
        {
            ExitPositions.RemoveAt(ExitPositions.Count - 1);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            EnterButton();
        }
    }

    void DetectPotentialTargets()
    {
        // TargetObject is never cleared here, so a target that leaves the sphere stays selected
        // until another tagged collider is at least as near.
        foreach (Collider Coll in Colliders)
        {
            if (System.Array.IndexOf(DetectedTags, Coll.tag) != -1)
            {
                if (!TargetObject)
                {
                    TargetObject = Coll.gameObject;
                }

                // Ties go to the later collider because the comparison is <=.
                if (Vector3.Distance(this.transform.position, Coll.transform.position) <= Vector3.Distance(this.transform.position, TargetObject.transform.position))
                {
                    TargetObject = Coll.gameObject;
                }
            }
        }
    }

    void SetTargetInExitPos()
    {
        for(int Index = 0; Index < ExitPositions.Count; Index++)
        {
            // Exit points are matched to directions by index and used only when at least four
            // exist. The loop keeps the last clear one, so with forward and right both clear,
            // index 2 wins.
            if(ExitPositions.Count >= VectorDetection.Length && Index < VectorDetection.Length && VectorDetection[Index] == true)
            {
                TargetExitPos = ExitPositions[Index];
            }
        }

        // TargetExitPos keeps its last value if no direction is clear this time, or falls back to
        // the first exit point on a first exit.
        if (!TargetExitPos && ExitPositions.Count > 0)
        {
            TargetExitPos = ExitPositions[0];
        }

        // The target is told it is no longer interacting before it is unparented, placed and given
        // identity rotation.
        TargetObject.SendMessage("Interact", false, SendMessageOptions.DontRequireReceiver);
        TargetObject.transform.parent = null;
        if (TargetExitPos)
        {
            TargetObject.transform.position = TargetExitPos.position;
        }
        TargetObject.transform.rotation = Quaternion.identity;
    }

    IEnumerator EnterTarget()
    {
        TargetObject.SendMessage("Interact", true, SendMessageOptions.DontRequireReceiver);
        MainGroundVehicle.TargetCamera.gameObject.SetActive(true);
        MainGroundVehicle.SwitchedOn = true;

        yield return new WaitForSeconds(EnterDuration);

        // After the delay the target is snapped to the seat and parented, so it moves with the
        // vehicle.
        TargetObject.transform.position = TargetPosition.position;
        TargetObject.transform.parent = transform;
    }

    void DetectExit()
    {
        RaycastHit VectorFowardHit;
        if (Physics.Raycast(transform.position, transform.forward, out VectorFowardHit, ExitDetectionDistance))
        {
            VectorDetection[0] = false;
        }
        else
        {
            VectorDetection[0] = true;
        }

        RaycastHit VectorBackHit;
        if (Physics.Raycast(transform.position, -transform.forward, out VectorBackHit, ExitDetectionDistance))
        {
            VectorDetection[1] = false;
        }
        else
        {
            VectorDetection[1] = true;
        }

        RaycastHit VectorRightHit;
        if (Physics.Raycast(transform.position, transform.right, out VectorRightHit, ExitDetectionDistance))
        {
            VectorDetection[2] = false;
        }
        else
        {
            VectorDetection[2] = true;
        }

        RaycastHit VectorLeftHit;
        if (Physics.Raycast(transform.position, -transform.right, out VectorLeftHit, ExitDetectionDistance))
        {
            VectorDetection[3] = false;
        }
        else
        {
            VectorDetection[3] = true;
        }
    }

    public void EnterButton()
    {
        // Accepted only within EnterDistance and at most once per second. This also stops a single
        // action from counting twice when both the E key and the UI button call here.
        if (DistToTarget <= EnterDistance && Time.time > NextEnter)
        {
            NextEnter = Time.time + 1f;

            if (!InteractionState)
            {
                InteractionState = true;
                Enter = true;
            }
            else
            {
                InteractionState = false;
            }
        }
    }

    void OnDrawGizmos()
    {
        if (ShowGizmos)
        {
            foreach(Transform Pos in ExitPositions)
            {
                if (Pos != null)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawRay(transform.position, transform.forward * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, -transform.forward * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, transform.right * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, -transform.right * ExitDetectionDistance);
                }
            }
        }
    }
}
