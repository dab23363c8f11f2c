using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Weapon fire for AI(Enemy)
/// </summary>
[RequireComponent(typeof(AudioSource))]
public sealed class AIWeapon : MonoBehaviour
{
  [SerializeField]
  private bool InfiniyBullets;
  [SerializeField]//Bullets count
  private int BulletsCount = 40;//Clip size
  int TotalBullets;
  [SerializeField]
  private int CartridgeBullets = 100;
  int TotalCartridge;
  [SerializeField]
  [Space(5)]
  private float ReloadTime = 1.2f;//Time to reload
  [SerializeField]//Shoot rate of fire
  private float FireRate = 0.3f;//Shoot rate of fire
  float NextFire;
  [SerializeField]
  private int Damage = 10;//Bullet damage

  [SerializeField]
  [Space(10)]
  //Effects
  private GameObject Outbreak;//Flash at bullet shoot
  [SerializeField]
  private Transform OutbreakPoint;//Outbreak pos
  [SerializeField]
  private Transform ShootPoint;//shooting pos
  [SerializeField]
  private AIBullet WeaponBullet;//bullet

  [SerializeField]
  [Space(5)]//Shoot sound
  private AudioClip[] ShootSound;//Many sounds for fire
  [SerializeField]//Reload sound
  private AudioClip ReloadSound;

  AudioSource Audio;
  bool Reloading;

  public bool infinityBullets//Infinite bullets property
  {
    get
    {
      return InfiniyBullets;
    }

    set
    {
      InfiniyBullets = value;
    }
  }



  public int bulletsCount//Get clip property
  {
    get
    {
      return BulletsCount;
    }
  }

  public int totalBullets//Get full clip property
  {
    get
    {
      return TotalBullets;
    }
  }

  public int cartridgeBullets//Get cartridge property
  {
    get
    {
      return CartridgeBullets;
    }
  }

  public int totalCartridge//Get full cartridge property
  {
    get
    {
      return TotalCartridge;
    }
  }

  public float reloadTime//Get reload time property
  {
    get
    {
      return ReloadTime;
    }
  }

  public float fireRate//Get fire rate property
  {
    get
    {
      return FireRate;
    }
  }

  public int damage//Get bullet damage property
  {
    get
    {
      return Damage;
    }
  }

  public GameObject outbreak//Get Outbreak(shoot effect) property
  {
    get
    {
      return Outbreak;
    }
  }

  public Transform outbreakPoint//Get outbreak pos property
  {
    get
    {
      return OutbreakPoint;
    }
  }

  public Transform shootPoint//Get Shoot point property
  {
    get
    {
      return ShootPoint;
    }
  }

  public AIBullet weaponBullet//Get bullet property
  {
    get
    {
      return WeaponBullet;
    }
  }

  public AudioClip[] shootSOund//Get shoot sounds property
  {
    get
    {
      return ShootSound;
    }
  }

  public AudioClip reloadSound//Get reload sound property
  {
    get
    {
      return ReloadSound;
    }
  }

  public bool isReloading//Is this object reloading
  {
    get
    {
      return Reloading;
    }
  }

  // Use this for initialization
  void Start()
  {
    Audio = GetComponent<AudioSource>();

    // The inspector values are kept as the capacity values, so reloads refill up to the magazine
    // size set in the editor.
    TotalBullets = BulletsCount;
    TotalCartridge = CartridgeBullets;
  }

  /// <summary>
  /// Выстрелить
  /// </summary>
  public void Shoot()
  {
    // An empty magazine turns a fire request into a reload request, so callers can keep calling
    // Shoot while the AI is firing.
    if (BulletsCount > 0)
    {
      if (Time.time > NextFire)
      {
        NextFire = Time.time + FireRate;

        // With infinite bullets the magazine never empties, so this weapon never reloads on its
        // own.
        if (!InfiniyBullets)
          BulletsCount--;

        //Instantiate bullet
        if (Outbreak)
        {
          GameObject Otb = Instantiate(Outbreak, OutbreakPoint.position, ShootPoint.rotation);
          Otb.transform.SetParent(transform);
        }

        if (WeaponBullet)
        {
          AIBullet Bul = Instantiate<AIBullet>(WeaponBullet, ShootPoint.position, ShootPoint.rotation);
          // The target is a direction scaled very far rather than a world point, so the bullet
          // flies straight along the barrel.
          Bul.targetPos = Bul.transform.forward * int.MaxValue;
          Bul.damage = Damage;
        }

        //Play sound
        if (ShootSound != null && ShootSound.Length > 0)
        {
          int index = Random.Range(0, ShootSound.Length);
          Audio.PlayOneShot(ShootSound[index]);//Play sound
        }
      }
    }
    else
    {
      Reload();
    }
  }

  /// <summary>
  /// Запустить переарядку
  /// </summary>
  public void Reload()
  {
    // Reloading is set inside the coroutine, so a second call in the same frame before it runs
    // could start another reload.
    if (!Reloading)
    {
      if (CartridgeBullets > 0)
      {
        if (ReloadSound)
        {
          Audio.PlayOneShot(ReloadSound);
        }

        StartCoroutine("ReloadCoroutine");
      }
    }
  }

  IEnumerator ReloadCoroutine()
  {
    Reloading = true;//Mark this object as reloading
    yield return new WaitForSeconds(ReloadTime);

    // Only the missing rounds come out of the reserve. For example, with 40 capacity, 15 left and
    // 100 in reserve, 25 are taken and 75 remain.
    if (CartridgeBullets > TotalBullets - BulletsCount)
    {
      CartridgeBullets -= TotalBullets - BulletsCount;
      BulletsCount = TotalBullets;
    }
    else
    {
      // A reserve too small for a full refill is emptied into the magazine. For example, 15 left
      // and 10 in reserve gives 25 and 0.
      BulletsCount += CartridgeBullets;
      CartridgeBullets = 0;
    }

    Reloading = false;//Reloading complete
  }

  /// <summary>
  /// Set fire rate for AI weapon
  /// </summary>
  /// <param name="FireRate"></param>
  public void SetFireRate(float FireRate)
  {
    this.FireRate = FireRate;
  }

  /// <summary>
  /// Set any fire rate for AI weapon
  /// </summary>
  /// <param name="FireRates"></param>
  public void SetFireRate(params float[] FireRates)
  {
    // One value is picked at random from the given rates. An empty array throws, because
    // Random.Range(0, 0) returns 0.
    FireRate = FireRates[Random.Range(0, FireRates.Length)];
  }
}
