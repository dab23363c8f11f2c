/*
 * Watches the wave count of the WaveSystem on the same object and, as it crosses the thresholds in
 * WaveTrigger, sends each trigger's messages and shows an "UNLOCKED SECTION!" banner once per
 * trigger. Only the last trigger also hands the WaveSystem the spawn points and prefabs from
 * TransitionSettings. Awake publishes the instance through a static property, which scripts such
 * as WaveRestriction read.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(WaveSystem))]
public class SectionTransition : MonoBehaviour 
{
    private static SectionTransition SectionT;
    public static SectionTransition sectionT{get{return SectionT;}}

    [Serializable] public class Messages
    {
        public GameObject target;
        public string message;
    }

    [Serializable] public class MessagesArray
    {
        public Messages[] msg;
    }

    public MessagesArray[] Triggers;
    /// <summary>
    /// Paired by index with Triggers, so it needs at least as many entries as Triggers, in
    /// ascending order.
    /// </summary>
    public int[] WaveTrigger = {10};
    public float ActionDurarion = 1.5f;
    /// <summary>
    /// One flag per trigger so its banner appears once, while its messages are sent again on every
    /// frame its condition holds.
    /// </summary>
    private bool[] SetT;

    private WaveSystem WS;

    [Serializable]public class SectionTransitionData
    {
        public Transform[] SpawnPoints;
        public GameObject[] enemiesPrefab;
        public GameObject bossPrefab;
    }

    public SectionTransitionData[] TransitionSettings;

    private AdvancedGameAction GAA;

    private bool UnlockedSection;
    public bool unlockedSection{get{return UnlockedSection;}}

    void Awake()
    {
        SectionT = this;        
    }

    void Start () 
    {
        WS = GetComponent<WaveSystem>();
        GAA = AdvancedGameAction.AGAction;
        SetT = new bool[Triggers.Length];
	}
	void Update () 
    {
		// With WaveTrigger {10, 20} and two triggers, waves 10 to 19 fire trigger 0 and wave 20
		// onward fires only trigger 1, since every trigger but the last has an upper bound.
		for (int i = 0; i < Triggers.Length; i++)
        {
            if(i < Triggers.Length - 1)
            {
                if(WS.CurrentWaveCount >= WaveTrigger[i] && WS.CurrentWaveCount < WaveTrigger[i+1])
                {
                    foreach (var item in Triggers[i].msg)
                    {
                        item.target.SendMessage(item.message, SendMessageOptions.DontRequireReceiver);
                    }

                    if(!SetT[i])
                    {
                        GAA.SetAdvancedAction(new Vector2(0, 20), "UNLOCKED SECTION!", ActionDurarion, Color.white);
                        SetT[i] = true;
                    }
                    UnlockedSection = true;
                }
            }
            else
            {
                if(WS.CurrentWaveCount >= WaveTrigger[i])
                {
                    foreach (var item in Triggers[i].msg)
                    {
                        if(item != null)
                        {
                            item.target.SendMessage(item.message, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    // TransitionSettings is read only at the last trigger's index and is reapplied
                    // on every frame while this condition holds.
                    WS.AdvancedOptions.SpawnPoints = TransitionSettings[i].SpawnPoints;
                    WS.EnemiesPrefab = TransitionSettings[i].enemiesPrefab;
                    WS.SpecialEnemiesPrefab = TransitionSettings[i].bossPrefab;

                    UnlockedSection = true;

                    if(!SetT[i])
                    {
                        GAA.SetAdvancedAction(new Vector2(0, 70), "UNLOCKED SECTION!", ActionDurarion, Color.white);
                        SetT[i] = true;
                    }
                }
            }
        }
	}
}
