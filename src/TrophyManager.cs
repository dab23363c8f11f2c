using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trophy manager.
/// </summary>
	public class TrophyManager : MonoBehaviour 
	{
		/// <summary>
		/// Set in Awake for TrophyTranslation, which reads it in Start.
		/// </summary>
		public static TrophyManager TManager;

		/// <summary>
		/// Represents the total trophy size.
		/// </summary>
		public static readonly int TrophySize = 26;

		/// <summary>
		/// Static, so the listener's static UnlockTrophy calls can write to it. Its index must
		/// match the listener's slot layout and stay below TItems.Length.
		/// </summary>
		static int[] UnlockedItems;

		[Space(10)]
		public GameObject MessageObject;

		private static bool reciveUnlock;
		private static int reciveNumber;

		public string UnlockMessage = "SetTrophyUnlocked";

		public string Prefix = "Completed";

		/// <summary>
		/// Represents data for trophies count.
		/// </summary>
		[System.NonSerialized]
		public BuyCount Counters = new BuyCount();

		/// <summary>
		/// The trophy progress scrollbar.
		/// </summary>
		[Header("UI")]
		public Scrollbar TrophyProgress;

		public Text TextTProgress;

		/// <summary>
		/// The trophies.
		/// </summary>
		[Space(10)]
		public TrophyItem[] TItems;

		int ActivatorCount;
		bool[] ActiveI;
		/// <summary>
		/// Static copy of Data, filled in Start, so GetTrophy works without a reference; calling it
		/// before Start runs gives a null array.
		/// </summary>
		static  TrophyData[] GlobalTData;

		/// <summary>
		/// The trophy data.
		/// </summary>
		[Header("Data")]
		[Space(10)]
		public TrophyData[] Data;

		void Awake()
		{
			TManager = this;
			UnlockedItems = new int[TItems.Length];
		}
		
		void Start () 
		{
			ActiveI = new bool[TItems.Length];

			for (int i = 0; i < TItems.Length; i++)
			{
				// Assumes Data has at least as many entries as TItems.
				TItems[i].SetTrophy(Data[i].name, Data[i].sprite, Data[i].CoinReward, Data[i].ExpReward);
			}

			GlobalTData = Data;

			LoadData();
		}
		
		void Update () 
		{
			TrophyProgress.size = (float)ActivatorCount / (float)TrophySize;
			// Format puts the prefix first, for example "Completed 50 %" when 13 of 26 are active.
			// The cast truncates, so 1 of 26 shows 3.
			TextTProgress.text = string.Format("{1} {0} %", ((int) (((float)ActivatorCount / (float)TrophySize) * 100)).
				ToString(), Prefix);

			for (int i = 0; i < TItems.Length; i++)
			{
				if (UnlockedItems != null)
				if (UnlockedItems[i] == 1 && !ActiveI[i])
				{
					TItems[i].SetActive(true);
					ActivatorCount++;
					ActiveI[i] = true;
				}
			}

			if (reciveUnlock)
			{
				// Sends how many unlocks happened since the last frame, then resets the count, so
				// unlocks in the same frame arrive as one message.
				MessageObject.SendMessage(UnlockMessage, reciveNumber, SendMessageOptions.DontRequireReceiver);
				reciveNumber = 0;
				reciveUnlock = false;
			}
		}


		/// <summary>
		/// Unlocks trophy with specific index.
		/// </summary>
		/// <param name="index"></param>
		public static void UnlockTrophy(int index)
		{
			UnlockedItems[index] = 1;
			reciveUnlock = true;
			// Counts unlocks until the next Update sends them.
			reciveNumber++;
			Debug.Log("New trophy unlocked");
		}

		/// <summary>
		/// Loads data from serialized trophies variable.
		/// </summary>
		public void LoadData()
		{
			if (SerializationManager.DataExist(TrophyListener.DataPath))
			{
				// Reloading replaces the array sized from TItems with the saved one, whose length
				// comes from the listener's limits.
				UnlockedItems = (int[]) SerializationManager.LoadData(UnlockedItems, TrophyListener.DataPath);
			}
		}

		/// <summary>
		/// Gets the trophy.
		/// </summary>
		/// <returns>The trophy.</returns>
		/// <param name="Index">Index.</param>
		public static TrophyData GetTrophy(int Index)
		{
			return GlobalTData[Index];
		}

		/// <summary>
		/// Adds the weapon count.
		/// </summary>
		public void AddWeaponC()
		{
			Counters.BuyWeaponC++;
		}

		/// <summary>
		/// Adds the stuff count.
		/// </summary>
		public void AddStuffCount()
		{
			Counters.BuyStuffsC++;
		}

		/// <summary>
		/// Represents data buyed stuffs count.
		/// </summary>
		[System.Serializable]
		public class BuyCount
		{
		    /// <summary>
		    /// The count of buyed weapons.
		    /// </summary>
		    public int BuyWeaponC;

		    /// <summary>
		    /// The count of buyed stuffs.
		    /// </summary>
		    public int BuyStuffsC;
		}
	}
	
	/// <summary>
	/// Represents a trophy data.
	/// </summary>
	[System.Serializable]
	public class TrophyData
	{
		public string name;
		public Sprite sprite;
		public bool Active;
		public int CoinReward;
		public int ExpReward;
	}
