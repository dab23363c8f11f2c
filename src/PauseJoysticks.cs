/*
 * Every frame, turns each object in Joysticks off while GMI.GamePause is true and back on
 * otherwise. GMI comes from GameManagerIsometric.GManagerI in Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PauseJoysticks : MonoBehaviour
{
    GameManagerIsometric GMI;

    public GameObject[] Joysticks;

    void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
    }
    
    void Update()
    {
        for (int i = 0; i < Joysticks.Length; i++)
        {
            if (GMI.GamePause)
            {
                Joysticks[i].SetActive(false);
            }
            else
            {
                Joysticks[i].SetActive(true);
            }
        }

    }

    /// <summary>
    /// Hides the joysticks when this component is destroyed; the check skips entries that are null
    /// or already destroyed.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < Joysticks.Length; i++)
        {
            if (Joysticks[i])
            {
                Joysticks[i].SetActive(false);
            }        
        }
    }
}
