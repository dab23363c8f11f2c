/*
 * Fades the camera's chromatic aberration toward targetAberration while PlayerInfected reports
 * infection, and back toward 0 otherwise. The effect component is disabled while the value is
 * about zero. Each frame moves the value by SmoothSpeed * deltaTime * 75, so at 0.2 and 60 fps the
 * step is 0.25 and reaching 12 takes 48 frames.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

[RequireComponent(typeof(VignetteAndChromaticAberration))]
public class InfectEffect : MonoBehaviour 
{
    private GameManagerIsometric GMI;
    private VignetteAndChromaticAberration VAC;
    private PlayerInfected PI;
    public float SmoothSpeed = 0.2f;
    public float targetAberration = 12f;

    void Start () 
    {
        VAC = GetComponent<VignetteAndChromaticAberration>();
        GMI = GameManagerIsometric.GManagerI;
        PI = GMI.Player.GetComponent<PlayerInfected>();
    }

    void Update () 
    {
        if (Mathf.Approximately(VAC.chromaticAberration, 0))
        {
            VAC.enabled = false;
        }
        else
        {
            VAC.enabled = true;
        }

        if (GMI.Player)
        {
            if (PI.InfectState)
            { 
                VAC.chromaticAberration = Mathf.MoveTowards(VAC.chromaticAberration, (targetAberration),  SmoothSpeed * Time.deltaTime * 75f);
            }
            else
            {
                VAC.chromaticAberration = Mathf.MoveTowards(VAC.chromaticAberration, 0,  SmoothSpeed * Time.deltaTime * 75f);
            }
        }
    }

}
