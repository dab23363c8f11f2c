using UnityEngine;

/// <summary>
/// Шутер для юнита. Может использоваться в ИИ-Штурмовике
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AISWeapon : MonoBehaviour
{
    //Use this script in AIS (Ai-Swat) script

    AudioSource Audio;

    public float FireRate = 0.4f;//Скорость стрельбы
    float NextFire;
    public SBullet BulletPref;//Пуля
    public GameObject Flash;//Irresonable flash
    public Transform ShootPoint;
    public Transform FlashPoint;
    [Space(5)]
    public AudioClip ShootSound;

    AISwat AIS;
    // Use this for initialization
    void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetAI(AISwat AIs)
    {
        AIS = AIs;
    }

    /// <summary>
    /// Выстрелить
    /// </summary>
    public void Shoot()
    {
        if (Time.time > NextFire)
        {
            NextFire = Time.time + FireRate;
            // Each shot waits at least FireRate seconds; 0.4 gives at most 2.5 shots a second.
            SBullet Bul = Instantiate<SBullet>(BulletPref, ShootPoint.position, ShootPoint.rotation);//Создадать пулю

            if (Bul)
            {
                // The target is far along the barrel, so the bullet keeps flying straight until it
                // hits something.
                Bul.Target = ShootPoint.forward * int.MaxValue;
            }
            Instantiate(Flash, FlashPoint.position, FlashPoint.rotation, FlashPoint);
            //Создадать звук выстрела
            if (ShootSound)
            {
                Audio.PlayOneShot(ShootSound);
            }
        }
    }
}
