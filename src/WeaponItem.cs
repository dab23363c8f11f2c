/*
 * One weapon entry in a shop list: it shows its name and side sprite, mirrors its ShopItem's
 * Selected state and drives a selection indicator. WeaponItemManager assigns Index in its Start
 * and keeps CurrentIndex. Clicking the button marks the ShopItem selected and sends Index to the
 * manager. Each Update calls Utilities.SetAlphaColor with 0.8 when CurrentIndex matches and 0
 * otherwise. The manager's upgrade methods write the stats and the upgrade counters.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ShopItem))]
public class WeaponItem : MonoBehaviour
{
    private WeaponItemManager WIM;

    [Header("Settings")]
    public string WeaponName = "Default Weapon";
    [Space(10)]
    public float WeaponShootSpeed = 4f;
    public int WeaponDamage = 20;
    public float WeaponScope = 40f;
    [Space(5)]
    public int WeaponBullets = 40;
    public int WeaponCartdrige = 100;

    public Sprite SpriteWeaponSide;
    public Sprite SpriteWeaponPerspective;
    [Space(10), Header("UI")]
    public Text TextWeaponName;
    public Image ImageWeaponImage;
    [Space(10)]
    public Button ButtonSelectWeaponItem;
    public Image ImageSelectIndicator;

    [System.NonSerialized] public ShopItem mainShopItem;
    [System.NonSerialized] public bool IsSelected;
    [System.NonSerialized] public int Index;

    [System.NonSerialized] public int UpgradeShootSpeedCount;
    [System.NonSerialized] public int UpgradeDamageCount;
    [System.NonSerialized] public int UpgradeScopeCount;

    // Start is called before the first frame update
    void Start()
    {
        WIM = WeaponItemManager.WeaponIM;
        mainShopItem = GetComponent<ShopItem>();
        ButtonSelectWeaponItem.onClick.AddListener(SelectItem);
        ImageSelectIndicator.color = Utilities.SetAlphaColor(ImageSelectIndicator.color, 0f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        TextWeaponName.text = WeaponName;
        ImageWeaponImage.sprite = SpriteWeaponSide;
        IsSelected = mainShopItem.Selected;
        // Index and CurrentIndex both start at 0, so the item numbered 0 reads as current until
        // another is clicked.
        if (WIM.CurrentIndex == Index)
        {
            ImageSelectIndicator.color = Utilities.SetAlphaColor(ImageSelectIndicator.color, 0.8f, 0.05f);
        }
        else
        {
            ImageSelectIndicator.color = Utilities.SetAlphaColor(ImageSelectIndicator.color, 0f, 0.05f);
        }
    }

    void SelectItem()
    {
        mainShopItem.Selected = true;
        WIM.SetIndex(Index);
    }

    public void UnselectItem()
    {
        mainShopItem.Selected = false;
    }
}
