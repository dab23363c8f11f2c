/*
 * Opens and closes a door made of several moving parts, each sliding (DTranslation) or turning
 * (DRotation) its own Pivot toward an open or closed pose. FixedUpdate moves every part a step
 * toward its target, then checks the trigger mode and the inspector test flags. Open and Close set
 * each part's target after that part's own delay, through coroutines, and play a sound once per
 * change of direction. A door can be driven by tagged colliders entering and leaving its trigger,
 * by a timed distance scan, or by other code calling Open, Close or SetSpecific.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LegacyDoor : MonoBehaviour
{
    
    /// <summary>
    /// Base for one moving part. Open holds the target state that ExecuteAction moves toward; the
    /// isOpen and open properties expose the two flags read-only.
    /// </summary>
    [System.Serializable]
    public abstract class DoorMotion
    {
        protected bool IsOpen;
        protected bool Open;

        public bool isOpen
        {
            get { return IsOpen; }
        }

        public bool open
        {
            get { return Open; }
        }

        public abstract void SetOpen(bool State);
    }

    [System.Serializable]
    public class DTranslation : DoorMotion
    {
        [SerializeField] Transform Pivot = default(Transform);

        [Space(5)]
        [SerializeField] float Delay = 0;

        [Space(5)]
        [SerializeField] Vector3 OpenPos = default(Vector3);
        [SerializeField] Vector3 ClosePos = default(Vector3);
        [SerializeField] float MoveSpeed = 5;

        public float delay {
            get { return Delay; }
        }

        public override void SetOpen(bool state)
        {
            Open = state;
        }

        /// <summary>
        /// Called once per FixedUpdate. It moves the pivot's local position at most MoveSpeed units
        /// per physics step toward OpenPos or ClosePos. With MoveSpeed 5 and 12 units to go, the
        /// pivot reaches the target on the third step.
        /// </summary>
        public void ExecuteAction()
        {
            if (Open)
            {
                Pivot.localPosition = Vector3.MoveTowards(Pivot.localPosition, OpenPos, MoveSpeed);
            }
            else
            {
                Pivot.localPosition = Vector3.MoveTowards(Pivot.localPosition, ClosePos, MoveSpeed);
            }
        }
    }
    
    [System.Serializable]
    public class DRotation : DoorMotion
    {
        [SerializeField] Transform Pivot = default(Transform);

        [Space(5)]
        [SerializeField] float Delay = 0;

        [Space(10)]
        [SerializeField] Vector3 OpenRot = default(Vector3);
        [SerializeField] Vector3 CloseRot = default(Vector3);
        [SerializeField] float RotateSpeed = 10;

        public float delay
        {
            get { return Delay; }
        }

        public override void SetOpen(bool state)
        {
            Open = state;
        }

        /// <summary>
        /// The Euler angles are turned into a quaternion, and the pivot's local rotation turns at
        /// most RotateSpeed degrees per physics step toward that target.
        /// </summary>
        public void ExecuteAction()
        {
            if (Open)
            {
                Pivot.localRotation = Quaternion.RotateTowards(Pivot.localRotation, Quaternion.Euler(OpenRot), RotateSpeed);
            }
            else
            {
                Pivot.localRotation = Quaternion.RotateTowards(Pivot.localRotation, Quaternion.Euler(CloseRot), RotateSpeed);
            }
        }
    }

    [Header("Translation")]
    [SerializeField] DTranslation[] Translation = default(DTranslation[]);

    [Space(10)]
    [Header("Rotation")]
    [SerializeField] DRotation[] Rotation = default(DRotation[]);


    [Space(10)]
    [Header("Test")]
    [SerializeField] bool OpenDoor = false;
    [SerializeField] bool CloseDoor = false;

    
    public enum TriggerMode { Collider, Distance, Message }
    [Space(10)]
    [Header("Trigger")]
    public TriggerMode ActionMode = TriggerMode.Collider;

    [Space(5)]
    [SerializeField] Transform ReferencePivot = default(Transform);

    [SerializeField] float DetectionDistance = 10;
    [SerializeField] string[] DetectionTags = new string[] { "Player" };

    [Space(5)]
    [SerializeField] bool AutoClose = true;
    

    [Space(10)]
    [SerializeField] AudioClip OpenSound = default(AudioClip);
    [SerializeField] AudioClip CloseSound = default(AudioClip);
    bool PlayOpenSound = false, PlayCloseSound = false;
        
    /// <summary>
    /// Time after which the next OverlapSphere scan may run; scans are GetRate seconds apart.
    /// </summary>
    float nextRate = 0;
    /// <summary>
    /// Time after which the next distance check on a remembered object may run. It is one shared
    /// timer for all objects.
    /// </summary>
    float NextDetection = 0;
    
    AudioSource Audio;
    Collider Coll;
    
    /// <summary>
    /// Tagged objects found by a scan. Objects that have been destroyed are removed each step
    /// before the distance checks.
    /// </summary>
    List<GameObject> Objects = new List<GameObject>();
    
    float GetRate = 1;

    void Start()
    {
        Audio = GetComponent<AudioSource>();
        Coll = GetComponent<Collider>();
    }
    
    void FixedUpdate()
    {
        if (Coll != null)
        {
            // The collider is forced to be a trigger every physics step, so OnTriggerEnter and
            // OnTriggerExit fire instead of the collider blocking movement.
            Coll.isTrigger = true;
        }

        OpenCloseDoors();
        DoorTrigger();

        if (OpenDoor)
        {
            Open();
            OpenDoor = false;
        }

        if (CloseDoor)
        {
            Close();
            CloseDoor = false;
        }
    }

    /// <summary>
    /// Distance mode only. Every GetRate seconds it opens the door when a tagged collider is within
    /// DetectionDistance of ReferencePivot, and it remembers that object. At most once a second,
    /// the first remembered object reached once the timer has lapsed decides whether to Open (still
    /// within range) or Close (moved out).
    /// </summary>
    void DoorTrigger()
    {
        if (ActionMode == TriggerMode.Distance)
        {
            if (Time.time > nextRate)
            {
                nextRate = Time.time + GetRate;

                Collider[] get = Physics.OverlapSphere(ReferencePivot.position, DetectionDistance);

                foreach (var item in get)
                {
                    if (System.Array.IndexOf(DetectionTags, item.tag) != -1)
                    {
                        Open();
                        
                        if (!Objects.Contains(item.gameObject))
                        {
                            Objects.Add(item.gameObject);
                        }
                    }
                }
            }

            Objects.RemoveAll(o => o == null);

            for (int i = 0; i < Objects.ToArray().Length; ++i)
            {
                if (Time.time > NextDetection)
                {
                    NextDetection = Time.time + 1;
                    if (Vector3.Distance(Objects[i].transform.position, ReferencePivot.position) <= DetectionDistance)
                    {
                        Open();
                    }
                    else
                    {
                        Close();
                    }
                }
            }
        }
        
    }

    void OpenCloseDoors()
    {
        foreach (var item in Translation)
        {
            item.ExecuteAction();
        }

        foreach (var item in Rotation)
        {
            item.ExecuteAction();
        }
    }


    /// <summary>
    /// Starts one coroutine per part, so each part switches after its own delay. Calling Open again
    /// before the delays end starts more coroutines, all setting the same state. The open sound
    /// plays only if no open has happened since the last Close; clearing PlayCloseSound lets the
    /// next Close sound again.
    /// </summary>
    public void Open()
    {
        for (int i = 0; i < Translation.Length; ++i)
        {
            StartCoroutine(YieldToExecute(i, true));
        }

        for (int i = 0; i < Rotation.Length; ++i)
        {
            StartCoroutine(YieldToExecuteR(i, true));
        }

        PlayCloseSound = false;

        if (!PlayOpenSound)
        {
            if (OpenSound)
            {
                Audio.PlayOneShot(OpenSound);
            }
            
            PlayOpenSound = true;
        }
    }

    System.Collections.IEnumerator YieldToExecute(int index, bool state)
    {
        yield return new WaitForSeconds(Translation[index].delay);
        Translation[index].SetOpen(state);
    }

    System.Collections.IEnumerator YieldToExecuteR(int index, bool state)
    {
        yield return new WaitForSeconds(Rotation[index].delay);
        Rotation[index].SetOpen(state);
    }

    /// <summary>
    /// Mirrors Open, with the flags swapped, so open and close sounds alternate and never repeat in
    /// a row.
    /// </summary>
    public void Close()
    {
        for (int i = 0; i < Translation.Length; ++i)
        {
            StartCoroutine(YieldToExecute(i, false));
        }

        for (int i = 0; i < Rotation.Length; ++i)
        {
            StartCoroutine(YieldToExecuteR(i, false));
        }

        PlayOpenSound = false;

        if (!PlayCloseSound)
        {
            if (CloseSound)
            {
                Audio.PlayOneShot(CloseSound);
            }
            
            PlayCloseSound = true;
        }
    }

    /// <summary>
    /// Sets the chosen parts right away: no delay and no sound. Each value must be a valid index
    /// into Translation or Rotation.
    /// </summary>
    public void SetSpecific(int[] IndexsT, int[] IndexsR, bool state)
    {
        for (int i = 0; i < IndexsT.Length; ++i)
        {
            Translation[IndexsT[i]].SetOpen(state);
        }

        for (int i = 0; i < IndexsR.Length; ++i)
        {
            Rotation[IndexsR[i]].SetOpen(state);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (ActionMode == TriggerMode.Collider)
        {
            print("Is in  trigger mode");
            if (System.Array.IndexOf(DetectionTags, other.tag) != -1)
            {
                Open();
            }
        }
    }


    /// <summary>
    /// Any tagged collider leaving the trigger closes the door, whatever other tagged colliders are
    /// still inside.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (ActionMode == TriggerMode.Collider)
        {
            if (System.Array.IndexOf(DetectionTags, other.tag) != -1)
            {
                Close();
            }
        }
    }
}
