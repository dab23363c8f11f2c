/*
 * Plays random bark clips while ObjectDestructiveProperty reports health above zero and the
 * AIRobot's DistToTarget is within SoundsDistance. Every barkingRate seconds it rolls from 1 to
 * 100 and barks when the roll is at most barkingProbability, so a value of 20 gives a 20% chance
 * per check.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ObjectDestructiveProperty))]
[RequireComponent(typeof(AIRobot))]
public class RobotSounds : MonoBehaviour {

	public float SoundsDistance = 10;

	private AudioSource Audio;

	private ObjectDestructiveProperty maiODP;
	private AIRobot AI;

	[Space(10)]
	public float barkingRate = 1;
	private float nextBarking;

	[Range(1,100)]
	public int barkingProbability = 20;
	public AudioClip[] barkingSounds;

	private int pb;

	void Start () {
		Audio = GetComponent<AudioSource>();
		maiODP = GetComponent<ObjectDestructiveProperty>();
		AI = GetComponent<AIRobot>();
	}

	void Update () {
		if (maiODP.Health > 0 && AI.DistToTarget <= SoundsDistance) 
		{
			if (Time.time > nextBarking) 
			{
				nextBarking = Time.time + barkingRate;
				pb = Random.Range(1,101);

				if (pb <= barkingProbability) 
				{
					// The int Range excludes its upper bound, so every clip index chosen is valid.
					Audio.PlayOneShot(barkingSounds[Random.Range(0, barkingSounds.Length)]);
				}
			}
		}
	}
}
