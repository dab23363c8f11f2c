/*
 * Counts gameplay events toward the daily missions and reports each mission the first time its
 * target is reached. Start loads the mission set the manager saved under the key in GetPath,
 * subscribes to the four DMissionEvents events, and restores saved counters and per-mission
 * completion flags. Each event handler bumps a counter in MissionInfo, checks every mission
 * against its target in UpdateListener, and saves. The counters are saved under SavePath, which
 * the manager reads at start and erases on a new day together with DataPath2.
 */
using UnityEngine;
using System;
public class DailyMissionsListener : MonoBehaviour
{
    public static string SavePath = "SaveMissionInfo";
    public static string DataPath2 = "SaveCompleted";
   /// <summary>
   /// Start sets all four to true; UpdateListener sets one to false whenever a mission of that kind
   /// is still below its target, and nothing here sets them back to true.
   /// </summary>
   public bool existBoxMission { get; set; }
    public bool existSkullMission { get; set; }
    public bool existLetterMission { get; set; }
    public bool existPowerUpMission { get; set; }

    public WordMission PanelWordMission;
    MissionData MissionInfo = new MissionData();
    public  DailyMissionManager.DMission[] Missions;
    /// <summary>
    /// One flag per mission, at the same index as Missions, set once its completion has been shown
    /// so it is reported only once.
    /// </summary>
    private bool[] SetCA;
    private CompleteMAction CMA;


    [Space(10)]
    public bool ClearData;
    [Space(10)]
    public Sprite[] MissionSprites = new Sprite[4];
    /// <summary>
    /// Same key as DailyMissionManager.SavePath, so this reads the manager's saved mission set.
    /// </summary>
    string GetPath = "SaveStartGeneration";
    // Use this for initialization
    void Start()
    {
        
        CMA = CompleteMAction.CMAction;
        Missions = GetMissions();
        // Sized to the mission count first; LoadData then replaces it with the saved array when
        // one exists.
        SetCA = new bool[Missions.Length];
        DMissionEvents.DestroyBoxEvent += DestroyBox;
        DMissionEvents.KillSkullEvent += KillSkull;
        DMissionEvents.TakeLetterEvent += TakedLetter;
        DMissionEvents.TakePowerUpEvent += TakedPowerUp;
        existBoxMission = true;
        existSkullMission = true;
        existLetterMission = true;
        existPowerUpMission = true;
        // LoadData runs before ResetValues, so the saved letter count is loaded and then zeroed,
        // while the other counters carry over.
        LoadData();
        ResetValues();



    }


    void ResetValues()
    {
        MissionInfo.LetterTaked = 0;
    }
    void OnDestroy()
    {
        // Unsubscribes from the static events so they no longer call into a destroyed listener.
        DMissionEvents.DestroyBoxEvent -= DestroyBox;
        DMissionEvents.KillSkullEvent -= KillSkull;
        DMissionEvents.TakeLetterEvent -= TakedLetter;
        DMissionEvents.TakePowerUpEvent -= TakedPowerUp;
    }
    void DestroyBox(object sender, EventArgs e)
    {
        MissionInfo.DestroyedBoxes += 1;
        UpdateListener();
        SaveData();
    }
    void KillSkull(object sender, EventArgs e)
    {
        MissionInfo.SkullKilled += 1;
        UpdateListener();
        SaveData();
    }
    void TakedLetter(object sender, LetterArg e)
    {
        MissionInfo.LetterTaked += 1;
        UpdateListener();
        // PanelWordMission must be assigned, since each letter taken is forwarded to it.
        PanelWordMission.TakeLetter(e.letter);
        SaveData();

    }
    /// <summary>
    /// Only PowerUpType 0 counts toward power-up missions.
    /// </summary>
    void TakedPowerUp(object sender, PowerUpArg e)
    {
        // Types 1 and 2 go to their own counters, readable through GetMissionInfo 4 and 5; any
        // other type changes nothing but still triggers the check and the save.
        if (e.PowerUpType == 0)
        {
            MissionInfo.PowerUpsTaked += 1;
        }
        else if (e.PowerUpType == 1)
        {
            MissionInfo.VelocityTaked += 1;
        }
        else if (e.PowerUpType == 2)
        {
            MissionInfo.ExplosiveBulletsTaked += 1;
        }
        UpdateListener();
        SaveData();
    }

    void UpdateListener()
    {
        // Erases the stored counters and flags, then clears itself so this runs once each time the
        // box is ticked.
        if (ClearData == true)
        {
            DeleteData();
            ClearData = false;
        }


        for (int i = 0; i < Missions.Length; i++)
        {

            // IconMission picks which counter is compared with targetQuantity: 0 boxes, 1 skulls,
            // 2 letters, 3 power-ups.
            switch (Missions[i].IconMission)
            {
                case 0:
                    if (MissionInfo.DestroyedBoxes >=Missions[i].targetQuantity)
                    {
                        if (!SetCA[i])
                        {
                            SetCompleteMission(Missions[i]);
                            SetCA[i] = true;
                            SaveData();
                        }
                    }
                    else
                    {
                        existBoxMission = false;
                    }
                    break;
                case 1:
                    if (MissionInfo.SkullKilled >= Missions[i].targetQuantity)
                    {
                        if (!SetCA[i])
                        {
                            SetCompleteMission(Missions[i]);
                            SetCA[i] = true;
                            SaveData();
                        }
                    }
                    else
                    {
                        existSkullMission = false;
                    }
                    break;
                case 2:
                    // The letter case uses WordCreator.IndexWordMission instead of i as the
                    // mission index, and it is the only case that also marks the mission complete
                    // in the manager's saved set.
                    if (MissionInfo.LetterTaked >= Missions[WordCreator.IndexWordMission].targetQuantity)
                    {
                        if (!SetCA[WordCreator.IndexWordMission])
                        {
                                SetCompleteMission(Missions[WordCreator.IndexWordMission]);
                                DailyMissionManager.CompleteMission(WordCreator.IndexWordMission);
                                SetCA[WordCreator.IndexWordMission] = true;
                                // On completion the stored word data is erased and the letter
                                // count restarts at 0.
                                SerializationManager.DestroyData(WordCreator.saveInfoPath);
                                SerializationManager.DestroyData(WordMission.savePath);
                                MissionInfo.LetterTaked = 0;
                                SaveData();

                        }
                        Debug.Log("Work mission complete");
                    }
                    else
                    {
                        existLetterMission = false;
                    }
                    break;
                case 3:
                    if (MissionInfo.PowerUpsTaked >= Missions[i].targetQuantity)
                    {
                        if (!SetCA[i])
                        {
                            SetCompleteMission(Missions[i]);
                            SetCA[i] = true;
                            SaveData();
                        }
                    }
                    else
                    {
                        existPowerUpMission = false;
                    }
                    break;

            }

        }




    }
    void SetCompleteMission(DailyMissionManager.DMission MissionCompleted)
    {
        
        // MissionSprites is indexed by IconMission, so it needs an entry for each kind from 0 to
        // 3.
        CMA.CompleteMission(MissionSprites[MissionCompleted.IconMission], MissionCompleted.MissionName,
            MissionCompleted.CoinReward, MissionCompleted.ExperienceReward);
    }
    DailyMissionManager.DMission[] GetMissions()
    {
        DailyMissionManager.DMission[] Missions = new DailyMissionManager.DMission[0];
        if (SerializationManager.DataExist(GetPath))
        {
            // An absent save leaves an empty array, so no mission is checked and SetCA is empty.
            Missions = SerializationManager.LoadData(Missions, GetPath) as DailyMissionManager.DMission[];
        }
        return Missions;
    }

    void SaveData()
    {

        SerializationManager.SaveData(MissionInfo, SavePath);
        SerializationManager.SaveData(SetCA, DataPath2);

    }
    void LoadData()
    {
        if (SerializationManager.DataExist(SavePath))
        {
            MissionInfo = SerializationManager.LoadData(MissionInfo, SavePath) as MissionData;
        }
        if (SerializationManager.DataExist(DataPath2))
        {
            SetCA = SerializationManager.LoadData(SetCA, DataPath2) as bool[];
        }
    }

    void DeleteData()
    {


        if (SerializationManager.DataExist(SavePath))
        {
            SerializationManager.DestroyData(SavePath);
            Debug.Log("The mission info was destroyed");
        }
        if (SerializationManager.DataExist(DataPath2))
        {
            SerializationManager.DestroyData(DataPath2);
        }
    }

    public int GetMissionInfo(int index)
    {
        // Indices 0 to 3 follow the IconMission order; 4 and 5 return the VelocityTaked and
        // ExplosiveBulletsTaked counts, and any other index returns 0.
        switch (index)
        {

            case 0:
                return MissionInfo.DestroyedBoxes;
            case 1:
                return MissionInfo.SkullKilled;
            case 2:
                return MissionInfo.LetterTaked;
            case 3:
                return MissionInfo.PowerUpsTaked;
            case 4:
                return MissionInfo.VelocityTaked;
            case 5:
                return MissionInfo.ExplosiveBulletsTaked;
            default:
                return 0;

        }
    }
}
/// <summary>
/// Serializable counters saved under DailyMissionsListener.SavePath and read back by both the
/// listener and DailyMissionManager.
/// </summary>
[Serializable]
public class MissionData
{
    public int DestroyedBoxes, SkullKilled, LetterTaked,
    PowerUpsTaked, VelocityTaked, ExplosiveBulletsTaked;

}
