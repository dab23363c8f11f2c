/*
 * Tracks kill combos and scales coin rewards with them, subscribing to the static enemy-death and
 * coin events in Start. Each kill raises CurrentPower; from targetPowerToActivate on, every kill
 * bumps ComboMultiply, zeroes counter and shows the combo text. While CurrentPower is above 1,
 * Update advances counter, and reaching ResetTime resets the combo. Coins pay CValue times
 * ComboMultiply+1, capped at LimitComboReward+1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ComboManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static ComboManager CManager;
    int ComboMultiply;
    [Space(10)]
    public ComboUI combo;
    [Space(5)]
    public AudioClip ComboSound;
    AudioSource Audio;
    float NextRate;
    public float ResetTime = 2, counter;
    public int CurrentPower = 1;
    public int targetPowerToActivate = 3;
    public int LimitComboReward = 3;
    private GameManagerIsometric GMI;

    GameAction GA;

    private void Awake()
    {
        CManager = this;
        combo.EndAction();
    }

    void Start()
    {
        GA = GameAction.GAction;
        Audio = GetComponent<AudioSource>();
        GMI = GameManagerIsometric.GManagerI;
        WaveEnemy.DeadEnemyCustomEvent += AddDeath;
        Coin.TakeCoinHandler += AddCoin;
    }

    void Update()
    {
        if (CurrentPower > 1)
        {
            // Steps counter by 0.1 at most every 0.1 s; with ResetTime 2 that is about 2 s without
            // an activating kill.
            if (Time.time > NextRate)
            {
                NextRate = Time.time + 0.1f;
                counter += 0.1f;
            }
        }

        if (counter >= ResetTime)
        {
            CurrentPower = 1;
            counter = 0;
            ComboMultiply = 0;
            combo.EndAction();
        }
    }

    public void AddDeath(object obj, WEnemy enemy)
    {
        CurrentPower += 1;
        // With target 3, the first kill gives power 2 and no combo, and the second gives
        // ComboMultiply 1 and "Combo X2".
        if (CurrentPower >= targetPowerToActivate)
        {
            ComboMultiply += 1;
            counter = 0;
            combo.StartAction(string.Format("Combo X{0}", ComboMultiply + 1));

            if (ComboSound)
                Audio.PlayOneShot(ComboSound);
        }
    }

    public void AddCoin(object obj, CoinA p)
    {
        int C = p.CValue;
        // With limit 3, ComboMultiply 5 and CValue 2, the else branch pays 2×4=8.
        if (ComboMultiply <= LimitComboReward)
        {
            GMI.AddCoins(p.CValue * (ComboMultiply + 1));
            C = p.CValue * (ComboMultiply + 1);
        }
        else
        {
            GMI.AddCoins(p.CValue * (LimitComboReward + 1));
            C = p.CValue * (LimitComboReward + 1);
        }
        if (GMI.Player)
            GA.SetDynamicAction(Camera.main.WorldToScreenPoint(GMI.Player.transform.position), "+" + C + " Coin", 0.5f, p.CoinColor, GA.Forces[UnityEngine.Random.Range(0, GA.Forces.Length)]);
    }

    /// <summary>
    /// Static events would otherwise keep calling this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        WaveEnemy.DeadEnemyCustomEvent -= AddDeath;
        Coin.TakeCoinHandler -= AddCoin;
    }
}
