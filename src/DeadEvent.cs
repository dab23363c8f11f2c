/*
 * Keeps the health values delivered through SendInfo and raises the static DieEvent, carrying this
 * GameObject, on the first frame Health is zero or less. SetDeadE limits the event to once per
 * component. EnemyInfo is the payload AdvanceEnemiesCreator uses to drop the object from its list.
 */
using System;
using UnityEngine;

public class DeadEvent : MonoBehaviour
{
    #region Properties
    public int Health { get; set; } = 100;
    public int TotalHealth { get; set; }
    public int Index { get; set; }
    #endregion

    private bool SetDeadE;

    public static event EventHandler<EnemyInfo> DieEvent;

    private void SendInfo(Health info)
    {
        Health = info.CurrentHealth;
        TotalHealth = info.MaxHealth;
    }

    public void SetIndex(int index)
    {
        Index = index;
    }

    private void Update()
    {
        // Health starts above zero, so nothing fires before a SendInfo message arrives.
        if(Health <= 0 && !SetDeadE)
        {
            CallEvent();
            SetDeadE = true;
        }
    }


    protected virtual void CallEvent()
    {
        DieEvent?.Invoke(this, new EnemyInfo(gameObject));
    }
}



public class EnemyInfo : System.EventArgs
{
    public GameObject EObject;
    public EnemyInfo(GameObject obj)
    {
        EObject = obj;
    }
}
