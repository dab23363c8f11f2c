/*
 * Drives a NavMesh-steered drone that chases the object tagged TargetTag until it is within a
 * shooting distance that is re-rolled from time to time. Inside that distance it stops, turns on
 * the yaw axis toward the target and fires from each shoot point at FireRate. Update also picks a
 * new random agent speed every ChangeSpeedRate seconds and loops the flight sound back to back by
 * its clip length. It also offsets FtEffect along one chosen axis from its starting local position
 * using FlightCurve, and ShootEffect applies ShootCurve on frames spent shooting. Each timer
 * compares Time.time with a stored next-time field, so it fires on the first frame after its
 * interval.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource), typeof(NavMeshAgent))]
public class AIDrone : MonoBehaviour
{
    /// <summary>
    /// The candidate agent speeds, from which Update draws one every ChangeSpeedRate seconds. A
    /// single entry gives a constant speed. The array needs at least one entry, because the random
    /// index into it has no guard.
    /// </summary>
    public float[] forwardSpeed = { 4 };
    private float NextSpeed;
    public float ChangeSpeedRate = 2f;
    public float RotSpeed = 5f;
    public string TargetTag = "Player";

    /// <summary>
    /// StartPosition is FtEffect's local position captured in Start. The curve offsets are added to
    /// it rather than accumulated, so the effect moves about a fixed rest point.
    /// </summary>
    private Vector3 StartPosition, lastPos;

    private float DistanceToTarget;

    [Space(10)]
    public ShootRange ShootDistance;
    private float NextDistance;
    public float SetDistanceRate = 3f;
    private float NextFire;
    public float FireRate = 0.2f;
    public ShootPitchRange SoundPitch;
    public Transform[] ShootPoint;
    public GameObject Flash;
    public DroneBullet bullet;

    public Transform target { get { return Target; } }

    public AnimationCurve FlightCurve;
    public Transform FtEffect;
    public AnimationCurve ShootCurve;
    public Renderer[] FlightEffects;

    public enum Axis
    {
        x,
        y,
        z
    }

    [Space(10)]
    public Axis EffectAxis = Axis.y;
    public Axis EffectAxisShoot = Axis.z;

    [Space(5)]
    public AudioClip FlightSound;
    public AudioClip ShootShound;
    private float NextFRate;


    private AudioSource Audio;
    private NavMeshAgent Agent;

    private Transform Target;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<NavMeshAgent>();

        StartPosition = FtEffect.localPosition;

        // The lookup runs once, so Target stays on the first tagged object found at Start.
        Target = GameObject.FindWithTag(TargetTag).transform;
    }

    private void Update()
    {
        if (Time.time > NextSpeed)
        {
            NextSpeed = Time.time + ChangeSpeedRate;
            // The int form of Random.Range excludes the upper bound, so with three speeds the
            // index is 0, 1 or 2.
            int RandomIndex = Random.Range(0, forwardSpeed.Length);
            Agent.speed = forwardSpeed[RandomIndex];
        }

        if (FlightSound)
        {
            if (Time.time > NextFRate)
            {
                // The next play is scheduled one clip length ahead. For example, a 1.5 s clip
                // started at t=10 plays again on the first frame after t=11.5.
                NextFRate = Time.time + FlightSound.length;
                Audio.PlayOneShot(FlightSound);
            }
        }


        // Only the chosen axis is rewritten, and the other two keep their current values. The
        // curve is evaluated at absolute Time.time, so its wrap mode decides whether the bobbing
        // repeats.
        if (EffectAxis == Axis.x)
        {
            FtEffect.localPosition = new Vector3(StartPosition.x + FlightCurve.Evaluate(Time.time),
              FtEffect.localPosition.y, FtEffect.localPosition.z);
        }
        else
        if (EffectAxis == Axis.y)
        {
            FtEffect.localPosition = new Vector3(FtEffect.localPosition.x,
              StartPosition.y + FlightCurve.Evaluate(Time.time), FtEffect.localPosition.z);
        }
        else
        if (EffectAxis == Axis.z)
        {
            FtEffect.localPosition = new Vector3(FtEffect.localPosition.x, FtEffect.localPosition.y,
                StartPosition.z + FlightCurve.Evaluate(Time.time));
        }

        if (Target)
        {
            DistanceToTarget = Vector3.Distance(transform.position, Target.position);

            // The shooting distance is re-rolled every SetDistanceRate seconds, so between rolls
            // the drone may move in closer or hold further back.
            if (Time.time > NextDistance)
            {
                NextDistance = Time.time + SetDistanceRate;

                ShootDistance.SetDistance();
            }

            // Outside the rolled distance the agent paths to the target. Inside it, the
            // destination becomes the drone's own position, which holds it still so it can aim.
            if (DistanceToTarget > ShootDistance.distance)
            {
                Agent.SetDestination(Target.position);
                lastPos = transform.position;
            }
            else
            {
                Agent.SetDestination(transform.position);

                // RotSpeed is scaled by 75 degrees per second per unit, so RotSpeed 5 allows up to
                // 375 degrees per second. Only the yaw of the result is applied, and pitch and
                // roll keep their values.
                rot = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotSpeed * Time.deltaTime * 75f);

                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rot.eulerAngles.y, transform.localEulerAngles.z);
                // This sets the EffectAxisShoot component of FtEffect from ShootCurve after the
                // flight step has set its EffectAxis component in the same frame. When both name
                // the same axis, the shoot curve wins.
                ShootEffect();

                if (Time.time > NextFire)
                {
                    NextFire = Time.time + FireRate;
                    Shoot();
                }
            }
        }
    }

    /// <summary>
    /// A scratch rotation for the turn step; only its y Euler angle is used.
    /// </summary>
    Quaternion rot;

    private void ShootEffect()
    {
        if (EffectAxisShoot == Axis.x)
        {
            FtEffect.localPosition = new Vector3(StartPosition.x + ShootCurve.Evaluate(Time.time),
              FtEffect.localPosition.y, FtEffect.localPosition.z);
        }
        else
        if (EffectAxisShoot == Axis.y)
        {
            FtEffect.localPosition = new Vector3(FtEffect.localPosition.x,
              StartPosition.y + ShootCurve.Evaluate(Time.time), FtEffect.localPosition.z);
        }
        else
        if (EffectAxisShoot == Axis.z)
        {
            FtEffect.localPosition = new Vector3(FtEffect.localPosition.x, FtEffect.localPosition.y,
                StartPosition.z + ShootCurve.Evaluate(Time.time));
        }
    }

    private void Shoot()
    {
        if (ShootShound)
        {
            // The pitch stays on this AudioSource after the shot, and the same source also plays
            // FlightSound.
            Audio.pitch = SoundPitch.GetPitch();
            Audio.PlayOneShot(ShootShound);
        }

        for (int i = 0; i < ShootPoint.Length; i++)
        {
            // The flash is parented to the drone so it follows it, while the bullet has no parent
            // and travels in world space.
            Instantiate(Flash, ShootPoint[i].position, ShootPoint[i].rotation, transform);

            DroneBullet droneBullet = Instantiate(bullet, ShootPoint[i].position, ShootPoint[i].rotation);

            // A world point far out in front of the muzzle.
            droneBullet.targetPos = ShootPoint[i].position + ShootPoint[i].forward * 1000f;
        }
    }

    [System.Serializable]
    public class ShootRange
    {
        public float Min = 5f;
        public float Max = 12f;
        private float CurrentDistance;

        public float distance
        {
            get
            {
                return CurrentDistance;
            }
        }

        /// <summary>
        /// The float form of Random.Range includes both ends, so the defaults give a distance from
        /// 5 to 12.
        /// </summary>
        public void SetDistance()
        {
            CurrentDistance = Random.Range(Min, Max);
        }
    }

    [System.Serializable]
    public class ShootPitchRange
    {
        public float Min = 0.9f;
        public float Max = 1.2f;

        public float GetPitch()
        {
            return Random.Range(Min, Max);
        }
    }
}
