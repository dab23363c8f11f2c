/*
 * Subscribes to WaveEnemy's death event and counts each kill in TrophyListener: as a boss kill
 * when the args' IsB is set, and as an enemy kill otherwise.
 */
using UnityEngine;

public class KillEnemyListener : MonoBehaviour
{
    TrophyListener TL;

    void Start()
    {
        WaveEnemy.DeadEnemyCustomEvent += DieEvent;
        TL = TrophyListener.TListener;
    }

    void OnDestroy()
    {
        WaveEnemy.DeadEnemyCustomEvent -= DieEvent;
    }

    void Update()
    {
    }

    void DieEvent(object sender, WEnemy Arg)
    {
        if (!Arg.IsB)
        {
            TL.AddEnemyKill();
        }
        else
        {
            TL.AddBossKill();
        }
    }
}
