/*
 * Runs the timed upgrade of one weapon on the same object as its WeaponsItem. StartUpgrade, called
 * from UpgradeProcessor, sets a target time of now plus the duration and saves. While the weapon
 * is selected and upgrading, Update reports the time left and the target bars to UpgradeManager.
 * When NTime.Ready reports the target reached, Update raises WeaponUpgradedEvent, increments the
 * count and writes the raised stats into WeaponsItem. The flag, count and target time are saved
 * under UpdateID plus "Data".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Upgrade count: counter of the upgrades
/// Cost: Cost of a upgrade
/// Is upgrading: bool of processing of a upgrade
/// </summary>
[RequireComponent(typeof(WeaponsItem))]
public class WeaponUpgradeItem : MonoBehaviour
{
    int UpgradeCount;
    [SerializeField]
    int Cost;

    NTime TimeLeft;
    [SerializeField]
    public bool DurationPerCount;
    /// <summary>
    /// Inspector Duration kept so DurationPerCount can scale it: with 500 and two upgrades done,
    /// Duration becomes 500 * 3 = 1500.
    /// </summary>
    int StartDuration;
    NTime targetTime;

    [Space(10)]
    [SerializeField]
    GameObject UpgradePanel;

    /// <summary>
    /// Stats after the next step, recomputed every frame in Update.
    /// </summary>
    float newFireSpeed;
    /// <summary>
    /// Stats at the last completed step, the base each new step adds to; refreshed by
    /// SetWeaponValues after completion.
    /// </summary>
    float startFireSpeed;

    int newDamage;
    float startDamage;

    float newAmmo;
    float startAmmo;



    [Space(10)]
    public bool DestroySaveData;

    [SerializeField]
    public string UpdateID = "UpgradeID";

    bool IsUpgrading;

    [SerializeField]
    int Duration = 500;
    NTime NtimeDuration;

    [Space(5)]
    [SerializeField]
    [Range(1, 100)]
    float UpgradePorcent = 15;

    UpgradeManager UM;
    WeaponsItem WI;

    bool SetReady;

    public int upgradeCount { get { return UpgradeCount; } }
    public int cost { get { return Cost; } }
    public NTime timeLeft { get { return TimeLeft; } }
    public bool isUpgrading { get { return IsUpgrading; } }
    public bool isBought
    {
        get
        {
            if (WI)
            {
                return WI.isBought;
            }

            return false;
        }
    }

    public NTime duration { get { return NtimeDuration; } }
    /// <summary>
    /// Static, so one subscription hears every weapon's completion.
    /// </summary>
    public static event EventHandler<UpgradeItem> WeaponUpgradedEvent;



    // Use this for initialization
    void Start()
    {
        UM = UpgradeManager.UManager;
        WI = GetComponent<WeaponsItem>();
        // Captured before Update can scale Duration.
        StartDuration = Duration;
        NtimeDuration = new NTime(Duration);

        if (UpgradePanel)
        {
            UpgradePanel.SetActive(false);
        }

        SetWeaponValues();
        // Restores only the flag, count and target time; the stats themselves are read from
        // WeaponsItem.
        LoadData();
    }

    void SetWeaponValues()
    {
        newFireSpeed = WI.FireSpeed;
        newDamage = WI.Damage;
        newAmmo = WI.Ammo;

        startFireSpeed = WI.FireSpeed;
        startDamage = WI.Damage;
        startAmmo = WI.Ammo;
    }

    // Update is called once per frame
    void Update()
    {
        // One-shot Inspector toggle that deletes this item's saved progress.
        if (DestroySaveData)
        {
            DestroyData();
            DestroySaveData = false;
        }

        // Level is one above the completed count: no upgrades gives level 1.
        WI.Level = upgradeCount + 1;

        if (UpgradePanel)
        {
            UpgradePanel.SetActive(isUpgrading);
        }

        if (DurationPerCount)
        {
            Duration = StartDuration * (UpgradeCount + 1);
            NtimeDuration = new NTime(Duration);
        }

        // Example: start fire speed 2, MaxFireSpeed 10 and 15 percent give 2 + 1.5 = 3.5; damage
        // 10 with MaxDamage 100 gives 25, with the int cast dropping any fraction.
        newFireSpeed = startFireSpeed + (UM.WMenu.MaxFireSpeed * (UpgradePorcent / 100));
        newDamage = (int)(startDamage + (UM.WMenu.MaxDamage * (UpgradePorcent / 100)));
        newAmmo = startAmmo + (UM.WMenu.MaxAmmo * (UpgradePorcent / 100));

        // Progress is checked only while this weapon is selected. Because the target time is
        // absolute, an upgrade that ends while another weapon is chosen completes the next time
        // this one is selected.
        if (WI.isSelected)
        {
            if (IsUpgrading)
            {
                UM.SetUpgradeItem(newFireSpeed, newDamage, newAmmo);

                TimeLeft = NTime.GetLessTime(GameTime.currentTime, targetTime);
                UM.SetLeftTimeW(TimeLeft);

                if (targetTime != null)
                {
                    if (NTime.Ready(GameTime.currentTime, targetTime))
                    {
                        // The event fires before the count increments, so handlers see the old
                        // count. WI.SetValues saves the new stats, SetWeaponValues makes them the
                        // next base, and SaveData then persists the cleared flag.
                        CallEvent();
                        UpgradeCount++;
                        WI.SetValues(newDamage, newFireSpeed, (int)newAmmo);
                        SetWeaponValues();
                        WI.SaveData();
                        IsUpgrading = false;
                        SaveData();
                    }
                }
            }
        }
    }

    void DestroyData()
    {
        if (SerializationManager.DataExist(UpdateID + "Data"))
        {
            SerializationManager.DestroyData(UpdateID + "Data");
        }
    }

    /// <summary>
    /// The delegate is copied to a local before the null check, so a handler removed in between
    /// cannot cause a null call.
    /// </summary>
    protected virtual void CallEvent()
    {
        var handler = WeaponUpgradedEvent;
        if (handler != null)
        {

            handler(this, new UpgradeItem(this, new ItemPresent(WI.mainItem.name, WI.mainItem.sprite)));
        }
    }

    public void StartUpgrade()
    {
        // An absolute game time rather than a countdown, so after a reload the upgrade resumes
        // from the saved target.
        targetTime = GameTime.currentTime + NtimeDuration;
        IsUpgrading = true;
        SaveData();
    }

    private void SaveData()
    {
        WeaponUpgradeData Data = new WeaponUpgradeData(isUpgrading, upgradeCount, targetTime);
        SerializationManager.SaveData(Data, UpdateID + "Data");
    }

    private void LoadData()
    {
        // With no save the fields keep their defaults: not upgrading, count 0 and no target.
        WeaponUpgradeData Data = new WeaponUpgradeData();
        if(SerializationManager.DataExist(UpdateID + "Data"))
        {
            Data = SerializationManager.LoadData(Data, UpdateID + "Data")as WeaponUpgradeData;
            IsUpgrading = Data.isUpgrading;
            UpgradeCount = Data.upgradeCount;
            targetTime = Data.targetTime;
        }
    }
}

/// <summary>
/// Serializable record of one weapon's upgrade progress; the parameterless constructor gives
/// LoadData an object to fill.
/// </summary>
[Serializable]
public class WeaponUpgradeData
{
    public bool isUpgrading;
    public int upgradeCount;

    public NTime targetTime;

    public WeaponUpgradeData()
    {
    }

    public WeaponUpgradeData(bool isUpgrading, int upgradeCount, NTime targetTime)
    {
        this.isUpgrading = isUpgrading;
        this.upgradeCount = upgradeCount;
        this.targetTime = targetTime;
    }
}
