/*
 * Lowers an elevator once a tagged object enters its trigger. Colliders inside are parented to
 * ElevatorTransform so they ride along, and released on exit. A matching tag sets DownElevator,
 * which starts a timer. After TimeToDown, dependent objects get MessageName every frame while the
 * door closes toward ClosePosDoor. Only once the door reaches its closed position does the car
 * move toward DownPos.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Elevator : MonoBehaviour
{
    [Header("Settings")]
    public float MoveSpeed = 0.2f;

    private float CalSpeed;

    [Space(5)]
    public Transform ElevatorTransform;    
    public Transform Door;

    [Space(10)]
    public string[] TagsDetected;
    public Vector3 DownPos;   
    public Vector3 ClosePosDoor;
    [Space(5)]
    public float TimeToDown = 2;
    public float DoorSpeed = 0.2f;
    private float CalDS;
    [Space(10)]
    public GameObject[] ElevatorDoorDependence;
    public string MessageName;

    private bool DownElevator;
    private bool SetDown;

    private Collider Coll;
    // Use this for initialization
    void Start ()
    {
        Coll = GetComponent<Collider>();
        // The collider is made a trigger so that OnTrigger callbacks, rather than collisions,
        // fire.
        Coll.isTrigger = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (DownElevator)
        {
            // The delay runs as a coroutine started by name. Once it sets SetDown, the door and
            // car keep moving every frame.
            StartCoroutine("WaitToDownElevator");
        }

        if(SetDown)
        {
            foreach(GameObject GO in ElevatorDoorDependence)
            {
                GO.SendMessage(MessageName, SendMessageOptions.DontRequireReceiver);
            }

            CalDS = DoorSpeed * Time.deltaTime * 75;

            Door.localPosition = 
                Vector3.MoveTowards(Door.localPosition, ClosePosDoor, CalDS);

            // Each axis is compared with Approximately, so the car waits until MoveTowards has
            // placed the door at its closed position.
            if (Mathf.Approximately(Door.localPosition.x, ClosePosDoor.x))
            {
                if (Mathf.Approximately(Door.localPosition.y, ClosePosDoor.y))
                {
                    if (Mathf.Approximately(Door.localPosition.z, ClosePosDoor.z))
                    {
                        // As with the door, the speed is scaled by deltaTime times 75: a MoveSpeed
                        // of 0.2 gives about 15 units per second.
                        CalSpeed = MoveSpeed * Time.deltaTime * 75;

                        ElevatorTransform.localPosition =
                            Vector3.MoveTowards(ElevatorTransform.localPosition, DownPos, CalSpeed);
                    }
                }
            }
        }
    }

    IEnumerator WaitToDownElevator ()
    {
        yield return new WaitForSeconds(TimeToDown);

        SetDown = true;
    }

    void OnTriggerEnter(Collider Other)
    {
        // Every collider is parented, tagged or not; the tag list only decides whether the descent
        // starts.
        Other.transform.parent = ElevatorTransform;

        if (System.Array.IndexOf<string>(TagsDetected, Other.tag) != -1)
        {
            DownElevator = true;
        }
    }

    void OnTriggerStay(Collider Other)
    {
        Other.transform.parent = ElevatorTransform;

        if (System.Array.IndexOf<string>(TagsDetected, Other.tag) != -1)
        {
            DownElevator = true;
        }
    }

    void OnTriggerExit(Collider Other)
    {
        // Only objects still parented to this elevator are released, so objects moved under
        // another parent keep it.
        if (Other.transform.parent == ElevatorTransform)
        {
            Other.transform.parent = null;
        }
    }
}
