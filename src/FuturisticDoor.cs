/*
 * Slides each door between its local position captured in Start and the matching entry in OpenPos,
 * stepping every frame toward whichever set DoorState picks. OpenDoor and CloseDoor only flip
 * DoorState; Update does the movement and plays the open or close clip once per change of state.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FuturisticDoor : MonoBehaviour
{
    public Transform[] Doors;
    /// <summary>
    /// Closed positions, one per door, read from the doors in Start. OpenPos is indexed the same
    /// way, so it needs at least as many entries as Doors.
    /// </summary>
    private Vector3[] StartPos;
    public Vector3[] OpenPos;
    [Space(10)]
    public float OpenAndCloseSpeed = 10f;
    private float CalSpeed;

    [Space(10)]
    [Header("Audio")]
    public AudioClip OpenDoorSound;
    public AudioClip CloseDoorSound;

    [System.NonSerialized] public bool DoorState;
    private AudioSource Audio;
    private bool PlayA;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        
        StartPos = new Vector3[Doors.Length];

        for(int x = 0; x < Doors.Length; x++)
        {
            StartPos[x] = Doors[x].localPosition;
        }
    }

    private void Update()
    {
        // The step is scaled by frame time. With speed 10 and a 0.02 s frame, the step is 10 ×
        // 0.02 × 75 = 15 units.
        CalSpeed = OpenAndCloseSpeed * Time.deltaTime * 75f;

        for (int x = 0; x < Doors.Length; x++)
        {
            if (DoorState)
            {
                Doors[x].localPosition = Vector3.MoveTowards(Doors[x].localPosition, OpenPos[x], CalSpeed);

                // PlayA records which clip last played, so a sound fires on the first door of the
                // first frame after a change rather than per door or per frame. With no doors the
                // loop never runs and no sound plays.
                if (!PlayA)
                {
                    if (OpenDoorSound)
                    {
                        Audio.PlayOneShot(OpenDoorSound);
                    }

                    PlayA = true;
                }
            }
            else
            {
                Doors[x].localPosition = Vector3.MoveTowards(Doors[x].localPosition, StartPos[x], CalSpeed);

                if (PlayA)
                {
                    if (CloseDoorSound)
                    {
                        Audio.PlayOneShot(CloseDoorSound);
                    }

                    PlayA = false;
                }
            }
        }
    }

    public void OpenDoor()
    {
        DoorState = true;
    }

    public void CloseDoor()
    {
        DoorState = false;
    }
}
