using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Стрельба ИИ
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class WeaponAI : MonoBehaviour
{
  [Header("Weapon Settings")]
  public bool InfinityBullets;
  [Space(5)]
  public int BulletCount = 10;//Bullets count
  public int CartridgeBullets = 100;//All bullets
  public float FireRate = 0.2f;//Fire rofe for weapon [0.1F - 1F]
  public float Scope = 35;
  public float ReloadDuration = 2f;//Reload duration
  //
  int StartBulletCount;
  float NextFire;
  [Space(10)]
  [Header("Prefabs")]
  public Bullet BulletPref;//Bullet prefab
  public GameObject FlashPref;//Flash for fire weapon
  public Transform ShootPoint;
  [Space(10)]
  [Header("Audio")]
  public AudioClip ShootSound;
  public AudioClip ReloadSound;
  bool PlayRS;
  bool ReloadC;
  bool ReloadRunning;
  AudioSource Audio;

  [Space(10)]
  public Renderer[] Renderers;//For off/on renderers on weapon

  [System.NonSerialized]
  public int IndexSelected;

  [System.NonSerialized]
  public bool Selected;

  // Use this for initialization
  void Start()
  {
    Audio = GetComponent<AudioSource>();//Get audio source on object

    // Captured once in Start as the magazine size; every reload refills to this value.
    StartBulletCount = BulletCount;//Set value for start ammo
  }

  // Update is called once per frame
  void Update()
  {
    if (Selected)
    {
      // An empty magazine with ammo left latches ReloadC, and it stays set until the reload
      // coroutine finishes.
      if (BulletCount <= 0 && CartridgeBullets > 0)
      {
        ReloadC = true;
      }

      if (ReloadC)
      {
        // This runs every frame while ReloadC is set, but only one reload coroutine is started
        // until it finishes.
        if (!ReloadRunning)
        {
          ReloadRunning = true;
          StartCoroutine("ReloadWeapon");
        }
      }
      else
      {
        StopCoroutine("ReloadWeapon");
        ReloadRunning = false;
      }

      SetRenderers(true);
    }
    else
    {
      SetRenderers(false);
    }
  }

  void OnDisable()
  {
    // The reload stops with the weapon; Update starts it again on enable while ReloadC is set.
    StopCoroutine("ReloadWeapon");
    ReloadRunning = false;
  }

  /// <summary>
  /// On/Off weapon renderers
  /// </summary>
  void SetRenderers(bool StateRenderers)
  {
    foreach (Renderer Ren in Renderers)
    {
      Ren.enabled = StateRenderers;
    }
  }

  /// <summary>
  /// Perezaryadka
  /// </summary>
  IEnumerator ReloadWeapon()
  {
    // PlayRS is never reset, so the reload sound plays only on the first reload of this weapon.
    if (!PlayRS)
    {
      if (ReloadSound)
      {
        Audio.PlayOneShot(ReloadSound);
        PlayRS = true;
      }
    }

    yield return new WaitForSeconds(ReloadDuration);
    BulletCount = StartBulletCount;

    // The reserve drops by a full magazine no matter how many rounds were left, and it is clamped
    // at zero.
    if (CartridgeBullets - StartBulletCount > 0)
    {
      CartridgeBullets -= StartBulletCount;
    }
    else
    {
      CartridgeBullets = 0;
    }

    ReloadC = false;
    ReloadRunning = false;
  }

  /// <summary>
  /// Shoot
  /// </summary>
  public void ShootWeapon()
  {
    // FireRate is the minimum gap in seconds between shots, for example 0.2 gives at most five
    // shots a second.
    if (Time.time > NextFire)
    {
      if (BulletCount > 0 && !ReloadC)
      {
        NextFire = Time.time + FireRate;
        Bullet Bul = Instantiate<Bullet>(BulletPref, ShootPoint.position, Quaternion.identity);//Spawn bullet
        Bul.ApplyDmg = true;
        GameObject FlashGm = Instantiate(FlashPref, ShootPoint.position, Quaternion.identity);//Spawn flash
        FlashGm.transform.parent = ShootPoint;//Set flash as child for weapon

        RaycastHit hit;//Point where ray hit

        // Bullets aim at the first hit within Scope, and otherwise at a far point along the
        // barrel.
        if (Physics.Raycast(ShootPoint.position, ShootPoint.forward, out hit, Scope))
          Bul.TargetPos = hit.point;
        else
          Bul.TargetPos = Geometry.ResizeVector(ShootPoint.forward, int.MaxValue);

        if (ShootSound)
          Audio.PlayOneShot(ShootSound);

        if (!InfinityBullets)
        {
          BulletCount--;//Remove ammo from clip after shooting
        }
      }
    }
  }
}
