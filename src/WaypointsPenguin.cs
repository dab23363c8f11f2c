/*
 * Scripts a character through a staged sequence. It follows Points in order, walks to InsertPos
 * and inserts the item into SoulBoxObject, then idles at the last point until SetSwicht picks a
 * switch. Next it walks to that switch position and runs WaitToSetSwicht, and finally walks to
 * AsensorWaitPoint and idles. Each stage is gated by one-way boolean flags set in that order, and
 * every arrival test uses MinDistToNextPoint. The coroutine ends the sequence by handing control
 * to the player.
 */
using UnityEngine;
using System.Collections;

public class WaypointsPenguin : MonoBehaviour {

    [Header("Transforms")]
    public Transform[] Points;
    public int IndexPoint;
    public Transform InsertPos;
    public Transform AsensorWaitPoint;
    [Space(5)]
    public Transform[] SwichtPos;
    public bool[] SwichtC;
    public SoulSwicht[] Swichts;
    private int SIndex;

    [Space(5)]
    public CharacterCapsule[] Capsules;

    private bool InLastPos,SetS,Insert;

    [Space(5)]
    public PenguinIntroAI PenguinObject;

    private float DistToPenguin,DistToSwichtPos, DistToInsertPos, DistToAsensorPoint;

    [Space(10)]
    [Header("Objects")]
    public SoulBox SoulBoxObject;

    [Space(10)]
    [Header("UI")]
    [Space(5)]
    public GameObject PanelJoystick;

    [System.NonSerialized]
    public bool PlayerControl;

    private bool SetSwichtC, SetSC, EndSwicht, SwichtStarted;

    [Space(10)]
    [Header("Settings")]
    public float TimeToStartSetSwicht = 0.5F;
    public float TimeToSendSoul = 0.5F;
    [Space(10)]
    public float MinDistToNextPoint = 0.4f;
    public float GizmosRatio = 0.3f;
    public Color GizmosColor = Color.white;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

        // These distances are computed every frame in every stage, so SwichtPos, InsertPos,
        // AsensorWaitPoint and PenguinObject must be assigned from the start.
        DistToSwichtPos = Vector3.Distance(SwichtPos[SIndex].position, PenguinObject.transform.position);
        DistToInsertPos = Vector3.Distance(InsertPos.position, PenguinObject.transform.position);
        DistToAsensorPoint = Vector3.Distance(AsensorWaitPoint.position, PenguinObject.transform.position);

        if (!InLastPos)
        {
            DistToPenguin = Vector3.Distance(Points[IndexPoint].position, PenguinObject.transform.position);
            PenguinObject.Target = Points[IndexPoint];
            PenguinObject.WalkPenguin();
            if (DistToPenguin <= MinDistToNextPoint)
            {
                IndexPoint++;
            }
            // This is checked in the same frame as the increment. Reaching the last point, say
            // index 2 of 3, raises IndexPoint to 3 and sets InLastPos together, so the branch
            // above is not entered again with index 3.
            if(Vector3.Distance(Points[Points.Length - 1].position, PenguinObject.transform.position) <= MinDistToNextPoint)
            {
                InLastPos = true;
            }
        }
        else
        {
            // Insertion runs once: both calls fire in the frame the character comes within range,
            // and Insert stops them repeating.
            if(!Insert)
            {
                if(DistToInsertPos > MinDistToNextPoint)
                {
                    PenguinObject.Target = InsertPos;
                    PenguinObject.WalkPenguin();
                }
                else
                {
                    SoulBoxObject.InsertSoulHandler();
                    PenguinObject.InsertTheSoul();
                    Insert = true;
                }
            }
            else if (!SetS)
            {
                // Idles facing the last waypoint while waiting for SetSwicht.
                if (!EndSwicht)
                {
                    PenguinObject.Target = Points[Points.Length - 1];
                    PenguinObject.IdlePenguin();
                }
            }
            else
            {
                if (!EndSwicht)
                {
                    if (DistToSwichtPos > MinDistToNextPoint)
                    {
                        PenguinObject.Target = SwichtPos[SIndex];
                        PenguinObject.WalkPenguin();
                    }
                    else
                    {
                        // SetSC latches, so SetSwichtC is raised only once, even after the
                        // coroutine clears it.
                        if(!SetSC)
                        {
                            SetSwichtC = true;
                            SetSC = true;
                        }
                    }
                }
            }
            // Evaluated after the branches above in the same frame, so once EndSwicht is set, this
            // walk to AsensorWaitPoint is the only movement.
            if(EndSwicht)
            {
                if(DistToAsensorPoint > MinDistToNextPoint)
                {
                    PenguinObject.Target = AsensorWaitPoint;
                    PenguinObject.WalkPenguinNormal();
                }
                else
                {
                    PenguinObject.IdlePenguin();
                }
            }
        }

        // WaitToSetSwicht is started only once while SetSwichtC is true; it sets SetSwichtC
        // back to false when it ends.
        if (SetSwichtC)
        {
            if (!SwichtStarted)
            {
                SwichtStarted = true;
                StartCoroutine("WaitToSetSwicht");
            }
        }
        else
        {
            // Runs every frame while SetSwichtC is false. The coroutine clears that flag only in
            // its last steps, which do not yield, so this does not cut it short.
            StopCoroutine("WaitToSetSwicht");
        }

	}

    /// <summary>
    /// SwichtIndex must be valid for SwichtC, SwichtPos, Capsules and Swichts. A call made before
    /// insertion only takes effect afterwards, since the insertion branch is checked first.
    /// </summary>
    public void SetSwicht(int SwichtIndex)
    {
        SwichtC[SwichtIndex] = true;
        SIndex = SwichtIndex;
        SetS = true;
    }

    /// <summary>
    /// Order matters: the switch action, capsule and switch start first, and the item is sent only
    /// TimeToSendSoul seconds later; EndSwicht is set last, and control then passes to the player
    /// of the opened capsule, with its joystick panel.
    /// </summary>
    IEnumerator WaitToSetSwicht()
    {
        yield return new WaitForSeconds(TimeToStartSetSwicht);
        PenguinObject.ActionSwicht();
        Capsules[SIndex].OpenCapsule();
        Swichts[SIndex].ActiveSwicht();
        yield return new WaitForSeconds(TimeToSendSoul);
        SoulBoxObject.ActiveSwicht(SIndex);
        EndSwicht = true;
        SetSwichtC = false;
        PlayerControl = true;
        Capsules[SIndex].Player.Active = true;
        PanelJoystick.SetActive(true);
    }

    /// <summary>
    /// Editor aid: draws the wait point and each waypoint as spheres of radius GizmosRatio, with
    /// lines joining consecutive waypoints in path order.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = GizmosColor;

        if (AsensorWaitPoint)
        {
            Gizmos.DrawSphere(AsensorWaitPoint.position, GizmosRatio);
        }

        if(Points != null)
        {
            for(int i = 0; i < Points.Length; i++)
            {
                Gizmos.DrawSphere(Points[i].position, GizmosRatio);
                if (Points.Length > 1)
                {
                    if (i < Points.Length - 1)
                    {
                        Gizmos.DrawLine(Points[i].position, Points[(i + 1)].position);
                    }
                }
            }
        }
    }
}
