/*
 * Spawns a ScrollHealth bar for a target and links both ways: the bar's targetHealth points at the
 * ObjectID, and the ObjectID's mainSH points at the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthUIManager : MonoBehaviour 
{
    
    public static EnemyHealthUIManager EHUIManager;

    public Transform ParentGenerator;

    public ScrollHealth ScrollPrefab;

	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
        EHUIManager = this;
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void  SetHealth(Vector2 targetPos , ObjectID currentID)
    {
        ScrollHealth ScrollH = Instantiate(ScrollPrefab , targetPos, Quaternion.identity) as ScrollHealth;
        // With worldPositionStays false, targetPos acts as the position within ParentGenerator.
        ScrollH.transform.SetParent(ParentGenerator, false);
        ScrollH.targetHealth = currentID;
        currentID.mainSH = ScrollH;
    }
}
