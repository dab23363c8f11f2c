/*
 * Start numbers every weapon by its array position. Update then marks as selected only the weapon
 * whose number equals SelectedWeapon, and Shoot fires that weapon and sets the shoot animation
 * flag.
 */
using UnityEngine;
using UnityEngine.AI;

public class AISoldierWeapons : MonoBehaviour {

	AISoldier MainSoldier;

	public int SelectedWeapon = 0;
	public WeaponAI[] Weapons;

	AISoldierAnimations AIAnim;

	void Start () {
		MainSoldier = GetComponent<AISoldier>();

		for (int i = 0; i < Weapons.Length; i++)
		{
			Weapons[i].IndexSelected = i;
		}

		AIAnim = GetComponent<AISoldierAnimations>();
	}

	void Update () {
		for (int i = 0; i < Weapons.Length; i++)
		{
			if (Weapons[i].IndexSelected == SelectedWeapon)
			{
				Weapons[i].Selected = true;
			}
			else
			{
				Weapons[i].Selected = false;
			}
		}
	}

	public void Shoot() 
	{
		Weapons[SelectedWeapon].ShootWeapon();
		AIAnim.PlayShootAnimation();
	}
}
