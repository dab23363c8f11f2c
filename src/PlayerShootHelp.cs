/*
 * Aim assist: each frame it finds the closest collider within EnemyRange tagged with one of
 * enemyTags. When the player's raw aim is within MinDifferenceToHelp degrees of that enemy's yaw,
 * it snaps PlayerIsometric's target yaw onto the enemy. It sets EditingRotation so PlayerIsometric
 * stops overwriting targetRotation, and clears it otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerIsometric))]
public class PlayerShootHelp : MonoBehaviour
{
    public string[] enemyTags = new string[] { "Enemy" };  // имя тэгов-ссылок на врагов в сцене
    public float EnemyRange = 15f;
    float Difference;
    public float MinDifferenceToHelp = 10f;
    Transform NearestObject;
    PlayerIsometric mainPlayer;
    Collider[] RoundColliders;
    public PlayerShootHelp(float EnemyRange)
    {
        this.EnemyRange = EnemyRange;
    }
    void Start()
    {mainPlayer = GetComponent<PlayerIsometric>();}
    void Update()
    {
    if(NearestObject && mainPlayer.Shooting)
    {
        // Difference updates only while shooting; VirtualRotation holds the unassisted aim.
        Difference = Mathf.Abs(Quaternion.LookRotation((NearestObject.position-transform.position)).eulerAngles.y - mainPlayer.VirtualRotation.eulerAngles.y);
    }
    if(NearestObject && Difference <= MinDifferenceToHelp)
    {
        mainPlayer.SetEditing(true);
       if(NearestObject)
       {
       mainPlayer.targetRotation.eulerAngles = new Vector3(mainPlayer.targetRotation.eulerAngles.x, Quaternion.LookRotation((NearestObject.position-transform.position)).eulerAngles.y, 
       mainPlayer.targetRotation.eulerAngles.z);
       }
    }
    else
    {
        mainPlayer.SetEditing(false);
    }
    // Targeting above uses the enemy from the previous frame's scan; the scan below updates
    // NearestObject for the next frame.
    RecalculateTargets();
    if(RoundColliders !=null)
    {
     foreach(Collider col in RoundColliders)
     {
         if(col != null && System.Array.IndexOf(enemyTags, col.tag) !=-1)
         {
             if(!NearestObject)
             {
                 NearestObject = col.transform;
             }
             // The <= comparison lets a collider at equal distance take over; the first match is
             // compared against itself.
             if(Vector3.Distance(col.transform.position, transform.position)<= Vector3.Distance(transform.position, NearestObject.transform.position))
             {NearestObject = col.transform;}
         }
     }
    }
    }
    void RecalculateTargets() 
    {
        // Update refreshes RoundColliders here each frame before it looks for the nearest enemy.
        RoundColliders = Physics.OverlapSphere(transform.position, EnemyRange);
    }
}
