/*
 * Carries a hit position and a sender name; Bullet sends it with the ImpactInfo message.
 */
using UnityEngine;

[System.Serializable]
public class CollisionInfo
{
    public CollisionInfo(Vector3 position, string sender)
    {
        this.position = position;
        this.sender = sender;
    }

    public Vector3 position { get; set; }
    public string sender { get; set; }
}
