/*
 * Drives a confirmation panel for starting a weapon or character upgrade. UpgradeManager calls one
 * of the two SetUpgradeProcessor overloads. The overload fills in the name, sprite, coin balance,
 * cost and duration, remembers the chosen upgrade item and raises State. Update then shows or
 * hides the panel and its background from State every frame. The accept button charges the cost
 * and starts the remembered upgrade, the cancel button only closes the panel, and both forget the
 * remembered items. ItemPresent and UpgradeItem carry an item's name and sprite, with its upgrade
 * object, to handlers of the upgraded events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A display name and sprite, set only through the constructor; the parameterless constructor
/// leaves both null.
/// </summary>
public class ItemPresent
{
    string Name;
    Sprite Sprite;

    public ItemPresent()
    {
    }

    public ItemPresent(string Name, Sprite Sprite)
    {
        this.Name = Name;
        this.Sprite = Sprite;
    }

    public string name { get { return Name; } }
    public Sprite sprite { get { return Sprite; } }
}

/// <summary>
/// Event arguments for a finished upgrade: each constructor sets only one of the two upgrade kinds,
/// so the other property stays null and a handler can tell the kind by which one is set.
/// </summary>
public class UpgradeItem : EventArgs
{
    WeaponUpgradeItem WeaponUpgrade;
    CharacterUpgradeItem CharacterUpgrade;
    ItemPresent ItemUI;
    public UpgradeItem(WeaponUpgradeItem WeaponUpgrade, ItemPresent ItemUI)
    {
        this.WeaponUpgrade = WeaponUpgrade;
        this.ItemUI = ItemUI;
    }

    public UpgradeItem(CharacterUpgradeItem CharacterUpgrade, ItemPresent ItemUI)
    {
        this.CharacterUpgrade = CharacterUpgrade;
        this.ItemUI = ItemUI;
    }

    public WeaponUpgradeItem weaponUpgrade { get { return WeaponUpgrade; } }
    public CharacterUpgradeItem characterUpgrade { get { return CharacterUpgrade; } }
    public ItemPresent itemUI { get { return ItemUI; } }
}

public class UpgradeProcessor : MonoBehaviour
{
    [Header("UI")]
    public Text TextItemName;
    public Text TextCurrentMoney;
    public Text TextCost;
    public Text TextShowDuration;

    [Space(5)]
    public Image ImageCurrentItem;

    [Space(10)]
    public Button UpgradeButton;
    public Button CancelButton;

    [Space(10)]
    public DynamicPanel ProcessorPanel;
    public GameObject UpgradeProcessorBackground;

    NTime LeftTime;
    public static UpgradeProcessor UProcessor { get; set; }

    /// <summary>
    /// True while the panel should be visible; Update copies it to the panel and background each
    /// frame, so opening or closing only needs this flag changed.
    /// </summary>
    bool State;

    /// <summary>
    /// Set by the matching SetUpgradeProcessor overload and cleared by either button, so a
    /// confirmation acts only on the item offered since the last button press.
    /// </summary>
    WeaponUpgradeItem CurrentWUI;
    CharacterUpgradeItem CurrentCUI;

    UpgradeManager UM;

    void Awake()
    {
        // Registered in Awake so other components can read UProcessor from their own Start.
        UProcessor = this;
    }

    // Use this for initialization
    void Start()
    {
        // Read in Start, after the Awake calls have run, so UpgradeManager.UManager is already
        // assigned.
        UM = UpgradeManager.UManager;

        UpgradeButton.onClick.AddListener(UpgradeItem);
        CancelButton.onClick.AddListener(CancelUpgrade);

        // The background is optional and stays hidden until the first offer raises State.
        if (UpgradeProcessorBackground)
        {
            UpgradeProcessorBackground.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        ProcessorPanel.SetPanelState(State);

        if (UpgradeProcessorBackground)
        {
            UpgradeProcessorBackground.SetActive(State);
        }
    }

    /// <summary>
    /// Weapon overload. The duration text shows hours and minutes, for example 1 h 5 min gives
    /// "Duration 1 : 5 ".
    /// </summary>
    public void SetUpgradeProcessor(WeaponUpgradeItem UItem, Sprite currentSprite, string name, UpgradeValues targetValues, int Cost, NTime duration)
    {
        CurrentWUI = UItem;
        TextItemName.text = name;
        ImageCurrentItem.sprite = currentSprite;

        TextCurrentMoney.text = ItemsManager.Coins.ToString();
        TextCost.text = Cost.ToString();

        TextShowDuration.text = string.Format("Duration {0} : {1} ", duration.hour, duration.minutes);

        // The accept button is hidden when the coins, counted from the target balance, are below
        // the cost, for example 40 coins against a cost of 50.
        UpgradeButton.gameObject.SetActive(ItemsManager.IManager.IsEnough(Cost, Item.Types.Coins));

        State = true;
    }

    /// <summary>
    /// Character overload; same as the weapon one except the duration text shows minutes and
    /// seconds.
    /// </summary>
    public void SetUpgradeProcessor(CharacterUpgradeItem CItem, Sprite currentSprite, string name, UpgradeValues targetValues, int Cost, NTime duration)
    {
        CurrentCUI = CItem;
        TextItemName.text = name;
        ImageCurrentItem.sprite = currentSprite;

        TextCurrentMoney.text = ItemsManager.Coins.ToString();
        TextCost.text = Cost.ToString();

        TextShowDuration.text = string.Format("Duration {0} : {1} ", duration.minutes, duration.seconds);

        UpgradeButton.gameObject.SetActive(ItemsManager.IManager.IsEnough(Cost, Item.Types.Coins));

        State = true;
    }

    /// <summary>
    /// Closes the panel first. Each remembered item then starts only if no upgrade of its kind is
    /// running, per the static flags on UpgradeManager, and its count is below the maximum. If so,
    /// the item's own cost is charged, its timer starts, the flag is raised and the flags are
    /// saved. The raised flag blocks a second weapon or character upgrade until the upgraded event
    /// clears it.
    /// </summary>
    void UpgradeItem()
    {

        State = false;
        if (CurrentWUI && !UpgradeManager.isUpgradingW && CurrentWUI.upgradeCount < UM.maxUpgradeCount)
        {
            ItemsManager.IManager.BuySomething(CurrentWUI.cost, Item.Types.Coins);
            CurrentWUI.StartUpgrade();
            UpgradeManager.isUpgradingW = true;
            UM.SaveValue();
        }

        if (CurrentCUI && !UpgradeManager.isUpgradingC && CurrentCUI.upgradeCount < UM.maxUpgradeCount)
        {
            ItemsManager.IManager.BuySomething(CurrentCUI.cost, Item.Types.Coins);
            CurrentCUI.StartUpgrade();
            UpgradeManager.isUpgradingC = true;
            UM.SaveValue();
        }

        // Cleared whether or not an upgrade started, so a later click cannot act on a stale item.
        CurrentWUI = null;
        CurrentCUI = null;
    }

    void CancelUpgrade()
    {
        State = false;

        CurrentWUI = null;
        CurrentCUI = null;
    }

}
