/*
 * Store singleton. Awake registers the instance and stamps every Item with its category index,
 * order and delete flag before the items' Start runs. Money is kept as a target (TCoins, TGems)
 * that changes at once and is saved, plus a displayed value (Coins, Gems) that FixedUpdate steps
 * toward the target, scaled by the size of the last change. FixedUpdate also counts in-use items
 * per category against EquipLimits for IsPosibleEquip. EquipEvent places a bought item in its
 * category's first free slot.
 */
using UnityEngine;
using UnityEngine.UI;


//Script for control the items and the money of the store

[RequireComponent(typeof(AudioSource))]
public class ItemsManager : MonoBehaviour
{
	//Singleton
    static ItemsManager iManager;
	
	/// <summary>
	/// Null until this component's Awake has run.
	/// </summary>
	public static ItemsManager IManager
	{
		get
		{
			return iManager;
		}
	}
	
	//Path for save data
	static string SaveDataCoins = "coinsPath";
	static string SaveDataGems = "gemsPath";	
	static string SaveDataStart = "FirstReward";
	
	//Static variables for access to the diferents amounts of the money
	public static int GeneralLevel;
	public static int Coins;
    public static int Gems;
	
	/// <summary>
	/// Target balances: every add, spend and save acts on these, while Coins and Gems only animate
	/// toward them.
	/// </summary>
	static int TCoins;
	static int TGems;
	
    public int StartCoins = 100;
    public int StartGems;
	
	[Space (5)]
	public bool SetStartValues;
	
	//String for unity editor
	public static string saveDataCoins
    {
        get
        {
            return SaveDataCoins;
        }
    }
	
	public static string saveDataGems
    {
        get
        {
            return SaveDataGems;
        }
    }
	
	public static string saveDataStart
    {
        get
        {
            return SaveDataStart;
        }
    }
	
	[Space (10)]
	public Sprite CoinSprite;
	public Sprite GemSprite;
	
	[Space (10)]
	public Sprite SpritePadlock;
	public Sprite SpriteCheck;
	public Sprite SpriteX;
	public Sprite ClearSprite;
	
	[Space (10)]
	public Sprite[] ItemSprites;
	
	[Space (10)]
	public ItemProcessor IProcessor;
	
	
	[Space (10)]
	public AudioClip BuySound;
	
	[Space(10)]
	public AdvancedSettings Settings;

	[Space (10)]
	public ItemsAndEquiped[] Data;
	
	bool[] SetCount;	
	
	AudioSource Audio;
	
	
	/// <summary>
	/// Absolute gap between target and displayed value at the last change; FixedUpdate scales its
	/// step by it.
	/// </summary>
	float DifferenceC;
	float DifferenceG;
	
	/// <summary>
	/// True after SetCoins, SetGems, AddCoins or AddGems, false after BuySomething; it picks the
	/// add or subtraction speeds for both currencies at once.
	/// </summary>
	bool changeState;
	
	int[] EquipedCounts;
	
	/// <summary>
	/// Needs one entry per Data category, since FixedUpdate indexes it by category.
	/// </summary>
	public int[] EquipLimits;

    bool CanEquip;

	/// <summary>
	/// All false until the first FixedUpdate has counted equipped items.
	/// </summary>
	bool[] CanEquips;
	
	/// <summary>
	/// Marks which items in each category are already counted as equipped, so each is counted once;
	/// the second size is the largest item count of any category.
	/// </summary>
	bool[,] SetCounts;
	
	[Space (10)]
	public bool DeleteData;
	
	void Awake ()
	{		
		iManager = this;
		
		//Set the path automatic
		for (int i = 0 ; i < Data.Length ; i++)
		{
			// Stamping here gives each item its save key before its own Start loads data.
			for (int o = 0 ; o < Data[i].Items.Length ; o++)
			{
				Data[i].Items[o].ItemIndex = i;
				Data[i].Items[o].ItemOrder = o;
				Data[i].Items[o].DeleteData = DeleteData;
			}
			
			for (int o = 0 ; o < Data[i].EquipedI.Length ; o++)
			{
				Data[i].EquipedI[o].DeleteData = DeleteData;
			}
		}
	}
	
	void DeleteSaveData ()
	{
		if (SerializationManager.DataExist(SaveDataStart))
			SerializationManager.DestroyData(SaveDataStart);
	}

    void Start()
    {
		Audio = GetComponent<AudioSource>();
		
		//Create referencie
		CanEquips = new bool[Data.Length];
		int MaxItems = 0;
		for (int i = 0 ; i < Data.Length ; i++)
			MaxItems = Mathf.Max(MaxItems, Data[i].Items.Length);
		SetCounts = new bool[Data.Length,MaxItems];
		EquipedCounts = new int[Data.Length];
		
		// First run is detected by the absence of the FirstReward key. SetCoins and SetGems save
		// the start values, and LoadMoney then reads them back into both target and display. So
		// 100 start coins appear at once rather than counting up.
		if (!SerializationManager.DataExist(SaveDataStart))
		{
			if (SetStartValues)
			{
				SetCoins(StartCoins);
                SetGems(StartGems);
			}
			
			SaveFirstReward();
		}
		
		
		LoadMoney();
		
		// Only the first-run marker is removed, so the next launch is treated as a first run
		// again.
		if (DeleteData)
		{
			DeleteSaveData();
			DeleteData = false;
		}
    }
	
	void SaveFirstReward()
	{
		SerializationManager.SaveData(false,SaveDataStart);
	}

	//Function for delete all the save data of all the items
	public void DeleteAllData ()
	{
		DeleteSaveData();
		
		for (int i = 0 ; i < Data.Length ; i++)
		{
			for (int o = 0 ; o < Data[i].Items.Length ; o++)
			{
				Data[i].Items[o].ItemIndex = i;
				Data[i].Items[o].ItemOrder = o;
				Data[i].Items[o].DestroyData();
			}
			
			for (int o = 0 ; o < Data[i].EquipedI.Length ; o++)
			{
				Data[i].EquipedI[o].DestroyData();
			}
		}
	}

    void FixedUpdate()
    {
		if (changeState)
		{
			// On the add path the step is at least 1 because the int cast truncates; a fractional
			// upward step would never move the value. Example: speed 8 and a gap of 1000 give
			// max(1, 8*1000/200) = 40 per fixed step, so 25 steps.
			Coins = (int)Mathf.MoveTowards(Coins,TCoins,Mathf.Max(1f,Settings.CoinsAddSpeed * (DifferenceC/200f)));
			Gems = (int)Mathf.MoveTowards(Gems,TGems,Mathf.Max(1f,Settings.GemsAddSpeed * (DifferenceG/200f)));
		}
		else
		{
			// Downward steps truncate toward the target, so no minimum is applied. Example: speed
			// 15 and a gap of 10 give 0.75, so 500 becomes 499.25, which casts to 499.
			Coins = (int)Mathf.MoveTowards(Coins,TCoins,Settings.CoinsSubtractionSpeed * (DifferenceC/200f));
			Gems = (int)Mathf.MoveTowards(Gems,TGems,Settings.GemsSubtractionSpeed * (DifferenceG/200f));
		}
		
		for (int i = 0 ; i < Data.Length ; i++)
		{
			for (int o = 0 ; o < Data[i].Items.Length ; o++)
			{
				//Count the amount of equiped item to avoid non equiped item
				if (Data[i].Items[o].IsInUse())
				{
					if (!SetCounts[i,o])
					{
						EquipedCounts[i]++;
						SetCounts[i,o] = true;
					}
				}
				else
				{
					if (SetCounts[i,o])
					{
						EquipedCounts[i]--;
						SetCounts[i,o] = false;
					}
				}
				
				//Set the limit of the elements equiped
				if (EquipedCounts[i] < EquipLimits[i])
					CanEquips[i] = true;
				else
					CanEquips[i] = false;
			}
		}
    }
	
	//Function for search a equip slot free and equip the selected item if it find it
	public void EquipEvent(ref EquipItem EI,Item item, int Index)
	{		
		for (int i = 0 ; i < Data[Index].EquipedI.Length ; i++)
		{
			if (!Data[Index].EquipedI[i].IsUsed())
			{
				EI = Data[Index].EquipedI[i];
				Data[Index].EquipedI[i].SetEquip(item,item.IndexPrefab);
				break;
			}
		}
	}
	
	/// <summary>
	/// Replaces the target. Example: display 0 and value 1000 give DifferenceC 1000, which sets the
	/// animation speed.
	/// </summary>
	public void SetCoins (int CoinsValue)
	{
		TCoins = CoinsValue;
		DifferenceC = Mathf.Abs(TCoins - Coins);
		
		changeState = true;
		
		SaveMoney();
	}
	
	public void SetGems (int GemsValue)
	{
		TGems = GemsValue;
		DifferenceG = Mathf.Abs(TGems - Gems);

		changeState = true;

		SaveMoney();
	}
	
	public bool IsPosibleEquip (int Index)
	{
		return CanEquips[Index];
	}
	
	public void AddCoins (int CValue)
	{
		TCoins += CValue;
		DifferenceC = Mathf.Abs(TCoins - Coins);
		
		if (BuySound)
			Audio.PlayOneShot(BuySound);
		
		changeState = true;
		
		SaveMoney();
	}
	
	public void AddGems (int GValue)
	{
		TGems += GValue;
		DifferenceG = Mathf.Abs(TGems - Gems);
		
		if (BuySound)
			Audio.PlayOneShot(BuySound);		
		
		changeState = true;	
		
		SaveMoney();
	}
	
	/// <summary>
	/// Static and usable without an instance; they only change the target and save, leaving the
	/// step size and direction from the last instance call.
	/// </summary>
	public static void AddStaticCoins (int coinValue)
	{
		TCoins += coinValue;
		SaveMoney();
	}
	
	public static void AddStaticGems (int GemValue)
	{
		TGems += GemValue;
		SaveMoney();
	}
	
	/// <summary>
	/// Target and display are both set to the saved value, so loading shows no animation; a missing
	/// key leaves that currency unchanged.
	/// </summary>
	void LoadMoney ()
	{
		if (SerializationManager.DataExist(SaveDataCoins))
		{
			TCoins = SerializationManager.LoadData<int>(SaveDataCoins);
			Coins = SerializationManager.LoadData<int>(SaveDataCoins);
		}
		
		if (SerializationManager.DataExist(SaveDataGems))
		{
			TGems = SerializationManager.LoadData<int>(SaveDataGems);
			Gems = SerializationManager.LoadData<int>(SaveDataGems);
		}
	}
	
	static void SaveMoney ()
	{
		// Targets are saved, so a stored balance already includes any change still animating on
		// screen.
		SerializationManager.SaveData(TCoins,SaveDataCoins);
		SerializationManager.SaveData(TGems,SaveDataGems);
	}
	
	/// <summary>
	/// Only coins or gems are deducted; either way the balances are saved.
	/// </summary>
	public void BuySomething (int Value,Item.Types Type)
	{
		if (Type == Item.Types.Coins)
		{
			TCoins -= Value;
			DifferenceC = Mathf.Abs(TCoins - Coins);
			
			changeState = false;
			
		}
		else if (Type == Item.Types.Gems)
		{
			TGems -= Value;
			DifferenceG = Mathf.Abs(TGems - Gems);
			
			changeState = false;
		}
		
		SaveMoney();
	}
	
	/// <summary>
	/// Compares against the target balance, not the shown one that can lag while it is still counting.
	/// </summary>
	public bool IsEnough (int RefValue, Item.Types type)
	{
		bool Result = false;
		
		if (type == Item.Types.Coins)
		{
			if (TCoins >= RefValue)
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
		}
		else if (type == Item.Types.Gems)
		{
			if (TGems >= RefValue)
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
		}
		
		return Result;
	}
	
	//Static funcion for know if the currency are enough
	public static bool IsEnoughMoney (int RefValue, Item.Types type)
	{
		bool Result = false;
		
		if (type == Item.Types.Coins)
		{
			if (Coins >= RefValue)
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
		}
		else if (type == Item.Types.Gems)
		{
			if (Gems >= RefValue)
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
		}
		
		return Result;
	}
	
	void OnDestroy ()
	{
        // Code for clean the items when the app close for start at first time to the next play
        if (TutorialManager.isTutorialActive)
        {
            DeleteSaveData();

            for (int i = 0; i < Data.Length; i++)
            {
                for (int o = 0; o < Data[i].Items.Length; o++)
                {
                    Data[i].Items[o].ItemIndex = i;
                    Data[i].Items[o].ItemOrder = o;
                    Data[i].Items[o].DestroyData();
                }

                for (int o = 0; o < Data[i].EquipedI.Length; o++)
                {
                    Data[i].EquipedI[o].DestroyData();
                }
            }
        }
	}
	
	[System.Serializable]
	public class AdvancedSettings
	{
		//Speed for add and spend the money
		public float CoinsAddSpeed = 8f;
		public float GemsAddSpeed = 5f;
		
		[Space (10)]
		public float CoinsSubtractionSpeed = 15f;
		public float GemsSubtractionSpeed = 10f;
	}

    [System.Serializable]
    public class ItemsAndEquiped
    {
        /// <summary>
        /// One category: its store items and the equip slots they can occupy.
        /// </summary>
        public Item[] Items;
        public EquipItem[] EquipedI;
    }
}
