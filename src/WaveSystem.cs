/*
 * Runs endless waves: each wave spawns regular enemies up to a required count that grows every
 * wave or, on multiples of SpecialNumber, spawns bosses instead. Update spawns on a timer, ends
 * the wave once spawning is done and nothing spawned is alive, then counts down TimeBetweenWaves
 * seconds before SetNextWave starts the next one. WaveEnemy reports each death through EnemyDown,
 * lowering the live counters that end a wave. Static events announce wave start, wave end, boss
 * waves and when to rebuild spawn points, and the best wave is saved per scene through
 * BestWaveData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WaveSystem : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake so other scripts can read it from their Start.
    /// </summary>
    public static WaveSystem WaveS;

    public int BestWave;
    public int CurrentWaveCount;
    [NonSerialized] public int StarCount;

    void Awake()
    {
        WaveS = this;
    }

    #region EVENTS
    public static event UnityEngine.Events.UnityAction OnWaveStarted;
    public static event UnityEngine.Events.UnityAction OnWaveEnded;
    public static event UnityEngine.Events.UnityAction OnBossWave;
    public static event UnityEngine.Events.UnityAction OnPreloadEnemies;

    /// <summary>
    /// Each Call method skips the invoke when no handler is subscribed.
    /// </summary>
    void CallWaveStartedEvent()
    {
        if(OnWaveStarted != null)
        {
            OnWaveStarted();
        }
    }
    void CallWaveEndedEvent()
    {
        if(OnWaveEnded != null)
        {
            OnWaveEnded();
        }
    }
    void CallOnBossWaveEvent()
    {
        if(OnBossWave != null)
        {
            OnBossWave();
        }
    }

    void CallOnPreloadEnemiesEvent()
    {
        if(OnPreloadEnemies != null)
        {
            OnPreloadEnemies();
        }
    }
    #endregion

    #region AdvancedSettings
    [Serializable] public class AdvancedSettings
    {
        public GameObject SpawnEffect;
        public Transform[] SpawnPoints;
        public float InstanceEnemyRate = 0.2f;
    }

    #endregion

    #region Sources
    [Space(10)]
    [Header("Source")]
    public GameObject [] EnemiesPrefab;
    public GameObject SpecialEnemiesPrefab;
    #endregion

    #region Audios
    [Space(10)]
    [Header("Audio")]
    public AudioClip EnemyDownSound;
    public AudioClip BackCountSound;
    public AudioClip NextWaveSound;
    public AudioClip EndWaveSound;
    AudioSource Audio;
    #endregion

    void Start () 
    {
        GA = GameAction.GAction;
        GMI = GameManagerIsometric.GManagerI;
        Audio = GetComponent<AudioSource>();
        CurrentEnemyRequire = StartRequireEnemies;
        StarCount = MapsData.GetData(DataType.StarsCount, Pause.sceneIndex);
        AGA = AdvancedGameAction.AGAction;

        GA.SetAction("Starting Wave " + CurrentWaveCount.ToString(), 1.5f, Color.white);
        CallWaveStartedEvent();
        CallOnPreloadEnemiesEvent();

        //Set Special Waves
        SpecialInts = new int[1000];
        // Fills SpecialInts with multiples of SpecialNumber: with 15, waves 15, 30, 45 and so on
        // up to 15000 are special, and wave 0 never is.
        for (int i = 0; i < SpecialInts.Length; i++)
        {
            SpecialInts[i] += (i+1) * SpecialNumber;
        }

        //Old system to get the best wave
        BestWave = BestWaveData.GetBestWave(Pause.sceneIndex);
    }

    int CurrentEnemies;
    int CurrentBoss;
    [NonSerialized] public bool StartCount;
    [NonSerialized] public int CurrentTime;
    float NextCount;
    int CurrentEnemyRequire;
    bool EnemiesCreated;
    int CurrentEnemiesCreated;
    GameAction GA;
    GameManagerIsometric GMI;

    [Space(10)][Header("Settings")]
    public int MaxEnemiesInScene = 30;
    public int StartRequireEnemies = 10;
    public int RequireIncrementPerWave = 2;

    [Space(5)]
    public int BossRequire = 1;
    public int RequireBossIncrement = 1;
    public int SpecialNumber = 15;

    [Space(5)]
    public int TimeBetweenWaves = 30;
    public int TimeToRegresiveCount = 10;

    public AdvancedSettings AdvancedOptions;

    float NextInstance;

    int[] SpecialInts;
    [NonSerialized]public int TotalEnemiesKill;
    [NonSerialized]public int TotalBossKill;
    bool SpecialWave;
    public bool specialWave{get{return SpecialWave;}}

    int BossIndex;
    public int bossIndex{get{return BossIndex;}}
    AdvancedGameAction AGA;

    List<GameObject> currentEnemies = new List<GameObject>();

    void Update () 
    {
        // Saved as soon as the wave count passes the loaded best, then again on each later wave.
        if(CurrentWaveCount > BestWave)
        {
            BestWave = CurrentWaveCount;
            BestWaveData.SaveData(Pause.sceneIndex, CurrentWaveCount);
            GA.SetAction("New Best Score", 1.5f, Color.white);
        }
        //Instance enemies
        if(!StartCount)
        {
            if(CurrentEnemies < MaxEnemiesInScene)
            {
                if(!EnemiesCreated)
                {
                    if(Time.time > NextInstance)
                    {
                        NextInstance = Time.time + AdvancedOptions.InstanceEnemyRate;

                        // Chosen before the enemy type, so bosses and regular enemies share the
                        // same spawn points.
                        int RandomIndex = UnityEngine.Random.Range(0, AdvancedOptions.SpawnPoints.Length);

                        //new System enemy creator
                        if(System.Array.IndexOf(SpecialInts, CurrentWaveCount) == -1)
                        {
                            //Create enemies
                            int randomEnemyIndex = UnityEngine.Random.Range(0, EnemiesPrefab.Length);
                            CreateEnemy(EnemiesPrefab[randomEnemyIndex], AdvancedOptions.SpawnPoints[RandomIndex].transform, false);
                            SpecialWave = false;
                        }
                        //Create special enemies
                        else
                        {
                            SpecialWave = true;
                            // Bosses spawn until BossRequire are alive at once; no regular enemies
                            // spawn in a special wave.
                            if(CurrentBoss < BossRequire)
                            {
                                CreateEnemy(SpecialEnemiesPrefab, AdvancedOptions.SpawnPoints[RandomIndex].transform, true);
                                BossIndex++;
                            }
                        }
                    }
                }
            }
        }
        //State condition
        {
            // Created counts regular spawns this wave, dead or alive, while CurrentBoss counts
            // live bosses; once set, the flag stays set until SetNextWave even after those bosses
            // die.
            if(CurrentEnemiesCreated >= CurrentEnemyRequire || CurrentBoss >= BossRequire){EnemiesCreated = true;}

            // The StartCount check keeps completion from firing again during the countdown.
            if(CurrentEnemies == 0 && EnemiesCreated == true && CurrentBoss == 0 && StartCount == false)
            {
                if(EndWaveSound)
                {Audio.PlayOneShot(EndWaveSound);}

                CurrentTime = TimeBetweenWaves;
                GA.SetAction("Wave Completed", 1.5f, Color.white);
                CallWaveEndedEvent();
                StartCount = true;
            }
        }
        //EndWave timing
        if(!GMI.GamePause)
        {CountTime();}
    }

    public void KillAllEnemies()
    {
        // Only regular enemies are in this list; bosses are never added to it.
        for (int i = 0; i <  currentEnemies.ToArray().Length; i++)
        {
            if(currentEnemies[i] != null)
            {
                currentEnemies[i].gameObject.BroadcastMessage("ApplyDamage", 1000, SendMessageOptions.DontRequireReceiver);
            }
        }

        Debug.Log("Kill all enemies executted");
    }

    void CountTime()
    {
        if(StartCount)
        {
            // Cleared on each countdown frame so the next wave starts its spawn counts at 0.
            CurrentEnemiesCreated = 0;
            CurrentBoss = 0;

            //Count Seconds
            if(Time.time > NextCount)
            {
                NextCount = Time.time + 1;
                // Ticks once per second of Time.time, so a TimeBetweenWaves of 30 reaches 0 after
                // about 30 seconds.
                if(CurrentTime > 0 ){CurrentTime--;}
                
            }
            if(CurrentTime <= 0)
            {
                //Set Next Wave
                SetNextWave();
            }
        }
    }

    void SetNextWave()
    {
        StartCount = false;
        if(NextWaveSound)
        {Audio.PlayOneShot(NextWaveSound);}
        // With the defaults the requirement is 10, 12 and 14 for the first three waves.
        CurrentEnemyRequire += RequireIncrementPerWave;
        // Checked before the wave number rises, so BossRequire grows and OnBossWave fires as a
        // boss wave ends: with the defaults, wave 15 needs one boss and wave 30 needs two.
        if(System.Array.IndexOf(SpecialInts, CurrentWaveCount) != -1)
        {
            BossRequire += RequireBossIncrement;
            CallOnBossWaveEvent();
        }
        currentEnemies.Clear();
        CurrentWaveCount++;
        // Raised after the wave number and before spawning resumes on a later Update, so listeners
        // can place spawn points for the new wave.
        CallOnPreloadEnemiesEvent();
        EnemiesCreated = false;

        if(System.Array.IndexOf(SpecialInts, CurrentWaveCount) != -1)
        {
            AGA.SetAdvancedAction(new Vector2(0, 70), "BOSS COMING!!", 1.5f, Color.white);
        }

        CallWaveStartedEvent();
        GA.SetAction("Starting Wave " + CurrentWaveCount.ToString(), 1.5f, Color.white);
    }

    void CreateEnemy(GameObject targetEnemy, Transform TargetT, bool BossState)
    {
        GameObject Enemy = Instantiate(targetEnemy, TargetT.position, TargetT.rotation);
        Instantiate(AdvancedOptions.SpawnEffect, TargetT.position, Quaternion.identity);

        // The player refreshes its targets on every spawn and, through EnemyDown, on every death.
        if(GMI.Player)
        {
            GMI.Player.SendMessage("RecalculateTargets", SendMessageOptions.DontRequireReceiver);
        }

        // CurrentEnemies counts enemies alive and CurrentEnemiesCreated those spawned this wave;
        // bosses raise only CurrentBoss.
        if(!BossState)
        {
            CurrentEnemies++;
            CurrentEnemiesCreated++;
            currentEnemies.Add(Enemy);
        }
        else
        {
            CurrentBoss++;
        }
    }

    public void EnemyDown()
    {
        if(GMI.Player)
        {
            GMI.Player.SendMessage("RecalculateTargets", SendMessageOptions.DontRequireReceiver);
        }

        // The counter lowered depends on whether the wave is special, not on the enemy's IsBoss
        // flag, so every death in a special wave counts as a boss.
        if(System.Array.IndexOf(SpecialInts, CurrentWaveCount) != -1)
        {
            CurrentBoss--;
            TotalBossKill++;
        }
        else
        {
            TotalEnemiesKill++;
            CurrentEnemies--;
        }
        if(EnemyDownSound)
        {Audio.PlayOneShot(EnemyDownSound);}
    }

    public void AddStarCount(GameObject GObject)
    {
        // Only the in-memory count changes; nothing is saved here.
        StarCount++;
        Debug.Log(string.Format("The current star count is {0} : {1}",StarCount, GObject.name));
    }
}
