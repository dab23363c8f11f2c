/*
 * Applies CastShadowState to every listed renderer once, on the first frame that the health
 * reported through SendInfo is zero or below.
 */
using UnityEngine;

public class DeadSetCastShadow : MonoBehaviour 
{
    public Renderer[] Renderers;
    bool SetEvent;
    public bool CastShadowState;
    /// <summary>
    /// Starts at 100, so nothing changes until a SendInfo message reports a lower value.
    /// </summary>
    int health = 100;
	
	void Start () 
	{
		
	}

	void Update ()
    {
        if(health <= 0 && !SetEvent) 
        {
            SetCastShadow();
            SetEvent = true;
        }
	}

    void SetCastShadow()
    {
        foreach(Renderer Rend in Renderers) 
        {
            if (CastShadowState == true)
            {
                Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }else
            {
                Rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }

    public void SendInfo(Health info)
    {
        health = info.CurrentHealth;
    }
}
