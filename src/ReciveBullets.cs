using UnityEngine;

[RequireComponent(typeof(ChangeOfWeapons))]

public class ReciveBullets : MonoBehaviour
{
    private ChangeOfWeapons MainCW;

    // Start is called before the first frame update
    void Start()
    {
        MainCW = GetComponent<ChangeOfWeapons>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Adds Value to both the reserve and the cartridge count of the active weapon, each capped at
    /// its own total. For example, Bullets 25 + 10 with TotalBullets 30 gives 30. Landing exactly
    /// on the total also takes the else branch, with the same result.
    /// </summary>
    public void AddBullet(int Value) // Add Bullet of the Current Weapon
    {
        if (MainCW.Weapons[MainCW.ActiveWeapon].Bullets + Value < MainCW.Weapons[MainCW.ActiveWeapon].TotalBullets) // If bullets value add and not pass to total return value
        {
            MainCW.Weapons[MainCW.ActiveWeapon].Bullets += Value;
        }
        else // else bullets set total bullets
        {
            MainCW.Weapons[MainCW.ActiveWeapon].Bullets = MainCW.Weapons[MainCW.ActiveWeapon].TotalBullets;
        }

        if (MainCW.Weapons[MainCW.ActiveWeapon].BulletsInCartridge + Value < MainCW.Weapons[MainCW.ActiveWeapon].TotalCartridge) // If bullets value add and not pass to total return value
        {
            MainCW.Weapons[MainCW.ActiveWeapon].BulletsInCartridge += Value;
        }
        else // else bullets set total bullets
        {
            MainCW.Weapons[MainCW.ActiveWeapon].BulletsInCartridge = MainCW.Weapons[MainCW.ActiveWeapon].TotalCartridge;
        }
    }
}
