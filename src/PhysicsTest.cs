/*
 * Moves the attached Rigidbody toward a serialized target point on each physics step, caching the
 * Rigidbody once at start.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsTest : MonoBehaviour
{
    private Rigidbody rigid;
    [SerializeField]
    private Vector3 TargetPosition;
    [SerializeField]
    private float Force = 300f;
    [SerializeField]
    private float Speed = 2f;

    private void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // Speed is the distance per fixed step, not per second, and MoveTowards stops exactly on
        // TargetPosition without overshooting.
        rigid.MovePosition(Vector3.MoveTowards(rigid.position, TargetPosition, Speed));
    }
}
