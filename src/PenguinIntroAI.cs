/*
 * Drives a penguin for an intro. Update copies the bool fields into the Animator, sets drag and
 * eases Root toward facing Target. The public action methods set those flags through SetAnims, and
 * the walk methods also push the body forward, turn its yaw to Root and play timed step sounds.
 * InsertTheSoul sets SetS, which makes Update run a coroutine that hides SoulHandler after
 * TimeToSetSoul. Target must be assigned before the first Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
public class PenguinIntroAI : MonoBehaviour
{
    [Space(5)]
    public GameObject SoulHandler;

    [Space(10)]
    [Header("Animations")]
    public Animator Anim;
    [Space(5)]
    public bool Idle;
    public bool Walk;
    public bool Swicht;
    public bool InsertSoul;
    /// <summary>
    /// Feeds the Animator's "Soul" bool. It is set only through SetAnims and is true for walking
    /// with soul and for inserting.
    /// </summary>
    private bool SoulC;

    [Space(10)]
    [Header("Audio")]
    public AudioClip[] StepsSound;
    private int StepIndex;
    private float NextStep;
    private float StepRate;

    private Rigidbody Rigid;
    /// <summary>
    /// Eased rotation toward Target, recomputed each Update; the walk methods take only its yaw.
    /// </summary>
    private Quaternion Root;

    [System.NonSerialized] public Transform Target;
    private bool SetS;

    private AudioSource Audio;

    public float WalkSpeed = 2f;
    public float RotationSpeed = 10f;
    public float AIDrag = 10f;
    public float TimeToSetSoul = 0.4f;
    public float StepsRateCoefficient = .1f;

    private void Start()
    {
        Rigid = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Slerp uses RotationSpeed × deltaTime as its fraction, so 10 × 0.02 = 0.2 closes a fifth of
    /// the remaining turn each frame.
    /// </summary>
    private void Update()
    {
        // Animations
        Anim.SetBool("Idle", Idle);
        Anim.SetBool("Walk", Walk);
        Anim.SetBool("Swicht", Swicht);
        Anim.SetBool("InsertSoul", InsertSoul);
        Anim.SetBool("Soul", SoulC);

        // Physics
        Rigid.drag = AIDrag;

        // Root
        Root = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotationSpeed * Time.deltaTime);

        // Soul Handler
        if (SetS)
        {
            // While SetS is true, the coroutine is started by name each frame. The coroutine
            // clears SetS after TimeToSetSoul, and Update then stops it.
            StartCoroutine("WaitToSetSoul");
        }
        else
        {
            StopCoroutine("WaitToSetSoul");
        }
    }

    // WALK
    public void WalkPenguin()
    {
        // With WalkSpeed 2 and a 0.02 s frame, the push is 2 × 0.02 × 75 = 3 along the current
        // forward. AIDrag, applied in Update, slows the body between pushes.
        Rigid.AddForce(transform.forward * WalkSpeed * Time.deltaTime * 75f);
        // Only yaw follows Root; pitch and roll keep their current values.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Root.eulerAngles.y, transform.eulerAngles.z);

        // This gives the seconds between steps: WalkSpeed 2 × 0.1 gives a step sound at most every
        // 0.2 s.
        StepRate = WalkSpeed * StepsRateCoefficient;

        // With no clips assigned, nothing plays and NextStep is not advanced.
        if (StepsSound.Length > 0 && Time.time > NextStep)
        {
            NextStep = Time.time + StepRate;

            StepIndex = Random.Range(0, StepsSound.Length);

            Audio.PlayOneShot(StepsSound[StepIndex]);
        }

        // The Soul flag set to true is the only difference from WalkPenguinNormal.
        SetAnims(false, true, false, false, true);
    }

    // WALK WITHOUT SOUL
    public void WalkPenguinNormal()
    {
        Rigid.AddForce(transform.forward * WalkSpeed * Time.deltaTime * 75f);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Root.eulerAngles.y, transform.eulerAngles.z);

        StepRate = WalkSpeed * StepsRateCoefficient;

        if (StepsSound.Length > 0 && Time.time > NextStep)
        {
            NextStep = Time.time + StepRate;

            StepIndex = Random.Range(0, StepsSound.Length);

            Audio.PlayOneShot(StepsSound[StepIndex]);
        }

        SetAnims(false, true, false, false, false);
    }

    // STAY AND WAITS
    public void IdlePenguin()
    {
        SetAnims(true, false, false, false, false);
    }

    // ACTIVE SWICHT
    public void ActionSwicht()
    {
        SetAnims(false, false, true, false, false);
    }

    // INSERT SOUL
    public void InsertTheSoul()
    {
        SetAnims(false, false, false, true, true);
        SetS = true;
    }

    /// <summary>
    /// The arguments map in order to Idle, Walk, Swicht, InsertSoul and SoulC, and reach the
    /// Animator on the next Update.
    /// </summary>
    private void SetAnims(bool IdleC, bool WalkC, bool SwichtC, bool InsertSoulC, bool Soul)
    {
        Idle = IdleC;
        Walk = WalkC;
        Swicht = SwichtC;
        InsertSoul = InsertSoulC;
        SoulC = Soul;
    }

    // HIDE SOUL
    private IEnumerator WaitToSetSoul()
    {
        // SoulHandler must be assigned, or this step fails once the delay ends.
        yield return new WaitForSeconds(TimeToSetSoul);

        SoulHandler.SetActive(false);
        SetS = false;
    }
}
