/*
 * Turns power-up pickups and shop purchases into trophy progress. The event handlers only set a
 * flag or bump TrophyManager counters. Update then forwards pickups to TrophyListener and, once
 * the counters reach the TrophyListener thresholds, awards trophies 14 and 16 through
 * TrophyAction. UnlockedTrophies records which trophies were already granted and is saved to
 * TrophyListener.DataPath after each award, so a reload does not grant them twice.
 */
using UnityEngine;

public class ItemsListener : MonoBehaviour
{
    TrophyListener TL;

    TrophyManager TM;

    TrophyAction TA;

    bool Collect;

    bool SetUW;

    bool SetUS;

    int[] UnlockedTrophies = new int[TrophyManager.TrophySize];

    void Start()
    {
        TL = TrophyListener.TListener;
        TM = TrophyManager.TManager;
        TA = TrophyAction.TAction;
        PowerUpC.CollectEvent += PowerUpCollected;
        BuyEvent.BuyIEvent += RecibeBuy;
        // With no save file UnlockedTrophies keeps its empty array of TrophySize slots.
        if (SerializationManager.DataExist(TrophyListener.DataPath))
        {
            UnlockedTrophies = (int[])SerializationManager.LoadData(UnlockedTrophies, TrophyListener.DataPath);
        }
    }

    void OnDestroy()
    {
        PowerUpC.CollectEvent -= PowerUpCollected;
        BuyEvent.BuyIEvent -= RecibeBuy;
    }

    void Update()
    {
        if (Collect)
        {
            TL.AddPowerCollect();
            Collect = false;
        }
        if (TM)
        {
            // SetUW lets this check pass at most once for the life of this component. The
            // UnlockedTrophies check separately stops a repeat award across sessions.
            if(TM.Counters.BuyWeaponC >= TrophyListener.SWeaponBuy && !SetUW)
            {
                if(UnlockedTrophies[14] == 0)//Unlocked first weapon
                {
                    TA.SetTrophyAction(TrophyManager.GetTrophy(14).name, "You have unlock a new trophy", TrophyManager.GetTrophy(14).sprite, TrophyManager.GetTrophy(14).CoinReward, TrophyManager.GetTrophy(14).ExpReward);
                    TrophyManager.UnlockTrophy(14);
                    UnlockedTrophies[14] = 1;
                    SaveData();
                }

                SetUW = true;
            }

            if(TM.Counters.BuyStuffsC >= TrophyListener.SStuffBuy && !SetUS)
            {
                if (UnlockedTrophies[16] == 0)//Unlocked first item
                {
                    TA.SetTrophyAction(TrophyManager.GetTrophy(16).name, "You have unlock a new trophy", TrophyManager.GetTrophy(16).sprite, TrophyManager.GetTrophy(16).CoinReward, TrophyManager.GetTrophy(16).ExpReward);
                    TrophyManager.UnlockTrophy(16);
                    UnlockedTrophies[16] = 1;
                    SaveData();
                }

                SetUS = true;
            }
        }
    }
    void SaveData()
    {
        SerializationManager.SaveData(UnlockedTrophies, TrophyListener.DataPath);
    }

    void PowerUpCollected(object sender,PowerC arg)
    {
        Collect = true;
    }

    void RecibeBuy(object sender, ItemArg Arg)
    {
        // A weapon purchase increments both the weapon counter and the general stuff counter. If
        // both thresholds are 1, buying one weapon can unlock both trophies in the same frame.
        if (Arg.IsWeapon)
        {
            TM.AddWeaponC();
        }
        TM.AddStuffCount();
    }
}
