/*
 * Fires the vehicle's weapons from parallel per-weapon arrays indexed by ActiveWeapon: FireRate,
 * Scope, Damage, WeaponRaycast, BulletPrefab, Flash and ShootSound. Each shot spawns a bullet and
 * a muzzle flash at every flash point and resolves its hit with a ray from ShootPoint.
 */
using UnityEngine;

[RequireComponent(typeof(GroundVehicle))]
public class GroundVehicleWeapon : MonoBehaviour
{
    [Header("Settings")]
    public int ActiveWeapon;
    /// <summary>
    /// Shared by all weapons, so switching weapons does not reset the cooldown.
    /// </summary>
    float NextFire;
    
    [Space(10)]
    public bool[] WeaponRaycast = new bool[]
    {
        true, false
    };

    public float[] FireRate = new float[]
        {
            0.2f, 1.0f
        };

    public float[] Scope = new float[]
        {
            500f, 300f
        };

    public int[] Damage = new int[]
        {
            20, 50
        };

    [Space(5)]
    public Transform ShootPoint;
    
    public Transform[] FlashPoints = new Transform[2];

    [Space(5)]
    public Bullet[] BulletPrefab = new Bullet[2];
    public GameObject[] Flash = new GameObject[2];

    [Space(10)]
    [Header("Audio")]
    public AudioClip[] ShootSound = new AudioClip[2];
    AudioSource Audio;

    void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Keeps ActiveWeapon a valid FireRate index: 0 or 1 with two entries, and 0 when the array
        // is empty.
        ActiveWeapon = Mathf.Clamp(ActiveWeapon, 0, Mathf.Max(FireRate.Length - 1, 0));
    }

    public void Shoot(int Index)
    {
        if (Time.time > NextFire)
        {
            NextFire = Time.time + FireRate[Index];

            for (int Loop = 0; Loop < FlashPoints.Length; Loop++)
            {
                Bullet BulletInstance = Instantiate(BulletPrefab[Index], FlashPoints[Loop].position, FlashPoints[Loop].rotation);
                GameObject FashInstance = Instantiate(Flash[Index], FlashPoints[Loop].position, FlashPoints[Loop].rotation);
                FashInstance.transform.parent = transform;

                RaycastHit HitInfo;
                // The same ray from ShootPoint is cast for each flash point. A raycast weapon
                // therefore sends ApplyDamage once per point: 2 × 20 = 40 per shot with defaults.
                if (Physics.Raycast(ShootPoint.position, ShootPoint.forward, out HitInfo, Scope[Index]))
                {
                    if (HitInfo.collider)
                    {
                        // Non-raycast weapons hand the damage to the bullet to deliver; raycast
                        // weapons damage the hit collider at once.
                        if (!WeaponRaycast[Index])
                        {
                            BulletInstance.Damage = Damage[Index];
                            BulletInstance.ApplyDmg = true;
                        }
                        else
                        {
                            HitInfo.collider.SendMessage("ApplyDamage", Damage[Index], SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    BulletInstance.TargetPos = HitInfo.point;
                }
                else
                {
                    // On a miss, the bullet is aimed at a very distant point along ShootPoint's
                    // forward direction.
                    BulletInstance.TargetPos = ShootPoint.forward * int.MaxValue;
                }
            }

            if (ShootSound[Index])
            {
                Audio.PlayOneShot(ShootSound[Index]);
            }
        }
    }
}
