/*
 * Feeds the shared VehiclesUIManager with this ground vehicle's health, name, sprite and active
 * weapon each frame while it is switched on with the player inside, and hides the panel otherwise.
 */
using UnityEngine;

public class SetGroundVehicleUI : MonoBehaviour
{
    VehiclesUIManager VIM;

    GroundVehicle MainGroundVehicle;
    GroundVehicleWeapon MainGroundVehicleWeapon;
    GroundVehicleInteraction MainGroundVehicleInteraction;
    
    public Sprite VehicleSprite;
    /// <summary>
    /// A latch so an idle vehicle turns the shared panel off once rather than forcing it off every
    /// frame; showing the panel clears it again.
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

        MainGroundVehicle = GetComponent<GroundVehicle>();
        MainGroundVehicleWeapon = GetComponent<GroundVehicleWeapon>();
        MainGroundVehicleInteraction = GetComponent<GroundVehicleInteraction>();
    }

    void Update()
    {
        if(MainGroundVehicle.SwitchedOn)
        {
            if(MainGroundVehicleInteraction.PlayerInside)
            {
                VIM.VehicleHealth = MainGroundVehicle.Health;
                VIM.MaxVehicleHealth = MainGroundVehicle.TotalHealth;

                VIM.VehiclesUIContent.VehicleSprite = VehicleSprite;
                VIM.VehiclesUIContent.VehicleName = VehicleName;

                VIM.VehicleWeaponUIContent.WeaponBullets = "∞";
                // WeaponName and WeaponSprite need an entry for every index GroundVehicleWeapon
                // can select as ActiveWeapon.
                VIM.VehicleWeaponUIContent.WeaponName = WeaponName[MainGroundVehicleWeapon.ActiveWeapon];
                VIM.VehicleWeaponUIContent.WeaponSprite = WeaponSprite[MainGroundVehicleWeapon.ActiveWeapon];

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
        if(!SetFalse)
        {
            VIM.VehicleUIPanel.SetActive(false);
            SetFalse = true;
        }
    }
}
