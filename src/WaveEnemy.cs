using System;
using UnityEngine;

/*SCRIPT QUE DEBE AGREGARSE A LOS PREFAB DE ENEMIGOS PARA QUE LA APLICACIÓN IDENTIFIQUE SI UN ENEMIGO MUERE PARA PASAR
AL SIGUIENTE ENEMIGO O BOS (SI ES QUE LO ENSIS)*/
public class WaveEnemy : MonoBehaviour 
{
    /// <summary>
    /// Health is read each frame from whichever component exists; ObjectID wins when both are
    /// present.
    /// </summary>
    int mainHealth = 100;

    ObjectDestructiveProperty ODP;
    ObjectID OID;

    WaveSystem WS;
    bool Dead;
    public bool IsBoss;

    public static event EventHandler<WEnemy> DeadEnemyCustomEvent;

    void Start ()
    {
        WS = WaveSystem.WaveS;
        ODP = GetComponent<ObjectDestructiveProperty>();
        OID = GetComponent<ObjectID>();
    }
	void Update () 
    {
        if(ODP)
        {
            mainHealth = ODP.Health;
        }

        if(OID)
        {
            mainHealth = OID.Health;
        }

        // Dead ensures EnemyDown and the event fire only once, even though health stays at zero on
        // later frames.
        if(mainHealth <= 0 && !Dead)
        {
            WS.EnemyDown();
            DeadEnemyEvent(new WEnemy(IsBoss));
            Dead = true;
        }
	}

    protected virtual void DeadEnemyEvent(WEnemy e)
    {
        EventHandler<WEnemy> handler = DeadEnemyCustomEvent;

        if(handler != null)
        {
            handler(this, e);
        }
    }
    public void SendInfo(Health info)
    {
        mainHealth = info.CurrentHealth;
    }
}

/// <summary>
/// IsB carries whether the dead enemy was a boss.
/// </summary>
public class WEnemy : EventArgs
{
    public bool IsB;

    public WEnemy(bool IsB)
    {
        this.IsB = IsB;
    }
}
