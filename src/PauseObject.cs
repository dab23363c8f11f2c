/*
 * Every frame, enables each listed non-null behaviour while the game runs and disables it while
 * GameManagerIsometric reports a pause.
 */
using UnityEngine;

public class PauseObject : MonoBehaviour 
{
	private GameManagerIsometric GMI;
    public Behaviour[] Components;

	void Start () 
	{
		GMI = GameManagerIsometric.GManagerI;
	}
	
	void Update () 
	{
        foreach(Behaviour B in Components) 
        {
            if(B != null)
            {
                B.enabled = !GMI.GamePause;
            }
        }
	}
}
