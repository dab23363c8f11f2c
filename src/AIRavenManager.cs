/*
 * Spawns RavensQuantity ravens as children of InstancePoint. On its first Update it gives every
 * raven the shared perch array and the player's transform from the GameManagerIsometric singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIRavenManager : MonoBehaviour
{
    private GameManagerIsometric GMI;
    public AIRaven Prefab;

    public Transform InstancePoint;
    public int RavensQuantity = 8;
    [Space(10)]
    public Transform[] RavenPoints;

    public List<AIRaven> RavenList = new List<AIRaven>();
    private bool SetP;
    private void Start()
    {
        GMI = GameManagerIsometric.GManagerI;

        for (int i = 0; i < RavensQuantity; i++)
        {
            AIRaven raven = Instantiate(Prefab,
                InstancePoint.position,
                InstancePoint.rotation,
                InstancePoint);

            RavenList.Add(raven);
        }
    }

    private void Update()
    {
        // This is done in Update rather than Start, so GMI.Player is read after Start. SetP limits
        // it to one pass.
        if (!SetP)
        {
            foreach(AIRaven raven in RavenList.ToArray())
            {
                raven.SetPoints(RavenPoints, GMI.Player.transform);
            }

            SetP = true;
        }
    }
}
