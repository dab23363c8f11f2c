using UnityEngine;

/// <summary>
/// Trophy listener.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class TrophyListener : MonoBehaviour {

	/// <summary>
	/// Set in Awake so the static AddBuyWeapon and AddStuffBuy can reach this instance; both fail
	/// if called before any listener has woken.
	/// </summary>
	public static TrophyListener TListener;

	private TrophyAction TA;
	private TrophiesSaveData ListenerData;

	/// <summary>
	/// Represents the path for serialization of trophies data. 
	/// </summary>
	public static string DataPath = "TrophiesPath";

	/// <summary>
	/// Represents the path for serialization of unlocked trophies data.
	/// </summary>
	public static string DataPath2 = "TropiesInfoPath";

	/// <summary>
	/// The trophies limits.
	/// </summary>
	public UnlockLimits TrophyLimits;

	/// <summary>
	/// The trophy info.
	/// </summary>
	[Space(10)]
	[TextArea]
	public string TrophyInfo;

	/// <summary>
	/// The unlock audio.
	/// </summary>
	[Space(10)]
	public AudioClip UnlockAudio;

	/// <summary>
	/// Indexed by trophy slot, in this order: enemy kills, boss kills, perfect waves, waves
	/// survived, weapon buy, power-up collect, stuff buy, shoot precision, experience, maps.
	/// </summary>
	private bool[] Unlocked;
	private int[] TrophyUnlocked;

	/// <summary>
	/// If true, it will show a test trophy unlocked
	/// </summary>
	[Space(10)]
	public bool TestShowTrophy;

	/// <summary>
	/// If true, it will delete save data for trophies
	/// </summary>
	public bool DeleteData;

	string Path = "SaveListener";
	AudioSource Audio;

	/// <summary>
	/// Sets the instance
	/// </summary>
	void Awake()
	{
		TListener = this;
	}

	void Start()
	{
		Audio = GetComponent<AudioSource>();

		// Replaced a few lines down by an array sized from TrophyLimits, so TrophySize does not
		// decide the length here.
		TrophyUnlocked = new int[TrophyManager.TrophySize];

		ListenerData = new TrophiesSaveData();

		// The 3 counts the single-threshold slots for weapon buy, power-up collect and stuff buy.
		// With 3 enemy, 2 boss, 2 perfect, 2 survive, 2 precision, 1 experience and 3 map limits,
		// the length is 3+2+2+2+3+2+1+3 = 18.
		Unlocked = new bool[TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + 
			TrophyLimits.PerfectWavesTrophy.Length + TrophyLimits.WavesSurviveTrophy.Length + 3 + 
			TrophyLimits.ShootPrecisionTrophy.Length + TrophyLimits.GetExperience.Length + TrophyLimits.UnlockedMapsTrophy.Length];

		TrophyUnlocked = new int[TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.PerfectWavesTrophy.Length +
			TrophyLimits.WavesSurviveTrophy.Length + 3 + TrophyLimits.ShootPrecisionTrophy.Length + TrophyLimits.GetExperience.Length + TrophyLimits.UnlockedMapsTrophy.Length];

		TA = TrophyAction.TAction;

		// Saved arrays replace the freshly sized ones here, so a save made under other limit
		// lengths brings its own length back.
		LoadData();
		// Runs after loading, so perfect-wave and survive streaks always start from zero each
		// session even when a saved count exists.
		SetStartValues();
	}

	void SetStartValues()
	{
		ListenerData.PerfectWaves = 0;
		ListenerData.WavesSurvive = 0;
	}
	
	/// <summary>
	/// Checks every threshold each frame; the Unlocked flag is what keeps a trophy from firing and
	/// saving more than once.
	/// </summary>
	void Update () 
	{
		// While the flag stays on, saves are deleted on every frame and nothing clears it here.
		if (DeleteData)
		{
			if (SerializationManager.DataExist(Path))
			{
				SerializationManager.DestroyData(Path);
			}

			if (SerializationManager.DataExist(DataPath))
			{
				SerializationManager.DestroyData(DataPath);
			}

			if (SerializationManager.DataExist(DataPath2))
			{
				SerializationManager.DestroyData(DataPath2);
			}
		}

		if (TestShowTrophy)
		{
			TA.SetTrophyAction(TrophyManager.GetTrophy(0).name, TrophyInfo, TrophyManager.GetTrophy(0).sprite, TrophyManager.GetTrophy(0).CoinReward, TrophyManager.GetTrophy(0).ExpReward);
			TestShowTrophy = false;
		}

		for (int i = 0; i < TrophyLimits.EnemyKillsTrophy.Length; i++)
		{
			if (ListenerData.EnemyKills >= TrophyLimits.EnemyKillsTrophy[i] && !Unlocked[i])
			{
				Unlocked[i] = true;
				TrophyUnlocked[i] = 1;
				TrophyManager.UnlockTrophy(i);

				// Both arrays are written on each unlock so the manager, which reads DataPath, and
				// this listener stay in step after a reload.
				SerializationManager.SaveData(TrophyUnlocked, DataPath);
				SerializationManager.SaveData(Unlocked, DataPath2);

				UnlockEvent(i);
			}
		}

		for (int i = 0; i < TrophyLimits.BossKillsTrophy.Length; i++)
		{
			if (ListenerData.BossKill >= TrophyLimits.BossKillsTrophy[i])
			{
				int Index = TrophyLimits.EnemyKillsTrophy.Length + i;
				if (!Unlocked[Index])
				{
					Unlocked[Index] = true;
					TrophyUnlocked[Index] = 1;
					TrophyManager.UnlockTrophy(Index);

					SerializationManager.SaveData(TrophyUnlocked, DataPath);
					SerializationManager.SaveData(Unlocked, DataPath2);

					UnlockEvent(Index);
				}
			}
		}

		for (int i = 0; i < TrophyLimits.PerfectWavesTrophy.Length; i++)
		{
			if (ListenerData.PerfectWaves >= TrophyLimits.PerfectWavesTrophy[i])
			{
				int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + i;
				if (!Unlocked[Index])
				{
					Unlocked[Index] = true;
					TrophyUnlocked[Index] = 1;
					TrophyManager.UnlockTrophy(Index);

					SerializationManager.SaveData(TrophyUnlocked, DataPath);
					SerializationManager.SaveData(Unlocked, DataPath2);

					UnlockEvent(Index);
				}
			}
		}

		for (int i = 0; i < TrophyLimits.WavesSurviveTrophy.Length; i++)
		{
			if (ListenerData.WavesSurvive >= TrophyLimits.WavesSurviveTrophy[i])
			{
				int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.
					PerfectWavesTrophy.Length + i;
				
				if (!Unlocked[Index])
				{
					Unlocked[Index] = true;
					TrophyUnlocked[Index] = 1;
					TrophyManager.UnlockTrophy(Index);

					SerializationManager.SaveData(TrophyUnlocked, DataPath);
					SerializationManager.SaveData(Unlocked, DataPath2);

					UnlockEvent(Index);
				}
			}
		}

		if (ListenerData.WeaponsBuy >= TrophyLimits.WeaponBuyTrophy)
		{
			int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.PerfectWavesTrophy.
				Length + TrophyLimits.WavesSurviveTrophy.Length;

			if (!Unlocked[Index])
			{
				Unlocked[Index] = true;
				TrophyUnlocked[Index] = 1;
				TrophyManager.UnlockTrophy(Index);

				SerializationManager.SaveData(TrophyUnlocked, DataPath);
				SerializationManager.SaveData(Unlocked, DataPath2);

				UnlockEvent(Index);
			}
		}

		if (ListenerData.CollectPowerU >= TrophyLimits.PowerUpsCTrophy)
		{
			int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.
				PerfectWavesTrophy.Length + TrophyLimits.WavesSurviveTrophy.Length + 1;
			
			if (!Unlocked[Index])
			{
				Unlocked[Index] = true;
				TrophyUnlocked[Index] = 1;
				TrophyManager.UnlockTrophy(Index);

				SerializationManager.SaveData(TrophyUnlocked, DataPath);
				SerializationManager.SaveData(Unlocked, DataPath2);

				UnlockEvent(Index);
			}
		}

		if (ListenerData.StuffsBuy >= TrophyLimits.StuffBuyTrophy)
		{
			// Survive and perfect lengths are added in swapped order, which gives the same sum, so
			// this is the slot after power-up collect.
			int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.WavesSurviveTrophy.Length 
				+ TrophyLimits.PerfectWavesTrophy.Length + 2;

			if (!Unlocked[Index])
			{
				Unlocked[Index] = true;
				TrophyUnlocked[Index] = 1;
				TrophyManager.UnlockTrophy(Index);

				SerializationManager.SaveData(TrophyUnlocked, DataPath);
				SerializationManager.SaveData(Unlocked, DataPath2);

				UnlockEvent(Index);
			}
		}

		for (int i = 0; i < TrophyLimits.ShootPrecisionTrophy.Length; i++)
		{
			if (ListenerData.ShootPrecision >= TrophyLimits.ShootPrecisionTrophy[i])
			{
				// Precision slots follow the three single-threshold slots. With lengths 3, 2, 2,
				// 2, the first precision slot is 3+2+2+2+3 = 12.
				int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.PerfectWavesTrophy.Length 
					+ TrophyLimits.WavesSurviveTrophy.Length + 3 + i;

				if (!Unlocked[Index])
				{
					Unlocked[Index] = true;
					TrophyUnlocked[Index] = 1;
					TrophyManager.UnlockTrophy(Index);

					SerializationManager.SaveData(TrophyUnlocked, DataPath);
					SerializationManager.SaveData(Unlocked, DataPath2);

					UnlockEvent(Index);
				}
			}
		}

		for (int i = 0; i < TrophyLimits.GetExperience.Length; i++)
		{
			if (ListenerData.TakenExperience >= TrophyLimits.GetExperience[i])
			{
				// Experience slots follow the precision slots.
				int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.PerfectWavesTrophy.Length 
					+ TrophyLimits.WavesSurviveTrophy.Length + 3 + TrophyLimits.ShootPrecisionTrophy.Length + i;

				if (!Unlocked[Index])
				{
					Unlocked[Index] = true;
					TrophyUnlocked[Index] = 1;
					TrophyManager.UnlockTrophy(Index);

					SerializationManager.SaveData(TrophyUnlocked, DataPath);
					SerializationManager.SaveData(Unlocked, DataPath2);

					UnlockEvent(Index);
				}
			}
		}
	}

	void LoadData()
	{
		if (SerializationManager.DataExist(Path))
		{
			ListenerData = (TrophiesSaveData) SerializationManager.LoadData(ListenerData, Path);
		}

		if (SerializationManager.DataExist(DataPath))
		{
			TrophyUnlocked = (int[]) SerializationManager.LoadData(TrophyUnlocked, DataPath);
		}

		if (SerializationManager.DataExist(DataPath2))
		{
			Unlocked = (bool[]) SerializationManager.LoadData(Unlocked, DataPath2);
		}
	}

	/// <summary>
	/// Plays the unlock sound only when a clip is assigned, then shows the popup built from the
	/// manager's TrophyData at the same index.
	/// </summary>
	void UnlockEvent(int Index)
	{
		if (UnlockAudio)
		{
			Audio.PlayOneShot(UnlockAudio);
		}

		TA.SetTrophyAction(TrophyManager.GetTrophy(Index).name, TrophyInfo, TrophyManager.GetTrophy(Index).sprite, TrophyManager.GetTrophy(Index).CoinReward, TrophyManager.GetTrophy(Index).ExpReward);
	}

	/// <summary>
	/// Adds the enemy kills in data. 
	/// </summary>
	public void AddEnemyKill()
	{
		ListenerData.EnemyKills++;
		SaveData();
	}

	/// <summary>
	/// Adds the boss kills in data.
	/// </summary>
	public void AddBossKill()
	{
		ListenerData.BossKill++;
		SaveData();
	}

	/// <summary>
	/// Adds the perfect waves in data.
	/// </summary>
	public void AddPerfectWave()
	{
		ListenerData.PerfectWaves++;
		SaveData();
	}

	/// <summary>
	/// Resets the perfect waves in data.
	/// </summary>
	public void ResetPerfectWaves()
	{
		// Does not save, so a reset that isn't followed by another saved change leaves the old
		// count on disk.
		ListenerData.PerfectWaves = 0;
	}

	/// <summary>
	/// Adds the wave survive in data.
	/// </summary>
	public void AddWaveSurvive()
	{
		ListenerData.WavesSurvive++;
		SaveData();
	}

	/// <summary>
	/// Adds the power collected in data.
	/// </summary>
	public void AddPowerCollect()
	{
		ListenerData.CollectPowerU++;
		SaveData();
	}

	/// <summary>
	/// Represents a limit value for unlock specific weapons.
	/// </summary>
	public static int SWeaponBuy = 5;
	 
	/// <summary>
	/// Represents a limit value for unlock specifics stuffs.
	/// </summary>
	public static int SStuffBuy = 10;

	/// <summary>
	/// Adds the buy weapon in data.
	/// </summary>
	public static void AddBuyWeapon()
	{
		// Static entry point; throws if no listener has run Awake yet.
		TListener.ListenerData.WeaponsBuy++;
		TListener.SaveData();
	}

	/// <summary>
	/// Adds the stuff buy in data.
	/// </summary>
	public static void AddStuffBuy()
	{
		TListener.ListenerData.StuffsBuy++;
		TListener.SaveData();
	}

	/// <summary>
	/// Adds the experience taken in data.
	/// </summary>
	/// <param name="Exp"></param>
	public void AddExperience(int Exp)
	{
		ListenerData.TakenExperience += Exp;
		SaveData();
	}

	/// <summary>
	/// Unlocks map with specific index.
	/// </summary>
	/// <param name="indx"></param>
	public void SetUnlockMap(int indx)
	{
		// Map slots follow the experience slots, the last ones of the layout above.
		int Index = TrophyLimits.EnemyKillsTrophy.Length + TrophyLimits.BossKillsTrophy.Length + TrophyLimits.PerfectWavesTrophy.Length + TrophyLimits.WavesSurviveTrophy.Length + 3 + TrophyLimits.ShootPrecisionTrophy.Length 
			+ TrophyLimits.GetExperience.Length + indx;

		if (!Unlocked[Index])
		{
			Unlocked[Index] = true;
			TrophyUnlocked[Index] = 1;
			TrophyManager.UnlockTrophy(Index);

			SerializationManager.SaveData(TrophyUnlocked, DataPath);
			SerializationManager.SaveData(Unlocked, DataPath2);

			UnlockEvent(Index);	
		}

		// Saves the counters even when the map was already unlocked.
		SaveData();
	}

	void SaveData()
	{
		// Only the counters are saved here; the unlock flags are saved at each unlock.
		SerializationManager.SaveData(ListenerData, Path);
	}

	/// <summary>
	/// Represents data of the different limits for unlock trophies.
	/// </summary>
	[System.Serializable]
	public class UnlockLimits
	{
		/// <summary>
		/// The enemy kills trophy limit array.
		/// </summary>
		public int[] EnemyKillsTrophy;

		/// <summary>
		/// The boss kills trophy limit array.
		/// </summary>
		public int[] BossKillsTrophy;

		/// <summary>
		/// The perfect waves trophy limit array.
		/// </summary>
		public int[] PerfectWavesTrophy;

		/// <summary>
		/// The waves survive trophy limit array.
		/// </summary>
		public int[] WavesSurviveTrophy;

		/// <summary>
		/// The power ups collected limit for unlock a trophy.
		/// </summary>
		public int PowerUpsCTrophy;

		/// <summary>
		/// The weapon buy limit for unlock a trophy.
		/// </summary>
		public int WeaponBuyTrophy;

		/// <summary>
		/// The stuff buy limit for unlock a trophy.
		/// </summary>
		public int StuffBuyTrophy;

		/// <summary>
		/// The shoot precision trophy limit array.
		/// </summary>
		public int[] ShootPrecisionTrophy;

		/// <summary>
		/// The experience get trophy limit array.
		/// </summary>
		public int[] GetExperience;

		/// <summary>
		/// The unlocked maps trophy limit array.
		/// </summary>
		public int[] UnlockedMapsTrophy;
	}
}

/// <summary>
/// Represents a serializable trophy data.
/// </summary>
[System.Serializable]
public class TrophiesSaveData 
{
	public int EnemyKills;
	public int BossKill;
	public int PerfectWaves;
	public int WavesSurvive;
	public int CollectPowerU;
	public int WeaponsBuy;
	public int StuffsBuy;
	public int ShootPrecision;
	public int TakenExperience;
	public int UnlockedMaps;
}
