using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Decal : MonoBehaviour {

    public GameObject DecalPrefab;
    public AudioClip DecalSound;
    AudioSource Audio;
	// Use this for initialization
	void Start ()
    {
        Audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Spawns DecalPrefab at the given position and rotation, and plays DecalSound when one is set.
    /// </summary>
    public void DetectImpact(DecalInfo DecalI)
    {
        Instantiate(DecalPrefab, DecalI.DecalPos, DecalI.DecalRotation);
        if (DecalSound) { Audio.PlayOneShot(DecalSound); }
    }
}
