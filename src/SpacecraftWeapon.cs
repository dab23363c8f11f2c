/*
 * Fires the weapon picked by index from parallel per-weapon arrays, limited by that weapon's fire
 * rate. Each shot spawns a bullet and a flash at every flash point and casts a ray from ShootPoint
 * up to Scope. It then either damages the hit collider directly or hands the damage to the bullet.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Spacecraft))]
public class SpacecraftWeapon : MonoBehaviour {
    [Space(10f)]
    public bool[] WeaponRaycast = new bool[2] { true, false };
    public float[] FireRate = new float[2]{ 0.2f, 1f};
	public float[] Scope = new float[2]{ 500f, 300f};
	public int[] Damage = new int[2]{ 20, 50};
	[Header("Settings")]
    public int ActiveWeapon;
    float NextFire;
    [Space(5f)]
    public Transform ShootPoint;
	public Transform[] FlashPoints;
    [Space(5f)]
	public Bullet[] BulletPrefab = new Bullet[2];
	public GameObject[] Flash = new GameObject[2];
	AudioSource Audio;
    [Space(10f)]
    [Header("Audio")]
	public AudioClip[] ShootSound = new AudioClip[2];

	void Start () {
		Audio = GetComponent<AudioSource>();
    }

	void Update () {
        // Keeps the selected weapon inside the FireRate range.
        ActiveWeapon = Mathf.Clamp(ActiveWeapon, 0, FireRate.Length - 1);
    }

	public void Shoot(int Index){
		if (Time.time > NextFire) {
		// NextFire is shared by all weapons: firing index 1 with the defaults blocks both for one
		// second.
		NextFire = Time.time + FireRate[Index];

			for (int i = 0; i < FlashPoints.Length; i++) {
		        Bullet bullet = Instantiate(BulletPrefab[Index], FlashPoints[i].position, FlashPoints[i].rotation) as Bullet;
		        GameObject flash = Instantiate(Flash[Index], FlashPoints[i].position, FlashPoints[i].rotation) as GameObject;
		        flash.transform.parent = transform;

					RaycastHit hit;

					// The same ray is cast again for each flash point, so every bullet gets the
					// same target.
					if (Physics.Raycast(ShootPoint.position, ShootPoint.forward, out hit, Scope[Index])) {
						if (hit.collider) {
							// Raycast weapons send damage now, once per flash point; the others
							// load it onto the bullet.
							if (!WeaponRaycast [Index]) {
								bullet.Damage = Damage [Index];
								bullet.ApplyDmg = true;
							} else {
								hit.collider.SendMessage ("ApplyDamage", Damage [Index], SendMessageOptions.DontRequireReceiver);
							}
						}

						bullet.TargetPos = hit.point;
					} else {
						bullet.TargetPos = ShootPoint.forward * int.MaxValue;
					}
			}

		if (ShootSound [Index])
			Audio.PlayOneShot (ShootSound [Index]);
    }
	}
}
