/*
 * Keeps one weapon of the Weapons array active by index, copies its reload setting into the
 * animation component, and reloads it automatically when it runs out of bullets. The public
 * methods drive shooting and switching and always act on the weapon at ActiveWeapon, so that index
 * must stay inside the array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerIAnimations))]
public class ChangeOfWeapons : MonoBehaviour
{
    public int ActiveWeapon = 0;
    [Space(7)]
    public Weapon[] Weapons;
    PlayerIAnimations PyerAnim;

    public bool SetReload { get; set; }

    public Weapon activeWeapon
    {
        get { return Weapons[ActiveWeapon]; }
    }

	// Use this for initialization
	void Start ()
    {
        for(int i = 0; i < Weapons.Length; i++)
        {
            // Update compares each weapon's Index with ActiveWeapon, so the indices must be
            // assigned here before the first frame.
            Weapons[i].Index = i;
        }
        PyerAnim = GetComponent<PlayerIAnimations>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        foreach(Weapon w in Weapons)
        {
            if(w.Index == ActiveWeapon)
            {
                w.Active = true;
                PyerAnim.Reload = w.ReloadC;
            }
            else
            {
                w.Active = false;
            }
        }

        // SetReload blocks a second reload until ResetReload clears it. It is set after the
        // ReloadWeapon call because ReloadWeapon itself clears it.
        if(Weapons[ActiveWeapon].CanReload && Weapons[ActiveWeapon].Bullets <= 0 && !SetReload)
        {
            ReloadWeapon();
            StartCoroutine(ResetReload());
            SetReload = true;
        }
    }

    private IEnumerator ResetReload()
    {
        // Clears the lock 0.1 s after the weapon's reload wait, for example 1.6 s for a 1.5 s
        // reload.
        yield return new WaitForSeconds(Weapons[ActiveWeapon].ReloadWaitTime + 0.1f);
        SetReload = false;
    }

    public void SetSwicht(float SwichtDuration)
    {
        StartCoroutine(SwichtWeapon(SwichtDuration));
    }

    private IEnumerator SwichtWeapon(float duration)
    {
        // Switch is a 0.2 s pulse, while swichting stays on for 0.2 s plus the given duration.
        PyerAnim.Switch = true;
        PyerAnim.swichting = true;
        yield return new WaitForSeconds(0.2f);
        PyerAnim.Switch = false;
        yield return new WaitForSeconds(duration);
        PyerAnim.swichting = false;
    }

    public void ShootWeapon()
    {
        Weapons[ActiveWeapon].Shoot();
        Weapons[ActiveWeapon].isShooting = true;
    }

    public void StopShootWeapon()
    {
        Weapons[ActiveWeapon].isShooting = false;
    }

    public void ShootFalse()
    {
        PyerAnim.Fire = false;
    }

    public void ReloadWeapon()
    {
        Weapons[ActiveWeapon].ReloadWeapon();
        PyerAnim.ReloadWeaponAnim(true);
        SetReload = false;
    }
}
