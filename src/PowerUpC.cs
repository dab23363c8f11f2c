/*
 * When a collider with the game manager's player tag enters the trigger, sends PowerUpTaked with
 * Type to this object's components and flags the static CollectEvent, which then fires from Update
 * rather than inside the physics callback. Handlers get null as sender and an empty PowerC, so
 * they learn only that some pickup happened.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PowerUpC : MonoBehaviour
{
    GameManagerIsometric GMI;

    [SerializeField] private int Type;

    bool SendEvent;

    public static event EventHandler<PowerC> CollectEvent;

    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
    }

    void Update()
    {
        if (SendEvent)
        {
            ExecuteEvent();
            SendEvent = false;
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.tag == GMI.PlayerTag)
        {
            SendEvent = true;
            gameObject.SendMessage("PowerUpTaked", Type, SendMessageOptions.DontRequireReceiver);
        }
    }

    void ExecuteEvent()
    {
        EventHandler<PowerC> handler = CollectEvent;

        if (handler != null)
        {
            handler(null, new PowerC());
        }
    }
}

public class PowerC : EventArgs
{
    public PowerC()
    {

    }
}
