/*
 * Plays alternating footstep sounds while the player has movement input, and toggles
 * surface-specific visual effects. Update fires a step every WalkRate seconds, flipping between
 * WalkSounds[0] and WalkSounds[1]. OnGround is called with the current surface's sounds and effect
 * index; it replaces WalkSounds and turns on only that effect while the player moves. WalkSounds
 * needs at least two clips.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PlayerIsometric))]
public class GroundEffect : MonoBehaviour
{
    float NextRate;
    public float WalkRate = 0.4f;
    [Space(5)]
    public bool UseCoefficient;
    public float WalkRateCoefficient = 0.1f;
    [Space(5)]
    public AudioClip[] WalkSounds = new AudioClip[2];
    [Space(10)]
    public Effect[] CurrentEffects;
    PlayerIsometric mainPI;
    AudioSource Audio;
    bool index;
	void Start ()
    {
	    mainPI = GetComponent<PlayerIsometric>();
        Audio = GetComponent<AudioSource>();
	}
	
	
	void Update ()
    {
        if(UseCoefficient)
        {
        // Ties the step interval to speed: a coefficient of 4 with MoveSpeed 10 gives 0.4 s, and
        // with MoveSpeed 20 gives 0.2 s.
        WalkRate = WalkRateCoefficient / mainPI.MoveSpeed;
        }
        if(mainPI.VAxis != 0 || mainPI.HAxis != 0)
        {
         if(Time.time > NextRate)
         {
         NextRate = Time.time + WalkRate;
         index = !index;
         if(index)
         {
             Audio.PlayOneShot(WalkSounds[0]);
         }
         else
         {
             Audio.PlayOneShot(WalkSounds[1]);
         }
         }
        }
	}
    public void OnGround(bool State, AudioClip[] Sounds, int EffectsIndex)
    {
        WalkSounds = Sounds;
        for(int i=0; i<CurrentEffects.Length; i++)
        {
        // When there is no movement input, every effect is switched off, whatever State is.
        if(mainPI.VAxis != 0 || mainPI.HAxis != 0)
        {
            if(i == EffectsIndex)
            {
            CurrentEffects[i].SetEffect(State);
            }
            else
            {
            CurrentEffects[i].SetEffect(false);
            }
        }
        else
        {
            CurrentEffects[i].SetEffect(false);
        }
        }
    }
}
