/*
 * Turns physics contacts on this Rigidbody into damage. When a contact starts, and on every
 * physics step while it lasts, a relative speed above MinSpeedToDamage sends an integer
 * ApplyDamage message to TargetObject and plays the impact clip. SetCollisionState switches the
 * whole behaviour on or off.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class CollisionDamage : MonoBehaviour 
{
    [Header("Settings")]
    public GameObject TargetObject;

    [Space(10)]
    public float ImpactDamageCoefficient = 0.5f;
    public float MinSpeedToDamage = 10f;

    [Space(10)]
    [Header("Audio")]
    public AudioClip ImpactSound;

    AudioSource Audio;
    Rigidbody Rigid;
    bool Active;

    void Start () 
	{
        Audio = GetComponent<AudioSource>();
        Rigid = GetComponent<Rigidbody>();
        Active = true;
	}
	
	void Update () 
	{
		
	}

    void OnCollisionEnter (Collision Coll)
    {
        if(Active == true)
        {
            // The test is strictly greater, so a contact at exactly MinSpeedToDamage deals
            // nothing.
            if(Coll.relativeVelocity.magnitude > MinSpeedToDamage)
            {
                TargetObject.SendMessage("ApplyDamage", (int)(Coll.relativeVelocity.magnitude * ImpactDamageCoefficient), SendMessageOptions.DontRequireReceiver);
                if(ImpactSound)
                {
                    Audio.PlayOneShot(ImpactSound);
                }
            }
        }
    }
    
    /// <summary>
    /// This runs for each physics step the contact persists, so a fast sustained contact sends
    /// damage repeatedly rather than once.
    /// </summary>
    void OnCollisionStay (Collision Coll)
    {
        if(Active == true)
        {
            if(Coll.relativeVelocity.magnitude > MinSpeedToDamage)
            {
                TargetObject.SendMessage("ApplyDamage", (int)(Coll.relativeVelocity.magnitude * ImpactDamageCoefficient), SendMessageOptions.DontRequireReceiver);
                if(ImpactSound)
                {
                    Audio.PlayOneShot(ImpactSound);
                }
            }
        }
    }

    public void SetCollisionState(bool State)
    {
        Active = State;
    }
}
