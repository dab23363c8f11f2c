/*
 * Rolls once for a loot drop when the ObjectDestructiveProperty's health reaches zero. On success
 * it spawns a random prefab from Rewards at InstancePoint, or at this object's position if there
 * is no InstancePoint.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ObjectDestructiveProperty))]
[RequireComponent(typeof(AudioSource))]
public class ObjectReward : MonoBehaviour 
{
    public Transform InstancePoint;
    [Range (1, 100)]
    public int RewardProbability = 100;
    public GameObject[] Rewards;
    [Space(10)]
    public AudioClip RewardSound;

    ObjectDestructiveProperty mainODP;
    AudioSource Audio;
    bool ApplyReward;
    int PB;

	void Start () 
	{
        mainODP = GetComponent<ObjectDestructiveProperty>();
        Audio = GetComponent<AudioSource>();
	}
	
	void Update () 
	{
		if(mainODP.Health <= 0 && ApplyReward == false)
        {
            // Integer Range excludes the upper bound, giving 1..100; RewardProbability 30 drops on
            // 30 of those values, and 100 always drops.
            PB = UnityEngine.Random.Range(1, 101);
            if (PB <= RewardProbability)
            {
                AddReward();
            }
            ApplyReward = true;
        }
	}

    void AddReward ()
    {
        if (InstancePoint)
        {
            // Rewards must hold at least one prefab; every entry is equally likely.
            Instantiate(Rewards[UnityEngine.Random.Range(0, Rewards.Length)], InstancePoint.position, Quaternion.identity);
        }
        else
        {
            Instantiate(Rewards[UnityEngine.Random.Range(0, Rewards.Length)], transform.position, Quaternion.identity);
        }
        if(RewardSound)
        {
            Audio.PlayOneShot(RewardSound);
        }
    }
}
