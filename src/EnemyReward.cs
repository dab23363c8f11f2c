/*
 * When the ObjectID's health reaches zero or below, makes a single roll for a chance to spawn a
 * random reward object at RewardPos and play a sound.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectID))]
[RequireComponent(typeof(AudioSource))]
public class EnemyReward : MonoBehaviour {

	int CalPb;
	[Range(1,100)] public int RewardProbability = 50;
	[Space(10)] public GameObject[] RewardObjects;
	public Transform RewardPos;
	[Space(10)]public AudioClip RewardSound;
	bool setReward;
	ObjectID mainOID;
	AudioSource Audio;

	void Start () {
		mainOID = GetComponent<ObjectID>();
		Audio = GetComponent<AudioSource> ();
	}
	void Update () 
	{
		if (mainOID.Health <= 0 && !setReward) 
		{
			// Random.Range over ints excludes the top, which gives 1 to 100; with
			// RewardProbability 50, rolls 1 to 50 reward, so the chance is 50%.
			CalPb = Random.Range (1, 101);
			if (CalPb <= RewardProbability) {
				Reward ();
			}
			// Set even when the roll fails, so the roll happens only once.
			setReward = true;
		}
	}

	void Reward () 
	{
		int RandomObject = Random.Range (0, RewardObjects.Length);
		Instantiate (RewardObjects[RandomObject], RewardPos.position, Quaternion.identity);
		if (RewardSound)
			Audio.PlayOneShot (RewardSound);
	}

}
