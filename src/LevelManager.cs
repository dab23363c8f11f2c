/*
 * Keeps player level and XP in statics so other code can read CurrentLevel and call AddXp. Awake
 * sets the singleton and Start loads the saved level, XP and index. Each Update advances at most
 * one level once XP passes the current entry's TargetXp, then saves and reports the new level. It
 * also fills the scrollbar with progress between the previous and current targets and picks shield
 * and level sprites.
 */
using UnityEngine;
using UnityEngine.UI;

//Script for contro the level and show the progress in the UI

[RequireComponent(typeof(AudioSource))]
public class LevelManager : MonoBehaviour
{
	public static LevelManager LManager;
	
	UnlockAction UA;
	
	/// <summary>
	/// Starts at 1 because GetLevel indexes SpriteLevel with level - 1.
	/// </summary>
	public static int CurrentLevel = 1;
	public static int CurrentXp;
	
	float porcent;
	
	public int CLevel;
	public int TestXP;
	
	public bool UseTest;
	
	public Level[] CustomLevel;
	
	[Header ("UI")]
	public Text TextShowLevel;

    public Text TextCurrentXP;
		
	public Scrollbar ScrollLevel;
	
	[Space (10)]
	public Image ImageShield;
	public Image ImageCurrentLevel;
	
	[Space (10)]
	public Sprite[] SpriteShield = new Sprite[4];
	public Sprite[] SpriteLevel = new Sprite[20];
	
	[Space (10)]
	public AudioClip NextLevelSound;
	
	[SerializeField] string LevelPrefix = "Level";
	
	public string levelPrefix
	{
		get
		{
			return LevelPrefix;
		}
		set
		{
			LevelPrefix = value;
		}
	}
	
	string Path = "LvlData";
	
	AudioSource Audio;
	
	/// <summary>
	/// Index into CustomLevel, kept in step with CurrentLevel and saved with it.
	/// </summary>
	int CurrentIndex;
	
	[Space (10)]
	public bool ClearSaveData;
	
	NextLevelUnlocked NLU;
	
	void Awake ()
	{
		LManager = this;
	}
	
	void Start () 
	{
		Audio = GetComponent<AudioSource>();
		UA = UnlockAction.UAction;
		NLU = NextLevelUnlocked.NLUlocked;
		
		LoadData();
	}

    void Update()
    {
		if (ClearSaveData)
		{
			ClearData();
			MapsData.DeleteData();
			ClearSaveData = false;
		}
		
		CLevel = CurrentLevel;
		
		// While testing, TestXP replaces CurrentXp every frame; LoadData copies saved XP into
		// TestXP so turning this on causes no jump.
		if (UseTest)
			CurrentXp = TestXP;
		
		//Check if we can save sent and action for unified the next level unlocked and sent the new level
		if (CurrentXp > CustomLevel[CurrentIndex].TargetXp && CurrentIndex < CustomLevel.Length - 1)
		{
			CurrentLevel++;
			
			CurrentIndex++;
			
			NLU.SetNewLevel(CurrentLevel);
			
			SaveData();	
		}
		
		//Progression calculate for the scroll bar to show
		if (CurrentIndex > 0)
		{
			TextCurrentXP.text = string.Format("{0} Xp / {1} Xp", CurrentXp, CustomLevel[CurrentIndex].TargetXp);
			
			// Example: previous target 200, current 500 and XP 350 give (350-200)/(500-200) = 0.5.
			porcent = (CurrentXp - CustomLevel[CurrentIndex - 1].TargetXp) / (float)(CustomLevel[CurrentIndex].TargetXp - CustomLevel[CurrentIndex - 1].TargetXp);
		}
		else
		{
			TextCurrentXP.text = string.Format("{0} Xp / {1} Xp", CurrentXp, CustomLevel[CurrentIndex].TargetXp);
			
			// The first level measures progress from 0 XP.
			porcent = (CurrentXp / (float)CustomLevel[CurrentIndex].TargetXp);
		}

		ScrollLevel.size = porcent;
		
		TextShowLevel.text = string.Format("{0} {1}",LevelPrefix, CurrentLevel);
		
		//Update the images of the UI for level
		if (ImageShield)
		{
			ImageShield.sprite = GetLevelShield(CurrentLevel);
			ImageCurrentLevel.sprite = GetLevel(CurrentLevel);
		}
    }

    /// <summary>
    /// Levels up to 5 map to shield 0, 6–10 to 1, 11–15 to 2, and everything above 15 to 3.
    /// </summary>
    public Sprite GetLevelShield(int level)
    {
        if (level <= 5)
            return SpriteShield[0];
        else if (level <= 10)
            return SpriteShield[1];
        else if (level <= 15)
            return SpriteShield[2];
        else if (level <= 20)
            return SpriteShield[3];
        else
            return SpriteShield[3];
    }

    /// <summary>
    /// Levels 1–20 map to SpriteLevel entries 0–19; above 20 it returns null.
    /// </summary>
    public Sprite GetLevel(int lvl)
    {
		if (lvl <= 20)
			return SpriteLevel[lvl - 1];
		else
			return null;
    }

    /// <summary>
    /// Needs LManager, set in Awake. The XP is saved at once, and any level-up happens on the next
    /// Update.
    /// </summary>
    public static void AddXp(int XpValue)
    {
        CurrentXp += XpValue;

        LManager.SaveData();
    }

    void SaveData()
    {
        LevelData LD = new LevelData(CurrentLevel, CurrentXp, CurrentIndex);

        SerializationManager.SaveData(LD, Path);
    }

    void LoadData()
    {
        LevelData LD = new LevelData();

        // Without a saved record the defaults stay: level 1, 0 XP and index 0.
        if (SerializationManager.DataExist(Path))
        {
            LD = SerializationManager.LoadData(LD, Path) as LevelData;

            CurrentLevel = LD.Lvl;
            CurrentXp = LD.XP;
            TestXP = LD.XP;
            CurrentIndex = LD.Idx;
        }
    }

    void ClearData()
    {
        SerializationManager.DestroyData(Path);
    }

    [System.Serializable]
	public class Level
	{
		public int LevelUnit = 1;
		public int TargetXp = 200;
	}

    [System.Serializable]
    public class LevelData
    {
        public int Lvl;
        public int XP;
        public int Idx;

        public LevelData(int lvl, int xp, int idx)
        {
            this.Lvl = lvl;
            this.XP = xp;
            this.Idx = idx;
        }
        
        public LevelData(){}
    }
}
