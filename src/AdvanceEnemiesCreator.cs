/*
 * Spawns enemies of one prefab at random instance points once WaveSystem reaches MinWave. Deaths
 * reported through DeadEvent.DieEvent are removed from the tracked list. On each new wave the
 * target count can grow by QuantityIncrement, and spawning is rearmed. With KeepQuantity, dead
 * enemies are replaced continuously; otherwise a wave only tops up until the target count is first
 * reached. The prefab index comes from the Inspector, from a random pick at Start, or from the
 * IndexWave table checked every frame.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(WaveSystem), typeof(AudioSource))]
public class AdvanceEnemiesCreator : MonoBehaviour
{
    public int MinWave = 5;
    private WaveSystem WS;

    [Space(5)]
    public int MaxQuantityInScene = 10;
    public int StartQuantity = 2;
    public bool KeepQuantity;
    public bool IncrementQuantity = true;
    public int QuantityIncrement = 1;

    public int CurrentQuantity { get; set; }
    [Space(10)]

    [Tooltip("Thats define the behaviour of the index")]
    public IndexMode Mode;
    public enum IndexMode
    {
        /// <summary>
        /// NoDefined leaves Index at its Inspector value.
        /// </summary>
        NoDefined,
        RandomIndex,
        PerWave
    }
    public IndexPerWave[] IndexWave;
    [System.Serializable]
    public class IndexPerWave
    {
        public int MinWave;
        public int MaxWave = 1;
        public int IndexValue;
    }
    [Tooltip("This only work if the index is no modified by another property")]
    public int Index;
    public GameObject[] Prefabs;
    public Transform[] InstancePoints;
    public Transform Parent;
    public float Ratio = 0.3f;
    [Space(5)]
    public bool ShowGizmosPoint;
    public Color GizmosColor = Color.blue;

    private List<GameObject> EnemiesCollection = new List<GameObject>();

    private AudioSource Audio;

    private int CWaveCount;

    private bool EnemiesCreated;

    // Start is called before the first frame update
    void Start()
    {
        WS = GetComponent<WaveSystem>();
        Audio = GetComponent<AudioSource>();
        // This is a static event, so the handler hears the death of every DeadEvent in the scene.
        // List.Remove ignores objects that are not in the list.
        DeadEvent.DieEvent += EnemyDead;
        if (Mode == IndexMode.RandomIndex)
        {
            Index = Random.Range(0, Prefabs.Length);
        }

        CurrentQuantity = StartQuantity;
    }

    // Update is called once per frame
    void Update()
    {
        if (WS.CurrentWaveCount >= MinWave)
        {
            // At most one enemy spawns per frame. For example, a target of 4 with 1 alive is
            // filled over three frames.
            if (EnemiesCollection.Count < CurrentQuantity)
            {
                // With KeepQuantity, a death frees a slot that is refilled at once. Without it,
                // EnemiesCreated blocks refills once the count was reached, until NextWave clears
                // it.
                if (KeepQuantity)
                {
                    CreateEnemy(Prefabs[Index]);
                }
                else
                if (!EnemiesCreated)
                {
                    CreateEnemy(Prefabs[Index]);
                }
            }
            else
            {
                EnemiesCreated = true;
            }
        }

        if (Mode == IndexMode.PerWave)
        {
            // Entries are checked in order, and a later matching range overrides an earlier one.
            // For example, 1–3→0 and 3–6→1 give index 1 at wave 3. With no match, Index keeps its
            // last value.
            for (int i = 0; i < IndexWave.Length; i++)
            {
                if (WS.CurrentWaveCount >= IndexWave[i].MinWave && WS.CurrentWaveCount <= IndexWave[i].MaxWave)
                {
                    Index = IndexWave[i].IndexValue;
                }
            }
        }

        // CWaveCount starts at 0, so NextWave also runs on the first frame when the wave count is
        // already above 0.
        if (CWaveCount != WS.CurrentWaveCount)
        {
            NextWave();
            CWaveCount = WS.CurrentWaveCount;
        }
    }

    private void NextWave()
    {
        if (WS.CurrentWaveCount >= MinWave)
        {
            if (IncrementQuantity)
            {
                // The new count must stay strictly below the cap. For example, with a cap of 10, a
                // count of 9 and an increment of 1, the sum 10 is not below 10, so the count stays
                // 9.
                if (CurrentQuantity + QuantityIncrement < MaxQuantityInScene)
                {
                    CurrentQuantity += QuantityIncrement;
                }
            }
            EnemiesCreated = false;
        }
    }

    public void KillAllEnemies()
    {
        if (EnemiesCollection.ToArray().Length > 0)
        {
            for (int i = 0; i < EnemiesCollection.ToArray().Length; i++)
            {
                if (EnemiesCollection[i])
                {
                    // int.MaxValue is sent as damage to the enemy and all of its children.
                    EnemiesCollection[i].BroadcastMessage("ApplyDamage",
                                                          int.MaxValue,
                                                          SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void CreateEnemy(GameObject Prefab)
    {
        // This local Index hides the prefab Index field and picks only the spawn point.
        int Index = Random.Range(0, InstancePoints.Length);

        GameObject enemy = Instantiate(Prefab,
            InstancePoints[Index].position,
            Quaternion.identity,
            Parent);

        EnemiesCollection.Add(enemy);
    }

    private void EnemyDead(object sender, EnemyInfo info)
    {
        EnemiesCollection.Remove(info.EObject);
    }


    private void OnDrawGizmos()
    {
        if (ShowGizmosPoint)
        {
            Gizmos.color = GizmosColor;
            for (int i = 0; i < InstancePoints.Length; i++)
            {
                if (InstancePoints[i])
                {
                    Gizmos.DrawSphere(InstancePoints[i].position, Ratio);
                }
            }
        }
    }

}
