/*
 * Does the same job for a Spacecraft. While it is switched on and the player is inside, it copies
 * health, maximum health, name, sprite and the active weapon's name and sprite into the shared
 * VehiclesUIManager and shows its panel.
 */
using UnityEngine;

/// <summary>
/// Unity adds these three components along with this one, so the lookups in Start find them on the
/// same GameObject.
/// </summary>
[RequireComponent(typeof(Spacecraft))]
[RequireComponent(typeof(SpacecraftWeapon))]
[RequireComponent(typeof(SpacecraftInteraction))]
public class SetSpacecraftUI : MonoBehaviour
{
    VehiclesUIManager VIM;

    Spacecraft MainSpacecraft;
    SpacecraftWeapon MainSpacecraftWeapon;
    SpacecraftInteraction MainSpacecraftInteraction;

    public Sprite VehicleSprite;
    /// <summary>
    /// Cleared on each frame the panel is shown and set after the first hide, so SetActive(false)
    /// is issued once each time the shown state ends.
    /// </summary>
    bool SetFalse;

    public string VehicleName = "Spacecraft";

    public Sprite[] WeaponSprite = new Sprite[2];
    public string[] WeaponName = new string[]
    {
        "Blaster", "Bombs"
    };

    void Start()
    {
        VIM = VehiclesUIManager.VehiclesUIM;

        MainSpacecraft = GetComponent<Spacecraft>();
        MainSpacecraftWeapon = GetComponent<SpacecraftWeapon>();
        MainSpacecraftInteraction = GetComponent<SpacecraftInteraction>();
    }

    void Update()
    {
        if (MainSpacecraft.SwitchedOn)
        {
            if (MainSpacecraftInteraction.PlayerInside)
            {
                VIM.VehicleHealth = MainSpacecraft.Health;
                VIM.MaxVehicleHealth = MainSpacecraft.TotalHealth;

                VIM.VehiclesUIContent.VehicleSprite = VehicleSprite;
                VIM.VehiclesUIContent.VehicleName = VehicleName;

                // Ammunition is shown as unlimited.
                VIM.VehicleWeaponUIContent.WeaponBullets = "∞";
                VIM.VehicleWeaponUIContent.WeaponName = WeaponName[MainSpacecraftWeapon.ActiveWeapon];
                VIM.VehicleWeaponUIContent.WeaponSprite = WeaponSprite[MainSpacecraftWeapon.ActiveWeapon];

                VIM.VehicleUIPanel.SetActive(true);
                SetFalse = false;
            }
            else
            {
                OffUIPanel();
            }
        }
        else
        {
            OffUIPanel();
        }
    }

    void OffUIPanel()
    {
        if (!SetFalse)
        {
            VIM.VehicleUIPanel.SetActive(false);
            SetFalse = true;
        }
    }
}
