using UnityEngine;

/// <summary>
/// Character upgrade item.
/// </summary>
[RequireComponent(typeof(CharacterItem))]
public class CharacterUpgradeItem : MonoBehaviour {

	private string SavePath;

	[Space(5)]
	[SerializeField]
	private int Cost;

	private NTime TimeLeft;

	/// <summary>
	/// The upgrade ID used for save data.
	/// </summary>
	[SerializeField]
	public string UpdateID = "UpgradeID";

	[SerializeField]
	private int Duration = 500;

	[SerializeField]
	public bool DurationPerCount;
	int StartDuration;

	/// <summary>
	/// When time set as "finish time" on serialization.
	/// </summary>
	NTime targetTime;

	[Space(10)]
	/// <summary>
	/// The upgrade panel.
	/// </summary>
	public GameObject UpgradePanel; 

	[SerializeField]
	[Range(1, 100)]
	private float UpgradePorcent =  15;

	float newCSpeed; float startSpeed;
	int newCHealth; int startHealth;

	private int UpgradeCount;
	private bool IsUpgrading;

	[Space(10)]
	/// <summary>
	/// Flag for menu editor destroy save data.
	/// </summary>
	public bool DestroySaveData;

	public static event System.EventHandler<UpgradeItem> CharacterUpgradedEvent;

	NTime NtimeDuration;
	UpgradeManager UM;
	CharacterItem CI;

	/// <summary>
	/// Gets the upgrade count.
	/// </summary>
	/// <value>The upgrade count.</value>
	public int upgradeCount
	{
		get{ return UpgradeCount; }
	}

	/// <summary>
	/// Gets the cost.
	/// </summary>
	/// <value>The cost.</value>
	public int cost
	{
		get{ return Cost; }
	}

	/// <summary>
	/// Gets the time left.
	/// </summary>
	/// <value>The time left.</value>
	public NTime timeLeft{
		get{ return TimeLeft; }
	}

	/// <summary>
	/// Gets a value indicating whether this instance is upgrading.
	/// </summary>
	/// <value><c>true</c> if this instance is upgrading; otherwise, <c>false</c>.</value>
	public bool isUpgrading{
		get{ return IsUpgrading; }
	}

	/// <summary>
	/// Gets a value indicating whether this instance is bought.
	/// </summary>
	/// <value><c>true</c> if this instance is bought; otherwise, <c>false</c>.</value>
	public bool isBought{
		// Returns false while CharacterItem is not yet cached in Start.
		get{ if (CI) { return CI.isBought;} return false; }
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is selected.
	/// </summary>
	/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
	public bool isSelected{
		// Counts as selected only when the item has a mainItem, so an upgrade without one never
		// progresses.
		get{ if (CI) { if(CI.mainItem) { return CI.isSelected; }return false;} return false; }
	}

	/// <summary>
	/// Gets the duration.
	/// </summary>
	/// <value>The duration.</value>
	public NTime duration
	{
		get{ return NtimeDuration; }
	}

	void Start () 
	{
		UM = UpgradeManager.UManager;
		CI = GetComponent<CharacterItem>();
		StartDuration = Duration;
		NtimeDuration = new NTime(Duration);
		SavePath = UpdateID + "Data";
		SetCharacterValues();
		LoadData();
	}

	void SetCharacterValues()
	{
		newCSpeed = CI.Speed;
		newCHealth = CI.Health;
		startSpeed = CI.Speed;
		startHealth = CI.Health;
	}
	
	void Update () 
	{
		if (DestroySaveData)
		{
			DestroyData();
			DestroySaveData = false;
		}

		if (DurationPerCount)
		{
			// Each upgrade takes one more base duration, as the weapon's do; StartUpgrade uses
			// NtimeDuration, so it is rebuilt too.
			Duration = StartDuration * (UpgradeCount + 1);
			NtimeDuration = new NTime(Duration);
		}

		CI.Level = UpgradeCount + 1;
		UpgradePanel.SetActive(isUpgrading);

		// The increase is a percentage of the menu maximum, added to the current base. For
		// example, with base 5, max 10 and 15%, the speed becomes 5 + 1.5 = 6.5.
		newCSpeed = startSpeed + UM.CMenu.MaxSpeed * (UpgradePorcent / 100);
		newCHealth = startHealth + (int)(UM.CMenu.MaxHealth * (UpgradePorcent / 100));

		// Timer progress and completion are checked only while this character is selected;
		// otherwise the upgrade waits even after its target time has passed.
		if (isSelected)
		if (IsUpgrading)
		{
			TimeLeft = NTime.GetLessTime(GameTime.currentTime, targetTime);
			UM.SetUpgradeItem(newCSpeed, newCHealth);
			UM.SetLeftTimeC(TimeLeft);

			if (NTime.Ready(GameTime.currentTime, targetTime))
			{
				//Call upgrade event
				CallEvent();
				//Character got upgraded
				UpgradeCount++;
				CI.SetValues(newCSpeed, newCHealth);
				// Takes the upgraded values as the new base, so each upgrade adds on top of the
				// last.
				SetCharacterValues();
				IsUpgrading = false;
				// The character's stats are saved before the upgrade record, which then stores
				// IsUpgrading as false with the new count.
				CI.SaveData();

				SaveData();
			}
		}
	}

	protected virtual void CallEvent()
	{
		if (CharacterUpgradedEvent != null)
			CharacterUpgradedEvent(this, new UpgradeItem(this, new ItemPresent(CI.mainItem.name, CI.mainItem.sprite)));
	}

	void DestroyData()
	{
		if (SerializationManager.DataExist(UpdateID + "Data"))
		{
			SerializationManager.DestroyData(UpdateID + "Data");
		}
	}

	/// <summary>
	/// Starts the upgrade.
	/// </summary>
	public void StartUpgrade()
	{
		if (isBought)
		{
			// The finish time is absolute, so time that passes while the game is closed still
			// counts after loading.
			targetTime = GameTime.currentTime + NtimeDuration;
			IsUpgrading = true;
			SaveData();
		}
	}

	void SaveData()
	{
		// The key is UpdateID plus "Data", the same key that LoadData and DestroyData use; each
		// upgrade item needs its own UpdateID.
		CharacterUpgradeData UpgData = new CharacterUpgradeData(IsUpgrading, upgradeCount, targetTime);
		SerializationManager.SaveData(UpgData, UpdateID + "Data");
	}

	void LoadData()
	{
		CharacterUpgradeData UpgData = new CharacterUpgradeData();

		if (SerializationManager.DataExist(UpdateID + "Data"))
		{
			// Must run after SetCharacterValues. It restores the count and target time only, and
			// the base stats come from CharacterItem.
			UpgData = SerializationManager.LoadData(UpgData, UpdateID + "Data") as CharacterUpgradeData;
			IsUpgrading = UpgData.isUpgrading;
			UpgradeCount = UpgData.upgradeCount;
			targetTime = UpgData.targetTime;
		}
	}
}

/// <summary>
/// Character upgrade data.
/// </summary>
[System.Serializable]
public class CharacterUpgradeData
{
	public bool isUpgrading;
	public int upgradeCount;
	public NTime targetTime;

	public CharacterUpgradeData()
	{

	}

	public CharacterUpgradeData(bool isUpgrading, int upgradeCount, NTime targetTime)
	{
		this.isUpgrading = isUpgrading;
		this.upgradeCount = upgradeCount;
		this.targetTime = targetTime;
	}
}
