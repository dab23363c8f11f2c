/*
 * Each frame, hands the WaveSystem the enemy prefab set whose index-matched WaveRange contains the
 * current wave count.
 */
using UnityEngine;

[RequireComponent(typeof(WaveSystem))]
public class CustomWaveSystem : MonoBehaviour {
    WaveSystem WaveS;

    public WaveRange[] WavePrefabs;
    public EnemiesPrefab[] EPrefabs;

    [System.Serializable]
    public class EnemiesPrefab{
        public GameObject[] Prefabs;
    }

    [System.Serializable]
    public class WaveRange {
        public int MinWave;
        public int MaxWave = 10;
    }

	void Start () {
        WaveS = GetComponent<WaveSystem> ();
    }

    void Update () {
        for (int i = 0; i < WavePrefabs.Length; i++) {
            // MinWave is inclusive and MaxWave exclusive, so with the default range wave 10 falls
            // outside it; when ranges overlap the later entry wins.
            if (WaveS.CurrentWaveCount >= WavePrefabs [i].MinWave && WaveS.CurrentWaveCount < WavePrefabs [i].MaxWave) {
                WaveS.EnemiesPrefab = EPrefabs [i].Prefabs;
            }
        }
    }
}
