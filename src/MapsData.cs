/*
 * Keeps per-map progress (best wave, stars, defeated enemies and bosses) in the static MapsD
 * array. Each value is mirrored to SerializationManager under a fixed prefix plus the map index,
 * such as "SaveStarsCount1". LoadSaveData copies stored values into MapsD, the Add and Set methods
 * change MapsD and save at once, and GetData reads storage without touching MapsD. Star
 * requirements per map live in a separate static array filled by SetStarsRequire.
 */
using UnityEngine;

public class MapsData : MonoBehaviour 
{
	public static MapsInfo[] MapsD = new MapsInfo[3]{
		new MapsInfo(0,0 ,0, 0),
		new MapsInfo(0,0 ,0, 0),
		new MapsInfo(0,0 ,0, 0)
	};

	/// <summary>
	/// Holds three zeros until SetStarsRequire replaces it.
	/// </summary>
	static int[] MpasStarsRequire = new int [3];


	public static int GetStarsRequire(int index)
	{
		// Throws IndexOutOfRangeException when index is past the end of the array last given to
		// SetStarsRequire.
		return MpasStarsRequire [index];
	}
	public static void SetStarsRequire(params int[] Stars)
	{
		// Keeps the caller's array itself, so its length can differ from three. For example,
		// SetStarsRequire(3, 6, 9) makes GetStarsRequire(1) return 6.
		MpasStarsRequire = Stars;
	}

	public static int GetData(DataType Type, int Index)
	{
		// Stays 0 when nothing is stored under the key or when Type matches no branch.
		int Get = 0;
		if(Type == DataType.BestWaveCount)
		{
			if(SerializationManager.DataExist("SaveBestWaveCount"+ Index))
			{
				// Passes the in-memory MapsD value together with the key, then casts the loaded
				// result to int.
				Get = (int)SerializationManager.LoadData (MapsD [Index].BestWaveCount, "SaveBestWaveCount"+ Index);
			}
		}
		else if(Type  == DataType.StarsCount)
		{
			if(SerializationManager.DataExist("SaveStarsCount"+ Index))
			{
				Get = (int)SerializationManager.LoadData (MapsD [Index].StarsCount, "SaveStarsCount"+ Index);
			}
		}
		else if(Type  == DataType.DefeatedEnemies)
		{
			if(SerializationManager.DataExist("SaveDefeatedEnemies"+ Index))
			{
				Get = (int)SerializationManager.LoadData (MapsD [Index].DefeatedEnemies, "SaveDefeatedEnemies"+ Index);
			}
		}
		else if(Type  == DataType.DefeatedBoss)
		{
			if(SerializationManager.DataExist("SaveDefeatedBoss"+ Index))
			{
				Get = (int)SerializationManager.LoadData (MapsD [Index].DefeatedBoss, "SaveDefeatedBoss"+ Index);
			}
		}

		return Get;
	}

	public static void LoadSaveData(int Index)
	{
		// Each value is loaded only if its key exists, so a missing key keeps the current MapsD
		// value. Index must be 0 to 2, or MapsD indexing throws.
		if(SerializationManager.DataExist("SaveBestWaveCount"+ Index))
		{
			MapsD[Index].BestWaveCount = (int)SerializationManager.LoadData (MapsD [Index].BestWaveCount, "SaveBestWaveCount"+ Index);
		}
		if(SerializationManager.DataExist("SaveStarsCount"+ Index))
		{
			MapsD[Index].StarsCount = (int)SerializationManager.LoadData (MapsD [Index].StarsCount, "SaveStarsCount"+ Index);
		}

		if(SerializationManager.DataExist("SaveDefeatedEnemies"+ Index))
		{
			MapsD[Index].DefeatedEnemies = (int)SerializationManager.LoadData (MapsD [Index].DefeatedEnemies, "SaveDefeatedEnemies"+ Index);
		}

		if(SerializationManager.DataExist("SaveDefeatedBoss"+ Index))
		{
			MapsD[Index].DefeatedBoss = (int)SerializationManager.LoadData (MapsD [Index].DefeatedBoss, "SaveDefeatedBoss"+ Index);
		}
	}

	public static void DeleteData()
	{
		// Removes stored keys for indices 0 through 3; the values in MapsD stay as they are.
		for(int i = 0; i < 4; i++)
		{
			if(SerializationManager.DataExist("SaveBestWaveCount"+ i))
			{
				SerializationManager.DestroyData ("SaveBestWaveCount"+ i);
			}
			if(SerializationManager.DataExist("SaveStarsCount"+ i))
			{
				SerializationManager.DestroyData ("SaveStarsCount"+ i);
			}
			if(SerializationManager.DataExist("SaveDefeatedEnemies"+ i))
			{
				SerializationManager.DestroyData ("SaveDefeatedEnemies"+ i);
			}
			if(SerializationManager.DataExist("SaveDefeatedBoss"+ i))
			{
				SerializationManager.DestroyData ("SaveDefeatedBoss"+ i);
			}

		}
	}

	public static void AddBestWaveCount(int Index, int Value)
	{
		// Replaces the best wave with Value rather than adding to it, without comparing against
		// the old value.
		MapsD [Index].BestWaveCount = Value;
		SerializationManager.SaveData (MapsD [Index].BestWaveCount , "SaveBestWaveCount"+ Index);
	}
	public static void AddStarsCount(int Index, int Value)
	{
		// Adds onto the in-memory count, so LoadSaveData must run first. Otherwise, with 5 stored
		// and Value 2, the method saves 2 instead of 7.
		MapsD [Index].StarsCount += Value;
		SerializationManager.SaveData (MapsD [Index].StarsCount, "SaveStarsCount"+ Index);
	}
	public static void SetStarsCount(int Index, int Value)
	{
		MapsD [Index].StarsCount = Value;
		SerializationManager.SaveData (MapsD [Index].StarsCount, "SaveStarsCount"+ Index);
	}

	public static void AddDefeatedEnemies(int Index, int Value)
	{
		MapsD [Index].DefeatedEnemies += Value;
		SerializationManager.SaveData (MapsD [Index].DefeatedEnemies, "SaveDefeatedEnemies"+ Index);
	}

	public static void AddDefeatedBoss(int Index, int Value)
	{
		MapsD [Index].DefeatedBoss += Value;
		SerializationManager.SaveData (MapsD [Index].DefeatedBoss, "SaveDefeatedBoss"+ Index);
	}
}
[System.Serializable]
public class MapsInfo
{
	public int BestWaveCount;
	public int StarsCount, DefeatedEnemies, DefeatedBoss;

	public MapsInfo(int BestWaveCount, int StarsCount, int DefeatedEnemies, int DefeatedBoss)
	{
		this.BestWaveCount = BestWaveCount;
		this.StarsCount = StarsCount;
		this.DefeatedEnemies = DefeatedEnemies;

		this.DefeatedBoss = DefeatedBoss;
	}
}
