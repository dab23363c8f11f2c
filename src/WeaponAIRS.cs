/*
 * A robot soldier's weapon with a magazine, BulletCount, and a reserve, Cartridge. Shoot spends
 * one round once the FireRate cooldown has passed, then spawns a flash parented to ShootPoint and
 * a bullet. Update starts a single reload coroutine when the magazine is empty, and SetReload
 * stops it from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WeaponAIRS : MonoBehaviour
{

	public float FireRate = 0.25f;
	float NextFire;

	public Transform ShootPoint;
	public GameObject Flash;
	public DroneBullet Bullet;

	[Space(5)]
	public int BulletCount = 20;
	/// <summary>
	/// Magazine capacity, taken from BulletCount at Start; reloads refill up to this amount.
	/// </summary>
	int TotalCount;
	public int Cartridge = 100;

	public float ReloadTime = 2;

	[Space(5)]
	public AudioClip ShootSound;
	public AudioClip ReloadSound;

	// modification of damage from bullet
	public int damage
	{
		get
		{
			return Bullet.Damage;
		}
		set
		{
			Bullet.Damage = value;
		}
	}

	bool SetReload;
	AudioSource Audio;

	void Start()
	{
		Audio = GetComponent<AudioSource>();
		TotalCount = BulletCount;
	}

	void Update()
	{
		if (BulletCount <= 0 && !SetReload)
		{
			StartCoroutine(ExecuteReload());

			SetReload = true;
		}
	}

	// execute reload weapon
	IEnumerator ExecuteReload()
	{
		if (ReloadSound)
		{
			Audio.PlayOneShot(ReloadSound);
		}

		yield return new WaitForSeconds(ReloadTime);

		// Example with capacity 20 and an empty magazine: with Cartridge 100 the magazine refills
		// to 20 and 80 remain in reserve; with Cartridge 15 the magazine gets 15 and the reserve
		// drops to 0.
		if (Cartridge - (TotalCount - BulletCount) >= 0)
		{
			Cartridge -= TotalCount - BulletCount;
			BulletCount = TotalCount;
		}
		else
		{
			BulletCount = Cartridge;
			Cartridge = 0;
		}

		SetReload = false;
	}

	public void Shoot()
	{
		if (Time.time > NextFire)
		{
			// When the magazine is empty the call does nothing and the fire cooldown is not reset.
			if (BulletCount > 0)
			{
				NextFire = Time.time + FireRate;
				BulletCount--;

				if (ShootSound)
				{
					Audio.PlayOneShot(ShootSound);
				}

				// create flash
				Instantiate(Flash, ShootPoint.position, ShootPoint.rotation, ShootPoint);

				DroneBullet newBullet = Instantiate(Bullet, ShootPoint.position, ShootPoint.rotation);
				newBullet.targetPos = ShootPoint.forward * int.MaxValue;
			}
		}
	}
}
