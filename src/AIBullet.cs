/*
 * Moves a projectile toward a target point each frame. On its first trigger contact with a
 * collider outside the ignore mask, it sends an ApplyDamage message to that collider and switches
 * into an impact state. That state hides the bullet and turns its collider off, but the GameObject
 * itself is left in the scene. Whoever spawns the bullet sets targetPos; until then it is the zero
 * vector.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class AIBullet : MonoBehaviour {

	Vector3 TargetPos;
	[SerializeField]
	float Speed = 6;
	[SerializeField]
	int Damage = 10;
	[SerializeField]
	bool IsStopCollision;
	[SerializeField]
	LayerMask IgnoreLayer;

	bool Impacted;

	[Space(10)]
	[SerializeField]
	GameObject ImpactPrefab;
	[SerializeField]
	Renderer[] BulletRenderer;

	[SerializeField]
	AudioClip ImpactSound;

	Collider Coll;
	AudioSource Audio;

	public Vector3 targetPos
	{
		get
		{
			return TargetPos;
		}
		set
		{
			TargetPos = value;
		}
	}
	public float speed
	{
		get
		{
			return Speed;
		}
	}
	public int damage
	{
		get
		{
			return Damage;
		}
		set
		{
			Damage = value;
		}
	}
	public bool isStopCollision
	{
		get
		{
			return IsStopCollision;
		}
	}
	public LayerMask ignoreLayer
	{
		get
		{
			return IgnoreLayer;
		}
	}

	public GameObject impactPrefab
	{
		get
		{
			return ImpactPrefab;
		}
	}
	public Renderer[] bulletRenderer
	{
		get
		{
			return BulletRenderer;
		}
	}
	public AudioClip impactSound
	{
		get
		{
			return ImpactSound;
		}
	}

	void Start()
	{
		Audio = GetComponent<AudioSource>();
		Coll = GetComponent<Collider>();
	}

	void Update()
	{
		// With IsStopCollision off, the bullet keeps travelling after impact, though it is
		// invisible and has no collider.
		if (!IsStopCollision)
		{
			// The step is Speed * deltaTime * 75: with Speed 6 at 60 frames per second that is
			// about 6 * 0.0167 * 75 ≈ 7.5 units per frame. MoveTowards never passes TargetPos, so
			// the bullet comes to rest there.
			transform.position = Vector3.MoveTowards(transform.position, TargetPos, Speed * Time.deltaTime * 75);
		}
		else
		{
			if(!Impacted)
				transform.position = Vector3.MoveTowards(transform.position, TargetPos , Speed * Time.deltaTime * 75);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Colliders on a layer of the IgnoreLayer mask are passed through.
		if ((IgnoreLayer.value & (1 << other.GetComponent<Collider>().gameObject.layer)) == 0)
		{			
			other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
			SetImpact(other);
		}
	}

	void SetImpact(Collider other)
	{
		// Disabling Coll stops further OnTriggerEnter calls, so each bullet deals its damage once.
		Impacted = true;
		Coll.enabled = false;

		for (int i = 0; i < BulletRenderer.Length; i++)
		{
			// Null slots in BulletRenderer are skipped.
			if (BulletRenderer[i])
			{
				BulletRenderer[i].enabled = false;
			}
		}

		if (ImpactPrefab)
		{
			Instantiate(ImpactPrefab, transform.position, transform.rotation);
		}

		if (ImpactSound)
		{
			Audio.PlayOneShot(ImpactSound);
		}
	}
}
