/*
 * Moves a bullet toward the point its shooter sets in target and sends ApplyDamage with Damage to
 * any collider or trigger it meets whose tag is not in IgnoredTags.
 */
using System;
using UnityEngine;

/// <summary>
/// Template bullet. Nothing that the object inherits
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class GenericBullet : MonoBehaviour
{
    public float Speed = 10f;//Bullet speed
    public Vector3 target
    {
        get; set;
    }
    public int Damage
    {
        get; set;
    }
    public string[] IgnoredTags = new string[] { "Enemy" };
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards advances Speed units per second and stops exactly at target rather than
        // overshooting.
        transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
        transform.LookAt(target);
    }

    private void OnTriggerEnter(Collider other)
    {
        // IndexOf returns -1 when the tag is not listed, so only unlisted tags take damage.
        if (Array.IndexOf(IgnoredTags, other.tag) == -1)
        {
            other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnCollisionEnter(Collision Coll)
    {
        if (Array.IndexOf(IgnoredTags, Coll.collider.tag) == -1)
        {
            Coll.collider.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
