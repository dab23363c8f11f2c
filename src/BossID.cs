/*
 * Raises the static DieEvent once, carrying the object's name, when currentHealth reaches zero or
 * below. currentHealth is updated only through SendInfo. CallE stops the event from firing again.
 */
using System;
using UnityEngine;

public class BossID : MonoBehaviour
{
    private int currentHealth;
    private bool CallE;

    public static event EventHandler<EventInfo> DieEvent;

    private void Start()
    {
    }

    private void Update()
    {
        if (currentHealth <= 0 && !CallE)
        {
            CallEvent();
            CallE = true;
        }
    }

    private void CallEvent()
    {
        DieEvent?.Invoke(this, new EventInfo(gameObject.name));
    }

    private void SendInfo(Health health)
    {
        currentHealth = health.CurrentHealth;
    }


    public class EventInfo : System.EventArgs
    {
        public string Name;
        public EventInfo() { }
        public EventInfo(string name)
        {
            Name = name;
        }
    }
}
