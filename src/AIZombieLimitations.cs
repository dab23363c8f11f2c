/*
 * Each frame, sets the AIZombie's CanRun to true once WaveSystem's current wave count reaches
 * RunAIWave, and to false before that.
 */
using UnityEngine;

[RequireComponent(typeof(AIZombie))]
public class AIZombieLimitations : MonoBehaviour 
{
    private WaveSystem WS;
    private AIZombie MainAI;

    public int RunAIWave = 5;

    void Start () 
    {
        WS = WaveSystem.WaveS;
        MainAI = GetComponent<AIZombie>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (WS.CurrentWaveCount >= RunAIWave)
        {
            MainAI.CanRun = true;
        }
        else
        {
            MainAI.CanRun = false;
        }
	}
}
