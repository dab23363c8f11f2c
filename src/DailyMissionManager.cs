/*
 * Builds and keeps the day's set of missions. On start it either draws a random number of distinct
 * missions from the Missions pool or rebuilds them from the set saved under SavePath. Each mission
 * gets a MissionPanel instantiated under Parent, and a new set is saved along with its creation
 * time under SaveTime. UsedMissions and MissionPanels are kept in the same order, so index i in
 * one matches index i in the other and in the saved array. Progress counters saved by
 * DailyMissionsListener are copied into the panels at start, and the static members let other
 * objects read, filter and complete saved missions. Once the panel list is empty, a coroutine
 * waits and, on a new day, wipes the saved set and progress and draws a new set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
public class DailyMissionManager : MonoBehaviour {

    /// <summary>
    /// Static handle to the last instance that ran Awake; the static GetMission overloads and
    /// DeleteMission read it, so a manager must have woken first.
    /// </summary>
    public static DailyMissionManager DMManager { get; set; }
    [Header("Settings")]
    [Space(10)]
    public Vector2 MissionRange = new Vector2(2, 10);
    public RectTransform Parent;
    public MissionPanel MissionP;


    [Space(10)]
    public DMission[] Missions;
    /// <summary>
    /// Missions drawn for the current set, in the same order as MissionPanels and as the array
    /// saved under SavePath.
    /// </summary>
    List<DMission> UsedMissions = new List<DMission>();
   [Space(10)]
    public List<MissionPanel> MissionPanels = new List<MissionPanel>();
    [Space(10)]
    [SerializeField] GameObject ObjectMessage;
    /// <summary>
    /// Method name sent to ObjectMessage, together with the number of missions completed since the
    /// last send.
    /// </summary>
    [SerializeField]  string Message = "SetUnlockDailyMission";
    private int MissionsNumber;
    /// <summary>
    /// Holds the same string as SavePath, so the static methods can reach the saved set without an
    /// instance.
    /// </summary>
    public static string MissionSavePath = "SaveStartGeneration";
    public Sprite[] MissionSprites;
    string SavePath = "SaveStartGeneration";
    /// <summary>
    /// Set once RestoreMissions has been started; nothing here clears it, so the restore runs at
    /// most once per lifetime of this component.
    /// </summary>
    private bool SetRestore;

    public static string saveTime
    {
        get { return SaveTime; }
    }
    static string SaveTime = "LastTimeData";


    /// <summary>
    /// Shared between the static CompleteMission and the instance Update: CompleteMission raises
    /// the flag and counts, and Update sends the count and then resets both.
    /// </summary>
    static bool reciveDaily;
    static int reciveCounter;
    DateTime LastTime;

    [Space(10)]
    public bool DeleteData;
    MissionData currentMissionData;
    void Awake()
    {
        DMManager = this;
    }

    void Start()
    {

        // Example: with MissionRange (2, 10) this draws a number from 2 to 10; CreateMissions
        // still stops at the pool size.
        MissionsNumber = UnityEngine.Random.Range((int)MissionRange.x, (int)MissionRange.y + 1);

        if (!DeleteData)
        {
            CreateMissions();
        }
        else
        {
            SerializationManager.DestroyData(SavePath);
        }

        // Progress counters written by DailyMissionsListener are copied into the panels only when
        // that file exists.
        if (SerializationManager.DataExist(DailyMissionsListener.SavePath))
        {
            currentMissionData = (SerializationManager.LoadData(currentMissionData
                , DailyMissionsListener.SavePath) as MissionData);
            SetMissionValues();
        }
    }
    bool SetUpdate;
    // Update is called once per frame
    void Update()
    {
        // Runs updateMissionPanles once, on the first frame UsedMissions holds missions, to mark
        // panels whose saved mission is already complete.
        if (UsedMissions.ToArray().Length > 0)
        {
            if (UsedMissions.ToArray().Length > 0 && !SetUpdate)
            {
                updateMissionPanles();
                SetUpdate = true;

            }
        }
        if (MissionPanels != null)
        {

            // An empty panel list means every panel was removed through DeleteMission or none was
            // built; the restore check is then started once.
            if (MissionPanels.Count <= 0 && !SetRestore)
            {
                StartCoroutine(RestoreMissions());
                SetRestore = true;
            }

        }

        if (reciveDaily == true)
        {
            // DontRequireReceiver keeps the send from raising an error when ObjectMessage has no
            // method by that name.
            ObjectMessage.SendMessage(Message, reciveCounter,
              SendMessageOptions.DontRequireReceiver);
            reciveCounter = 0;
            reciveDaily = false;
        }
    }

    /// <summary>
    ///  Holds del tiempo para reiniciar las misiones diarias
    /// </summary>
    [Space(10)]
    public float TimeRestoreMissions = 5f;


    void LoadTime() {
        // If nothing is saved, LastTime keeps its default value, DateTime.MinValue, and that is
        // what IsNewDay receives.
        if (SerializationManager.DataExist(SaveTime))
        {
            LastTime = (DateTime)SerializationManager.LoadData<DateTime>(SaveTime);
        }
    }
    IEnumerator RestoreMissions()
    {
        // The saved mission set is erased only on a new day, so the next launch of the same day
        // keeps the finished set and draws no fresh one.
        yield return new WaitForSeconds(TimeRestoreMissions);
        LoadTime();
        if (DailyRestore.IsNewDay(LastTime, DateTime.Now))
        {
            // The saved set is erased first because CreateMissions only draws a new set when none
            // exists under SavePath.
            DeletedSaveData();
            if (SerializationManager.DataExist(DailyMissionsListener.SavePath))
            {
                // Also removes the listener's counters and completion flags, so the previous day's
                // progress does not count toward the new set.
                SerializationManager.DestroyData(DailyMissionsListener.SavePath);
                SerializationManager.DestroyData(DailyMissionsListener.DataPath2);


            }
            CreateMissions();
            Debug.Log("New missions created");
        }


    }


    private void DeletedSaveData()
    {

        if (ExistData())
        {
            SerializationManager.DestroyData(SavePath);
        }
    }
    void updateMissionPanles()
    {
        // Index i of UsedMissions is taken as index i of MissionPanels, so both lists must hold
        // the same missions in the same order.
        for (int i = 0; i < UsedMissions.ToArray().Length; i++)
        {
            if (UsedMissions[i].Complete)
            {
                MissionPanels[i].CompleteMission();
                Debug.Log("Mission loaded");
            }

        }
    }

    public static void DeleteMission(MissionPanel mission, DMission missionInfo)
    {
        // Removes the panel and its mission, then saves the shorter set; when the panel list
        // becomes empty, Update starts RestoreMissions.
        DMManager.MissionPanels.Remove(mission);
        DMManager.UsedMissions.Remove(missionInfo);
        DMManager.SaveData();
    }
    /// <summary>
    ///  Obtiene el inex de la misión
    /// </summary>
    public static int GetMissionIndex(DMission reference, ref bool success)
    {

        // Reads the saved set from storage rather than the in-memory list and matches by
        // MissionName; the loop does not stop early, so with duplicate names the last match wins.
        // When nothing matches it returns 0 with success false, so callers must check success to
        // tell that apart from the first mission.
        DMission Current = new DMission();
        success = false;
        int m_Index = 0;

        DMission[] Missions = new DMission[0];
        if (SerializationManager.DataExist(MissionSavePath))
        {
            Missions = SerializationManager.LoadData(Missions, MissionSavePath) as DMission[];

        }
        for (int i = 0; i < Missions.Length; i++)
        {

            if (Missions[i].MissionName == reference.MissionName)
            {
                Current = Missions[i];
                m_Index = i;
                success = true;
            }

        }
        // IndexOf compares references, so this logs the found index, or -1 when Current is still
        // the fresh instance made above.
        Debug.Log(string.Format("The index returned is {0}", System.Array.IndexOf(Missions, Current)));
        return m_Index;
    }


    /// <summary>
    ///  obtiene la mission por referencia 
    /// </summary>
    public static DMission GetMission(DMission reference, ref bool success)
    {
        // When no saved mission has the name, the caller gets a new DMission with default values
        // and success stays false.
        DMission Current = new DMission();
        success = false;


        DMission[] Missions = new DMission[0];
        if (SerializationManager.DataExist(DMManager.SavePath))
        {
            Missions = SerializationManager.LoadData(Missions, DMManager.SavePath) as DMission[];

        }
        for (int i = 0; i < Missions.Length; i++)
        {
            // An object loaded fresh from storage is a different instance from reference, so the
            // mission is matched by name, as GetMissionIndex does.
            if (Missions[i].MissionName == reference.MissionName)
            {
                Current = Missions[i];
                success = true;
            }

        }
        return Current;
    }

    /// <summary>
    /// Obtiene la misión deseada
    /// </summary>
    public static DMission[] GetMission(int Type)
    {
        // An absent save leaves an empty array, so every case then returns an empty result.
        DMission[] Missions = new DMission[0];
        if (SerializationManager.DataExist(DMManager.SavePath))
        {
            Missions = SerializationManager.LoadData(Missions, DMManager.SavePath) as DMission[];

        }

        // Type is compared with IconMission; cases 0, 2 and 3 leave out completed missions, case 1
        // keeps them, and any other value returns the whole saved set.
        switch (Type)
        {

            case 0:
                List<DMission> MDestroy = new List<DMission>();
                for (int i = 0; i < Missions.Length; i++)
                {
                    if (Missions[i].IconMission == 0 && !Missions[i].Complete)
                    {
                        MDestroy.Add(Missions[i]);
                    }
                }
                return MDestroy.ToArray();
            case 1:
                List<DMission> MSkull = new List<DMission>();

                for (int i = 0; i < Missions.Length; i++)
                {
                    if (Missions[i].IconMission == 1)
                    {
                        MSkull.Add(Missions[i]);
                    }
                }

                return MSkull.ToArray();
            case 2:
                List<DMission> MWords = new List<DMission>();
                for (int i = 0; i < Missions.Length; i++)
                {
                    if (Missions[i].IconMission == 2 && !Missions[i].Complete)
                    {
                        MWords.Add(Missions[i]);
                        
                    }
                }
                return MWords.ToArray();
            case 3:
                List<DMission> MPoswerups = new List<DMission>();
                for (int i = 0; i < Missions.Length; i++)
                {
                    if (Missions[i].IconMission == 3)

                        if (!Missions[i].Complete)
                        {
                            MPoswerups.Add(Missions[i]);

                        }
                }
                return MPoswerups.ToArray();
            default:
                return Missions;
        }

    }



    void SetMissionValues()
    {
        // For each panel, IndexMission picks the counter: 0 boxes destroyed, 1 skulls killed, 2
        // letters taken, 3 power-ups taken; other values and non-progressive missions are left
        // unchanged.
        for (int i = 0; i < MissionPanels.ToArray().Length; i++)
        {
            switch (MissionPanels[i].IndexMission)
            {
                case 0:
                    if (MissionPanels[i].DMissionInfo.IsProgressive)
                    {
                        // The shown progress is capped at GetValues(1): for example, 7 boxes
                        // against a value of 5 sets 5, while 3 boxes sets 3.
                        if (currentMissionData.DestroyedBoxes <=
                            MissionPanels[i].GetValues(1))
                        {
                            MissionPanels[i].SetValues(currentMissionData.DestroyedBoxes);
                        }
                        else
                        {
                            MissionPanels[i].SetValues(MissionPanels[i].GetValues(1));

                        }
                    }
                    break;
                case 1:
                    if (MissionPanels[i].DMissionInfo.IsProgressive)
                    {
                        if (currentMissionData.SkullKilled <=
                            MissionPanels[i].GetValues(1))
                        {
                            MissionPanels[i].SetValues(currentMissionData.SkullKilled);
                        }
                        else
                        {
                            MissionPanels[i].SetValues(MissionPanels[i].GetValues(1));

                        }
                    }
                    break;
                case 2:
                    if (MissionPanels[i].DMissionInfo.IsProgressive)
                    {
                        if (currentMissionData.LetterTaked <=
                            MissionPanels[i].GetValues(1))
                        {
                            MissionPanels[i].SetValues(currentMissionData.LetterTaked);
                        }
                        else
                        {
                            MissionPanels[i].SetValues(MissionPanels[i].GetValues(1));

                        }
                    }
                    break;
                case 3:
                    if (MissionPanels[i].DMissionInfo.IsProgressive)
                    {
                        if (currentMissionData.PowerUpsTaked <=
                            MissionPanels[i].GetValues(1))
                        {
                            MissionPanels[i].SetValues(currentMissionData.PowerUpsTaked);
                        }
                        else
                        {
                            MissionPanels[i].SetValues(MissionPanels[i].GetValues(1));

                        }
                    }
                    break;

            }
        }
    }

    

    public static void CompleteMission(int index)
    {
        // Loads the set under MissionSavePath without an existence check, so a set must already be
        // saved and index must fall inside it.
        DMission[] Missions = new DMission[0];
        Missions = SerializationManager.LoadData(Missions, MissionSavePath) as DMission[];
        Missions[index].Complete = true;
        Debug.Log(string.Format("The mission {0} was saved", Missions[index].MissionName));
        SerializationManager.SaveData(Missions, MissionSavePath);
        // The count builds up across calls until the manager's next Update: two completions in one
        // frame send 2 once.
        reciveDaily = true;
        reciveCounter += 1;
    }

    void CreateMissions()
    {
        // Draws a new set only when none is saved; otherwise LoadData rebuilds the panels from the
        // saved one.
        if (!ExistData())
        {

            // Loops min(MissionsNumber, Missions.Length) times: drawing 6 from a pool of 4 makes 4
            // panels, so no mission repeats.
            for (int i = 0; i < MissionsNumber && i < Missions.Length; i++)
            {
                MissionPanel Mp = Instantiate(MissionP, Parent);
                MissionPanels.Add(Mp);
                DMission New = new DMission();
                int num = UnityEngine.Random.Range(0, Missions.Length);
                // From a random start it steps through the pool once, so it finds a mission not
                // yet used while the pool holds one.
                for (int j = 0; j < Missions.Length; j++)
                {
                    if (System.Array.IndexOf(UsedMissions.ToArray(), Missions[num]) == -1)
                    {
                        New = Missions[num];
                        UsedMissions.Add(New);
                        break;
                    }
                    else
                    {
                        // Wraps around the pool: in a pool of 5, starting at 3 with 3 and 4
                        // already used, it tries 3, then 4, then takes 0.
                        num = (num + 1) % Missions.Length;
                    }
                }
                // Progress starts at 0, and MissionSprites must have an entry for every
                // IconMission value in the pool.
                Mp.SetMissionPanel(MissionSprites[New.IconMission], New.MissionName, 0,
               
                       New.targetQuantity, New.CoinReward, New.ExperienceReward, New.IconMission, New);
            }




            

            SaveData();
            // RestoreMissions later compares this creation time with the current time to decide
            // whether a new day has begun.
            SerializationManager.SaveData(DateTime.Now, SaveTime);




        }
        else
        {
            LoadData();
        }
    }
    void SaveData()
    {

        // The array order saved here fixes the panel order on reload and the indices used by
        // GetMissionIndex and CompleteMission.
        DMission[] Missions = UsedMissions.ToArray();
        SerializationManager.SaveData(Missions, SavePath);

    }
    private void LoadData()
    {

        DMission[] Missions = new DMission[0];
        if (SerializationManager.DataExist(SavePath))
        {
            Missions = SerializationManager.LoadData(Missions, SavePath) as DMission[];

            // The first loop fills UsedMissions and creates one panel per mission; the second
            // fills each panel from the mission at the same index, assuming MissionPanels started
            // empty.
            for (int i = 0; i < Missions.Length; i++)
            {
                UsedMissions.Add(Missions[i]);
                MissionPanel Mp = Instantiate(MissionP, Parent);
                MissionPanels.Add(Mp);
            }
            for (int i = 0; i < MissionPanels.ToArray().Length; i++)
            {
                DMission current = UsedMissions[i];
                // Progress is passed as 0 here; Start then overwrites it through SetMissionValues
                // when listener data exists.
                MissionPanels[i].SetMissionPanel(MissionSprites[current.IconMission], current.MissionName, 0,
                  
                        current.targetQuantity, current.CoinReward, current.ExperienceReward, current.IconMission, Missions[i]);

            }

        }

    }

    private bool ExistData()
    {
        return SerializationManager.DataExist(SavePath);
    }

    /// <summary>
    /// Serializable record of one mission, used for the pool entries, the saved set and the
    /// listener's mission list; IconMission selects both the sprite and the counter kind, 0 to 3.
    /// </summary>
    [Serializable]
    public class DMission
    {
        public string MissionName = "Mission Name here";
        public int IconMission, CurrentQuantity;
        public int targetQuantity = 5;
        /// <summary>
        /// Hidden from the inspector; set to true by CompleteMission and saved with the set.
        /// </summary>
        [HideInInspector]
        public bool Complete;
        [Space(5)]
        public int CoinReward;
        public string word;
        public int ExperienceReward;
        public bool IsProgressive = true;
        public void AddQuantity(int Value)
        {
            CurrentQuantity += Value;
        }

    }

}
