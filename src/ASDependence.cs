/*
 * Keeps this object's AudioSource volume at a fixed multiple of a target AudioSource's volume.
 * Start finds the target, applies the volume once, then applies it again on each MenuSettings
 * effects-volume change.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ASDependence : MonoBehaviour
{
    public AudioSource TargetSource;
    private AudioSource Audio;
    public string saveName;
    public float VolumeFactor = 1f;

    // Use this for initialization
    void Start()
    {
        Audio = GetComponent<AudioSource>();

        // The lookup by the saved object name runs only when no target was assigned directly.
        if(TargetSource == null)
        {
            if (GameObject.Find(saveName))
            {
                TargetSource = GameObject.Find(saveName).GetComponent<AudioSource>();
            }
        }

        if(TargetSource)
        {
            OnVolumeChangeHandler(this, new AudioArg(TargetSource.volume));
        }
        MenuSettings.OnFxVolumeChange += OnVolumeChangeHandler;
    }

    void Update()
    {
    }

    public void setTarget (AudioSource Source)
    {
        TargetSource = Source;
        saveName = Source.gameObject.name;
    }

    void OnVolumeChangeHandler(object sender, AudioArg arg)
    {
        if(TargetSource && Audio)
        {
            // With the target at 0.8 and VolumeFactor 0.5, this source plays at 0.4; the event's
            // own value is not used.
            Audio.volume = TargetSource.volume * VolumeFactor;
        }        
    }
}
