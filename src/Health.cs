/*
 * Health is a serializable pair of current and maximum values used as the argument of SendInfo
 * messages; HealthSctruct has no members.
 */
using System;
using UnityEngine;

[SerializeField]
public class HealthSctruct : MonoBehaviour
{

}

[Serializable]
public class Health
{
    public int CurrentHealth;
    public int MaxHealth;

    public Health(int CurrentHealth, int MaxHealth)
    {
        this.CurrentHealth = CurrentHealth;
        this.MaxHealth = MaxHealth;
    }
}
