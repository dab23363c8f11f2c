/*
 * Keeps up to quantity enemies alive from the Prefabs array at random spawn points once WaveSystem
 * reaches MinWave, and pauses during special waves. If the wave already qualifies at Start, the
 * whole batch spawns at once. After that, Update adds one enemy per InstanceRate seconds. Every
 * ClearFrecuency seconds it prunes destroyed entries from the list, which is what frees slots
 * after kills.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(WaveSystem))]
public class EnemiesCreator : MonoBehaviour
{
    public int MinWave;
    [Space(10)]
    public bool RandomIndex;
    public bool ChangeIndexInGame;
    public bool RandomQuantity;

    public int quantity = 8;
    [Space(5)]
    public bool KeepQuantityInScene = true;
    public float InstanceRate = 1f;
    [Space(10)]
    public int PrefabIndex;
    public GameObject[] Prefabs;
    public Transform[] InstancePoints;

    [Space(10)]
    public float ClearFrecuency = 2f;

    private List<GameObject> enemies = new List<GameObject>();
    public Transform parent;

    public quantityRange Range;

    private float NextInstance;
    private float NextClear;

    [System.Serializable]
    public struct quantityRange
    {
        public int min;
        public int max;
        public quantityRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }

    private WaveSystem WS;

    private void Start()
    {
        WS = GetComponent<WaveSystem>();

        if (RandomIndex)
        {
            PrefabIndex = Random.Range(0, Prefabs.Length);
        }

        if (RandomQuantity)
        {
            // The int form of Random.Range excludes the upper bound, so min 4 and max 8 give 4 to
            // 7.
            quantity = Random.Range(Range.min, Range.max);
        }


        if (WS.CurrentWaveCount >= MinWave)
        {
            for (int i = 0; i < quantity; i++)
            {
                CreateNewEnemy();
            }
        }
    }

    //Update is called per frame
    private void Update()
    {
        if (WS.CurrentWaveCount >= MinWave && !WS.specialWave)
        {
            if (KeepQuantityInScene)
            {
                if (enemies.Count < quantity && Time.time > NextInstance)
                {
                    NextInstance = Time.time + InstanceRate;
                    CreateNewEnemy();
                }
            }
            else
            {
                // Without KeepQuantityInScene, every listed enemy is destroyed each frame while
                // the wave qualifies. The destroyed references stay in the list until the clear
                // step.
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i])
                    {
                        DestroyImmediate(enemies[i].gameObject);
                    }
                }
            }

            if (Time.time > NextClear)
            {
                NextClear = Time.time + ClearFrecuency;
                for (int i = 0; i < enemies.Count; i++)
                {
                    // A destroyed Unity object tests false, so this finds the enemies that have
                    // died.
                    if (!enemies[i])
                    {
                        enemies.RemoveAt(i);
                    }
                }
            }
        }


    }

    public void KillAllEnemies()
    {
        if (enemies.ToArray().Length > 0)
        {
            for (int i = 0; i < enemies.ToArray().Length; i++)
            {
                if (enemies[i])
                {
                    enemies[i].BroadcastMessage("ApplyDamage", int.MaxValue, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void CreateNewEnemy()
    {
        //choose random transform and index
        int RandomIndex = Random.Range(0, InstancePoints.Length);

        // With ChangeIndexInGame, each spawn draws its own prefab. Otherwise every spawn uses
        // PrefabIndex, which may have been randomized once in Start.
        int PrefabIndex2 = 0;
        if (!ChangeIndexInGame)
        {
            PrefabIndex2 = PrefabIndex;
        }
        else
        {
            PrefabIndex2 = Random.Range(0, Prefabs.Length);
        }
        GameObject Enemy = Instantiate(Prefabs[PrefabIndex2],
            InstancePoints[RandomIndex].position,
            InstancePoints[RandomIndex].rotation,
            parent ? parent : null);


        enemies.Add(Enemy);
    }
}
