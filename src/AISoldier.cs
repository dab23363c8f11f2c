/*
 * A NavMesh soldier that either stays idle or walks to its Target. When that target is a detected
 * enemy within MaxEnemyDist, it turns toward it, shoots once it is roughly facing it, and now and
 * then sidesteps. Each Update scans for tagged colliders, picks Static or Dynamic from the
 * distance and the kind of target, and then runs that state's actions. Health at or below zero
 * switches the state to Die at the end of the frame, so the death actions run on the following
 * Update. Targets come from the sphere scan with a line-of-sight check, or from SendTarget.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AISoldierAnimations))]
[RequireComponent(typeof(AISoldierWeapons))]
[RequireComponent(typeof(CapsuleCollider))]
public class AISoldier : MonoBehaviour {

    [HideInInspector]
    public AISoldierStates AISoldierState;
	public enum AISoldierStates { Static, Dynamic, Die }

	NavMeshAgent Agent;

	AISoldierAnimations Anim;
	AISoldierWeapons AIWeapon;

	[System.NonSerialized]
	public Transform Target;
	/// <summary>
	/// When this is false the soldier only walks to Target and idles once within DistToTakePoint;
	/// when true it fights at close range.
	/// </summary>
	bool TargetIsEnemy;

	Collider[] Colliders;
	Transform PotentialTarget;

	int CalPB;
	float NextPB, NextDirection;

	Collider MainCollider;

	Quaternion Root;

	[System.NonSerialized]
	public int TotalHealth;

	float ShootAngle;
	[Space(10)]
	public Collider[] AIColliders;

	[Space(10)]
	[Header("AI General Settings")]
    public float MoveSpeed = 4;
    public float RotationSpeed = 15f;
    public float DistToTakePoint = 6;
    public float RadiusDetecttionEnemies = 10;
	[Range(10, 90)]
    public float ShootAngleRange = 15;
    public float MaxEnemyDist = 20;
    [Range(1, 100)]
    public float MoveToOtherDirectionsPB = 40;
    public float ChangeDirectionRate = 2;
	public string[] DetectedTags = new string[1] {"Player"};

	public bool StartStatic = true;

	/// <summary>
	/// Refreshed only while a Target exists, so it keeps its last value when Target is null.
	/// </summary>
	float DistToPoint;

	[Space(10)]
	public int Health = 100;
    void Start()
    {
		Agent = GetComponent<NavMeshAgent>();

		Anim = GetComponent<AISoldierAnimations>();
		AIWeapon = GetComponent<AISoldierWeapons>();

		MainCollider = GetComponent<Collider>();

		if (StartStatic) 
		{
			AISoldierState = AISoldierStates.Static;
		}

		TotalHealth = Health;
    }

	void Update()
	{	
		gameObject.SendMessage("SendInfo", new Health(Health, TotalHealth), SendMessageOptions.DontRequireReceiver);

		if (AISoldierState != AISoldierStates.Die)
		{
			DetectEnemies();
			Agent.speed = MoveSpeed;
			Agent.angularSpeed = RotationSpeed;

			if (Target)
			{
				DistToPoint = Vector3.Distance(transform.position, Target.position);
			}

			// Example with DistToTakePoint 6: at 4 units from a non-enemy point the soldier goes
			// Static; at 4 units from an enemy it stays Dynamic; at 10 units it is Dynamic with
			// any target and Static with none.
			if (DistToPoint <= DistToTakePoint)
			{
				if (!TargetIsEnemy || !Target)
				{
					AISoldierState = AISoldierStates.Static;
				}
				else
				{
					AISoldierState = AISoldierStates.Dynamic;
				}
			}
			else
			{
                if (Target)
                {
                    AISoldierState = AISoldierStates.Dynamic;
                }
                else
                {
                    AISoldierState = AISoldierStates.Static;
                }
			}

			if (AISoldierState == AISoldierStates.Static)
			{
				Anim.PlayIdleAnimation();
				Agent.SetDestination(transform.position);
			}

			if (AISoldierState == AISoldierStates.Dynamic)
			{
				if (TargetIsEnemy)
				{
					// Beyond MaxEnemyDist the soldier walks closer; inside it, it stops walking
					// and fights.
					if (DistToPoint >= MaxEnemyDist)
					{
						Anim.PlayWalkAnimation();
						Agent.SetDestination(Target.position);
					}
					else
					{
						AIActionsToEnemy();
					}
				}
				else
				{
					Anim.PlayWalkAnimation();
					Agent.SetDestination(Target.position);
				}
			}
		}

		if (AISoldierState == AISoldierStates.Die)
		{
			Agent.SetDestination(transform.position);
			Anim.PlayDieAnimation();
			// Disables the main collider and every non-null entry of AIColliders, so the dead body
			// no longer blocks movement or takes hits.
			MainCollider.enabled = false;

			foreach (Collider a in AIColliders) 
			{
				if (a != null) 
				{
					a.enabled = false;
				}
			}
		}

        // Checked after the state branches, so a soldier killed this frame acts as alive once more
        // before dying.
        if (Health <= 0)
        {
            AISoldierState = AISoldierStates.Die;
        }
	}

	void AIActionsToEnemy()
	{
		CalculateProbabilities();

		// This angle between the soldier's facing and the direction to the target is compared with
		// ShootAngleRange to decide whether to fire.
		ShootAngle = Geometry.AngleBetweenVectorsR3(transform.forward, Geometry.GetVector(transform.position, Target.position));

		// Slerp gives the desired heading; MoveTowardsAngle then caps the yaw change at
		// RotationSpeed × deltaTime × 75 degrees, for example 15 × (1/60) × 75 = 18.75 degrees at
		// 60 fps.
		Root = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), RotationSpeed * Time.deltaTime);

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.MoveTowardsAngle(transform.eulerAngles.y, Root.eulerAngles.y, RotationSpeed * Time.deltaTime * 75), transform.eulerAngles.z);

		if (ShootAngle <= ShootAngleRange)
		{
			AIWeapon.Shoot();
			Anim.PlayShootAnimation();
		}
		else
		{
			Anim.StopShootAnimation();
		}
	}

	//CalculateNewProbability
	void CalculateProbabilities()
	{
		if (Time.time > NextPB)
		{
			// The roll from 1 to 100 is redrawn every 5 seconds. With MoveToOtherDirectionsPB at
			// 40, rolls from 1 to 40 (a 40% chance) make the soldier sidestep instead of holding
			// still.
			NextPB = Time.time + 5f;
			CalPB = Random.Range(1, 101);
		}


		if (CalPB <= MoveToOtherDirectionsPB)
		{
			MoveToRandomDirection();
		}
		else
		{
			MoveNormal();
		}
	}

	//NoMoveSoldier
	void MoveNormal()
	{
		Agent.SetDestination(transform.position);
		Anim.PlayIdleAnimation();
	}

	//RandomMovement
	void MoveToRandomDirection()
	{
		// Direction starts at 0 on every call, so a destination and animation are set only on the
		// frame a new direction is drawn; on other frames the agent keeps its previous path.
		int Direction = 0;

		if (Time.time > NextDirection)
		{
			NextDirection = Time.time + ChangeDirectionRate;
			// The int Range excludes 4, giving 1 for right, 2 for left and 3 for back.
			Direction = Random.Range(1, 4);
		}

		switch (Direction)
		{
			case 1:
				Agent.SetDestination(transform.position + transform.right * 100);
				Anim.PlayWalkRightAnimation();
				break;
			case 2:
				Agent.SetDestination(transform.position + transform.right * -100);
				Anim.PlayWalkLeftAnimation();
				break;
			case 3:
				Agent.SetDestination(transform.position + transform.forward * -100);
				Anim.PlayWalkBackAnimation();
				break;
		}

	}

	//DetectEnemies
	void DetectEnemies()
	{
		// If several colliders match, the last one in the array becomes the candidate. The
		// candidate carries over between frames until it is accepted.
		Colliders = Physics.OverlapSphere(transform.position, RadiusDetecttionEnemies);

		foreach (Collider a in Colliders)
		{
			// Skips the soldier's own collider and keeps only colliders whose tag appears in
			// DetectedTags.
			if (a != GetComponent<Collider>() && System.Array.IndexOf(DetectedTags, a.tag) != -1)
			{
				PotentialTarget = a.transform;
			}
		}

		if (PotentialTarget)
		{
			Vector3 Vector = Geometry.GetVector(transform.position, PotentialTarget.position);
			Vector3 UVector = Geometry.UnitaryVector(Vector);

			RaycastHit Hit;
			// The candidate is accepted only when it is the first thing the ray hits within
			// twice the distance.
			if (Physics.Raycast(transform.position, UVector, out Hit, Vector.magnitude * 2) && Hit.collider.transform == PotentialTarget)
			{
				Target = PotentialTarget;
				TargetIsEnemy = true;
				PotentialTarget = null;
			}
		}
	}

	//RecivesDamage
	public void ApplyDamage(int Dmg) {
		if (Health - Dmg > 0)
		{
			Health -= Dmg;
		}
		else 
		{
			Health = 0;
		}
	}

	/// <summary>
	/// Sets an enemy target directly, skipping the radius scan and the line-of-sight check.
	/// </summary>
	public void SendTarget(Transform Target)
	{
		this.Target = Target;
		TargetIsEnemy = true;
		PotentialTarget = null;
	}
}
