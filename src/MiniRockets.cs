/*
 * Steers a physics-driven homing rocket toward TargetPos, pushing it forward with a relative force
 * and turning it each frame. On trigger contact it sends Damage and a SendAttack message to the
 * other object, and sends 100 damage to its own object, which reaches ObjectDestructiveProperty.
 * On a solid collision only the rocket itself takes damage. When UseIgnoreTags is set, other
 * rockets and tags listed in GameManagerIsometric.IgnoredTags are skipped.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ObjectDestructiveProperty))]
public class MiniRockets : MonoBehaviour {

	/// <summary>
	/// The spawner must assign this before the first Update, because Update reads its position
	/// every frame.
	/// </summary>
	[System.NonSerialized]
	public Transform TargetPos;

	public bool UseIgnoreTags;
	public float MovePower = 100;
	public string RocketTag = "Rocket";
	public float FollowSpeed = 2;
	public int Damage = 100;

	Rigidbody Rigid;
	GameManagerIsometric GMI;
	ObjectDestructiveProperty ODP;

	void Start()
	{
		GMI = GameManagerIsometric.GManagerI;
		Rigid = GetComponent<Rigidbody>();
		ODP = GetComponent<ObjectDestructiveProperty>();
	}

	void Update()
	{
		Rigid.AddRelativeForce(Vector3.forward * MovePower * Time.deltaTime * 75);
		// The turn factor is FollowSpeed * deltaTime * 75. At 60 fps, 2 * 0.0167 * 75 ≈ 2.5, which
		// Slerp clamps to 1, so the rocket faces the target outright that frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(TargetPos.position - transform.position), FollowSpeed * Time.deltaTime * 75);
	}

	void OnTriggerEnter(Collider Other)
	{
		if (UseIgnoreTags)
		{
			// Array.IndexOf returns -1 when the tag is absent from IgnoredTags, so only unlisted,
			// non-rocket tags pass.
			if (Other.tag != RocketTag && System.Array.IndexOf(GMI.IgnoredTags, Other.tag) == -1)
			{				
				Other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);

				// A message sent to the own GameObject reaches every component's ApplyDamage,
				// including the method below.
				gameObject.SendMessage("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver);
				Other.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
			}

		}
		else
		{
			Other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);

			gameObject.SendMessage("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver);

			Other.SendMessage("SendAttack", transform, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnCollisionEnter(Collision Coll)
	{
		if (UseIgnoreTags)
		{
			if (Coll.collider.tag != RocketTag && System.Array.IndexOf(GMI.IgnoredTags, Coll.collider.tag) == -1)
			{
				gameObject.SendMessage("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver);
			}

		}
		else
		{
			gameObject.SendMessage("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver);
		}
	}

	void ApplyDamage(int Dmg)
	{
		ODP.ApplyDamage(Dmg);
	}
}
