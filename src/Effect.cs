/*
 * Switches every assigned renderer on or off together, skipping empty slots, so one call shows or
 * hides a whole visual effect.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{

    public Renderer[] EffectRenderers;
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public void SetEffect(bool state)
    {
        foreach(Renderer EffectR in EffectRenderers)
        {
        if(EffectR!=null)
        {
        EffectR.enabled = state;
        }
        }
    }
}
