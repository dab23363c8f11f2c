/*
 * Steers a physics-driven projectile toward an assigned Transform each frame and, on trigger or
 * collision contact, sends ApplyDamage: Damage to the target and ImpactSelfDamage to this object
 * and its children. The target must be set through the target property before the first Update;
 * with useTags on, only contacts tagged with an entry of DetectedTags count.
 */
using UnityEngine;

[RequireComponent( typeof( Rigidbody ), typeof( Collider ), typeof( ObjectDestructiveProperty ) )]
public class DirectionBullet : MonoBehaviour {
    Transform Target;
	Rigidbody rigid;
	public float followPrecision = 4;
	public float ForwardForce = 10;
	
	[Space(10)]
	public bool useTags;
	public int ImpactSelfDamage = 100;
    public int Damage = 20;
	public string[] DetectedTags = new string[] { "Player" };

	public Transform target{
		get{return Target;}
		set{Target = value;}
	}

    void Start() {
        rigid = GetComponent<Rigidbody>();
    }

    void Update ()
    { 
        // Turn rate is followPrecision × 75 degrees per second: the default 4 gives 300, about 5
        // degrees per frame at 60 fps.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(Target.position - transform.position), followPrecision * Time.deltaTime * 75);
        // Force is added every frame along local forward, so speed keeps rising unless drag limits
        // it.
        rigid.AddRelativeForce(Vector3.forward * ForwardForce);
    }

    void OnTriggerEnter(Collider Other) {
        if (!useTags) {
            Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("ApplyDamage", ImpactSelfDamage, SendMessageOptions.DontRequireReceiver);
        }
        else if (System.Array.IndexOf(DetectedTags, Other.tag) != -1) {
			Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("ApplyDamage", ImpactSelfDamage, SendMessageOptions.DontRequireReceiver);
		}
	}
    
    void OnCollisionEnter(Collision Coll) {
        if (!useTags) {
            Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("ApplyDamage", ImpactSelfDamage, SendMessageOptions.DontRequireReceiver);
        }
        else if (System.Array.IndexOf(DetectedTags, Coll.collider.tag) != -1) {
            Target.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("ApplyDamage", ImpactSelfDamage, SendMessageOptions.DontRequireReceiver);
        }
    }   
}
