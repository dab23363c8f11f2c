/*
 * Moves a projectile toward a set target point each frame. When it enters a trigger whose tag
 * isn't ignored, it notifies the hit object by message and, if enabled, applies damage, spawns an
 * explosion and plays a sound. The shared game manager supplies the player tag and the ignored-tag
 * list, so Start must run before any trigger.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Bullet : MonoBehaviour
{
    public float Speed = 10f;
    public bool IgnorePlayerTag = true;
    [Space(10)]
    public bool StopCollision = true;
    [NonSerialized] public Vector3 TargetPos;
    public int Damage;
    [NonSerialized] public bool ApplyDmg;
    [NonSerialized] public bool ExplosiveBullet;
    public GameObject ExplosivePrefab;
    public AudioClip ExplosionSound;

    bool isImpact;
    GameManagerIsometric GMI;
    AudioSource Audio;
	// Use this for initialization
	void Start ()
    {
        GMI = GameManagerIsometric.GManagerI;
        Audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(!StopCollision)
        {
            // The step is Speed * deltaTime * 75 units; with Speed 10 at 60 frames per second that
            // is about 12.5 units per frame. With StopCollision off, the bullet keeps flying after
            // a hit.
            transform.position = Vector3.MoveTowards(transform.position, TargetPos, Speed * Time.deltaTime * 75f);
        }
        else
        {
            if (!isImpact) { transform.position = Vector3.MoveTowards(transform.position, TargetPos, Speed * Time.deltaTime * 75f); }
        }
    }

    private void OnTriggerEnter(Collider Other)
    {
        if (IgnorePlayerTag)
        {
            // Hits on the player tag are skipped only in this branch; the ignored-tag list applies
            // in both branches.
            if (Other.tag != GMI.PlayerTag && (Array.IndexOf(GMI.IgnoredTags, Other.tag) == -1))
            {
                CollisionF(Other);
                isImpact = true;
            }
        }
        else
        {
            if((Array.IndexOf(GMI.IgnoredTags,Other.tag) == -1))
            {
                CollisionF(Other);
                isImpact = true;
            }
        }
    }


    void CollisionF(Collider Other)
    {
        // ImpactInfo is sent on every accepted hit, even when ApplyDmg is off, and receivers
        // without that method are passed over silently.
        Other.SendMessage("ImpactInfo", new CollisionInfo(transform.position, GMI.gameObject.name), SendMessageOptions.DontRequireReceiver);
        if (ApplyDmg)
        {
            Other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            if (ExplosivePrefab) { Instantiate(ExplosivePrefab, transform.position, transform.rotation); }
            if (ExplosionSound)
            {
                Audio.PlayOneShot(ExplosionSound);
            }
        }
    }

}
