/*
 * Each Item is one store entry in one category. Start loads its saved bought, in-use and unlock
 * flags under a key built from its category index and order. Every frame, Update recomputes the
 * level lock from LevelManager.CurrentLevel and refreshes its panels, texts and state icon, using
 * sprites held by ItemsManager. ItemsManager.Awake must stamp ItemIndex, ItemOrder and DeleteData
 * before Start runs, because those fields form the save key. BuyItem and Equip change the flags
 * and write them back, and the first unlocked frame sends one unlock notice that is saved so it
 * does not repeat.
 */
using UnityEngine;


using UnityEngine.UI;

public class Item : MonoBehaviour
{
	public enum Types : int {Coins, Gems};
	/// <summary>
	/// Cached ItemsManager singleton; Update reads the padlock, check, clear and X sprites from it.
	/// </summary>
	private ItemsManager IM;
	[Space (10)] [Header("Parameters")]
	public string Name = "Default Item";
	public int Price = 10;
	public Types MoneyType;
	/// <summary>
	/// Category index into ItemsManager.Data, overwritten in ItemsManager.Awake; with ItemOrder it
	/// forms the save key "Item" + index + order.
	/// </summary>
	public int ItemIndex;
	public int ItemOrder;
	
	private UnlockAction UA;
	
	[Space (10)] [Header ("UI")]
	public Button ButtonItem;
	public Image ImageLevelLock;
	public Image ImageSelected;
	[Space (5)]
	public Text TextName;
	public Text TextPrice;
	public Text TextLevelRequire;
	public Image ImageItemState;
	public Image ImageItem;
	
	public int LevelRequire;
	
	public GameObject LevelRequirePanel;
	public GameObject PricePanel;
	
	public Sprite sprite,sprite2;
	
	/// <summary>
	/// Bought and InUse come from saved data. Locked is loaded too, but Start and Update replace it
	/// with the level comparison.
	/// </summary>
	bool Bought;
	bool InUse;
	bool Locked;

	[Space (10)]
	public int IndexPrefab;
	
	public EquipItem currentEquip;

	[Space (10)]
	public bool DeleteData;

    bool Selected;

	/// <summary>
	/// Set once the unlock notice has been sent; it is saved, so the notice fires once across
	/// sessions.
	/// </summary>
	bool SetUnlocked;

    public bool selected { get { return Selected; } }

    /// <summary>
    /// True only when both WeaponsMenu.currentI and CharacterMenu.currentI exist and either one's
    /// mainItem is this item. With just one menu present it is false even if that menu points here.
    /// </summary>
    public bool isSelected
    {
        get
        {
            if (WeaponsMenu.currentI && WeaponsMenu.currentI.mainItem || CharacterMenu.currentI && CharacterMenu.currentI.mainItem)
            {
                if (WeaponsMenu.currentI && CharacterMenu.currentI)
                {
                    if (WeaponsMenu.currentI.mainItem == this || CharacterMenu.currentI.mainItem == this)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }

    void Start()
	{
		//Create referencie;
		IM = ItemsManager.IManager;
		UA = UnlockAction.UAction;
		//Set listener to button, start load data and check lock state
		ButtonItem.onClick.AddListener(SelectItem);

		// Runs before the lock check, so the loaded Locked value is immediately replaced by the
		// current level comparison.
		LoadData();
		
		Locked = (LevelManager.CurrentLevel < LevelRequire);

        if (LevelRequirePanel)
            LevelRequirePanel.SetActive(Locked);
	}
	
	
	public void DestroyData ()
	{
		SerializationManager.DestroyData("Item" + ItemIndex.ToString() + ItemOrder.ToString());
	}
	
	
	/// <summary>
	/// When DeleteData is set, the record is erased instead of read, leaving all flags at their
	/// defaults.
	/// </summary>
	void LoadData ()
	{
		if (!DeleteData)
		{
			ItemSaveData ISD = new ItemSaveData();

			if (SerializationManager.DataExist("Item" + ItemIndex.ToString() + ItemOrder.ToString()))
			{

				ISD = SerializationManager.LoadData(ISD,"Item" + ItemIndex.ToString() + ItemOrder.ToString()) as ItemSaveData;
			
				if (ISD != null)
				{
					Bought = ISD.Bought;
					InUse = ISD.InUse;
					Locked = ISD.Locked;
					
					SetUnlocked = ISD.SUnlock;
					
					// The equip slot is reattached by GameObject name only when the item was in
					// use, so a slot with that saved name must exist in the scene.
					if (ISD.EquipName != string.Empty && InUse)
					{
						currentEquip = GameObject.Find(ISD.EquipName).GetComponent<EquipItem>();
					}
				}
	
			}
		}
		else
		{
			SerializationManager.DestroyData("Item" + ItemIndex.ToString() + ItemOrder.ToString());
		}
	}

    void Update()
    {
        //Update lock state and state UI levelPanel
        Locked = (LevelManager.CurrentLevel < LevelRequire);

			if (LevelRequirePanel)
				LevelRequirePanel.SetActive(Locked);
    
			
			//Update panel price and show state name
			if (PricePanel)
				PricePanel.SetActive(!Bought);
								
			if (TextName)
				TextName.gameObject.SetActive(Bought);
			
			//Update sprie
			if (ImageItem)
				ImageItem.sprite = sprite;
								
	        //Check if the level already unlocked and sent and action for next level
			if (!Locked && !SetUnlocked)
			{
				UA.SetUnlockAction(ItemIndex,Name,sprite);
				SetUnlocked = true;
				
				SaveData(InUse);
			}
			
			//Update text UI
			if (TextName)
				TextName.text = Name;
				  
			if (TextPrice)
				TextPrice.text = Price.ToString();
			
			if (TextLevelRequire)
				TextLevelRequire.text = Locked ? LevelRequire.ToString() : string.Empty;
					  
			if (ImageLevelLock)
				ImageLevelLock.enabled = Locked ? true : false;
	
			//Check if the item is selected in the reference script
			if (WeaponsMenu.currentI && WeaponsMenu.currentI.mainItem || CharacterMenu.currentI && CharacterMenu.currentI.mainItem)
			{
				if (WeaponsMenu.currentI && CharacterMenu.currentI)
				{	
					if (ImageSelected)
                      ImageSelected.enabled = (WeaponsMenu.currentI.mainItem == this || CharacterMenu.currentI.mainItem == this) ? true : false;

                    // Selected only changes when both menus exist; otherwise it keeps its last
                    // value while the highlight image is turned off.
                    Selected = (WeaponsMenu.currentI.mainItem == this || CharacterMenu.currentI.mainItem == this) ? true : false;
                }
				else
					if (ImageSelected)
						ImageSelected.enabled = false;
			}
			else
				if (ImageSelected)
					ImageSelected.enabled = false;
			
			//Set sprite state of the item (bought,unlocked,inuse)
			if (Bought)
			{
				// State icon: bought and unlocked shows the check if in use, else the clear
				// sprite; locked shows the padlock whether bought or not; unbought and unlocked
				// shows the X.
				if (!Locked)
					ImageItemState.sprite = InUse ? IM.SpriteCheck : IM.ClearSprite;
				else
					ImageItemState.sprite = IM.SpritePadlock;
			}
			else
			{
				ImageItemState.sprite = Locked ? IM.SpritePadlock : IM.SpriteX;
			}
    } 

    public bool IsSelected()
	{
		return Selected;
	}
	
	public bool IsBought()
	{
		return Bought;
	}
	
	public bool IsInUse()
	{
		return InUse;
	}
	
	public bool IsLocked()
	{
		return Locked;
	}
	
	/// <summary>
	/// Buying also marks the item in use. The equip slot is assigned afterwards by
	/// ItemsManager.EquipEvent, which writes into currentEquip.
	/// </summary>
	public void BuyItem ()
	{
		Bought = true;
		InUse = true;
		
		SaveData(InUse);
	}
	
	public void UnlockItem ()
	{
		// Update recomputes Locked from the level each frame, so this lasts at most until the next
		// Update.
		Locked = false;
	}
	
	/// <summary>
	/// With state true the current slot's name is stored when there is one. With false an empty
	/// name is stored, so the next load reattaches no slot.
	/// </summary>
	void SaveData (bool state)
	{
		if (state)
		{
				ItemSaveData ISD = currentEquip ? 
				
				new ItemSaveData(InUse,Bought,Locked,currentEquip.name,SetUnlocked) : 
				new ItemSaveData(InUse,Bought,Locked,string.Empty,SetUnlocked);

				SerializationManager.SaveData(ISD,"Item" + ItemIndex.ToString() + ItemOrder.ToString());
		}
		else
		{
			ItemSaveData ISD = new ItemSaveData(InUse,Bought,Locked,string.Empty,SetUnlocked);
			
			SerializationManager.SaveData(ISD,"Item" + ItemIndex.ToString() + ItemOrder.ToString());
		}
	}
	
	public void Equip(bool State)
	{
		InUse = State;
		
		SaveData(State);
		
		// Cleared after saving; the saved record already holds an empty slot name.
		if (!State)
			currentEquip = null;
	}
	
	void SelectItem ()
	{
		return;
	}
}

/// <summary>
/// Serialized form of an Item's flags; the parameterless constructor serves as the target passed to
/// SerializationManager.LoadData.
/// </summary>
[System.Serializable] 
public class ItemSaveData
{
	public bool InUse;
	public bool Bought;
	public bool Locked;

	public string EquipName;
	
	public bool SUnlock;
	
    public ItemSaveData(bool InUse, bool Bought, bool Locked, string EquipName, bool SUnlock)
	{ 
		this.InUse = InUse;
		this.Bought = Bought;
		this.Locked = Locked;
		this.EquipName = EquipName;
		this.SUnlock = SUnlock;
	}

    public ItemSaveData() { }
}
