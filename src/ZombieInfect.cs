using UnityEngine;

[RequireComponent(typeof(AIZombie))]
public class ZombieInfect : MonoBehaviour 
{
    private AIZombie AI;
    private int PB;
    private bool SetInfect;
    private float NextInfect;
    private float DistToTarget;

    [Range(1, 100)]
    public int InfectionProbability = 50;

    void Start () 
    {
        AI = GetComponent<AIZombie>();

        DistToTarget = 100.0f;
        // The infection roll is made once per zombie, so each zombie either can always infect
        // (about 50%) or never can.
        PB = Random.Range(1, 101);
    }

    void Update () 
    {
        if (AI.Target && AI.Health > 0)
        {
            DistToTarget = Vector3.Distance(transform.position, AI.Target.position);

            if (DistToTarget <= AI.AttackDistance)
            {
                InfectPlayer();
            }
        }
	}
    
    //Del class AIZombie-Attack Function, works only if the enemies have lesser Dist to stop than the weapon range,
    //like a knife (Dist 3.5!!!)

    void InfectPlayer()
    {
        if (PB <= InfectionProbability && Time.time > NextInfect)
        {
            // A capable zombie in range tries to infect at most once per second.
            NextInfect = Time.time + 1.0f;
            AI.Target.SendMessage("Infected", SendMessageOptions.DontRequireReceiver);
        }
    }
}
