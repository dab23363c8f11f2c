/*
 * Moves a raven in a straight line toward one perch from the array given by SetPoints. When the
 * player comes within DetectPlayerDistance while the raven is perched, it is sent to another
 * random perch. Update indexes StayPoints, which only SetPoints assigns, so SetPoints must have
 * been called first. A sound plays once when the raven takes off, and landing rearms it. The Idle
 * and Flight animator bools follow the perched state.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AIRaven : MonoBehaviour
{
    public float[] Speeds = { 3f };
    public float Height = 5f;
    public float DetectPlayerDistance = 5f;
    public float StayDistance = 2f;

    private float TargetHeight;
    private float DistToPlayer;
    private float DistToTargetPoint;

    [Space(10)]
    public Animator Anim;

    private bool Idle, Flight;

    private Transform[] StayPoints;
    public float Speed { get; set; }

    private Transform target { get; set; }

    public int indexPoint { get; set; }

    private Vector3 difference;

    [Space(10)]

    public AudioClip[] RavenSounds;
    public int IndexSound;
    public bool PlayRandomIndex = true;

    private bool setSound, Stay;
    private AudioSource Audio;

    private void Start()
    {
        TargetHeight = transform.position.y + Height;
        // Speed is drawn once for each raven, so ravens built from the same prefab can fly at
        // different speeds.
        Speed = Speeds[Random.Range(0, Speeds.Length)];

        Audio = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (target)
        {
            DistToPlayer = Vector3.Distance(transform.position, target.position);
        }

        if (StayPoints[indexPoint])
        {
            DistToTargetPoint = Vector3.Distance(transform.position, StayPoints[indexPoint].position);
        }


        // Being within StayDistance counts as perched. Once away, PlaySound is called every frame,
        // but setSound limits it to one play per flight.
        if (DistToTargetPoint <= StayDistance)
        {
            Stay = true;
            setSound = false;
        }
        else
        {
            Stay = false;
            PlaySound();
        }

        if (DistToPlayer <= DetectPlayerDistance && Stay)
        {
            // The draw may return the current index, in which case the raven stays on its perch.
            indexPoint = Random.Range(0, StayPoints.Length);
        }

        MoveToPoint();
        // SetAnimator sends the flags from the previous frame before SetAnimations stores the new
        // ones, so the animator trails the state by one frame.
        SetAnimator();

        SetAnimations(Stay, !Stay);
    }

    private void PlaySound()
    {
        if (!setSound)
        {
            if (PlayRandomIndex)
            {
                int RandomIndex = Random.Range(0, RavenSounds.Length);
                if (RavenSounds[RandomIndex])
                {
                    Audio.PlayOneShot(RavenSounds[RandomIndex]);
                }
            }
            else
            {
                if (RavenSounds[IndexSound])
                {
                    Audio.PlayOneShot(RavenSounds[IndexSound]);
                }
            }

            setSound = true;
        }
    }

    private void MoveToPoint()
    {
        transform.position = Vector3.MoveTowards(transform.position, StayPoints[indexPoint].position, Speed * Time.deltaTime);

        difference = StayPoints[indexPoint].position - transform.position;
        // The zero check avoids calling LookRotation on a zero vector once the raven sits exactly
        // on its point.
        if (difference != Vector3.zero)
        {
            // The turn step is Speed times 3 degrees per frame, not scaled by deltaTime, so Speed
            // 3 turns up to 9 degrees each frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(difference), Speed * 3f);
        }
    }

    public void SetPoints(Transform[] points, Transform tar)
    {
        StayPoints = points;
        target = tar;

        indexPoint = Random.Range(0, StayPoints.Length);
    }

    private void SetAnimator()
    {
        Anim.SetBool("Idle", Idle);
        Anim.SetBool("Flight", Flight);
    }

    private void SetAnimations(bool idle, bool flight)
    {
        Idle = idle;
        Flight = flight;
    }
}
