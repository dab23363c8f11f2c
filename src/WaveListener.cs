/*
 * Watches WaveSystem's wave counter and reports to TrophyListener. Each increase counts a survived
 * wave. It also counts a perfect wave if no DamageEvent arrived since the last increase, and
 * otherwise resets the perfect streak. Separately, it asks TrophyListener to unlock the current
 * scene's map once the wave count passes that scene's limit.
 */
using UnityEngine;

public class WaveListener : MonoBehaviour
{
    WaveSystem WS;

    int LastWave;

    TrophyListener TL;

    bool PlayerDamaged;

    Pause P;

    void Start()
    {
        WS = WaveSystem.WaveS;
        TL = TrophyListener.TListener;
        PlayerIsometric.DamageEvent += ReciveDamage;
        P = Pause.PauseM;
        LastWave = WS.CurrentWaveCount;
    }

    void OnDestroy()
    {
        PlayerIsometric.DamageEvent -= ReciveDamage;
    }

    void Update()
    {
        if (WS.CurrentWaveCount > LastWave)
        {
            TL.AddWaveSurvive();

            if (!PlayerDamaged)
            {
                TL.AddPerfectWave();
            }
            else
            {
                PlayerDamaged = false;
                TL.ResetPerfectWaves();
            }

            LastWave = WS.CurrentWaveCount;
        }
        
        if(WS.CurrentWaveCount > TL.TrophyLimits.UnlockedMapsTrophy[P.SceneIndex])
        {
            TL.SetUnlockMap(P.SceneIndex);
        }
    }

    void ReciveDamage(object sender, DamageParm TE)
    {
        PlayerDamaged = true;
    }
}
