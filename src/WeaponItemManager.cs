/*
 * Drives a weapon shop panel: it shows the current WeaponItem's stats and price, switches the
 * action button between Buy, Equip and Unequip, and keeps up to two equipped slots. Awake
 * publishes the static instance that items use, and Start numbers the items and wires the buttons.
 * Each Update takes the item whose Index equals CurrentIndex and refreshes the detail view and
 * buttons. It then fills a free slot if that item is equipped, redraws both slots and releases any
 * slot whose ShopItem is no longer equipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemManager : MonoBehaviour
{
    public static WeaponItemManager WeaponIM;
    [Space(10), Header("Settings")]
    public float MaxShootSpeed = 8f;
    public int MaxDamage = 100;
    public float MaxScope = 100f;
    [Space(10)]
    public float AddValuePorcent = 20f;

    public BuyProcessor BuyProcessor;
    [Space(10), Header("UI")]
    public Image ImageShowWeapon;
    public Text TextShowWeaponName;
    public Text TextShowWeaponFeatures;
    [Space(5)]
    public Image ImageCoin;
    public Text TextShowWeaponPrice;
    public GameObject PricePanel;
    [Space(10)]
    public Scrollbar ScrollShowShootSpeed;
    public Text TextShootSpeedValue;
    [Space(5)]
    public Scrollbar ScrollShowDamage;
    public Text TextDamageValue;
    [Space(5)]
    public Scrollbar ScrollShowScope;
    public Text TextScopeValue;
    [Space(10)]
    public Button ButtonEquipedWeapon1;
    public Image ImageEquipedWeapon1;
    public Text TextEquipedWeapon1Name;
    [Space(5)]
    public Button ButtonEquipedWeapon2;
    public Image ImageEquipedWeapon2;
    public Text TextEquipedWeapon2Name;
    [Space(10)]
    public Button ButtonAction;
    private Image ImageActionButton;
    public Text TextAction;
    [Space(10), Header("Button")]
    public Button ButtonUpgradeShootSpeed;
    public Button ButtonUpgradeDamage;
    public Button ButtonUpgradeScope;
    [Space(10)]
    public Sprite ClearSprite;
    [Space(10), Header("Items")]
    public WeaponItem[] WeaponItems;

    private WeaponItem TargetWeaponItem;
    private WeaponItem TargetWeaponEquiped1;
    private WeaponItem TargetWeaponEquiped2;
    /// <summary>
    /// FEquip and SEquip mark whether slot one and slot two hold a weapon; SetEquipedWeapons sets
    /// them, and ShowWeaponEquiped clears them when that weapon stops being equipped.
    /// </summary>
    private bool FEquip;
    private bool SEquip;

    [System.NonSerialized] public int CurrentIndex;

    private GeneralGameManager GGM;

    private void Awake()
    {
        WeaponIM = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        GGM = GeneralGameManager.GGManager;
        ButtonEquipedWeapon1.onClick.AddListener(Unequip1);
        ButtonEquipedWeapon2.onClick.AddListener(Unequip2);
        for (int i = 0; i < WeaponItems.Length; i++)
        {
            // Indices follow array order, so a CurrentIndex of 0 selects the first entry of
            // WeaponItems until an item is clicked.
            WeaponItems[i].Index = i;
        }
        ButtonAction.onClick.AddListener(ItemsAction);
        ImageActionButton = ButtonAction.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        //Get target item
        foreach (WeaponItem item in WeaponItems)
        {
            // With no break, the loop scans all items and the last match wins.
            if (item.Index == CurrentIndex)
            {
                TargetWeaponItem = item;
            }
        }
        if (TargetWeaponItem)
        {
            SetWeaponTargetValues();
        }
        //Update target values and UI
        SetButtonStates();
        //Set equiped weapon into
        if (TargetWeaponItem)
        {
            if (TargetWeaponItem.mainShopItem.Equiped)
            {
                SetEquipedWeapons();
            }
        }
        // Runs every frame, so slot visuals and the release of unequipped weapons happen whichever
        // item is current.
        ShowWeaponEquiped();
        //Control action button show
        if (TargetWeaponItem.mainShopItem.Equiped)
        {
            ButtonAction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills slot one first and slot two only once slot one is taken; each check against the other
    /// slot keeps one weapon from occupying both. Example: equipping A sets slot one. On the next
    /// frame A is still current and equipped, FEquip is true and A equals slot one, so slot two
    /// stays empty.
    /// </summary>
    void SetEquipedWeapons()
    {
        if (!FEquip)
        {
            if(TargetWeaponItem != TargetWeaponEquiped2)
            {
                TargetWeaponEquiped1 = TargetWeaponItem;
                FEquip = true;
            }
        }
        else
        {
            if(!SEquip)
            {
                if(TargetWeaponItem != TargetWeaponEquiped1)
                {
                    TargetWeaponEquiped2 = TargetWeaponItem;
                    SEquip = true;
                }
            }
        }
    }

    void ShowWeaponEquiped()
    {
        if (TargetWeaponEquiped1)
        {
            ImageEquipedWeapon1.sprite = TargetWeaponEquiped1.SpriteWeaponPerspective;
            TextEquipedWeapon1Name.text = TargetWeaponEquiped1.WeaponName;
        }
        else
        {
            ImageEquipedWeapon1.sprite = ClearSprite;
            TextEquipedWeapon1Name.text = string.Empty;
        }
        if (TargetWeaponEquiped2)
        {
            ImageEquipedWeapon2.sprite = TargetWeaponEquiped2.SpriteWeaponPerspective;
            TextEquipedWeapon2Name.text = TargetWeaponEquiped2.WeaponName;
        }
        else
        {
            ImageEquipedWeapon2.sprite = ClearSprite;
            TextEquipedWeapon2Name.text = string.Empty;
        }
        // Release happens after drawing, so a weapon unequipped this frame still shows in its slot
        // until the next frame.
        if (TargetWeaponEquiped1)
        {
            if (!TargetWeaponEquiped1.mainShopItem.Equiped)
            {
                TargetWeaponEquiped1 = null;
                FEquip = false;
            }
        }
        if (TargetWeaponEquiped2)
        {
            if (!TargetWeaponEquiped2.mainShopItem.Equiped)
            {
                TargetWeaponEquiped2 = null;
                SEquip = false;
            }
        }
    }

    /// <summary>
    /// Only flags the ShopItem; a later pass of ShowWeaponEquiped clears the slot itself.
    /// </summary>
    void Unequip1()
    {
        if (TargetWeaponEquiped1)
            TargetWeaponEquiped1.mainShopItem.Equiped = false;
    }

    void Unequip2()
    {
        if (TargetWeaponEquiped2)
            TargetWeaponEquiped2.mainShopItem.Equiped = false;
    }

    /// <summary>
    /// Each upgrade overwrites the current item's stat with the passed value and increments the
    /// matching counter.
    /// </summary>
    void UpgradeShootSpeed(float NewSP)
    {
        TargetWeaponItem.WeaponShootSpeed = NewSP;
        TargetWeaponItem.UpgradeShootSpeedCount++;
    }

    void UpgradeDamage(float NewDmg)
    {
        // The cast truncates, so 37.9 becomes 37.
        TargetWeaponItem.WeaponDamage = (int)NewDmg;
        TargetWeaponItem.UpgradeDamageCount++;
    }

    void UpgradeScope(float NewSpe)
    {
        TargetWeaponItem.WeaponScope = NewSpe;
        TargetWeaponItem.UpgradeScopeCount++;
    }

    void SetButtonStates()
    {
        // Not bought: offer Buy and hide the upgrade buttons. Bought: show them again.
        if (!TargetWeaponItem.mainShopItem.Bought) //Bought value false
        {
            ImageActionButton.color = Color.green;
            TextAction.text = "Buy"; 
            ButtonAction.gameObject.SetActive(true);
            SetUpgradeButtons(false);
        }
        else //Bought value true
        {
            SetUpgradeButtons(true);
            if(!TargetWeaponItem.mainShopItem.Equiped) //Equiped value false
            {
                // Equip is offered only while a slot is free; with both slots taken, the button is
                // hidden.
                if (!FEquip || !SEquip)
                {
                    ImageActionButton.color = Color.blue;
                    TextAction.text = "Equip";
                    ButtonAction.gameObject.SetActive(true);
                }
                else
                {
                    ButtonAction.gameObject.SetActive(false);
                }
            }
            else //Equiped value true
            {
                ImageActionButton.color = Color.red;
                TextAction.text = "Unequip";
                ButtonAction.gameObject.SetActive(true);
            }
        }
    }

    void SetUpgradeButtons(bool State)
    {
        ButtonUpgradeShootSpeed.gameObject.SetActive(State);
        ButtonUpgradeDamage.gameObject.SetActive(State);
        ButtonUpgradeScope.gameObject.SetActive(State);
    }

    void SetWeaponTargetValues() //Target weapon
    {
        ImageShowWeapon.sprite = TargetWeaponItem.SpriteWeaponPerspective;
        TextShowWeaponName.text = TargetWeaponItem.WeaponName;
        // Shown as bullets/cartridge, for example 40/100 with the defaults.
        TextShowWeaponFeatures.text = TargetWeaponItem.WeaponBullets.ToString() + "/" + TargetWeaponItem.WeaponCartdrige.ToString();
        // A true CointType shows the diamond sprite and a bare number; false shows the cash sprite
        // and a trailing dollar sign.
        if (TargetWeaponItem.mainShopItem.CointType)
        {
            ImageCoin.sprite = GGM.DiamondSprite;
            TextShowWeaponPrice.text = TargetWeaponItem.mainShopItem.ItemPrice.ToString();
        }
        else
        {
            ImageCoin.sprite = GGM.CashSprite;
            TextShowWeaponPrice.text = TargetWeaponItem.mainShopItem.ItemPrice.ToString() + "$";
        }
        // Price visuals disappear once the item is bought; PricePanel is optional and skipped when
        // unassigned.
        ImageCoin.enabled = !TargetWeaponItem.mainShopItem.Bought;
        TextShowWeaponPrice.enabled = !TargetWeaponItem.mainShopItem.Bought;
        if (PricePanel)
        {
            PricePanel.SetActive(!TargetWeaponItem.mainShopItem.Bought);
        }
        //shootspeed values
        float TargetSSValue = (TargetWeaponItem.WeaponShootSpeed * 100f / MaxShootSpeed) * 0.01f;
        // The target fill is the stat divided by its max, because the *100 and *0.01 cancel: 4 / 8
        // = 0.5. The bar moves at 1.5 units per second (0.02 * 75), so an empty bar reaches 0.5 in
        // about a third of a second.
        ScrollShowShootSpeed.size = Mathf.MoveTowards(ScrollShowShootSpeed.size, TargetSSValue, (0.02f * Time.deltaTime) * 75f);
        TextShootSpeedValue.text = TargetWeaponItem.WeaponShootSpeed.ToString("F1");
        //Damage values
        float TargetDValue = (TargetWeaponItem.WeaponDamage * 100f / MaxDamage) * 0.01f;
        // Same ratio: the default damage of 20 against a max of 100 gives 0.2.
        ScrollShowDamage.size = Mathf.MoveTowards(ScrollShowDamage.size, TargetDValue, (0.02f * Time.deltaTime) * 75f);
        TextDamageValue.text = TargetWeaponItem.WeaponDamage.ToString();
        //Scope values
        float TargetSValue = (TargetWeaponItem.WeaponScope * 100f / MaxScope) * 0.01f;
        ScrollShowScope.size = Mathf.MoveTowards(ScrollShowScope.size, TargetSValue, (0.02f * Time.deltaTime) * 75f);
        TextScopeValue.text = TargetWeaponItem.WeaponScope.ToString("F1") + "m";
    }

    /// <summary>
    /// Only stores the index; Update picks the matching item on its next run.
    /// </summary>
    public void SetIndex(int IndexValue)
    {
        CurrentIndex = IndexValue;
    }

    void ItemsAction()
    {
        // Buying is handed to BuyProcessor with the item's ShopItem, sprite, name and currency
        // flag; this class does not mark the item bought itself.
        if (!TargetWeaponItem.mainShopItem.Bought)
        {
            BuyProcessor.SetBuyProcessor(TargetWeaponItem.mainShopItem, TargetWeaponItem.SpriteWeaponPerspective,
                TargetWeaponItem.WeaponName, TargetWeaponItem.mainShopItem.CointType);
        }
        else
        {
            // Toggles through ShopItem.SetEquip; later Updates pick up the change through
            // SetEquipedWeapons and ShowWeaponEquiped.
            if (!TargetWeaponItem.mainShopItem.Equiped)
            {
                TargetWeaponItem.mainShopItem.SetEquip(true);
            }
            else
            {
                TargetWeaponItem.mainShopItem.SetEquip(false);
            }
        }
    }
}
