/*
 * Moves the object each frame in a straight line toward a target point set through targetPos, and
 * when it enters a trigger whose tag is not in IgnoreTags, it sends that object an ApplyDamage
 * message carrying Damage.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class DroneBullet : MonoBehaviour {
    Vector3 TargetPos;
    Rigidbody rigid;
    public int Damage=10;
    public float Speed = 10f;
    public string[] IgnoreTags = { "Enemy" };

    public Vector3 targetPos
    {
        get{return TargetPos;}
        set { TargetPos = value; }
    }

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }
	void Update () {
        // MoveTowards stops at TargetPos instead of overshooting it. For example, at Speed 10 and
        // a 0.02 s frame, the object advances 0.2 units.
        transform.position = Vector3.MoveTowards(transform.position,TargetPos, Speed * Time.deltaTime);
	}

    void OnTriggerEnter(Collider Coll)
    {
        // IndexOf returns -1 only when the collider's tag is not in the list.
        if (System.Array.IndexOf(IgnoreTags, Coll.tag) == -1)
        {
            Coll.gameObject.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
