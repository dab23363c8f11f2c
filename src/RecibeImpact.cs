/*
 * Spawns ImpactEffect at the collision position with no rotation and, when a clip is assigned,
 * plays ImpactSound once through the required AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class RecibeImpact : MonoBehaviour
{
    public GameObject ImpactEffect;
    public AudioClip ImpactSound;

    private AudioSource Audio;

    void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    private void ImpactInfo(CollisionInfo CollI)
    {
        Instantiate(ImpactEffect, CollI.position, Quaternion.identity);

        if (ImpactSound)
        { 
            Audio.PlayOneShot(ImpactSound);
        }
    }
}
