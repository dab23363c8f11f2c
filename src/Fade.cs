/*
 * Drives a screen fade. SetFade picks one of the FadePanels images, a target alpha and a hold
 * duration. Update eases that image toward the target, and after the duration WaitToOffFade clears
 * SFade so the same image eases back to zero. Images whose alpha is approximately zero are
 * disabled each frame. FadeManager points to the last instance that ran Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Fade : MonoBehaviour
{
    public static Fade FadeManager;
    public Image[] FadePanels;
    private float tAlpha;
    private float duration;
    private Color tColor;
    [Space(10)]
    public float SmoothSpeedIn = 0.05f;
    public float SmoothSpeedOut = 0.02f;

    private int Index;
    private bool SFade;

    void Awake()
    {
        FadeManager = this;
    }

    void Start()
    {

    }

    void Update()
    {
        if (SFade)
        {
            StartCoroutine("WaitToOffFade");
            // Fading in uses SmoothSpeedIn and fading out uses SmoothSpeedOut, each scaled by
            // deltaTime * 75 like the other panels' speeds.
            FadePanels[Index].color = Utilities.SetAlphaColor(FadePanels[Index].color, tAlpha, SmoothSpeedIn * Time.deltaTime * 75);
        }
        else
        {
            StopCoroutine("WaitToOffFade");
            FadePanels[Index].color = Utilities.SetAlphaColor(FadePanels[Index].color, 0f, SmoothSpeedOut * Time.deltaTime * 75);
        }

        foreach (var item in FadePanels)
        {
            // Mathf.Approximately counts only alpha within a tiny epsilon of zero as hidden.
            if (Mathf.Approximately(item.color.a,0f))
            {
                item.enabled = false;
            }
            else
            {
                item.enabled = true;
            }
        }
    }

    public void SetFade(float targetAlpha,float Duration, Color fadeColor, int Index)
    {
        tAlpha = targetAlpha;
        duration = Duration;
        tColor = fadeColor;

        // Index must be valid for FadePanels, because Update indexes the array with it directly.
        this.Index = Index;

        SFade = true;
    }

    IEnumerator WaitToOffFade()
    {
        yield return new WaitForSeconds(duration);
        SFade = false;
    }
}
