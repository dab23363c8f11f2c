/*
 * Drives the weapon detail panel. SetWeaponParameters stores the chosen WeaponsItem and its stats.
 * Each Update eases the damage, fire-speed and ammo bars toward their share of the configured
 * maximums, and refreshes the name, level, lock, state icon and action button from currentI. Every
 * UpdateSelectedRate seconds it scans the ItemsManager data at DataIndex for the selected item.
 * The action button buys an unbought, unlocked weapon with coins or gems, or equips a bought one.
 * Before equipping, it unequips a random equipped weapon when ItemsManager reports no free slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsMenu : MonoBehaviour
{
	public static WeaponsMenu WMenu;

	public Text
		TextWeaponName,
		WeaponLevel, 
		TextDamageValue, 
		TextFireSpeedValue,
		TextScopeValue, 
		TextLevelRequire;

	public Image WeaponImage;

	[Header("Weapon Parameters")]
	[Space(10)]
	public float SmoothSpeed = 0.02f;

	[Space(5)]
	public int MaxDamage = 200;
	public float MaxFireSpeed = 6f;
	public int MaxAmmo = 300;
	private int WDamage, WAmmo;
	private float WFireSpeed;

	[Space(10)]
	public GameObject Lock;
	public Image ImageState;		
	public Scrollbar ScrollDamage, ScrollFireSpeed, ScrollAmmo;

	[Space(10)]
	public Button ButtonUpgrade, ActionButton;
	public Text TextActionButton;

	[Space(5)]
	public int DataIndex;
	public float UpdateSelectedRate = 0.5f;
	private float NextSelected;

	[Space(10)]
	[Header("Words")]
	public string ClearWord = "Clear";
	public string EquipWord = "Equip";
	public string BuyWord = "Buy";

	/// <summary>
	/// These fields are static, so every instance shares them.
	/// </summary>
	public static WeaponsItem currentI;
	public static WeaponsItem selectedItem;

	private bool locked, SomeItemBuy;
	public bool someItemBuy{ get{ return SomeItemBuy; } }

	private ItemsManager IM;

	void Awake()
	{
		WMenu = this;
	}

	void Start()
	{
		IM = ItemsManager.IManager;

		ButtonUpgrade.onClick.AddListener (() => UpgradeWeapon ());
		ActionButton.onClick.AddListener (() => EquipUnequip ());
		ClearUI ();
	}

	void Update()
	{
		if(currentI && currentI.isBought)
			SomeItemBuy = true;

		// A zero stat skips its bar, leaving the previous bar size and text in place.
		if(WDamage != 0)
		{
			// This is integer maths, so the percentage truncates before scaling. For example,
			// damage 150 with MaxDamage 200 gives 75, a bar size of 0.75; 199 of 1000 gives 19,
			// not 19.9.
			ScrollDamage.size =
				Mathf.MoveTowards (ScrollDamage.size, (WDamage * 100 / MaxDamage) * 0.01f, SmoothSpeed);

			TextDamageValue.text = WDamage.ToString ();
		}

		if(WFireSpeed != 0)
		{
			// Float division here keeps fractions, so fire speed 3 of 6 gives 0.5.
			ScrollFireSpeed.size =
				Mathf.MoveTowards (ScrollFireSpeed.size, (WFireSpeed * 100 / MaxFireSpeed) * 0.01f, SmoothSpeed);

			TextFireSpeedValue.text = WFireSpeed.ToString ();
		}

		if(WAmmo != 0)
		{
			ScrollAmmo.size =
				Mathf.MoveTowards (ScrollAmmo.size, (WAmmo * 100 / MaxAmmo) * 0.01f, SmoothSpeed);

			TextScopeValue.text = WAmmo.ToString ();
		}

		if (currentI)
		{
			if (locked) TextLevelRequire.text = "Require Level " + currentI.mainItem.LevelRequire;
			else TextLevelRequire.text = string.Empty;

			Lock.SetActive (locked);
			ImageState.enabled = !locked;
				
			ImageState.sprite = currentI.mainItem.IsInUse () ? IM.SpriteCheck : IM.ClearSprite;
			TextWeaponName.text = currentI.mainItem.Name;
			if(currentI.mainItem.IsBought())
				TextActionButton.text = currentI.mainItem.IsInUse () ? ClearWord : EquipWord;
			else TextActionButton.text = BuyWord;
			WeaponLevel.text = "Level " + currentI.Level;

			WeaponImage.sprite = currentI.mainItem.sprite2;

			// The action button is hidden while the weapon is in use.
			if(!currentI.mainItem.IsInUse())
				ActionButton.gameObject.SetActive (true);
			else ActionButton.gameObject.SetActive (false);
		}

		if(Time.time > NextSelected)
		{
			NextSelected = Time.time + UpdateSelectedRate;
			SetSelectedItem ();
		}
	}

	void SetSelectedItem()
	{
		// If several items are selected, the last one wins; if none is, selectedItem keeps its old
		// value.
		for(int i = 0; i < IM.Data[DataIndex].Items.Length; i++)
		{
			if(IM.Data[DataIndex].Items[i].selected)
				selectedItem = IM.Data[DataIndex].Items [i].GetComponent<WeaponsItem> ();
		}
	}

	public void SetWeaponParameters(WeaponsItem item, bool lockState)
	{		
		WDamage = item.Damage;
		WFireSpeed = item.FireSpeed;
		WAmmo = item.Ammo;

		currentI = item;
		locked = lockState;

		// SendMessage calls CallEvent on components of this GameObject; with the default option,
		// Unity logs an error when none has it.
		SendMessage("CallEvent");
	}

	void ClearUI()
	{
		WeaponImage.sprite = IM.ClearSprite;
		TextWeaponName.text = string.Empty;
		TextActionButton.text = string.Empty;
		WeaponLevel.text = string.Empty;

		Lock.SetActive (false);
		ImageState.enabled = false;

		ScrollDamage.size = 0;
		TextDamageValue.text = 0.ToString ();

		ScrollFireSpeed.size = 0;
		TextFireSpeedValue.text = 0.ToString ();

		ScrollAmmo.size = 0;
		TextScopeValue.text = 0.ToString ();
	}

	void UpgradeWeapon()
	{
	}

	void EquipUnequip()
	{
		if(!currentI)
			return;

		if (!currentI.mainItem.IsBought()) 
		{
			if(!currentI.mainItem.IsLocked())
			{
				if (currentI.mainItem.MoneyType == Item.Types.Coins) {
					IM.IProcessor.ProcessBuy (currentI.mainItem, false);
				} else if (currentI.mainItem.MoneyType == Item.Types.Gems) {
					IM.IProcessor.ProcessBuy (currentI.mainItem, true);
				}
			}
		} else {
			if (!currentI.mainItem.IsInUse ()) {
				if (!IM.IsPosibleEquip (currentI.mainItem.ItemIndex)) {
					// Integer Random.Range excludes its upper bound, so the index runs from 0 to
					// Length-1.
					int index = Random.Range (0, IM.Data [currentI.mainItem.ItemIndex].EquipedI.Length);
					IM.Data [currentI.mainItem.ItemIndex].EquipedI [index].Unequip ();
				}
				// currentEquip is passed by ref, so EquipEvent can change that field on the item
				// directly.
				IM.EquipEvent (ref currentI.mainItem.currentEquip, currentI.mainItem, currentI.mainItem.ItemIndex);
			}
		}
	}
}
