using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class ShootableObject : MonoBehaviour
{
    private AudioSource Audio;
    [SerializeField]
    private GameObject ImpactEffect;
    [SerializeField]
    private AudioClip[] ImpactSounds;

    public GameObject impactEffect { get { return ImpactEffect; } }
    public AudioClip[] impactSounds { get { return ImpactSounds; } }

    // Start is called before the first frame update
    void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Spawns the effect at the hit, using the decal rotation, then plays one sound. Either is
    /// skipped when it is not assigned.
    /// </summary>
    public void DetectImpact(DecalInfo Info) // Detect Impact when recibe a Shot
    {
        if(ImpactEffect)
        {
            Instantiate(ImpactEffect, Info.DecalPos, Info.DecalRotation); // Instantiate the Prefab, the Position and Rotation to a Normal angle of recibe Shoot
        }
        
        PlaySounds();
    }

    private void PlaySounds() // Play impact Audio
    {
        if(ImpactSounds != null && ImpactSounds.Length > 0) // If null or empty, no audio
        {
            // The int Random.Range excludes its maximum, so 3 clips give an index of 0, 1 or 2. An
            // empty slot makes that hit silent.
            int selectedSound = Random.Range(0, ImpactSounds.Length); // Random select of audio of array
            if(ImpactSounds[selectedSound]) // If have AudioClip, Play
            {
                Audio.PlayOneShot(ImpactSounds[selectedSound]); // Play impact audio
            }
        }
    }
}
