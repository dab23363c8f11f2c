/*
 * Runs the upgrade screen for the weapon and character currently chosen in their menus. Each
 * frame, Update finds their upgrade components and shows each upgrade button only when that item
 * is bought, not upgrading and below MaxUpgradeCount, and no other upgrade of its kind runs. It
 * also refreshes the countdown texts from times pushed in through SetLeftTimeW and SetLeftTimeC.
 * The buttons pass the item to UpgradeProcessor for confirmation. The static isUpgradingW and
 * isUpgradingC flags are set by UpgradeProcessor, cleared by the upgraded events and saved under
 * one key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;


public class UpgradeManager : MonoBehaviour
{
    public WeaponsMenu WMenu;
    public CharacterMenu CMenu;
    [Space(10)]
    [Header("UI")]
    [SerializeField]
    Text TextWLeftTime;
    [SerializeField]
    Text TextCLeftTime;
    [Space(10)]

    [SerializeField]
    Button UpgradeWeaponButton;
    [SerializeField]
    Button UpgradeCharacterButton;

    [Space(10)]
    [SerializeField]
    Scrollbar ScrollWTargetShootSpeed;
    [SerializeField]
    Scrollbar ScrollWTargetDamage;
    [SerializeField]
    Scrollbar ScrollWTargetAmmo;

    [Space(5)]
    [SerializeField]
    Scrollbar ScrollCTargetSpeed;
    [SerializeField]
    Scrollbar ScrollCTargetHealth;

    [Space(10)]
    [SerializeField]
    GameObject UpgradeWeaponEffect;
    [SerializeField]
    GameObject UpgradeCharacterEffect;

    [Space(10)]
    [SerializeField]
    Text TextWeaponLevel;
    [SerializeField]
    Text TextCharacterLevel;

    [Space(10)]
    [SerializeField]
    int MaxUpgradeCount = 3;
    float UpgradeCountCoefficient = 0.2f;

    [Space(10)]
    public bool DeleteData;

    WeaponsItem currentWtem;
    CharacterItem currentCItem;

    WeaponUpgradeItem WUI;
    CharacterUpgradeItem CUI;

    NTime LeftTimeW;
    NTime LeftTimeC;

    public static UpgradeManager UManager { get; set; }
    UpgradeProcessor UP;

    /// <summary>
    /// One key holds both flags.
    /// </summary>
    string dataPath = "SavePathManager";
    /// <summary>
    /// Static, so the one-weapon-at-a-time rule spans every weapon item.
    /// </summary>
    public static bool isUpgradingW { get; set; }
    public static bool isUpgradingC { get; set; }

    public int maxUpgradeCount { get { return MaxUpgradeCount; } }
    public float upgradeCountCoefficient { get { return UpgradeCountCoefficient; } }

    void Awake()
    {
        // Registered in Awake so UpgradeProcessor and the upgrade items can read UManager from
        // Start.
        UManager = this;
    }

    // Use this for initialization
    void Start()
    {
        UpgradeWeaponButton.onClick.AddListener(UpgradeWeapon);
        UpgradeCharacterButton.onClick.AddListener(UpgradeCharacter);

        UP = UpgradeProcessor.UProcessor;

        // Index 0 is the weapon effect and 1 the character effect; both start hidden.
        for (int i = 0; i < 2; i++)
            SetUPanels(false, i);

        // When any weapon finishes, the weapon flag is cleared and saved, which lets the upgrade
        // button appear again.
        WeaponUpgradeItem.WeaponUpgradedEvent += (object sender, UpgradeItem e) =>
        {
            isUpgradingW = false;
            SaveValue();
        };

        CharacterUpgradeItem.CharacterUpgradedEvent += (object sender, UpgradeItem e) =>
        {
            isUpgradingC = false;
            SaveValue();
        };

        // Deletion runs before LoadValue, so after a delete nothing is loaded and the flags keep
        // their current values.
        if (DeleteData)
        {
            DeleteUpgradeData();
            DeleteData = false;
        }

        LoadValue();
    }

    void DeleteUpgradeData()
    {
        if (SerializationManager.DataExist(dataPath))
        {
            SerializationManager.DestroyData(dataPath);
        }
    }

    /// <summary>
    /// Any index other than 0 or 1 does nothing, and a missing effect object is skipped.
    /// </summary>
    void SetUPanels(bool state, int index)
    {
        if (UpgradeWeaponEffect && index == 0)
        {
            UpgradeWeaponEffect.SetActive(state);
        }

        if (UpgradeCharacterEffect && index == 1)
        {
            UpgradeCharacterEffect.SetActive(state);
        }

    }

    // Update is called once per frame
    void Update()
    {
        currentWtem = WeaponsMenu.selectedItem;
        if (currentWtem)
        {
            // WUI and CUI are reassigned only when an item is chosen, so with nothing chosen they
            // keep the last component and the countdown still follows it.
            WUI = currentWtem.GetComponent<WeaponUpgradeItem>();
            if (WUI)
            {
                // Example: a bought weapon at 1 upgrade with MaxUpgradeCount 3 shows the button
                // only while neither it nor any other weapon is upgrading.
                UpgradeWeaponButton.gameObject.SetActive(!WUI.isUpgrading && WUI.isBought && WUI.upgradeCount < MaxUpgradeCount && !isUpgradingW);
                SetUPanels(WUI.isUpgrading, 0);
            }

            if (TextWeaponLevel)
            {
                TextWeaponLevel.text = string.Format("Level {0}", currentWtem.Level);
            }
        }



        currentCItem = CharacterMenu.currentI;
        if (currentCItem)
        {
            CUI = currentCItem.GetComponent<CharacterUpgradeItem>();
            if (CUI)
            {
                UpgradeCharacterButton.gameObject.SetActive(!CUI.isUpgrading && CUI.isBought && CUI.upgradeCount < MaxUpgradeCount && !isUpgradingC);
                SetUPanels(CUI.isUpgrading, 1);
            }

            if (TextCharacterLevel)
            {
                TextCharacterLevel.text = string.Format("Level {0}", currentCItem.Level);
            }
        }

        WeaponUpgradeParams();
        CharacterUpgradeParams();

        // ResetScrollUpgrade clears all five bars unless the chosen weapon is selected and
        // upgrading; in that case WeaponUpgradeItem refills the weapon bars every frame.
        if (currentWtem)
        {
            if (!currentWtem.isSelected)
            {
                ResetScrollUpgrade();
            }
            else if (WUI && !WUI.isUpgrading)
            {
                ResetScrollUpgrade();
            }
        }
        else
        {
            ResetScrollUpgrade();
        }

    }

    /// <summary>
    /// Called by UpgradeProcessor when an upgrade starts and by the event handlers when one ends.
    /// </summary>
    public void SaveValue()
    {
        isUpgradingData Data = new isUpgradingData(isUpgradingW, isUpgradingC);
        SerializationManager.SaveData(Data, dataPath);
    }

    void LoadValue()
    {
        isUpgradingData Data = new isUpgradingData();
        // With no save the static flags keep their current values.
        if (SerializationManager.DataExist(dataPath))
        {
            Data = SerializationManager.LoadData(Data, dataPath) as isUpgradingData;
            isUpgradingW = Data.UpgradeW;
            isUpgradingC = Data.UpgradeC;
        }
    }

    /// <summary>
    /// Formats the weapon countdown. Under a day with hours left it shows hours and two-digit
    /// minutes, for example "2 : 05 left". Under an hour it shows minutes and seconds. With days
    /// left it shows days and two-digit hours, for example "1 day and 03 left".
    /// </summary>
    void WeaponUpgradeParams()
    {
        if (WUI)
        {
            if (WUI.isUpgrading)
            {
                if (LeftTimeW != null)
                {
                    if (LeftTimeW.day == 0)
                    {
                        if (LeftTimeW.hour > 0)
                        {
                            if (LeftTimeW.minutes > 9)
                                TextWLeftTime.text = string.Format("{0} : {1} left", LeftTimeW.hour, LeftTimeW.minutes);
                            else
                                TextWLeftTime.text = string.Format("{0} : 0{1} left", LeftTimeW.hour, LeftTimeW.minutes);
                        }
                        else
                        {
                            if (LeftTimeW.seconds > 9)
                                TextWLeftTime.text = string.Format("{0} : {1} left", LeftTimeW.minutes, LeftTimeW.seconds);
                            else
                                TextWLeftTime.text = string.Format("{0} : 0{1} left", LeftTimeW.minutes, LeftTimeW.seconds);
                        }

                    }
                    else
                    {
                        if (LeftTimeW.hour > 9)
                            TextWLeftTime.text = string.Format("{0} day and {1} left", LeftTimeW.day, LeftTimeW.hour);
                        else
                            TextWLeftTime.text = string.Format("{0} day and 0{1} left", LeftTimeW.day, LeftTimeW.hour);
                    }
                }
            }

            // Hidden whenever no upgrade runs; the text keeps its last value until the next
            // upgrade rewrites it.
            TextWLeftTime.enabled = WUI.isUpgrading;
        }
    }

    /// <summary>
    /// Same countdown formatting as the weapon one, driven by LeftTimeC.
    /// </summary>
    void CharacterUpgradeParams()
    {
        if (CUI)
        {
            if (CUI.isUpgrading)
            {
                if (LeftTimeC != null)
                {
                    if (LeftTimeC.day == 0)
                    {
                        if (LeftTimeC.hour > 0)
                        {
                            if (LeftTimeC.minutes > 9)
                                TextCLeftTime.text = string.Format("{0} : {1} left", LeftTimeC.hour, LeftTimeC.minutes);
                            else
                                TextCLeftTime.text = string.Format("{0} : 0{1} left", LeftTimeC.hour, LeftTimeC.minutes);
                        }
                        else
                        {
                            if (LeftTimeC.seconds > 9)
                                TextCLeftTime.text = string.Format("{0} : {1} left", LeftTimeC.minutes, LeftTimeC.seconds);
                            else
                                TextCLeftTime.text = string.Format("{0} : 0{1} left", LeftTimeC.minutes, LeftTimeC.seconds);
                        }

                    }
                    else
                    {
                        if (LeftTimeC.hour > 9)
                            TextCLeftTime.text = string.Format("{0} day and {1} left", LeftTimeC.day, LeftTimeC.hour);
                        else
                            TextCLeftTime.text = string.Format("{0} day and 0{1} left", LeftTimeC.day, LeftTimeC.hour);
                    }
                }
            }

            TextCLeftTime.enabled = CUI.isUpgrading;
        }
    }

    /// <summary>
    /// Only a weapon selected in its Item is offered; the cost and duration come from its upgrade
    /// component.
    /// </summary>
    void UpgradeWeapon()
    {
        if (currentWtem.isSelected)
        {
            UP.SetUpgradeProcessor(WUI, currentWtem.mainItem.sprite, currentWtem.mainItem.Name, new UpgradeValues(currentWtem.FireSpeed, currentWtem.Damage, currentWtem.Ammo, WUI.duration), WUI.cost, WUI.duration);
        }
    }

    void UpgradeCharacter()
    {
        if (currentCItem.isSelected)
        {
            UP.SetUpgradeProcessor(CUI, currentCItem.mainItem.sprite, currentCItem.mainItem.Name, new UpgradeValues(currentCItem.Speed, currentCItem.Health, CUI.duration), CUI.cost, CUI.duration);
        }
    }

    /// <summary>
    /// Each bar's size is the target as a fraction of the menu maximum, for example 3.5 / 10 gives
    /// 0.35. Damage is cast to float so 25 / 100 gives 0.25 instead of integer 0.
    /// </summary>
    public void SetUpgradeItem(float targetFireSpeed, int targetDamage, float targetAmmo)
    {
        ScrollWTargetShootSpeed.size = targetFireSpeed / WMenu.MaxFireSpeed;
        ScrollWTargetDamage.size = (float)targetDamage / (float)WMenu.MaxDamage;
        ScrollWTargetAmmo.size = targetAmmo / WMenu.MaxAmmo;
    }

    /// <summary>
    /// Character bars, sized the same way against CMenu's maxima.
    /// </summary>
    public void SetUpgradeItem(float targetSpeed, int targetHealth)
    {
        ScrollCTargetSpeed.size = targetSpeed / CMenu.MaxSpeed;
        ScrollCTargetHealth.size = (float)targetHealth / CMenu.MaxHealth;
    }

    public void ResetScrollUpgrade()
    {
        ScrollWTargetShootSpeed.size = 0;
        ScrollWTargetDamage.size = 0;
        ScrollWTargetAmmo.size = 0;

        ScrollCTargetSpeed.size = 0;
        ScrollCTargetHealth.size = 0;
    }

    /// <summary>
    /// Stores the time left pushed by the upgrade item each frame; the countdown is drawn from it
    /// in WeaponUpgradeParams.
    /// </summary>
    public void SetLeftTimeW(NTime LeftTime)
    {
        LeftTimeW = LeftTime;
    }

    public void SetLeftTimeC(NTime LeftTime)
    {
        LeftTimeC = LeftTime;
    }
}

/// <summary>
/// Serializable pair of the weapon and character upgrading flags, saved under the manager's single
/// key.
/// </summary>
[Serializable]
public class isUpgradingData
{
    public bool UpgradeW;
    public bool UpgradeC;
    public isUpgradingData()
    {
    }

    public isUpgradingData(bool UpgradeW, bool UpgradeC)
    {
        this.UpgradeW = UpgradeW;
        this.UpgradeC = UpgradeC;
    }
}
