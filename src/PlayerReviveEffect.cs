/*
 * Spawns a revive effect at InstancePoint and plays ReviveSound when the player enters its revive
 * state. Because reviveState stays true for ReviveTime seconds, SetRevive latches so the effect
 * plays once per revive.
 */
using UnityEngine;
[RequireComponent(typeof(PlayerIsometric), typeof(AudioSource))]
public class PlayerReviveEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject InstanceEffect;
    [SerializeField]
    private Transform InstancePoint;
    [Space(5)]
    [SerializeField]
    private AudioClip ReviveSound;
    PlayerIsometric PI;
    AudioSource Audio;
    GameManagerIsometric GMI;
    bool SetRevive;
	// Use this for initialization
	void Start ()
    {
        PI = GetComponent<PlayerIsometric>();
        Audio = GetComponent<AudioSource>();
        GMI = GameManagerIsometric.GManagerI;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(PI.reviveState && !SetRevive)
        {
        ReviveEffect();
        SetRevive = true;
        }
       // The latch is cleared only while the game is over, so the next revive after a game over
       // plays again.
       if(GMI.gameOverState)
       {SetRevive = false;}
	}
    void ReviveEffect()
    {
        Instantiate(InstanceEffect, InstancePoint.position, Quaternion.identity);
        if(ReviveSound)
        {
        Audio.PlayOneShot(ReviveSound);
        }
    }
}
