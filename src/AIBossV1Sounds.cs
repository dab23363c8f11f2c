/*
 * Plays a random clip from PlayerDieSounds through the attached AudioSource whenever
 * PlayerIsometric raises OnPlayerDead, which it subscribes to in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AIBossV1Sounds : MonoBehaviour {

	[SerializeField]
	AudioClip[] PlayerDieSounds;

	AudioSource Audio;
	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();

		PlayerIsometric.OnPlayerDead += PlayerDead;
	}
	
	void PlayerDead(){
		int Index = Random.Range(0,PlayerDieSounds.Length);
		if(PlayerDieSounds[Index] && Audio){
			Audio.PlayOneShot(PlayerDieSounds[Index]);
		}
	}
}
