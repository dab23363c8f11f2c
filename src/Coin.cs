/*
 * Runs a pickup that reacts when a collider tagged with the game manager's player tag enters its
 * trigger. It plays the pickup sound, spawns the destruction effect at DestroyPoint and raises the
 * static TakeCoinHandler event with its value and color. It then sets a flag, and the next Update
 * hides the coin and schedules its removal after DestructionTime.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(AudioSource), typeof(Collider))]
public class Coin : MonoBehaviour
{
    [Space(5)]
    public GameObject DestructionEffect;
    public Transform DestroyPoint;
    public Behaviour[] Behaviours;
    public Renderer[] Renderers;
    public Collider[] Colliders;
    [Space(10)]
    public AudioClip TakeCoinSound;
    private AudioSource Audio;
    private GameManagerIsometric GMI;
    private bool DestroyC;
    private GameAction GA;
    public int CoinValue = 1;
    [Space(10)]
    public Color CoinColor = Color.white;
    public float DestructionTime = 1;

    /// <summary>
    /// Static, so one subscription hears every coin; the sender is the coin itself.
    /// </summary>
    public static event EventHandler<CoinA> TakeCoinHandler;

    void Start()
    {
        GA = GameAction.GAction;
        GMI = GameManagerIsometric.GManagerI;
        Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (DestroyC)
        {
            SetComponents(false);
            Destroy(gameObject, DestructionTime);
        }
    }

    /// <summary>
    /// Enables or disables every renderer, collider and behaviour listed in the inspector arrays.
    /// </summary>
    void SetComponents(bool State)
    {
        foreach (var r in Renderers)
            r.enabled = State;
        foreach (var c in Colliders)
            c.enabled = State;
        foreach (var b in Behaviours)
            b.enabled = State;
    }
    void OnTriggerEnter(Collider Other)
    {
        if (Other.tag == GMI.PlayerTag)
            DestroyCoin();
    }

    /// <summary>
    /// The event is raised before the flag is set, so listeners run while the coin is still
    /// visible.
    /// </summary>
    void DestroyCoin()
    {
        if (TakeCoinSound)
            Audio.PlayOneShot(TakeCoinSound);
        
        Instantiate(DestructionEffect, DestroyPoint.position, DestroyPoint.rotation);
        CallEvent();
        DestroyC = true;

    }

    /// <summary>
    /// Subclasses may override this to change what is raised.
    /// </summary>
    protected virtual void CallEvent()
    {
        TakeCoinHandler?.Invoke(this, new CoinA(CoinValue, CoinColor));
    }

}

/// <summary>
/// Event data for a pickup; the one-argument constructor fixes the color to yellow.
/// </summary>
public class CoinA : EventArgs
{
    public int CValue;
    public Color CoinColor = Color.yellow;

    public CoinA(int CValue)
    {
        this.CValue = CValue;
        CoinColor = Color.yellow;
    }

    public CoinA(int CValue, Color CoinColor)
    {
        this.CValue = CValue;
        this.CoinColor = CoinColor;
    }
}
