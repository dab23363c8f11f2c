/*
 * Holds one weapon's damage, fire speed and ammo beside its Item, and passes them to the weapons
 * menu and the equipped slot. Start wires the item's button to SelectWeapon and loads saved stats
 * from a key built from ItemOrder. Update sends the weapon to the menu once after it is bought,
 * and sends the stats to GameEquiped once each time the item becomes equipped. SetValues, used
 * when an upgrade completes, refreshes the menu and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Item))]
public class WeaponsItem : MonoBehaviour
{
    public int WeaponIndex;
    [System.NonSerialized]
    public Item mainItem;

    WeaponsMenu WM;
    /// <summary>
    /// Guards the one-time menu call after purchase.
    /// </summary>
    bool FirstSelect;
    GameEquiped GE;

    [Space(10)]
    public int Damage = 10;
    public float FireSpeed = 2;
    public int Ammo = 100;

    string dataPath;

    /// <summary>
    /// True once the stats have been sent for the current equip; reset when unequipped, so
    /// equipping again sends them again.
    /// </summary>
    bool SetE;

    [Space(10)]
    public bool DeleteData;

    /// <summary>
    /// Written every frame by WeaponUpgradeItem as its count plus one.
    /// </summary>
    public int Level;


    public bool isSelected
    {
        get
        {
            if (mainItem)
            {
                return mainItem.selected;
            }

            return false;
        }
    }

    public bool isBought
    {
        get
        {
            if (mainItem)
            {
                return mainItem.IsBought();
            }

            return false;
        }
    }

    // Use this for initialization
    void Start()
    {
        GE = GameEquiped.GEquiped;
        WM = WeaponsMenu.WMenu;

        mainItem = GetComponent<Item>();
        mainItem.ButtonItem.onClick.AddListener(SelectWeapon);

        // For example ItemOrder 3 gives "weaponPrefix3", so items with the same order share saved
        // stats.
        dataPath = string.Format("weaponPrefix{0}", mainItem.ItemOrder);
        LoadData();
    }

    // Update is called once per frame
    void Update()
    {
        if (mainItem.IsBought() && !FirstSelect)
        {
            WM.SetWeaponParameters(this, mainItem.IsLocked());
            FirstSelect = true;
        }

        if (mainItem.currentEquip)
        {
            if (!SetE)
            {
                // EquipOrder tells GameEquiped which slot the stats belong to.
                GE.SetWeaponsParameters(Damage, FireSpeed, Ammo, mainItem.currentEquip.EquipOrder);
                SetE = true;
            }
        }
        else
        {
            SetE = false;
        }

        if (DeleteData)
        {
            // One-shot Inspector toggle, reset right after deleting.
            DestroySaveData();
            DeleteData = false;
        }
    }

    void DestroySaveData()
    {
        if (SerializationManager.DataExist(dataPath))
        {
            SerializationManager.DestroyData(dataPath);
        }
    }

    /// <summary>
    /// Also reselects the weapon so the menu shows the new stats before they are saved.
    /// </summary>
    public void SetValues(int Damage, float FireSpeed, int Ammo)
    {
        this.Damage = Damage;
        this.FireSpeed = FireSpeed;
        this.Ammo = Ammo;

        SelectWeapon();

        SaveData();
    }

    void SelectWeapon()
    {
        WM.SetWeaponParameters(this, mainItem.IsLocked());
    }

    public void SaveData()
    {
        WeaponValues Data = new WeaponValues(Damage, FireSpeed, Ammo);
        SerializationManager.SaveData(Data, dataPath);
    }

    public void LoadData()
    {
        WeaponValues Data = new WeaponValues();
        // Without a save the Inspector values are kept.
        if (SerializationManager.DataExist(dataPath))
        {
            Data = SerializationManager.LoadData(Data, dataPath) as WeaponValues;
            Damage = Data.damage;
            FireSpeed = Data.fireSpeed;
            Ammo = Data.ammo;
        }
    }
}

[Serializable]
public class WeaponValues
{
    public int damage;
    public float fireSpeed;
    public int ammo;

    public WeaponValues()
    {
    }

    public WeaponValues(int damage, float fireSpeed, int ammo)
    {
        this.damage = damage;
        this.fireSpeed = fireSpeed;
        this.ammo = ammo;
    }
}
