/*
 * At Start, raises the attached AIZombie's health, damage or both, as Mode selects. Each is raised
 * once, by a per-wave amount times the number of waves before the current one, and capped by
 * Limits. AILimits holds these inspector values behind read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(AIZombie))]
public class ImproveZombiePerWave : MonoBehaviour 
{
    public enum ImproveMode
    {
        HealthAndDamage,
        Health,
        Damage,
    }
    public ImproveMode Mode;

    [SerializeField]
    private AILimits Limits;

    private AIZombie AI;
    private WaveSystem WS;

    void Start () 
    {
        AI = GetComponent<AIZombie>();
        WS = WaveSystem.WaveS;

        SetEnemyImprove();
    }

    void SetEnemyImprove()
    {
        switch (Mode)
        {
            case ImproveMode.HealthAndDamage:
                AddHealth();
                AddDamage();
                break;

            case ImproveMode.Health:
                AddHealth();
                break;

            case ImproveMode.Damage:
                AddDamage();
                break;
        }
    }

    //Health Formula
    void AddHealth()
    {
        // With Health 100, healthPerWave 5 and wave 4, the result is 100 + 5 * 3 = 115. If that
        // passes maxHealth, the cap is used instead, which also lowers a start value already above
        // it. Wave 1 adds nothing.
        if (AI.Health + (Limits.healthPerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxHealth)
        {
            AI.SetHealth(AI.Health + (Limits.healthPerWave * (WS.CurrentWaveCount - 1)));
        }
        else
        {
            AI.SetHealth(Limits.maxHealth);
        }
    }

    //Damage Formula
    void AddDamage()
    {
        // Damage follows the same rule but is written straight to the field, while health goes
        // through SetHealth.
        if (AI.Damage + (Limits.damagePerWave * (WS.CurrentWaveCount - 1)) <= Limits.maxDamage)
        {
            AI.Damage += (Limits.damagePerWave * (WS.CurrentWaveCount - 1));
        }
        else
        {
            AI.Damage = Limits.maxDamage;
        }
    }
}

[Serializable]
public class AILimits 
{
    [SerializeField]
    private int MaxHealth = 200;
    [SerializeField]
    private int HealthPerWave = 5;

    [Space(10f)]
    [SerializeField]
    private int MaxDamage = 50;
    [SerializeField]
    private int DamagePerWave = 2;

    public int maxHealth
    {
        get { return MaxHealth; }
    }

    public int healthPerWave
    {
        get { return HealthPerWave; }
    }

    public int maxDamage
    {
        get { return MaxDamage; }
    }

    public int damagePerWave
    {
        get { return DamagePerWave; }
    }
}
