using System.Collections;
using UnityEngine;

/// <summary>
/// The hero's weapon: magazine and reserve, reload, fire rate, and a bullet clone from the shoot
/// point for each shot. ChangeOfWeapons picks the active one and calls Shoot and ReloadWeapon.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Weapon : MonoBehaviour
{
    [Header("Weapon Settings")]
    public int Bullets = 30;//Rounds in the magazine
    public int TotalBullets = 30;//Magazine size
    public int BulletsInCartridge = 70;//Rounds in reserve
    public int TotalCartridge = 70;//Reserve size
    [Space(5)]
    public int Damage = 10;//Damage of a shot
    public float FireRate = 0.2f;//Delay in seconds between shots
    public float Scope = 35;//Reach of the shot ray
    public float ReloadWaitTime = 1.5f;//Reload duration
    float NextFire;

    [Space(10)]
    [Header("Prefabs")]
    public Bullet CloneBullet;//Bullet template, the power-ups rewrite it
    public GameObject Flash;//Flash at each shot
    public Transform ShootPoint;

    [Space(10)]
    [Header("Audio")]
    public AudioClip ShootSound;
    public AudioClip ReloadSound;
    AudioSource Audio;

    [Space(10)]
    public Renderer[] Renderers = new Renderer[0];//Shown only while the weapon is active

    [System.NonSerialized]
    public int Index;//Position in ChangeOfWeapons.Weapons
    [System.NonSerialized]
    public bool Active;//Set by ChangeOfWeapons for the selected weapon
    [System.NonSerialized]
    public bool isShooting;//Set while the fire input is held
    [System.NonSerialized]
    public bool lockShoot;//Set by WeaponOverheating while the weapon is overheated

    WeaponOverheating Overheating;

    /// <summary>
    /// True while the reload coroutine runs.
    /// </summary>
    public bool ReloadC { get; private set; }

    /// <summary>
    /// A reload needs room in the magazine and rounds in reserve, and none already running.
    /// </summary>
    public bool CanReload
    {
        get { return !ReloadC && Bullets < TotalBullets && BulletsInCartridge > 0; }
    }

    // Use this for initialization
    void Start()
    {
        Audio = GetComponent<AudioSource>();
        Overheating = GetComponent<WeaponOverheating>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the selected weapon is seen in the hands; PlayerInteractions also hides it in vehicles.
        foreach (Renderer Ren in Renderers)
        {
            Ren.enabled = Active;
        }
    }

    /// <summary>
    /// Fires one shot if the weapon is active, not locked or reloading, has rounds and FireRate has
    /// passed since the last shot. Callers may call it every frame.
    /// </summary>
    public void Shoot()
    {
        if (Active && !lockShoot && !ReloadC && Bullets > 0)
        {
            if (Time.time > NextFire)
            {
                NextFire = Time.time + FireRate;

                // An overheating weapon is limited by its heat, not its magazine (the HUD shows the
                // heat bar instead of the ammo numbers).
                if (Overheating)
                {
                    Overheating.AddHeat();
                }
                else
                {
                    Bullets--;
                }

                Vector3 Target;
                RaycastHit Hit;

                // The ray is cast before the bullet exists, and skips triggers (bullets, pickups), so
                // it finds the surface the shot hits.
                if (Physics.Raycast(ShootPoint.position, ShootPoint.forward, out Hit, Scope, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                {
                    Target = Hit.point;

                    // A normal shot hurts through the ray; an explosive bullet hurts on impact instead.
                    if (!CloneBullet.ExplosiveBullet)
                    {
                        Hit.collider.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                    }

                    // Decal and ShootableObject place their effect on the surface, turned to its normal.
                    Hit.collider.SendMessage("DetectImpact", new DecalInfo(Hit.point, Quaternion.FromToRotation(Vector3.up, Hit.normal)), SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Target = Geometry.ResizeVector(ShootPoint.forward, int.MaxValue);
                }

                Bullet Bul = Instantiate<Bullet>(CloneBullet, ShootPoint.position, ShootPoint.rotation);
                Bul.TargetPos = Target;

                // Instantiate copies no NonSerialized field, so the power-up's ApplyDmg is handed over
                // here. The template keeps ApplyDmg after the power-up ends, so ExplosiveBullet decides.
                if (CloneBullet.ExplosiveBullet)
                {
                    Bul.ApplyDmg = CloneBullet.ApplyDmg;
                }

                if (Flash)
                {
                    GameObject FlashGm = Instantiate(Flash, ShootPoint.position, ShootPoint.rotation);
                    FlashGm.transform.parent = ShootPoint;
                }

                if (ShootSound)
                {
                    Audio.PlayOneShot(ShootSound);
                }
            }
        }
    }

    /// <summary>
    /// Starts a reload when CanReload; the magazine is refilled from the reserve after
    /// ReloadWaitTime.
    /// </summary>
    public void ReloadWeapon()
    {
        if (CanReload)
        {
            if (ReloadSound)
            {
                Audio.PlayOneShot(ReloadSound);
            }

            StartCoroutine(Reload());
        }
    }

    IEnumerator Reload()
    {
        // Set at once, since the first step of a coroutine runs inside StartCoroutine.
        ReloadC = true;
        yield return new WaitForSeconds(ReloadWaitTime);

        // Only the missing rounds come out of the reserve. For example, 30 size, 5 left and 70 in
        // reserve gives 30 and 45; 5 left and 10 in reserve gives 15 and 0.
        if (BulletsInCartridge > TotalBullets - Bullets)
        {
            BulletsInCartridge -= TotalBullets - Bullets;
            Bullets = TotalBullets;
        }
        else
        {
            Bullets += BulletsInCartridge;
            BulletsInCartridge = 0;
        }

        ReloadC = false;
    }
}
